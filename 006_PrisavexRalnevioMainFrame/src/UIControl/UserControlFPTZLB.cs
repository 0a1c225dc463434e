/*
 * Hosts one UserControlFptz that fills the control and passes the host's commands straight through
 * to it: delete, mend, query, page switches and refreshes. Both of the inner control's change
 * events are forwarded as OnUpdateUI with their original event arguments. Switching to another
 * account works by clearing the Manager's seven ledger validity flags and then refreshing the
 * inner control.
 */
using System;
using System.Windows.Forms;
using Prisavex.Ralnevio.App;

namespace Prisavex.Ralnevio.UIControl
{
    /// <summary>
    /// 发票台账：承载台账的七个页（UserControlFptz）
    /// </summary>
    public class UserControlFPTZLB : System.Windows.Forms.UserControl
    {
        private UserControlFptz userControlFptz;

        /// <summary>
        /// Raised when the ledger's counts change or an invoice is mended or deleted.
        /// </summary>
        public event EventHandler OnUpdateUI;

        public UserControlFPTZLB()
        {
            this.userControlFptz = new UserControlFptz();
            this.userControlFptz.Dock = DockStyle.Fill;
            // Both events share one handler, so the host cannot tell a count change from a mend or
            // delete.
            this.userControlFptz.theCountChanged += new EventHandler(this.userControlFptz_Changed);
            this.userControlFptz.MendandDel += new EventHandler(this.userControlFptz_Changed);
            this.Controls.Add(this.userControlFptz);
            this.Name = "UserControlFPTZLB";
        }

        private void userControlFptz_Changed(object sender, EventArgs e)
        {
            if (OnUpdateUI != null) OnUpdateUI(this, e);
        }

        public bool AllowQuery
        {
            get { return userControlFptz.AllowQuery; }
        }

        public void Delete()
        {
            userControlFptz.Delete_Invoice();
        }

        public void Edit()
        {
            userControlFptz.Mend_Invoice();
        }

        public void TaiZhangChaXun()
        {
            userControlFptz.QueryFP();
        }

        public void EditRZWTGFP(string sy)
        {
            userControlFptz.EditRZWTGFP(sy);
        }

        public void SwitchViewWFFS()
        {
            userControlFptz.ShiftPage2WFS();
        }

        /// <summary>
        /// Goes to the same page as SwitchViewWSHZ.
        /// </summary>
        public void SwitchViewWSDHZFS()
        {
            userControlFptz.ShiftPage2WSHZ();
        }

        public void SwitchViewWSHZ()
        {
            userControlFptz.ShiftPage2WSHZ();
        }

        public void SwitchViewRZWTG()
        {
            userControlFptz.ShiftPage2RZWTG();
        }

        public void SwitchViewCLYC()
        {
            userControlFptz.ShifPage2CLYC();
        }

        public void RefreshData()
        {
            userControlFptz.RefreshData();
        }

        /// <summary>
        /// Another account: every page reloads when it is shown next.
        /// </summary>
        public void LoadAccountData()
        {
            Manager.Manager manager = Manager.Manager.GetManagerInstance();
            // The flags are cleared before RefreshData so that the refresh already sees every page
            // marked as not valid.
            manager.TZWFSDataValid = manager.TZWSHZDataValid = manager.TZRZWTGDataValid = manager.TZRZTGDataValid
                = manager.TZQTFPDataValid = manager.TZCLZTDataValid = manager.TZCXDataValid = false;
            userControlFptz.RefreshData();
        }

        /// <summary>
        /// After a send the sent invoices wait for their receipt.
        /// </summary>
        public void RefreshAfterSend()
        {
            // Reloads first so the flags are cleared before the receipt page is shown.
            LoadAccountData();
            userControlFptz.ShiftPage2WSHZ();
        }
    }
}

/*
 * Wraps the HY ledger control, docked to fill the whole area, and exposes its query, edit, delete
 * and page-switch actions as plain methods for the main window. Count changes and mend or delete
 * notices from the inner control are raised again as OnUpdateUI. When the account changes,
 * LoadAccountData first sets seven ledger data-valid flags on the shared Manager to false, then
 * refreshes the inner control.
 */
using System;
using System.Windows.Forms;
using Prisavex.Ralnevio.App.HY;

namespace Prisavex.Ralnevio.UIControl.HY
{
    /// <summary>
    /// 发票台账：HY 版，承载台账的七个页（UserControlHYFptz）
    /// </summary>
    public class UserControlHYFPTZLB : System.Windows.Forms.UserControl
    {
        private UserControlHYFptz userControlHYFptz;

        /// <summary>
        /// Raised when the ledger's counts change or an invoice is mended or deleted.
        /// </summary>
        public event EventHandler OnUpdateUI;

        public UserControlHYFPTZLB()
        {
            this.userControlHYFptz = new UserControlHYFptz();
            this.userControlHYFptz.Dock = DockStyle.Fill;
            // Both inner events feed the same handler, so subscribers cannot tell a count change
            // from a mend or delete.
            this.userControlHYFptz.theCountChanged += new EventHandler(this.userControlHYFptz_Changed);
            this.userControlHYFptz.MendandDel += new EventHandler(this.userControlHYFptz_Changed);
            this.Controls.Add(this.userControlHYFptz);
            this.Name = "UserControlHYFPTZLB";
        }

        private void userControlHYFptz_Changed(object sender, EventArgs e)
        {
            // The wrapper passes itself as sender, not the inner control, and forwards the
            // original event args unchanged.
            if (OnUpdateUI != null) OnUpdateUI(this, e);
        }

        /// <summary>
        /// Read straight from the inner control each time; nothing is cached here.
        /// </summary>
        public bool AllowQuery
        {
            get { return userControlHYFptz.AllowQuery; }
        }

        public void Delete()
        {
            userControlHYFptz.Delete_Invoice();
        }

        public void Edit()
        {
            userControlHYFptz.Mend_Invoice();
        }

        public void TaiZhangChaXun()
        {
            userControlHYFptz.QueryFP();
        }

        public void EditRZWTGFP(string sy)
        {
            userControlHYFptz.EditRZWTGFP(sy);
        }

        public void SwitchViewWFFS()
        {
            userControlHYFptz.ShiftPage2WFS();
        }

        public void SwitchViewWSDHZFS()
        {
            userControlHYFptz.ShiftPage2WSHZ();
        }

        public void SwitchViewWSHZ()
        {
            userControlHYFptz.ShiftPage2WSHZ();
        }

        public void SwitchViewRZWTG()
        {
            userControlHYFptz.ShiftPage2RZWTG();
        }

        public void SwitchViewCLYC()
        {
            userControlHYFptz.ShifPage2CLYC();
        }

        public void RefreshData()
        {
            userControlHYFptz.RefreshData();
        }

        /// <summary>
        /// Another account: every page reloads when it is shown next.
        /// </summary>
        public void LoadAccountData()
        {
            Manager.Manager manager = Manager.Manager.GetManagerInstance();
            // A chained assignment sets all seven flags to false in one statement. The Manager is
            // a shared instance, so every other reader of these flags sees the change too.
            manager.TZWFSDataValid = manager.TZWSHZDataValid = manager.TZRZWTGDataValid = manager.TZRZTGDataValid
                = manager.TZQTFPDataValid = manager.TZCLZTDataValid = manager.TZCXDataValid = false;
            userControlHYFptz.RefreshData();
        }

        /// <summary>
        /// After a send the sent invoices wait for their receipt.
        /// </summary>
        public void RefreshAfterSend()
        {
            // The flags are cleared and the data refreshed before the switch, so the page switched
            // to already has its flag reset.
            LoadAccountData();
            userControlHYFptz.ShiftPage2WSHZ();
        }
    }
}

/*
 * Lets the user scan one invoice on a TaxStar scanner in a modal dialog. The scan button picks a
 * scan setting item and builds a Scanner for it. It limits the resulting IScanner to one page,
 * subscribes to AfterScanOnePage and starts BatScanOcr with the form's window handle. The handler
 * stores the FpInfo passed as sender in myFaPiao. The dialog closes with OK only if that field is
 * set by the time the scan call returns. Any exception is logged and shown, and the dialog stays
 * open. lSetting must be assigned before the button is pressed.
 */
using System;
using System.Windows.Forms;
using Prisavex.Ralnevio.Data;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.ScannerBase
{
    /// <summary>
    /// 税星扫描仪扫描一张发票：扫描、识别后以 OK 关闭，myFaPiao 为这张发票
    /// </summary>
    public class FormTaxStar2K : System.Windows.Forms.Form
    {
        /// <summary>
        /// 本地设置：用其中的扫描设置项（没有时按扫描参数方式取税星的设置项）
        /// </summary>
        public LocalSetting lSetting;

        /// <summary>
        /// Holds the FpInfo from the sender of AfterScanOnePage; it stays null until that event
        /// fires.
        /// </summary>
        public FpInfo myFaPiao;

        private System.Windows.Forms.Label labelPrompt;
        private System.Windows.Forms.Button buttonScan;
        private System.Windows.Forms.Button buttonCancel;

        public FormTaxStar2K()
        {
            InitializeComponent();
        }

        #region Windows 窗体设计器生成的代码
        private void InitializeComponent()
        {
            this.labelPrompt = new System.Windows.Forms.Label();
            this.buttonScan = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelPrompt
            // 
            this.labelPrompt.Location = new System.Drawing.Point(16, 16);
            this.labelPrompt.Name = "labelPrompt";
            this.labelPrompt.Size = new System.Drawing.Size(296, 40);
            this.labelPrompt.TabIndex = 0;
            this.labelPrompt.Text = "请将发票正面朝下放入税星扫描仪，然后按“扫描”。";
            // 
            // buttonScan
            // 
            this.buttonScan.Location = new System.Drawing.Point(144, 72);
            this.buttonScan.Name = "buttonScan";
            this.buttonScan.Size = new System.Drawing.Size(80, 24);
            this.buttonScan.TabIndex = 1;
            this.buttonScan.Text = "扫描(&S)";
            this.buttonScan.Click += new System.EventHandler(this.buttonScan_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(232, 72);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 24);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "取消(&C)";
            // 
            // FormTaxStar2K
            // 
            this.AcceptButton = this.buttonScan;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(328, 112);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonScan);
            this.Controls.Add(this.labelPrompt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTaxStar2K";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "税星扫描仪";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Takes the first local item when one exists. Otherwise it loads the
        /// Config/ScanSetting.xml mode named by the first scanner setting's ScannerParamType. It
        /// then returns the item whose ID equals that setting's ScannerType.
        /// </summary>
        private ScanSettingItem GetItem()
        {
            if (lSetting.Item != null && lSetting.Item.Length > 0 && lSetting.Item[0] != null)
                return lSetting.Item[0];
            // The return value is not needed, because GetInstance stores the mode in a static
            // field that GetSettingItemByID searches. The two calls must stay in this order.
            ScanSetting.GetInstance(lSetting.ScannerSetting[0].ScannerParamType.ToString());
            return ScanSetting.GetSettingItemByID(lSetting.ScannerSetting[0].ScannerType);
        }

        private void buttonScan_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Scanner scanner = new Scanner();
                // GetItem can throw ScannerException, which the catch below reports like any scan
                // failure.
                scanner.SetScannerType(GetItem());
                scanner.GetScanner().IsScanOnePageOnly = true;
                // A new Scanner is built on each click, so this handler goes onto a fresh IScanner
                // every time.
                scanner.GetScanner().AfterScanOnePage += new EventHandler(Scanner_AfterScanOnePage);
                scanner.GetScanner().BatScanOcr(Handle);
            }
            catch (Exception ex)
            {
                StaticLib.WrtieErrorLog(ex.ToString());
                StaticLib.ErrMsg(ex.Message);
                return;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            // Reached only when no exception occurred. It sees only a page whose event fired
            // before BatScanOcr returned.
            if (myFaPiao != null)
                DialogResult = DialogResult.OK;
        }

        private void Scanner_AfterScanOnePage(object sender, EventArgs e)
        {
            myFaPiao = (FpInfo)sender;
        }
    }
}

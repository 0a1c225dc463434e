/*
 * Shows a small dialog for choosing paper size, orientation and page margins (in centimetres), and
 * applies those choices to a DevExpress PrintingSystem. On load it reads LocalSetting.xml from the
 * manager's config directory and fills the controls from the first print setting. OK copies the
 * control values back into that same loaded object and writes it to the same file, while Cancel
 * writes nothing. PagerSetUp is separate from the dialog's own state: it takes any LocalSetting,
 * turns its stored paper name into a PaperKind, and sets orientation and margins on the given page
 * settings. The paper names listed in the dropdown and the names PagerSetUp understands must stay
 * in step.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Prisavex.Ralnevio.InputAndOutPut;
using Prisavex.Ralnevio.Data;
using Prisavex.Ralnevio.Util;
using DevExpress.XtraPrinting;

namespace Prisavex.Ralnevio.App
{
	/// <summary>
	/// FormPrintSetUp 的摘要说明。
	/// </summary>
	public class FormPrintSetUp : System.Windows.Forms.Form
	{
		/// <summary>
		/// Filled in the Load handler from pageSize, in array order; its selected item's text is
		/// what OK stores as PageSize.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBoxPrintPaper;
		private System.Windows.Forms.GroupBox groupBoxPrintDirection;
		private System.Windows.Forms.RadioButton radioButtonVertical;
		/// <summary>
		/// Landscape is saved from this button's Checked state alone; radioButtonVertical is never
		/// read when saving and only shows the opposite choice.
		/// </summary>
		private System.Windows.Forms.RadioButton radioButtonHorizon;
		/// <summary>
		/// The four margin boxes inside this group hold centimetre values as plain text, stored
		/// exactly as typed; they are turned into numbers only later, in PagerSetUp.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBoxPaperMargin;
		private System.Windows.Forms.TextBox textBoxBottom;
		private System.Windows.Forms.TextBox textBoxRight;
		private System.Windows.Forms.TextBox textBoxLeft;
		private System.Windows.Forms.TextBox textBoxTop;
		private System.Windows.Forms.Label labelLeft;
		private System.Windows.Forms.Label labelBottom;
		private System.Windows.Forms.Label labelRight;
		private System.Windows.Forms.Label labelTop;
		private System.Windows.Forms.Label labelPrintPaper;
        /// <summary>
        /// Its handler saves to disk and then closes the dialog with DialogResult.OK.
        /// </summary>
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        /// <summary>
        /// This starting instance is replaced by the object that DeSerial reads in the Load
        /// handler. buttonOK_Click edits and saves that loaded object, so Load must have run before
        /// OK is pressed, which the form's show sequence ensures.
        /// </summary>
        private LocalSetting lSetting = new LocalSetting();
        /// <summary>
        /// Each name is spelled exactly like a System.Drawing.Printing.PaperKind member and like a
        /// case label in PagerSetUp's switch. A name added here without a matching case would still
        /// be saved, but applying it would leave the paper kind unchanged.
        /// </summary>
        string[] pageSize=new string[]{"A2","A3","A3Extra","A3ExtraTransverse","A3Rotated","A3Transverse","A4",
            "A4Extra","A4Plus","A4Rotated","A4Small","A4Transverse","A5","A5Extra","A5Rotated","A5Transverse",
            "A6","A6Rotated","APlus","B4","B4Envelope","B4JisRotated","B5","B5Envelope","B5Extra","B5JisRotated",
            "B5Transverse","B6Envelope","B6Jis","B6JisRotated","BPlus","C3Envelope","C4Envelope","C5Envelope",
            "C65Envelope","C6Envelope","CSheet","Custom","DLEnvelope","DSheet","ESheet","Executive","Folio",
            "GermanLegalFanfold","GermanStandardFanfold","InviteEnvelope","IsoB4","Ledger","Legal","LegalExtra",
            "Letter","LetterExtra","LetterExtraTransverse","LetterPlus","LetterRotated","LetterSmall",
            "LetterTransverse","MonarchEnvelope","Note","Number10Envelope","Number11Envelope","Number12Envelope",
            "Number14Envelope","Number9Envelope","PersonalEnvelope","Quarto","Standard10x11","Standard10x14",
            "Standard11x17","Standard12x11","Standard15x11","Standard9x11","Statement","Tabloid",
            "TabloidExtra","USStandardFanfold"};

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent builds the controls and wires the Load and button Click handlers; no
		/// settings are read until Load fires.
		/// </summary>
		public FormPrintSetUp()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer-held components are released only on an explicit Dispose (disposing true),
			// never on the finalizer path, where managed objects may already be gone.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base Form disposal also disposes the child controls added in
			// InitializeComponent.
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBoxPrintPaper = new System.Windows.Forms.ComboBox();
			this.groupBoxPrintDirection = new System.Windows.Forms.GroupBox();
			this.radioButtonVertical = new System.Windows.Forms.RadioButton();
			this.radioButtonHorizon = new System.Windows.Forms.RadioButton();
			this.groupBoxPaperMargin = new System.Windows.Forms.GroupBox();
			this.textBoxBottom = new System.Windows.Forms.TextBox();
			this.textBoxRight = new System.Windows.Forms.TextBox();
			this.textBoxLeft = new System.Windows.Forms.TextBox();
			this.textBoxTop = new System.Windows.Forms.TextBox();
			this.labelLeft = new System.Windows.Forms.Label();
			this.labelBottom = new System.Windows.Forms.Label();
			this.labelRight = new System.Windows.Forms.Label();
			this.labelTop = new System.Windows.Forms.Label();
			this.labelPrintPaper = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxPrintDirection.SuspendLayout();
			this.groupBoxPaperMargin.SuspendLayout();
			this.SuspendLayout();
			// 
			// comboBoxPrintPaper
			// 
			this.comboBoxPrintPaper.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPrintPaper.Location = new System.Drawing.Point(8, 32);
			this.comboBoxPrintPaper.Name = "comboBoxPrintPaper";
			this.comboBoxPrintPaper.Size = new System.Drawing.Size(200, 20);
			this.comboBoxPrintPaper.TabIndex = 7;
			// 
			// groupBoxPrintDirection
			// 
			this.groupBoxPrintDirection.Controls.Add(this.radioButtonVertical);
			this.groupBoxPrintDirection.Controls.Add(this.radioButtonHorizon);
			this.groupBoxPrintDirection.Location = new System.Drawing.Point(216, 24);
			this.groupBoxPrintDirection.Name = "groupBoxPrintDirection";
			this.groupBoxPrintDirection.Size = new System.Drawing.Size(72, 128);
			this.groupBoxPrintDirection.TabIndex = 6;
			this.groupBoxPrintDirection.TabStop = false;
			this.groupBoxPrintDirection.Text = "打印方向";
			// 
			// radioButtonVertical
			// 
			this.radioButtonVertical.Location = new System.Drawing.Point(8, 32);
			this.radioButtonVertical.Name = "radioButtonVertical";
			this.radioButtonVertical.Size = new System.Drawing.Size(56, 32);
			this.radioButtonVertical.TabIndex = 1;
			this.radioButtonVertical.Text = "纵向";
			// 
			// radioButtonHorizon
			// 
			this.radioButtonHorizon.Location = new System.Drawing.Point(8, 72);
			this.radioButtonHorizon.Name = "radioButtonHorizon";
			this.radioButtonHorizon.Size = new System.Drawing.Size(56, 24);
			this.radioButtonHorizon.TabIndex = 0;
			this.radioButtonHorizon.Text = "横向";
			// 
			// groupBoxPaperMargin
			// 
			this.groupBoxPaperMargin.Controls.Add(this.textBoxBottom);
			this.groupBoxPaperMargin.Controls.Add(this.textBoxRight);
			this.groupBoxPaperMargin.Controls.Add(this.textBoxLeft);
			this.groupBoxPaperMargin.Controls.Add(this.textBoxTop);
			this.groupBoxPaperMargin.Controls.Add(this.labelLeft);
			this.groupBoxPaperMargin.Controls.Add(this.labelBottom);
			this.groupBoxPaperMargin.Controls.Add(this.labelRight);
			this.groupBoxPaperMargin.Controls.Add(this.labelTop);
			this.groupBoxPaperMargin.Location = new System.Drawing.Point(8, 64);
			this.groupBoxPaperMargin.Name = "groupBoxPaperMargin";
			this.groupBoxPaperMargin.Size = new System.Drawing.Size(200, 88);
			this.groupBoxPaperMargin.TabIndex = 5;
			this.groupBoxPaperMargin.TabStop = false;
			this.groupBoxPaperMargin.Text = "页边距(厘米)";
			// 
			// textBoxBottom
			// 
			this.textBoxBottom.Location = new System.Drawing.Point(24, 56);
			this.textBoxBottom.Name = "textBoxBottom";
			this.textBoxBottom.Size = new System.Drawing.Size(32, 21);
			this.textBoxBottom.TabIndex = 7;
			this.textBoxBottom.Text = "";
			// 
			// textBoxRight
			// 
			this.textBoxRight.Location = new System.Drawing.Point(112, 56);
			this.textBoxRight.Name = "textBoxRight";
			this.textBoxRight.Size = new System.Drawing.Size(32, 21);
			this.textBoxRight.TabIndex = 6;
			this.textBoxRight.Text = "";
			// 
			// textBoxLeft
			// 
			this.textBoxLeft.Location = new System.Drawing.Point(112, 24);
			this.textBoxLeft.Name = "textBoxLeft";
			this.textBoxLeft.Size = new System.Drawing.Size(32, 21);
			this.textBoxLeft.TabIndex = 5;
			this.textBoxLeft.Text = "";
			// 
			// textBoxTop
			// 
			this.textBoxTop.Location = new System.Drawing.Point(24, 24);
			this.textBoxTop.Name = "textBoxTop";
			this.textBoxTop.Size = new System.Drawing.Size(32, 21);
			this.textBoxTop.TabIndex = 4;
			this.textBoxTop.Text = "";
			// 
			// labelLeft
			// 
			this.labelLeft.Location = new System.Drawing.Point(96, 24);
			this.labelLeft.Name = "labelLeft";
			this.labelLeft.Size = new System.Drawing.Size(16, 16);
			this.labelLeft.TabIndex = 3;
			this.labelLeft.Text = "左";
			this.labelLeft.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// labelBottom
			// 
			this.labelBottom.Location = new System.Drawing.Point(8, 56);
			this.labelBottom.Name = "labelBottom";
			this.labelBottom.Size = new System.Drawing.Size(16, 16);
			this.labelBottom.TabIndex = 2;
			this.labelBottom.Text = "下";
			this.labelBottom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelRight
			// 
			this.labelRight.Location = new System.Drawing.Point(96, 56);
			this.labelRight.Name = "labelRight";
			this.labelRight.Size = new System.Drawing.Size(16, 16);
			this.labelRight.TabIndex = 1;
			this.labelRight.Text = "右";
			this.labelRight.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// labelTop
			// 
			this.labelTop.Location = new System.Drawing.Point(8, 24);
			this.labelTop.Name = "labelTop";
			this.labelTop.Size = new System.Drawing.Size(16, 16);
			this.labelTop.TabIndex = 0;
			this.labelTop.Text = "上";
			this.labelTop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelPrintPaper
			// 
			this.labelPrintPaper.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelPrintPaper.Location = new System.Drawing.Point(8, 8);
			this.labelPrintPaper.Name = "labelPrintPaper";
			this.labelPrintPaper.Size = new System.Drawing.Size(64, 24);
			this.labelPrintPaper.TabIndex = 4;
			this.labelPrintPaper.Text = "打印纸";
			this.labelPrintPaper.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.SystemColors.Control;
			this.buttonOK.Location = new System.Drawing.Point(128, 168);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.TabIndex = 8;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
			this.buttonCancel.Location = new System.Drawing.Point(208, 168);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.TabIndex = 9;
			this.buttonCancel.Text = "取消";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// FormPrintSetUp
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(294, 201);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.comboBoxPrintPaper);
			this.Controls.Add(this.groupBoxPrintDirection);
			this.Controls.Add(this.groupBoxPaperMargin);
			this.Controls.Add(this.labelPrintPaper);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormPrintSetUp";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "页面设置";
			this.Load += new System.EventHandler(this.FormPrintSetUp_Load);
			this.groupBoxPrintDirection.ResumeLayout(false);
			this.groupBoxPaperMargin.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Fills the controls from PrintSetting[0] of the settings file. If the stored paper name
		/// matches a list entry, that entry becomes selected; otherwise nothing may be selected,
		/// and OK then saves A4.
		/// </summary>
		private void FormPrintSetUp_Load(object sender, System.EventArgs e)
		{
            // Builds the same path that buttonOK_Click writes to, so the dialog reads and saves
            // one file.
            string configPath = Manager.Manager.GetManagerInstance().ConfigDirectory;
            configPath = System.IO.Path.Combine(configPath, "LocalSetting.xml");
            // DeSerial replaces lSetting through out. The code after it indexes PrintSetting[0],
            // so the loaded settings must contain at least one print setting.
            LocalSetting.DeSerial(configPath, out lSetting);

            // 可选纸张
            for (int i = 0; i < pageSize.Length; i++)
            {
                // The dropdown is DropDownList style, so these items are the only values a user
                // can pick.
                comboBoxPrintPaper.Items.Add(pageSize[i]);
            }
            // 默认纸张
            comboBoxPrintPaper.Text = lSetting.PrintSetting[0].PageSize;
            // 页边距
            textBoxBottom.Text = lSetting.PrintSetting[0].BottomMargin;
            // Margins are shown as the raw strings from the file, with no numeric formatting, so
            // whatever was saved reappears unchanged.
            textBoxLeft.Text = lSetting.PrintSetting[0].LeftMargin;
            textBoxRight.Text = lSetting.PrintSetting[0].RightMargin;
            textBoxTop.Text = lSetting.PrintSetting[0].TopMargin;
            // Exactly one radio button ends up checked on either branch, so reading
            // radioButtonHorizon.Checked on OK gives back the stored Landscape flag unless the
            // user changes it.
            if (lSetting.PrintSetting[0].Landscape)
            {
                // Both buttons are set explicitly rather than relying on the group box to clear
                // the sibling.
                radioButtonVertical.Checked = false;
                radioButtonHorizon.Checked = true;
            }
            else
            {
                radioButtonHorizon.Checked = false;
                radioButtonVertical.Checked = true;
            }
		}
        /// <summary>
        /// 根据配置文件设置打印页面的参数
        /// </summary>
        /// <param name="ps">页面</param>
        public void PagerSetUp(ref PrintingSystem ps, ref LocalSetting setting)
        {
            // Maps the stored name to the PaperKind member with the same spelling, for example
            // "Letter" becomes PaperKind.Letter. The match is exact and case-sensitive, as a C#
            // string switch is.
            switch (setting.PrintSetting[0].PageSize)
            {
                case "A2":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A2;
                    break;
                case "A3":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A3;
                    break;
                case "A3Extra":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A3Extra;
                    break;
                case "A3ExtraTransverse":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A3ExtraTransverse;
                    break;
                case "A3Rotated":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A3Rotated;
                    break;
                case "A3Transverse":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A3Transverse;
                    break;
                case "A4":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
                    break;
                case "A4Extra":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4Extra;
                    break;
                case "A4Plus":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4Plus;
                    break;
                case "A4Rotated":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4Rotated;
                    break;
                case "A4Small":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4Small;
                    break;
                case "A4Transverse":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4Transverse;
                    break;
                case "A5":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A5;
                    break;
                case "A5Extra":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A5Extra;
                    break;
                case "A5Rotated":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A5Rotated;
                    break;
                case "A5Transverse":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A5Transverse;
                    break;
                case "A6":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A6;
                    break;
                case "A6Rotated":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A6Rotated;
                    break;
                case "APlus":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.APlus;
                    break;
                case "B4":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.B4;
                    break;
                case "B4Envelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.B4Envelope;
                    break;
                case "B4JisRotated":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.B4JisRotated;
                    break;
                case "B5":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.B5;
                    break;
                case "B5Envelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.B5Envelope;
                    break;
                case "B5Extra":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.B5Extra;
                    break;
                case "B5JisRotated":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.B5JisRotated;
                    break;
                case "B5Transverse":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.B5Transverse;
                    break;
                case "B6Envelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.B6Envelope;
                    break;
                case "B6Jis":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.B6Jis;
                    break;
                case "B6JisRotated":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.B6JisRotated;
                    break;
                case "BPlus":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.BPlus;
                    break;
                case "C3Envelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.C3Envelope;
                    break;
                case "C4Envelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.C4Envelope;
                    break;
                case "C5Envelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.C5Envelope;
                    break;
                case "C65Envelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.C65Envelope;
                    break;
                case "C6Envelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.C6Envelope;
                    break;
                case "CSheet":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.CSheet;
                    break;
                case "Custom":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Custom;
                    break;
                case "DLEnvelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.DLEnvelope;
                    break;
                case "DSheet":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.DSheet;
                    break;
                case "ESheet":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.ESheet;
                    break;
                case "Executive":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Executive;
                    break;
                case "Folio":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Folio;
                    break;
                case "GermanLegalFanfold":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.GermanLegalFanfold;
                    break;
                case "GermanStandardFanfold":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.GermanStandardFanfold;
                    break;
                case "InviteEnvelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.InviteEnvelope;
                    break;
                case "IsoB4":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.IsoB4;
                    break;
                case "Ledger":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Ledger;
                    break;
                case "Legal":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Legal;
                    break;
                case "LegalExtra":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.LegalExtra;
                    break;
                case "Letter":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Letter;
                    break;
                case "LetterExtra":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.LetterExtra;
                    break;
                case "LetterExtraTransverse":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.LetterExtraTransverse;
                    break;
                case "LetterPlus":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.LetterPlus;
                    break;
                case "LetterRotated":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.LetterRotated;
                    break;
                case "LetterSmall":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.LetterSmall;
                    break;
                case "LetterTransverse":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.LetterTransverse;
                    break;
                case "MonarchEnvelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.MonarchEnvelope;
                    break;
                case "Note":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Note;
                    break;
                case "Number10Envelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Number10Envelope;
                    break;
                case "Number11Envelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Number11Envelope;
                    break;
                case "Number12Envelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Number12Envelope;
                    break;
                case "Number14Envelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Number14Envelope;
                    break;
                case "Number9Envelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Number9Envelope;
                    break;
                case "PersonalEnvelope":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.PersonalEnvelope;
                    break;
                case "Quarto":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Quarto;
                    break;
                case "Standard10x11":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Standard10x11;
                    break;
                case "Standard10x14":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Standard10x14;
                    break;
                case "Standard11x17":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Standard11x17;
                    break;
                case "Standard12x11":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Standard12x11;
                    break;
                case "Standard15x11":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Standard15x11;
                    break;
                case "Standard9x11":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Standard9x11;
                    break;
                case "Statement":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Statement;
                    break;
                case "Tabloid":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Tabloid;
                    break;
                case "TabloidExtra":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.TabloidExtra;
                    break;
                case "USStandardFanfold":
                    ps.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.USStandardFanfold;
                    break;
                // An unknown, misspelled or empty name leaves ps.PageSettings.PaperKind as it was,
                // with no error raised; orientation and margins are still applied below.
                default:
                    break;
            }
            // Orientation is set on every call, so a previously landscape PrintingSystem is turned
            // back to portrait when the stored flag is false.
            if (setting.PrintSetting[0].Landscape)
                ps.PageSettings.Landscape = true;
            else
                ps.PageSettings.Landscape = false;

            // Each margin is converted from centimetres to hundredths of an inch: cm × 100 / 2.54,
            // rounded by Convert.ToInt32. For example, 2 cm gives 78.74, stored as 79, and 2.54 cm
            // gives exactly 100. Decimal arithmetic avoids binary rounding drift in the division.
            ps.PageSettings.BottomMargin = Convert.ToInt32(StaticLib.ToDecimal(setting.PrintSetting[0].BottomMargin) * 100 / (decimal)2.54);
            // The same conversion as above: 1 cm gives 39.37, stored as 39.
            ps.PageSettings.LeftMargin = Convert.ToInt32(StaticLib.ToDecimal(setting.PrintSetting[0].LeftMargin) * 100 / (decimal)2.54);
            ps.PageSettings.RightMargin = Convert.ToInt32(StaticLib.ToDecimal(setting.PrintSetting[0].RightMargin) * 100 / (decimal)2.54);
            ps.PageSettings.TopMargin = Convert.ToInt32(StaticLib.ToDecimal(setting.PrintSetting[0].TopMargin) * 100 / (decimal)2.54);
        }

        /// <summary>
        /// Copies the control values into the loaded lSetting, writes it to LocalSetting.xml, and
        /// only then closes the dialog, so a caller that reacts to DialogResult.OK sees the file
        /// already updated.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Recomputes the same path as the Load handler rather than caching it.
            string configPath = Manager.Manager.GetManagerInstance().ConfigDirectory;
            configPath = System.IO.Path.Combine(configPath, "LocalSetting.xml");
            // Margins are copied as typed text. An empty box saves an empty margin string, which
            // PagerSetUp later passes to StaticLib.ToDecimal.
            if (textBoxTop.Text!=null)
                lSetting.PrintSetting[0].TopMargin = textBoxTop.Text;
            if (textBoxBottom.Text!=null)
                lSetting.PrintSetting[0].BottomMargin = textBoxBottom.Text;
            if (textBoxLeft.Text!=null)
                lSetting.PrintSetting[0].LeftMargin = textBoxLeft.Text;
            if (textBoxRight.Text!=null)
                lSetting.PrintSetting[0].RightMargin = textBoxRight.Text;
            // Horizontal means landscape; an unchecked horizontal button is saved as portrait.
            lSetting.PrintSetting[0].Landscape = radioButtonHorizon.Checked;
            // With no selection (SelectedIndex -1), A4 is stored as the fallback, so PageSize
            // always holds a name that PagerSetUp can map.
            if (comboBoxPrintPaper.SelectedIndex >= 0)
                lSetting.PrintSetting[0].PageSize = comboBoxPrintPaper.SelectedItem.ToString();
            else
                lSetting.PrintSetting[0].PageSize = "A4";
            // Writes the whole settings object back, including any PrintSetting entries beyond
            // index 0 that were read on load.
            lSetting.Serial( configPath);
            // Setting DialogResult on a form shown with ShowDialog closes it and returns OK to the
            // caller.
            this.DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Closes without saving. lSetting is changed only in buttonOK_Click, so the file keeps its
        /// earlier values.
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Returns Cancel to a ShowDialog caller and closes the modal form.
            this.DialogResult = DialogResult.Cancel;
        }

	}
}

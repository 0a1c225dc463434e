/*
 * Provides a fixed dialog for editing one ScanSettingItem's scan settings, which it changes in
 * place. The constructor picks a panel by MainTypeID: "0" shows the MicoTek brightness and
 * contrast pair, and any other value shows the HG panel. On Load, the matching Show method sets
 * control ranges and fills the controls, either from the item's FlatSetting/ADFSetting or from a
 * WTScanSetting looked up for the scanner. On OK, the values go back into those same objects and
 * DialogResult is set. Each track bar and its spinner mirror each other through ValueChanged
 * handlers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Prisavex.Ralnevio.ScannerBase;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.App
{
	public class FormZDYSZ : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelMicoTek;
		private System.Windows.Forms.GroupBox groupBoxMicoTek;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numericUpDownMicoTek;
		private System.Windows.Forms.TrackBar trackBarMicoTek;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Panel panelHG;
		private System.Windows.Forms.GroupBox groupBoxLD;
		private System.Windows.Forms.NumericUpDown numericUpDownLD;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TrackBar trackBarLD;
		private System.Windows.Forms.GroupBox groupBoxDBD;
		private System.Windows.Forms.NumericUpDown numericUpDownDBD;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TrackBar trackBarDBD;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.CheckBox checkBoxEdge;
		private System.Windows.Forms.CheckBox checkBoxUseTwain;
		private System.Windows.Forms.Button buttonTwainSetting;
		private System.Windows.Forms.CheckBox checkBoxShowPanel;
		private System.Windows.Forms.GroupBox groupBoxHG_TXLX;
		private System.Windows.Forms.RadioButton radioButtonGray;
		private System.Windows.Forms.RadioButton radioButtonBW;
		/// <summary>
		/// Read by the constructor, Load and OK, and never copied, so OK's edits show up in the
		/// object the caller passed and in what GetItem returns.
		/// </summary>
		private ScanSettingItem item;
		/// <summary>
		/// Assigned only by ShowQtValue when MainTypeID is not "0" and IsStep is false; on every
		/// other path GetWtscan returns null.
		/// </summary>
		private WTScanSetting wtscan;
		/// <summary>
		/// Supplies the scan width that OK restores when the scanner's own setting is not chosen.
		/// </summary>
		private WTScanSetting defaultWtScan;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericUpDownMicoTek2;
		private System.Windows.Forms.TrackBar trackBarMicoTek2;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public void SetItem(ScanSettingItem item)
		{
			this.item = item;
		}

		public ScanSettingItem GetItem()
		{
			return item;
		}

		public WTScanSetting GetWtscan()
		{
			return wtscan;
		}

		/// <summary>
		/// Leaves item null, so SetItem must run before the form loads, because FormZDYSZ_Load
		/// reads item.MainTypeID.
		/// </summary>
		public FormZDYSZ()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		public FormZDYSZ(ScanSettingItem item)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			this.item = item;
			// "0" selects the MicoTek panel. Any other value selects the HG panel, where "1" also
			// hides the TWAIN-related controls and ID "22" disables the gray image option.
			if (item.MainTypeID == "0")
			{
				this.Height = 300;
				panelHG.Visible = false;
				panelMicoTek.Visible = true;
			}
			else
			{
				this.Height = 300;
				panelHG.Visible = true;
				panelMicoTek.Visible = false;
				if (item.MainTypeID == "1")
				{
					checkBoxEdge.Visible = false;
					checkBoxUseTwain.Visible = false;
					checkBoxShowPanel.Visible = false;
					buttonTwainSetting.Visible = false;
				}
				if (item.ID == "22")
					radioButtonGray.Enabled = false;
			}
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.panelMicoTek = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.numericUpDownMicoTek2 = new System.Windows.Forms.NumericUpDown();
			this.trackBarMicoTek2 = new System.Windows.Forms.TrackBar();
			this.label5 = new System.Windows.Forms.Label();
			this.groupBoxMicoTek = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.numericUpDownMicoTek = new System.Windows.Forms.NumericUpDown();
			this.trackBarMicoTek = new System.Windows.Forms.TrackBar();
			this.label4 = new System.Windows.Forms.Label();
			this.panelHG = new System.Windows.Forms.Panel();
			this.checkBoxShowPanel = new System.Windows.Forms.CheckBox();
			this.buttonTwainSetting = new System.Windows.Forms.Button();
			this.checkBoxUseTwain = new System.Windows.Forms.CheckBox();
			this.groupBoxLD = new System.Windows.Forms.GroupBox();
			this.numericUpDownLD = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.trackBarLD = new System.Windows.Forms.TrackBar();
			this.checkBoxEdge = new System.Windows.Forms.CheckBox();
			this.groupBoxDBD = new System.Windows.Forms.GroupBox();
			this.numericUpDownDBD = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.trackBarDBD = new System.Windows.Forms.TrackBar();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxHG_TXLX = new System.Windows.Forms.GroupBox();
			this.radioButtonGray = new System.Windows.Forms.RadioButton();
			this.radioButtonBW = new System.Windows.Forms.RadioButton();
			this.panelMicoTek.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMicoTek2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarMicoTek2)).BeginInit();
			this.groupBoxMicoTek.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMicoTek)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarMicoTek)).BeginInit();
			this.panelHG.SuspendLayout();
			this.groupBoxLD.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownLD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarLD)).BeginInit();
			this.groupBoxDBD.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDBD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarDBD)).BeginInit();
			this.groupBoxHG_TXLX.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMicoTek
			// 
			this.panelMicoTek.Controls.Add(this.groupBox1);
			this.panelMicoTek.Controls.Add(this.groupBoxMicoTek);
			this.panelMicoTek.Location = new System.Drawing.Point(16, 72);
			this.panelMicoTek.Name = "panelMicoTek";
			this.panelMicoTek.Size = new System.Drawing.Size(416, 160);
			this.panelMicoTek.TabIndex = 10;
			this.panelMicoTek.Visible = false;
			this.panelMicoTek.Paint += new System.Windows.Forms.PaintEventHandler(this.panelMicoTek_Paint);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.numericUpDownMicoTek2);
			this.groupBox1.Controls.Add(this.trackBarMicoTek2);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Location = new System.Drawing.Point(32, 80);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(344, 64);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "对比度";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(240, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(24, 16);
			this.label1.TabIndex = 4;
			this.label1.Text = "高";
			// 
			// numericUpDownMicoTek2
			// 
			this.numericUpDownMicoTek2.Location = new System.Drawing.Point(272, 24);
			this.numericUpDownMicoTek2.Maximum = new System.Decimal(new int[] {
																				  200,
																				  0,
																				  0,
																				  0});
			this.numericUpDownMicoTek2.Name = "numericUpDownMicoTek2";
			this.numericUpDownMicoTek2.Size = new System.Drawing.Size(50, 21);
			this.numericUpDownMicoTek2.TabIndex = 7;
			this.numericUpDownMicoTek2.Value = new System.Decimal(new int[] {
																				1,
																				0,
																				0,
																				0});
			this.numericUpDownMicoTek2.ValueChanged += new System.EventHandler(this.numericUpDownMicoTek2_ValueChanged);
			// 
			// trackBarMicoTek2
			// 
			this.trackBarMicoTek2.AutoSize = false;
			this.trackBarMicoTek2.Location = new System.Drawing.Point(45, 24);
			this.trackBarMicoTek2.Maximum = 200;
			this.trackBarMicoTek2.Name = "trackBarMicoTek2";
			this.trackBarMicoTek2.Size = new System.Drawing.Size(192, 32);
			this.trackBarMicoTek2.TabIndex = 3;
			this.trackBarMicoTek2.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarMicoTek2.Value = 50;
			this.trackBarMicoTek2.ValueChanged += new System.EventHandler(this.trackBarMicoTek2_ValueChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(24, 32);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(24, 16);
			this.label5.TabIndex = 5;
			this.label5.Text = "低";
			// 
			// groupBoxMicoTek
			// 
			this.groupBoxMicoTek.Controls.Add(this.label3);
			this.groupBoxMicoTek.Controls.Add(this.numericUpDownMicoTek);
			this.groupBoxMicoTek.Controls.Add(this.trackBarMicoTek);
			this.groupBoxMicoTek.Controls.Add(this.label4);
			this.groupBoxMicoTek.Location = new System.Drawing.Point(32, 8);
			this.groupBoxMicoTek.Name = "groupBoxMicoTek";
			this.groupBoxMicoTek.Size = new System.Drawing.Size(344, 64);
			this.groupBoxMicoTek.TabIndex = 0;
			this.groupBoxMicoTek.TabStop = false;
			this.groupBoxMicoTek.Text = "亮度";
			this.groupBoxMicoTek.Enter += new System.EventHandler(this.groupBoxMicoTek_Enter);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(240, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(24, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "高";
			// 
			// numericUpDownMicoTek
			// 
			this.numericUpDownMicoTek.Location = new System.Drawing.Point(272, 24);
			this.numericUpDownMicoTek.Maximum = new System.Decimal(new int[] {
																				 200,
																				 0,
																				 0,
																				 0});
			this.numericUpDownMicoTek.Name = "numericUpDownMicoTek";
			this.numericUpDownMicoTek.Size = new System.Drawing.Size(50, 21);
			this.numericUpDownMicoTek.TabIndex = 7;
			this.numericUpDownMicoTek.Value = new System.Decimal(new int[] {
																			   1,
																			   0,
																			   0,
																			   0});
			this.numericUpDownMicoTek.ValueChanged += new System.EventHandler(this.numericUpDownMicoTek_ValueChanged);
			// 
			// trackBarMicoTek
			// 
			this.trackBarMicoTek.AutoSize = false;
			this.trackBarMicoTek.Location = new System.Drawing.Point(45, 24);
			this.trackBarMicoTek.Maximum = 200;
			this.trackBarMicoTek.Name = "trackBarMicoTek";
			this.trackBarMicoTek.Size = new System.Drawing.Size(192, 32);
			this.trackBarMicoTek.TabIndex = 3;
			this.trackBarMicoTek.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarMicoTek.Value = 50;
			this.trackBarMicoTek.ValueChanged += new System.EventHandler(this.trackBarMicoTek_ValueChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(24, 32);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(24, 16);
			this.label4.TabIndex = 5;
			this.label4.Text = "低";
			// 
			// panelHG
			// 
			this.panelHG.Controls.Add(this.checkBoxShowPanel);
			this.panelHG.Controls.Add(this.buttonTwainSetting);
			this.panelHG.Controls.Add(this.checkBoxUseTwain);
			this.panelHG.Controls.Add(this.groupBoxLD);
			this.panelHG.Controls.Add(this.checkBoxEdge);
			this.panelHG.Controls.Add(this.groupBoxDBD);
			this.panelHG.Location = new System.Drawing.Point(16, 72);
			this.panelHG.Name = "panelHG";
			this.panelHG.Size = new System.Drawing.Size(416, 176);
			this.panelHG.TabIndex = 11;
			this.panelHG.Visible = false;
			// 
			// checkBoxShowPanel
			// 
			this.checkBoxShowPanel.Location = new System.Drawing.Point(40, 144);
			this.checkBoxShowPanel.Name = "checkBoxShowPanel";
			this.checkBoxShowPanel.Size = new System.Drawing.Size(136, 24);
			this.checkBoxShowPanel.TabIndex = 18;
			this.checkBoxShowPanel.Text = "显示扫描仪设置面板";
			// 
			// buttonTwainSetting
			// 
			this.buttonTwainSetting.BackColor = System.Drawing.SystemColors.Control;
			this.buttonTwainSetting.Location = new System.Drawing.Point(192, 112);
			this.buttonTwainSetting.Name = "buttonTwainSetting";
			this.buttonTwainSetting.Size = new System.Drawing.Size(80, 24);
			this.buttonTwainSetting.TabIndex = 17;
			this.buttonTwainSetting.Text = "设置扫描仪";
			this.buttonTwainSetting.Click += new System.EventHandler(this.buttonTwainSetting_Click);
			// 
			// checkBoxUseTwain
			// 
			this.checkBoxUseTwain.Location = new System.Drawing.Point(40, 112);
			this.checkBoxUseTwain.Name = "checkBoxUseTwain";
			this.checkBoxUseTwain.Size = new System.Drawing.Size(160, 24);
			this.checkBoxUseTwain.TabIndex = 16;
			this.checkBoxUseTwain.Text = "使用扫描仪本身设置";
			this.checkBoxUseTwain.CheckedChanged += new System.EventHandler(this.checkBoxUseTwain_CheckedChanged);
			// 
			// groupBoxLD
			// 
			this.groupBoxLD.Controls.Add(this.numericUpDownLD);
			this.groupBoxLD.Controls.Add(this.label9);
			this.groupBoxLD.Controls.Add(this.label10);
			this.groupBoxLD.Controls.Add(this.trackBarLD);
			this.groupBoxLD.Location = new System.Drawing.Point(32, 8);
			this.groupBoxLD.Name = "groupBoxLD";
			this.groupBoxLD.Size = new System.Drawing.Size(344, 64);
			this.groupBoxLD.TabIndex = 4;
			this.groupBoxLD.TabStop = false;
			this.groupBoxLD.Text = "亮度";
			// 
			// numericUpDownLD
			// 
			this.numericUpDownLD.Location = new System.Drawing.Point(288, 22);
			this.numericUpDownLD.Maximum = new System.Decimal(new int[] {
																			127,
																			0,
																			0,
																			0});
			this.numericUpDownLD.Minimum = new System.Decimal(new int[] {
																			126,
																			0,
																			0,
																			-2147483648});
			this.numericUpDownLD.Name = "numericUpDownLD";
			this.numericUpDownLD.Size = new System.Drawing.Size(50, 21);
			this.numericUpDownLD.TabIndex = 3;
			this.numericUpDownLD.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.numericUpDownLD.ValueChanged += new System.EventHandler(this.numericUpDownLD_ValueChanged);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(264, 24);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(21, 16);
			this.label9.TabIndex = 2;
			this.label9.Text = "低";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(43, 24);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(16, 16);
			this.label10.TabIndex = 1;
			this.label10.Text = "高";
			// 
			// trackBarLD
			// 
			this.trackBarLD.Location = new System.Drawing.Point(64, 16);
			this.trackBarLD.Maximum = 127;
			this.trackBarLD.Minimum = -126;
			this.trackBarLD.Name = "trackBarLD";
			this.trackBarLD.Size = new System.Drawing.Size(200, 45);
			this.trackBarLD.TabIndex = 0;
			this.trackBarLD.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarLD.ValueChanged += new System.EventHandler(this.trackBarLD_ValueChanged);
			// 
			// checkBoxEdge
			// 
			this.checkBoxEdge.Location = new System.Drawing.Point(40, 80);
			this.checkBoxEdge.Name = "checkBoxEdge";
			this.checkBoxEdge.TabIndex = 15;
			this.checkBoxEdge.Text = "发票无孔边";
			// 
			// groupBoxDBD
			// 
			this.groupBoxDBD.Controls.Add(this.numericUpDownDBD);
			this.groupBoxDBD.Controls.Add(this.label8);
			this.groupBoxDBD.Controls.Add(this.label2);
			this.groupBoxDBD.Controls.Add(this.trackBarDBD);
			this.groupBoxDBD.Location = new System.Drawing.Point(32, 80);
			this.groupBoxDBD.Name = "groupBoxDBD";
			this.groupBoxDBD.Size = new System.Drawing.Size(344, 64);
			this.groupBoxDBD.TabIndex = 1;
			this.groupBoxDBD.TabStop = false;
			this.groupBoxDBD.Text = "对比度";
			this.groupBoxDBD.Visible = false;
			// 
			// numericUpDownDBD
			// 
			this.numericUpDownDBD.Location = new System.Drawing.Point(288, 22);
			this.numericUpDownDBD.Maximum = new System.Decimal(new int[] {
																			 127,
																			 0,
																			 0,
																			 0});
			this.numericUpDownDBD.Minimum = new System.Decimal(new int[] {
																			 126,
																			 0,
																			 0,
																			 -2147483648});
			this.numericUpDownDBD.Name = "numericUpDownDBD";
			this.numericUpDownDBD.Size = new System.Drawing.Size(50, 21);
			this.numericUpDownDBD.TabIndex = 3;
			this.numericUpDownDBD.ValueChanged += new System.EventHandler(this.numericUpDownDBD_ValueChanged);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(264, 24);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(21, 16);
			this.label8.TabIndex = 2;
			this.label8.Text = "低";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(52, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(21, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "高";
			// 
			// trackBarDBD
			// 
			this.trackBarDBD.Location = new System.Drawing.Point(64, 18);
			this.trackBarDBD.Maximum = 127;
			this.trackBarDBD.Minimum = -126;
			this.trackBarDBD.Name = "trackBarDBD";
			this.trackBarDBD.Size = new System.Drawing.Size(200, 45);
			this.trackBarDBD.TabIndex = 0;
			this.trackBarDBD.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarDBD.ValueChanged += new System.EventHandler(this.trackBarDBD_ValueChanged);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonOK.BackColor = System.Drawing.SystemColors.Control;
			this.buttonOK.Location = new System.Drawing.Point(256, 270);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 12;
			this.buttonOK.Text = "确定(&O)";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
			this.buttonCancel.Location = new System.Drawing.Point(352, 270);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 13;
			this.buttonCancel.Text = "取消(&C)";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// groupBoxHG_TXLX
			// 
			this.groupBoxHG_TXLX.Controls.Add(this.radioButtonGray);
			this.groupBoxHG_TXLX.Controls.Add(this.radioButtonBW);
			this.groupBoxHG_TXLX.Location = new System.Drawing.Point(48, 8);
			this.groupBoxHG_TXLX.Name = "groupBoxHG_TXLX";
			this.groupBoxHG_TXLX.Size = new System.Drawing.Size(344, 64);
			this.groupBoxHG_TXLX.TabIndex = 14;
			this.groupBoxHG_TXLX.TabStop = false;
			this.groupBoxHG_TXLX.Text = "图像类型";
			// 
			// radioButtonGray
			// 
			this.radioButtonGray.Location = new System.Drawing.Point(16, 34);
			this.radioButtonGray.Name = "radioButtonGray";
			this.radioButtonGray.Size = new System.Drawing.Size(248, 24);
			this.radioButtonGray.TabIndex = 1;
			this.radioButtonGray.Text = "灰度图像(识别率稍高，但扫描速度较慢)";
			// 
			// radioButtonBW
			// 
			this.radioButtonBW.Checked = true;
			this.radioButtonBW.Location = new System.Drawing.Point(16, 16);
			this.radioButtonBW.Name = "radioButtonBW";
			this.radioButtonBW.Size = new System.Drawing.Size(256, 23);
			this.radioButtonBW.TabIndex = 0;
			this.radioButtonBW.TabStop = true;
			this.radioButtonBW.Text = "黑白图像(扫描速度较快，但识别率稍低)";
			// 
			// FormZDYSZ
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(456, 314);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.panelMicoTek);
			this.Controls.Add(this.groupBoxHG_TXLX);
			this.Controls.Add(this.panelHG);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormZDYSZ";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "自定义设置";
			this.Load += new System.EventHandler(this.FormZDYSZ_Load);
			this.panelMicoTek.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMicoTek2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarMicoTek2)).EndInit();
			this.groupBoxMicoTek.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMicoTek)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarMicoTek)).EndInit();
			this.panelHG.ResumeLayout(false);
			this.groupBoxLD.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownLD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarLD)).EndInit();
			this.groupBoxDBD.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDBD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarDBD)).EndInit();
			this.groupBoxHG_TXLX.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs after the constructor, so the Show methods fill controls that already exist and
		/// then settle which panel is visible.
		/// </summary>
		private void FormZDYSZ_Load(object sender, System.EventArgs e)
		{
			if (item.MainTypeID == "0")
				ShowMicroTekValue();
			else
				ShowQtValue();
		}

		private void ShowMicroTekValue()
		{
			label2.Text = "黑白阈值";

			//先设置范围
			trackBarMicoTek.Maximum  = trackBarMicoTek2.Maximum = 100;
			trackBarMicoTek.Minimum  = trackBarMicoTek2.Minimum = -100;
			numericUpDownMicoTek.Maximum = numericUpDownMicoTek2.Maximum = new decimal(100);
			numericUpDownMicoTek.Minimum = numericUpDownMicoTek2.Minimum = new decimal(-100);
			int i = 0;
			// FlatSetting wins over ADFSetting when both exist; with neither, the value stays 0.
			if (item.FlatSetting != null)
				i = StaticLib.ToInt(item.FlatSetting.Brightness);
			else
				if (item.ADFSetting != null)
					i = StaticLib.ToInt(item.ADFSetting.Brightness);
			// The stored value is a string converted by StaticLib.ToInt, so a saved "150" is
			// clamped to 100 here before it can reach the spinner.
			if (i > 100)
				i = 100;
			if (i < -100)
				i = -100;
			// This raises numericUpDownMicoTek_ValueChanged, which moves the track bar. The track
			// bar's echo sets the same value back, and an unchanged value raises no further event,
			// so the loop stops.
			numericUpDownMicoTek.Value = i;

			i = 0;
			if (item.FlatSetting != null)
				i = StaticLib.ToInt(item.FlatSetting.Contrast);
			else
				if (item.ADFSetting != null)
				i = StaticLib.ToInt(item.ADFSetting.Contrast);
			if (i > 100)
				i = 100;
			if (i < -100)
				i = -100;
			numericUpDownMicoTek2.Value = i;
				
			panelMicoTek.Visible = true;
			panelHG.Visible = false;

			//下面判断图像类型灰度或黑白图像
			int imageType = 2;//用默认黑白图
			// For image type, ADFSetting is checked first. A value of 2 means black-and-white and
			// every other value means gray, matching the "2"/"1" that buttonOK_Click writes.
			if (item.ADFSetting != null)
				imageType = StaticLib.ToInt(item.ADFSetting.ImageType);
			else
				if (item.FlatSetting != null)
				imageType = StaticLib.ToInt(item.FlatSetting.ImageType);
			if (imageType == 2)
				radioButtonBW.Checked = true;
			else
				radioButtonGray.Checked = true;
		}
		private void ShowQtValue()
		{
			label2.Text = "亮度";
			trackBarLD.Minimum  = -126;
			trackBarLD.Maximum = 127;
			numericUpDownLD.Minimum = -126;
			numericUpDownLD.Maximum = 127;

			// This must come before the Checked assignment below. Checking the box raises
			// checkBoxUseTwain_CheckedChanged, which shows the button again when IsUseTwain is
			// true.
			buttonTwainSetting.Visible = false;
			checkBoxUseTwain.Checked = item.IsUseTwain;
			checkBoxShowPanel.Checked = item.ShowTwainPanel;
			int i = 0;
			if (!item.IsStep)
			{
				// Brightness and image type come from the current WTScanSetting for this scanner
				// type. A ScanImageType other than 0 or 1 leaves the radio buttons as they were,
				// which is black-and-white from the designer.
				WenTongScannerType wttype = Scanner.GetWtIDByID(item.ID);
				defaultWtScan = WTScanSetting.GetDefaultScan(wttype,ScannerParamType.Image);
				wtscan = WTScanSetting.GetCurrentScan(wttype);
				i = wtscan.ScanImageBright;
				if (wtscan.ScanImageType == 0)
					radioButtonBW.Checked = true;
				if (wtscan.ScanImageType == 1)
					radioButtonGray.Checked = true;
			}
			else
			{
				if (item.FlatSetting != null)
					i = StaticLib.ToInt(item.FlatSetting.Brightness);
				else if (item.ADFSetting != null)
					i = StaticLib.ToInt(item.ADFSetting.Brightness);
				int contrast = 0;
				if (item.FlatSetting != null)
					contrast = StaticLib.ToInt(item.FlatSetting.Contrast);
				else if (item.ADFSetting != null)
					contrast = StaticLib.ToInt(item.ADFSetting.Contrast);
				// The value is clamped to numericUpDownDBD's designer range of -126 to 127, so a
				// stored "-200" becomes -126.
				if (contrast > 127)
					contrast = 127;
				if (contrast < -126)
					contrast = -126;
				numericUpDownDBD.Value = contrast;
				//下面判断图像类型灰度或黑白图像
				int imageType = 2;//用默认黑白图
				if (item.ADFSetting != null)
					imageType = StaticLib.ToInt(item.ADFSetting.ImageType);
				else
					if (item.FlatSetting != null)
					imageType = StaticLib.ToInt(item.FlatSetting.ImageType);
				if (imageType == 2)
					radioButtonBW.Checked = true;
				else
					radioButtonGray.Checked = true;
			}
			// This shared clamp covers both branches: a WTScanSetting brightness of 130 becomes
			// 127 before it is put into numericUpDownLD.
			if (i > 127)
				i = 127;
			if (i < -126)
				i = -126;
			numericUpDownLD.Value = i;

			panelHG.Visible = true;
			panelMicoTek.Visible = false;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Both ADFSetting and FlatSetting get the same values when present. Decimal.ToString
			// turns a spinner value of -5 into "-5".
			if (item.MainTypeID == "0")
			{
				if (item.ADFSetting != null)
				{
					item.ADFSetting.Brightness = numericUpDownMicoTek.Value.ToString();
					item.ADFSetting.Contrast = numericUpDownMicoTek2.Value.ToString();

					//判断扫描图像类型：灰度或黑白
					if (radioButtonBW.Checked)
						item.ADFSetting.ImageType = "2";
					else
						item.ADFSetting.ImageType = "1";
				}
				if (item.FlatSetting != null)
				{
					item.FlatSetting.Brightness = numericUpDownMicoTek.Value.ToString();
					item.FlatSetting.Contrast = numericUpDownMicoTek2.Value.ToString();

					//判断扫描图像类型：灰度或黑白
					if (radioButtonBW.Checked)
						item.FlatSetting.ImageType = "2";
					else
						item.FlatSetting.ImageType = "1";
				}
			}
			else
			{
				//数风
				item.IsUseTwain = checkBoxUseTwain.Checked;
				item.ShowTwainPanel = checkBoxShowPanel.Checked;
				//按微通参数设置
				if (!item.IsStep)
				{
					// This only changes the wtscan object, and nothing in this form saves it.
					// Choosing black-and-white also sets ScanImageRes to 300, while gray leaves
					// the resolution as loaded.
					wtscan.ScanImageBright = Decimal.ToInt32(numericUpDownLD.Value);//亮度
					if (checkBoxShowPanel.Checked)
						wtscan.ShowSetup = 1;
					else
						wtscan.ShowSetup = 0;
					if (radioButtonGray.Checked)
						wtscan.ScanImageType = 1;//灰度类型
					if (radioButtonBW.Checked)
					{
						wtscan.ScanImageType = 0;//黑白类型
						wtscan.ScanImageRes = 300;
					}
					//使用扫描仪设置
					if (checkBoxUseTwain.Checked)
						wtscan.ScanImageWidth = 0;//宽度
					else
						wtscan.ScanImageWidth = defaultWtScan.ScanImageWidth;//宽度
				}
				else
				{
					// In step mode, the values are written as strings to the item's settings
					// instead of to wtscan.
					if (item.ADFSetting != null)
					{
						item.ADFSetting.Brightness = numericUpDownLD.Value.ToString();
						item.ADFSetting.Contrast = numericUpDownDBD.Value.ToString();
					}
					if (item.FlatSetting != null)
					{
						item.FlatSetting.Brightness = numericUpDownLD.Value.ToString();
						item.FlatSetting.Contrast = numericUpDownDBD.Value.ToString();
					}
				}
			}
			// Setting DialogResult on a form shown with ShowDialog closes it and returns OK to the
			// caller. Cancel works the same way with DialogResult.Cancel.
			this.DialogResult = DialogResult.OK;
		}

		private void buttonTwainSetting_Click(object sender, System.EventArgs e)
		{
			Prisavex.Ralnevio.ScannerBase.Twain.CommonScan twain = null;
			WenTongScannerType wttype ;
			//扫描仪接口的调用
			if (item.ID == 0.ToString())
			{
				twain = new Prisavex.Ralnevio.ScannerBase.Twain.CommonScan();
				twain.InitTwain(item.TwainDsName);
			}
			else
			{
				wttype = Scanner.GetWtIDByID(item.ID);
				if (Scanner.WTOCRInitialed)
					Scanner.ScannerTernimate();
				Scanner.WTInit(wttype);
				ScanRecord.FpTwainSetup();
			}
		}

		private void checkBoxUseTwain_CheckedChanged(object sender, System.EventArgs e)
		{
			// Keeps the scanner-setup button visible only while the scanner's own settings are
			// chosen.
			buttonTwainSetting.Visible = checkBoxUseTwain.Checked;
		}

		private void numericUpDownMicoTek_ValueChanged(object sender, System.EventArgs e)
		{
			// The cast to int drops any fraction, which is never present at the default of zero
			// decimal places.
			trackBarMicoTek.Value = (int)numericUpDownMicoTek.Value;
		}

		private void trackBarDBD_ValueChanged(object sender, System.EventArgs e)
		{
			// Each handler in this group copies one control's value into its partner. The designer
			// gives each partner pair the same bounds, so the copy stays in range.
			numericUpDownDBD.Value =  trackBarDBD.Value;
		}

		private void numericUpDownDBD_ValueChanged(object sender, System.EventArgs e)
		{
			trackBarDBD.Value = (int)numericUpDownDBD.Value;
		}

		private void numericUpDownLD_ValueChanged(object sender, System.EventArgs e)
		{
			trackBarLD.Value = (int)numericUpDownLD.Value;
		}

		private void trackBarLD_ValueChanged(object sender, System.EventArgs e)
		{
			numericUpDownLD.Value = trackBarLD.Value;
		}

		private void trackBarMicoTek_ValueChanged(object sender, System.EventArgs e)
		{
			numericUpDownMicoTek.Value = trackBarMicoTek.Value;
		}

		private void panelMicoTek_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		private void groupBoxMicoTek_Enter(object sender, System.EventArgs e)
		{
		
		}

		private void trackBarMicoTek2_ValueChanged(object sender, System.EventArgs e)
		{
			numericUpDownMicoTek2.Value =  trackBarMicoTek2.Value;
		}

		private void numericUpDownMicoTek2_ValueChanged(object sender, System.EventArgs e)
		{
			// Completes the contrast pair for the MicoTek panel, whose bounds ShowMicroTekValue
			// sets to -100 to 100 on both controls.
			trackBarMicoTek2.Value = (int)numericUpDownMicoTek2.Value;
		}


	}
}

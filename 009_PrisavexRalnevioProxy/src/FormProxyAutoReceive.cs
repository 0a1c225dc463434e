/*
 * Runs repeated collection of receipts for every account in the manager's groups and shows the
 * outcome in a grid, with one row per account or receipt. The form is a single instance, built
 * when the type is first used and shown through ShowAsAuto; closing only hides it, and the tray
 * icon brings it back. The start button runs StartAutoReceive on a worker thread through Start,
 * and timer1 repeats Start at the interval typed in minutes. The worker writes status into the
 * current grid row through the progressMessage and errorMessage setters, which marshal onto the UI
 * thread with Invoke, so currentAccountRow is the state both threads share.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Threading;
using System.Security.Cryptography;
using System.Windows.Forms;
using Prisavex.Ralnevio.UIControl;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.Net;
using Prisavex.Ralnevio.CA;
using Prisavex.Ralnevio.WinControls;
using Prisavex.Ralnevio.Data.Resources;
using Prisavex.Ralnevio.Util;
using Prisavex.Ralnevio.Data.Net;
using Prisavex.Ralnevio.ServerMetaData;

namespace Prisavex.Ralnevio.Proxy 
{
	/// <summary>
	/// Every control and data column is built in InitializeComponent, except the nine grid column
	/// styles and the JSSL column, which the constructor adds afterwards.
	/// </summary>
	public class FormProxyAutoReceive : System.Windows.Forms.Form
	{
		#region Designer includes

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textBoxSTMM;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Button buttonStartOrStop;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnNSRMC;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnNSRSBM;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnSDSJ;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnSDCS;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnFPFS;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnJEHJ;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnSEHJ;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnSQJG;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnCWXX;
		/// <summary>
		/// Holds both tables under the zh-CN locale; the two grids bind to it by the table names
		/// TableAutoReceive and TableTJ.
		/// </summary>
		private System.Data.DataSet dataSet;
		/// <summary>
		/// Result table shown in dataGrid1; the worker clears it at the start of each run.
		/// </summary>
		private System.Data.DataTable dataTableAutoReceive;
		private System.Data.DataColumn dataColumnnsrmc;
		private System.Data.DataColumn dataColumnnsrsbh;
		private System.Data.DataColumn dataColumnfpfs;
		private System.Data.DataColumn dataColumnjehj;
		private System.Data.DataColumn dataColumnsehj;
		private System.Data.DataColumn dataColumncwxx;
		private System.Data.DataColumn dataColumnsdsj;
		private System.Data.DataColumn dataColumnsdcs;
		private System.Data.DataColumn dataColumnsqjg;

		#endregion

		#region Private Members
		private System.Windows.Forms.Label labelSQCS;
		private System.Windows.Forms.Label labelSQHS;
		private System.Windows.Forms.Label labelSQSBCS;
		/// <summary>
		/// Raised once for each account whose login fails or whose processing throws; reset to zero
		/// when a run begins.
		/// </summary>
		private int errCount = 0;
		private int successCount = 0;
		/// <summary>
		/// Row the worker is reporting into. The status setters and labelMessage_TextChanged write
		/// only when it is non-null, and the worker reassigns it after adding each row, so status
		/// lands on the newest row.
		/// </summary>
		private System.Data.DataRow currentAccountRow;
		private string progressMessageString;
		private string errorMessageString;
		/// <summary>
		/// Bytes returned by the last VerifyDecrytUnZipHZ call; set to null just before each
		/// decryption and otherwise kept across receipts and runs.
		/// </summary>
		private byte[] hzbytes;
		/// <summary>
		/// Receipt most recently returned by DownloadRZHz.
		/// </summary>
		private RZHzsjb hzsjb;
		/// <summary>
		/// Thread of the latest run; Start checks IsAlive on it, so at most one run works at a
		/// time.
		/// </summary>
		private Thread receiveThread;
		private System.Windows.Forms.DataGrid dataGridTJ;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle2;
		private System.Data.DataTable dataTableTJ;
		private System.Data.DataColumn dataColumnTJ;
		private System.Data.DataColumn dataColumnQDHQK;
		private System.Data.DataColumn dataColumnBRQK;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn3;
		private System.Windows.Forms.Button buttonViewLog;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBoxTimeSpan;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Fires Start on each tick; only textBoxTimeSpan_TextChanged sets its Interval.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// Never added to Controls. It serves only as a text sink that LoginProgress writes to, and
		/// its TextChanged handler relays that text into the current row.
		/// </summary>
		private System.Windows.Forms.Label labelMessage;
		#endregion

		#region Singleton 模式

		/// <summary>
		/// True means idle, so the next click on buttonStartOrStop starts runs; false means runs
		/// are scheduled. Load sets it to true again.
		/// </summary>
		private bool isStart =false;
		/// <summary>
		/// Created when the class is first used, so the constructor and InitializeComponent run
		/// once per process, and every ShowAsAuto call shows this same form.
		/// </summary>
		private static FormProxyAutoReceive instance = new FormProxyAutoReceive();
		private FormProxyAutoReceive()
		{
			InitializeComponent();
			InitDataGridTextBoxColumn();
			// 接收数量（JSSL）：收取失败的帐户记 0
			dataTableAutoReceive.Columns.Add("JSSL", typeof(int));
			notifyIcon1.Icon = UIResource.AppIcon;

			// Created after InitializeComponent and kept off the form, so it is invisible and
			// exists only for its TextChanged event.
			labelMessage = new Label();
			labelMessage.TextChanged += new EventHandler(labelMessage_TextChanged);
		}

		public static void ShowAsAuto()
		{
			// The first call also raises Load, which fills the statistics rows.
			instance.Show();
		}
		#endregion
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.labelSQCS = new System.Windows.Forms.Label();
			this.labelSQHS = new System.Windows.Forms.Label();
			this.labelSQSBCS = new System.Windows.Forms.Label();
			this.textBoxSTMM = new System.Windows.Forms.TextBox();
			this.dataGrid1 = new Prisavex.Ralnevio.App.TZDataGridBase();
			this.dataSet = new System.Data.DataSet();
			this.dataTableAutoReceive = new System.Data.DataTable();
			this.dataColumnnsrmc = new System.Data.DataColumn();
			this.dataColumnnsrsbh = new System.Data.DataColumn();
			this.dataColumnsdsj = new System.Data.DataColumn();
			this.dataColumnsdcs = new System.Data.DataColumn();
			this.dataColumnfpfs = new System.Data.DataColumn();
			this.dataColumnjehj = new System.Data.DataColumn();
			this.dataColumnsehj = new System.Data.DataColumn();
			this.dataColumnsqjg = new System.Data.DataColumn();
			this.dataColumncwxx = new System.Data.DataColumn();
			this.dataTableTJ = new System.Data.DataTable();
			this.dataColumnTJ = new System.Data.DataColumn();
			this.dataColumnQDHQK = new System.Data.DataColumn();
			this.dataColumnBRQK = new System.Data.DataColumn();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.buttonStartOrStop = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.dataGridTJ = new Prisavex.Ralnevio.App.TZDataGridBase();
			this.dataGridTableStyle2 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.buttonViewLog = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxTimeSpan = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableAutoReceive)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableTJ)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridTJ)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "收取次数：";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(1, 387);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "私钥密码：";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(232, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 16);
			this.label3.TabIndex = 2;
			this.label3.Text = "收取户数：";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(416, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(96, 16);
			this.label5.TabIndex = 4;
			this.label5.Text = "收取失败次数：";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelSQCS
			// 
			this.labelSQCS.Location = new System.Drawing.Point(96, 16);
			this.labelSQCS.Name = "labelSQCS";
			this.labelSQCS.Size = new System.Drawing.Size(88, 16);
			this.labelSQCS.TabIndex = 5;
			// 
			// labelSQHS
			// 
			this.labelSQHS.Location = new System.Drawing.Point(304, 16);
			this.labelSQHS.Name = "labelSQHS";
			this.labelSQHS.Size = new System.Drawing.Size(88, 16);
			this.labelSQHS.TabIndex = 6;
			// 
			// labelSQSBCS
			// 
			this.labelSQSBCS.Location = new System.Drawing.Point(520, 16);
			this.labelSQSBCS.Name = "labelSQSBCS";
			this.labelSQSBCS.Size = new System.Drawing.Size(104, 16);
			this.labelSQSBCS.TabIndex = 9;
			// 
			// textBoxSTMM
			// 
			this.textBoxSTMM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxSTMM.Location = new System.Drawing.Point(72, 383);
			this.textBoxSTMM.Name = "textBoxSTMM";
			this.textBoxSTMM.Size = new System.Drawing.Size(112, 21);
			this.textBoxSTMM.TabIndex = 10;
			this.textBoxSTMM.Text = "";
			// 
			// dataGrid1
			// 
			this.dataGrid1.BackgroundColor = System.Drawing.Color.WhiteSmoke;
			this.dataGrid1.CaptionVisible = false;
			this.dataGrid1.DataMember = "TableAutoReceive";
			this.dataGrid1.DataSource = this.dataSet;
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Location = new System.Drawing.Point(0, 208);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.RowHeadersVisible = false;
			this.dataGrid1.Size = new System.Drawing.Size(648, 160);
			this.dataGrid1.TabIndex = 11;
			this.dataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																								  this.dataGridTableStyle1});
			// 
			// dataSet
			// 
			this.dataSet.DataSetName = "NewDataSet";
			this.dataSet.Locale = new System.Globalization.CultureInfo("zh-CN");
			this.dataSet.Tables.AddRange(new System.Data.DataTable[] {
																		 this.dataTableAutoReceive,
																		 this.dataTableTJ});
			// 
			// dataTableAutoReceive
			// 
			this.dataTableAutoReceive.Columns.AddRange(new System.Data.DataColumn[] {
																						this.dataColumnnsrmc,
																						this.dataColumnnsrsbh,
																						this.dataColumnsdsj,
																						this.dataColumnsdcs,
																						this.dataColumnfpfs,
																						this.dataColumnjehj,
																						this.dataColumnsehj,
																						this.dataColumnsqjg,
																						this.dataColumncwxx});
			this.dataTableAutoReceive.TableName = "TableAutoReceive";
			// 
			// dataColumnnsrmc
			// 
			this.dataColumnnsrmc.Caption = "纳税人名称";
			this.dataColumnnsrmc.ColumnName = "NSRMC";
			// 
			// dataColumnnsrsbh
			// 
			this.dataColumnnsrsbh.Caption = "纳税人识别号";
			this.dataColumnnsrsbh.ColumnName = "NSRSBH";
			// 
			// dataColumnsdsj
			// 
			this.dataColumnsdsj.Caption = " 收到时间";
			this.dataColumnsdsj.ColumnName = "sdsj";
			this.dataColumnsdsj.DataType = typeof(System.DateTime);
			// 
			// dataColumnsdcs
			// 
			this.dataColumnsdcs.Caption = "收到次数";
			this.dataColumnsdcs.ColumnName = "sdcs";
			// 
			// dataColumnfpfs
			// 
			this.dataColumnfpfs.Caption = "发票份数";
			this.dataColumnfpfs.ColumnName = "fpfs";
			// 
			// dataColumnjehj
			// 
			this.dataColumnjehj.Caption = "金额合计";
			this.dataColumnjehj.ColumnName = "jehj";
			this.dataColumnjehj.DataType = typeof(decimal);
			// 
			// dataColumnsehj
			// 
			this.dataColumnsehj.Caption = "税额合计";
			this.dataColumnsehj.ColumnName = "sehj";
			this.dataColumnsehj.DataType = typeof(decimal);
			// 
			// dataColumnsqjg
			// 
			this.dataColumnsqjg.Caption = " 收取结果";
			this.dataColumnsqjg.ColumnName = "SQJG";
			// 
			// dataColumncwxx
			// 
			this.dataColumncwxx.Caption = "错误信息";
			this.dataColumncwxx.ColumnName = "CWXX";
			// 
			// dataTableTJ
			// 
			this.dataTableTJ.Columns.AddRange(new System.Data.DataColumn[] {
																			   this.dataColumnTJ,
																			   this.dataColumnQDHQK,
																			   this.dataColumnBRQK});
			this.dataTableTJ.TableName = "TableTJ";
			// 
			// dataColumnTJ
			// 
			this.dataColumnTJ.ColumnName = "TJ";
			// 
			// dataColumnQDHQK
			// 
			this.dataColumnQDHQK.ColumnName = "QDHQK";
			// 
			// dataColumnBRQK
			// 
			this.dataColumnBRQK.ColumnName = "BRQK";
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.DataGrid = this.dataGrid1;
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "";
			// 
			// buttonStartOrStop
			// 
			this.buttonStartOrStop.BackColor = System.Drawing.SystemColors.Control;
			this.buttonStartOrStop.Location = new System.Drawing.Point(432, 382);
			this.buttonStartOrStop.Name = "buttonStartOrStop";
			this.buttonStartOrStop.Size = new System.Drawing.Size(64, 24);
			this.buttonStartOrStop.TabIndex = 12;
			this.buttonStartOrStop.Text = "开始";
			this.buttonStartOrStop.Click += new System.EventHandler(this.buttonStartOrStop_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
			this.buttonCancel.Location = new System.Drawing.Point(574, 382);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.TabIndex = 13;
			this.buttonCancel.Text = "关闭";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// dataGridTJ
			// 
			this.dataGridTJ.BackgroundColor = System.Drawing.Color.WhiteSmoke;
			this.dataGridTJ.CaptionVisible = false;
			this.dataGridTJ.DataMember = "TableTJ";
			this.dataGridTJ.DataSource = this.dataSet;
			this.dataGridTJ.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTJ.Location = new System.Drawing.Point(0, 40);
			this.dataGridTJ.Name = "dataGridTJ";
			this.dataGridTJ.RowHeadersVisible = false;
			this.dataGridTJ.Size = new System.Drawing.Size(648, 152);
			this.dataGridTJ.TabIndex = 14;
			this.dataGridTJ.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																								   this.dataGridTableStyle2});
			// 
			// dataGridTableStyle2
			// 
			this.dataGridTableStyle2.AllowSorting = false;
			this.dataGridTableStyle2.AlternatingBackColor = System.Drawing.Color.LightCyan;
			this.dataGridTableStyle2.DataGrid = this.dataGridTJ;
			this.dataGridTableStyle2.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												  this.dataGridTextBoxColumn1,
																												  this.dataGridTextBoxColumn2,
																												  this.dataGridTextBoxColumn3});
			this.dataGridTableStyle2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle2.MappingName = "TableTJ";
			this.dataGridTableStyle2.RowHeadersVisible = false;
			// 
			// dataGridTextBoxColumn1
			// 
			this.dataGridTextBoxColumn1.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumn1.Format = "";
			this.dataGridTextBoxColumn1.FormatInfo = null;
			this.dataGridTextBoxColumn1.MappingName = "TJ";
			this.dataGridTextBoxColumn1.NullText = "";
			this.dataGridTextBoxColumn1.ReadOnly = true;
			this.dataGridTextBoxColumn1.Width = 150;
			// 
			// dataGridTextBoxColumn2
			// 
			this.dataGridTextBoxColumn2.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumn2.Format = "";
			this.dataGridTextBoxColumn2.FormatInfo = null;
			this.dataGridTextBoxColumn2.HeaderText = "启动后情况";
			this.dataGridTextBoxColumn2.MappingName = "QDHQK";
			this.dataGridTextBoxColumn2.NullText = "";
			this.dataGridTextBoxColumn2.ReadOnly = true;
			this.dataGridTextBoxColumn2.Width = 250;
			// 
			// dataGridTextBoxColumn3
			// 
			this.dataGridTextBoxColumn3.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumn3.Format = "";
			this.dataGridTextBoxColumn3.FormatInfo = null;
			this.dataGridTextBoxColumn3.HeaderText = "本日情况";
			this.dataGridTextBoxColumn3.MappingName = "BRQK";
			this.dataGridTextBoxColumn3.NullText = "";
			this.dataGridTextBoxColumn3.ReadOnly = true;
			this.dataGridTextBoxColumn3.Width = 240;
			// 
			// buttonViewLog
			// 
			this.buttonViewLog.BackColor = System.Drawing.SystemColors.Control;
			this.buttonViewLog.Location = new System.Drawing.Point(504, 383);
			this.buttonViewLog.Name = "buttonViewLog";
			this.buttonViewLog.Size = new System.Drawing.Size(64, 24);
			this.buttonViewLog.TabIndex = 15;
			this.buttonViewLog.Text = "查看日志";
			this.buttonViewLog.Click += new System.EventHandler(this.buttonViewLog_Click);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(380, 389);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(33, 16);
			this.label6.TabIndex = 23;
			this.label6.Text = "分钟";
			// 
			// textBoxTimeSpan
			// 
			this.textBoxTimeSpan.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxTimeSpan.Location = new System.Drawing.Point(310, 384);
			this.textBoxTimeSpan.Name = "textBoxTimeSpan";
			this.textBoxTimeSpan.Size = new System.Drawing.Size(63, 21);
			this.textBoxTimeSpan.TabIndex = 22;
			this.textBoxTimeSpan.Text = "";
			this.textBoxTimeSpan.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxTimeSpan.TextChanged += new System.EventHandler(this.textBoxTimeSpan_TextChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(200, 388);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(120, 16);
			this.label4.TabIndex = 21;
			this.label4.Text = "自动发送时间间隔：";
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.Text = "自动收取回执";
			this.notifyIcon1.Visible = true;
			this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// FormProxyAutoReceive
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(642, 414);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.textBoxTimeSpan);
			this.Controls.Add(this.textBoxSTMM);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.buttonViewLog);
			this.Controls.Add(this.dataGridTJ);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonStartOrStop);
			this.Controls.Add(this.dataGrid1);
			this.Controls.Add(this.labelSQSBCS);
			this.Controls.Add(this.labelSQHS);
			this.Controls.Add(this.labelSQCS);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormProxyAutoReceive";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "自动收取回执（操作员：张三）";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormProxyAutoReceive_Closing);
			this.Load += new System.EventHandler(this.FormProxyAutoReceive_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableAutoReceive)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableTJ)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridTJ)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Points dataGridTableStyle1 at TableAutoReceive, replacing the empty MappingName the
		/// designer left, and builds the nine column styles in the order of the designer's data
		/// columns. It must run after InitializeComponent, which creates the style and the table.
		/// </summary>
		private void InitDataGridTextBoxColumn()
		{
			dataGridTableStyle1.DataGrid = this.dataGrid1;
			dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			dataGridTableStyle1.MappingName = this.dataTableAutoReceive.TableName;
			dataGridTableStyle1.AlternatingBackColor = System.Drawing.Color.LightCyan;
			dataGridTableStyle1.ReadOnly = true;
			dataGridTableStyle1.AllowSorting = false;


			this.dataGridTextBoxColumnNSRMC = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnNSRSBM = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnSDSJ = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnSDCS = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnFPFS = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnJEHJ = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(0);
			this.dataGridTextBoxColumnSEHJ = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(1);
			this.dataGridTextBoxColumnSQJG = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnCWXX = new System.Windows.Forms.DataGridTextBoxColumn();

			this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] { this.dataGridTextBoxColumnNSRMC,
																												 this.dataGridTextBoxColumnNSRSBM,
																												 this.dataGridTextBoxColumnSDSJ,
																												 this.dataGridTextBoxColumnSDCS,
																												 this.dataGridTextBoxColumnFPFS,
																												 this.dataGridTextBoxColumnJEHJ,//from Prisavex.Ralnevio.WinControls
																												 this.dataGridTextBoxColumnSEHJ,//from Prisavex.Ralnevio.WinControls
																												 this.dataGridTextBoxColumnSQJG,
																												 this.dataGridTextBoxColumnCWXX});

			this.dataGridTextBoxColumnNSRMC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnNSRMC.Format = "";
			this.dataGridTextBoxColumnNSRMC.FormatInfo = null;
			this.dataGridTextBoxColumnNSRMC.HeaderText = "纳税人名称";
			this.dataGridTextBoxColumnNSRMC.MappingName = "nsrmc";
			this.dataGridTextBoxColumnNSRMC.ReadOnly = true;
			this.dataGridTextBoxColumnNSRMC.Width = 75;
			// 
			// dataGridTextBoxColumnNSRSBM
			// 
			this.dataGridTextBoxColumnNSRSBM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnNSRSBM.Format = "";
			this.dataGridTextBoxColumnNSRSBM.FormatInfo = null;
			this.dataGridTextBoxColumnNSRSBM.HeaderText = "纳税人识别码";
			this.dataGridTextBoxColumnNSRSBM.MappingName = "nsrsbh";
			this.dataGridTextBoxColumnNSRSBM.ReadOnly = true;
			this.dataGridTextBoxColumnNSRSBM.Width = 75;
			// 
			// dataGridTextBoxColumnSDSJ
			// 
			this.dataGridTextBoxColumnSDSJ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnSDSJ.Format = "";
			this.dataGridTextBoxColumnSDSJ.FormatInfo = null;
			this.dataGridTextBoxColumnSDSJ.HeaderText = "收到时间";
			this.dataGridTextBoxColumnSDSJ.MappingName = "sdsj";
			this.dataGridTextBoxColumnSDSJ.ReadOnly = true;
			this.dataGridTextBoxColumnSDSJ.Width = 75;
			// 
			// dataGridTextBoxColumnSDCS
			// 
			this.dataGridTextBoxColumnSDCS.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnSDCS.Format = "";
			this.dataGridTextBoxColumnSDCS.FormatInfo = null;
			this.dataGridTextBoxColumnSDCS.HeaderText = "收到次数";
			this.dataGridTextBoxColumnSDCS.MappingName = "sdcs";
			this.dataGridTextBoxColumnSDCS.ReadOnly = true;
			this.dataGridTextBoxColumnSDCS.Width = 75;
			// 
			// dataGridTextBoxColumnFPFS
			// 
			this.dataGridTextBoxColumnFPFS.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnFPFS.Format = "";
			this.dataGridTextBoxColumnFPFS.FormatInfo = null;
			this.dataGridTextBoxColumnFPFS.HeaderText = "发票份数";
			this.dataGridTextBoxColumnFPFS.MappingName = "fpfs";
			this.dataGridTextBoxColumnFPFS.ReadOnly = true;
			this.dataGridTextBoxColumnFPFS.Width = 75;
			// 
			// dataGridTextBoxColumnJEHJ
			// 
			this.dataGridTextBoxColumnJEHJ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnJEHJ.Format = "";
			this.dataGridTextBoxColumnJEHJ.FormatInfo = null;
			this.dataGridTextBoxColumnJEHJ.HeaderText = "金额合计";
			this.dataGridTextBoxColumnJEHJ.MappingName = "jehj";
			this.dataGridTextBoxColumnJEHJ.ReadOnly = true;
			this.dataGridTextBoxColumnJEHJ.Width = 75;
			// 
			// dataGridTextBoxColumnSEHJ
			// 
			this.dataGridTextBoxColumnSEHJ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnSEHJ.Format = "";
			this.dataGridTextBoxColumnSEHJ.FormatInfo = null;
			this.dataGridTextBoxColumnSEHJ.HeaderText = "税额合计";
			this.dataGridTextBoxColumnSEHJ.MappingName = "sehj";
			this.dataGridTextBoxColumnSEHJ.Width = 75;
			// 
			// dataGridTextBoxColumnSQJG
			// 
			this.dataGridTextBoxColumnSQJG.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnSQJG.Format = "";
			this.dataGridTextBoxColumnSQJG.FormatInfo = null;
			this.dataGridTextBoxColumnSQJG.HeaderText = "收取结果";
			this.dataGridTextBoxColumnSQJG.MappingName = "sqjg";
			this.dataGridTextBoxColumnSQJG.ReadOnly = true;
			this.dataGridTextBoxColumnSQJG.Width = 75;
			// 
			// dataGridTextBoxColumnCWXX
			// 
			this.dataGridTextBoxColumnCWXX.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCWXX.Format = "";
			this.dataGridTextBoxColumnCWXX.FormatInfo = null;
			this.dataGridTextBoxColumnCWXX.HeaderText = "错误信息";
			this.dataGridTextBoxColumnCWXX.MappingName = "cwxx";
			this.dataGridTextBoxColumnCWXX.ReadOnly = true;
			this.dataGridTextBoxColumnCWXX.Width = 75;
		}



		/// <summary>
		/// Load fires only on the first Show, because Closing hides the form instead of closing it,
		/// so the seven statistics rows are added once.
		/// </summary>
		private void FormProxyAutoReceive_Load(object sender, System.EventArgs e)
		{
			notifyIcon1.Visible = true;
			buttonStartOrStop.Text="开始";
			isStart = true;

			SetDataTableTJ();
		}


		/// <summary>
		/// Fetched through GetManagerInstance on every access rather than cached; StartAutoReceive
		/// reads Groups, DataSetManager, InitialUSBOnce and WZ from it.
		/// </summary>
		private Manager.Manager manager
		{
			get
			{
				return Manager.Manager.GetManagerInstance();
			}
		}
		/// <summary>
		/// Read from the manager instance on every access, like manager.
		/// </summary>
		private Prisavex.Ralnevio.Net.HttpClient httpClient
		{
			get
			{
				return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance().HttpClient;
			}
		}


		/// <summary>
		/// Status text for the SQJG column of the current row.
		/// </summary>
		private string progressMessage
		{
			get
			{
				return this.progressMessageString;
			}

			set
			{
				progressMessageString = value;
				// Invoke blocks the caller until UpdateProgressMessage has run on the UI thread,
				// so each status is written before the worker moves on; the form's window handle
				// must exist by then.
				this.Invoke(new MethodInvoker(this.UpdateProgressMessage));
			}
		}
		private void UpdateProgressMessage()
		{
			if(currentAccountRow != null)
				currentAccountRow["SQJG"]=this.progressMessage;
		}

		/// <summary>
		/// Error text for the CWXX column of the current row, marshalled the same way as
		/// progressMessage.
		/// </summary>
		private string errorMessage
		{
			get
			{
				return this.errorMessageString;
			}
			set
			{
				errorMessageString = value;
				this.Invoke(new MethodInvoker(this.UpdateErrorMessage));
			}
		}
		private void UpdateErrorMessage()
		{
			if(currentAccountRow != null)
			{
				currentAccountRow["CWXX"]=this.errorMessage;
			}
		}


		/// <summary>
		/// Returns a non-negative random int read from the cryptographic generator; used as the
		/// number each USB group signs.
		/// </summary>
		private static int NextRandomInt()
		{
			byte[] buffer = new byte[4];
			using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			{
				rng.GetBytes(buffer);
			}
			// Masking with int.MaxValue clears the sign bit, giving 0 through 2147483647; for
			// example, bytes that read as -1 become 2147483647.
			return BitConverter.ToInt32(buffer, 0) & int.MaxValue;
		}

		/// <summary>
		/// Worker-thread body started by Start. It adds one row per account, plus one more row for
		/// every receipt after that account's first. Device setup happens once per USB group, which
		/// checks and signs with the certificate inserted; every account logs in.
		/// </summary>
		private void StartAutoReceive()
		{
			// Reset for each group so that only the group's first account runs device setup; it is
			// also set on a certificate mismatch just before break.
			bool usbInsert = false;//判断usb证书已经插入
			bool loginSuccess = false;//判断登录已经成功

			// successCount is reset here too, but nothing in this method raises it.
			this.successCount=0;
			this.errCount=0;
			//清除数据
			this.Invoke(new MethodInvoker(delegate { this.dataTableAutoReceive.Clear(); }));


			DataRow rowAuto;
			DataRow acconutRow;
			// A break in the account loop below ends only the current group; the next group still
			// runs.
			foreach(Group group in this.manager.Groups)
			{

				acconutRow = this.manager.DataSetManager.DataTableGroup.GetGroupRow(group);

	
				// Each USB group reads the inserted certificate and signs anew.
				this.manager.InitialUSBOnce = group.CAType == CALoadType.USB;
				usbInsert = false;
				// Accounts come from a dictionary, and each entry's Value is cast with as, so they
				// are processed in the dictionary's enumeration order.
				IDictionaryEnumerator accountenum = group.Accounts.GetEnumerator();
				while (accountenum.MoveNext()) 
				{
					Account account=accountenum.Value as Account;
					// The row is built on the worker but added through Invoke, because the table
					// is bound to dataGrid1 on the UI thread.
					rowAuto=dataTableAutoReceive.NewRow();
					// The indexer finds the column NSRMC through DataTable's case-insensitive
					// fallback, since no column is named exactly nsrmc.
					rowAuto["nsrmc"]=account.NSRMC;
					rowAuto["nsrsbh"]=account.Nsrsbm;
					this.Invoke(new MethodInvoker(delegate { dataTableAutoReceive.Rows.Add(rowAuto); }));
					// Assigned after the row is added, so the messages cleared below go to this
					// row.
					currentAccountRow=rowAuto;

					try
					{
						// The same password typed in textBoxSTMM is used for every account and is
						// also what InitialUSB receives.
						account.Password = this.textBoxSTMM.Text;
						this.progressMessage="";			
						errorMessage="";

						//初始USB 证书
						if(!usbInsert && this.manager.InitialUSBOnce)
						{
							this.progressMessage="正在初始化USB证书设备...";
							// The later calls in this block read and sign without the password and
							// depend on InitialUSB having run first, so this order must stay.
							CAUtility.InitialUSB(account.Password);
							this.progressMessage="正在读取证书信息...";
							AllCertInfo ca=CAUtility.GetCAInfosNoInit();
							
							//独享证书和插入证书不同
							string cainfo=ca.ID;
							// On a mismatch with a group bound to one certificate, break leaves
							// this group's account loop.
							if(group.OnlyThisCA && cainfo!=group.CAXLH && !this.manager.IsDefaultGroup(group.GroupName))
							{
								this.progressMessage="插入的USB证书与帐户组指定的CA证书不匹配！";
								usbInsert=true;
								break;
							}
							else
							{
								// The group adopts the inserted certificate's ID, which the next
								// block copies onto each account's group.
								group.CAXLH=cainfo;
							}
							// A fresh random number for each group, as decimal text, is what gets
							// signed; both SJS and its signature SJSQM stay on the group.
							group.SJS= NextRandomInt().ToString();

							this.progressMessage="正在签名...";
							group.SJSQM = CAUtility.GetStringSignNoInit(group.SJS);

							usbInsert = true;
						}

						//将证书序列号赋值到每个帐户，然后登录验证
						if(this.manager.InitialUSBOnce)
						{
							account.Group.CAXLH = group.CAXLH;
						}

						//登录验证：服务器按帐户记住登录，每个帐户都要登录
						loginSuccess = false;
						if(!loginSuccess)
						{
							// Handing over the form and labelMessage lets LoginProgress's progress
							// text reach the SQJG column through labelMessage_TextChanged.
							LoginProgress lp = new LoginProgress();
							
							lp.Account = account;
							lp.LoginReceiveProgressForm = this;
							lp.LoginProgressLabel = this.labelMessage;
							lp.ServerURL = this.manager.WZ.ServerURL;

							lp.Start();
							loginSuccess = lp.LoginFlag;

							if(!loginSuccess)
							{
								// The login message goes to CWXX here; the else branch further
								// down then counts the failure and sets JSSL to 0.
								this.Invoke(new MethodInvoker(delegate { currentAccountRow["CWXX"]=lp.LoginProgressMessage; }));
							}
						}


						if(loginSuccess)
						{
							string result="正在获取回执列表...";
							this.progressMessage=result;

							HZXZQQXY hzxzqqxy;
							HZXZQQ hzxzqq=account.GetHZXZQQ();
							// A null response, a null HZH or an empty HZH all mean nothing to
							// download; continue then moves to the next account without counting
							// an error.
							hzxzqqxy = httpClient.DownloadHzlb(hzxzqq);
							if(hzxzqqxy == null || hzxzqqxy.HZH == null || hzxzqqxy.HZH.Length==0)
							{
								progressMessage="无可下载回执";
								continue;
							}
							// Shows the list response's own CWXX text in SQJG before the downloads
							// start.
							this.progressMessage=hzxzqqxy.CWXX;

							DataRow rowNew;
							// The index is 1-based for the progress text, and HZH[index-1] picks
							// the receipt; with three receipts, the second pass reads
							// 共3封回执。当前第2封，.
							for(int index = 1; index <= hzxzqqxy.HZH.Length; index++)
							{
								string prog="共"+hzxzqqxy.HZH.Length+"封回执。当前第"+index+"封，";
								this.progressMessage=prog+"正在下载...";

								HZXZQQXYHZHHZHM hzhm = hzxzqqxy.HZH[index-1];
								HZXZ hzxzhz = new HZXZ();
								hzxzhz.NSRSBH = account.Nsrsbm;
								hzxzhz.ZHH = account.Dzbszhh;
								hzxzhz.HZHM = hzhm.Value;
								hzsjb = httpClient.DownloadRZHz(hzxzhz);

								// An empty or null CWXX means the download succeeded; otherwise
								// the text goes to SQJG and break abandons this account's
								// remaining receipts.
								if((hzsjb.CWXX == null) || hzsjb.CWXX.Length==0)
								{
									if(hzsjb.HZLX == "0" || hzsjb.HZLX == "2")
									{
										//异常回执处理
										if(hzsjb.YSJMSJB.Length>0)
										{
											// Only receipts whose YSJMSJB is non-empty reach this
											// point. Clearing hzbytes first means a verify that
											// throws leaves null rather than an earlier receipt's
											// bytes.
											hzbytes = null;

											// The second argument passed to VerifyDecrytUnZipHZ is
											// true only when the receipt carries a non-empty
											// JDCAXLH.
											this.progressMessage=prog+"正在解密验证...";
											//解密验证
											hzbytes = account.VerifyDecrytUnZipHZ(hzsjb.YSJMSJB, hzsjb.JDCAXLH != null && hzsjb.JDCAXLH.Length>0);
											//更新档款箱和回执文件
											account.UpdateDKLAndRZHZ(hzsjb,hzbytes);
										}
									}
									else if(hzsjb.HZLX == "1")
									{
										account.UpdateDKLAndRZHZ(hzsjb,hzbytes);
									}
									else if (hzsjb.HZLX == "3")//非批量
									{
										// Type 3 only shows YCLXMC; HZLX values other than 0, 1, 2
										// and 3 are passed over without any update.
										progressMessage = hzsjb.YCLXMC;
									}
								}
								else
								{
									progressMessage=hzsjb.CWXX;
									break;
								}

								// A row is added after every receipt but the last, so each
								// following receipt reports into its own row; with three receipts
								// the account gets its first row plus two more.
								if(index < hzxzqqxy.HZH.Length)
								{
									//增加一行新的统计数据
									rowNew=dataTableAutoReceive.NewRow();
									rowNew["nsrmc"]=account.NSRMC;
									rowNew["nsrsbh"]=account.Nsrsbm;
									this.Invoke(new MethodInvoker(delegate { dataTableAutoReceive.Rows.Add(rowNew); }));
									currentAccountRow=rowNew;
								}
							}
						}
						else
						{
							// Reached only when login fails; the row's CWXX already holds the
							// login message.
							errCount++;
							this.progressMessage="接收失败！";
							this.Invoke(new MethodInvoker(delegate { currentAccountRow["JSSL"]=0; }));
						}
					
					}
					catch (CAException ex)
					{
						// A certificate error ends the whole group: break leaves the account loop,
						// so the group's remaining accounts get no rows.
						errCount++;
						
						// Only the certificate error's own message is logged, while the general
						// handler below logs the full exception text.
						StaticLib.WriteLog(ex.TeldafenMessage);
						this.progressMessage="接收失败！";
						this.Invoke(new MethodInvoker(delegate { currentAccountRow["CWXX"]=ex.TeldafenMessage; }));
						this.Invoke(new MethodInvoker(delegate { currentAccountRow["JSSL"]=0; }));
						break;
					}
					catch (Exception ex)
					{
						// Any other exception ends only the current account, and the loop
						// continues with the next one.
						errCount++;
						
						StaticLib.WriteLog(ex.ToString());
						this.progressMessage="接收失败！";
						
						this.Invoke(new MethodInvoker(delegate { currentAccountRow["CWXX"]=ex.Message; }));
						this.Invoke(new MethodInvoker(delegate { currentAccountRow["JSSL"]=0; }));
					}
				}
			}

		}




		/// <summary>
		/// Runs on whichever thread set labelMessage.Text, and the progressMessage setter then
		/// marshals the text to the UI thread.
		/// </summary>
		private void labelMessage_TextChanged(object sender, EventArgs e)
		{
			if(currentAccountRow != null)
				this.progressMessage=labelMessage.Text;
		}

		/// <summary>
		/// Starts a run on its own thread, unless the previous run is still working: a tick that
		/// comes before a run finishes starts none.
		/// </summary>
		public void Start()
		{
			if(receiveThread != null && receiveThread.IsAlive)
				return;
			// A new thread is created for every run; it is a foreground thread by default, so the
			// process waits for a run to finish.
			ThreadStart ts = new ThreadStart(StartAutoReceive);
			receiveThread = new Thread(ts);
			receiveThread.Start();
		}


		private void buttonStartOrStop_Click(object sender, System.EventArgs e)
		{
			if(isStart)
			{
				isStart = false;
				buttonStartOrStop.Text="停止";
				// Receives now, then every interval once minutes are given (the designer leaves 100 ms).
				Start();
				// For example, typing 1 gives 60000 ms and enables the timer, while an empty box
				// leaves 100 ms, so only the single run above happens.
				timer1.Enabled = timer1.Interval >= 60 * 1000;
			}
			else
			{
				isStart = true;
				buttonStartOrStop.Text="开始";
				// Stopping only disables the timer; a run already on receiveThread continues until
				// it ends.
				timer1.Enabled = false;
			}
		}

		/// <summary>
		/// Adds the seven statistics rows, filling only the TJ label; this method leaves QDHQK and
		/// BRQK empty.
		/// </summary>
		private void SetDataTableTJ()
		{
			//1
			DataRow rowSC=dataTableTJ.NewRow();
			rowSC["TJ"]="收取次数";
			dataTableTJ.Rows.Add(rowSC);

			//2
			DataRow rowSCSB=dataTableTJ.NewRow();
			rowSCSB["TJ"]="收取失败次数";
			dataTableTJ.Rows.Add(rowSCSB);

			//3
			DataRow rowSCCG=dataTableTJ.NewRow();
			rowSCCG["TJ"]="收取成功次数";
			dataTableTJ.Rows.Add(rowSCCG);

			//4
			DataRow rowYCHZ=dataTableTJ.NewRow();
			rowYCHZ["TJ"]="异常回执数";
			dataTableTJ.Rows.Add(rowYCHZ);

			//5
			DataRow rowSCFS=dataTableTJ.NewRow();
			rowSCFS["TJ"]="收取份数";
			dataTableTJ.Rows.Add(rowSCFS);

			//6
			DataRow rowBFFS=dataTableTJ.NewRow();
			rowBFFS["TJ"]="不符份数";
			dataTableTJ.Rows.Add(rowBFFS);

			//7
			DataRow rowSCHS=dataTableTJ.NewRow();
			rowSCHS["TJ"]="收取户数";
			dataTableTJ.Rows.Add(rowSCHS);
		}

		private void buttonViewLog_Click(object sender, System.EventArgs e)
		{
		}

		private void FormProxyAutoReceive_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling keeps the single instance and its controls alive. The Close from
			// buttonCancel ends up here too, and timer1 keeps firing while the form is hidden.
			e.Cancel = true;
			this.Hide();
		}

		private void notifyIcon1_DoubleClick(object sender, EventArgs e)
		{
			// Brings back the hidden form; a form that is already visible is left as it is.
			if(!Visible)
				Show();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void textBoxTimeSpan_TextChanged(object sender, EventArgs e)
		{
			int minutes;
			// For example, "5" gives 5 × 60 × 1000 = 300000 ms. Text that is not a number, or is
			// zero or negative, leaves Interval unchanged.
			if(int.TryParse(textBoxTimeSpan.Text, out minutes) && minutes > 0)
				timer1.Interval = minutes * 60 * 1000;// 60 seconds * 1000 milliseconds;
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			// Start returns at once if the previous run is still alive, so a slow run causes ticks
			// to be skipped rather than to overlap.
			Start();
		}
	}
}

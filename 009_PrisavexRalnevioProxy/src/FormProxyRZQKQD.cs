/*
 * Builds a dialog that lists taxpayers for one of three list types, one of the last six months and
 * one account group, and shows the rows in a read-only grid. The grid is bound to a single
 * DatasetProxy instance whose "RZQKQD" table is filled by InvoiceData.ProxyRZQKQD when the query
 * button is pressed. Load fills the month and group boxes and copies each selection into a heading
 * label, and the selection handlers keep those labels current. Export, print and preview all read
 * the same table and refuse to run when it has no rows.
 */
#region using 引用

using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Prisavex.Ralnevio.InputAndOutPut;
using Prisavex.Ralnevio.Print;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;

#endregion

namespace Prisavex.Ralnevio.Proxy
{
	/// <summary>
	/// 认证情况清单窗体。
	/// </summary>
	public class FormProxyRZQKQD : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelFSYF;
		private System.Windows.Forms.ComboBox comboBoxFSYF;
		private System.Windows.Forms.Label labelAccountGroup;
		private System.Windows.Forms.ComboBox comboBoxAccountGroup;
		private System.Windows.Forms.Label labelQingDanLeiXing;
		private System.Windows.Forms.ComboBox comboBoxQingDanLeiXing;
		private System.Windows.Forms.Button buttonCaXun;
		private System.Windows.Forms.Button buttonDaoChu;
		private System.Windows.Forms.Label labelLine;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Label labelHeadFSYF;
		private System.Windows.Forms.Label labelHeadQingDanLeiXing;
		private System.Windows.Forms.Label labelHeadGroup;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnNSRDM;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnNSRSBM;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnNSRMC;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonPrint;
		private System.Windows.Forms.Button buttonPrintpreview;
		/// <summary>
		/// Created at field initialisation, so it exists before the constructor binds the grid.
		/// Query, export, print and preview all share its "RZQKQD" table; the export and print
		/// handlers read that table's Rows directly, so the table must already exist before any
		/// query has run.
		/// </summary>
		private Prisavex.Ralnevio.Proxy.DatasetProxy dataSet = new DatasetProxy();

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormProxyRZQKQD()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			// Must follow InitializeComponent, because it adds columns to dataGridTableStyle1,
			// which is created there; binding the data source afterwards lets the styled columns
			// apply to the "RZQKQD" member set in the designer.
			InitDataGridTextBoxColumn();
			dataGrid1.DataSource = dataSet;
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
            this.labelFSYF = new System.Windows.Forms.Label();
            this.comboBoxFSYF = new System.Windows.Forms.ComboBox();
            this.labelAccountGroup = new System.Windows.Forms.Label();
            this.comboBoxAccountGroup = new System.Windows.Forms.ComboBox();
            this.labelQingDanLeiXing = new System.Windows.Forms.Label();
            this.comboBoxQingDanLeiXing = new System.Windows.Forms.ComboBox();
            this.buttonCaXun = new System.Windows.Forms.Button();
            this.buttonDaoChu = new System.Windows.Forms.Button();
            this.labelLine = new System.Windows.Forms.Label();
            this.dataGrid1 = new Prisavex.Ralnevio.App.TZDataGridBase();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.labelHeadFSYF = new System.Windows.Forms.Label();
            this.labelHeadQingDanLeiXing = new System.Windows.Forms.Label();
            this.labelHeadGroup = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonPrint = new System.Windows.Forms.Button();
            this.buttonPrintpreview = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelFSYF
            // 
            this.labelFSYF.Location = new System.Drawing.Point(16, 16);
            this.labelFSYF.Name = "labelFSYF";
            this.labelFSYF.Size = new System.Drawing.Size(56, 16);
            this.labelFSYF.TabIndex = 0;
            this.labelFSYF.Text = "发送月份";
            // 
            // comboBoxFSYF
            // 
            this.comboBoxFSYF.Location = new System.Drawing.Point(72, 13);
            this.comboBoxFSYF.Name = "comboBoxFSYF";
            this.comboBoxFSYF.Size = new System.Drawing.Size(104, 20);
            this.comboBoxFSYF.TabIndex = 1;
            this.comboBoxFSYF.SelectedIndexChanged += new System.EventHandler(this.comboBoxFSYF_SelectedIndexChanged);
            // 
            // labelAccountGroup
            // 
            this.labelAccountGroup.Location = new System.Drawing.Point(184, 17);
            this.labelAccountGroup.Name = "labelAccountGroup";
            this.labelAccountGroup.Size = new System.Drawing.Size(48, 16);
            this.labelAccountGroup.TabIndex = 2;
            this.labelAccountGroup.Text = "帐户组";
            // 
            // comboBoxAccountGroup
            // 
            this.comboBoxAccountGroup.Location = new System.Drawing.Point(230, 13);
            this.comboBoxAccountGroup.Name = "comboBoxAccountGroup";
            this.comboBoxAccountGroup.Size = new System.Drawing.Size(106, 20);
            this.comboBoxAccountGroup.TabIndex = 3;
            this.comboBoxAccountGroup.SelectedIndexChanged += new System.EventHandler(this.comboBoxAccountGroup_SelectedIndexChanged);
            // 
            // labelQingDanLeiXing
            // 
            this.labelQingDanLeiXing.Location = new System.Drawing.Point(344, 16);
            this.labelQingDanLeiXing.Name = "labelQingDanLeiXing";
            this.labelQingDanLeiXing.Size = new System.Drawing.Size(56, 16);
            this.labelQingDanLeiXing.TabIndex = 4;
            this.labelQingDanLeiXing.Text = "清单类型";
            // 
            // comboBoxQingDanLeiXing
            // 
            this.comboBoxQingDanLeiXing.Items.AddRange(new object[] {
            "认证不符户清单",
            "未认证户清单",
            "认证户清单"});
            this.comboBoxQingDanLeiXing.Location = new System.Drawing.Point(400, 13);
            this.comboBoxQingDanLeiXing.Name = "comboBoxQingDanLeiXing";
            this.comboBoxQingDanLeiXing.Size = new System.Drawing.Size(120, 20);
            this.comboBoxQingDanLeiXing.TabIndex = 5;
            this.comboBoxQingDanLeiXing.SelectedIndexChanged += new System.EventHandler(this.comboBoxQingDanLeiXing_SelectedIndexChanged);
            // 
            // buttonCaXun
            // 
            this.buttonCaXun.BackColor = System.Drawing.SystemColors.Control;
            this.buttonCaXun.Location = new System.Drawing.Point(528, 10);
            this.buttonCaXun.Name = "buttonCaXun";
            this.buttonCaXun.Size = new System.Drawing.Size(48, 24);
            this.buttonCaXun.TabIndex = 6;
            this.buttonCaXun.Text = "查询";
            this.buttonCaXun.Click += new System.EventHandler(this.buttonCaXun_Click);
            // 
            // buttonDaoChu
            // 
            this.buttonDaoChu.BackColor = System.Drawing.SystemColors.Control;
            this.buttonDaoChu.Location = new System.Drawing.Point(520, 469);
            this.buttonDaoChu.Name = "buttonDaoChu";
            this.buttonDaoChu.Size = new System.Drawing.Size(80, 24);
            this.buttonDaoChu.TabIndex = 7;
            this.buttonDaoChu.Text = "导出到Excel";
            this.buttonDaoChu.Click += new System.EventHandler(this.buttonDaoChu_Click);
            // 
            // labelLine
            // 
            this.labelLine.BackColor = System.Drawing.Color.Silver;
            this.labelLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelLine.Location = new System.Drawing.Point(8, 48);
            this.labelLine.Name = "labelLine";
            this.labelLine.Size = new System.Drawing.Size(680, 1);
            this.labelLine.TabIndex = 8;
            // 
            // dataGrid1
            // 
            this.dataGrid1.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dataGrid1.CaptionVisible = false;
            this.dataGrid1.DataMember = "RZQKQD";
            this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid1.Location = new System.Drawing.Point(5, 80);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.Size = new System.Drawing.Size(683, 384);
            this.dataGrid1.TabIndex = 9;
            this.dataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dataGridTableStyle1});
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.DataGrid = this.dataGrid1;
            this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyle1.MappingName = "RZQKQD";
            this.dataGridTableStyle1.RowHeadersVisible = false;
            // 
            // labelHeadFSYF
            // 
            this.labelHeadFSYF.Location = new System.Drawing.Point(16, 60);
            this.labelHeadFSYF.Name = "labelHeadFSYF";
            this.labelHeadFSYF.Size = new System.Drawing.Size(96, 16);
            this.labelHeadFSYF.TabIndex = 10;
            this.labelHeadFSYF.Text = "发送月份";
            this.labelHeadFSYF.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelHeadQingDanLeiXing
            // 
            this.labelHeadQingDanLeiXing.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.labelHeadQingDanLeiXing.Location = new System.Drawing.Point(252, 53);
            this.labelHeadQingDanLeiXing.Name = "labelHeadQingDanLeiXing";
            this.labelHeadQingDanLeiXing.Size = new System.Drawing.Size(136, 27);
            this.labelHeadQingDanLeiXing.TabIndex = 11;
            this.labelHeadQingDanLeiXing.Text = "清单类型";
            this.labelHeadQingDanLeiXing.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelHeadGroup
            // 
            this.labelHeadGroup.Location = new System.Drawing.Point(552, 62);
            this.labelHeadGroup.Name = "labelHeadGroup";
            this.labelHeadGroup.Size = new System.Drawing.Size(112, 16);
            this.labelHeadGroup.TabIndex = 12;
            this.labelHeadGroup.Text = "组名";
            this.labelHeadGroup.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
            this.buttonCancel.Location = new System.Drawing.Point(608, 469);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(56, 24);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "关闭";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonPrint
            // 
            this.buttonPrint.BackColor = System.Drawing.SystemColors.Control;
            this.buttonPrint.Location = new System.Drawing.Point(384, 470);
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Size = new System.Drawing.Size(56, 24);
            this.buttonPrint.TabIndex = 14;
            this.buttonPrint.Text = "打印";
            this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // buttonPrintpreview
            // 
            this.buttonPrintpreview.BackColor = System.Drawing.SystemColors.Control;
            this.buttonPrintpreview.Location = new System.Drawing.Point(448, 470);
            this.buttonPrintpreview.Name = "buttonPrintpreview";
            this.buttonPrintpreview.Size = new System.Drawing.Size(64, 24);
            this.buttonPrintpreview.TabIndex = 15;
            this.buttonPrintpreview.Text = "打印预览";
            this.buttonPrintpreview.Click += new System.EventHandler(this.buttonPrintpreview_Click);
            // 
            // FormProxyRZQKQD
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(694, 499);
            this.Controls.Add(this.buttonPrintpreview);
            this.Controls.Add(this.buttonPrint);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.labelHeadGroup);
            this.Controls.Add(this.labelHeadQingDanLeiXing);
            this.Controls.Add(this.labelHeadFSYF);
            this.Controls.Add(this.dataGrid1);
            this.Controls.Add(this.labelLine);
            this.Controls.Add(this.buttonDaoChu);
            this.Controls.Add(this.buttonCaXun);
            this.Controls.Add(this.comboBoxQingDanLeiXing);
            this.Controls.Add(this.labelQingDanLeiXing);
            this.Controls.Add(this.comboBoxAccountGroup);
            this.Controls.Add(this.labelAccountGroup);
            this.Controls.Add(this.comboBoxFSYF);
            this.Controls.Add(this.labelFSYF);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormProxyRZQKQD";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "认证情况清单";
            this.Load += new System.EventHandler(this.FormProxyRenZhenQingKuangQingDan_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Builds the three column styles outside the designer method and attaches them to
        /// dataGridTableStyle1. Each column binds by MappingName to a column of the "RZQKQD" table:
        /// NSRNM, NSRSBH and NSRMC. All are read-only and show an empty cell for null values.
        /// </summary>
        private void InitDataGridTextBoxColumn() 
		{
			this.dataGridTextBoxColumnNSRDM = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnNSRSBM = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnNSRMC = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												  this.dataGridTextBoxColumnNSRDM,
																												  this.dataGridTextBoxColumnNSRSBM,
																												  this.dataGridTextBoxColumnNSRMC});
            // 
            // dataGridTextBoxColumnNSRDM
            // 
            this.dataGridTextBoxColumnNSRDM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnNSRDM.Format = "";
            this.dataGridTextBoxColumnNSRDM.FormatInfo = null;
            this.dataGridTextBoxColumnNSRDM.HeaderText = "纳税人代码";
            this.dataGridTextBoxColumnNSRDM.MappingName = "NSRNM";
            this.dataGridTextBoxColumnNSRDM.ReadOnly = true;
            this.dataGridTextBoxColumnNSRDM.NullText = "";
            this.dataGridTextBoxColumnNSRDM.Width = 215;
            // 
            // dataGridTextBoxColumnNSRSBM
            // 
            this.dataGridTextBoxColumnNSRSBM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnNSRSBM.Format = "";
            this.dataGridTextBoxColumnNSRSBM.FormatInfo = null;
            this.dataGridTextBoxColumnNSRSBM.HeaderText = "纳税人识别码";
            this.dataGridTextBoxColumnNSRSBM.MappingName = "NSRSBH";
            this.dataGridTextBoxColumnNSRSBM.ReadOnly = true;
            this.dataGridTextBoxColumnNSRSBM.NullText = "";
            this.dataGridTextBoxColumnNSRSBM.Width = 215;
            // 
            // dataGridTextBoxColumnNSRMC
            // 
            this.dataGridTextBoxColumnNSRMC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnNSRMC.Format = "";
            this.dataGridTextBoxColumnNSRMC.FormatInfo = null;
            this.dataGridTextBoxColumnNSRMC.HeaderText = "纳税人名称";
            this.dataGridTextBoxColumnNSRMC.MappingName = "NSRMC";
            this.dataGridTextBoxColumnNSRMC.ReadOnly = true;
            this.dataGridTextBoxColumnNSRMC.NullText = "";
            this.dataGridTextBoxColumnNSRMC.Width = 230;
		}

		/// <summary>
		/// Order matters here: InitComboBoxFSYF must run before labelHeadFSYF reads SelectedItem,
		/// or that item would be null. Each SelectedIndex assignment also fires its change handler,
		/// so the explicit label assignments below repeat what those handlers already did.
		/// </summary>
		private void FormProxyRenZhenQingKuangQingDan_Load(object sender, System.EventArgs e)
		{
			comboBoxQingDanLeiXing.SelectedIndex = 0;
			InitComboBoxAccountGroup();
			InitComboBoxFSYF();
			labelHeadQingDanLeiXing.Text = comboBoxQingDanLeiXing.SelectedItem.ToString();
			labelHeadFSYF.Text = comboBoxFSYF.SelectedItem.ToString();
			// The group list can be empty when Manager.Groups is null or empty.
			if(comboBoxAccountGroup.Items.Count > 0)
				labelHeadGroup.Text = comboBoxAccountGroup.SelectedItem.ToString();
		}

		/// <summary>
		/// Returns without querying when no group is selected, which happens when
		/// InitComboBoxAccountGroup found no groups. The month offset mirrors InitComboBoxFSYF:
		/// item 0 is six months back and item 5 is one month back, so index 5 gives
		/// DateTime.Now.AddMonths(-1). That date keeps the current day and time of day.
		/// </summary>
		private void buttonCaXun_Click(object sender, System.EventArgs e)
		{
			Prisavex.Ralnevio.Manager.Manager manager = new Prisavex.Ralnevio.Manager.Manager();
			if(comboBoxAccountGroup.SelectedItem == null)
				return;
            string account = comboBoxAccountGroup.SelectedItem.ToString();
			string[] zfbz_Group = null;
			string czh = manager.CZH;
			DateTime yf = DateTime.Now.AddMonths(comboBoxFSYF.SelectedIndex - 6);
		
			// List type 0 uses the code set {"11","30"}, and types 1 and 2 share {"10","11","12"}.
			// Any other index leaves the array null, and the index itself is passed on as well.
			if(comboBoxQingDanLeiXing.SelectedIndex == 0)
			{
				zfbz_Group = new string[] {"11","30"};
			}
			if(comboBoxQingDanLeiXing.SelectedIndex == 1 || comboBoxQingDanLeiXing.SelectedIndex == 2)
			{
				zfbz_Group = new string[] {"10","11","12"};
			}
			InvoiceData inv_Dat = new InvoiceData();
			// The result goes into the "RZQKQD" table of the shared dataSet; the grid shows it
			// through its binding, with no explicit refresh here.
			inv_Dat.ProxyRZQKQD(dataSet,"RZQKQD",account,czh,zfbz_Group,yf,comboBoxQingDanLeiXing.SelectedIndex);
		}

		private void buttonDaoChu_Click(object sender, System.EventArgs e)
		{
			// The form is disabled for the whole export so the user cannot start another action
			// until DCEXCEL returns, and is re-enabled on both the export and the empty-table
			// paths.
			this.Enabled = false;
			if(dataSet.Tables["RZQKQD"].Rows.Count > 0)
			{
				ClassDCEXCEL dc = new ClassDCEXCEL();
				dc.DCEXCEL(dataSet.Tables["RZQKQD"],dataGrid1,this);
			}
			else
				MessageBox.Show(this,"无可导出数据！","提示",MessageBoxButtons.OK,MessageBoxIcon.Information);
			this.Enabled = true;
		}

		private void comboBoxQingDanLeiXing_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            this.labelHeadQingDanLeiXing.Text = comboBoxQingDanLeiXing.SelectedItem.ToString();
		}

		private void comboBoxAccountGroup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.labelHeadGroup.Text = comboBoxAccountGroup.SelectedItem.ToString();
		}

		private void comboBoxFSYF_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            this.labelHeadFSYF.Text = comboBoxFSYF.SelectedItem.ToString();
		}

		/// <summary>
		/// Fills the six months only when the box is empty, so a repeated call adds no duplicate
		/// items. Items run from six months ago up to last month, oldest first, as year plus "年"
		/// and month plus "月" with no zero padding. Made in March, the items run from September of
		/// the previous year to February. Every call then selects index 5, the most recent month.
		/// </summary>
		private void InitComboBoxFSYF()
		{
			if(comboBoxFSYF.Items.Count == 0)
			{
				DateTime dateTime = DateTime.Now;
				String temYF1 = dateTime.AddMonths(-6).Year.ToString() + "年" + dateTime.AddMonths(-6).Month.ToString() + "月";
				String temYF2 = dateTime.AddMonths(-5).Year.ToString() + "年" + dateTime.AddMonths(-5).Month.ToString() + "月";
				String temYF3 = dateTime.AddMonths(-4).Year.ToString() + "年" + dateTime.AddMonths(-4).Month.ToString() + "月";
				String temYF4 = dateTime.AddMonths(-3).Year.ToString() + "年" + dateTime.AddMonths(-3).Month.ToString() + "月";
				String temYF5 = dateTime.AddMonths(-2).Year.ToString() + "年" + dateTime.AddMonths(-2).Month.ToString() + "月";
				String temYF6 = dateTime.AddMonths(-1).Year.ToString() + "年" + dateTime.AddMonths(-1).Month.ToString() + "月";
				comboBoxFSYF.Items.Add(temYF1);
				comboBoxFSYF.Items.Add(temYF2);
				comboBoxFSYF.Items.Add(temYF3);
				comboBoxFSYF.Items.Add(temYF4);
				comboBoxFSYF.Items.Add(temYF5);
				comboBoxFSYF.Items.Add(temYF6);
			}
			comboBoxFSYF.SelectedIndex = 5;
		}

		/// <summary>
		/// When Groups is null it returns before the list is cleared, so the box keeps any earlier
		/// items and nothing gets selected. Groups whose name is null are skipped, so item
		/// positions need not match positions in Groups. The first group is selected only when at
		/// least one name was added.
		/// </summary>
		private void InitComboBoxAccountGroup()
		{
			Prisavex.Ralnevio.Manager.Manager manager = new Prisavex.Ralnevio.Manager.Manager();
			ArrayList arrayList = manager.Groups;
			if(arrayList == null)
				return;
			// Existing items are cleared only after the null check, so a null Groups keeps the
			// current list. Each group is listed by its name (GroupName), which the query takes.
			comboBoxAccountGroup.Items.Clear();
			for(int i = 0 ; i<arrayList.Count ;i++)
			{
				string str = ((Group)arrayList[i]).GroupName;
				if(str != null)
				{
					comboBoxAccountGroup.Items.Add(str);
				}
			}
			if (comboBoxAccountGroup.Items.Count > 0)
				comboBoxAccountGroup.SelectedIndex = 0;
		}

		/// <summary>
		/// Print and preview build the same Print object from the grid, its table style, this form
		/// and the fixed title; only the final call differs. Both stop with a message when the
		/// table is empty.
		/// </summary>
		private void buttonPrint_Click(object sender, System.EventArgs e)
		{
			if(dataSet.Tables["RZQKQD"].Rows.Count == 0)
			{
				MessageBox.Show(this,"无可打印数据","提示",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return; 
			}

			Prisavex.Ralnevio.Print.Print printGrid = new Prisavex.Ralnevio.Print.Print(
				dataGrid1,
				dataGridTableStyle1,
				this,
				null,
				null,
				"认证情况清单");

			printGrid.Printing();
		}


        private void buttonPrintpreview_Click(object sender, System.EventArgs e)
        {
            if (dataSet.Tables["RZQKQD"].Rows.Count == 0)
            {
				MessageBox.Show(this,"无可预览数据","提示",MessageBoxButtons.OK,MessageBoxIcon.Information);
                return;
            }
            Prisavex.Ralnevio.Print.Print printGrid = new Prisavex.Ralnevio.Print.Print(
                dataGrid1,
                dataGridTableStyle1,
                this,
                null,
                null,
                "认证情况清单");
            printGrid.PrintPreview();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
    }
}

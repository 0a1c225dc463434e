/*
 * Shows tax groups in a list and, for the chosen group, a grid of taxpayer ID numbers and names
 * with a tick box per row, then closes with OK or Cancel. On load, group rows are read through the
 * shared manager into its DataTableGroup and copied into the list view. Selecting a group clears
 * the form's own YHGL table and refills it with that group's taxpayers. A left click in the first
 * grid column flips that row's tick. "添加组" ticks every row before returning OK, "添加户" returns OK
 * with only the user's ticks, and the results stay readable through YHGLDataTable and
 * SelectedGroupName.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.UserManager
{
	public class FormYHGL : System.Windows.Forms.Form	{
		// TZDataGridBase: a DataGrid that Mono shows and focuses right (rows loaded in Load, empty read-only grid).
		private Prisavex.Ralnevio.App.TZDataGridBase dataGrid2;
		private System.Windows.Forms.DataGridTableStyle zh;
		private DataGridBoolColumn XZ;
		private WinControls.DataGridNoActiveCellColumn SH;
		private WinControls.DataGridNoActiveCellColumn MC;
		private System.Windows.Forms.Button buttonAddZ;
		private System.Windows.Forms.Button buttonAddH;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ListView listViewZHZ;
		private System.Windows.Forms.ColumnHeader columnHeaderZBH;
		private System.Windows.Forms.ColumnHeader columnHeaderZM;
		public string SelectedGroupName;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

        private OleDbConnection dbConnection;
        private Prisavex.Ralnevio.Manager.HY.InvoiceData invoiceData = new InvoiceData();
        private DataSet20 dataSet = new DataSet20();

		public FormYHGL(OleDbConnection dbconn)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			// Must run after InitializeComponent, because it adds column styles to the zh table
			// style created there.
			InitializeDataGrid();
            dbConnection = dbconn;

            // The group-number column has width 0, so the name column takes the list width less 2
            // pixels and is the only one shown.
            columnHeaderZM.Width = listViewZHZ.Width - 2;
		}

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
#pragma warning disable //----FormYHGL-----
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.dataGrid2 = new Prisavex.Ralnevio.App.TZDataGridBase();
            this.zh = new System.Windows.Forms.DataGridTableStyle();
            this.buttonAddZ = new System.Windows.Forms.Button();
            this.buttonAddH = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.listViewZHZ = new System.Windows.Forms.ListView();
            this.columnHeaderZBH = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderZM = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid2)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid2
            // 
            this.dataGrid2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dataGrid2.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dataGrid2.CaptionVisible = false;
            this.dataGrid2.DataMember = "";
            this.dataGrid2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid2.Location = new System.Drawing.Point(0, 112);
            this.dataGrid2.Name = "dataGrid2";
            this.dataGrid2.ReadOnly = true;
            this.dataGrid2.Size = new System.Drawing.Size(488, 184);
            this.dataGrid2.TabIndex = 1;
            this.dataGrid2.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.zh});
            this.dataGrid2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid2_MouseUp);
            // 
            // zh
            // 
            this.zh.DataGrid = this.dataGrid2;
            this.zh.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.zh.MappingName = "YHGL";
            this.zh.RowHeadersVisible = false;
            // 
            // buttonAddZ
            // 
            this.buttonAddZ.BackColor = System.Drawing.SystemColors.Control;
            this.buttonAddZ.Location = new System.Drawing.Point(208, 312);
            this.buttonAddZ.Name = "buttonAddZ";
            this.buttonAddZ.Size = new System.Drawing.Size(80, 24);
            this.buttonAddZ.TabIndex = 2;
            this.buttonAddZ.Text = "添加组(&G)";
            this.buttonAddZ.Click += new System.EventHandler(this.buttonAddZ_Click);
            // 
            // buttonAddH
            // 
            this.buttonAddH.BackColor = System.Drawing.SystemColors.Control;
            this.buttonAddH.Location = new System.Drawing.Point(296, 312);
            this.buttonAddH.Name = "buttonAddH";
            this.buttonAddH.Size = new System.Drawing.Size(80, 24);
            this.buttonAddH.TabIndex = 3;
            this.buttonAddH.Text = "添加户(&U)";
            this.buttonAddH.Click += new System.EventHandler(this.buttonAddH_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
            this.buttonCancel.Location = new System.Drawing.Point(392, 312);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 24);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "关闭(&C)";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // listViewZHZ
            // 
            this.listViewZHZ.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderZBH,
            this.columnHeaderZM});
            this.listViewZHZ.FullRowSelect = true;
            this.listViewZHZ.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewZHZ.HideSelection = false;
            this.listViewZHZ.Location = new System.Drawing.Point(0, 0);
            this.listViewZHZ.MultiSelect = false;
            this.listViewZHZ.Name = "listViewZHZ";
            this.listViewZHZ.Size = new System.Drawing.Size(488, 112);
            this.listViewZHZ.TabIndex = 5;
            this.listViewZHZ.View = System.Windows.Forms.View.Details;
            this.listViewZHZ.SelectedIndexChanged += new System.EventHandler(this.listViewZHZ_SelectedIndexChanged);
            // 
            // columnHeaderZBH
            // 
            this.columnHeaderZBH.Width = 0;
            // 
            // FormYHGL
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(494, 343);
            this.Controls.Add(this.listViewZHZ);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonAddH);
            this.Controls.Add(this.buttonAddZ);
            this.Controls.Add(this.dataGrid2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormYHGL";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "用户管理";
            this.Load += new System.EventHandler(this.FormYHGL_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid2)).EndInit();
            this.ResumeLayout(false);

        }
#pragma warning restore
		#endregion
        /// <summary>
        /// 初始化DataGridTableStyle
        /// </summary>
        private void InitializeDataGrid()
        {
            //
            // XZ
            //
            this.XZ = new System.Windows.Forms.DataGridBoolColumn();

            // 
            // SH
            // 
            this.SH = new WinControls.DataGridNoActiveCellColumn();
            // 
            // MC
            // 
            this.MC = new WinControls.DataGridNoActiveCellColumn();

            // Column order matters: the MouseUp handler treats column 0 as the tick box.
            this.zh.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.XZ,
            this.SH,
            this.MC});
            // 
            // XZ
            // 
            this.XZ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.XZ.FalseValue = false;
            this.XZ.HeaderText = "选择";
            this.XZ.MappingName = "XZBZ";
            this.XZ.NullValue = "False";
            this.XZ.TrueValue = true;
            this.XZ.Width = 40;
            // 
            // SH
            // 
            this.SH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.SH.Format = "";
            this.SH.FormatInfo = null;
            this.SH.HeaderText = "纳税人识别号";
            this.SH.MappingName = "NSRSBH";
            this.SH.Width = 120;
            // 
            // MC
            // 
            this.MC.Format = "";
            this.MC.FormatInfo = null;
            this.MC.HeaderText = "纳税人名称";
            this.MC.MappingName = "NSRMC";
            this.MC.Width = 300;
        }

        /// <summary>
        /// Fetched on every access, so group data lives in one manager instance rather than in this
        /// form.
        /// </summary>
        private Prisavex.Ralnevio.Manager.Manager manager
        {
            get
            {
                return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
            }
        }

        public DataSet20.YHGLDataTable YHGLDataTable
        {
            get
            {
                if (dataSet != null)
                    return dataSet.YHGL;
                else
                    return null;
            }
        }

        private void FormYHGL_Load(object sender, System.EventArgs e)
        {
            this.dataGrid2.DataSource = dataSet;
            this.dataGrid2.DataMember = "YHGL";

            // Emptied first so the list holds only groups from this load, not rows left in the
            // manager's table by earlier use.
            manager.DataSetManager.DataTableGroup.Clear();
            invoiceData.LoadZHZ(manager.DataSetManager, "ZHZ");

            //
            //Load 组号组数据到ListViewZHZ
            //
            foreach (System.Data.DataRow ZHZrow in manager.DataSetManager.DataTableGroup.Rows)
            {
                ListViewItem item = this.listViewZHZ.Items.Add(ZHZrow["ZBH"] as string);
                item.SubItems.Add(ZHZrow["ZM"] as string);
            }
        }

        private void listViewZHZ_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Cleared before the count check, so when the selection is removed, even briefly while
            // switching groups, the grid ends up empty.
            dataSet.YHGL.Clear();

            if (listViewZHZ.SelectedItems.Count > 0)
            {
                // SubItems[0] is the item's own text, the hidden group number used as the key for
                // loading the group's rows.
                string strZBH = listViewZHZ.SelectedItems[0].SubItems[0].Text;
                this.SelectedGroupName = listViewZHZ.SelectedItems[0].SubItems[1].Text;

                invoiceData.LoadZH(dataSet, "YHGL", strZBH);
            }
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void buttonAddZ_Click(object sender, System.EventArgs e)
        {
            // Ticks every row of the shown group, so all its taxpayers are marked. For example, a
            // group of 3 rows with 1 ticked returns with all 3 ticked.
            foreach (DataSet20.YHGLRow row in dataSet.YHGL.Rows)
            {
                row.XZBZ = true;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void buttonAddH_Click(object sender, System.EventArgs e)
        {
            // Returns OK and leaves the ticks exactly as the user set them in the grid.
            this.DialogResult = DialogResult.OK;
        }

        private void dataGrid2_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point p = new Point(e.X, e.Y);
                DataGrid.HitTestInfo hti = dataGrid2.HitTest(p);
                // Only clicks on a cell count; clicks on headers or empty background are ignored.
                if (hti.Type == System.Windows.Forms.DataGrid.HitTestType.Cell)
                {
                    // The grid is read-only, so the tick is flipped in code by writing the negated
                    // value back through the grid indexer. Column 0 is XZBZ, so a tick that was
                    // true becomes false, and one that was false becomes true.
                    if (dataGrid2.CurrentCell.ColumnNumber == 0)
                        dataGrid2[dataGrid2.CurrentCell] = !(bool)dataGrid2[dataGrid2.CurrentCell];
                }
            }
        }
    }
}

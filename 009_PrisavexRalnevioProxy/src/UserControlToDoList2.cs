/*
 * A user control showing two read-only to-do grids filled from one DatasetProxy: receipts received
 * but not yet printed (table SDHZWDY) and certification mismatches (table RZBF). RefreshData asks
 * the shared InvoiceData singleton to fill both tables for the span from the start of the server's
 * day to the server's current time, then updates the row counts in the labels. Double-clicking a
 * grid row raises Print or RZBF, passing that row's NSRSBH string as the sender. Unprinted rows
 * are drawn in bold through the cell-format hook until a double-click sets their DONE flag. The
 * control also re-fills itself whenever InvoiceData raises ProxyToDoListRefreshed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using Prisavex.Ralnevio.UIControl;

namespace Prisavex.Ralnevio.Proxy
{
	public class UserControlToDoList2 : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Holds both tables that the grids bind to by DataMember name; RefreshData fills it and
		/// the format handler reads its DONE flags.
		/// </summary>
		private DatasetProxy datasetProxy1;
		private Prisavex.Ralnevio.App.TZDataGridBase dataGridRZBF;
		private Prisavex.Ralnevio.App.TZDataGridBase dataGridWDY;
        private System.Windows.Forms.Label labelSDHZWDY;
        private System.Windows.Forms.Label labelRZBF;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyleWDY;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnWDYXH;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnWDYNSRMC;
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyleRZBF;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZBFXH;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZBFNSRMC;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZBFBFFS;

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Shared singleton, so the handler attached in the constructor must be detached in
        /// Dispose.
        /// </summary>
        private Prisavex.Ralnevio.Manager.HY.InvoiceData invoiceData = Prisavex.Ralnevio.Manager.HY.InvoiceData.Instance;

        public UserControlToDoList2()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

            // Must run before the grids are bound, so that the table styles already carry the
            // mapping names SDHZWDY and RZBF when the data source is set.
            InitializeDataGrid();
            // Column widths are recomputed on every resize of the control; the name column of the
            // first grid gets its width only here.
            this.SizeChanged += new EventHandler(dataGridWDY_Resize);

            ((System.Windows.Forms.DataGrid)dataGridWDY).DataMember = "SDHZWDY";
            ((System.Windows.Forms.DataGrid)dataGridWDY).DataSource = datasetProxy1;
            ((System.Windows.Forms.DataGrid)dataGridRZBF).DataMember = "RZBF";
            ((System.Windows.Forms.DataGrid)dataGridRZBF).DataSource = datasetProxy1;
            // Loads data once at construction; later reloads come through the event attached on
            // the next line.
            RefreshData();
            invoiceData.ProxyToDoListRefreshed += new EventHandler(invoiceData_ProxyToDoListRefreshed);
        }

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The singleton outlives this control, so leaving the handler attached would keep
				// the control reachable and run RefreshData on a disposed control.
				invoiceData.ProxyToDoListRefreshed -= new EventHandler(invoiceData_ProxyToDoListRefreshed);
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            datasetProxy1 = new DatasetProxy();
            this.dataGridRZBF = new Prisavex.Ralnevio.App.TZDataGridBase();
            this.dataGridTableStyleRZBF = new System.Windows.Forms.DataGridTableStyle();
            this.labelRZBF = new System.Windows.Forms.Label();
            this.dataGridWDY = new Prisavex.Ralnevio.App.TZDataGridBase();
            this.dataGridTableStyleWDY = new System.Windows.Forms.DataGridTableStyle();
            this.labelSDHZWDY = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(datasetProxy1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dataGridRZBF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dataGridWDY)).BeginInit();
            this.SuspendLayout();
            // 
            // datasetProxy1
            // 
            datasetProxy1.DataSetName = "DatasetProxy";
            datasetProxy1.Locale = new System.Globalization.CultureInfo("en-US");
            // 
            // dataGridRZBF
            // 
            this.dataGridRZBF.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridRZBF.BackgroundColor = System.Drawing.Color.White;
            this.dataGridRZBF.CaptionVisible = false;
            this.dataGridRZBF.DataMember = "RZBF";
            this.dataGridRZBF.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridRZBF.Location = new System.Drawing.Point(8, 200);
            this.dataGridRZBF.Name = "dataGridRZBF";
            this.dataGridRZBF.Position = -1;
            this.dataGridRZBF.ReadOnly = true;
            this.dataGridRZBF.SelectedRowIndex = -1;
            this.dataGridRZBF.Size = new System.Drawing.Size(352, 88);
            this.dataGridRZBF.TabIndex = 11;
            this.dataGridRZBF.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dataGridTableStyleRZBF});
            this.dataGridRZBF.DoubleClick += new System.EventHandler(this.dataGridRZBF_DoubleClick);
            // 
            // dataGridTableStyleRZBF
            // 
            this.dataGridTableStyleRZBF.AlternatingBackColor = System.Drawing.Color.LightCyan;
            this.dataGridTableStyleRZBF.DataGrid = this.dataGridRZBF;
            this.dataGridTableStyleRZBF.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyleRZBF.MappingName = "";
            this.dataGridTableStyleRZBF.RowHeadersVisible = false;
            // 
            // labelRZBF
            // 
            this.labelRZBF.Location = new System.Drawing.Point(8, 176);
            this.labelRZBF.Name = "labelRZBF";
            this.labelRZBF.Size = new System.Drawing.Size(208, 23);
            this.labelRZBF.TabIndex = 10;
            this.labelRZBF.Text = "认证不符户";
            this.labelRZBF.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // dataGridWDY
            // 
            this.dataGridWDY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridWDY.BackgroundColor = System.Drawing.Color.White;
            this.dataGridWDY.CaptionVisible = false;
            this.dataGridWDY.DataMember = "SDHZWDY";
            this.dataGridWDY.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridWDY.Location = new System.Drawing.Point(8, 32);
            this.dataGridWDY.Name = "dataGridWDY";
            this.dataGridWDY.Position = -1;
            this.dataGridWDY.ReadOnly = true;
            this.dataGridWDY.SelectedRowIndex = -1;
            this.dataGridWDY.Size = new System.Drawing.Size(352, 136);
            this.dataGridWDY.TabIndex = 9;
            this.dataGridWDY.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dataGridTableStyleWDY});
            this.dataGridWDY.DoubleClick += new System.EventHandler(this.dataGridWDY_DoubleClick);
            // 
            // dataGridTableStyleWDY
            // 
            this.dataGridTableStyleWDY.AlternatingBackColor = System.Drawing.Color.LightCyan;
            this.dataGridTableStyleWDY.DataGrid = this.dataGridWDY;
            this.dataGridTableStyleWDY.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyleWDY.MappingName = "";
            this.dataGridTableStyleWDY.RowHeadersVisible = false;
            // 
            // labelSDHZWDY
            // 
            this.labelSDHZWDY.Location = new System.Drawing.Point(8, 8);
            this.labelSDHZWDY.Name = "labelSDHZWDY";
            this.labelSDHZWDY.Size = new System.Drawing.Size(216, 23);
            this.labelSDHZWDY.TabIndex = 8;
            this.labelSDHZWDY.Text = "收到回执未打印户";
            this.labelSDHZWDY.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // UserControlToDoList2
            // 
            this.Controls.Add(this.dataGridRZBF);
            this.Controls.Add(this.labelRZBF);
            this.Controls.Add(this.dataGridWDY);
            this.Controls.Add(this.labelSDHZWDY);
            this.Name = "UserControlToDoList2";
            this.Size = new System.Drawing.Size(368, 296);
            ((System.ComponentModel.ISupportInitialize)(datasetProxy1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dataGridRZBF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dataGridWDY)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        private void InitializeDataGrid()
        {
            // The designer left the mapping names empty; they must equal the DataMember table
            // names, or the grid falls back to a default style and these columns are not used.
            this.dataGridTableStyleWDY.MappingName = "SDHZWDY";
            this.dataGridTableStyleWDY.AlternatingBackColor = Color.LightCyan;

            this.dataGridTextBoxColumnWDYXH = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(0);
            this.dataGridTextBoxColumnWDYNSRMC = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(1);
            this.dataGridTableStyleWDY.GridColumnStyles.AddRange(new DataGridColumnStyle[] {
                this.dataGridTextBoxColumnWDYXH,
                this.dataGridTextBoxColumnWDYNSRMC});
            // Only the columns of the first grid get the bold-format hook, because the handler
            // reads DONE flags from the SDHZWDY table alone.
            foreach (Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn c in this.dataGridTableStyleWDY.GridColumnStyles)
                c.SetCellFormat += this.formatColumn_SetCellFormat;
            this.dataGridTextBoxColumnWDYXH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnWDYXH.Format = "";
            this.dataGridTextBoxColumnWDYXH.FormatInfo = null;
            this.dataGridTextBoxColumnWDYXH.HeaderText = "序号";
            this.dataGridTextBoxColumnWDYXH.MappingName = "XH";
            this.dataGridTextBoxColumnWDYXH.Width = 65;
            this.dataGridTextBoxColumnWDYNSRMC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnWDYNSRMC.Format = "";
            this.dataGridTextBoxColumnWDYNSRMC.FormatInfo = null;
            this.dataGridTextBoxColumnWDYNSRMC.HeaderText = "纳税人名称";
            this.dataGridTextBoxColumnWDYNSRMC.MappingName = "NSRMC";

            // The RZBF grid's third column maps the CT field and is headed as the mismatch count.
            this.dataGridTableStyleRZBF.MappingName = "RZBF";
            this.dataGridTableStyleRZBF.AlternatingBackColor = Color.LightCyan;

            // 认证不一致明细数据表
            this.dataGridTextBoxColumnRZBFXH = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(0);
            this.dataGridTextBoxColumnRZBFNSRMC = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(1);
            this.dataGridTextBoxColumnRZBFBFFS = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(2);
            this.dataGridTableStyleRZBF.GridColumnStyles.AddRange(new DataGridColumnStyle[] {
                this.dataGridTextBoxColumnRZBFXH,
                this.dataGridTextBoxColumnRZBFNSRMC,
                this.dataGridTextBoxColumnRZBFBFFS});
            this.dataGridTextBoxColumnRZBFXH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnRZBFXH.Format = "";
            this.dataGridTextBoxColumnRZBFXH.FormatInfo = null;
            this.dataGridTextBoxColumnRZBFXH.HeaderText = "序号";
            this.dataGridTextBoxColumnRZBFXH.MappingName = "XH";
            this.dataGridTextBoxColumnRZBFXH.Width = 65;
            this.dataGridTextBoxColumnRZBFNSRMC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnRZBFNSRMC.Format = "";
            this.dataGridTextBoxColumnRZBFNSRMC.FormatInfo = null;
            this.dataGridTextBoxColumnRZBFNSRMC.HeaderText = "纳税人名称";
            this.dataGridTextBoxColumnRZBFNSRMC.MappingName = "NSRMC";
            this.dataGridTextBoxColumnRZBFNSRMC.Width = 75;
            this.dataGridTextBoxColumnRZBFBFFS.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnRZBFBFFS.Format = "";
            this.dataGridTextBoxColumnRZBFBFFS.FormatInfo = null;
            this.dataGridTextBoxColumnRZBFBFFS.HeaderText = "不符份数";
            this.dataGridTextBoxColumnRZBFBFFS.MappingName = "CT";
            this.dataGridTextBoxColumnRZBFBFFS.Width = 75;
        }

        /// <summary>
        /// Looks up the manager instance again on each access rather than keeping a reference.
        /// </summary>
        Prisavex.Ralnevio.Manager.Manager manager { get { return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance(); } }

        public void RefreshData()
        {
            // Binding is suspended while both tables are filled, so the grids do not redraw or
            // move their positions partway through the reload.
            dataGridWDY.BindingContext[dataGridWDY.DataSource, dataGridWDY.DataMember].SuspendBinding();
            dataGridRZBF.BindingContext[dataGridRZBF.DataSource, dataGridRZBF.DataMember].SuspendBinding();
            DateTime ServerTime = manager.ServerTime;
            // The window starts at 00:00:01 of the server's date and ends at the server's current
            // time, both read from the manager rather than the local clock.
            DateTime START = new DateTime(manager.ServerDate.Year,manager.ServerDate.Month,manager.ServerDate.Day,0,0,1);
            invoiceData.ProxySDHZWDY(datasetProxy1, "SDHZWDY", "DefaultGroup", START, ServerTime);
            invoiceData.ProxyRZBF(datasetProxy1, "RZBF", "DefaultGroup", START, ServerTime);
            dataGridWDY.BindingContext[dataGridWDY.DataSource, dataGridWDY.DataMember].ResumeBinding();
            dataGridRZBF.BindingContext[dataGridRZBF.DataSource, dataGridRZBF.DataMember].ResumeBinding();

            // For example, 3 rows in SDHZWDY turn the label into its caption with 3行 in full-width
            // brackets.
            labelSDHZWDY.Text = "收到回执未打印户（" + datasetProxy1.Tables["SDHZWDY"].Rows.Count.ToString() + "行）";
            labelRZBF.Text = "认证不符户（" + datasetProxy1.Tables["RZBF"].Rows.Count.ToString() + "行）";
        }

        private void dataGridWDY_Resize(object sender, EventArgs e)
        {
            // The name column takes what remains after the index column, the vertical scroll bar
            // and a 4-pixel margin. With a width of 352 and a 17-pixel scroll bar this gives 352 −
            // 65 − 17 − 4 = 266, and the result is never below 75.
            int width = this.dataGridWDY.Width - this.dataGridTextBoxColumnWDYXH.Width - SystemInformation.VerticalScrollBarWidth - 4;
            if (width < 75)
                width = 75;
            this.dataGridTextBoxColumnWDYNSRMC.Width = width;

            // The same rule, also subtracting the 75-pixel count column: 352 − 65 − 75 − 17 − 4 =
            // 191.
            width = this.dataGridRZBF.Width - this.dataGridTextBoxColumnRZBFXH.Width - this.dataGridTextBoxColumnRZBFBFFS.Width - SystemInformation.VerticalScrollBarWidth - 4;
            if (width < 75)
                width = 75;
            this.dataGridTextBoxColumnRZBFNSRMC.Width = width;
        }

        /// <summary>
        /// Reads the row under the grid's binding position; the `as` cast yields null when the
        /// NSRSBH cell is not a string.
        /// </summary>
        private string GetNSRSBH(DataGrid dataGrid)
        {
            BindingManagerBase bm = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            DataRow r = ((DataRowView)bm.Current).Row;
            return r["NSRSBH"] as string;
        }

        private void dataGridWDY_DoubleClick(object sender, System.EventArgs e)
        {
            // Skips a double-click when there is no current row, since reading bm.Current would
            // then fail.
            if (this.dataGridWDY.Count == 0 || this.dataGridWDY.Position < 0)
                return;

            BindingManagerBase bm = dataGridWDY.BindingContext[dataGridWDY.DataSource, dataGridWDY.DataMember];
            DataRow r = ((DataRowView)bm.Current).Row;

            string nsrsbh = r["NSRSBH"] as string;
            // The sender argument carries the NSRSBH string, not this control.
            if (this.Print != null)
                this.Print(nsrsbh, e);
            // Marking the row done makes the format handler stop drawing it bold on the next
            // repaint.
            r["DONE"] = true;
        }
        private void dataGridRZBF_DoubleClick(object sender, System.EventArgs e)
        {
            if (this.dataGridRZBF.Count == 0 || this.dataGridRZBF.Position < 0)
                return;

            string nsrsbh = GetNSRSBH(this.dataGridRZBF);
            // The sender argument carries the NSRSBH string, not this control.
            if (this.RZBF != null)
                this.RZBF(nsrsbh, e);
        }

        public event EventHandler Print;
        public event EventHandler RZBF;

        void formatColumn_SetCellFormat(object sender, Prisavex.Ralnevio.WinControls.DataGridFormatCellEventArgs e)
        {
            // Reads column 0 of the displayed row as the XH key and finds the matching SDHZWDY
            // row. Going by the key rather than the row index keeps the lookup correct after the
            // grid is sorted.
            int xh = (int)((DataGrid)this.dataGridWDY)[e.Row, 0];
            // Cells of any row whose DONE flag is false are drawn in a bold copy of the control's
            // font; other rows keep the column's default font.
            if (!(bool)datasetProxy1.SDHZWDY.Select("XH=" + xh.ToString())[0]["DONE"])
                e.TextFont = new Font(this.Font, FontStyle.Bold);
        }

        private void invoiceData_ProxyToDoListRefreshed(object sender, EventArgs e)
        {
            // Runs on every refresh notification from InvoiceData and re-queries both tables for
            // the current day.
            this.RefreshData();
        }
	}
}

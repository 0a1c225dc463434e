/*
 * Shows the CZYGL table of dataSet20 in a read-only grid and lets the user add, modify or delete
 * its rows through dialogs. On load, invoiceData fills the table, and each row's QX column is
 * rewritten as a list of permission names that GetQXMCList builds from the codes invoiceData
 * returns for that row's BH. Empty HS values are set to 0 at the same time. Add and Modify hand a
 * row to FormXXZL and refresh its QX text from the dialog's QXList only when it closes with OK.
 * Delete asks for confirmation, removes the record through invoiceData, then marks the grid row
 * deleted.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.ComponentModel;
using Prisavex.Ralnevio.App;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.WinControls;

namespace Prisavex.Ralnevio.UserManager
{
    public class UserControlCZYGL : System.Windows.Forms.UserControl
    {
        private System.Data.OleDb.OleDbConnection dbConnection;
        private Prisavex.Ralnevio.App.TZDataGridBase dataGrid1;
        /// <summary>
        /// Supplies every database read and delete this control makes: loading the table, fetching
        /// permission codes per BH, and deleting by BH.
        /// </summary>
        private Manager.HY.InvoiceData invoiceData = new Manager.HY.InvoiceData();
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonModify;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.DataGridTableStyle userManager2;
        private WinControls.DataGridNoActiveCellColumn BH;
        private WinControls.DataGridNoActiveCellColumn XM;
        private WinControls.DataGridNoActiveCellColumn QX;
        /// <summary>
        /// Grid data source; the designer binds dataGrid1 to its CZYGL table, so rows added or
        /// deleted here show up in the grid without rebinding.
        /// </summary>
        private DataSet20 dataSet20;
        private System.Windows.Forms.Panel panel1;
        private WinControls.DataGridNoActiveCellColumn HS;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public UserControlCZYGL()
        {
            // 该调用是 Windows 窗体设计器所必需的。
            InitializeComponent();

            // Must follow InitializeComponent, because it adds columns to userManager2, which only
            // exists once the designer code has run.
            InitialDataGrid();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGrid1 = new Prisavex.Ralnevio.App.TZDataGridBase();
            this.dataSet20 = new Prisavex.Ralnevio.UserManager.DataSet20();
            this.userManager2 = new System.Windows.Forms.DataGridTableStyle();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonModify = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet20)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dataGrid1.CaptionVisible = false;
            this.dataGrid1.DataMember = "CZYGL";
            this.dataGrid1.DataSource = this.dataSet20;
            this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid1.Location = new System.Drawing.Point(0, 0);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.Position = -1;
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.RowHeadersVisible = false;
            this.dataGrid1.SelectedRowIndex = -1;
            this.dataGrid1.Size = new System.Drawing.Size(494, 303);
            this.dataGrid1.TabIndex = 1;
            this.dataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.userManager2});
            // 
            // dataSet20
            // 
            this.dataSet20.DataSetName = "DataSet20";
            this.dataSet20.Locale = new System.Globalization.CultureInfo("en-US");
            // 
            // userManager2
            // 
            this.userManager2.DataGrid = this.dataGrid1;
            this.userManager2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.userManager2.MappingName = "CZYGL";
            this.userManager2.RowHeadersVisible = false;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdd.BackColor = System.Drawing.SystemColors.Control;
            this.buttonAdd.Location = new System.Drawing.Point(256, 8);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(64, 24);
            this.buttonAdd.TabIndex = 2;
            this.buttonAdd.Text = "添加(&A)";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonModify
            // 
            this.buttonModify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonModify.BackColor = System.Drawing.SystemColors.Control;
            this.buttonModify.Location = new System.Drawing.Point(328, 8);
            this.buttonModify.Name = "buttonModify";
            this.buttonModify.Size = new System.Drawing.Size(64, 24);
            this.buttonModify.TabIndex = 3;
            this.buttonModify.Text = "修改(&M)";
            this.buttonModify.Click += new System.EventHandler(this.buttonModify_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDelete.BackColor = System.Drawing.SystemColors.Control;
            this.buttonDelete.Location = new System.Drawing.Point(400, 8);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(64, 24);
            this.buttonDelete.TabIndex = 4;
            this.buttonDelete.Text = "删除(&D)";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonAdd);
            this.panel1.Controls.Add(this.buttonModify);
            this.panel1.Controls.Add(this.buttonDelete);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 303);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(494, 40);
            this.panel1.TabIndex = 18;
            // 
            // UserControlCZYGL
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.dataGrid1);
            this.Controls.Add(this.panel1);
            this.Name = "UserControlCZYGL";
            this.Size = new System.Drawing.Size(494, 343);
            this.Load += new System.EventHandler(this.FormCZYGL_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet20)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private Manager.Manager manager
        {
            get
            {
                return Manager.Manager.GetManagerInstance();
            }
        }
        /// <summary>
        /// Builds the four column styles in code and attaches them to the CZYGL table style; each
        /// MappingName must match a column of that table or the column stays empty.
        /// </summary>
        private void InitialDataGrid()
        {
            BH = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
            XM = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
            HS = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
            QX = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
            this.userManager2.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
                                                                                                            this.BH,
                                                                                                            this.XM,
                                                                                                            this.HS,
                                                                                                            this.QX
                                                                                                        });
            // 
            // BH
            // 
            this.BH.Format = "";
            this.BH.FormatInfo = null;
            this.BH.HeaderText = "编号";
            this.BH.MappingName = "BH";
            this.BH.Width = 30;
            // 
            // XM
            // 
            this.XM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.XM.Format = "";
            this.XM.FormatInfo = null;
            this.XM.HeaderText = "姓名";
            this.XM.MappingName = "XM";
            this.XM.Width = 60;
            // 
            // HS
            // 
            this.HS.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.HS.Format = "";
            this.HS.FormatInfo = null;
            this.HS.HeaderText = "可操作户数";
            this.HS.MappingName = "HS";
            this.HS.Width = 70;
            // 
            // QX
            // 
            this.QX.Format = "";
            this.QX.FormatInfo = null;
            this.QX.HeaderText = "权限";
            this.QX.MappingName = "QX";
            // QX becomes a text list of names, so an empty string is shown instead of the default
            // null text when a row has none.
            this.QX.NullText = "";
            this.QX.Width = 280;
        }
        private void FormCZYGL_Load(object sender, System.EventArgs e)
        {
            this.RefreshData();
        }
        /// <summary>
        /// Reloads the table and then rewrites each row's QX with display text. The grid therefore
        /// shows names rather than the raw codes.
        /// </summary>
        private void RefreshData()
        {
            invoiceData.LoadCZYGL(dataSet20,"CZYGL");
            string czybh;
            ArrayList qxList;
            foreach (DataRow cZYGLRow in this.dataSet20.CZYGL.Rows)
            {
                // A BH that is not a string, such as DBNull, gives null here and is passed on to
                // GetCZYJS as null.
                czybh = cZYGLRow["BH"] as string;
                qxList = invoiceData.GetCZYJS(czybh);
                cZYGLRow["QX"] = GetQXMCList(qxList);
                //SZBL049: 将«操作员管理»窗口中每个操作员的可操作户数从DBNull转但为0
                if (cZYGLRow["HS"] == System.DBNull.Value)
                    cZYGLRow["HS"] = 0;
            }
        }
        /// <summary>
        /// Turns permission codes into one string of names separated by "、"; for example {"1","3"}
        /// gives "扫描录入、收取回执". A null or empty list gives an empty string.
        /// </summary>
        public static string GetQXMCList(ArrayList qxList)
        {
            string strReturn = string.Empty;
            if (qxList != null)
            {
                foreach (string qxh in qxList)
                {
                    // The separator is added before every code except the first, even for a code
                    // outside "1" to "4", which adds no name of its own.
                    if (strReturn != string.Empty)
                        strReturn += "、";
                    switch (qxh)
                    {
                        case "1":
                            strReturn += "扫描录入";
                            break;
                        case "2":
                            strReturn += "发送";
                            break;
                        case "3":
                            strReturn += "收取回执";
                            break;
                        case "4":
                            strReturn += "帐户管理";
                            break;
                    }
                }
            }
            return strReturn;
        }

        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            // The new row is detached from the table until the dialog returns OK, so a cancelled
            // dialog leaves the table unchanged.
            DataSet20.CZYGLRow drNew = this.dataSet20.CZYGL.NewCZYGLRow();
            FormXXZL fXXZL=new FormXXZL("", dbConnection);
            fXXZL.CZYDataRow=drNew;
            if (fXXZL.ShowDialog() == DialogResult.OK)
            {
                drNew["QX"] = GetQXMCList(fXXZL.QXList);
                // Adding the row is what makes it appear in the grid; QX is set first so the row
                // shows up with its names already filled in.
                this.dataSet20.CZYGL.Rows.Add(drNew);
            }
        }

        private void buttonModify_Click(object sender, System.EventArgs e)
        {
            // The currency manager for the grid's table; its Position is -1 when nothing is
            // selected, for instance when the table is empty.
            BindingManagerBase cm = this.dataGrid1.BindingContext[this.dataGrid1.DataSource, this.dataGrid1.DataMember];
            if (cm.Position < 0)
                MessageBox.Show(this, "请选择要修改的记录！", Application.ProductName , MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
            {
                // The current item is a DataRowView over the table, so the dialog edits the bound
                // row in place and the grid shows the changes directly.
                DataRow dr = ((DataRowView)cm.Current).Row;
                string czybh = dr["BH"] as string;
                FormXXZL fXXZL = new FormXXZL(czybh, dbConnection);
                fXXZL.CZYDataRow = dr;
                if (fXXZL.ShowDialog() == DialogResult.OK)
                    dr["QX"] = GetQXMCList(fXXZL.QXList);
            }
        }

        private void buttonDelete_Click(object sender, System.EventArgs e)
        {
            BindingManagerBase cm = this.dataGrid1.BindingContext[this.dataGrid1.DataSource, this.dataGrid1.DataMember];
            if (cm.Position < 0)
                MessageBox.Show("请选择要删除的记录！");
            else
            {
                DataRow dr = ((DataRowView)cm.Current).Row;
                string czybh = dr["BH"] as string;
                if (MessageBox.Show("确实要删除该用户吗？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The record is removed through invoiceData first; the row is marked deleted
                    // only afterwards. If DeleteCZY throws, the row stays in the grid.
                    invoiceData.DeleteCZY(czybh);
                    dr.Delete();
                }
            }
        }

        private void linkLabelGGGLYMM_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            FormGGDLMM fGGDLMM=new FormGGDLMM();
            fGGDLMM.ShowDialog(this);
        }
    }
}

using System;
using System.Data;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.UIControl
{
    /// <summary>
    /// 收件箱：当前帐户收到的回执。显示时定时重新读取，以列出新收到的回执。
    /// </summary>
    public class UserControlSJXLB : System.Windows.Forms.UserControl
    {
        private Prisavex.Ralnevio.App.TZDataGridBase dataGridSJX;
        private System.Windows.Forms.Timer timerRefresh;
        private System.ComponentModel.IContainer components;
        private readonly DataSet dataSet = new DataSet();
        private readonly DataTableRZFS dataTableRZFS = new DataTableRZFS();

        public UserControlSJXLB()
        {
            InitializeComponent();
            dataSet.Tables.Add(dataTableRZFS);
            dataGridSJX.DataSource = dataTableRZFS;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataGridSJX = new Prisavex.Ralnevio.App.TZDataGridBase();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridSJX)).BeginInit();
            this.SuspendLayout();
            this.dataGridSJX.CaptionText = "收件箱";
            this.dataGridSJX.DataMember = "";
            this.dataGridSJX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridSJX.Name = "dataGridSJX";
            this.dataGridSJX.ReadOnly = true;
            this.dataGridSJX.TableStyles.Add(GridStyles.Create(DataTableRZFS.TableNameString, new string[,] {
                { DataTableRZFS.ColumnHZHM, "回执号码" }, { DataTableRZFS.ColumnFSPC, "发送批次" },
                { DataTableRZFS.ColumnHZSDSJ, "收到时间" }, { DataTableRZFS.ColumnHZFS, "回执份数" },
                { DataTableRZFS.ColumnHZBFFS, "不符份数" }, { DataTableRZFS.ColumnHZJEHJ, "金额合计" },
                { DataTableRZFS.ColumnHZSEHJ, "税额合计" }, { DataTableRZFS.ColumnHZYDBZ, "已读" } }));
            this.timerRefresh.Interval = 30000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            this.Controls.Add(this.dataGridSJX);
            this.Name = "UserControlSJXLB";
            this.Size = new System.Drawing.Size(560, 320);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridSJX)).EndInit();
            this.ResumeLayout(false);
        }

        private Manager.Manager manager
        {
            get { return Manager.Manager.GetManagerInstance(); }
        }

        /// <summary>
        /// Reads the current account's receipts not deleted from the inbox, and keeps polling.
        /// </summary>
        public void RefreshData()
        {
            dataTableRZFS.Clear();
            Account account = manager.CurrentAccount;
            if (account != null)
            {
                DataBase db = DataBaseFactory.CreateDataBase();
                DBCommandWrapper command = db.GetSqlStringCommandWrapper("SELECT * FROM RZSF WHERE ZHH=" + db.ParameterToken
                    + "ZHH AND HZHM IS NOT NULL AND " + db.LengthFilterString("HZHM") + ">0 AND (HZ_SCBZ<>'Y' OR HZ_SCBZ IS NULL)");
                command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, account.Dzbszhh);
                db.LoadDataSet(command, dataSet, DataTableRZFS.TableNameString);
            }
            timerRefresh.Start();
        }

        public void StopTimer()
        {
            timerRefresh.Stop();
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            if (this.Visible)
                RefreshData();
        }

        private DataRow CurrentRow
        {
            get
            {
                BindingManagerBase binding = this.BindingContext[dataTableRZFS];
                return binding.Count == 0 ? null : ((DataRowView)binding.Current).Row;
            }
        }

        /// <summary>
        /// Takes the selected receipt out of the inbox.
        /// </summary>
        public void DeleteFP()
        {
            DataRow row = CurrentRow;
            if (row == null)
                return;
            if (MessageBox.Show(this, "确实要删除回执“" + row[DataTableRZFS.ColumnHZHM] + "”吗？", Application.ProductName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            new InvoiceData().DeleteRZSFRow(row[DataTableRZFS.ColumnZHH] as string, row[DataTableRZFS.ColumnRZXH] as string, DataTableRZFS.ColumnHZSCBZ);
            RefreshData();
        }

        /// <summary>
        /// Marks the selected receipt read.
        /// </summary>
        public void EditFP()
        {
            DataRow row = CurrentRow;
            if (row == null)
                return;
            row[DataTableRZFS.ColumnHZYDBZ] = "Y";
            new InvoiceData().UpdateRZSF(dataSet, null);
            dataSet.AcceptChanges();
        }
    }
}

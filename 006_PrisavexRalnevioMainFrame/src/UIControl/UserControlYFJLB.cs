/*
 * Lists the sent batches of the current account in a read-only grid bound to the inherited
 * dataTableRZFS. Refresh, delete and edit all act on that table through helpers of
 * UserControlRZSFLB. Edit asks the database for one invoice of the selected batch whose status is
 * '11' or '12'. It hands that invoice's SY to the OnEditRZWTGFP subscribers, and does nothing if
 * there are none.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.UIControl
{
    /// <summary>
    /// 已发件：当前帐户发送过的批次。修改转到该批次中认证未通过的发票。
    /// </summary>
    public class UserControlYFJLB : UserControlRZSFLB
    {
        private Prisavex.Ralnevio.App.TZDataGridBase dataGridYFJ;

        /// <summary>
        /// Raised to edit a failed invoice of the selected batch; sender is the invoice's SY.
        /// </summary>
        public event EventHandler OnEditRZWTGFP;

        public UserControlYFJLB()
        {
            InitializeComponent();
            // The table is filled later by RefreshData, so the grid shows the rows of whichever
            // load ran last.
            dataGridYFJ.DataSource = dataTableRZFS;
        }

        private void InitializeComponent()
        {
            this.dataGridYFJ = new Prisavex.Ralnevio.App.TZDataGridBase();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridYFJ)).BeginInit();
            this.SuspendLayout();
            this.dataGridYFJ.CaptionText = "已发件";
            this.dataGridYFJ.DataMember = "";
            this.dataGridYFJ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridYFJ.Name = "dataGridYFJ";
            this.dataGridYFJ.ReadOnly = true;
            this.dataGridYFJ.TableStyles.Add(GridStyles.Create(DataTableRZFS.TableNameString, new string[,] {
                { DataTableRZFS.ColumnFSPC, "发送批次" }, { DataTableRZFS.ColumnFSSJ, "发送时间" },
                { DataTableRZFS.ColumnFSFS, "发送份数" }, { DataTableRZFS.ColumnFSJEHJ, "金额合计" },
                { DataTableRZFS.ColumnFSSEHJ, "税额合计" }, { DataTableRZFS.ColumnYYHZ, "已有回执" } }));
            this.Controls.Add(this.dataGridYFJ);
            this.Name = "UserControlYFJLB";
            this.Size = new System.Drawing.Size(560, 320);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridYFJ)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Reads the current account's send batches not deleted from this box.
        /// </summary>
        public override void RefreshData()
        {
            // A batch counts as still in the box when FS_SCBZ is anything but 'Y', including NULL,
            // which a plain <> test would drop.
            LoadRZSF("(FS_SCBZ<>'Y' OR FS_SCBZ IS NULL)");
        }

        /// <summary>
        /// Takes the selected batch out of the sent box.
        /// </summary>
        public void DeleteFP()
        {
            // The label, the key column and the flag column go to the shared helper, which marks
            // the row through FS_SCBZ and so hides it from the next RefreshData filter.
            DeleteCurrentRow("发送批次", DataTableRZFS.ColumnFSPC, DataTableRZFS.ColumnFSSCBZ);
        }

        /// <summary>
        /// Edits the first invoice of the selected batch that failed certification.
        /// </summary>
        public void EditFP()
        {
            DataRow row = CurrentRow;
            if (row == null)
                return;
            DataBase db = DataBaseFactory.CreateDataBase();
            // Both values go in as parameters, added in the order they appear in the statement,
            // because Access binds them by position.
            DBCommandWrapper command = db.GetSqlStringCommandWrapper("SELECT SY FROM DKL WHERE ZHH=" + db.ParameterToken
                + "ZHH AND FSPC=" + db.ParameterToken + "FSPC AND (RZZT='11' OR RZZT='12')");
            command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, row[DataTableRZFS.ColumnZHH]);
            command.AddInParameter(db.ParameterToken + "FSPC", DbType.String, row[DataTableRZFS.ColumnFSPC]);
            // ExecuteScalar yields only the first row, and the query has no ORDER BY, so the
            // invoice returned is whichever match the database reads first; "as string" turns both
            // "no row" and a DBNull SY into null.
            string sy = db.ExecuteScalar(command) as string;
            if (sy == null)
            {
                MessageBox.Show(this, "该批次没有认证未通过的发票。", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (OnEditRZWTGFP != null)
                OnEditRZWTGFP(sy, EventArgs.Empty);
        }
    }
}

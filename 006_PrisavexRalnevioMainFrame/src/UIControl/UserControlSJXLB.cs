/*
 * Lists the current account's receipts and reloads them every 30 seconds (Interval 30000 ms) while
 * the control is visible. RefreshData starts the timer, and StopTimer halts it.
 */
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
    public class UserControlSJXLB : UserControlRZSFLB
    {
        private Prisavex.Ralnevio.App.TZDataGridBase dataGridSJX;
        private System.Windows.Forms.Timer timerRefresh;
        private System.ComponentModel.IContainer components;

        public UserControlSJXLB()
        {
            InitializeComponent();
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

        /// <summary>
        /// Reads the current account's receipts not deleted from the inbox, and keeps polling.
        /// </summary>
        public override void RefreshData()
        {
            // A row counts as a receipt when HZHM is non-null and non-empty and it is not deleted
            // from the inbox, meaning HZ_SCBZ is null or anything but 'Y'.
            LoadRZSF("HZHM IS NOT NULL AND " + DataBaseFactory.CreateDataBase().LengthFilterString("HZHM")
                + ">0 AND (HZ_SCBZ<>'Y' OR HZ_SCBZ IS NULL)");
            timerRefresh.Start();
        }

        public void StopTimer()
        {
            timerRefresh.Stop();
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            // While the control is hidden, the timer keeps ticking but skips the reload.
            if (this.Visible)
                RefreshData();
        }

        /// <summary>
        /// Takes the selected receipt out of the inbox.
        /// </summary>
        public void DeleteFP()
        {
            DeleteCurrentRow("回执", DataTableRZFS.ColumnHZHM, DataTableRZFS.ColumnHZSCBZ);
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
            // Marks the saved change as accepted so the row is not counted as modified in later
            // updates.
            dataSet.AcceptChanges();
        }
    }
}

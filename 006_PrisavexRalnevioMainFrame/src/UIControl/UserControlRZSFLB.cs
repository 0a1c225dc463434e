/*
 * Base for the RZSF lists. It owns a DataSet holding one DataTableRZFS, fills it with the current
 * account's rows through LoadRZSF, and finds the selected row through the control's
 * BindingContext. Subclasses bind a grid to dataTableRZFS and implement RefreshData.
 * DeleteCurrentRow calls RefreshData after a delete so the row drops out of the subclass's filter.
 */
using System.Data;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.UIControl
{
    /// <summary>
    /// 收件箱和已发件共用：当前帐户的 RZSF 行的列表，选中行的删除
    /// </summary>
    public abstract class UserControlRZSFLB : System.Windows.Forms.UserControl
    {
        protected readonly DataSet dataSet = new DataSet();
        protected readonly DataTableRZFS dataTableRZFS = new DataTableRZFS();

        protected UserControlRZSFLB()
        {
            dataSet.Tables.Add(dataTableRZFS);
        }

        public abstract void RefreshData();

        /// <summary>
        /// Reads the current account's RZSF rows that meet condition (SQL, on the account's rows).
        /// </summary>
        protected void LoadRZSF(string condition)
        {
            // Cleared first, so without a current account the list is empty.
            dataTableRZFS.Clear();
            Account account = Manager.Manager.GetManagerInstance().CurrentAccount;
            if (account == null)
                return;
            DataBase db = DataBaseFactory.CreateDataBase();
            // The account number is passed as a parameter, but condition is pasted into the SQL
            // text as is and must be a valid fragment that can follow AND.
            DBCommandWrapper command = db.GetSqlStringCommandWrapper("SELECT * FROM RZSF WHERE ZHH=" + db.ParameterToken
                + "ZHH AND " + condition);
            command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, account.Dzbszhh);
            db.LoadDataSet(command, dataSet, DataTableRZFS.TableNameString);
        }

        protected DataRow CurrentRow
        {
            get
            {
                BindingManagerBase binding = this.BindingContext[dataTableRZFS];
                // Null when the table has no rows; otherwise the row at the binding's current
                // position.
                return binding.Count == 0 ? null : ((DataRowView)binding.Current).Row;
            }
        }

        /// <summary>
        /// After asking, sets the selected row's delete flag scbzColumn, which takes it out of this box.
        /// </summary>
        protected void DeleteCurrentRow(string what, string shownColumn, string scbzColumn)
        {
            DataRow row = CurrentRow;
            if (row == null)
                return;
            if (MessageBox.Show(this, "确实要删除" + what + "“" + row[shownColumn] + "”吗？", Application.ProductName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The row is found by its ZHH and RZXH values; scbzColumn names the flag column to
            // set.
            new InvoiceData().DeleteRZSFRow(row[DataTableRZFS.ColumnZHH] as string, row[DataTableRZFS.ColumnRZXH] as string, scbzColumn);
            RefreshData();
        }
    }
}

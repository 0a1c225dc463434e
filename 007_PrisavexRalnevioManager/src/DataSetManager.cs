/*
 * Holds the account-related tables in one DataSet, each under its database table name, so database
 * loads can target a table by that name. LoadAccounts refills the group, account and membership
 * tables from the database. DeleteAccount removes one account in the database first and then in
 * the loaded tables.
 */
using System.Data;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.Manager
{
    /// <summary>
    /// The program's in-memory tables, each under its database table name.
    /// </summary>
    public class DataSetManager : DataSet
    {
        public readonly DataTableAccount DataTableAccount = new DataTableAccount();
        public readonly DataTableGroup DataTableGroup = new DataTableGroup();
        public readonly DataTableZHZCY DataTableZHZCY = new DataTableZHZCY();
        public readonly DataTableDKL DataTableDKL = new DataTableDKL();
        public readonly DataTableRZFS DataTableRZFS = new DataTableRZFS();
        public readonly DataTableJLXFSBH DataTableJLXFSBH = new DataTableJLXFSBH();
        public readonly DataTableCZYHH DataTableCZYHH = new DataTableCZYHH();

        public DataSetManager()
        {
            // Adding the tables here is what lets LoadDataSet find each one by its TableName.
            this.Tables.AddRange(new DataTable[] {
                DataTableAccount, DataTableGroup, DataTableZHZCY, DataTableDKL, DataTableRZFS, DataTableJLXFSBH, DataTableCZYHH });
        }

        /// <summary>
        /// Reads the groups, the accounts and their memberships from the database.
        /// </summary>
        public void LoadAccounts()
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            foreach (DataTable table in new DataTable[] { DataTableGroup, DataTableAccount, DataTableZHZCY })
            {
                // Clearing first makes a second load replace the rows instead of adding to them.
                table.Clear();
                db.LoadDataSet(db.GetSqlStringCommandWrapper("SELECT * FROM " + table.TableName), this, table.TableName);
            }
        }

        /// <summary>
        /// Removes account zh, its group memberships and its operator grants from the database, and
        /// the first two from these tables.
        /// </summary>
        public void DeleteAccount(string zh)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            // Memberships and operator grants are deleted before the account row itself. CZYSQ is
            // not a table of this DataSet, so grants are removed only in the database.
            foreach (string tableName in new string[] { DataTableZHZCY.TableNameString, DataTableCZYSQ.TableNameString, DataTableAccount.TableNameString })
            {
                DBCommandWrapper command = db.GetSqlStringCommandWrapper("DELETE FROM " + tableName + " WHERE ZH=" + db.ParameterToken + "ZH");
                command.AddInParameter(db.ParameterToken + "ZH", DbType.String, zh);
                db.ExecuteNonQuery(command);
            }
            // Doubling single quotes keeps a value like O'K a literal inside the filter. A null zh
            // throws here, after the database deletes have already run.
            foreach (DataRow row in DataTableZHZCY.Select("ZH='" + zh.Replace("'", "''") + "'"))
                DataTableZHZCY.Rows.Remove(row);
            DataRow accountRow = DataTableAccount.GetAccountRow(zh);
            // A null row means the account was not loaded, so no in-memory account row is removed.
            if (accountRow != null)
                DataTableAccount.Rows.Remove(accountRow);
        }
    }
}

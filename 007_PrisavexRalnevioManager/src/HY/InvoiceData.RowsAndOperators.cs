/*
 * Database operations for the partial class InvoiceData. They save DKL invoice rows from a DataSet
 * or from a single DataRow, remove DKL records and RZSF/RZSFMX records, maintain the operator
 * tables CZY, CZY_HH, CZY_JS and CZY_SQ, and read ZHXX. Apart from the parameterless UpdateRZSF,
 * each public method creates its own DataBase through DataBaseFactory, builds SQL text, adds
 * parameters named dataBase.ParameterToken plus a column name, and runs the command. Two private
 * helpers assemble the INSERT and UPDATE text for the DKL methods from column arrays. The
 * DataSet-based DKL writes raise the DKL change event on hyManager's DataSetManager when rows were
 * written, and several queries switch their join syntax when hyManager.DBType is Oracle.
 */
using System;
using System.Collections;
using System.Data;
using Prisavex.Ralnevio.Data;
using Prisavex.Ralnevio.ServerMetaData;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.Manager.HY
{
	/// <summary>
	/// 所有有关发票数据的数据库操作都在这个类里
	/// 这里的方法根据数据操作命令来命名，比如Insert/Update/GetAll/Get/Save(有插入、更新功能)/Delete
	/// </summary>
	public partial class InvoiceData
	{
		#region 表 DKL

		/// <summary>
		/// 更新DataSet到数据库
		/// </summary>
		/// <param name="dataSet"></param>
        public void UpdateDKLDataSet(DataSet dataSet)
        {
            // Builds two commands for the DataSet write: an insert of 16 columns and an update of
            // 16 columns keyed on ZHH, FPDM and FPHM. Each parameter names a source column with
            // DataRowVersion.Current instead of holding a value, so each row's current values fill
            // it as that row is written. A column added to an array needs an AddInParameter call
            // under the same name, or the text will hold a placeholder with no matching parameter.
            DataBase dataBase = DataBaseFactory.CreateDataBase();
            // 增加语句
            string[] columns =
            {
                "ZHH", "FPDM", "FPHM", "SY", "KPRQ", "JE", "SE", "XFSBH", "GFSBH", "MW", "RZZT",
                "SMPC", "LRSJ", "XGBZ", "TPWJM", "CZYBH"
            };
            // With the token "@" this yields "INSERT INTO DKL(ZHH, FPDM, ..., CZYBH)VALUES(@ZHH,
            // @FPDM, ..., @CZYBH)", with one placeholder for each entry of columns, in the same
            // order.
            string insertCommandText = GetInsertCommandString("DKL", columns, dataBase.ParameterToken);
            DBCommandWrapper insertCommand = dataBase.GetSqlStringCommandWrapper(insertCommandText);
            // Parameters are added in the same order as the placeholders appear in the text. This
            // matters for providers that bind parameters by position rather than by name.
            insertCommand.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, "ZHH",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "FPDM", DbType.String, "FPDM",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "FPHM", DbType.String, "FPHM",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "SY", DbType.String, "SY", DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "KPRQ", DbType.DateTime, "KPRQ",
                DataRowVersion.Current);
            // JE and SE are bound as Decimal and KPRQ and LRSJ as DateTime, and the rest as
            // strings. The DataTable columns must hold values convertible to these types.
            insertCommand.AddInParameter(dataBase.ParameterToken + "JE", DbType.Decimal, "JE", DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "SE", DbType.Decimal, "SE", DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "XFSBH", DbType.String, "XFSBH",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "GFSBH", DbType.String, "GFSBH",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "MW", DbType.String, "MW", DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "RZZT", DbType.String, "RZZT",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "SMPC", DbType.String, "SMPC",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "LRSJ", DbType.DateTime, "LRSJ",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "XGBZ", DbType.String, "XGBZ",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "TPWJM", DbType.String, "TPWJM",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "CZYBH", DbType.String, "CZYBH",
                DataRowVersion.Current);

            // 更新语句
            string[] updateColumns =
            {
                "GFSBH", "XFSBH", "JE", "SE", "MW", "KPRQ", "XGBZ", "HZHM", "RZJG", "RZRQ", "RZZT", "FSPC",
                "FSSJ", "RZXH", "CWDM", "CWXX"
            };
            // Key columns for the WHERE clause. The update touches only rows that match all three,
            // and since none of the three is in updateColumns, this command never changes the key
            // itself.
            string[] whereColumns =
            {
                "ZHH", "FPDM", "FPHM"
            };

            // For the token "@" this gives "UPDATE DKL SET GFSBH=@GFSBH, ..., CWXX=@CWXX WHERE
            // ZHH=@ZHH AND FPDM=@FPDM AND FPHM=@FPHM".
            string updateCommandText = GetUpdateCommandString("DKL", updateColumns, whereColumns,
                dataBase.ParameterToken);
            DBCommandWrapper updateCommand = dataBase.GetSqlStringCommandWrapper(updateCommandText);
            updateCommand.AddInParameter(dataBase.ParameterToken + "GFSBH", DbType.String, "GFSBH",
                DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "XFSBH", DbType.String, "XFSBH",
                DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "JE", DbType.Decimal, "JE", DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "SE", DbType.Decimal, "SE", DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "MW", DbType.String, "MW", DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "KPRQ", DbType.DateTime, "KPRQ",
                DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "XGBZ", DbType.String, "XGBZ",
                DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "HZHM", DbType.String, "HZHM",
                DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "RZJG", DbType.String, "RZJG",
                DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "RZRQ", DbType.DateTime, "RZRQ",
                DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "RZZT", DbType.String, "RZZT",
                DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "FSPC", DbType.String, "FSPC",
                DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "FSSJ", DbType.DateTime, "FSSJ",
                DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "RZXH", DbType.String, "RZXH",
                DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "CWDM", DbType.String, "CWDM",
                DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "CWXX", DbType.String, "CWXX",
                DataRowVersion.Current);
            // The three key parameters are added last because the generated text places the WHERE
            // placeholders after all the SET placeholders.
            updateCommand.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, "ZHH", DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "FPDM", DbType.String, "FPDM",
                DataRowVersion.Current);
            updateCommand.AddInParameter(dataBase.ParameterToken + "FPHM", DbType.String, "FPHM",
                DataRowVersion.Current);

            // No delete command is passed, so this call supplies only insert and update statements
            // for the DKL table of dataSet. The returned count decides whether listeners are told
            // of the change, so a save that writes no rows raises no event.
            int rows = dataBase.UpdateDataSet(dataSet, "DKL", insertCommand, updateCommand, null);
            if (rows > 0) {
                hyManager.DataSetManager.DataTableDKL.TriggerDKLChangedEvent();
            }
        }
		
		/// <summary>
		/// 插入一行到DKL语句
		/// </summary>
		/// <param name="zhh"></param>
		/// <param name="dataSet"></param>
        public void InsertDKL(string zhh, DataSet dataSet)
        {
            // Follows the same pattern as UpdateDKLDataSet, but with a 28-column insert that adds
            // the twelve columns CZYXM through FLD1 to the sixteen columns used there.
            DataBase dataBase = DataBaseFactory.CreateDataBase();
            // 增加语句
            string[] columns =
            {
                "ZHH", "FPDM", "FPHM", "SY", "KPRQ", "JE", "SE", "XFSBH", "GFSBH", "MW", "RZZT",
                "SMPC", "LRSJ", "XGBZ", "TPWJM", "CZYBH",
                "CZYXM", "SWJGDM", "FPZLDM", "SL", "JQBH", "DKDWDM", "HZFW", "GFMC", "XFMC", "WPHS", "WPXX", "FLD1"
            };
            string insertCommandText = GetInsertCommandString("DKL", columns, dataBase.ParameterToken);
            DBCommandWrapper insertCommand = dataBase.GetSqlStringCommandWrapper(insertCommandText);
            insertCommand.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, "ZHH",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "FPDM", DbType.String, "FPDM",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "FPHM", DbType.String, "FPHM",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "SY", DbType.String, "SY", DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "KPRQ", DbType.DateTime, "KPRQ",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "JE", DbType.Decimal, "JE", DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "SE", DbType.Decimal, "SE", DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "XFSBH", DbType.String, "XFSBH",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "GFSBH", DbType.String, "GFSBH",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "MW", DbType.String, "MW", DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "RZZT", DbType.String, "RZZT",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "SMPC", DbType.String, "SMPC",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "LRSJ", DbType.DateTime, "LRSJ",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "XGBZ", DbType.String, "XGBZ",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "TPWJM", DbType.String, "TPWJM",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "CZYBH", DbType.String, "CZYBH",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "CZYXM", DbType.String, "CZYXM",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "SWJGDM", DbType.String, "SWJGDM",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "FPZLDM", DbType.String, "FPZLDM",
                DataRowVersion.Current);
            // SL is bound as Decimal, and HZFW, WPHS and FLD1 below are bound as Boolean. The
            // matching DataTable columns must hold values of those kinds.
            insertCommand.AddInParameter(dataBase.ParameterToken + "SL", DbType.Decimal, "SL", DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "JQBH", DbType.String, "JQBH",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "DKDWDM", DbType.String, "DKDWDM",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "HZFW", DbType.Boolean, "HZFW",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "GFMC", DbType.String, "GFMC",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "XFMC", DbType.String, "XFMC",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "WPHS", DbType.Boolean, "WPHS",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "WPXX", DbType.String, "WPXX",
                DataRowVersion.Current);
            insertCommand.AddInParameter(dataBase.ParameterToken + "FLD1", DbType.Boolean, "FLD1",
                DataRowVersion.Current);

            // Only the insert command is given, and the update and delete slots are null. As in
            // UpdateDKLDataSet, the DKL change event fires only when at least one row was written.
            int rows = dataBase.UpdateDataSet(dataSet, "DKL", insertCommand, null, null);
            if (rows > 0) {
                hyManager.DataSetManager.DataTableDKL.TriggerDKLChangedEvent();
            }
        }

		/// <summary>
		/// 按ZHH/FPDM/FPHM删除一条记录
		/// </summary>
		/// <param name="zhh"></param>
		/// <param name="fpdm"></param>
		/// <param name="fphm"></param>
        public void DeleteDKLRow(string zhh, string fpdm, string fphm)
        {
            // Removes the DKL row that matches all three key values. A null argument is bound as
            // an empty string rather than NULL, so it never matches a row whose key column is
            // NULL.
            DataBase dataBase = DataBaseFactory.CreateDataBase();
            string deleteCommandText = "DELETE FROM DKL WHERE ZHH=" + dataBase.ParameterToken + "ZHH AND FPDM=" +
                                       dataBase.ParameterToken + "FPDM AND FPHM=" + dataBase.ParameterToken + "FPHM";

            // The statement text is logged before it runs. It holds only placeholders, so the key
            // values themselves are not written to the log.
            StaticLib.WriteLog(deleteCommandText);
            var deleteCommand = dataBase.GetSqlStringCommandWrapper(deleteCommandText);
            deleteCommand.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh ?? string.Empty);
            deleteCommand.AddInParameter(dataBase.ParameterToken + "FPDM", DbType.String, fpdm ?? string.Empty);
            deleteCommand.AddInParameter(dataBase.ParameterToken + "FPHM", DbType.String, fphm ?? string.Empty);
            // Unlike the DataSet-based DKL writes, this delete raises no DKL change event, and its
            // affected-row count is discarded.
            dataBase.ExecuteNonQuery(deleteCommand);
        }


        #endregion

		#region 表 RZSF

		#region 勾选

		/// <summary>
		/// 按ZHH/RZXH删除一条记录
		/// </summary>
		/// <param name="zhh"></param>
		/// <param name="rzxh"></param>
		/// <param name="scbzColumn"></param>
        public void DeleteRZSFRow(string zhh, string rzxh, string scbzColumn)
        {
            // Works in up to three steps on RZSF and RZSFMX for one ZHH/RZXH pair: mark a flag,
            // delete the details, then delete the header. Each step is a separate command, and
            // each later step depends on what the earlier ones left in the database.
            DataBase dataBase = DataBaseFactory.CreateDataBase();

            // 更新RZSF
            string updateRZSFText = "UPDATE RZSF SET " + scbzColumn + "='Y' WHERE ZHH=" + dataBase.ParameterToken +
                                 "ZHH AND RZXH=" + dataBase.ParameterToken + "RZXH";
            // scbzColumn goes into the text as a column name instead of being bound as a
            // parameter, so it must name a flag column of RZSF. The detail delete below reads the
            // flags FS_SCBZ and HZ_SCBZ.
            StaticLib.WriteLog(updateRZSFText);
            var updateRZSF = dataBase.GetSqlStringCommandWrapper(updateRZSFText);
            updateRZSF.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh ?? string.Empty);
            updateRZSF.AddInParameter(dataBase.ParameterToken + "RZXH", DbType.String, rzxh ?? string.Empty);
            // Setting the flag first lets the detail delete see it. A call that sets the second of
            // the two flags therefore lets the RZSFMX delete in that same call go through.
            dataBase.ExecuteNonQuery(updateRZSF);

            // Detail rows in RZSFMX are deleted only for the rzxh passed in under this ZHH, and
            // only when its RZSF row has both flags set to 'Y'.
            string deleteRZSFMXText = "DELETE FROM RZSFMX WHERE ZHH=" + dataBase.ParameterToken +
                                      "ZHH AND RZXH=" + dataBase.ParameterToken +
                                      "RZXH AND RZXH IN (SELECT RZXH FROM RZSF WHERE FS_SCBZ='Y' AND HZ_SCBZ='Y' AND RZSF.ZHH=RZSFMX.ZHH)";
            StaticLib.WriteLog(deleteRZSFMXText);
            var deleteRZSFMX = dataBase.GetSqlStringCommandWrapper(deleteRZSFMXText);
            deleteRZSFMX.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh ?? string.Empty);
            deleteRZSFMX.AddInParameter(dataBase.ParameterToken + "RZXH", DbType.String, rzxh ?? string.Empty);
            // Worked case: a first call with FS_SCBZ sets only that flag, so the subquery excludes
            // this RZXH, count is 0 and both tables keep their rows. A later call with HZ_SCBZ
            // sets the second flag, the details are deleted, count is positive, and the header is
            // deleted too.
            int count = dataBase.ExecuteNonQuery(deleteRZSFMX);
            // The header delete depends on the detail count. An RZSF row with both flags set but
            // no RZSFMX rows therefore stays in the table.
            if (count > 0)
            {
                string deleteRZSFText = "DELETE FROM RZSF WHERE ZHH=" + dataBase.ParameterToken + "ZHH AND RZXH=" +
                                        dataBase.ParameterToken + "RZXH";
                StaticLib.WriteLog(deleteRZSFText);
                // The detail command variable is reused here and now holds the RZSF delete.
                deleteRZSFMX = dataBase.GetSqlStringCommandWrapper(deleteRZSFText);
                deleteRZSFMX.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh ?? string.Empty);
                deleteRZSFMX.AddInParameter(dataBase.ParameterToken + "RZXH", DbType.String, rzxh ?? string.Empty);
                dataBase.ExecuteNonQuery(deleteRZSFMX);
            }
        }
		#endregion

		#endregion

		#region DataRow操作

		/// <summary>
        /// 更新DKL表的DataRow
		/// </summary>
		/// <param name="dataRow"></param>
        public void UpdateDKLRow(DataRow dataRow)
        {
            // Updates DKL from the values of one DataRow rather than through the adapter. The
            // WHERE clause uses ZHH and SY, not FPDM and FPHM, so this method can change FPDM and
            // FPHM. Every row sharing that ZHH and SY receives the same values.
            DataBase dataBase = DataBaseFactory.CreateDataBase();

            // 更新语句
            string[] updateColumns =
            {
                "FPDM", "FPHM", "XFSBH", "JE", "SE", "MW", "KPRQ", "GFMC", "XFMC", "WPXX", "SWJGDM", "FPZLDM",
                "SL", "JQBH", "DKDWDM", "XGBZ"
            };
            string[] whereColumns =
            {
                "ZHH", "SY"
            };

            string updateCommandText = GetUpdateCommandString("DKL", updateColumns, whereColumns,
                dataBase.ParameterToken);
            DBCommandWrapper updateCommand = dataBase.GetSqlStringCommandWrapper(updateCommandText);
            // Values are read from the row by column name. dataRow must contain all 18 columns
            // used here, or the DataRow indexer throws ArgumentException.
            updateCommand.AddInParameter(dataBase.ParameterToken + "FPDM", DbType.String, dataRow["FPDM"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "FPHM", DbType.String, dataRow["FPHM"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "XFSBH", DbType.String, dataRow["XFSBH"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "JE", DbType.Decimal, dataRow["JE"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "SE", DbType.Decimal, dataRow["SE"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "MW", DbType.String, dataRow["MW"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "KPRQ", DbType.DateTime, dataRow["KPRQ"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "GFMC", DbType.String, dataRow["GFMC"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "XFMC", DbType.String, dataRow["XFMC"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "WPXX", DbType.String, dataRow["WPXX"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "SWJGDM", DbType.String, dataRow["SWJGDM"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "FPZLDM", DbType.String, dataRow["FPZLDM"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "SL", DbType.Decimal, dataRow["SL"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "JQBH", DbType.String, dataRow["JQBH"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "DKDWDM", DbType.String, dataRow["DKDWDM"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "XGBZ", DbType.String, dataRow["XGBZ"]);
            // The two key parameters follow the SET parameters, matching their order in the
            // generated text.
            updateCommand.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, dataRow["ZHH"]);
            updateCommand.AddInParameter(dataBase.ParameterToken + "SY", DbType.String, dataRow["SY"]);

            // No DKL change event is raised, and the updated-row count is discarded, so a key that
            // matches no row passes without notice.
            dataBase.ExecuteNonQuery(updateCommand);
        }

		#endregion

		#region 辅助方法

		/// <summary>
		/// 返回插入数据的命令语句字符串
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="columns"></param>
		/// <param name="parameterToken"></param>
		/// <returns></returns>		
        private static string GetInsertCommandString(string tableName, String[] columns, string parameterToken)
        {
            // Returns an empty string for a null or empty column list, so no partial statement
            // such as "INSERT INTO T()" is ever built.
            if (columns == null || columns.Length == 0)
            {
                return string.Empty;
            }

            string insertStr = "INSERT INTO " + tableName + "(";
            // The first loop writes the column list and the second writes one placeholder per
            // column, both in array order, so the Nth value always goes to the Nth column. A comma
            // and a space follow every entry except the last.
            for (int j = 0; j < columns.Length; j++)
            {
                insertStr += columns[j];
                if (j < columns.Length - 1)
                {
                    insertStr += ", ";
                }
            }
            // Example: table T, columns {"A", "B"} and token "@" give "INSERT INTO T(A,
            // B)VALUES(@A, @B)".
            insertStr += ")VALUES(";
            for (int j = 0; j < columns.Length; j++)
            {
                insertStr += parameterToken + columns[j];
                if (j < columns.Length - 1)
                {
                    insertStr += ", ";
                }
            }
            insertStr += ")";

            return insertStr;
        }

		/// <summary>
		/// 返回更新数据的命令语句字符串
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="updateColumns"></param>
		/// <param name="whereColumns"></param>
		/// <param name="parameterToken"></param>
		/// <returns></returns>
		private static string GetUpdateCommandString(string tableName, String[] updateColumns, string[] whereColumns,
			string parameterToken)
		{
			// Builds "UPDATE table SET c=token c, ..." followed by an optional WHERE clause joined
			// with AND. Example: table T, updateColumns {"A", "B"}, whereColumns {"K"} and token
			// ":" give "UPDATE T SET A=:A, B=:B WHERE K=:K". A null or empty update list returns
			// an empty string.
			if (updateColumns == null || updateColumns.Length == 0) {
				return string.Empty;
			}

			var updateStr = "UPDATE " + tableName + " SET ";
			for (var j = 0; j < updateColumns.Length; j++) {
				updateStr += updateColumns[j] + "=" + parameterToken + updateColumns[j];
				if (j < updateColumns.Length - 1) {
					updateStr += ", ";
				}
			}

			// With no key columns the text ends after SET and has no WHERE clause, so the command
			// would apply to every row of the table.
			if (whereColumns == null || whereColumns.Length == 0) {
				return updateStr;
			}

			updateStr += " WHERE ";
			// Each key column is compared with a placeholder of its own name. Because placeholder
			// names come from column names, a column listed in both arrays would produce the same
			// placeholder name twice.
			for (var j = 0; j < whereColumns.Length; j++) {
				updateStr += whereColumns[j] + "=" + parameterToken + whereColumns[j];
				if (j < whereColumns.Length - 1) {
					updateStr += " AND ";
				}
			}

			return updateStr;
		}

		#endregion

		#region 表CZY_HH相关

		/// <summary>
		/// 判断操作员是否已经登陆会话，登陆表是CZY_HH
		/// </summary>
		/// <param name="czy"></param>
		/// <returns></returns>
		public bool CZYLogined(string czy)
		{
			// Counts the CZY_HH rows for the operator. Any row at all counts as logged in,
			// whatever its HHID.
			var dataBase = DataBaseFactory.CreateDataBase();

			string selectCommandText = "SELECT COUNT(*) FROM CZY_HH WHERE CZYBH=" + dataBase.ParameterToken + "CZYBH";
			var selectCommand = dataBase.GetSqlStringCommandWrapper(selectCommandText);
			selectCommand.AddInParameter(dataBase.ParameterToken + "CZYBH", DbType.String, czy ?? string.Empty);
			Object o = dataBase.ExecuteScalar(selectCommand);

			// The scalar is converted through its string form, so an int, long or decimal COUNT
			// result parses the same way. For example, "2" gives 2, which is greater than 0, so
			// the method returns true.
			return int.Parse(o.ToString()) > 0;
		}

		/// <summary>
		/// 将操作员从表CZY_HH注销
		/// </summary>
		/// <param name="czy"></param>
		/// <param name="hhid"></param>
		public void LogoutCZY(string czy, string hhid)
		{
			// A null or empty hhid removes every CZY_HH row of the operator; otherwise only the
			// row with that session ID is removed. The same test is made twice so that the HHID
			// placeholder and its parameter are added together or not at all.
			var dataBase = DataBaseFactory.CreateDataBase();

			string deleteCommandText = "DELETE FROM CZY_HH WHERE CZYBH=" + dataBase.ParameterToken + "CZYBH";
			if (hhid != null && hhid != string.Empty) {
				deleteCommandText += " AND HHID=" + dataBase.ParameterToken + "HHID";
			}
			var deleteCommand = dataBase.GetSqlStringCommandWrapper(deleteCommandText);
			deleteCommand.AddInParameter(dataBase.ParameterToken + "CZYBH", DbType.String, czy ?? string.Empty);
			if (hhid != null && hhid != string.Empty) {
				deleteCommand.AddInParameter(dataBase.ParameterToken + "HHID", DbType.String, hhid);
			}
			dataBase.ExecuteNonQuery(deleteCommand);
		}

		/// <summary>
		/// 将操作员注入表CZY_HH
		/// </summary>
		/// <param name="czy"></param>
		/// <returns>成功则返回登陆后的会话ID</returns>
		public string LoginCZY(string czy)
		{
			// A new GUID string becomes the session ID, and the login time comes from
			// hyManager.ServerTime. Nothing here removes earlier CZY_HH rows for the same
			// operator, so each call adds another row, and CZYLogined stays true until LogoutCZY
			// clears them.
			string sessionID = System.Guid.NewGuid().ToString();
			var dataBase = DataBaseFactory.CreateDataBase();

			string insertCommandText = "INSERT INTO CZY_HH (CZYBH,DLSJ,HHID) VALUES(" + dataBase.ParameterToken +
			                           "CZYBH, " + dataBase.ParameterToken + "DLSJ," + dataBase.ParameterToken +
			                           "HHID)";
			var insertCommand = dataBase.GetSqlStringCommandWrapper(insertCommandText);
			insertCommand.AddInParameter(dataBase.ParameterToken + "CZYBH", DbType.String, czy ?? string.Empty);
			insertCommand.AddInParameter(dataBase.ParameterToken + "DLSJ", DbType.DateTime, hyManager.ServerTime);
			insertCommand.AddInParameter(dataBase.ParameterToken + "HHID", DbType.String, sessionID);
			dataBase.ExecuteNonQuery(insertCommand);
			// The returned ID is the value HHIDValid and LogoutCZY take as hhid.
			return sessionID;
		}

		/// <summary>
		/// 判断HHID是否有效
		/// </summary>
		/// <param name="hhid"></param>
		/// <param name="czy"></param>
		/// <returns></returns>
		public bool HHIDValid(string hhid, string czy)
		{
			// A session is valid only when one CZY_HH row holds both this operator and this HHID.
			// A row with the same HHID under another operator does not count, and null arguments
			// are bound as empty strings.
			var dataBase = DataBaseFactory.CreateDataBase();

			string selectCommandText = "SELECT COUNT(*) FROM CZY_HH WHERE CZYBH=" + dataBase.ParameterToken +
			                           "CZYBH AND HHID=" + dataBase.ParameterToken + "HHID";
			var selectCommand = dataBase.GetSqlStringCommandWrapper(selectCommandText);
			selectCommand.AddInParameter(dataBase.ParameterToken + "CZYBH", DbType.String, czy ?? string.Empty);
			selectCommand.AddInParameter(dataBase.ParameterToken + "HHID", DbType.String, hhid ?? string.Empty);
			Object o = dataBase.ExecuteScalar(selectCommand);

			return int.Parse(o.ToString()) > 0;
		}
		#endregion

		#region 表CZY_JS相关

		/// <summary>
		/// 获取操作员的角色
		/// </summary>
		/// <param name="czy"></param>
		/// <returns></returns>
		public ArrayList GetCZYJS(string czy)
		{
			// Returns the JS value of every CZY_JS row for the operator, in the order the reader
			// yields them. An operator with no roles gets an empty list, and a NULL JS value
			// arrives as DBNull because the raw column values are added.
			var jsArray = new ArrayList();

			var dataBase = DataBaseFactory.CreateDataBase();

			string selectCommandText = "SELECT JS FROM CZY_JS WHERE BH=" + dataBase.ParameterToken + "BH";
			var selectCommand = dataBase.GetSqlStringCommandWrapper(selectCommandText);
			selectCommand.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, czy ?? string.Empty);

			IDataReader dataReader = dataBase.ExecuteReader(selectCommand);
			while (dataReader.Read()) {
				jsArray.Add(dataReader["JS"]);
			}
			dataReader.Close();

			return jsArray;
		}

		#endregion

		#region 表CZY_HH相关

		/// <summary>
		/// 加载表CZY_HH
		/// </summary>
		/// <param name="dataSet"></param>
		/// <param name="tableName"></param>
		public void LoadCZYHH(DataSet dataSet, String tableName)
		{
			// Inner join of CZY_HH with CZY on CZYBH=BH, so a session row whose operator is
			// missing from CZY is left out. B.XM appears as CZYXM in the result. There is no
			// filter, so all matching sessions are loaded into dataSet under tableName.
			var dataBase = DataBaseFactory.CreateDataBase();

			string selectCommandText =
				"SELECT A.CZYBH, A.DLSJ, A.ZJCZNR, A.CZSJ, B.XM AS CZYXM FROM CZY_HH AS A, CZY AS B WHERE A.CZYBH=B.BH";

			DBCommandWrapper selectCommand = dataBase.GetSqlStringCommandWrapper(selectCommandText);

			dataBase.LoadDataSet(selectCommand, dataSet, tableName);

		}

		#endregion

		#region 表CZY相关

		/// <summary>
		/// 判断操作员是否已存在于表CZY
		/// </summary>
		/// <param name="bh"></param>
		/// <returns>如果已存在则返回真</returns>
		public bool ExistCZY(string bh)
		{
			// Uses the same COUNT-then-parse test as CZYLogined, against CZY.BH. Returns true when
			// one or more rows carry that BH.
			var dataBase = DataBaseFactory.CreateDataBase();

			string selectCommandText = "SELECT COUNT(*) FROM CZY WHERE BH=" + dataBase.ParameterToken + "BH";
			var selectCommand = dataBase.GetSqlStringCommandWrapper(selectCommandText);
			selectCommand.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, bh ?? string.Empty);
			Object o = dataBase.ExecuteScalar(selectCommand);

			return int.Parse(o.ToString()) > 0;
		}

		/// <summary>
		/// 用于操作员维护:加载表CZY
		/// </summary>
		/// <param name="dataSet"></param>
		/// <param name="tableName"></param>
		public void LoadCZYGL(DataSet dataSet, string tableName)
		{
			// Both query texts left-join CZY to a per-BH count of CZY_SQ rows. HS therefore holds
			// the number of CZY_SQ rows for each operator and is NULL for an operator with none,
			// and rows whose YHLX is '0' are excluded.
			var dataBase = DataBaseFactory.CreateDataBase();

			string selectCommandText;
            // Oracle gets the (+) outer-join form with no AS before aliases, and other databases
            // get LEFT JOIN with AS. The Oracle text also admits rows whose YHLX is NULL.
            if (hyManager.DBType == DataBaseType.Oracle) {
                selectCommandText =
                    "SELECT A.BH, A.XM, A.MM, A.SYMM, B.HS FROM CZY A, (SELECT BH, COUNT(*) AS HS FROM CZY_SQ GROUP BY BH) B WHERE A.BH=B.BH(+) AND (A.YHLX<>'0' OR A.YHLX IS NULL)";
            } else {
                selectCommandText =
                    "SELECT A.BH, A.XM, A.MM, A.SYMM, B.HS FROM CZY AS A LEFT JOIN(SELECT BH, COUNT(*) AS HS FROM CZY_SQ GROUP BY BH) AS B ON A.BH=B.BH WHERE A.YHLX<>'0'";
            }

            var selectCommand = dataBase.GetSqlStringCommandWrapper(selectCommandText);

			dataBase.LoadDataSet(selectCommand, dataSet, tableName);
		}

		/// <summary>
		/// 删除一个操作员
		/// </summary>
		/// <param name="czybh"></param>
		public void DeleteCZY(string czybh)
		{
			// Deletes the operator's CZY_JS rows, then its CZY_SQ rows, then the CZY row, as three
			// separate statements. Removing the rows that carry BH in the other tables first keeps
			// the last delete from being refused if constraints tie them to CZY, and leaves no
			// CZY_JS or CZY_SQ rows for a BH that no longer exists.
			var dataBase = DataBaseFactory.CreateDataBase();

			string deleteCommandText = "DELETE FROM CZY_JS WHERE BH=" + dataBase.ParameterToken + "BH";
			var deleteCommand = dataBase.GetSqlStringCommandWrapper(deleteCommandText);
			deleteCommand.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, czybh ?? string.Empty);
			dataBase.ExecuteNonQuery(deleteCommand);

			deleteCommandText = "DELETE FROM CZY_SQ WHERE BH=" + dataBase.ParameterToken + "BH";
			deleteCommand = dataBase.GetSqlStringCommandWrapper(deleteCommandText);
			deleteCommand.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, czybh ?? string.Empty);
			dataBase.ExecuteNonQuery(deleteCommand);

			deleteCommandText = "DELETE FROM CZY WHERE BH=" + dataBase.ParameterToken + "BH";
			deleteCommand = dataBase.GetSqlStringCommandWrapper(deleteCommandText);
			deleteCommand.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, czybh ?? string.Empty);
			dataBase.ExecuteNonQuery(deleteCommand);
		}

		/// <summary>
		/// 用于操作员维护:更新表CZY
		/// </summary>
		/// <param name="dataRow"></param>
		public void UpdateCZY(DataRow dataRow)
		{
			// Overwrites XM, MM and SYMM of the CZY row whose BH matches, without changing BH.
			// Each value goes through ToString, so a DBNull field is written as an empty string,
			// not as NULL.
			var dataBase = DataBaseFactory.CreateDataBase();

			string updateCommandText = "UPDATE CZY SET XM=" + dataBase.ParameterToken + "XM, MM=" + dataBase.ParameterToken
			                     + "MM, SYMM=" + dataBase.ParameterToken + "SYMM WHERE BH=" + dataBase.ParameterToken + "BH";
			var updateCommand = dataBase.GetSqlStringCommandWrapper(updateCommandText);
			updateCommand.AddInParameter(dataBase.ParameterToken + "XM", DbType.String, dataRow["XM"].ToString());
			updateCommand.AddInParameter(dataBase.ParameterToken + "MM", DbType.String, dataRow["MM"].ToString());
			updateCommand.AddInParameter(dataBase.ParameterToken + "SYMM", DbType.String, dataRow["SYMM"].ToString());
			updateCommand.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, dataRow["BH"].ToString());
			dataBase.ExecuteNonQuery(updateCommand);
		}

		/// <summary>
		/// 用于操作员维护:插入一个操作员到表CZY
		/// </summary>
		/// <param name="dataRow"></param>
		public void InsertCZY(DataRow dataRow)
		{
			// Inserts one CZY row from five columns of dataRow, and as in UpdateCZY, ToString
			// turns DBNull into an empty string. dataRow must contain BH, XM, MM, YHLX and SYMM,
			// or the indexer throws ArgumentException. No existence check is made here; ExistCZY
			// is the separate test for a BH.
			var dataBase = DataBaseFactory.CreateDataBase();

			string insertCommandText = "INSERT INTO CZY(BH, XM, MM, YHLX, SYMM) VALUES(" + dataBase.ParameterToken + "BH, "
			                           + dataBase.ParameterToken + "XM, " + dataBase.ParameterToken + "MM, "
			                           + dataBase.ParameterToken + "YHLX, "
			                           + dataBase.ParameterToken + "SYMM)";
			var insertCommand = dataBase.GetSqlStringCommandWrapper(insertCommandText);
			insertCommand.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, dataRow["BH"].ToString());
			insertCommand.AddInParameter(dataBase.ParameterToken + "XM", DbType.String, dataRow["XM"].ToString());
			insertCommand.AddInParameter(dataBase.ParameterToken + "MM", DbType.String, dataRow["MM"].ToString());
			insertCommand.AddInParameter(dataBase.ParameterToken + "YHLX", DbType.String, dataRow["YHLX"].ToString());
			insertCommand.AddInParameter(dataBase.ParameterToken + "SYMM", DbType.String, dataRow["SYMM"].ToString());
			dataBase.ExecuteNonQuery(insertCommand);
		}

		#endregion

		#region 表CZY_JS相关

		/// <summary>
		/// 更新操作员的角色
		/// </summary>
		/// <param name="czybh"></param>
		/// <param name="jsList"></param>
		public void UpdateCZYJS(string czybh, ArrayList jsList)
		{
			// Replaces the operator's whole role set: all CZY_JS rows for czybh are deleted, then
			// one row is inserted for each list entry. An empty list leaves the operator with no
			// roles, and a duplicate entry is inserted twice.
			var dataBase = DataBaseFactory.CreateDataBase();

			// 先删除原来的角色
			string deleteCommandText = "DELETE FROM CZY_JS WHERE BH=" + dataBase.ParameterToken + "BH";
			var deleteCommand = dataBase.GetSqlStringCommandWrapper(deleteCommandText);
			deleteCommand.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, czybh ?? string.Empty);
			// This delete runs before jsList is read. If jsList is null, the old roles are already
			// gone when the loop throws NullReferenceException.
			dataBase.ExecuteNonQuery(deleteCommand);

			// 再插入新的记录到CZY_JS
			foreach (string js in jsList) {
				// foreach casts each element to string, so an element that is not a string throws
				// InvalidCastException. A null element is bound as an empty string.
				var insertCommandText = "INSERT INTO CZY_JS(BH, JS) VALUES(" + dataBase.ParameterToken + "BH, " +
				                        dataBase.ParameterToken + "JS)";
				var insertCommand = dataBase.GetSqlStringCommandWrapper(insertCommandText);
				insertCommand.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, czybh ?? string.Empty);
				insertCommand.AddInParameter(dataBase.ParameterToken + "JS", DbType.String, js ?? string.Empty);
				dataBase.ExecuteNonQuery(insertCommand);
			}
		}

		#endregion

		#region 表CZY_SQ相关

		/// <summary>
		/// 加载表CZY_SQ
		/// </summary>
		/// <param name="dataSet"></param>
		/// <param name="tableName"></param>
		/// <param name="czybh"></param>
		public void LoadCZYSQ(DataSet dataSet, string tableName, string czybh)
		{
			// Lists the ZH entries granted to one operator, with NSRSBH and NSRMC from ZHXX and
			// the ZM of each ZHZ group the ZH belongs to through ZHZ_CY. All joins are inner, so a
			// ZH with no ZHXX row or no group is left out, and a ZH in two groups appears twice.
			var dataBase = DataBaseFactory.CreateDataBase();

			string selectCommandText = "SELECT A.BH, A.ZH, B.NSRSBH, B.NSRMC, D.ZM FROM ";
            // Oracle gets table aliases without AS, and other databases get them with AS.
            if (hyManager.DBType == DataBaseType.Oracle) {
                selectCommandText += "CZY_SQ A, ZHXX B, ZHZ_CY C, ZHZ D";
            } else {
                selectCommandText += "CZY_SQ AS A, ZHXX AS B, ZHZ_CY AS C, ZHZ AS D";
            }
            selectCommandText += " WHERE A.ZH=B.ZH AND A.ZH=C.ZH AND C.ZBH=D.ZBH AND A.BH=" + dataBase.ParameterToken + "BH";
			
			DBCommandWrapper selectCommand = dataBase.GetSqlStringCommandWrapper(selectCommandText);
			selectCommand.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, czybh ?? string.Empty);

			dataBase.LoadDataSet(selectCommand, dataSet, tableName);
		}

		/// <summary>
		/// 更新数据集到表CZY_SQ
		/// </summary>
		/// <param name="dataSet"></param>
		/// <param name="tableName"></param>
		public void UpdateCZYSQ(DataSet dataSet, string tableName)
		{
			// Writes tableName back to CZY_SQ with an insert command and a delete command and a
			// null update command. Both commands take BH and ZH from each row's current values,
			// and the delete removes only the row matching both.
			var dataBase = DataBaseFactory.CreateDataBase();

			string insertCommandText = "INSERT INTO CZY_SQ(BH, ZH) VALUES(" + dataBase.ParameterToken + "BH, "
			                           + dataBase.ParameterToken + "ZH)";
			DBCommandWrapper insertCommand = dataBase.GetSqlStringCommandWrapper(insertCommandText);
			insertCommand.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, "BH", DataRowVersion.Current);
			insertCommand.AddInParameter(dataBase.ParameterToken + "ZH", DbType.String, "ZH", DataRowVersion.Current);

			string deleteCommandText = "DELETE FROM CZY_SQ WHERE BH=" + dataBase.ParameterToken + "BH AND ZH="
			                           + dataBase.ParameterToken + "ZH";
			DBCommandWrapper deleteCommand = dataBase.GetSqlStringCommandWrapper(deleteCommandText);
			deleteCommand.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, "BH", DataRowVersion.Current);
			deleteCommand.AddInParameter(dataBase.ParameterToken + "ZH", DbType.String, "ZH", DataRowVersion.Current);

			dataBase.UpdateDataSet(dataSet, tableName, insertCommand, null, deleteCommand);
		}

		#endregion

		#region 表ZHXX相关
		/// <summary>
		/// 加载表ZHXX
		/// </summary>
		/// <param name="dataSet"></param>
		/// <param name="tableName"></param>
		/// <param name="zbh"></param>
		public void LoadZH(DataSet dataSet, string tableName, string zbh)
		{
			// Lists ZH, NSRSBH and NSRMC of every ZHXX entry that ZHZ_CY places in group zbh. A
			// null zbh is bound as an empty string, and the Oracle branch again omits AS before
			// aliases.
			var dataBase = DataBaseFactory.CreateDataBase();

			string selectCommandText = "SELECT A.ZH, A.NSRSBH, A.NSRMC";
			if (hyManager.DBType == DataBaseType.Oracle) {
				selectCommandText += " FROM ZHXX A, ZHZ_CY B";
			} else {
				selectCommandText += " FROM ZHXX AS A, ZHZ_CY AS B";
			}
			selectCommandText += " WHERE A.ZH=B.ZH AND B.ZBH=" + dataBase.ParameterToken + "ZBH";

			DBCommandWrapper selectCommand = dataBase.GetSqlStringCommandWrapper(selectCommandText);
			selectCommand.AddInParameter(dataBase.ParameterToken + "ZBH", DbType.String, zbh ?? string.Empty);

			dataBase.LoadDataSet(selectCommand, dataSet, tableName);
		}

		#endregion

        public void UpdateRZSF()
        {
            // Saves through the two-argument overload, passing the DataSetManager held by
            // hyManager and null as the second argument.
            UpdateRZSF(hyManager.DataSetManager, null);
        }
    }
}

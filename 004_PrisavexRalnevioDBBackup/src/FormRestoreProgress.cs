/*
 * Restores a database from a zipped backup: on load the form unzips the file whose path is in
 * labelFileName into the temp folder. It then opens one OleDb connection to the unpacked Jet file
 * and one to the target database built for the manager's database type. A worker thread counts the
 * rows in each source table, then copies the tables row by row with INSERT statements: RZSF, ZHXX
 * and ZHZ first, then the rest of the embedded table list. Progress goes into the grid-bound
 * DataTable through Invoke, and the shared bCancel flag lets the button or closing stop the copy
 * between rows.
 */
namespace Prisavex.Ralnevio.DBBackup
{
	using System;
	using System.Threading;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.OleDb;
	using System.IO;
	using System.Reflection;

	using Prisavex.Ralnevio.Manager;
	using Prisavex.Ralnevio.Zip;
	using Prisavex.Ralnevio.Util;

	public class FormRestoreProgress : Form
	{
		#region 成员变量
		//源文件
		private string srcFileName = "wsrzdbbackup.mdb";
		/// <summary>
		/// Used only to build a temp-folder path that is deleted on close or when the finished
		/// restore is confirmed.
		/// </summary>
		private string zipDataDirFileName = "DataDirectory.zip";
		private string srcFilePath;
		private string srcDirZipFilePath;
		private string tempPath;
		private OleDbConnection srcConn;
		private OleDbConnection desConn;
		//需要备份的表
		BackupTables backupTables;
		/// <summary>
		/// Chooses both the target connection string and how date values are written into the
		/// INSERT text.
		/// </summary>
		private DataBaseType dbType;
		/// <summary>
		/// Public so Closing can check IsAlive; it stays null when initialisation fails, and
		/// closing is then not blocked.
		/// </summary>
		public Thread RestoreThread;
		public Label labelFileName;
		public Label labelZH;
		private Button buttonCancel;
		private Label label3;
		private Label label1;
		private Label labelBackupPrompt;
		private DataSet dataSet1;
		private DataTable dataTableBackup;
		private DataColumn dataColumnTNAME;
		private DataColumn dataColumnComment;
		private DataColumn dataColumnTabRecNum;
		private DataColumn dataColumnBackRecNum;
		private DataColumn dataColumnStatus;
		/// <summary>
		/// Set on the UI thread and read by the worker after each inserted row.
		/// </summary>
		public bool bCancel = false;
		private DataGridTableStyle dataGridTableStyle1;
		private DataGridTextBoxColumn dataGridTextBoxColumnTNAME;
		private DataGridTextBoxColumn dataGridTextBoxColumnComment;
		private DataGridTextBoxColumn dataGridTextBoxColumnTabRecNum;
		private DataGridTextBoxColumn dataGridTextBoxColumnBackRecNum;
		private DataGridTextBoxColumn dataGridTextBoxColumnStatus;
		private DataGrid dataGridRestore;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Construction and Destruction
		public FormRestoreProgress()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}
		#endregion

		#region Windows 窗体设计器生成的代码

		private void InitializeComponent()
		{
			this.buttonCancel = new System.Windows.Forms.Button();
			this.labelFileName = new System.Windows.Forms.Label();
			this.labelZH = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.labelBackupPrompt = new System.Windows.Forms.Label();
			this.dataSet1 = new System.Data.DataSet();
			this.dataTableBackup = new System.Data.DataTable();
			this.dataColumnTNAME = new System.Data.DataColumn();
			this.dataColumnComment = new System.Data.DataColumn();
			this.dataColumnTabRecNum = new System.Data.DataColumn();
			this.dataColumnBackRecNum = new System.Data.DataColumn();
			this.dataColumnStatus = new System.Data.DataColumn();
			this.dataGridRestore = new System.Windows.Forms.DataGrid();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumnTNAME = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnComment = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnTabRecNum = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnBackRecNum = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumnStatus = new System.Windows.Forms.DataGridTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableBackup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridRestore)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(204, 317);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 17;
			this.buttonCancel.Text = "取消(&C)";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// labelFileName
			// 
			this.labelFileName.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.labelFileName.Location = new System.Drawing.Point(84, 56);
			this.labelFileName.Name = "labelFileName";
			this.labelFileName.Size = new System.Drawing.Size(392, 23);
			this.labelFileName.TabIndex = 15;
			this.labelFileName.Text = "labelFileName";
			this.labelFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelZH
			// 
			this.labelZH.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.labelZH.Location = new System.Drawing.Point(84, 29);
			this.labelZH.Name = "labelZH";
			this.labelZH.Size = new System.Drawing.Size(392, 23);
			this.labelZH.TabIndex = 13;
			this.labelZH.Text = "labelZH";
			this.labelZH.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 23);
			this.label3.TabIndex = 12;
			this.label3.Text = "备份文件";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(28, 29);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 23);
			this.label1.TabIndex = 10;
			this.label1.Text = "恢复帐户";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelBackupPrompt
			// 
			this.labelBackupPrompt.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelBackupPrompt.Location = new System.Drawing.Point(12, 5);
			this.labelBackupPrompt.Name = "labelBackupPrompt";
			this.labelBackupPrompt.Size = new System.Drawing.Size(112, 23);
			this.labelBackupPrompt.TabIndex = 9;
			this.labelBackupPrompt.Text = "正在备份...";
			this.labelBackupPrompt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dataSet1
			// 
			this.dataSet1.DataSetName = "NewDataSet";
			this.dataSet1.Locale = new System.Globalization.CultureInfo("zh-CN");
			this.dataSet1.Tables.AddRange(new System.Data.DataTable[] {
																		  this.dataTableBackup});
			// 
			// dataTableBackup
			// 
			this.dataTableBackup.Columns.AddRange(new System.Data.DataColumn[] {
																				   this.dataColumnTNAME,
																				   this.dataColumnComment,
																				   this.dataColumnTabRecNum,
																				   this.dataColumnBackRecNum,
																				   this.dataColumnStatus});
			this.dataTableBackup.TableName = "Table1";
			// 
			// dataColumnTNAME
			// 
			this.dataColumnTNAME.Caption = "表名";
			this.dataColumnTNAME.ColumnName = "TNAME";
			// 
			// dataColumnComment
			// 
			this.dataColumnComment.Caption = "备注";
			this.dataColumnComment.ColumnName = "COMMENT";
			// 
			// dataColumnTabRecNum
			// 
			this.dataColumnTabRecNum.Caption = "表中记录数";
			this.dataColumnTabRecNum.ColumnName = "TABRECNUM";
			this.dataColumnTabRecNum.DataType = typeof(int);
			// 
			// dataColumnBackRecNum
			// 
			this.dataColumnBackRecNum.Caption = "备份记录数";
			this.dataColumnBackRecNum.ColumnName = "BACKRECNUM";
			this.dataColumnBackRecNum.DataType = typeof(int);
			// 
			// dataColumnStatus
			// 
			this.dataColumnStatus.Caption = "状态";
			this.dataColumnStatus.ColumnName = "STATUS";
			// 
			// dataGridRestore
			// 
			this.dataGridRestore.CaptionVisible = false;
			this.dataGridRestore.DataMember = "Table1";
			this.dataGridRestore.DataSource = this.dataSet1;
			this.dataGridRestore.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridRestore.Location = new System.Drawing.Point(3, 88);
			this.dataGridRestore.Name = "dataGridRestore";
			this.dataGridRestore.ReadOnly = true;
			this.dataGridRestore.RowHeadersVisible = false;
			this.dataGridRestore.RowHeaderWidth = 15;
			this.dataGridRestore.Size = new System.Drawing.Size(485, 216);
			this.dataGridRestore.TabIndex = 18;
			this.dataGridRestore.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																										this.dataGridTableStyle1});
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.DataGrid = this.dataGridRestore;
			this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																												  this.dataGridTextBoxColumnTNAME,
																												  this.dataGridTextBoxColumnComment,
																												  this.dataGridTextBoxColumnTabRecNum,
																												  this.dataGridTextBoxColumnBackRecNum,
																												  this.dataGridTextBoxColumnStatus});
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "Table1";
			this.dataGridTableStyle1.ReadOnly = true;
			this.dataGridTableStyle1.RowHeadersVisible = false;
			this.dataGridTableStyle1.RowHeaderWidth = 15;
			// 
			// dataGridTextBoxColumnTNAME
			// 
			this.dataGridTextBoxColumnTNAME.Format = "";
			this.dataGridTextBoxColumnTNAME.FormatInfo = null;
			this.dataGridTextBoxColumnTNAME.HeaderText = "表名";
			this.dataGridTextBoxColumnTNAME.MappingName = "TNAME";
			this.dataGridTextBoxColumnTNAME.NullText = "";
			this.dataGridTextBoxColumnTNAME.Width = 75;
			// 
			// dataGridTextBoxColumnComment
			// 
			this.dataGridTextBoxColumnComment.Format = "";
			this.dataGridTextBoxColumnComment.FormatInfo = null;
			this.dataGridTextBoxColumnComment.HeaderText = "说明";
			this.dataGridTextBoxColumnComment.MappingName = "COMMENT";
			this.dataGridTextBoxColumnComment.NullText = "";
			this.dataGridTextBoxColumnComment.Width = 120;
			// 
			// dataGridTextBoxColumnTabRecNum
			// 
			this.dataGridTextBoxColumnTabRecNum.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumnTabRecNum.Format = "";
			this.dataGridTextBoxColumnTabRecNum.FormatInfo = null;
			this.dataGridTextBoxColumnTabRecNum.HeaderText = "表中记录数";
			this.dataGridTextBoxColumnTabRecNum.MappingName = "TABRECNUM";
			this.dataGridTextBoxColumnTabRecNum.NullText = "";
			this.dataGridTextBoxColumnTabRecNum.Width = 75;
			// 
			// dataGridTextBoxColumnBackRecNum
			// 
			this.dataGridTextBoxColumnBackRecNum.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumnBackRecNum.Format = "";
			this.dataGridTextBoxColumnBackRecNum.FormatInfo = null;
			this.dataGridTextBoxColumnBackRecNum.HeaderText = "备份记录数";
			this.dataGridTextBoxColumnBackRecNum.MappingName = "BACKRECNUM";
			this.dataGridTextBoxColumnBackRecNum.NullText = "";
			this.dataGridTextBoxColumnBackRecNum.Width = 75;
			// 
			// dataGridTextBoxColumnStatus
			// 
			this.dataGridTextBoxColumnStatus.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnStatus.Format = "";
			this.dataGridTextBoxColumnStatus.FormatInfo = null;
			this.dataGridTextBoxColumnStatus.HeaderText = "状态";
			this.dataGridTextBoxColumnStatus.MappingName = "STATUS";
			this.dataGridTextBoxColumnStatus.NullText = "";
			this.dataGridTextBoxColumnStatus.Width = 150;
			// 
			// FormRestoreProgress
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(494, 351);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.dataGridRestore,
																		  this.buttonCancel,
																		  this.labelFileName,
																		  this.labelZH,
																		  this.label3,
																		  this.label1,
																		  this.labelBackupPrompt});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FormRestoreProgress";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "正在恢复...";
			this.Load += new System.EventHandler(this.FormRestoreProgress_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormRestoreProgress_Closing);
			this.Closed += new System.EventHandler(this.FormRestoreProgress_Closed);
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableBackup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridRestore)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void FormRestoreProgress_Load(object sender, EventArgs e)
		{
			// The paths must be set before InitThis, because the unzip target and the source
			// connection both use them.
			tempPath = Path.GetTempPath();
			srcFilePath = Path.Combine(tempPath,srcFileName);
			srcDirZipFilePath = Path.Combine(tempPath,zipDataDirFileName);
			
			dbType = Manager.GetManagerInstance().DBType;

			//初始化界面
			if(!InitThis())
			{
				// No thread has started yet, so Closing lets this close go through.
				this.Close();
				return;
			}

			RestoreThread = new Thread(new ThreadStart(DBRetore));
			RestoreThread.Start();

		}

		/// <summary>
		/// Returns false only when the unzip or opening the source fails; if the target connection
		/// fails to open, the error is logged and shown but the method still returns true.
		/// </summary>
		private bool InitThis()
		{
			//解压
			try
			{
				ZipUtility.UnZip(this.labelFileName.Text,tempPath);
			}
			catch(Exception ex)
			{
				StaticLib.WrtieErrorLog(ex.ToString());
				MessageBox.Show(ex.Message.ToString());
				return false;
			}

			//取得所有需要备份的表；
			Stream fsXml = Assembly.GetExecutingAssembly().GetManifestResourceStream("Prisavex.Ralnevio.DBBackup.BackupTables.xml");

			// Each listed table becomes one grid row holding its name and comment; the counts and
			// status stay empty until the worker fills them.
			BackupTables.DeSerial(fsXml,out backupTables);
			//设置所有表的备注信息
			dataTableBackup.Clear();
			for(int j=0;j<backupTables.Table.Length;j++)
			{
				DataRow dr = dataTableBackup.NewRow();
				dr["TNAME"] = backupTables.Table[j].TableName;
				dr["COMMENT"] = backupTables.Table[j].Comment;
				dataTableBackup.Rows.Add(dr);

			}
			//创建连接
			string desConnStr = string.Empty;
			// There is no default case, so an unlisted type leaves the connection string empty.
			switch(dbType)
			{
				case DataBaseType.Access:
					// The password clause is appended straight after the manager's string, so that
					// string must already end with a separator.
					desConnStr = Manager.GetManagerInstance().ConnectionString + "Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER";
					break;
				case DataBaseType.SqlServer:
					desConnStr = "" + "Provider=SQLOLEDB;" + Manager.GetManagerInstance().ConnectionString + "";
					break;
				case DataBaseType.Oracle:
					desConnStr = "" + "Provider=MSDAORA;" + Manager.GetManagerInstance().ConnectionString + "";
					break;
			}


			// The source is always the unpacked Jet file, whatever the target type is.
			srcConn = new OleDbConnection(
				"Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+srcFilePath+";Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER");
			try 
			{
				srcConn.Open();
			}
			catch(Exception ex) 
			{
				StaticLib.WrtieErrorLog(ex.ToString());
				MessageBox.Show(ex.ToString());
				return false;
			}

			desConn = new OleDbConnection(desConnStr);
			try 
			{
				desConn.Open();
			}
			catch(Exception ex) 
			{
				StaticLib.WrtieErrorLog(ex.ToString());
				MessageBox.Show(ex.ToString());				
			}
			return true;
		}

		/// <summary>
		/// Runs on the worker thread. On success the button text becomes 确定, so buttonCancel_Click
		/// then cleans up and closes instead of cancelling.
		/// </summary>
		public void DBRetore()
		{
			ShowTablesRecNum();

			if(Restore())
			{
				this.Invoke(new MethodInvoker(delegate
				{
					this.Text = "数据备份";
					this.labelBackupPrompt.Text = "恢复成功！";
					this.buttonCancel.Text = "确定(&O)";
					MessageBox.Show(this,"恢复成功！");
				}));
			}
			else
			{
				StaticLib.WriteLog("恢复失败");
				this.Invoke(new MethodInvoker(delegate { MessageBox.Show(this,"恢复失败"); }));
			}
		}

		/// <summary>
		/// Invoke blocks until the delegate has run, so the captured loop variable i still holds
		/// the row this count belongs to.
		/// </summary>
		private void ShowTablesRecNum()
		{
			OleDbDataReader dr;
			for(int i=0;i<dataTableBackup.Rows.Count;i++)
			{
				string tname = dataTableBackup.Rows[i]["TNAME"].ToString();
				OleDbCommand cmd = new OleDbCommand("select count(*) from "+tname,srcConn);
				dr = cmd.ExecuteReader(); 
				dr.Read();
				// Parsing the value's text accepts whatever numeric type the provider returns for
				// count(*).
				int recNum = int.Parse(dr.GetValue(0).ToString());
				this.Invoke(new MethodInvoker(delegate { dataTableBackup.Rows[i]["TABRECNUM"] = recNum; }));
				dr.Close();
			}
		}

		/// <summary>
		/// Uses culture-sensitive CompareTo and updates every row with that name; a name absent
		/// from the grid changes nothing.
		/// </summary>
		private void ShowRestoredRecNum(string tabname,int num)
		{
			for(int i=0;i<dataTableBackup.Rows.Count;i++)
			{
				string tname = dataTableBackup.Rows[i]["TNAME"].ToString();
				if(tname.CompareTo(tabname) == 0)
					this.Invoke(new MethodInvoker(delegate { dataTableBackup.Rows[i]["BACKRECNUM"] = num; }));
			}
		}

		private void ShowStatus(string tabname,string msg)
		{
			for(int i=0;i<dataTableBackup.Rows.Count;i++)
			{
				string tname = dataTableBackup.Rows[i]["TNAME"].ToString();
				if(tname.CompareTo(tabname) == 0)
					this.Invoke(new MethodInvoker(delegate { dataTableBackup.Rows[i]["STATUS"] = msg; }));
			}
		}

		/// <summary>
		/// The order is fixed; for a list [ZHZ, A, RZSF] the copy runs RZSF, ZHXX, ZHZ, then A. The
		/// three are copied even when missing from the list; only their grid updates find no row.
		/// The first table that returns -1 stops the rest.
		/// </summary>
		private bool Restore()
		{
			int num ;
			//数据表RZSF
			this.ShowStatus("RZSF","正在备份...");
			num = InsertTable("RZSF");
			if(num < 0)
				return false;
			this.ShowRestoredRecNum("RZSF",num);
			this.ShowStatus("RZSF","成功");

			//数据表ZHXX
			this.ShowStatus("ZHXX","正在备份...");
			num = InsertTable("ZHXX");
			if(num < 0)
				return false;
			this.ShowRestoredRecNum("ZHXX",num);
			this.ShowStatus("ZHXX","成功");

			//数据表ZHZ
			this.ShowStatus("ZHZ","正在备份...");
			num = InsertTable("ZHZ");
			if(num < 0)
				return false;
			this.ShowRestoredRecNum("ZHZ",num);
			this.ShowStatus("ZHZ","成功");


			//需要备份的表
			for(int j=0;j<dataTableBackup.Rows.Count;j++)
			{
				// Skipped here because they were already copied above.
				string tname = dataTableBackup.Rows[j]["TNAME"].ToString();
				if(tname.CompareTo("RZSF") == 0 
					|| tname.CompareTo("ZHXX") == 0
					|| tname.CompareTo("ZHZ") == 0)
					continue;

				this.ShowStatus(tname,"正在备份...");
				num = InsertTable(tname);
				if(num < 0)
					return false;
				this.ShowRestoredRecNum(tname,num);
				this.ShowStatus(tname,"成功");
			}
			return true;
		}

		/// <summary>
		/// 往表中插入数据
		/// </summary>
		/// <param name="tname">表名</param>
		/// <returns>插入的记录数</returns>
		private int InsertTable(string tname)
		{
			StaticLib.WriteLog("表名：" + tname);
			OleDbDataReader drSrc;
			// Stays empty until the first row is read, so an empty source table returns 0 without
			// ever querying the target's columns.
			string fields = string.Empty;
			//从原始库中取记录
			OleDbCommand sel = new OleDbCommand("select * from "+tname,srcConn);
			OleDbCommand incmd = new OleDbCommand();
			incmd.Connection = desConn;
			drSrc = sel.ExecuteReader();
			int bakNum = 0;

			//循环插入
			while(drSrc.Read())
			{
				//有数据读出拼写字段
				if(fields.Length == 0)
				{
					string[] desFields;
					try
					{
						// The target's columns are read once per table and reused for every row.
						desFields = GetColumnNames(tname);
					}
					catch(Exception ex)
					{
						StaticLib.WrtieErrorLog(ex.ToString());
						MessageBox.Show(ex.ToString());
						drSrc.Close();
						return -1;
					}
					for(int i = 0;i<drSrc.FieldCount;i++)
					{
						// The source column must exist in the target up to case, and the target's
						// spelling is used; for example, source "Name" against target "NAME" gives
						// "NAME".
						string fname = MatchColumnName(desFields, drSrc.GetName(i));
						if(fname == null)
						{
							StaticLib.WrtieErrorLog("表" + tname + "中不存在字段：" + drSrc.GetName(i));
							MessageBox.Show("表" + tname + "中不存在字段：" + drSrc.GetName(i));
							drSrc.Close();
							return -1;
						}
						//拼写字段
						if(fields.Length == 0)
							fields = fname;
						else
							fields = fields + "," + fname;
					}
				}
				//拼写记录
				string rec = string.Empty;
				// Strings are bound as positional ? markers. OleDb binds by order, not by the "@p"
				// names, so parameters are added in column order and cleared for each row.
				incmd.Parameters.Clear();
				for(int j =0;j<drSrc.FieldCount;j++)
				{
					// Nulls, dates and all other non-string values are written into the SQL text
					// as literals; other values use ToString, so an int 5 becomes 5.
					string val = string.Empty;
					//处理不同数据库需要处理日期型数据
					if(drSrc.IsDBNull(j))
						val = "null";
					else if(drSrc.GetFieldType(j) == System.Type.GetType("System.String"))
					{
						val = "?";
						incmd.Parameters.AddWithValue("@p" + j, drSrc.GetValue(j).ToString());
					}
					else if(drSrc.GetFieldType(j) == System.Type.GetType("System.DateTime"))
						switch(dbType)
						{
							case DataBaseType.Access:
								// Uses the current culture's default date format inside quotes.
								val = "'" + drSrc.GetDateTime(j).ToString() + "'";
								break;
							case DataBaseType.SqlServer:
								val = "'" + drSrc.GetDateTime(j).ToString() + "'";
								break;
							case DataBaseType.Oracle:
								val = "to_date('"+drSrc.GetDateTime(j).ToString("yyyy-MM-dd hh:mm:ss")+"','yyyy-mm-dd hh24:mi:ss')";
								break;
						}
					else
						val = drSrc.GetValue(j).ToString();

					// For a row of null, "abc" and 12, rec ends as "null,?,12".
					if(rec.Length == 0)//第一次进来
						rec = val;
					else
						rec = rec + "," + val;
				}
				//执行插入语句
				incmd.CommandText ="insert into " + tname + "(" + fields +") values("+rec+")";
				// bakNum counts rows inserted plus rows skipped as duplicates, which is the figure
				// shown as restored.
				try
				{
					incmd.ExecuteNonQuery();
					bakNum++;
				}
				catch(OleDbException ex)
				{
					// A row whose key is already there (Jet's 3022, SQL Server's integrity
					// violation) counts as restored and the copy goes on. Any other OleDb error
					// stops the table with -1.
					if(ex.Errors[0].SQLState != "3022" &&ex.ErrorCode != -2147217873)
					{
						StaticLib.WrtieErrorLog(ex.ToString());
						MessageBox.Show(ex.ToString());
						drSrc.Close();
						return -1;
					}
					else
					{
						bakNum++;
					}
				}
				catch(Exception ex)
				{
					StaticLib.WrtieErrorLog(ex.ToString());
					MessageBox.Show(ex.ToString());
					drSrc.Close();
					return -1;
				}

				// Cancel is checked once per row, so a click takes effect after the current insert
				// and Restore then reports failure.
				if(bCancel)
					return -1;

			}
			drSrc.Close();
			return bakNum;
		}

		/// <summary>
		/// SchemaOnly returns the target's column names without reading rows; finally closes the
		/// reader even if reading the names throws.
		/// </summary>
		private string[] GetColumnNames(string tname)
		{
			OleDbCommand cmd = new OleDbCommand("select * from " + tname, desConn);
			OleDbDataReader dr = cmd.ExecuteReader(CommandBehavior.SchemaOnly);
			try
			{
				string[] names = new string[dr.FieldCount];
				for(int i = 0;i<dr.FieldCount;i++)
					names[i] = dr.GetName(i);
				return names;
			}
			finally
			{
				dr.Close();
			}
		}

		/// <summary>
		/// Returns the first case-insensitive match in the target's spelling, or null when there is
		/// none.
		/// </summary>
		private static string MatchColumnName(string[] desFields, string name)
		{
			foreach(string f in desFields)
				if(string.Compare(f, name, StringComparison.OrdinalIgnoreCase) == 0)
					return f;
			return null;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// The button text is the state: before success a click only sets the flag, and after
			// DBRetore relabels it a click cleans up and closes.
			if(this.buttonCancel.Text == "取消(&C)")
				bCancel = true;
			else
			{
				try
				{
					srcConn.Close();
					desConn.Close();
					File.Delete(srcFilePath);
					File.Delete(srcDirZipFilePath);
				}
				catch
				{
				}


				this.Close();
			}
		}

		private void FormRestoreProgress_Closing(object sender, CancelEventArgs e)
		{
			// Closing while the restore runs stops it as 取消 does; the form stays until the
			// work thread has ended, so the connections are not closed under it.
			if(RestoreThread != null && RestoreThread.IsAlive)
			{
				bCancel = true;
				// Cancelling the close keeps the form open while the worker stops; a later close,
				// after the thread has ended, goes through.
				e.Cancel = true;
			}
		}

		private void FormRestoreProgress_Closed(object sender, System.EventArgs e)
		{
			// The connections are null when initialisation stopped early, so the resulting
			// exceptions are swallowed here along with any delete errors.
			try
			{
				srcConn.Close();
				desConn.Close();
				File.Delete(srcFilePath);
				File.Delete(srcDirZipFilePath);
			}
			catch
			{
			}
		}
	}

}

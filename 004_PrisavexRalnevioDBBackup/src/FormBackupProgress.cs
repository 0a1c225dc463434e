/*
 * Shows a progress window that packs the current account's database and data folders into one zip
 * in the folder given by labelPath. On load it reads the table list from an embedded XML resource
 * and fills one grid row per table, plus a final account-directory row. It then opens the source
 * connection and, for non-Access sources, a Jet copy of a template database, and starts a worker
 * thread. The worker counts rows, copies the data, zips it into the file named by labelFileName
 * and deletes the intermediate files. Grid updates go through Invoke, and cancelling sets a shared
 * flag checked between inserted rows.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Data.OleDb;
using System.Threading;
using System.Reflection;
using System.Data;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Util;
using Prisavex.Ralnevio.Zip;

namespace  Prisavex.Ralnevio.DBBackup
{
	public class FormBackupProgress : System.Windows.Forms.Form
	{
		/// <summary>
		/// Null until Load starts it, so the Closing handler only blocks closing once a backup is
		/// under way.
		/// </summary>
		public System.Threading.Thread BackupThread;
		private OleDbConnection srcConn;					//源数据库连接
		private OleDbConnection desConn;					//目的数据库连接
		/// <summary>
		/// Base name for both the working .tmp database and the .mdb placed into the final zip.
		/// </summary>
		private string desFileMainName="wsrzdbbackup";		//备份文件名中文件名部分
		private string appPath;								//应用程序路径
		private string desTempFilePath;						//备份过程中产生的目的数据库文件临时文件名
		private string sysTempDir;							//系统的temp文件夹名
		/// <summary>
		/// Taken from the manager but forced to Access for the Jcbb version; it decides whether the
		/// template is copied and the .tmp renamed, while Backup itself switches on the manager's
		/// type.
		/// </summary>
		private DataBaseType dbType;						//当前账户系统数据库类型		
		private VersionType versionType;					//当前账户系统版本类型
		//备份的文件名			
		public System.Windows.Forms.Label labelZH;
		public System.Windows.Forms.Label labelPath;
		public System.Windows.Forms.Label labelFileName;
		private BackupTables backupTables;					//需要备份的表		
		private System.Windows.Forms.Label labelBackupPrompt;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Data.DataSet dataSet1;
		private System.Windows.Forms.DataGrid dataGridBackup;
		private System.Data.DataColumn dataColumnTNAME;
		private System.Data.DataColumn dataColumnComment;
		private System.Data.DataColumn dataColumnTabRecNum;
		private System.Data.DataColumn dataColumnBackRecNum;
		private System.Data.DataColumn dataColumnStatus;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnTNAME;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnComment;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnTabRecNum;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnBackRecNum;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnStatus;
		private System.Windows.Forms.Button buttonCancel;		
		private DataTable dataTableBackup;		
		/// <summary>
		/// Intermediate zip of the account directories, written beside the database in the backup
		/// folder and deleted after the final zip is made.
		/// </summary>
		private string zipDataDirFileName="DataDirectory.zip";
		/// <summary>
		/// Written by the UI thread and read by the worker after each inserted row.
		/// </summary>
		public bool bCancel=false;//取消备份操作
		private System.ComponentModel.Container components = null;
        

		public FormBackupProgress()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing){
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.labelBackupPrompt = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelZH = new System.Windows.Forms.Label();
            this.labelPath = new System.Windows.Forms.Label();
            this.labelFileName = new System.Windows.Forms.Label();
            this.dataSet1 = new System.Data.DataSet();
            this.dataTableBackup = new System.Data.DataTable();
            this.dataColumnTNAME = new System.Data.DataColumn();
            this.dataColumnComment = new System.Data.DataColumn();
            this.dataColumnTabRecNum = new System.Data.DataColumn();
            this.dataColumnBackRecNum = new System.Data.DataColumn();
            this.dataColumnStatus = new System.Data.DataColumn();
            this.dataGridBackup = new System.Windows.Forms.DataGrid();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumnTNAME = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumnComment = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumnTabRecNum = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumnBackRecNum = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumnStatus = new System.Windows.Forms.DataGridTextBoxColumn();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTableBackup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridBackup)).BeginInit();
            this.SuspendLayout();
            // 
            // labelBackupPrompt
            // 
            this.labelBackupPrompt.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelBackupPrompt.Location = new System.Drawing.Point(16, 8);
            this.labelBackupPrompt.Name = "labelBackupPrompt";
            this.labelBackupPrompt.Size = new System.Drawing.Size(112, 23);
            this.labelBackupPrompt.TabIndex = 0;
            this.labelBackupPrompt.Text = "正在备份...";
            this.labelBackupPrompt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(32, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "备份帐户";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "备份数据目录";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 80);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 23);
            this.label3.TabIndex = 3;
            this.label3.Text = "备份文件名";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelZH
            // 
            this.labelZH.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.labelZH.Location = new System.Drawing.Point(88, 32);
            this.labelZH.Name = "labelZH";
            this.labelZH.Size = new System.Drawing.Size(392, 23);
            this.labelZH.TabIndex = 4;
            this.labelZH.Text = "labelZH";
            this.labelZH.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelPath
            // 
            this.labelPath.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.labelPath.Location = new System.Drawing.Point(88, 56);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(392, 23);
            this.labelPath.TabIndex = 5;
            this.labelPath.Text = "labelPath";
            this.labelPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelFileName
            // 
            this.labelFileName.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.labelFileName.Location = new System.Drawing.Point(88, 80);
            this.labelFileName.Name = "labelFileName";
            this.labelFileName.Size = new System.Drawing.Size(392, 23);
            this.labelFileName.TabIndex = 6;
            this.labelFileName.Text = "labelFileName";
            this.labelFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            // dataGridBackup
            // 
            this.dataGridBackup.CaptionVisible = false;
            this.dataGridBackup.DataMember = "Table1";
            this.dataGridBackup.DataSource = this.dataSet1;
            this.dataGridBackup.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridBackup.Location = new System.Drawing.Point(3, 104);
            this.dataGridBackup.Name = "dataGridBackup";
            this.dataGridBackup.ReadOnly = true;
            this.dataGridBackup.RowHeadersVisible = false;
            this.dataGridBackup.RowHeaderWidth = 15;
            this.dataGridBackup.Size = new System.Drawing.Size(485, 208);
            this.dataGridBackup.TabIndex = 7;
            this.dataGridBackup.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dataGridTableStyle1});
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.DataGrid = this.dataGridBackup;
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
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(208, 320);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "取消(&C)";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FormBackupProgress
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(494, 351);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.dataGridBackup);
            this.Controls.Add(this.labelFileName);
            this.Controls.Add(this.labelPath);
            this.Controls.Add(this.labelZH);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelBackupPrompt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormBackupProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "正在备份";
            this.Load += new System.EventHandler(this.FormProgress_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormProgress_Closing);
            this.Closed += new System.EventHandler(this.FormProgress_Closed);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTableBackup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridBackup)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#region 窗体过程
		private void FormProgress_Load(object sender, System.EventArgs e)
		{		
			// labelPath.Text is read here as the output folder, so the caller must fill labelPath
			// and labelFileName before showing the form.
			DirectoryInfo appDir=new DirectoryInfo(Application.StartupPath);
			// The program folder is the parent of the startup folder, and Config\PRISAVEX.mdb is
			// resolved from it.
			appPath=appDir.Parent.FullName;			
			sysTempDir=Path.GetTempPath();
			desTempFilePath=Path.Combine(labelPath.Text,desFileMainName+".tmp");
			
			dbType=Manager.Manager.GetManagerInstance().DBType;
			versionType=Manager.Manager.GetManagerInstance().VersionType;
			if(versionType==VersionType.Jcbb) //单机版强制为access数据库
				dbType=DataBaseType.Access;
			
			// On failure the worker never starts, so Closing does not block this close.
			if(!this.InitThis())
			{
				this.Close();
				return;
			}

		   // The backup runs off the UI thread; everything it shows in the grid goes back through
		   // Invoke.
		   BackupThread=new Thread(new ThreadStart(DBBackup));
		   BackupThread.Start();
		}
		public void DBBackup()
		{		
			//计算表中记录数
			ShowTablesRecNum();
			//进行数据备份
			Backup();			
		}
		//初始化
		private bool InitThis()
		{
			//备份数据表信息
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Prisavex.Ralnevio.DBBackup.BackupTables.xml");
			BackupTables.DeSerial(stream,out backupTables);

			//显示备份信息
			dataTableBackup.Clear();
			// Rows follow the order of the XML, and the account-directory row is appended last,
			// which the counting and copying loops rely on by stopping one row short.
			for(int i=0;i<backupTables.Table.Length;i++)
			{
				DataRow dataRow = dataTableBackup.NewRow();
				dataRow["TNAME"]=backupTables.Table[i].TableName;
				dataRow["COMMENT"]=backupTables.Table[i].Comment;
				dataTableBackup.Rows.Add(dataRow);
			}
			//加入文件备份数据
			DataRow dr = dataTableBackup.NewRow();
			dr["TNAME"]="帐户目录";
			dr["COMMENT"]="帐户目录数据";
			dataTableBackup.Rows.Add(dr);
			//源和目地连接串
			string srcConnStr=string.Empty;
			if(Manager.Manager.GetManagerInstance().DBType==Manager.DataBaseType.Access)
				srcConnStr=Manager.Manager.GetManagerInstance().ConnectionString + "Jet OLEDB:Database Password=<db-password>";
			if(Manager.Manager.GetManagerInstance().DBType==Manager.DataBaseType.SqlServer)
				srcConnStr="Provider=SQLOLEDB;" + Manager.Manager.GetManagerInstance().ConnectionString;
			if(Manager.Manager.GetManagerInstance().DBType==Manager.DataBaseType.Oracle)
				srcConnStr="Provider=MSDAORA;" + Manager.Manager.GetManagerInstance().ConnectionString; 
			
			if(dbType!=DataBaseType.Access) //非access数据库
			{				
				// The copy starts from the template and overwrites any .tmp left by an earlier
				// run; InsertTable then fills it row by row.
				File.Copy(Path.Combine(appPath,@"Config\PRISAVEX.mdb"),desTempFilePath,true);
				desConn=new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+desTempFilePath+";Jet OLEDB:Database Password=<db-password>");		
				try
				{
					desConn.Open();
				}
				catch(Exception exp)
				{
                    Prisavex.Ralnevio.Util.StaticLib.WrtieErrorLog(exp.ToString());//记录错误日志
					MessageBox.Show(exp.ToString());
				}
			}
			srcConn=new OleDbConnection(srcConnStr);
			try
			{
				srcConn.Open();
			}
			catch(Exception exp)
			{
                Prisavex.Ralnevio.Util.StaticLib.WrtieErrorLog(exp.ToString());//记录错误日志
				MessageBox.Show(exp.ToString());
				return false;
			}	
			return true;
		}
		//计算表中记录数
		private void ShowTablesRecNum()
		{
			OleDbCommand srcCmd=new OleDbCommand();
			OleDbDataReader srcReader;
			srcCmd.Connection=srcConn;
			for(int i=0;i<dataTableBackup.Rows.Count-1;i++) //“帐户目录”无法计算
			{
				string tname=dataTableBackup.Rows[i]["TNAME"].ToString();
				srcCmd.CommandText="select count(*) from "+tname;
				try
				{
					srcReader=srcCmd.ExecuteReader();
					srcReader.Read();
					// Going through ToString accepts whichever numeric type the provider returns
					// for count(*); a table that fails here keeps an empty count because the catch
					// ignores it.
					int recNum=int.Parse(srcReader.GetValue(0).ToString());
					// Invoke waits for the UI thread, so i still holds this row's index when the
					// delegate runs.
					this.Invoke(new MethodInvoker(delegate { dataTableBackup.Rows[i]["TABRECNUM"]=recNum; })); 
					srcReader.Close();
				}
				catch{}
			}
		}
		//显示备份的记录数
		private void ShowBackupedRecNum(string tabname,int num)
		{
			for(int i=0;i<dataTableBackup.Rows.Count;i++)
			{
				string tname=dataTableBackup.Rows[i]["TNAME"].ToString();
				// Every row whose name compares equal gets the value, not just the first.
				if(tname.CompareTo(tabname)==0)
					this.Invoke(new MethodInvoker(delegate { dataTableBackup.Rows[i]["BACKRECNUM"]=num; }));
			}
		}
		//显示操作情况
		private void ShowStatus(string tabname,string msg)
		{
			for(int i=0;i<dataTableBackup.Rows.Count;i++)
			{
				string tname=dataTableBackup.Rows[i]["TNAME"].ToString();
				if(tname.CompareTo(tabname)==0)
					this.Invoke(new MethodInvoker(delegate { dataTableBackup.Rows[i]["STATUS"]=msg; }));
			}
		}
		// Closing while the backup runs stops it as 取消 does; the form stays until the work
		// thread has ended, so the connections are not closed under it.
		private void FormProgress_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(BackupThread!=null && BackupThread.IsAlive)
			{
				this.bCancel=true;
				e.Cancel=true;
			}
		}
		//窗体关闭时
		private void FormProgress_Closed(object sender, System.EventArgs e)
		{
			try
			{
				// desConn is never created for an Access source; closing srcConn first lets it
				// close before the resulting exception is swallowed.
				srcConn.Close();
				desConn.Close();		
			}
			catch{}
		}
		#endregion

		#region 备份操作
		//数据备份
		private void Backup()
		{
			bool result=false;
			// AccessBackup copies the file whole, while SQL Server and Oracle share the row-by-row
			// copy; any other type leaves result false.
			switch(Manager.Manager.GetManagerInstance().DBType)
			{
				case Manager.DataBaseType.Access://access数据库系统
					result=AccessBackup();
					break;
				case Manager.DataBaseType.SqlServer:
					result=ServerBackup();
					break;
				case Manager.DataBaseType.Oracle:
					result=ServerBackup();
					break;
			}
			if(result) //成功
			{
				try
				{
					// Connections are closed before the files are moved and zipped, since Jet
					// holds the database file open.
					srcConn.Close();
					desConn.Close();		
				}
				catch{}

				string desDBFilePath=Path.Combine(labelPath.Text,desFileMainName+".mdb");//备份的数据库文件
				
				//进行压缩备份
				try
				{
                    //压缩备份文件
                    string backupZipfilename = Path.Combine(labelPath.Text, labelFileName.Text);
					
					//删除备份目录中的数据库文件，原因是空间格式化了，而且要备份的文件里有数据库文件
					if(dbType!=DataBaseType.Access) //源为非access数据库
                    {
						// The filled template copy replaces any older wsrzdbbackup.mdb, so both
						// branches leave a database of that name for the zip.
						File.Delete(desDBFilePath); 
						File.Move(desTempFilePath,desDBFilePath);
                    }
					
					//压缩帐户目录
					string zipDataDirFilePathName=Path.Combine(labelPath.Text,zipDataDirFileName);				
					if(versionType==VersionType.Jcbb)//单机版只能备份当前一个的帐户
					{
						string dataDirPath=Manager.Manager.GetManagerInstance().CurrentAccount.RootDirectory;//数据目录路径
						// The copy goes to the system temp folder under the account's Dzbszhh, so
						// the database file can be removed from it without touching the live
						// directory.
						string tempDataDir=Path.Combine(sysTempDir,Manager.Manager.GetManagerInstance().CurrentAccount.Dzbszhh); //系统的temp文件夹下复制文件
						StaticLib.DirectoryCopy(dataDirPath,tempDataDir,true);
						File.Delete(Path.Combine(tempDataDir,"PRISAVEX.mdb"));//删除复制来的 PRISAVEX.mdb文件
						ZipUtility.ZipDirectory(tempDataDir,zipDataDirFilePathName);//压缩为zip文件			
						Directory.Delete(tempDataDir,true);//删除临时文件夹
					}
					else//服务器版备份所有帐户
					{
						//从帐户目录中取得要备份的文件夹列表
						string[] allDirs=Directory.GetDirectories(Manager.Manager.GetManagerInstance().DataDirectory);							
						// The array is sized for every folder but the pictures folder, if there is one.
						// The loop stops once all slots are filled.
						string[] zipDirs=new string[allDirs.Length-Array.FindAll(allDirs,d=>Path.GetFileName(d).ToLower()=="pictures").Length]; //去掉Pictures文件夹中的文件
						int zdIndex=0;
						for(int i=0;i<allDirs.Length;i++)
						{
							if(Path.GetFileName(allDirs[i]).ToLower().CompareTo("pictures")!=0)//非图片文件夹集中目录
							{
								zipDirs[zdIndex]=allDirs[i];
								zdIndex++;
								if(zdIndex>=zipDirs.Length)
									break;
							}
						}
						ZipUtility.ZipDirectory(zipDirs,zipDataDirFilePathName);
					}
				
					//压缩备份文件
					string[] zipFiles=new string[2];
					zipFiles[0]=desDBFilePath;//帐户数据库
					zipFiles[1]=zipDataDirFilePathName;//帐户目录
					// The final zip holds the database and the directory zip side by side; both
					// are then deleted from the backup folder.
					ZipUtility.ZipFiles(zipFiles,backupZipfilename);					
				
					//备份成功，删除备份中的临时文件
					ShowStatus("帐户目录","成功");
					try
					{
						File.Delete(desDBFilePath);
						File.Delete(zipDataDirFilePathName);
					}
					catch{}
				
					//备份是否成功对话框
					this.Invoke(new MethodInvoker(delegate
					{
						Text="数据备份";
						this.labelBackupPrompt.Text="备份成功！";
						this.buttonCancel.Text="确定(&O)";
						MessageBox.Show(this,"备份成功！");
					}));
				}
				catch(Exception exp)
				{
					StaticLib.WriteLog(exp.ToString());//记录错误日志
					ShowStatus("帐户目录","失败");
					MessageBox.Show(exp.Message.ToString());
				}
			}
			else //备份失败 -- 删除备份中的临时文件
			{
				try
				{
					// Jet keeps the .tmp file open until its connection is closed.
					if(desConn!=null)
						desConn.Close();
					// File.Delete does nothing for a missing file, so this also holds for an
					// Access source, which never made a .tmp.
					File.Delete(desTempFilePath);
					StaticLib.WriteLog("备份失败");//记录错误日志
					this.Invoke(new MethodInvoker(delegate { MessageBox.Show(this,"备份失败"); }));
				}
				catch{}
			}
		}
		//access数据库备份
		private bool AccessBackup()
		{
			bool retResult=true;
			// For a Jet connection DataSource is the path of the .mdb, which is copied whole while
			// srcConn is still open.
			string accessDBPath=srcConn.DataSource;
			try 
			{
				//0-复制数据库文件
				File.Copy(accessDBPath,Path.Combine(labelPath.Text,desFileMainName+".mdb"),true);
				//2-认为操作成功								
				this.Invoke(new MethodInvoker(delegate
				{
					for(int i=0;i<dataTableBackup.Rows.Count;i++)
					{
						// Since the whole file is copied, each row's backed-up count is set to its
						// counted total, left empty if counting failed.
						dataTableBackup.Rows[i]["BACKRECNUM"]=dataTableBackup.Rows[i]["TABRECNUM"];
						dataTableBackup.Rows[i]["STATUS"]="成功";
					}
				}));
			}
			catch (Exception exp)
			{
                Prisavex.Ralnevio.Util.StaticLib.WrtieErrorLog(exp.ToString());//记录错误日志
                MessageBox.Show(exp.Message.ToString());
				retResult=false;
			}
			return retResult;
		}
		//sqlserver或oracle数据库备份
		private bool ServerBackup()
		{			
			// Each table is tried even after an earlier one fails, and the result is false if any
			// returns -1; a table missing from the source returns 0 and counts as a success.
			int retValue;			
			bool retResult=true; //备份是否成功

			//备份--按顺序进行备份，避免约束
			ShowStatus("RZSF","正在备份...");
			retValue=InsertTable("RZSF"); 
			if(retValue<0)
			{
				ShowStatus("RZSF","失败");
				retResult=false;
			}
			else 
			{
			   ShowBackupedRecNum("RZSF",retValue);
			   ShowStatus("RZSF","成功");
			}
			ShowStatus("ZHXX","正在备份...");
			retValue=InsertTable("ZHXX"); 
            if(retValue < 0)
			{	
                ShowStatus("ZHXX","失败");
				retResult=false;
			}
			else
			{
				ShowBackupedRecNum("ZHXX",retValue);
				ShowStatus("ZHXX","成功");
			}
			ShowStatus("ZHZ","正在备份...");
			retValue=InsertTable("ZHZ"); 
			if(retValue<0)
			{
				ShowStatus("ZHZ","失败");	
				retResult=false;
			}
			else
			{
				ShowBackupedRecNum("ZHZ",retValue);
				ShowStatus("ZHZ","成功");			
			}
            // Skips the three tables already copied above and the final account-directory row.
            for(int i=0;i<dataTableBackup.Rows.Count-1;i++)
			{				
				string tname=dataTableBackup.Rows[i]["TNAME"].ToString();
				if(tname.CompareTo("RZSF")==0 || tname.CompareTo("ZHXX")==0 || tname.CompareTo("ZHZ")==0)
					continue;
				ShowStatus(tname,"正在备份...");
				retValue=InsertTable(tname); 
				if(retValue<0)
				{
					ShowStatus(tname,"失败");
					retResult=false;
				}
				else
				{
					ShowBackupedRecNum(tname,retValue);
					ShowStatus(tname,"成功");
				}
			}			
			//备份结果
			return retResult;
		}
		//表插入操作
		private int InsertTable(string tname)
		{
			// Holds the column list, built once from the first row; an empty table never builds it
			// and returns 0.
			string fieldsName=string.Empty;

			OleDbCommand srcCmd=new OleDbCommand("select * from "+tname,srcConn);
			OleDbCommand desCmd=new OleDbCommand();
		    desCmd.Connection=desConn;
			//形成插入语句
			OleDbDataReader srcReader;
			try
			{
				srcReader=srcCmd.ExecuteReader();
			}
			catch
			{
				return (0); //当前备份数据库中没有此表
			}
			int num=0;
			while(srcReader.Read())
			{
				if(fieldsName.Length==0)
				{
					//形成字段名
					for(int i=0;i<srcReader.FieldCount;i++)
					{					
						if(fieldsName.Length==0)
							fieldsName=srcReader.GetName(i);
						else
							fieldsName=fieldsName+","+srcReader.GetName(i);
					}
				}
				string fieldValues=string.Empty;
				// desCmd is reused for every row, so the previous row's parameters are dropped
				// first.
				desCmd.Parameters.Clear();
				for(int i=0;i<srcReader.FieldCount;i++)
				{
					string tmpValue;
					// Nulls go into the SQL as literals and other values as positional ? markers,
					// so parameters are added in column order and their names play no part; a row
					// (5, NULL, date) gives values(?,null,?) with two parameters.
					if(srcReader.IsDBNull(i)) //空值
						tmpValue="null";
					else
					{
						tmpValue="?";
						OleDbParameter param=desCmd.Parameters.AddWithValue("@p"+i,srcReader.GetValue(i));
						// DateTime values are sent with the OLE DB Date type.
						if(srcReader.GetFieldType(i)==typeof(DateTime)) //日期
							param.OleDbType=OleDbType.Date;
					}
					if(fieldValues.Length==0)
						fieldValues=tmpValue;
					else
						fieldValues=fieldValues+","+tmpValue;
				}
				//执行插入语句
				desCmd.CommandText="insert into "+tname+"("+fieldsName+") values("+fieldValues+")";
				try
				{
					desCmd.ExecuteNonQuery();
					num=num+1;
				}
				catch (OleDbException exe)
				{				
					// A row whose key is already there still counts as backed up and copying
					// continues. Any other OleDbException ends the table with -1.
					if(exe.Errors[0].SQLState=="3022")//主关键字重复错误
					{
				        num=num+1;
					}
					else
					{
                        Prisavex.Ralnevio.Util.StaticLib.WrtieErrorLog(exe.ToString());//记录错误日志
						MessageBox.Show(exe.ToString());
						srcReader.Close();
						return (-1);
					}
				}
				catch(Exception other)
				{
                    Prisavex.Ralnevio.Util.StaticLib.WrtieErrorLog(other.ToString());//记录错误日志
					MessageBox.Show(other.ToString());
					srcReader.Close();
					// A non-OLE DB error stops the table, which then counts as failed.
					return (-1);
				}
				// Cancel is seen only after a row has been inserted, so each later table still
				// copies one row before returning -1; an empty table returns 0 without checking.
				if(this.bCancel)
					return -1;
			}
			srcReader.Close();
			return (num);
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// The button's role is read from its text, so this string must match the designer text
			// and differ from the one set after success.
			if(this.buttonCancel.Text=="取消(&C)")
				this.bCancel=true;
			else
			{
				//关闭连接
				try
				{
					srcConn.Close();
					desConn.Close();		
				}
				catch{}
				this.Close();
			}
		}
		#endregion
	}
}

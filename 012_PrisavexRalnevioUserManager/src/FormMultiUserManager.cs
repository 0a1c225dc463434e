/*
 * Lists operators in a read-only grid and lets the user add, edit or delete them against a
 * database chosen by an XML config. Load reads the config, builds an OLE DB connection string for
 * one of three provider types, opens the connection held in dbConnection and calls FillDataset.
 * FillDataset turns each operator's numeric role codes into a joined label string and writes rows
 * into the userManager1 table the grid is bound to. The add, modify and delete handlers use that
 * same open connection, then clear the data set and refill it, and the connection is closed when
 * the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using Prisavex.Ralnevio.Util;
using System.Text;
using System.Data.OleDb;


namespace Prisavex.Ralnevio.UserManager
{
	public class FormMultiUserManager : System.Windows.Forms.Form
	{
		/// <summary>
		/// Opened once in Load and shared by FillDataset and every button handler; it stays null
		/// when the config's VersionType is not 1 or 2.
		/// </summary>
		private System.Data.OleDb.OleDbConnection dbConnection;
		private System.Windows.Forms.Label label1;
		// TZDataGridBase: a DataGrid that Mono shows and focuses right (rows loaded in Load, empty read-only grid).
		private Prisavex.Ralnevio.App.TZDataGridBase dataGrid1;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonModify;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Holds the tables FillDataset fills: bhxm for operator numbers and names, qx for one
		/// operator's role codes at a time, and userManager1, which the grid shows.
		/// </summary>
		private Prisavex.Ralnevio.UserManager.DataSet10 dataSet10;
		/// <summary>
		/// Maps the grid onto the userManager1 table; the BH, XM and QX column styles bind to its
		/// columns of the same names.
		/// </summary>
		private System.Windows.Forms.DataGridTableStyle userManager1;
		private System.Windows.Forms.DataGridTextBoxColumn BH;
		private System.Windows.Forms.DataGridTextBoxColumn XM;
		private System.Windows.Forms.DataGridTextBoxColumn QX;
		private System.Windows.Forms.LinkLabel linkLabelGGGLYMM;
		private System.ComponentModel.Container components = null;

		public FormMultiUserManager()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormMultiUserManager));
			this.label1 = new System.Windows.Forms.Label();
			this.dataGrid1 = new Prisavex.Ralnevio.App.TZDataGridBase();
			this.dataSet10 = new Prisavex.Ralnevio.UserManager.DataSet10();
			this.userManager1 = new System.Windows.Forms.DataGridTableStyle();
			this.BH = new System.Windows.Forms.DataGridTextBoxColumn();
			this.XM = new System.Windows.Forms.DataGridTextBoxColumn();
			this.QX = new System.Windows.Forms.DataGridTextBoxColumn();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonModify = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.linkLabelGGGLYMM = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet10)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(66, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "操作员列表";
			// 
			// dataGrid1
			// 
			this.dataGrid1.BackgroundColor = System.Drawing.Color.WhiteSmoke;
			this.dataGrid1.CaptionVisible = false;
			this.dataGrid1.DataMember = "userManager1";
			this.dataGrid1.DataSource = this.dataSet10;
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Location = new System.Drawing.Point(8, 32);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.ReadOnly = true;
			this.dataGrid1.RowHeadersVisible = false;
			this.dataGrid1.RowHeaderWidth = 15;
			this.dataGrid1.Size = new System.Drawing.Size(376, 192);
			this.dataGrid1.TabIndex = 1;
			this.dataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																								   this.userManager1});
			// 
			// dataSet10
			// 
			this.dataSet10.DataSetName = "DataSet10";
			this.dataSet10.Locale = new System.Globalization.CultureInfo("en-US");
			// 
			// userManager1
			// 
			this.userManager1.DataGrid = this.dataGrid1;
			this.userManager1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																											this.BH,
																											this.XM,
																											this.QX});
			this.userManager1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.userManager1.MappingName = "userManager1";
			this.userManager1.RowHeaderWidth = 15;
			// 
			// BH
			// 
			this.BH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.BH.Format = "";
			this.BH.FormatInfo = null;
			this.BH.HeaderText = "编号";
			this.BH.MappingName = "BH";
			this.BH.Width = 40;
			// 
			// XM
			// 
			this.XM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.XM.Format = "";
			this.XM.FormatInfo = null;
			this.XM.HeaderText = "姓名";
			this.XM.MappingName = "XM";
			this.XM.Width = 80;
			// 
			// QX
			// 
			this.QX.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.QX.Format = "";
			this.QX.FormatInfo = null;
			this.QX.HeaderText = "权限";
			this.QX.MappingName = "QX";
			this.QX.NullText = "";
			this.QX.Width = 240;
			// 
			// buttonAdd
			// 
			this.buttonAdd.BackColor = System.Drawing.SystemColors.Control;
			this.buttonAdd.Location = new System.Drawing.Point(40, 232);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(64, 24);
			this.buttonAdd.TabIndex = 2;
			this.buttonAdd.Text = "添加(&A)";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonModify
			// 
			this.buttonModify.BackColor = System.Drawing.SystemColors.Control;
			this.buttonModify.Location = new System.Drawing.Point(120, 232);
			this.buttonModify.Name = "buttonModify";
			this.buttonModify.Size = new System.Drawing.Size(64, 24);
			this.buttonModify.TabIndex = 3;
			this.buttonModify.Text = "修改(&M)";
			this.buttonModify.Click += new System.EventHandler(this.buttonModify_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.BackColor = System.Drawing.SystemColors.Control;
			this.buttonDelete.Location = new System.Drawing.Point(200, 232);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(64, 24);
			this.buttonDelete.TabIndex = 4;
			this.buttonDelete.Text = "删除(&D)";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
			this.buttonCancel.Location = new System.Drawing.Point(280, 232);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "关闭(&C)";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// linkLabelGGGLYMM
			// 
			this.linkLabelGGGLYMM.Location = new System.Drawing.Point(280, 8);
			this.linkLabelGGGLYMM.Name = "linkLabelGGGLYMM";
			this.linkLabelGGGLYMM.Size = new System.Drawing.Size(104, 16);
			this.linkLabelGGGLYMM.TabIndex = 18;
			this.linkLabelGGGLYMM.TabStop = true;
			this.linkLabelGGGLYMM.Text = "更改管理员密码";
			this.linkLabelGGGLYMM.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelGGGLYMM_LinkClicked);
			// 
			// FormMultiUserManager
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(394, 268);
			this.Controls.Add(this.linkLabelGGGLYMM);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonModify);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.dataGrid1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormMultiUserManager";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "多机用户操作员管理";
			this.Load += new System.EventHandler(this.FormMultiUserManager_Load);
			this.Closed += new System.EventHandler(this.FormMultiUserManager_Closed);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet10)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void FormMultiUserManager_Load(object sender, System.EventArgs e)
		{
			string path = null;
			// The config is looked up one directory above the startup folder, so a startup path of
			// X\bin reads X\Config\VersionSetting.xml.
			System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(System.Windows.Forms.Application.StartupPath);
			string configfile = System.IO.Path.Combine(dir.Parent.FullName,"Config\\VersionSetting.xml");
			string TXT = "";
			System.IO.StreamReader f = null;
			try
			{
				f = new System.IO.StreamReader(configfile, System.Text.Encoding.Default);
				TXT = f.ReadToEnd();
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				StaticLib.WriteLog(ex.ToString());
				this.Close();
			}
			finally
			{
				if(f != null)	f.Close();
			}
			
			// An empty or unreadable file leaves TXT empty and skips all of the configuration
			// below.
			if(TXT != "")
			{
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.LoadXml(TXT);
				System.Xml.XmlNode NodeVT = null;
				try
				{
					NodeVT = doc.SelectSingleNode("/VersionSetting/VersionType");
				}
				catch(Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message);
					StaticLib.WriteLog(ex.ToString());
					this.Close();
				}
				// VersionType 0 marks a single-machine install, which needs no operator
				// management, so the form closes with a warning.
				if(NodeVT.InnerText == "0")
				{
					System.Windows.Forms.MessageBox.Show("单机用户无需用户管理", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					this.Close();
				}
				
				if(NodeVT.InnerText == "1" || NodeVT.InnerText == "2")
				{
					System.Xml.XmlNodeList nodelist = null;
					try
					{
						nodelist = doc.SelectNodes("/VersionSetting/DBConfig/connectionString/parameters/parameter");
					}
					catch(Exception ex)
					{
						System.Windows.Forms.MessageBox.Show(ex.Message);
						StaticLib.WriteLog(ex.ToString());
						this.Close();
					}
					System.Xml.XmlNode NodeCurrent = null;
					try
					{
						NodeCurrent = doc.SelectSingleNode("/VersionSetting/DBConfig/CurrentType");
					}
					catch(Exception ex)
					{
						System.Windows.Forms.MessageBox.Show(ex.Message);
						StaticLib.WriteLog(ex.ToString());
						this.Close();
					}
					System.Xml.XmlNodeList di_node=doc.SelectNodes("/VersionSetting/DBConfig/connectionString");

					// CurrentType picks the provider: 0 for a Jet database file named by the Path
					// node, 1 for SQLOLEDB and 2 for MSDAORA.
					switch(NodeCurrent.InnerText)
					{
						case "0":
							System.Xml.XmlNode DataPath = doc.SelectSingleNode("/VersionSetting/DBConfig/connectionString/Path");
							path = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataPath.InnerText + ";Jet OLEDB:Database Password=<DB_PASSWORD>";																											   
							break;
						case "1":
							//SQL Server							
							System.Xml.XmlNodeList d_inf=di_node.Item(1).SelectNodes("parameters/parameter");
							string disqlpwd=null,disrv=null,didb=null,duid=null;
							for(int i=0;i<d_inf.Count;i++)
							{
								if(d_inf.Item(i).Attributes.Item(0).InnerText.ToString()=="Data Source")
									disrv=d_inf.Item(i).Attributes.Item(1).InnerText.ToString();
								if(d_inf.Item(i).Attributes.Item(0).InnerText.ToString()=="database")
									didb=d_inf.Item(i).Attributes.Item(1).InnerText.ToString();
								if(d_inf.Item(i).Attributes.Item(0).InnerText.ToString()=="uid")
									duid=d_inf.Item(i).Attributes.Item(1).InnerText.ToString();
								if(d_inf.Item(i).Attributes.Item(0).InnerText.ToString()=="pwd")
									disqlpwd=d_inf.Item(i).Attributes.Item(1).InnerText.ToString();
							}

							// Only an empty uid value selects integrated security; a uid parameter
							// that is absent leaves duid null and takes the standard-security
							// branch.
							if(duid == "")
							{
								//信任连接
								path = "Provider=SQLOLEDB;Data Source=" + disrv + ";Initial Catalog=" + didb + ";Integrated Security=SSPI;";
							}
							else
							{
								//标准安全
								if(disqlpwd == null)
								{
									// Only an absent pwd parameter, not an empty one, makes the
									// user type the password into FormInputbox.
									FormInputbox FI= new FormInputbox();
									FI.ShowDialog();
									disqlpwd = FI.textBoxMM.Text;
								}
								path = "Provider=SQLOLEDB;Data Source=" + disrv + ";database=" + didb + ";uid=" + duid + ";pwd=" + disqlpwd;
							}
							break;							
						case "2":
							//ORACLE							
							System.Xml.XmlNodeList d_inf_2=di_node.Item(2).SelectNodes("parameters/parameter");
							// The third connectionString element (index 2) is read the same way
							// with the names Data Source, User ID and Password, and an absent
							// Password parameter again prompts through FormInputbox.
							string disqlpwd_2=null,disrv_2=null,duid_2=null;
							for(int i=0;i<d_inf_2.Count;i++)
							{
								if(d_inf_2.Item(i).Attributes.Item(0).InnerText.ToString()=="Data Source")
									disrv_2=d_inf_2.Item(i).Attributes.Item(1).InnerText.ToString();
								if(d_inf_2.Item(i).Attributes.Item(0).InnerText.ToString()=="User ID")
									duid_2=d_inf_2.Item(i).Attributes.Item(1).InnerText.ToString();
								if(d_inf_2.Item(i).Attributes.Item(0).InnerText.ToString()=="Password")
									disqlpwd_2=d_inf_2.Item(i).Attributes.Item(1).InnerText.ToString();
							}

							if(disqlpwd_2 == null)
							{
								FormInputbox FI= new FormInputbox();
								FI.ShowDialog();
								disqlpwd_2 = FI.textBoxMM.Text;
							}
							path = "Provider=MSDAORA; Data Source=" + disrv_2 + ";User ID=" + duid_2 + ";Password=" + disqlpwd_2;
							break;
					}
					
					dbConnection = new System.Data.OleDb.OleDbConnection(path);
					try
					{
						// An open failure is logged and shown but not rethrown, so Load carries on
						// to the steps below.
						dbConnection.Open();
					}
					catch (Exception ex)
					{
						StaticLib.WriteLog(ex.ToString());
						System.Windows.Forms.MessageBox.Show(ex.Message);
					}

					if(NodeVT.InnerText == "1") this.Close();
					
					// A false result means a query failed and its message was already shown and
					// logged, so the form is closed.
					if(FillDataset(dbConnection) == false) this.Close();
				}
			}
		}

		/// <summary>
		/// Builds the userManager1 rows from the database and returns false at the first failed
		/// query. Fill appends rows, so the buttons clear dataSet10 before calling this to avoid
		/// duplicated bhxm and grid rows.
		/// </summary>
		private bool FillDataset(System.Data.OleDb.OleDbConnection dbconn)
		{
			System.Data.OleDb.OleDbDataAdapter dataAdapter1;
			/// <summary>
			///读取数据库的编号，姓名
			/// </summary>
			try
			{
				// The operator whose BH is 'manager' is left out of the list.
				dataAdapter1 = new System.Data.OleDb.OleDbDataAdapter("select bh,xm from CZY where BH<>'manager'" ,dbconn);
				dataAdapter1.Fill(dataSet10,"bhxm");  
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				StaticLib.WriteLog(ex.ToString());
				return false;
			}

			System.Data.DataTable dataTable1 = dataSet10.Tables["bhxm"];
			System.Data.DataRow myRow = null;
			string bh = null;
			string xm = null;
			string js = null;
			for ( int x = 0; x < dataTable1.Rows.Count; x++)
			{
				bh = dataSet10.Tables["bhxm"].Rows[x][0].ToString();
				xm = dataSet10.Tables["bhxm"].Rows[x][1].ToString();
				js = null;
				/// <summary>
				///读取数据库的角色
				/// </summary>
				System.Data.OleDb.OleDbDataAdapter dataAdapter2;
				try
				{
					// One role query runs per operator, with the number bound to the positional ?
					// placeholder that OLE DB uses.
					dataAdapter2 = new System.Data.OleDb.OleDbDataAdapter("select JS from CZY_JS where BH=?" ,dbconn);
					dataAdapter2.SelectCommand.Parameters.AddWithValue("BH", bh);
					dataAdapter2.Fill(dataSet10,"qx");  
				}
				catch(Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message);
					StaticLib.WriteLog(ex.ToString());
					return false;
				}
				System.Data.DataTable dataTable2 = dataSet10.Tables["qx"];				
				// Codes 1 to 4 map to fixed labels joined by 、 in row order, and any other code is
				// skipped; for role rows 1 and 3, js becomes 扫描录入、收取回执. With no matching code js
				// stays null, and the QX column shows it blank because its NullText is empty.
				for( int y = 0; y < dataTable2.Rows.Count; y++)
				{
					if(dataTable2.Rows[y][0].ToString() == "1")
						if(js == null) js = "扫描录入"; else js = js + "、" + "扫描录入";
					else if(dataTable2.Rows[y][0].ToString() == "2")
						if(js == null) js = "发送"; else js = js + "、" +  "发送";
					else if(dataTable2.Rows[y][0].ToString() == "3")
						if(js == null) js = "收取回执"; else js = js + "、" + "收取回执";
					else if(dataTable2.Rows[y][0].ToString() == "4")
						if(js == null) js = "帐户管理"; else js = js + "、" + "帐户管理";					
				}

				myRow = dataSet10.Tables["userManager1"].NewRow();
				myRow["BH"] = bh;
				myRow["XM"] = xm;
				myRow["QX"] = js;
				dataSet10.Tables["userManager1"].Rows.Add(myRow);
				// qx is emptied after each operator because Fill appends; without this, the next
				// operator would inherit these role rows.
				dataSet10.Tables["qx"].Clear();
			} 
			return true;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			// An empty number opens FormDetail for a new operator, and the grid is rebuilt after
			// the dialog closes whatever its result.
			System.Windows.Forms.Form FD = new FormDetail("", dbConnection);
			FD.ShowDialog();	
			dataSet10.Clear();
			FillDataset(dbConnection);
		}

		private void buttonModify_Click(object sender, System.EventArgs e)
		{
			string strBH = null;
			try
			{
				// Column 0 is the BH column, so the current row's number identifies the operator;
				// if reading the cell throws, strBH stays null and no dialog opens.
				strBH = this.dataGrid1[this.dataGrid1.CurrentCell.RowNumber,0].ToString();
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show("请选择要修改的记录！");				
			}
			if(strBH != null)
			{
				System.Windows.Forms.Form FD = new FormDetail(strBH, dbConnection);
				FD.ShowDialog();	
				dataSet10.Clear();
				FillDataset(dbConnection);
			}
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			string strBH = null;
			try
			{
				// Unlike modify, a failed read here returns at once.
				strBH = this.dataGrid1[this.dataGrid1.CurrentCell.RowNumber,0].ToString();
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show("请选择要删除的记录！");
				return;
			}
			if(System.Windows.Forms.MessageBox.Show("确实要删除该用户吗？","提示",System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
			{											
				
				/// <summary>
				///定义事务
				/// </summary>
				System.Data.OleDb.OleDbCommand dbCommandCZY = dbConnection.CreateCommand();
				// Both deletes run in one ReadCommitted transaction, so an exception in either
				// rolls back both and leaves the operator and its roles in place.
				System.Data.OleDb.OleDbTransaction dbTransaction = dbConnection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
				dbCommandCZY.Connection = dbConnection;
				dbCommandCZY.Transaction = dbTransaction;
				// The single BH parameter is bound once and reused by both command texts, each of
				// which has one ? placeholder.
				dbCommandCZY.Parameters.AddWithValue("BH", strBH);
				
				try
				{
					dbCommandCZY.CommandText = "delete from CZY_JS where BH=?";
					dbCommandCZY.ExecuteNonQuery();

					dbCommandCZY.CommandText = "delete from CZY where BH=?";
					dbCommandCZY.ExecuteNonQuery();

					dbTransaction.Commit();
				}
				catch(Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message);
					dbTransaction.Rollback();
				}
				
				// The grid is rebuilt whether the delete committed or rolled back.
				dataSet10.Clear();
				FillDataset(dbConnection);
			}			
		}

		private void linkLabelGGGLYMM_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			FormGGDLMM FGG= new FormGGDLMM() ;
			// The password form is shown modally with this form as owner, and the grid is not
			// refreshed afterwards.
			FGG.ShowDialog(this);
		}

		private void FormMultiUserManager_Closed(object sender, System.EventArgs e)
		{
			// dbConnection is null when Load built no connection, so the check avoids calling
			// Close on null.
			if(dbConnection != null) dbConnection.Close();
		}
	}
}

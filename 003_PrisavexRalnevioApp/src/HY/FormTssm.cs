/*
 * Runs a dialog that scans one invoice at a time, with scanner parameters the user can adjust, and
 * fills userControlSglr1 with the recognized fields and the saved image. Load picks the current
 * ScanSettingItem from the local settings. For WenTongOCR or HuaYangOCR items that are not step
 * items, it also backs up simple.cfg and loads wtscan. Scan_Fp writes wtscan and starts the
 * scanner. FormTest_AfterScanOnePage then hands the result to Fill_TeSao, which converts the image
 * to JPEG and shows it. Closing restores simple.cfg from the backup unless SaveScannerSet has
 * deleted the backup, so parameter changes only persist when the user saves them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using System.IO;
using Prisavex.Ralnevio.App;
using Prisavex.Ralnevio.Data;
using Prisavex.Ralnevio.ScannerBase;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.App.HY
{
	public class FormTssm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Assigned in Load from the manager; every later handler reads ScannerSetting[0] and
		/// Item[0] from it.
		/// </summary>
		private LocalSetting lSetting;
		/// <summary>
		/// The JPEG bitmap shown in pictureBox1 and handed to the full-screen viewer, replaced on
		/// each scan.
		/// </summary>
		private Bitmap fpImage;
		/// <summary>
		/// The last scan result; Show_TeSaoTuPiao rewrites its FileName to the converted JPEG path.
		/// </summary>
		public Prisavex.Ralnevio.ScannerBase.FpInfo myFaPiao;
		/// <summary>
		/// Set after each page: false when the scanner's current item setting is an ADF setting,
		/// true otherwise.
		/// </summary>
		public bool isFlat=false;
		public ScanSettingItemSetting mysetting = new ScanSettingItemSetting();
		public UserControlSglr userControlSglr1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBoxFptp;
		public System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.PictureBox pictureBox1;
		public System.Windows.Forms.LinkLabel linkLabelFullPicture;
		public System.Windows.Forms.Button buttonTsYes;
		public System.Windows.Forms.Button buttonTsClear;
		public System.Windows.Forms.Button buttonTsCancel;
		public System.Windows.Forms.Button buttontsSm;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Drag state: isDown is true between MouseDown and MouseUp, and offSetX/offSetY hold the
		/// grab point inside the picture.
		/// </summary>
		bool isDown=false;
		int offSetX=0;
		int offSetY=0;
		/// <summary>
		/// Scroll positions as (x, y) pairs, read by SetImageRect using nagIndex as the row.
		/// </summary>
		int[,] ImageRect=new int[,]{{0,0},{583,330},{583,1200},{323,45},{1833,30},{1710,960},{2058,950},{1980,150},{1666,290},{1666,285},{1627,390},{1627,385}};				
		/// <summary>
		/// Row last chosen for a field; an unknown field name leaves it unchanged, so the view
		/// stays where it was.
		/// </summary>
		int nagIndex=1;

		public System.Windows.Forms.Button buttonSaveModify;

		/// <summary>
		/// The setting item used for the next scan. Load, the combo box, and the custom dialog set
		/// it, and SaveScannerSet writes it to Item[0].
		/// </summary>
		ScanSettingItem currentItem;

		/// <summary>
		/// Scanner settings for WenTongOCR/HuaYangOCR non-step items, null otherwise; Scan_Fp and
		/// SaveScannerSet build defaults when it is null.
		/// </summary>
		Prisavex.Ralnevio.ScannerBase.WTScanSetting wtscan=null;
		private System.Windows.Forms.ComboBox comboBoxParamType;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Button buttonReSet;			

		Scanner myScanner=new Scanner();
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormTssm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			// Overrides the designer's fixed date with the server date.
			this.userControlSglr1.KPRQ=manager.ServerDate;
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
			this.userControlSglr1 = new Prisavex.Ralnevio.App.HY.UserControlSglr();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonTsYes = new System.Windows.Forms.Button();
			this.buttonTsClear = new System.Windows.Forms.Button();
			this.buttonTsCancel = new System.Windows.Forms.Button();
			this.buttontsSm = new System.Windows.Forms.Button();
			this.groupBoxFptp = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.linkLabelFullPicture = new System.Windows.Forms.LinkLabel();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonSaveModify = new System.Windows.Forms.Button();
			this.comboBoxParamType = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.buttonReSet = new System.Windows.Forms.Button();
			this.groupBoxFptp.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// userControlSglr1
			// 
			this.userControlSglr1.BackColor = System.Drawing.SystemColors.Control;
			this.userControlSglr1.FPDM = "";
			this.userControlSglr1.FPHM = "";
			this.userControlSglr1.GFSBH = "";
			this.userControlSglr1.JE = new System.Decimal(new int[] {
																		0,
																		0,
																		0,
																		0});
			this.userControlSglr1.KPRQ = new System.DateTime(2005, 8, 31, 8, 25, 49, 390);
			this.userControlSglr1.Location = new System.Drawing.Point(16, 318);
			this.userControlSglr1.MW = "";
			this.userControlSglr1.Name = "userControlSglr1";
			this.userControlSglr1.SE = new System.Decimal(new int[] {
																		0,
																		0,
																		0,
																		0});
			this.userControlSglr1.Size = new System.Drawing.Size(632, 200);
			this.userControlSglr1.TabIndex = 3;
			this.userControlSglr1.XFSBH = "";
			this.userControlSglr1.OnFieldSelectChanged += new System.EventHandler(this.userControlSglr1_OnFieldSelectChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label1.Location = new System.Drawing.Point(24, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(640, 32);
			this.label1.TabIndex = 1;
			this.label1.Text = "   手工调整扫描仅用于某些不清晰发票的扫描录入。您可以通过即时调整扫描仪的参数以得到较清晰的图片。每次只能扫描录入一张。";
			// 
			// buttonTsYes
			// 
			this.buttonTsYes.BackColor = System.Drawing.SystemColors.Control;
			this.buttonTsYes.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonTsYes.Location = new System.Drawing.Point(376, 522);
			this.buttonTsYes.Name = "buttonTsYes";
			this.buttonTsYes.Size = new System.Drawing.Size(64, 24);
			this.buttonTsYes.TabIndex = 4;
			this.buttonTsYes.Text = "确定(&O)";
			this.buttonTsYes.Click += new System.EventHandler(this.buttonTsYes_Click);
			// 
			// buttonTsClear
			// 
			this.buttonTsClear.BackColor = System.Drawing.SystemColors.Control;
			this.buttonTsClear.CausesValidation = false;
			this.buttonTsClear.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonTsClear.Location = new System.Drawing.Point(472, 522);
			this.buttonTsClear.Name = "buttonTsClear";
			this.buttonTsClear.Size = new System.Drawing.Size(64, 24);
			this.buttonTsClear.TabIndex = 5;
			this.buttonTsClear.Text = "清空(&R)";
			this.buttonTsClear.Click += new System.EventHandler(this.buttonTsClear_Click);
			// 
			// buttonTsCancel
			// 
			this.buttonTsCancel.BackColor = System.Drawing.SystemColors.Control;
			this.buttonTsCancel.CausesValidation = false;
			this.buttonTsCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonTsCancel.Location = new System.Drawing.Point(568, 522);
			this.buttonTsCancel.Name = "buttonTsCancel";
			this.buttonTsCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonTsCancel.TabIndex = 6;
			this.buttonTsCancel.Text = "取消(&C)";
			this.buttonTsCancel.Click += new System.EventHandler(this.buttonTsCancel_Click);
			// 
			// buttontsSm
			// 
			this.buttontsSm.BackColor = System.Drawing.SystemColors.Control;
			this.buttontsSm.Location = new System.Drawing.Point(568, 280);
			this.buttontsSm.Name = "buttontsSm";
			this.buttontsSm.Size = new System.Drawing.Size(80, 24);
			this.buttontsSm.TabIndex = 0;
			this.buttontsSm.Text = "扫描";
			this.buttontsSm.Click += new System.EventHandler(this.buttontsSm_Click);
			// 
			// groupBoxFptp
			// 
			this.groupBoxFptp.Controls.Add(this.panel1);
			this.groupBoxFptp.Location = new System.Drawing.Point(16, 49);
			this.groupBoxFptp.Name = "groupBoxFptp";
			this.groupBoxFptp.Size = new System.Drawing.Size(632, 223);
			this.groupBoxFptp.TabIndex = 0;
			this.groupBoxFptp.TabStop = false;
			this.groupBoxFptp.Text = "发票图片";
			// 
			// panel1
			// 
			this.panel1.AutoScroll = true;
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(3, 17);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(626, 203);
			this.panel1.TabIndex = 0;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(626, 156);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.MouseHover += new System.EventHandler(this.pictureBox1_MouseHover);
			this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
			this.pictureBox1.DoubleClick += new System.EventHandler(this.pictureBox1_DoubleClick);
			this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
			this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
			this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
			// 
			// linkLabelFullPicture
			// 
			this.linkLabelFullPicture.Location = new System.Drawing.Point(552, 27);
			this.linkLabelFullPicture.Name = "linkLabelFullPicture";
			this.linkLabelFullPicture.Size = new System.Drawing.Size(88, 24);
			this.linkLabelFullPicture.TabIndex = 7;
			this.linkLabelFullPicture.TabStop = true;
			this.linkLabelFullPicture.Text = "查看全图";
			this.linkLabelFullPicture.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.linkLabelFullPicture.Click += new System.EventHandler(this.linkLabelFullPicture_Click);
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Black;
			this.label2.Location = new System.Drawing.Point(0, 315);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(672, 1);
			this.label2.TabIndex = 12;
			this.label2.Text = "label2";
			// 
			// buttonSaveModify
			// 
			this.buttonSaveModify.BackColor = System.Drawing.SystemColors.Control;
			this.buttonSaveModify.Location = new System.Drawing.Point(464, 280);
			this.buttonSaveModify.Name = "buttonSaveModify";
			this.buttonSaveModify.Size = new System.Drawing.Size(80, 24);
			this.buttonSaveModify.TabIndex = 13;
			this.buttonSaveModify.Text = "保存调整";
			this.buttonSaveModify.Click += new System.EventHandler(this.buttonSaveModify_Click);
			// 
			// comboBoxParamType
			// 
			this.comboBoxParamType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxParamType.DropDownWidth = 200;
			this.comboBoxParamType.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.comboBoxParamType.Items.AddRange(new object[] {
																   "常规",
																   "字迹较淡",
																   "字迹较浓",
																   "自定义"});
			this.comboBoxParamType.Location = new System.Drawing.Point(104, 280);
			this.comboBoxParamType.Name = "comboBoxParamType";
			this.comboBoxParamType.Size = new System.Drawing.Size(104, 20);
			this.comboBoxParamType.TabIndex = 16;
			this.comboBoxParamType.SelectedIndexChanged += new System.EventHandler(this.comboBoxParamType_SelectedIndexChanged);
			// 
			// label12
			// 
			this.label12.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label12.Location = new System.Drawing.Point(16, 280);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(96, 24);
			this.label12.TabIndex = 15;
			this.label12.Text = "扫描仪参数模式";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// buttonReSet
			// 
			this.buttonReSet.BackColor = System.Drawing.SystemColors.Control;
			this.buttonReSet.Location = new System.Drawing.Point(223, 280);
			this.buttonReSet.Name = "buttonReSet";
			this.buttonReSet.Size = new System.Drawing.Size(80, 24);
			this.buttonReSet.TabIndex = 14;
			this.buttonReSet.Text = "自定义设置";
			this.buttonReSet.Visible = false;
			this.buttonReSet.Click += new System.EventHandler(this.buttonReSet_Click);
			// 
			// FormTssm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(666, 550);
			this.Controls.Add(this.comboBoxParamType);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.buttonReSet);
			this.Controls.Add(this.linkLabelFullPicture);
			this.Controls.Add(this.buttonSaveModify);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.groupBoxFptp);
			this.Controls.Add(this.buttontsSm);
			this.Controls.Add(this.buttonTsCancel);
			this.Controls.Add(this.buttonTsClear);
			this.Controls.Add(this.buttonTsYes);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.userControlSglr1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormTssm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "手工调整扫描";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormTssm_Closing);
			this.Load += new System.EventHandler(this.FormTssm_Load);
			this.groupBoxFptp.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region MockEnvoirment

		private void FormTssm_Load(object sender, System.EventArgs e)
		{
			
			lSetting=manager.LocalSetting;
			// lSetting must be assigned first, because setting SelectedIndex raises
			// comboBoxParamType_SelectedIndexChanged, which reads it.
			this.comboBoxParamType.SelectedIndex=(int)lSetting.ScannerSetting[0].ScannerParamType;
			
			if(lSetting.Item != null && lSetting.Item.Length > 0)
			{
				// Replaces whatever the combo handler chose with the saved item, falling back to
				// the built-in item for the saved scanner and parameter type.
				currentItem=lSetting.Item[0];
				if(currentItem==null)
					currentItem=GetCurrentItem(lSetting.ScannerSetting[0].ScannerType,this.comboBoxParamType.SelectedIndex);

				if(currentItem.OcrType==ScanOCR.WenTongOCR.ToString() || currentItem.OcrType == ScanOCR.HuaYangOCR.ToString())
				{
					if(!currentItem.IsStep)
					{
						ScanSettingItem scannPara=(ScanSettingItem)currentItem;
						if(scannPara.OcrType == ScanOCR.WenTongOCR.ToString() || scannPara.OcrType == ScanOCR.HuaYangOCR.ToString())
						{
							if(!scannPara.IsStep)
							{
								// Keeps a copy of simple.cfg before any WTScanSetting.Save, so
								// FormTssm_Closing can put it back.
								string bakFileName=System.IO.Path.Combine(Application.StartupPath,"simple.cfg.bak");
								string tem=System.IO.Path.Combine(Application.StartupPath,"simple.cfg");
								System.IO.File.Copy(tem,bakFileName,true);
							}

							Prisavex.Ralnevio.ScannerBase.WenTongScannerType wtscanner=Prisavex.Ralnevio.ScannerBase.Scanner.GetWtIDByID(currentItem.ID);
				
							wtscan= Prisavex.Ralnevio.ScannerBase.WTScanSetting.GetCurrentScan(wtscanner);
						}						
					}
				}
			}
			this.linkLabelFullPicture.Enabled=false;
			// Starts at row 1, matching nagIndex's initial value.
			SetImageRect(1);
		}

		private void FormTssm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Releases the displayed bitmap's hold on the JPEG file.
			if(this.pictureBox1.Image!=null)
				this.pictureBox1.Image.Dispose();
			if(currentItem!=null && currentItem.MainTypeID!="0")
			{
				if(Scanner.WTHYOCRInitialed)
				{
					Prisavex.Ralnevio.ScannerBase.Scanner.ScannerTernimateHY();
				}
			}
			string bakFileName=System.IO.Path.Combine(Application.StartupPath,"simple.cfg.bak");
			string tem=System.IO.Path.Combine(Application.StartupPath,"simple.cfg");
			// The backup exists only if Load made it and SaveScannerSet did not delete it; copying
			// it back undoes unsaved parameter changes.
			if(System.IO.File.Exists(bakFileName))
			{
				System.IO.File.Copy(bakFileName,tem,true);
				System.IO.File.Delete(bakFileName);
			}
            
		}

		#endregion MockEnvoirment

		private void buttonTsClear_Click(object sender, System.EventArgs e)
		{
			if(pictureBox1.Image!=null) pictureBox1.Image=null;
			
			Clear_ControlSglr();
		}
		/// <summary>
		/// ClearError also removes error marks left by ValidateRow in Fill_TeSao.
		/// </summary>
		public void Clear_ControlSglr()
		{
			userControlSglr1.FPDM = String.Empty;
			userControlSglr1.FPHM = String.Empty;
			userControlSglr1.JE = 0;
			userControlSglr1.textBoxMw1.Text="";
			userControlSglr1.textBoxMw2.Text="";
			userControlSglr1.textBoxMw3.Text="";
			userControlSglr1.textBoxMw4.Text="";
			userControlSglr1.SE = 0;
			userControlSglr1.textBoxXfsbh.Text="";
			userControlSglr1.ClearError();
		}

		private void SetImageRect(int index)
		{
			// Example: index 3 scrolls the panel so that picture point (323, 45) sits at its
			// top-left.
			panel1.AutoScrollPosition=new Point(ImageRect[index,0],ImageRect[index,1]);
		}

		private void buttonTsCancel_Click(object sender, System.EventArgs e)
		{
			if(pictureBox1.Image!=null) pictureBox1.Image.Dispose();
			this.Close();
		}

		private void buttonTsYes_Click(object sender, System.EventArgs e)
		{		


			// Uses the same flags as ValidateRow in Fill_TeSao; if validation fails, DialogResult
			// stays unset and the dialog remains open.
			if(userControlSglr1.CanSave(true,false,false))
				this.DialogResult=DialogResult.OK;

		}

		private void buttontsSm_Click(object sender, System.EventArgs e)
		{
			Scan_Fp();
		}

		private void linkLabelFullPicture_Click(object sender, System.EventArgs e)
		{
			// The file check uses myFaPiao.FileName, which after a scan points to the JPEG in the
			// picture directory.
			FormImageFullScreen full=new FormImageFullScreen(fpImage);
			
			if(myFaPiao!=null)
				full.theFileImageName = myFaPiao.FileName;
			else
			{
				MessageBox.Show( this,"图片不存在","提示");
				return;
			}

			if(System.IO.File.Exists(full.theFileImageName))
			{
				full.ShowDialog(this);
			}
			else
				MessageBox.Show( this,"图片不存在","提示");
		}

		public  void Scan_Fp()
		{ 
			// Single-thread mode is used when AutoStop is set or no ADF setting exists for the
			// first item.
			if(lSetting.AutoStop || lSetting.Item==null || lSetting.Item[0].ADFSetting==null)
				Prisavex.Ralnevio.ScannerBase.Scanner.UseSingleThread=true;
			else
				Prisavex.Ralnevio.ScannerBase.Scanner.UseSingleThread=false;
			ScanSettingItem item;
			item=this.currentItem;	
			string scannertype=lSetting.ScannerSetting[0].ScannerType;
			// When ScanHZ is false and the scanner type is TaxStar, scanning goes through
			// FormTaxStar2K instead, and the method returns without touching myScanner.
			if(!Scanner.ScanHZ)
			{
				if(scannertype==Convert.ToInt32(ScanTypes.TaxStar).ToString())
				{
					FormTaxStar2K FormTaxStarScan=new FormTaxStar2K();
					FormTaxStarScan.lSetting=lSetting;
					if(FormTaxStarScan.ShowDialog(this)==DialogResult.OK)
					{
						if(FormTaxStarScan.myFaPiao!=null)
						{
							this.myFaPiao=FormTaxStarScan.myFaPiao;
							Fill_TeSao();
						}
					}
					return;
				}
			}
			// For MainTypeID "110", a leftover file at that fixed path is removed before scanning.
			if(item.MainTypeID=="110")
			{					
				string hydescSfyjFile="c:\\temp1.tif";
				if(System.IO.File.Exists(hydescSfyjFile))
					System.IO.File.Delete(hydescSfyjFile);
			
			}
			if(item.OcrType==ScanOCR.WenTongOCR.ToString() || item.OcrType == ScanOCR.HuaYangOCR.ToString())
			{
				if(!item.IsStep)
				{
					if(wtscan==null)
					{
						WenTongScannerType wtscanner=Scanner.GetWtIDByID(item.ID);
						wtscan= WTScanSetting.GetDefaultScan(wtscanner,(ScannerParamType)comboBoxParamType.SelectedIndex);
					}
					// Writes the parameters to the scanner configuration; the backup taken in Load
					// lets Closing undo this.
					Prisavex.Ralnevio.ScannerBase.WTScanSetting.Save(wtscan);								
			
				}

			}


			if(myScanner==null)
				myScanner=new Scanner();

			myScanner.SetScannerType(item);
			myScanner.GetScanner().AfterScanOnePage +=new EventHandler(FormTest_AfterScanOnePage);
			// Only one page is scanned; the result arrives through FormTest_AfterScanOnePage with
			// the FpInfo as sender.
			myScanner.GetScanner().IsScanOnePageOnly=true;
			myScanner.GetScanner().BatScanOcr(Handle);
		}
		/// <summary>
		/// Returns without filling when there is no result or its image file is missing. When
		/// AcceptFYJ is false and the page is flagged isFyj, the recognized fields are blanked, but
		/// the image is still filled in.
		/// </summary>
		public void FormTest_AfterScanOnePage(object sender, EventArgs e)
		{//一张扫描后导致的事件
			if(myScanner!=null && myScanner.GetScanner()!=null && myScanner.GetScanner().GetCurrentItemSetting is ScanSettingItemADFSetting)
				isFlat=false;
			else
				isFlat=true;

			myFaPiao= (Prisavex.Ralnevio.ScannerBase.FpInfo)sender;
			if(myFaPiao==null || myFaPiao.FileName==null || !System.IO.File.Exists(myFaPiao.FileName))
                return;
			if(lSetting!=null && !lSetting.AcceptFYJ && myFaPiao.isFyj)
			{
				myFaPiao.Fpdm="";
				myFaPiao.Fphm="";
				myFaPiao.Gfnsrsbm="";
				myFaPiao.Je="";
				myFaPiao.Kprq="";
				myFaPiao.Se="";
				myFaPiao.Xfnsrsbm="";
			}
			Fill_TeSao();
		}		
		private void Fill_TeSao()
		{
			// Stays 2000-01-01 if Kprq is shorter than six characters or does not parse.
			DateTime fpRq=new DateTime(2000,1,1);

			userControlSglr1.textBoxXfsbh.Text=myFaPiao.Xfnsrsbm;
			userControlSglr1.textBoxGfsbh.Text=myFaPiao.Gfnsrsbm;
			userControlSglr1.textBoxFpdm.Text=myFaPiao.Fpdm;
			userControlSglr1.textBoxFphm.Text=myFaPiao.Fphm;
			try
			{
				// Je and Se share one try, so a bad Je also leaves Se unset.
				userControlSglr1.textBoxJe.Value=decimal.Parse(myFaPiao.Je);
				userControlSglr1.textBoxSe.Value=decimal.Parse(myFaPiao.Se);
			}
			catch
			{}
			userControlSglr1.textBoxMw1.Text=myFaPiao.Mw1;
			userControlSglr1.textBoxMw2.Text=myFaPiao.Mw2;
			userControlSglr1.textBoxMw3.Text=myFaPiao.Mw3;
			userControlSglr1.textBoxMw4.Text=myFaPiao.Mw4;
			try
			{
				// Kprq "050831" parses with "yyMMdd" to 2005-08-31.
				if(myFaPiao.Kprq.Length>=6)
					fpRq= fpRq=DateTime.ParseExact(myFaPiao.Kprq,"yyMMdd",null);					
			}
			catch(Exception exception)
			{
				Prisavex.Ralnevio.Util.StaticLib.WrtieErrorLog(exception.ToString());
			}
			userControlSglr1.dateTimePicker1.Value=fpRq;

			Image img=new Bitmap(myFaPiao.FileName);
			// Keeps the base name and swaps the extension: "a001.tif" becomes "a001.jpg" in
			// PictureDirectory. The scan file name needs a '.', since LastIndexOf returning -1
			// would make Substring throw.
			string fpFile=Path.Combine(manager.CurrentAccount.PictureDirectory,Path.GetFileName(myFaPiao.FileName.Substring(0,myFaPiao.FileName.LastIndexOf(".")) +".jpg"));
			img.Save(fpFile,System.Drawing.Imaging.ImageFormat.Jpeg);
			// The bitmap is disposed before File.Delete, because a Bitmap loaded from a file keeps
			// that file locked.
			img.Dispose();
			// The data row stores only the file name, not the directory.
			this.userControlSglr1.DataRow["TPWJM"]=Path.GetFileName(fpFile);
				
			File.Delete(myFaPiao.FileName);
			userControlSglr1.ValidateRow(true,false,false);
			
			Show_TeSaoTuPiao(fpFile);

		}
		/// <summary>
		/// Fetches the manager singleton on every access.
		/// </summary>
		private Manager.Manager manager
		{
			get{return Manager.Manager.GetManagerInstance();}
		}

		private void Show_TeSaoTuPiao(string filename)
		{
			// If the JPEG is missing, FileName keeps the deleted scan path and the full-picture
			// link stays disabled.
			if(System.IO.File.Exists(filename))
			{				
				myFaPiao.FileName=filename;
				fpImage=new System.Drawing.Bitmap(myFaPiao.FileName);
				pictureBox1.Image=fpImage;
				this.linkLabelFullPicture.Enabled=true;
			}
			else
				this.linkLabelFullPicture.Enabled=false;
		}

		private void userControlSglr1_OnFieldSelectChanged(object sender, System.EventArgs e)
		{
			// The control passes the selected field name as the sender; anything that is not a
			// string leaves nagIndex as it was.
			string s=sender as String;
			if(s!=null)
			{
				switch(s)
				{
					case "FPDM":
						nagIndex=3;
						break;
					case "FPHM":
						nagIndex=4;
						break;
					case "GFSBH":
						nagIndex=1;
						break;
					case "XFSBH":
						nagIndex=2;
						break;
					case "JE":
						nagIndex=5;
						break;
					case "SE":
						nagIndex=6;
						break;
					case "MW1":
						nagIndex=8;
						break;
					case "MW2":
						nagIndex=9;
						break;
					case "MW3":
						nagIndex=10;
						break;
					case "MW4":
						nagIndex=11;
						break;
					case "KPRQ":
						nagIndex=7;
						break;
					default:
						break;

				}
			}
			// Scrolls even when the name is unknown, reapplying the previous row.
			SetImageRect(nagIndex);
		}

		private void pictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			isDown=true;
			offSetX=e.X;
			offSetY=e.Y;			
		}

		private void pictureBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(isDown)
			{
				// Cursor position in panel coordinates minus the grab point gives where the
				// picture's origin must be for the grab point to stay under the cursor.
				Point ptAutoScrol=panel1.PointToClient(System.Windows.Forms.Control.MousePosition);
				ptAutoScrol.Offset(-offSetX,-offSetY);
				// Example: grabbing at (100, 50) with the cursor at panel point (40, 20) gives
				// (-60, -30), so the panel scrolls to (60, 30). This happens only when both values
				// are negative and inside the scrollable range.
				if(ptAutoScrol.X<0 && ptAutoScrol.Y<0)
				{
					int w=Math.Abs(ptAutoScrol.X);
					int h=Math.Abs(ptAutoScrol.Y);
					if(w<this.pictureBox1.Size.Width-this.panel1.Size.Width)
						if(h<this.pictureBox1.Size.Height-this.panel1.Size.Height)
							panel1.AutoScrollPosition=new Point(-ptAutoScrol.X,-ptAutoScrol.Y);
				}
			}
		}

		private void pictureBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			isDown=false;
		}

		private void pictureBox1_MouseHover(object sender, System.EventArgs e)
		{
			this.Cursor=Cursors.Hand;
		}

		private void pictureBox1_MouseLeave(object sender, System.EventArgs e)
		{
			this.Cursor=Cursors.Default;
		}

		private void pictureBox1_DoubleClick(object sender, System.EventArgs e)
		{
		}

		private void buttonSaveModify_Click(object sender, System.EventArgs e)
		{
			// Choosing No leaves the backup in place, so Closing still restores simple.cfg.
			if(MessageBox.Show(this,"保存调整的值后将对随后发票的扫描识别产生影响！要保存吗？","提示",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.No)
			{
				return;
			}
			try
			{
				SaveScannerSet();
			}
			catch(Exception exp)
			{
				Prisavex.Ralnevio.Util.StaticLib.ErrMsg(exp.Message);
				Prisavex.Ralnevio.Util.StaticLib.WrtieErrorLog(exp.ToString());
			}

		}
		

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{

			// Enter acts as Tab between the entry fields; on the listed buttons and the link it
			// keeps its normal behavior.
			if(((IntPtr)msg.WParam).ToInt32()==(int)Keys.Enter)
			{
				if((IntPtr)msg.HWnd!=buttontsSm.Handle && (IntPtr)msg.HWnd!=buttonTsCancel.Handle && (IntPtr)msg.HWnd!=buttonTsClear.Handle && (IntPtr)msg.HWnd!=buttonSaveModify.Handle &&
					(IntPtr)msg.HWnd!=linkLabelFullPicture.Handle && (IntPtr)msg.HWnd!=buttonTsYes.Handle)
				{
					System.Windows.Forms.SendKeys.Send("{Tab}"); return true;
				}
				else return base.ProcessCmdKey(ref msg, keyData);
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// If the chosen mode matches the saved one, the saved item and current scanner settings
		/// are used; otherwise the built-in item and default settings for that mode are used. The
		/// custom setting button shows only for 自定义.
		/// </summary>
		private void comboBoxParamType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ScannerParamType paramtype=(ScannerParamType)comboBoxParamType.SelectedIndex;

			if(paramtype.Equals(lSetting.ScannerSetting[0].ScannerParamType))
			{
				//用配置文件
				currentItem=(lSetting.Item!=null && lSetting.Item.Length>0) ? lSetting.Item[0] : null;		
				if(currentItem==null)
					currentItem=GetCurrentItem(lSetting.ScannerSetting[0].ScannerType,this.comboBoxParamType.SelectedIndex);
				if(currentItem.OcrType==ScanOCR.WenTongOCR.ToString() || currentItem.OcrType == ScanOCR.HuaYangOCR.ToString())
				{
					if(!currentItem.IsStep)
					{
						WenTongScannerType wtscanner=Scanner.GetWtIDByID(currentItem.ID);
				
						wtscan=WTScanSetting.GetCurrentScan(wtscanner);
					}
					else
						wtscan=null;
				}
				else
					wtscan=null;
			}
			else
			{
				//用自带的
				currentItem=GetCurrentItem(lSetting.ScannerSetting[0].ScannerType,this.comboBoxParamType.SelectedIndex);
				if(currentItem.OcrType==ScanOCR.WenTongOCR.ToString() || currentItem.OcrType == ScanOCR.HuaYangOCR.ToString())
				{
					if(!currentItem.IsStep)
					{
						WenTongScannerType wtscanner=Scanner.GetWtIDByID(currentItem.ID);
				
						wtscan=WTScanSetting.GetDefaultScan(wtscanner,paramtype);
					}
					else
						wtscan=null;
				}
				else
					wtscan=null;
			}
			if(paramtype.Equals(ScannerParamType.自定义))
				this.buttonReSet.Visible=true;
			else
				this.buttonReSet.Visible=false;
		}

		private void buttonReSet_Click(object sender, System.EventArgs e)
		{
			// The dialog edits a clone, so currentItem and wtscan change only when the user
			// confirms with OK.
			FormZDYSZ frm=new FormZDYSZ((ScanSettingItem)this.currentItem.Clone());
			if(frm.ShowDialog()==DialogResult.OK)
			{
				currentItem=frm.GetItem();
				wtscan=frm.GetWtscan();
			}
		}
		private ScanSettingItem GetCurrentItem(string scannertype,int paramtype)
		{
			// Loads the ScanSetting instance named by the parameter type's enum name. The item is
			// then looked up by scanner type and cloned, so later edits do not touch the shared
			// item.
			Prisavex.Ralnevio.ScannerBase.ScanSetting setting=Prisavex.Ralnevio.ScannerBase.ScanSetting.GetInstance(((ScannerParamType)paramtype).ToString());
			ScanSettingItem res;
			Prisavex.Ralnevio.ScannerBase.ScanSettingItem item=Prisavex.Ralnevio.ScannerBase.ScanSetting.GetSettingItemByID(scannertype);
			res=(ScanSettingItem)item.Clone();

			return res;
		}

		//保存扫描仪参数设定
		private void SaveScannerSet()
		{
			// For non-step items, this writes wtscan and deletes the simple.cfg backup, so Closing
			// no longer reverts it. It then stores the mode and item into lSetting and serializes
			// it to LocalSetting.xml in the config directory.
			string fileName=Manager.Manager.GetManagerInstance().ConfigDirectory;
			fileName=Path.Combine(fileName,"LocalSetting.xml");

			string paramtype=lSetting.ScannerSetting[0].ScannerType;
			ScannerParamType curParamType=(ScannerParamType)comboBoxParamType.SelectedIndex;
			if(!currentItem.IsStep)
			{
				if(wtscan==null)
				{
					WenTongScannerType wtscanner=Scanner.GetWtIDByID(currentItem.ID);
					wtscan=WTScanSetting.GetDefaultScan(wtscanner,curParamType);
				}
				Prisavex.Ralnevio.ScannerBase.WTScanSetting.Save(wtscan);				

				string bakFileName=Path.Combine(Application.StartupPath,"simple.cfg.bak");
				
				if(File.Exists(bakFileName))
					File.Delete(bakFileName);
			}
			lSetting.ScannerSetting[0].ScannerParamType=curParamType;
			lSetting.Item[0]=currentItem;
			lSetting.Serial(fileName);
		}
	}
}

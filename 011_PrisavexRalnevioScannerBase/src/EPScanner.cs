/*
 * Drives an Epson scanner through the native EpsonScan export and runs recognition on each saved
 * image. BatScanOcr picks between a single flatbed pass (Scan) and a feeder loop (ScanBat). Each
 * saved file goes through GetOrSetFileName, which picks one recognition routine and raises
 * AfterScanOnePage with the resulting FpInfo. Scanner.CurrentSettingItem and the ScanHY/ScanHZ
 * flags are shared state read on every pass. Several methods change the process-wide current
 * directory.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.ScannerBase
{
	public class EPScanner : Scanner, IScanner
	{
		/// <summary>
		/// SaveFilePath is marshalled as an ANSI string (Mono has no ANSI BSTR), so the path must fit the system code page.
		/// </summary>
		[DllImport("EPTwain.dll", EntryPoint="EpsonScan")]
		public static extern int EpsonScan(int ImageType, int Res, int Brightness, int Contrast, int Left, int Top, int Right, int Bottom, [MarshalAs(UnmanagedType.LPStr)] string SaveFilePath, int Rotate, bool RedFilter, int Bit, int FeederEnable);

		/// <summary>
		/// Backing delegate for AfterScanOnePage; GetOrSetFileName passes the FpInfo as the sender
		/// and null as the event arguments.
		/// </summary>
		private EventHandler AfterScanHandle;

		private ScanSettingItemSetting currentItemSetting;

		private ScanSettingItemSetting specialItemSetting;

		private bool isScanOnePageOnly = false;

		/// <summary>
		/// Static, so it is shared by all instances; the shown code only clears it.
		/// </summary>
		private static bool canPdf = true;

		public ScanSettingItemSetting GetCurrentItemSetting
		{
			get
			{
				return this.currentItemSetting;
			}
		}

		public ScanSettingItemSetting SpecialItemSetting
		{
			get
			{
				return this.specialItemSetting;
			}
			set
			{
				this.specialItemSetting = value;
			}
		}

		public bool IsScanOnePageOnly
		{
			get
			{
				return this.isScanOnePageOnly;
			}
			set
			{
				this.isScanOnePageOnly = value;
			}
		}

		public event EventHandler AfterScanOnePage
		{
			add
			{
				this.AfterScanHandle += value;
			}
			remove
			{
				this.AfterScanHandle -= value;
			}
		}

		public EPScanner()
		{
			try
			{
				string str = Path.Combine(Application.StartupPath, "EPTwain.dll");
				// If the version read fails, for example because the file is missing, the empty
				// catch leaves canPdf unchanged.
				if (FileVersionInfo.GetVersionInfo(str).FileVersion != "1, 0, 0, 2")
				{
					canPdf = false;
				}
			}
			catch
			{
			}
		}

		private void ScanOcr(IntPtr handle)
		{
			string start = this.Scan(handle);
			StaticLib.WriteLog(string.Concat("开始识别 ", start));
			this.GetOrSetFileName(start);
		}

		private void ScanOcrBat(IntPtr handle)
		{
			try
			{
				// The loop ends only when ScanBat or recognition throws, such as on code -4, and
				// the empty catch then ends the batch without reporting.
				for (;;)
				{
					string str = this.ScanBat(handle);
					this.GetOrSetFileName(str);
				}
			}
			catch
			{
			}
		}

		public void BatScanOcr(IntPtr handle)
		{
			// A non-null feeder setting selects the repeated feeder scan; otherwise one flatbed
			// page is scanned.
			if (Scanner.CurrentSettingItem.ADFSetting != null)
			{
				this.ScanOcrBat(handle);
				return;
			}
			this.ScanOcr(handle);
		}

		/// <summary>
		/// Code 1 maps to success and -1 through -7 map to fixed texts; any other value gets a
		/// generic text with the number appended.
		/// </summary>
		public static string GetScanErrorMessage(int errorid)
		{
			string str = "";
			switch (errorid)
			{
				case 1:
				{
					str = "成功";
					break;
				}
				case -1:
				{
					str = " 扫描仪安装不正确";
					break;
				}
				case -2:
				{
					str = " 扫描仪初始化失败 ";
					break;
				}
				case -3:
				{
					str = " 设置扫描仪参数失败 ";
					break;
				}
				case -4:
				{
					str = " 扫描结束";
					break;
				}
				case -5:
				{
					str = " 获取图像失败 ";
					break;
				}
				case -6:
				{
					str = " 保存图像失败 ";
					break;
				}
				case -7:
				{
					str = " 关闭扫描仪失败 ";
					break;
				}
				default:
				{
					return string.Concat("未知错误，错误代码：", errorid.ToString());
				}
			}
			return str;
		}

		/// <summary>
		/// Forwards every argument unchanged; string marshalling follows the EpsonScan declaration.
		/// </summary>
		private static int MyEpsonScanBat(int ImageType, int Res, int Brightness, int Contrast, int Left, int Top, int Right, int Bottom, [MarshalAs(UnmanagedType.AnsiBStr)] string SaveFilePath, int Rotate, bool RedFilter, int Bit, int FeederEnable)
		{
			int num = EPScanner.EpsonScan(ImageType, Res, Brightness, Contrast, Left, Top, Right, Bottom, SaveFilePath, Rotate, RedFilter, Bit, FeederEnable);
			return num;
		}

		public void SetScannerType(int maintypeid, int subtypeid)
		{
		}

		private string Scan(IntPtr handle)
		{
			// Changes the current directory for the whole process, not just this call.
			Environment.CurrentDirectory = Application.StartupPath;
			string str = Scanner.GetFileNameBeforeScan();
			ScanSettingItem currentSettingItem = Scanner.CurrentSettingItem;
			ScanSettingItemSetting flatSetting = currentSettingItem.FlatSetting;
			int num = 0;
			int num1 = StaticLib.ToInt(flatSetting.Right);
			int num2 = StaticLib.ToInt(flatSetting.Bottom);
			int num3 = StaticLib.ToInt(flatSetting.Contrast);
			// Brightness is scaled by 7.8 and floored, e.g. 10 gives 78 and -3 gives -24 (floor of
			// -23.4).
			int num4 = StaticLib.ToInt(Math.Floor((double)(StaticLib.ToInt(flatSetting.Brightness) * 7.8)).ToString());
			// Rotate steps become degrees as 360 - n*90, so 0 gives 360 and 1 gives 270; int.Parse
			// throws on a non-numeric value. The bit argument is 1 when ScanHY is set, else 2; the
			// last argument 0 leaves the feeder off.
			int num5 = EPScanner.MyEpsonScanBat(StaticLib.ToInt(flatSetting.ImageType), StaticLib.ToInt(flatSetting.Resolution), num4, num3, StaticLib.ToInt(flatSetting.X), StaticLib.ToInt(flatSetting.Y), num1, num2, str, (360 - int.Parse(flatSetting.Rotate) * 90), true, Scanner.ScanHY ? 1 : 2, num);
			if (num5 < 0)
			{
				StaticLib.WriteLog(string.Concat("错误代码", num5.ToString()));
				throw new ScannerException(EPScanner.GetScanErrorMessage(num5));
			}
			return str;
		}

		private string ScanBat(IntPtr handle)
		{
			Environment.CurrentDirectory = Application.StartupPath;
			string str = Scanner.GetFileNameBeforeScan();
			ScanSettingItem currentSettingItem = Scanner.CurrentSettingItem;
			ScanSettingItemSetting aDFSetting = currentSettingItem.ADFSetting;
			// Passing 1 as the feeder argument makes the native call scan from the ADF.
			int num = 1;
			int num1 = StaticLib.ToInt(Math.Floor((double)(StaticLib.ToInt(aDFSetting.Brightness) * 7.8)).ToString());
			int num2 = EPScanner.MyEpsonScanBat(StaticLib.ToInt(aDFSetting.ImageType), StaticLib.ToInt(aDFSetting.Resolution), num1, StaticLib.ToInt(aDFSetting.Contrast), StaticLib.ToInt(aDFSetting.X), StaticLib.ToInt(aDFSetting.Y), StaticLib.ToInt(aDFSetting.Right), StaticLib.ToInt(aDFSetting.Bottom), str, (360 - int.Parse(aDFSetting.Rotate) * 90), true, Scanner.ScanHY ? 1 : 2, num);
			// Unlike Scan, code -7 is tolerated and the file name is still returned; every other
			// negative code throws, and -4 is what ends the batch loop.
			if (num2 < 0 && num2 != -7)
			{
				throw new ScannerException(EPScanner.GetScanErrorMessage(num2));
			}
			return str;
		}

		private string GetOrSetFileName(string filename)
		{
			string empty = "";
			// ScanHY takes precedence over ScanHZ; if neither is set the shared HWOcr path is
			// used.
			FpInfo fpInfo = (Scanner.ScanHY ? this.EPSONHYOcr(filename) : (Scanner.ScanHZ ? this.EPSONOcr(filename) : Scanner.HWOcr(filename)));
			if (this.AfterScanHandle != null)
			{
				this.AfterScanHandle(fpInfo, null);
			}
			// Always returns an empty string.
			return empty;
		}

		public FpInfo EPSONHYOcr(string fileName)
		{
			Environment.CurrentDirectory = Application.StartupPath;
			FpInfo fpInfo = new FpInfo()
			{
				FileName = fileName
			};
			ScanRecord.HWHYFP _HWHYFP = new ScanRecord.HWHYFP()
			{
				FILENAME = fileName
			};
			int num = 0;
			// num is always 0 here, so this block always runs.
			if (num == 0)
			{
				IntPtr intPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ScanRecord.HWHYFP)));
				Marshal.StructureToPtr(_HWHYFP, intPtr, true);
				num = ScanRecord.HWHYScan(intPtr);
				if (num != 0)
				{
					Marshal.FreeHGlobal(intPtr);
					StaticLib.WriteLog(string.Concat("返回代码：", num.ToString()));
					// The buffer is freed before throwing, so no unmanaged memory is left behind
					// on failure.
					throw new Exception(Scanner.GetOcrErrorMessage(num));
				}
				fpInfo.HYFP = Marshal.PtrToStructure(intPtr, typeof(ScanRecord.HWHYFP)) as ScanRecord.HWHYFP;
				Marshal.FreeHGlobal(intPtr);
			}
			return fpInfo;
		}

		public FpInfo EPSONOcr(string fileName)
		{
			Environment.CurrentDirectory = Application.StartupPath;
			FpInfo fpInfo = new FpInfo();
			fpInfo.FileName = fileName;
			// A missing file yields an FpInfo with only FileName filled in and no error message.
			if (!File.Exists(fileName))
			{
				return fpInfo;
			}
			ScanRecord.EPSONTagInvoiceData fpImage = new ScanRecord.EPSONTagInvoiceData();
			// Only the invoice-data buffer is filled from a managed struct; the other two are
			// passed to the native call to be written.
			IntPtr intPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ScanRecord.EPSONInvoiceExtData)));
			IntPtr intPtr1 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ScanRecord.EPSONTagBarCode)));
			fpImage.FpImage = fileName;
			IntPtr intPtr2 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ScanRecord.EPSONTagInvoiceData)));
			Marshal.StructureToPtr(fpImage, intPtr2, true);
			int num = ScanRecord.EPSONHZTaxReco(intPtr2, intPtr, intPtr1);
			// All three buffers are read back whatever the return code, and they are freed only
			// afterwards.
			fpImage = (ScanRecord.EPSONTagInvoiceData)Marshal.PtrToStructure(intPtr2, typeof(ScanRecord.EPSONTagInvoiceData));
			ScanRecord.EPSONInvoiceExtData ePSONInvoiceExtDatum = (ScanRecord.EPSONInvoiceExtData)Marshal.PtrToStructure(intPtr, typeof(ScanRecord.EPSONInvoiceExtData));
			ScanRecord.EPSONTagBarCode ePSONTagBarCode = (ScanRecord.EPSONTagBarCode)Marshal.PtrToStructure(intPtr1, typeof(ScanRecord.EPSONTagBarCode));
			fpInfo.SetFpByEpson(fpImage, ePSONInvoiceExtDatum, ePSONTagBarCode);
			Marshal.FreeHGlobal(intPtr2);
			Marshal.FreeHGlobal(intPtr);
			Marshal.FreeHGlobal(intPtr1);
			// Only codes 17 and 18 set an error message and isFyj; any other nonzero code leaves
			// both unset.
			if (num == 18 || num == 17)
			{
				fpInfo.ErrorMessage = Scanner.GetOcrErrorMessage(num);
				fpInfo.isFyj = true;
			}
			return fpInfo;
		}
	}
}

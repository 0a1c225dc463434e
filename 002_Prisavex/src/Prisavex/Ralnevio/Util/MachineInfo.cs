/*
 * Scans the machine's Plug and Play devices through the ROOT.CIMV2.Win32 wrapper classes, matching
 * each device caption against fixed substrings to pick a display label. GetDevices records one key
 * label and one scanner label in the public CAType and ScannerType fields. GetScanners collects
 * every scanner label, and GetMemory formats the total physical memory.
 */
using System;
using System.Management;
using System.Collections;
using ROOT.CIMV2.Win32;
namespace Prisavex.Ralnevio.Util
{
	/// <summary>
	/// 机器信息
	/// </summary>
	public class MachineInfo
	{
		public MachineInfo()
		{
		}

		public string CAType;
		public string ScannerType;
		/// <summary>
		/// Each flag latches once set, so the first matching device wins. The loop stops as soon as
		/// both are found. A field that finds no match keeps whatever it held before.
		/// </summary>
		public void GetDevices()
		{
			//读取PnPEntity
			ROOT.CIMV2.Win32.PnPEntity.PnPEntityCollection pnp = ROOT.CIMV2.Win32.PnPEntity.GetInstances();
			bool bCA_USB = false;
			bool bScanner = false;
			foreach(ROOT.CIMV2.Win32.PnPEntity entity in pnp)
			{
				if (!bCA_USB)
					bCA_USB = HasCAUSB(entity.Caption);
				if (!bScanner)
					bScanner = HasScanner(entity.Caption,ref ScannerType);
				if (bScanner && bCA_USB)
					break;
			}
			
		}

		/// <summary>
		/// Returns null rather than an empty list when no device matches. Two devices with the same
		/// label add that label twice.
		/// </summary>
		public ArrayList GetScanners()
		{
			ArrayList al = null;
			//读取PnPEntity
			ROOT.CIMV2.Win32.PnPEntity.PnPEntityCollection pnp = ROOT.CIMV2.Win32.PnPEntity.GetInstances();
			foreach(ROOT.CIMV2.Win32.PnPEntity entity in pnp)
			{
				string s = "";
				if (HasScanner(entity.Caption,ref s))
				{
					if (al == null)
						al = new ArrayList();
					al.Add(s);
				}
			}
			return al;
		}

		/// <summary>
		/// Returns an empty string when WMI reports no instances.
		/// </summary>
		public string GetMemory()
		{
			string s = "";
			LogicalMemoryConfiguration.LogicalMemoryConfigurationCollection mem = LogicalMemoryConfiguration.GetInstances();
			foreach(LogicalMemoryConfiguration entity in mem)
			{
				// Only the first instance is read; for example, 2097152 formats as "2,097,152 KB".
				s = "" + entity.TotalPhysicalMemory.ToString("#,##0") + " KB";
				break;
			}
			return s;
		}

		/// <summary>
		/// The checks run in order and the first substring found decides CAType.
		/// </summary>
		private bool HasCAUSB(string caption) 
		{
			if (caption.IndexOf("USB eKey") != -1)
			{
				CAType = "深圳明华 (USB 棒)";
				return true;
			}
			else if (caption.IndexOf("WatchKey") != -1)
			{
				CAType = "北京渥奇 (USB 棒)";
				return true;
			}
			else if (caption.IndexOf("华大") != -1)
			{
				CAType = "华大 (USB 棒)";
				return true;
			}
			else if (caption.IndexOf("华申") != -1)
			{
				CAType = "华大 (USB 棒)";
				return true;
			}
			return false;
		}

		/// <summary>
		/// The ref parameter shadows the field of the same name, and the first matching substring
		/// in this chain sets it.
		/// </summary>
		private bool HasScanner(string caption, ref string ScannerType)
		{
			if (caption.IndexOf("TaxStar2000") != -1)
			{
				ScannerType = "税务之星2000";
				return true;
			}
			else if (caption.IndexOf("USB600 Scanner") != -1)
			{
				ScannerType = "税务之星2000";
				return true;
			}
			else if (caption.IndexOf("ArtixScan DI 1210") != -1)
			{
				ScannerType = "税务先锋";
				return true;
			}
			else if (caption.IndexOf("TaxPioneer") != -1)
			{
				ScannerType = "税务先锋";
				return true;
			}
			else if (caption.IndexOf("TaxSupermanII") != -1)
			{
				ScannerType = "税务超人II";
				return true;
			}
			else if (caption.IndexOf("TaxStarII") != -1)
			{
				ScannerType = "税务之星II";
				return true;
			}
			else if (caption.IndexOf("MiniScan C5") != -1)
			{
				ScannerType = "税务精灵";
				return true;
			}
			else if (caption.IndexOf("ArtixScan DI 2010S") != -1)
			{
				ScannerType = "ArtixScan DI 2010S";
				return true;
			}
			else if (caption.IndexOf("FB1600") != -1)
			{
				ScannerType = "虹光FB1600";
				return true;
			}
			else if (caption.IndexOf("FB1800") != -1)
			{
				ScannerType = "虹光FB1800";
				return true;
			}
			else if (caption.IndexOf("AV120") != -1)
			{
				ScannerType = "虹光AV120";
				return true;
			}
			else if (caption.IndexOf("AV210") != -1)
			{
				ScannerType = "虹光AV210";
				return true;
			}
			else if (caption.IndexOf("AV690") != -1)
			{
				ScannerType = "虹光AV690";
				return true;
			}
			else if (caption.IndexOf("AV830C") != -1)
			{
				ScannerType = "虹光AV830C";
				return true;
			}
			return false;
		}

		
	}
}

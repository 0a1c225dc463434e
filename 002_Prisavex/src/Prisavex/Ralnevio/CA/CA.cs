/*
 * Wraps a native signing and encryption library behind one stateful object: Init opens a session
 * whose handle and success flag every later operation reads, and UnInit closes it. The byte-level
 * methods each call one native entry point with a preallocated buffer, copy the reported number of
 * bytes into an exactly sized array and store the status in caRet. The file methods read a whole
 * file, pass it through those byte methods and write the result, and FileEnvelopeSign and
 * FileExposeVerifySign share one file layout of signature followed by payload. The string encrypt
 * and decrypt methods open a temporary session when none is active and close it again afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;

namespace Prisavex.Ralnevio.CA
{
	#region CAAPI对象
	public partial class CAAPI
	{
		#region CA动态库
		/// <summary>
		/// P/Invoke declarations for the native library, all stdcall with exact entry names; every
		/// call except SEH_ShowVersion returns its status as a CAErr, and output sizes come back
		/// through ref or out length parameters.
		/// </summary>
		public class CA
		{
			/// <summary>
			/// Returns a plain uint rather than CAErr; GetCertUniqueID and GetNSRSBM ignore that
			/// result and read only the version out parameter.
			/// </summary>
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_ShowVersion", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern uint SEH_ShowVersion(uint hSE, out uint modualNo, out uint version);
			/// <summary>
			/// Opens a session and writes its handle to hSE; the key device and the certificate
			/// chain device are each given as a device type plus a name and a password.
			/// </summary>
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_InitialSession", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_InitialSession(out uint hSE, uint Device, string DeviceName, string Password, uint Timeout, uint Device1, string DeviceName1, string Password1);
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_GetCertUniqueID", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_GetCertUniqueID(uint hSE, byte[] dercert,ushort dercertlen, byte[] uniqueid, ref  ushort idlen);
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_ClearSession", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_ClearSession(uint hSE);
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_SignData", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_SignData(uint hSE, byte[] origindata, uint length, ushort signmethod, byte[] signeddata, out uint signedlength);
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_GetSelfCertificate", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_GetSelfCertificate(uint hSE, uint devicetype, string deviceparameter, string password, byte[] certificate, out ushort certificatelength);
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_VerifySignData", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_VerifySignData(uint hSE, byte[] origindata, uint originlength, ushort signmethod, byte[] signeddata, uint signedlength, byte[] ceritificate, ushort certlength);
			/// <summary>
			/// The envelope type selects the direction: this class passes 1 with a recipient
			/// certificate to seal data and 2 with no certificate to open it.
			/// </summary>
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_Envelope", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_Envelope(uint hSE, ushort envolpetype, byte[] indata, uint inlength, byte[] outdata, out uint outlength, byte[] certificate, ushort certlength);
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_SetConfiguration", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_SetConfiguration(uint hSE, int mode);
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_VerifyCertificate", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_VerifyCertificate(uint hSE, byte[] certificate, ushort length);
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_ChangePassword", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_ChangePassword(uint hSE, uint device, string deviceparameter, string oldpassword, string newpassword);
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_PEMEncode", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_PEMEncode(uint hSE, byte[] indata, uint indatalen, byte[] pemdata, ref uint pemlen);
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_PEMDecode", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_PEMDecode(uint hSE, byte[] pemdata, uint pemlen, byte[] outdata, ref uint outlen);
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_DecryptData", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_DecryptData(uint hSE, byte[] indata, uint inlen, byte[] outdata, ref uint outlen, byte[] key);
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_EncryptData", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_EncryptData(uint hSE, byte[] indata, uint inlen, byte[] outdata, ref uint outlen, byte[] key);
			/// <summary>
			/// ItemNo selects which certificate field is returned; GetCertInfo and GetAllCertInfo
			/// pass the numbers 1 to 20 and map each one to a named field.
			/// </summary>
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_GetCertDetail", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_GetCertDetail(
				uint hSE, byte[] DerCert,
				ushort DerCertLen, ushort ItemNo,
				byte[] ItemValue, ref ushort ItemLength);
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_GetDeviceList", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_GetDeviceList(uint hSE, ref int totalDevNum, out uint devType);
			[DllImport("SafeEngine.dll", EntryPoint = "SEH_GetCertInfoByOID", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
			public static extern CAAPI.CAErr SEH_GetCertInfoByOID(uint hSE, byte[] dercert, ushort dercertlen, string oid, byte[] uniqueid, ref  ushort idlen);
		}
		#endregion
		#region 声明变量
		/// <summary>
		/// Fixed signature size that FileVerifySign requires of a signature file and that
		/// FileExposeVerifySign uses to split a file into signature and payload; a signature of any
		/// other length breaks both.
		/// </summary>
		private const int SignLength=128;
		/// <summary>
		/// Capacity of the scratch buffer that Sign hands to the native call; Sign copies out only
		/// the length the call reports.
		/// </summary>
		private const int MAXSignLenth=512;
		//接口是否已经成功初始化
		private uint hSE=0;
		/// <summary>
		/// Gate checked by nearly every operation; set only by Init on success and cleared by
		/// UnInit, so any call made before Init returns false without touching the native library.
		/// </summary>
		private bool InitOk=false;
		/// <summary>
		/// The three device types default to 2 when the parameterless constructor is used.
		/// </summary>
		public uint LocalKeyDeviceType=2;
		public uint LocalChainDeviceType=2;
		public uint OtherCertDeviceType=2;
		/// <summary>
		/// Status of the most recent native call or file step, overwritten by each one; callers
		/// read it after a false return and can pass it to GetErrorMessage.
		/// </summary>
		public CAErr caRet;
		/// <summary>
		/// Symmetric key passed unchanged to SEH_EncryptData and SEH_DecryptData, so EncryptString
		/// and DecryptString only interoperate when both sides use this same array.
		/// </summary>
		private byte[] sdbiKey=new byte[]{0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00};
		/// <summary>
		/// The key file name and password are saved by Init after a successful session open so that
		/// ChangePassword can present the current password later.
		/// </summary>
		private string m_keyFile;
		private string m_Password;
		#endregion
		#region 构造函数
		/// <summary>
		/// 构造函数，设置所有对象都使用软件密钥的方式
		/// </summary>
		public CAAPI()
		{
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="nLocalKeyDeviceType">本地文件密钥类型，2代表盘符</param>
		/// <param name="nLocalChainDeviceType">本地证书链类型，2代表盘符</param>
		/// <param name="nOtherCertDeviceType">公共文件证书类型，2代表盘符</param>
		public CAAPI(uint nLocalKeyDeviceType,uint nLocalChainDeviceType,uint nOtherCertDeviceType)
		{
			// Only stores the device types; no session is opened until Init is called.
			LocalKeyDeviceType=nLocalKeyDeviceType;
			LocalChainDeviceType=nLocalChainDeviceType;
			OtherCertDeviceType=nOtherCertDeviceType;
		}
		#endregion
		#region 初始化
		/// <summary>
		/// 初始化加密接口
		/// </summary>
		/// <param name="KeyFile">本地私钥文件名</param>
		/// <param name="Password">本地私钥密码</param>
		/// <param name="CertChain">本地证书链</param>
		/// <returns>成功返回TRUE</returns>
		public bool Init(string KeyFile, string Password, string CertChain)
		{
			try
			{
				// For any chain device type other than 2 the caller's names are replaced, so both
				// the key and the chain are opened from the device name "usb1" and the KeyFile and
				// CertChain arguments are ignored.
				if (this.LocalChainDeviceType != 2)
				{
					KeyFile = "usb1";
					CertChain = "usb1";
				}
				// Timeout is 0 and the chain password is empty; the resulting handle goes into hSE
				// for every later call.
				caRet=CA.SEH_InitialSession(out hSE,LocalKeyDeviceType,KeyFile,Password,0,LocalChainDeviceType,CertChain,"");
			}
			catch
			{
				// An exception from the native call, for example when the library cannot be
				// loaded, is swallowed here and the method falls through to the caRet check below.
				InitOk=false;
			}
			// The outcome is decided only by caRet, and the key file and password are remembered
			// only on success.
			if (caRet == CAErr.SE_SUCCESS)
			{
				InitOk = true;
				m_keyFile=KeyFile;
				m_Password=Password;
			}
			else
			{
				InitOk = false;
				if (this.LocalKeyDeviceType == 10) return false;
			}
			return InitOk;
		}
		#endregion
		#region 修改密码
		/// <summary>
		/// 修改私钥密码
		/// </summary>
		/// <param name="newPassword"></param>
		/// <returns></returns>
		public bool ChangePassword(string newPassword)
		{
			if(InitOk)
			{
				// Uses the key file and password saved by Init; on success the stored password is
				// updated so a second ChangePassword call presents the new one as the old
				// password.
				caRet = CA.SEH_ChangePassword(hSE,this.LocalKeyDeviceType,m_keyFile,m_Password,newPassword);
				if(caRet == CAErr.SE_SUCCESS)
				{
					m_Password=newPassword;
					return true;
				}
			}
			return false;
		}
		#endregion
		#region 数字签名
		/// <summary>
		/// 对源数据进行数字签名，成功返回TRUE
		/// </summary>
		/// <param name="SrcData">源数据</param>
		/// <param name="TarData">返回目标数据</param>
		/// <returns>成功返回TRUE</returns>
		public bool Sign(byte[] SrcData,out byte[] TarData)
		{
			// TarData stays null on every failure path, including when no session is open.
			TarData=null;
			if(InitOk)
			{
				byte[] signdata=new byte[MAXSignLenth];
				uint signlength=(uint)signdata.Length;
				// Sign method 3 is fixed here and must match the 3 that VerifySign passes, or
				// signatures made by this class will not verify.
				caRet=CA.SEH_SignData(hSE,SrcData,(uint)SrcData.Length,3,signdata,out signlength);
				if(caRet == CAErr.SE_SUCCESS)
				{
					// Trims the 512-byte scratch buffer to the reported length; for example a
					// reported length of 128 gives a 128-byte result.
					TarData=new byte[signlength];
					Array.Copy(signdata,0,TarData,0,(int)signlength);
					return true;
				}
			}
			return false;
		}
		#endregion
		#region 装载证书
		/// <summary>
		/// 从文件中读取证书，比如接受别人发来的证书判断是否已经签名的时候使用
		/// </summary>
		/// <param name="CertFile">证书文件名</param>
		/// <param name="Cert">返回证书</param>
		/// <returns>成功返回True</returns>
		public bool LoadCert(string CertFile, out byte[] Cert)
		{
			byte[] cert=null;
			Cert=cert;
			if(InitOk)
			{
				// Starts with a 2400-byte buffer for the certificate read from
				// OtherCertDeviceType, with an empty password.
				ushort certlength=2400;
				do
				{
					cert=new byte[certlength];
					// certlength is an out parameter, so the next loop pass allocates whatever
					// length the call wrote back.
					caRet=CA.SEH_GetSelfCertificate(hSE,OtherCertDeviceType,CertFile,"",cert,out certlength);
					if(caRet == CAErr.SE_SUCCESS)
					{
						Cert=new byte[certlength];
						for(int i=0;i<certlength;i++)
							Cert[i]=cert[i];
						return true;
					}
				}while(caRet==CAErr.SE_ERROR_NO_ENOUGH_BUFFER);
			}
			return false;
		}
		#endregion
		#region 数字验证
		/// <summary>
		/// 对源数据的数字签名进行数字验证
		/// </summary>
		/// <param name="SrcData">源数据</param>
		/// <param name="TarData">已经数字签名的数据</param>
		/// <param name="Cert">公钥证书</param>
		/// <returns>成功返回TRUE</returns>
		public bool VerifySign(byte[] SrcData, byte[] TarData, byte[] Cert)
		{
			if(InitOk)
			{
				// SrcData, TarData and Cert must be non-null because their lengths are read before
				// the call, and the certificate length is cast to ushort.
				caRet=CA.SEH_VerifySignData(hSE,SrcData,(uint)SrcData.Length,3,TarData,(uint)TarData.Length,Cert, (ushort)Cert.Length);
				return (caRet == CAErr.SE_SUCCESS);
			}
			return false;
		}
		#endregion
		#region 数字信封
		/// <summary>
		/// 对源数据进行数字信封
		/// </summary>
		/// <param name="srcData">源数据</param>
		/// <param name="tarData">返回目标数据</param>
		/// <param name="Cert">公钥证书</param>
		/// <returns>成功返回TRUE</returns>
		public bool Envelope(byte[] srcData, out byte[] tarData,byte[] Cert)
		{
			tarData=null;
			byte[] encryptdata=null;
			// A null srcData returns false with caRet unchanged; Cert must be non-null because its
			// length is read.
			if(InitOk&&srcData!=null)
			{
				// The output buffer is the input length plus 256 bytes; for a 1000-byte input the
				// call gets a 1256-byte buffer and the result is trimmed to the length it reports.
				encryptdata=new byte[srcData.Length+256];
				uint encryptlength=(uint)encryptdata.Length;
				caRet=CA.SEH_Envelope(hSE,1,srcData,(uint)srcData.Length,encryptdata,out encryptlength,Cert,(ushort)Cert.Length);
				if(caRet == CAErr.SE_SUCCESS)
				{
					tarData=new byte[encryptlength];
					Array.Copy(encryptdata,0,tarData,0,(int)encryptlength);
					return true;
				}
			}
			return false;
		}
		#endregion
		#region 外发数据
		/// <summary>
		/// 对下载的信封进行外发
		/// </summary>
		/// <param name="tarData">已经信封的数据</param>
		/// <param name="srcData">还原的数据</param>
		/// <returns>成功返回TRUE</returns>
		public bool Expose(byte[] tarData, out byte[] srcData)
		{
			byte[] exposedata=null;
			srcData=null;
			if(InitOk&&tarData!=null)
			{
				// The output buffer is only as large as the enveloped input, since opening an
				// envelope made by Envelope yields at most the original payload.
				exposedata=new byte[tarData.Length];
				uint exposelength=(uint)exposedata.Length;
				// Type 2 opens the envelope with the session's own key, so no certificate is
				// passed.
				caRet=CA.SEH_Envelope(hSE,2,tarData,(uint)tarData.Length,exposedata,out exposelength,null,0);
				if(caRet == CAErr.SE_SUCCESS)
				{
					srcData=new byte[exposelength];
					Array.Copy(exposedata,0,srcData,0,(int)exposelength);
					return true;
				}
			}
			return false;
		}
		#endregion
		#region 证书校验
		/// <summary>
		/// 校验证书的有效性
		/// </summary>
		/// <param name="Cert">公钥证书</param>
		/// <returns>数字证书通过CA的验证身份器对其有效性进行检验</returns>
		public bool VerifyCert(byte[] Cert)
		{
			if(InitOk)
			{
				caRet=CA.SEH_VerifyCertificate(hSE,Cert,(ushort)Cert.Length);
				return (caRet == CAErr.SE_SUCCESS);
			}
			return false;
		}
		#endregion
		#region 文件数字签名
		/// <summary>
		/// 对指定的文件进行数字签名，签名结果写入目的文件
		/// </summary>
		/// <param name="srcFile">签名源文件</param>
		/// <param name="tarFile">签名目的文件</param>
		/// <returns>成功返回True</returns>
		public bool FileSign(string srcFile,string tarFile)
		{
			FileStream fsr=null;
			FileStream fsw=null;
			FileInfo fi=null;
			byte[] src;
			try
			{
				// The whole source file is read into memory with one Read call sized by
				// FileInfo.Length.
				fi=new FileInfo(srcFile);
				fsr=File.OpenRead(srcFile);
				src=new byte[fi.Length];
				fsr.Read(src,0,src.Length);
				fsr.Close();
			}
			catch
			{
				// Any failure opening or reading the file is reported as SJ_ERROR_FILE_READ_WRITE,
				// leaving the native status out of it.
				caRet = CAErr.SJ_ERROR_FILE_READ_WRITE;
				return false;
			}
			byte[] srcData=src;
			byte[] tarData;
			// A signing failure returns false with caRet holding the native error, and tarFile is
			// not created.
			if(Sign(srcData,out tarData)==false) return false;
			//生成证书印章文件
			try
			{
				// The target file holds only the raw signature bytes, which FileVerifySign later
				// reads back.
				fsw=File.Create(tarFile);
				fsw.Write(tarData,0,tarData.Length);
				fsw.Close();
			}
			catch
			{
				caRet=CAErr.SJ_ERROR_FILE_READ_WRITE;
				return false;
			}
			return true;
		}
		#endregion
		#region 文件数字签名验证
		/// <summary>
		/// 根据对文件进行数字验证，被验证文件与签名文件共同组成此方法的参数，验证
		/// 成功返回True，返回不成功时可以通过caRet查询具体错误：证书错误、验证签名失败等。
		/// </summary>
		/// <param name="srcFile">被验证文件</param>
		/// <param name="tarFile">签名文件</param>
		/// <returns>成功返回True</returns>
		public bool FileVerifySign(string srcFile,string tarFile,byte[] Cert)
		{
			FileStream fsr=null;
			FileStream fsw=null;
			FileInfo fi=null;
			FileInfo ti=null;
			byte[] src;
			byte[] tarData;
			try
			{
				fi=new FileInfo(srcFile);
				fsr=File.OpenRead(srcFile);
				src=new byte[fi.Length];
				fsr.Read(src,0,src.Length);
				fsr.Close();
				ti=new FileInfo(tarFile);
				// A signature file whose size is not exactly 128 bytes returns false at once with
				// caRet left unchanged.
				if (ti.Length != SignLength) return false;
				fsw=ti.OpenRead();
				tarData=new byte[SignLength];
				fsw.Read(tarData,0,tarData.Length);
				fsw.Close();
			}
			catch
			{
				caRet = CAErr.SJ_ERROR_FILE_READ_WRITE;
				return false;
			}
			// Any failure here leaves the native verification status in caRet, which is how
			// callers tell a certificate error from a bad signature.
			if(VerifySign(src,tarData,Cert)==false) return false;
			return true;
		}
		#endregion
		#region 文件数字信封
		/// <summary>
		/// 对文件进行数字信封的加密方法
		/// </summary>
		/// <param name="srcFile">源文件名</param>
		/// <param name="tarFile">目的文件名</param>
		/// <param name="Cert">公铥证书</param>
		/// <returns>成功返回TRUE</returns>
		public bool FileEnvelopeSign(string srcFile,string tarFile,byte[] Cert)
		{
			FileStream fsr=null;
			FileStream fsw=null;
			FileInfo fi=null;
			byte[] src,data,sign;
			//载入源文件
			try
			{
				fi=new FileInfo(srcFile);
				fsr=File.OpenRead(srcFile);
				src=new byte[fi.Length];
				fsr.Read(src,0,src.Length);
				fsr.Close();
			}
			catch(Exception)
			{
				caRet = CAErr.SJ_ERROR_FILE_READ_WRITE;
				return false;
			}
			//加密
			if(Cert!=null)
			{
				// With a certificate the file is enveloped first, and with a null certificate the
				// plain contents are signed and written as they are.
				if(Envelope(src,out data,Cert)==false) return false;
			}
			else
				data=src;
			//数字签名
			if(Sign(data,out sign)==false) return false;
			//生成加密签名文件
			try
			{
				// Waits half a second before creating the output file.
				System.Threading.Thread.Sleep(500);
				fsw=File.Create(tarFile);
				// Output layout is the signature first, then the payload; FileExposeVerifySign
				// splits the file at SignLength, so this only reads back when the signature is
				// exactly 128 bytes long.
				fsw.Write(sign,0,sign.Length);
				fsw.Write(data,0,data.Length);
				fsw.Close();
			}
			catch(Exception)
			{
				caRet=CAErr.SJ_ERROR_FILE_READ_WRITE;
				return false;
			}
			return true;
		}
		#endregion
		#region 文件数字信封解密与校验
		/// <summary>
		/// 对文件加密数字信封进行外发
		/// </summary>
		/// <param name="srcFile">文件源</param>
		/// <param name="tarFile">文件目的</param>
		/// <param name="Cert">公铥证书</param>
		/// <returns></returns>
		public bool FileExposeVerifySign(string srcFile,string tarFile,byte[] Cert)
		{
			FileStream fsr=null;
			FileStream fsw=null;
			FileInfo fi=null;
			byte[] src,data,sign; 
			//载入源文件
			try
			{
				fi=new FileInfo(srcFile);
				fsr=File.OpenRead(srcFile);
				sign=new byte[SignLength];
				// The payload is everything after the first 128 bytes; a file shorter than that
				// makes the array size negative, which throws and is reported as
				// SJ_ERROR_FILE_READ_WRITE.
				src=new byte[fi.Length-SignLength];
				fsr.Read(sign,0,sign.Length);
				fsr.Read(src,0,src.Length);
				fsr.Close();
			}
			catch(Exception)
			{
				caRet=CAErr.SJ_ERROR_FILE_READ_WRITE;
				return false;
			}
			//文件校验签名
			if(Cert!=null)
			{
				if(VerifySign(src,sign,Cert)==false) return false;
			}
			// A null tarFile means verification only: the envelope is not opened and nothing is
			// written.
			if (tarFile == null)
				return true;
			else
			{
				//解密
				if(Expose(src,out data)==false) return false;
				//生成解密签名文件
				try
				{
					System.Threading.Thread.Sleep(500);
					fsw=File.Create(tarFile);
					fsw.Write(data,0,data.Length);
					fsw.Close();
				}
				catch(Exception)
				{
					caRet=CAErr.SJ_ERROR_FILE_READ_WRITE;
					return false;
				}
				return true;
			}
		}
		#endregion
		#region PEM相关
		/// <summary>
		/// PEM编码，原始数据转换为64字符一行编码后的数据
		/// </summary>
		/// <param name="src">原始数据</param>
		/// <param name="pem">PEM数据</param>
		/// <returns>成功返回true</returns>
		public bool PEMEncode(byte[] src, out byte[] pem)
		{
			pem=null;
			byte[] tempPem=null;
			uint pemLen=0;
			if(InitOk&&src!=null)
			{
				// The output capacity is twice the input length and is passed through pemLen,
				// which the call overwrites with the length actually written; for 100 input bytes
				// the buffer is 200 bytes.
				tempPem=new byte[src.Length*2];
				pemLen=(uint)(src.Length*2);
				caRet=CA.SEH_PEMEncode(hSE,src,(uint)src.Length,tempPem,ref pemLen);
				if(caRet == CAErr.SE_SUCCESS)
				{
					pem=new byte[pemLen];
					for(int i=0;i<pemLen;i++)
						pem[i]=tempPem[i];
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// PEM解码，PEM数据转换为原始数据
		/// </summary>
		/// <param name="pem">PEM数据</param>
		/// <param name="tar">原始数据</param>
		/// <returns>成功返回true</returns>
		public bool PEMDecode(byte[] pem, out byte[] tar)
		{
			tar=null;
			byte[] tempTar=null;
			uint tarLen=0;
			if(InitOk&&pem!=null)
			{
				// Decoded data is never longer than its encoded text, so a buffer the size of the
				// input is passed as the capacity.
				tempTar=new byte[pem.Length];
				tarLen=(uint)pem.Length;
				caRet=CA.SEH_PEMDecode(hSE,pem,(uint)pem.Length,tempTar,ref tarLen);
				if(caRet == CAErr.SE_SUCCESS)
				{
					tar=new byte[tarLen];
					for(int i=0;i<tarLen;i++)
						tar[i]=tempTar[i];
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// 将已经编码的证书解码得到二进制的DER证书
		/// </summary>
		/// <param name="certStr">base64编码的证书</param>
		/// <param name="Cert">返回解码后的证书</param>
		/// <returns>成功返回true</returns>
		public bool DecodeCert(String certStr, out byte[] Cert)
		{
			Cert=null;
			byte[] Pem;
			ASCIIEncoding encoding = new ASCIIEncoding();
			// The string is turned into ASCII bytes before decoding; a null string throws here,
			// before PEMDecode runs.
			Pem = encoding.GetBytes(certStr);
			return PEMDecode(Pem,out Cert);
		}
		/// <summary>
		/// 将DER证书根据BASE64编码，成功返回TRUE
		/// </summary>
		/// <param name="Cert">DER证书</param>
		/// <param name="certStr">BASE64证书</param>
		/// <returns>成功返回TRUE</returns>
		public bool EncodeCert(byte[] Cert,out  String certStr)
		{
			certStr=null;
			byte[] Pem;
			// Returns false with certStr null if encoding fails, and caRet then holds the PEM
			// status.
			if(PEMEncode(Cert,out Pem)==false) return false;
			ASCIIEncoding encoding=new ASCIIEncoding();
			// The encoded bytes are text, so ASCII gives the string back byte for byte.
			certStr=encoding.GetString(Pem,0,Pem.Length);
			return true;
		}
		#endregion
		#region 加密与解密字符串
		/// <summary>
		/// 加密字符串,加密后采用BASE64编码返回
		/// </summary>
		/// <param name="src">源字符串</param>
		/// <param name="tar">目标字符串</param>
		/// <returns>成功返回TRUE</returns>
		public bool EncryptString(string src,out string tar)
		{
			// Records whether this call opened the session itself, so that it closes only a
			// session it started and leaves one opened by the caller running.
			bool isCloseInit=false;
			tar=null;
			// Starting from SJ_ERROR_EMPTY makes the method return false when no session can be
			// opened and no native call runs.
			caRet=CAErr.SJ_ERROR_EMPTY;
			// The session is opened with empty key file, password and chain names.
			if(InitOk==false) isCloseInit=Init("","","");
			if(InitOk)
			{
				ASCIIEncoding encoding=new ASCIIEncoding();
				// ASCIIEncoding replaces characters outside 7-bit ASCII with '?', so such text
				// does not come back unchanged from DecryptString.
				byte[] data=encoding.GetBytes(src);
				// The ciphertext buffer is twice the plaintext length; the call writes the used
				// length back into datalen0.
				byte[] data0=new byte[data.Length*2];
				uint datalen=(uint)data.Length;
				uint datalen0=(uint)data0.Length;
				caRet=CA.SEH_EncryptData(hSE,data,datalen,data0,ref datalen0,sdbiKey);
				if(caRet == CAErr.SE_SUCCESS)
				{
					data=new byte[datalen0];
					for(int i=0;i<datalen0;i++)
						data[i]=data0[i];
					// EncodeCert's return value is not checked, but its PEMEncode call overwrites
					// caRet, so a PEM failure still makes the result false.
					EncodeCert(data,out tar);
				}
			}
			// The result is captured before UnInit because UnInit overwrites caRet with the
			// session-close status.
			bool encryptok= caRet == CAErr.SE_SUCCESS;
			if (isCloseInit) UnInit();
			return encryptok;
		}
		/// <summary>
		/// 解密字符串：被加密后返回BASE64编码的字符串
		/// </summary>
		/// <param name="src">源字符串</param>
		/// <param name="tar">目标字符串</param>
		/// <returns>成功返回TRUE</returns>
		public bool DecryptString(string src,out string tar)
		{
			bool isCloseInit=false;
			tar=null;
			caRet=CAErr.SJ_ERROR_EMPTY;
			if(InitOk==false) isCloseInit=Init("","","");
			if(InitOk)
			{
				byte[] data,dest;
				uint destlen;
				// The input is expected in the form EncryptString produces, that is PEM-encoded
				// ciphertext; if decoding fails caRet keeps the PEM error and tar stays null.
				if(DecodeCert(src,out data))
				{
					// Plaintext is no longer than the ciphertext, so a buffer of the ciphertext's
					// size is offered.
					dest=new byte[data.Length];
					destlen=(uint)dest.Length;
					caRet=CA.SEH_DecryptData(hSE,data,(uint)data.Length,dest,ref destlen,sdbiKey);
					if(caRet == CAErr.SE_SUCCESS)
					{
						ASCIIEncoding encoding=new ASCIIEncoding();
						data=new byte[destlen];
						for(int j=0;j<destlen;j++)
							data[j]=dest[j];
						tar=encoding.GetString(data);
					}
				}
			}
			// The result is captured before UnInit for the same reason as in EncryptString.
			bool decryptok=caRet==CAErr.SE_SUCCESS;
			if (isCloseInit) UnInit();
			return decryptok;
		}
		#endregion
		#region 结束会话
		/// <summary> 
		/// 释放共享内存，结束会话
		/// </summary>
		public void UnInit()
		{
			try
			{
				// hSE is not reset, so the handle from the closed session is still held until Init
				// stores a new one.
				caRet=CA.SEH_ClearSession(hSE);
			}
			catch
			{
				InitOk=false;
			}
			// The flag is cleared whether or not the close succeeded or threw, so every later
			// operation fails until Init runs again.
			InitOk=false;
		}
		#endregion
		#region 获取证书信息
		/// <summary>
		/// 获取证书有效信息
		/// </summary>
		/// <param name="Cert">数字证书</param>
		/// <param name="ci">有效时间、版本号、颁发机构等信息</param>
		/// <returns>成功返回True</returns>
		public bool GetCertInfo(byte[] Cert, out CertInfo ci)
		{
			ci=null;
			bool ret=false;
			if(InitOk)
			{
				ASCIIEncoding encoding=new ASCIIEncoding();
				string str;
				CertInfo certInfo=new CertInfo();
				byte[] info;
				// Each field is fetched by item number and decoded as ASCII: 1 becomes version
				// with a "V" prefix, 5 the issuer, 14 the owner, 11 the start and 12 the end; the
				// first failure returns false with ci null.
				if(GetCertInfo(Cert,1,out info)==false) return ret;
				str=encoding.GetString(info);
				certInfo.version="V"+str;
				if(GetCertInfo(Cert,5,out info)==false) return ret;
				str=encoding.GetString(info);
				certInfo.issuer=str;
				if(GetCertInfo(Cert,14,out info)==false) return ret;
				str=encoding.GetString(info);
				certInfo.owner=str;
				if(GetCertInfo(Cert,11,out info)==false) return ret;
				str=encoding.GetString(info);
				certInfo.start=str;
				if(GetCertInfo(Cert,12,out info)==false) return ret;
				str=encoding.GetString(info);
				certInfo.end=str;
				ci=certInfo;
				return true;
			}
			return ret;
		}

		/// <summary>
		/// Returns certificate item 2 decoded with the system default code page, or an empty string
		/// if there is no session or the lookup fails, so an empty result does not tell those two
		/// cases apart.
		/// </summary>
		public string GetID(byte[] cert)
		{
			byte[] info = null;

			if (this.InitOk &&
				this.GetCertInfo(cert, 2, out info))
				return System.Text.Encoding.Default.GetString(info);

			return string.Empty;
		}
		/// <summary>
		/// 获取证书详细信息
		/// </summary>
		/// <param name="Cert">数字证书</param>
		/// <param name="ci">详细信息</param>
		/// <returns>成功返回True</returns>
		public bool GetAllCertInfo(byte[] Cert, out AllCertInfo ci)
		{
			ci=null;
			bool ret=false;
			if(InitOk)
			{
				string str;
				AllCertInfo certInfo=new AllCertInfo();
				byte[] info;
				// Items 1 through 20 must all be read for success; unlike the shorter overload,
				// these fields are decoded with Encoding.Default so non-ASCII text keeps its
				// characters.
				if(GetCertInfo(Cert,1,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.version="V"+str;
				if(GetCertInfo(Cert,2,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.ID=str;
				if(GetCertInfo(Cert,3,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.QianMingSuanFa=str;
				if(GetCertInfo(Cert,4,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.FaFang_GuoJia=str;
				if(GetCertInfo(Cert,5,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.FaFang_ZuZhi=str;
				if(GetCertInfo(Cert,6,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.FaFang_BuMen=str;
				if(GetCertInfo(Cert,7,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.FaFang_ShengShi=str;
				if(GetCertInfo(Cert,8,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.FaFang_TongYongMing=str;
				if(GetCertInfo(Cert,9,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.FaFang_City=str;
				if(GetCertInfo(Cert,10,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.FaFang_Email=str;
				if(GetCertInfo(Cert,11,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.YouXiaoQiShi=str;
				if(GetCertInfo(Cert,12,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.YouXiaoQiZhi=str;
				if(GetCertInfo(Cert,13,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.YongHu_GuoJia=str;
				if(GetCertInfo(Cert,14,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.YongHu_ZuZhi=str;
				if(GetCertInfo(Cert,15,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.YongHu_BuMen=str;
				if(GetCertInfo(Cert,16,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.YongHu_ShengShi=str;
				if(GetCertInfo(Cert,17,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.YongHu_TongYongMing=str;
				if(GetCertInfo(Cert,18,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.YongHu_City=str;
				if(GetCertInfo(Cert,19,out info)==false) return ret;
				str=System.Text.Encoding.Default.GetString(info);
				certInfo.YongHu_Email=str;
				// Item 20 is read and must succeed, but the bytes it returns are not stored in
				// certInfo.
				if(GetCertInfo(Cert,20,out info)==false) return ret;
				certInfo.YongHu_Der = new byte[2048];
				// The identifier read must also succeed, so a certificate without a readable
				// unique ID fails the whole method.
				if(GetJiJianJuID(Cert,out certInfo.JiJianJuID)==false) return ret;
				// GetNSRSBM returns an empty string rather than failing, so a missing value here
				// never fails the method.
				certInfo.NSRSBM = this.GetNSRSBM(Cert);
				ci = certInfo;
				return true;
			}
			return ret;
		}

		/// <summary>
		/// Shared single-item reader; it checks neither InitOk nor a null Cert, and uses hSE as it
		/// stands.
		/// </summary>
		public bool GetCertInfo(byte[] Cert, ushort item, out byte[] info)
		{
			info=null;
			const ushort itemlength=1024;
			byte[] iteminfo=new byte[2048];
			// The call is told a capacity of 1024 bytes although the array holds 2048; the length
			// it writes back decides how many bytes are copied out.
			ushort outlength=itemlength;
			caRet=CA.SEH_GetCertDetail(hSE,Cert,(ushort)Cert.Length,item,iteminfo,ref outlength);
			if(caRet == CAErr.SE_SUCCESS)
			{
				info=new byte[outlength];
				for(int i=0;i<outlength;i++)
					info[i]=iteminfo[i];
				return true;
			}
			return false;
		}
		#endregion
		#region 获取证书唯一标识与身份证
		/// <summary>
		/// 获取证书的唯一标识
		/// </summary>
		/// <param name="Cert">数字证书</param>
		/// <param name="ID">获取的唯一标识</param>
		/// <returns>成功返回True</returns>
		public bool GetCertUniqueID(byte[] Cert, out byte[] ID)
		{
			ID=null;
			// The identifier buffer holds at most 100 bytes.
			const ushort idlen=100;
			byte[] idinfo=new byte[idlen];
			ushort outlength=idlen;
			uint version;
			uint modual; 

			// The version reported by the library picks the lookup: above 0x3000000 the identifier
			// is read by OID, otherwise through the dedicated unique-ID call.
			CA.SEH_ShowVersion(this.hSE, out modual, out version);
			if (version>0x3000000) 
				caRet = CA.SEH_GetCertInfoByOID(hSE,Cert,(ushort)Cert.Length,"1.2.156.10260.4.1.4",idinfo,ref outlength);
			else 
				caRet = CA.SEH_GetCertUniqueID(hSE,Cert,(ushort)Cert.Length,idinfo,ref outlength);
			if(caRet == CAErr.SE_SUCCESS)
			{
				ID=new byte[outlength];
				for(int i=0;i<outlength;i++)
					ID[i]=idinfo[i];
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns an empty string when the library version is not above 0x3000000, when the OID
		/// lookup fails or when it returns zero bytes; otherwise it decodes up to 128 bytes with
		/// the default code page.
		/// </summary>
		public string GetNSRSBM(byte[] cert)
		{
			const ushort idlen = 128;
			byte[] idinfo = new byte[idlen];
			ushort outlength = idlen;
			uint version;
			uint modual;

			CA.SEH_ShowVersion(this.hSE, out modual, out version);
			if (version > 0x3000000)
			{
				caRet = CA.SEH_GetCertInfoByOID(hSE, cert, (ushort)cert.Length, "1.2.156.10260.4.1.5", idinfo, ref outlength);
				if (caRet == CAErr.SE_SUCCESS && outlength > 0)
					return System.Text.Encoding.Default.GetString(idinfo, 0, outlength);
				else
					return string.Empty;
			}
			else
				return string.Empty;

		}

		/// <summary>
		/// 获取证书中身份证
		/// </summary>
		/// <param name="Cert">数字证书</param>
		/// <param name="ID">身份证</param>
		/// <returns>成功返回True</returns>
		public bool GetJiJianJuID(byte[] Cert, out string ID)
		{
			ID=null;
			byte[] id;
			if(!GetCertUniqueID(Cert,out id))   return false;
			ID=Encoding.ASCII.GetString(id);
			// Normalises the identifier: uppercase first, then every "JJ", "-" and ":" removed;
			// for example "jj-12:ab" becomes "JJ-12:AB", then "-12:AB", then "12AB".
			ID = ID.ToUpper().Replace("JJ", "").Replace("-", "").Replace(":", "");
			return true;
		}
		#endregion
		#region 获取设备类型
		/// <summary>
		/// 获取支持的设备类型
		/// </summary>
		public void GetDeviceType()
		{
			// Only the status is kept in caRet; the device count and type written by the call are
			// discarded.
			int deveices=0;
			uint devType;
			caRet=CA.SEH_GetDeviceList(hSE,ref deveices,out devType);
		}
		#endregion
		#region 返回CA错误的描述
		/// <summary>
		/// 返回错误原因，对于接口提示不明了的消息进行返回
		/// </summary>
		/// <param name="errorid">错误ID</param>
		/// <returns>接口错误原因描述</returns>
		public static string GetErrorMessage(uint errorid)
		{
			// Codes not listed below, including SE_ERROR_API_EXPIRED and the SJ_ codes this class
			// sets itself, give an empty string.
			string strdisplay = "";
			switch (errorid)
			{
				// Zero is matched as a literal and is the same value as CAErr.SE_SUCCESS.
				case 0:strdisplay = "成功";break;
				case (uint)CAErr.SE_ERROR_LOAD_LIBRARY: strdisplay = "装载动态库错误"; break;
				case (uint)CAErr.SE_ERROR_MEMORY: strdisplay = "内存分配错误"; break;
				case (uint)CAErr.SE_ERROR_PRIVATE_KEY_DEV: strdisplay = "读私钥设备错误"; break;
				case (uint)CAErr.SE_ERROR_PRIVATE_KEY_PASSWORD: strdisplay = "私钥密码错误，请检查大小写"; break;
				case (uint)CAErr.SE_ERROR_CERT_CHAIN_DEV: strdisplay = "读证书链设备错误"; break;
				case (uint)CAErr.SE_ERROR_CERT_CHAIN_PASSWORD: strdisplay = "证书链密码错误"; break;
				case (uint)CAErr.SE_ERROR_CERT_DEV: strdisplay = "读证书设备错误"; break;
				case (uint)CAErr.SE_ERROR_CERT_PASSWORD: strdisplay = "证书密码错误"; break;
				case (uint)CAErr.SE_ERROR_PRIVATE_KEY_TIME_OUT: strdisplay = "私钥超时"; break;
				case (uint)CAErr.SE_ERROR_NO_ENOUGH_BUFFER: strdisplay = "缓冲区太小"; break;
				case (uint)CAErr.SE_ERROR_INITIAL_SESSION: strdisplay = "初始化环境错误"; break;
				case (uint)CAErr.SE_ERROR_CLEAR_SESSION: strdisplay = "清除环境错误"; break;
				case (uint)CAErr.SE_ERROR_SIGN: strdisplay = "数字签名错误"; break;
				case (uint)CAErr.SE_ERROR_VERIFY_SIGN: strdisplay = "验证签名错误"; break;
				case (uint)CAErr.SE_ERROR_DIGEST: strdisplay = "摘要错误"; break;
				case (uint)CAErr.SE_ERROR_INVALID_CERT: strdisplay = "证书格式错误"; break;
				case (uint)CAErr.SE_ERROR_ENVELOPE: strdisplay = "数字信封错误"; break;
				case (uint)CAErr.SE_ERROR_GET_CERT_FROM_LDAP: strdisplay = "从LDAP获取证书错误"; break;
				case (uint)CAErr.SE_ERROR_CERT_EXPIRED: strdisplay = "证书已过期"; break;
				case (uint)CAErr.SE_ERROR_GET_CERT_CHAIN: strdisplay = "获取证书链错误"; break;
				case (uint)CAErr.SE_ERROR_INVALID_CERT_CHAIN: strdisplay = "证书链格式错误"; break;
				case (uint)CAErr.SE_ERROR_VERIFY_CERT_CHAIN: strdisplay = "验证证书链错误"; break;
				case (uint)CAErr.SE_ERROR_CERT_REVOKED: strdisplay = "证书已废除"; break;
				case (uint)CAErr.SE_ERROR_INVALID_CRL: strdisplay = "CRL格式错误"; break;
				case (uint)CAErr.SE_ERROR_CONNECT_OCSP: strdisplay = "连接OCSP服务器错误"; break;
				case (uint)CAErr.SE_ERROR_OCSP_REQ_ENCODE: strdisplay = "OCSP请求编码错误"; break;
				case (uint)CAErr.SE_ERROR_OCSP_RES: strdisplay = "OCSP回包错误"; break;
				case (uint)CAErr.SE_ERROR_INVALID_OCSP_RES: strdisplay = "OCSP回包格式错误"; break;
				case (uint)CAErr.SE_ERROR_OCSP_RES_EXPIRED: strdisplay = "OCSP回包过期"; break;
				case (uint)CAErr.SE_ERROR_OCSP_RES_VERIFY_SIGN: strdisplay = "OCSP回包验证签名错误"; break;
				case (uint)CAErr.SE_ERROR_CERT_STATUS_UNKNOWN: strdisplay = "证书状态未知"; break;
				case (uint)CAErr.SE_ERROR_SYN_CRYPT: strdisplay = "对称加解密错误"; break;
				case (uint)CAErr.SE_ERROR_GET_CERT_INFO: strdisplay = "获取证书信息错误"; break;
				case (uint)CAErr.SE_ERROR_GET_CERT_DETAIL: strdisplay = "获取证书细目错误"; break;
				case (uint)CAErr.SE_ERROR_GET_CERT_UNIQUE_ID: strdisplay = "获取证书唯一标识错误"; break;
				case (uint)CAErr.SE_ERROR_GET_CERT_EXTENSION: strdisplay = "获取证书扩展项错误"; break;
				case (uint)CAErr.SE_ERROR_PEM_ENCODE: strdisplay = "PEM编码错误"; break;
				case (uint)CAErr.SE_ERROR_PEM_DECODE: strdisplay = "PEM解码错误"; break;
				case (uint)CAErr.SE_ERROR_GEN_RANDOM: strdisplay = "产生随机数错误"; break;
				case (uint)CAErr.SE_ERROR_INVALID_P12_PARAM: strdisplay = "PKCS12参数错误"; break;
				case (uint)CAErr.SE_ERROR_INVALID_PRIVATE_KEY: strdisplay = "私钥格式错误"; break;
				case (uint)CAErr.SE_ERROR_KEY_PAIR: strdisplay = "公私钥不匹配"; break;
				case (uint)CAErr.SE_ERROR_P12_ENCODE: strdisplay = "PKCS12编码错误"; break;
				case (uint)CAErr.SE_ERROR_INVALID_P12: strdisplay = "PKCS12格式错误"; break;
				case (uint)CAErr.SE_ERROR_P12_DECODE: strdisplay = "PKCS12解码错误"; break;
				case (uint)CAErr.SE_ERROR_ASYN_CRYPT: strdisplay = "非对称加解密错误"; break;
				case (uint)CAErr.SE_ERROR_INVALID_OID: strdisplay = "OID格式错误"; break;
				case (uint)CAErr.SE_ERROR_INVALID_LDAP_ADDRESS: strdisplay = "LDAP地址格式错误"; break;
				case (uint)CAErr.SE_ERROR_LDAP_ADDRESS: strdisplay = "LDAP地址错误"; break;
				case (uint)CAErr.SE_ERROR_LDAP_CONNECT: strdisplay = "连接LDAP服务器错误"; break;
				case (uint)CAErr.SE_ERROR_LDAP_BIND: strdisplay = "LDAP绑定错误"; break;
				case (uint)CAErr.SE_ERROR_OID_NOT_FOUND: strdisplay = "没有OID对应的扩展项"; break;
				case (uint)CAErr.SE_ERROR_GET_CERT_CLASS: strdisplay = "获取证书级别错误"; break;
				case (uint)CAErr.SE_ERROR_READ_CONFIG: strdisplay = "读取配置文件错误"; break;
				case (uint)CAErr.SE_ERROR_PRIKEY_NOT_LOAD: strdisplay = "私钥未载入"; break;
				case (uint)CAErr.SE_ERROR_PRIVATE_KEY_PASSWORD_LEN: strdisplay = "密码长度错误"; break;
				case (uint)CAErr.SE_ERROR_DEVICE_PORT: strdisplay = "设备端口错误"; break;
				case (uint)CAErr.SE_ERROR_NO_DEVICE: strdisplay = "没有设备"; break;
				case (uint)CAErr.SE_ERROR_DEVICE_DRIVER: strdisplay = "驱动未安装成功"; break;
				case (uint)CAErr.SE_ERROR_CONNECT: strdisplay = "连接设备错误"; break;
				case (uint)CAErr.SE_ERROR_DEVICE_LOCKED: strdisplay = "设备已锁定"; break;
				case (uint)CAErr.SE_ERROR_GET_LOCK_COUNT: strdisplay = "获取锁定次数错误"; break;
				case (uint)CAErr.SE_ERROR_GET_DEVICE_PORT: strdisplay = "获取设备端口信息错误"; break;
				case (uint)CAErr.SE_ERROR_MORE_THAN_ONE_DEVICE: strdisplay = "检测到多个设备"; break;
				case (uint)CAErr.SE_ERROR_AUTO_DETECT_DEVICE: strdisplay = "自动检测设备错误"; break;
				case (uint)CAErr.SE_ERROR_DEV_UNRECOGNIZE: strdisplay = "无法识别的设备"; break;
				case (uint)CAErr.SE_ERROR_NOT_SUPPORTED: strdisplay = "不支持此操作"; break;
			}
			return strdisplay;
		}
		#endregion

		private static int ErrorCount=0;

		#region 各种自定义结构
		/// <summary>
		/// 获取证书有效信息结构
		/// </summary>
		public class CertInfo
		{
			/// <summary>
			/// 证书版本号
			/// </summary>
			public string version;
			/// <summary>
			/// 证书所有者
			/// </summary>
			public string owner;
			/// <summary>
			/// 签发者
			/// </summary>
			public string issuer;
			/// <summary>
			/// 有效开始时间
			/// </summary>
			public string start;
			/// <summary>
			/// 有效终止时间
			/// </summary>
			public string end;
		}
		/// <summary>
		/// 错误代码
		/// </summary>
		public enum CAErr:uint
		{
			/// <summary>
			/// Native codes share the 0x8204 high word and run from 0x82040000 to 0x82040037, then
			/// from 0x82040050 to 0x8204005A, with 0x820400FF on its own.
			/// </summary>
			SE_SUCCESS=0,
			SE_ERROR_LOAD_LIBRARY=0x82040000,//装载动态库错误
			SE_ERROR_MEMORY=0x82040001,//内存分配错误
			SE_ERROR_PRIVATE_KEY_DEV=0x82040002,//读私钥设备错误
			SE_ERROR_PRIVATE_KEY_PASSWORD=0x82040003,//私钥密码错误
			SE_ERROR_CERT_CHAIN_DEV=0x82040004,//读证书链设备错误
			SE_ERROR_CERT_CHAIN_PASSWORD=0x82040005,//证书链密码错误
			SE_ERROR_CERT_DEV=0x82040006,//读证书设备错误
			SE_ERROR_CERT_PASSWORD=0x82040007,//证书密码错误
			SE_ERROR_PRIVATE_KEY_TIME_OUT=0x82040008,//私钥超时
			SE_ERROR_NO_ENOUGH_BUFFER=0x82040009,//缓冲区太小
			SE_ERROR_INITIAL_SESSION=0x8204000A,//初始化环境错误
			SE_ERROR_CLEAR_SESSION=0x8204000B,//清除环境错误
			SE_ERROR_SIGN=0x8204000C,//数字签名错误
			SE_ERROR_VERIFY_SIGN=0x8204000D,//验证签名错误
			SE_ERROR_DIGEST=0x8204000E,//摘要错误
			SE_ERROR_INVALID_CERT=0x8204000F,//证书格式错误
			SE_ERROR_ENVELOPE=0x82040010,//数字信封错误
			SE_ERROR_GET_CERT_FROM_LDAP=0x82040011,//从LDAP获取证书错误
			SE_ERROR_CERT_EXPIRED=0x82040012,//证书已过期
			SE_ERROR_GET_CERT_CHAIN=0x82040013,//获取证书链错误
			SE_ERROR_INVALID_CERT_CHAIN=0x82040014,//证书链格式错误
			SE_ERROR_VERIFY_CERT_CHAIN=0x82040015,//验证证书链错误
			SE_ERROR_CERT_REVOKED=0x82040016,//证书已废除
			SE_ERROR_INVALID_CRL=0x82040017,//CRL格式错误
			SE_ERROR_CONNECT_OCSP=0x82040018,//连接OCSP服务器错误
			SE_ERROR_OCSP_REQ_ENCODE=0x82040019,//OCSP请求编码错误
			SE_ERROR_OCSP_RES=0x8204001A,//OCSP回包错误
			SE_ERROR_INVALID_OCSP_RES=0x8204001B,//OCSP回包格式错误
			SE_ERROR_OCSP_RES_EXPIRED=0x8204001C,//OCSP回包过期
			SE_ERROR_OCSP_RES_VERIFY_SIGN=0x8204001D,//OCSP回包验证签名错误
			SE_ERROR_CERT_STATUS_UNKNOWN=0x8204001E,//证书状态未知
			SE_ERROR_SYN_CRYPT=0x8204001F,//对称加解密错误
			SE_ERROR_GET_CERT_INFO=0x82040020,//获取证书信息错误
			SE_ERROR_GET_CERT_DETAIL=0x82040021,//获取证书细目错误
			SE_ERROR_GET_CERT_UNIQUE_ID=0x82040022,//获取证书唯一标识错误
			SE_ERROR_GET_CERT_EXTENSION=0x82040023,//获取证书扩展项错误
			SE_ERROR_PEM_ENCODE=0x82040024,//PEM编码错误
			SE_ERROR_PEM_DECODE=0x82040025,//PEM解码错误
			SE_ERROR_GEN_RANDOM=0x82040026,//产生随机数错误
			SE_ERROR_INVALID_P12_PARAM=0x82040027,//PKCS12参数错误
			SE_ERROR_INVALID_PRIVATE_KEY=0x82040028,//私钥格式错误
			SE_ERROR_KEY_PAIR=0x82040029,//公私钥不匹配
			SE_ERROR_P12_ENCODE=0x8204002A,//PKCS12编码错误
			SE_ERROR_INVALID_P12=0x8204002B,//PKCS12格式错误
			SE_ERROR_P12_DECODE=0x8204002C,//PKCS12解码错误
			SE_ERROR_ASYN_CRYPT=0x8204002D,//非对称加解密错误
			SE_ERROR_INVALID_OID=0x8204002E,//OID格式错误
			SE_ERROR_INVALID_LDAP_ADDRESS=0x8204002F,//LDAP地址格式错误
			SE_ERROR_LDAP_ADDRESS=0x82040030,//LDAP地址错误
			SE_ERROR_LDAP_CONNECT=0x82040031,//连接LDAP服务器错误
			SE_ERROR_LDAP_BIND=0x82040032,//LDAP绑定错误
			SE_ERROR_OID_NOT_FOUND=0x82040033,//没有OID对应的扩展项
			SE_ERROR_GET_CERT_CLASS=0x82040034,//获取证书级别错误
			SE_ERROR_READ_CONFIG=0x82040035,//读取配置文件错误
			SE_ERROR_PRIKEY_NOT_LOAD=0x82040036,//私钥未载入
			SE_ERROR_PRIVATE_KEY_PASSWORD_LEN=0x82040037,//密码长度错误
			SE_ERROR_DEVICE_PORT=0x82040050,//设备端口错误
			SE_ERROR_NO_DEVICE=0x82040051,//没有设备
			SE_ERROR_DEVICE_DRIVER=0x82040052,//驱动未安装成功
			SE_ERROR_CONNECT=0x82040053,//连接设备错误
			SE_ERROR_DEVICE_LOCKED=0x82040054,//设备已锁定
			SE_ERROR_GET_LOCK_COUNT=0x82040055,//获取锁定次数错误
			SE_ERROR_GET_DEVICE_PORT=0x82040056,//获取设备端口信息错误
			SE_ERROR_MORE_THAN_ONE_DEVICE=0x82040057,//检测到多个设备
			SE_ERROR_AUTO_DETECT_DEVICE=0x82040058,//自动检测设备错误
			SE_ERROR_DEV_UNRECOGNIZE=0x82040059,//无法识别的设备
			SE_ERROR_NOT_SUPPORTED=0x8204005A,//不支持此操作
			SE_ERROR_API_EXPIRED=0x820400FF,//API过期
			//以下的出错代码用来指示更新相关的错误
			SJ_ERROR_FILE_READ_WRITE=1,//文件读取错误
			SJ_ERROR_EMPTY=2 //提示为空，而不提示具体错误
		}
		#endregion
	}
	#endregion
}

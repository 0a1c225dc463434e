/*
 * Static helpers for certificate work: password checks, signing, enveloping, decryption, signature
 * checks and reading certificate fields, with CAException for failures. Most methods that build
 * their own CAAPI take a named system mutex, call Init, do their work, then call UnInit and
 * release the mutex on both the success and the catch path. This lets only one such operation run
 * at a time across threads and processes. The NoInit methods instead share the static usbCAAPI,
 * which InitialUSB must set up first and UnInitialUSB closes. EncrytAndSign/VerifyAndDecryt and
 * the two WithAbstract methods write and read matching byte layouts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.CA
{
    /// <summary>
    /// CA工具类，方法均为公共静态方法，提供了一系列CA证书操作的便捷方法
    /// </summary>
    public sealed class CAUtility
    {
        #region Field
        /// <summary>
        /// CA私钥文件名
        /// </summary>
        public const string PrivateKeyFileName = "UserKey.key";

        /// <summary>
        /// CA证书文件名
        /// </summary>
        public const string UserCertFileName = "UserCert.der";

        /// <summary>
        /// USB文件名
        /// </summary>
        public const string USBKeyFile = "USB";

        /// <summary>
        /// USB CAAPI
        /// </summary>
        private static CAAPI usbCAAPI;

        public static string CASuccess = "OK";

        #endregion

        /// <summary>
        /// Gives the mutex name shared by every locking method here. On OS major version 4 or lower
        /// it is the plain name; otherwise it gets the Global\ prefix, so the lock is seen across
        /// terminal sessions and not only within the current one.
        /// </summary>
        private static string GetCAMutexString()
        {
            if (Environment.OSVersion.Version.Major <= 4)
                return "TeldafenCA";
            else
                return @"Global\TeldafenCA";
        }

        /// <summary>
        /// Checks that the key file opens with the password by running Init with no chain file and
        /// then UnInit. A failure surfaces as a CAException carrying caRet, so the method either
        /// returns true or throws and never returns false.
        /// </summary>
        public static bool ValidatePassword(string keyfilename, string password, CALoadType caloadtype)
        {
            //解决CA多线程访问时的问题
            Mutex mutex = new Mutex(false, GetCAMutexString());
            // WaitOne blocks while another thread or process holds the same-named mutex. Every
            // exit below must call ReleaseMutex, which is why the failure branch releases it
            // before throwing.
            mutex.WaitOne();
            // GetDeviceID maps the load type to SD_DEV_USBKEY for USB and SD_DEV_SOFT otherwise,
            // and the same value is passed for both device arguments.
            CAAPI caApi = new CAAPI(GetDeviceID(caloadtype), GetDeviceID(caloadtype), (uint)CAAPI.LoadType.LOAD_CERT_FROM_BLANK);

            //装载证书
            if (!caApi.Init(keyfilename, password, ""))
            {
                mutex.ReleaseMutex();
                throw new CAException("证书初始化失败！", caApi.caRet, caloadtype);
            }
            caApi.UnInit();
            mutex.ReleaseMutex();
            return true;
        }


        /// <summary>
        /// 签名
        /// </summary>
        /// <param name="keyFile">证书所在文件夹</param>
        /// <param name="password">证书密码</param>
        /// <param name="source">签名的数据</param>
        /// <returns></returns>
        public static string GetStringSign(string keyFile, string password, string source, CALoadType loadType)
        {
            string signString;

            //解决CA多线程访问时的问题
            Mutex mutex = new Mutex(false, GetCAMutexString());
            mutex.WaitOne();

            //定义一个新的CA对象
            CAAPI caApi = new CAAPI(GetDeviceID(loadType), GetDeviceID(loadType), (uint)CAAPI.LoadType.LOAD_CERT_FROM_BLANK);

            //装载证书
            if (!caApi.Init(keyFile, password, ""))
            {
                mutex.ReleaseMutex();
                throw new CAException("CA初始化失败！", caApi.caRet, loadType);
            }
            try
            {
                //签名（String）
                byte[] source1 = Encoding.Default.GetBytes(source);
                byte[] signBytes;
                // The source text is signed as Encoding.Default bytes, the system ANSI code page,
                // so whoever checks the signature must encode the text the same way. EncodeCert
                // then turns the raw signature into the returned string.
                if (!caApi.Sign(source1, out signBytes))
                {
                    throw new CAException("CA签名失败（Sign）！", caApi.caRet, loadType);
                }
                //编码（转换为String）
                if (!caApi.EncodeCert(signBytes, out signString))
                {
                    throw new CAException("CA签名失败（EncodeCert）！", caApi.caRet, loadType);
                }
                caApi.UnInit();
                mutex.ReleaseMutex();
                return signString;
            }
            catch (Exception err)
            {
                // A failed sign or encode is logged, and the session is closed and the lock freed
                // before the exception reaches the caller.
                StaticLib.WriteLog(err.ToString());
                caApi.UnInit();
                mutex.ReleaseMutex();
                throw err;
            }
        }

        /// <summary>
        /// 不初始化所取签名（针对已经初始化好的USBKey）
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string GetStringSignNoInit(string source)
        {
            // Signs and encodes the same way as GetStringSign, but on the shared usbCAAPI and
            // without Init, UnInit or the mutex. InitialUSB must have succeeded first; otherwise
            // usbCAAPI is null and the call throws NullReferenceException.
            string signString;

            byte[] source1 = Encoding.Default.GetBytes(source);
            byte[] signBytes;

            if (!usbCAAPI.Sign(source1, out signBytes))
            {
                throw new CAException("CA签名失败（Sign）！", usbCAAPI.caRet, CALoadType.USB);
            }
            //编码（转换为String）
            if (!usbCAAPI.EncodeCert(signBytes, out signString))
            {
                throw new CAException("CA签名失败（EncodeCert）！", usbCAAPI.caRet, CALoadType.USB);
            }
            return signString;
        }

        /// <summary>
        /// Envelopes databytes for the certificate read from certfile, signs the enveloped bytes,
        /// and returns the signature followed by the enveloped data. VerifyAndDecryt reads this
        /// back by taking the first 128 bytes as the signature. certchainfile goes to Init together
        /// with the key file and password.
        /// </summary>
        public static byte[] EncrytAndSign(byte[] databytes, string password, string keyfile, string certfile, string certchainfile, CALoadType loadtype)
        {
            //解决CA多线程访问时的问题
            Mutex mutex = new Mutex(false, GetCAMutexString());
            mutex.WaitOne();
            CAAPI caApi = new CAAPI(GetDeviceID(loadtype), GetDeviceID(loadtype), (uint)CAAPI.LoadType.LOAD_CERT_FROM_BLANK);

            //装载证书
            if (!caApi.Init(keyfile, password, certchainfile))
            {
                mutex.ReleaseMutex();
                throw new CAException("证书初始化失败！", caApi.caRet, loadtype);
            }

            try
            {
                byte[] cert;


                if (caApi.LoadCert(certfile, out cert))
                {
                    //加密
                    byte[] en;
                    // If LoadCert succeeds but gives no certificate bytes, the data is not
                    // enveloped: the plain bytes are signed and placed in the result as they are.
                    if (cert != null)
                    {
                        if (!caApi.Envelope(databytes, out en, cert))
                            throw new CAException("加密失败！", caApi.caRet, loadtype);
                    }
                    else
                        en = databytes;
                    //签名
                    byte[] signresult;
                    if (!caApi.Sign(en, out signresult))
                        throw new CAException("签名失败！", caApi.caRet, loadtype);
                    // Example: a 128-byte signature and 300 enveloped bytes give a 428-byte
                    // result, with the signature at 0–127 and the data at 128–427.
                    byte[] result = new byte[signresult.Length + en.Length];
                    signresult.CopyTo(result, 0);
                    en.CopyTo(result, signresult.Length);

                    caApi.UnInit();
                    mutex.ReleaseMutex();
                    return result;
                }
                else
                    throw new CAException("装载证书失败！", caApi.caRet, loadtype);
            }
            catch (Exception ex)
            {
                caApi.UnInit();
                mutex.ReleaseMutex();
                throw ex;
            }

        }

        /// <summary>
        /// Like EncrytAndSign, except the signature covers the plain databytes rather than the
        /// enveloped ones and is PEM-encoded. The output also carries the DER of the usercert
        /// certificate, with each of the three parts preceded by a 4-byte length.
        /// VerifyAndDecrytWithAbstract parses this layout.
        /// </summary>
        public static byte[] EncrytAndSignWithAbstract(byte[] databytes, string password, string keyfile, string certfile, string certchainfile, CALoadType loadtype, string usercert)
        {
            //解决CA多线程访问时的问题
            Mutex mutex = new Mutex(false, GetCAMutexString());
            mutex.WaitOne();
            CAAPI caApi = new CAAPI(GetDeviceID(loadtype), GetDeviceID(loadtype), (uint)CAAPI.LoadType.LOAD_CERT_FROM_BLANK);

            //装载证书
            if (!caApi.Init(keyfile, password, certchainfile))
            {
                mutex.ReleaseMutex();
                throw new CAException("证书初始化失败！", caApi.caRet, loadtype);
            }

            try
            {
                byte[] cert;


                if (caApi.LoadCert(certfile, out cert))
                {
                    //加密
                    byte[] en;
                    if (cert != null)
                    {
                        if (!caApi.Envelope(databytes, out en, cert))
                            throw new CAException("加密失败！", caApi.caRet, loadtype);
                    }
                    else
                        en = databytes;

                    //签名
                    byte[] signresult;
                    // Because databytes is signed rather than en, the receiver can only check the
                    // signature after Expose has recovered the plaintext.
                    if (!caApi.Sign(databytes, out signresult))
                        throw new CAException("签名失败！", caApi.caRet, loadtype);

                    //rfc定义的格式编码签名串
                    byte[] pemsign;
                    caApi.PEMEncode(signresult, out pemsign);

                    //取得用户Der
                    byte[] derusercert;
                    // The certificate named by usercert is read in the same session, and its DER
                    // is placed first in the output.
                    caApi.LoadCert(usercert, out derusercert);

                    //连接在一起
                    byte[] result = new byte[4 + derusercert.Length + 4 + pemsign.Length + 4 + en.Length];
                    // Lengths are written as 4-byte arrays by StaticLib.IntToArray and read back
                    // with StaticLib.ArrayToInt, so both ends must use these helpers to agree on
                    // byte order.
                    byte[] tmparray = StaticLib.IntToArray(derusercert.Length);
                    int icount = StaticLib.ArrayToInt(tmparray);
                    tmparray.CopyTo(result, 0);
                    derusercert.CopyTo(result, 4);
                    tmparray = StaticLib.IntToArray(en.Length);
                    tmparray.CopyTo(result, 4 + derusercert.Length);
                    en.CopyTo(result, 4 + derusercert.Length + 4);
                    tmparray = StaticLib.IntToArray(pemsign.Length);
                    tmparray.CopyTo(result, 4 + derusercert.Length + 4 + en.Length);
                    pemsign.CopyTo(result, 4 + derusercert.Length + 4 + en.Length + 4);

                    caApi.UnInit();

                    mutex.ReleaseMutex();
                    return result;
                }
                else
                    throw new CAException("装载证书失败！", caApi.caRet, loadtype);
            }
            catch (Exception ex)
            {
                caApi.UnInit();
                mutex.ReleaseMutex();
                throw ex;
            }
        }

        /// <summary>
        /// Runs FileEnvelopeSign with the certificate from certFile, passing fileName as both of
        /// its path arguments. Nothing is returned, and a failed certificate load or signing step
        /// raises a CAException.
        /// </summary>
        public static void Sign(string fileName,
                                string password, string keyFile,
                                string certFile, string certChainFile, CALoadType loadType)
        {
            //解决CA多线程访问时的问题
            Mutex mutex = new Mutex(false, GetCAMutexString());
            mutex.WaitOne();
            CAAPI caApi = new CAAPI(GetDeviceID(loadType), GetDeviceID(loadType), (uint)CAAPI.LoadType.LOAD_CERT_FROM_BLANK);

            //装载证书
            if (!caApi.Init(keyFile, password, certChainFile))
            {
                mutex.ReleaseMutex();
                throw new CAException("证书初始化失败！", caApi.caRet, loadType);
            }

            try
            {
                byte[] cert;

                if (caApi.LoadCert(certFile, out cert))
                {
                    //对文件签名
                    if (!caApi.FileEnvelopeSign(fileName, fileName, cert))
                        throw new CAException("证书签名失败！", caApi.caRet, loadType);
                }
                else
                    throw new CAException("装载证书失败！", caApi.caRet, loadType);

                caApi.UnInit();
                mutex.ReleaseMutex();
            }
            catch (Exception ex)
            {
                caApi.UnInit();
                mutex.ReleaseMutex();
                throw ex;
            }
        }

        /// <summary>
        /// 验证CA有效性
        /// </summary>
        /// <param name="certFile"></param>
        /// <param name="loadType"></param>
        /// <returns></returns>

        public static bool CertStatus(string certFile, CALoadType loadType)
        {
            //解决CA多线程访问时的问题
            Mutex mutex = new Mutex(false, GetCAMutexString());
            mutex.WaitOne();

            //定义一个新的CA对象
            CAAPI caApi = new CAAPI();

            // Init gets empty key, password and chain arguments, so no password is needed here,
            // and the device type is set only after Init, from loadType.
            if (!caApi.Init("", "", ""))
            {
                mutex.ReleaseMutex();
                throw new CAException("证书初始化失败！", caApi.caRet, loadType);
            }

            try
            {
                caApi.OtherCertDeviceType = GetDeviceID(loadType);

                byte[] Certificate;
                // The result is true only when LoadCert reports success and the certificate bytes
                // are non-null.
                bool result = caApi.LoadCert(certFile, out Certificate);

                if (Certificate == null)
                    result = false;

                caApi.UnInit();
                mutex.ReleaseMutex();

                return result;
            }
            catch (Exception ex)
            {
                caApi.UnInit();
                mutex.ReleaseMutex();
                throw ex;
            }
        }

        /// <summary>
        /// Opens the session from keyFile, password and chainFile, loads certFile (throwing if that
        /// fails), and decrypts encryptedBytes with Expose. The input is plain enveloped data,
        /// without the signature prefix that EncrytAndSign adds.
        /// </summary>
        public static byte[] Decrypt(byte[] encryptedBytes, string password, string keyFile,
                string chainFile, string certFile, CALoadType loadType)
        {
            //解决CA多线程访问时的问题
            Mutex mutex = new Mutex(false, GetCAMutexString());
            mutex.WaitOne();
            byte[] bytes;

            CAAPI caApi = new CAAPI(GetDeviceID(loadType), GetDeviceID(loadType), (uint)CAAPI.LoadType.LOAD_CERT_FROM_BLANK);

            //装载证书
            if (!caApi.Init(keyFile, password, chainFile))
            {
                mutex.ReleaseMutex();
                throw new CAException("证书初始化失败！", caApi.caRet, loadType);
            }

            try
            {
                byte[] cert;
                if (!caApi.LoadCert(certFile, out cert))
                    throw new CAException("装载证书失败！", caApi.caRet, loadType);

                bool b = caApi.VerifyCert(cert);

                //解密
                if (!caApi.Expose(encryptedBytes, out bytes))
                    throw new CAException("解密失败！", caApi.caRet, loadType);

                caApi.UnInit();
                mutex.ReleaseMutex();
                return bytes;
            }
            catch (Exception ex)
            {
                caApi.UnInit();
                mutex.ReleaseMutex();
                throw ex;
            }
        }

        /// <summary>
        /// Reverses EncrytAndSign: the first 128 bytes are the signature and the rest is enveloped
        /// data. The signature is checked over the enveloped bytes against the certfile certificate
        /// before Expose runs, so a bad signature stops the call before any decryption.
        /// </summary>
        public static byte[] VerifyAndDecryt(byte[] signencryedbytes, string password, string keyfile, string chainfile, string certfile, CALoadType caloadtype)
        {
            //解决CA多线程访问时的问题
            Mutex mutex = new Mutex(false, GetCAMutexString());
            mutex.WaitOne();
            CAAPI caApi = new CAAPI(GetDeviceID(caloadtype), GetDeviceID(caloadtype), (uint)CAAPI.LoadType.LOAD_CERT_FROM_BLANK);

            //装载证书
            if (!caApi.Init(keyfile, password, chainfile))
            {
                mutex.ReleaseMutex();
                throw new CAException("证书初始化失败！", caApi.caRet, caloadtype);
            }

            try
            {
                byte[] mgdBytes;
                byte[] cert;
                if (!caApi.LoadCert(certfile, out cert))
                    throw new CAException("装载证书失败！", caApi.caRet, caloadtype);

                bool b = caApi.VerifyCert(cert);

                byte[] bytes = new byte[128];
                // Null input, or input shorter than 128 bytes, is rejected with ArgumentException.
                // Exactly 128 bytes passes and leaves an empty data part. Example: 428 bytes split
                // into a 128-byte signature and 300 data bytes.
                if (signencryedbytes == null || signencryedbytes.Length < bytes.Length)
                    throw new ArgumentException("签名数据格式错误！");
                byte[] encryBytes = new byte[signencryedbytes.Length - bytes.Length];
                Array.Copy(signencryedbytes, 0, bytes, 0, bytes.Length);
                Array.Copy(signencryedbytes, bytes.Length, encryBytes, 0, encryBytes.Length);
                if (!caApi.VerifySign(encryBytes, bytes, cert))
                    throw new CAException("验证失败！", caApi.caRet, caloadtype);

                //解密
                if (!caApi.Expose(encryBytes, out mgdBytes))
                    throw new CAException("解密失败！", caApi.caRet, caloadtype);
                caApi.UnInit();
                mutex.ReleaseMutex();
                return mgdBytes;
            }
            catch (Exception ex)
            {                
                caApi.UnInit();
                mutex.ReleaseMutex();
                throw ex;
            }
        }

        /// <summary>
        /// Parses the three length-prefixed parts written by EncrytAndSignWithAbstract, in the
        /// order DER, enveloped data, PEM signature, then decrypts and verifies. The signature is
        /// checked against the certificate from certfile.
        /// </summary>
        public static byte[] VerifyAndDecrytWithAbstract(byte[] signencryedbytes, string password, string keyfile, string chainfile, string certfile, CALoadType caloadtype)
        {
            //解决CA多线程访问时的问题
            Mutex mutex = new Mutex(false, GetCAMutexString());
            mutex.WaitOne();
            CAAPI caApi = new CAAPI(GetDeviceID(caloadtype), GetDeviceID(caloadtype), (uint)CAAPI.LoadType.LOAD_CERT_FROM_BLANK);

            //装载证书
            if (!caApi.Init(keyfile, password, chainfile))
            {
                mutex.ReleaseMutex();
                throw new CAException("证书初始化失败！", caApi.caRet, caloadtype);
            }

            try
            {
                byte[] mgdBytes;
                byte[] cert;
                if (!caApi.LoadCert(certfile, out cert))
                    throw new CAException("装载证书失败！", caApi.caRet, caloadtype);

                bool b = caApi.VerifyCert(cert);

                //得到用户自身证书的长度
                byte[] wzbyte = new byte[4];
                // Each length read below is compared with what remains before any array is sized
                // from it. A negative or oversized length therefore becomes an ArgumentException
                // rather than an out-of-range copy.
                if (signencryedbytes == null || signencryedbytes.Length < 4)
                    throw new ArgumentException("签名数据格式错误！");
                Array.Copy(signencryedbytes, 0, wzbyte, 0, 4);
                int isign = StaticLib.ArrayToInt(wzbyte);
                // The DER needs isign bytes after its own prefix, plus 4 more for the data length.
                // Example: a 1412-byte input allows a DER length of up to 1404.
                if (isign < 0 || isign > signencryedbytes.Length - 4 - 4)
                    throw new ArgumentException("签名数据格式错误！");
                //取出Der
                byte[] der = new byte[isign];
                Array.Copy(signencryedbytes, 4, der, 0, isign);

                //得到加密数据
                Array.Copy(signencryedbytes, 4 + isign, wzbyte, 0, 4);
                isign = StaticLib.ArrayToInt(wzbyte);
                // The room left for the data is the total minus the DER prefix, the DER, the data
                // prefix and the PEM prefix.
                if (isign < 0 || isign > signencryedbytes.Length - 4 - der.Length - 4 - 4)
                    throw new ArgumentException("签名数据格式错误！");
                byte[] en = new byte[isign];
                Array.Copy(signencryedbytes, 4 + der.Length + 4, en, 0, isign);

                //得到pem格式的签名数据
                Array.Copy(signencryedbytes, 4 + der.Length + 4 + en.Length, wzbyte, 0, 4);
                isign = StaticLib.ArrayToInt(wzbyte);
                // The PEM signature may use all remaining bytes; anything after it is never read.
                if (isign < 0 || isign > signencryedbytes.Length - 4 - der.Length - 4 - en.Length - 4)
                    throw new ArgumentException("签名数据格式错误！");
                byte[] pemsign = new byte[isign];
                Array.Copy(signencryedbytes, 4 + der.Length + 4 + en.Length + 4, pemsign, 0, isign);

                //解密
                if (!caApi.Expose(en, out mgdBytes))
                    throw new CAException("解密失败！", caApi.caRet, caloadtype);

                // The signature covers the plaintext, so verification has to follow Expose. A
                // failed check throws and the decrypted bytes are not returned.
                if (!caApi.VerifySign(mgdBytes, pemsign, cert))
                    throw new CAException("验证失败！", caApi.caRet, caloadtype);
                caApi.UnInit();
                mutex.ReleaseMutex();
                return mgdBytes;
            }
            catch (Exception ex)
            {                
                caApi.UnInit();
                mutex.ReleaseMutex();
                throw ex;
            }

        }

        /// <summary>
        /// 取得CA有效期
        /// </summary>
        /// <param name="CAFile"></param>
        /// <param name="loadType"></param>
        /// <returns></returns>
        public static DateTime GetCAExpireDate(String CAFile, CALoadType loadType)
        {
            // Reads the ValidBeforeTime attribute of the certificate without a key, password or
            // mutex. The device type is set after Init, from loadType.
            CAAPI _caUtility = new CAAPI();
            _caUtility.Init(string.Empty, string.Empty, string.Empty);

            byte[] bytesValue = null;
            try
            {
                _caUtility.OtherCertDeviceType = CAUtility.GetDeviceID(loadType);
                _caUtility.OtherCertDeviceType = CAUtility.GetDeviceID(loadType);

                byte[] cert;
                _caUtility.LoadCert(CAFile, out cert);

                if (!_caUtility.GetCertInfo(cert, (ushort)CAAPI.CertAttriconst.ValidBeforeTime, out bytesValue))
                {
                    throw new CAException("无法获取证书信息！", _caUtility.caRet, loadType);
                }
                _caUtility.UnInit();
            }
            catch (Exception ex)
            {
                _caUtility.UnInit();
                throw ex;
            }

            // Only the first 8 characters of the Encoding.Default text are parsed as yyyyMMdd,
            // after the session is closed. A shorter string makes Substring throw, non-matching
            // text makes ParseExact throw, and a null or empty value gives DateTime.MinValue.
            if (bytesValue != null && bytesValue.Length > 0)
                return DateTime.ParseExact(Encoding.Default.GetString(bytesValue).Substring(0, 8), "yyyyMMdd", null);
            else
                return DateTime.MinValue;
        }

        /// <summary>
        /// 取证书有效起始/终止日期
        /// [0] - 起始日期; [1] - 终止日期
        /// </summary>
        /// <param name="CAFile"></param>
        /// <param name="loadType"></param>
        /// <returns></returns>
        public static DateTime[] GetCADates(String CAFile, CALoadType loadType)
        {
            // Same pattern as GetCAExpireDate, but reads both ValidBeforeStartTime and
            // ValidBeforeTime in one session; if either read fails, a CAException is thrown.
            CAAPI _caUtility = new CAAPI();
            _caUtility.Init(string.Empty, string.Empty, string.Empty);

            DateTime[] ret = new DateTime[2];

            byte[] thebyte1, thebyte2;
            try
            {
                _caUtility.OtherCertDeviceType = CAUtility.GetDeviceID(loadType);

                byte[] cert;
                _caUtility.LoadCert(CAFile, out cert);

                if (!_caUtility.GetCertInfo(cert, (ushort)CAAPI.CertAttriconst.ValidBeforeStartTime, out thebyte1))
                {
                    throw new CAException("无法获取证书信息！", _caUtility.caRet, loadType);
                }
                if (!_caUtility.GetCertInfo(cert, (ushort)CAAPI.CertAttriconst.ValidBeforeTime, out thebyte2))
                {
                    throw new CAException("无法获取证书信息！", _caUtility.caRet, loadType);
                }
                _caUtility.UnInit();
            }
            catch (Exception ex)
            {
                _caUtility.UnInit();
                throw ex;
            }

            // Each date is parsed from its first 8 characters as yyyyMMdd. A null or empty
            // attribute leaves that slot at DateTime.MinValue, so callers must read MinValue as
            // unknown.
            ret[0] = thebyte1 != null && thebyte1.Length > 0 ? DateTime.ParseExact(Encoding.Default.GetString(thebyte1).Substring(0, 8), "yyyyMMdd", null) : DateTime.MinValue;
            ret[1] = thebyte2 != null && thebyte2.Length > 0 ? DateTime.ParseExact(Encoding.Default.GetString(thebyte2).Substring(0, 8), "yyyyMMdd", null) : DateTime.MinValue;

            return ret;
        }

        public static bool ExistUSB()
        {
            // Takes no mutex and ignores the certificate bytes; whether a key is present is
            // decided from caRet alone after LoadCert.
            bool flag = false;
            CAAPI _caUtility = new CAAPI();
            _caUtility.Init(string.Empty, string.Empty, string.Empty);
            _caUtility.OtherCertDeviceType = CAUtility.GetDeviceID(CALoadType.USB);

            byte[] cert;
            _caUtility.LoadCert(USBKeyFile, out cert);

            // Any code other than the config, private-key-device and device-port errors, success
            // included, counts as a key being present and is logged as "0x" followed by the code
            // in lowercase hex.
            if (_caUtility.caRet != CAAPI.CAErr.SE_ERROR_READ_CONFIG && _caUtility.caRet != CAAPI.CAErr.SE_ERROR_PRIVATE_KEY_DEV && _caUtility.caRet != CAAPI.CAErr.SE_ERROR_DEVICE_PORT)
            {
                StaticLib.WriteLog("0x" + _caUtility.caRet.ToString("x"));
                flag = true;
            }
            _caUtility.UnInit();
            return flag;
        }

        /// <summary>
        /// Shows a warning, with owner as the dialog parent and the product name as title, asking
        /// the user to remove the CA certificate after leaving the program. Nothing is shown when
        /// ExistUSB returns false.
        /// </summary>
        public static void CheckUSB(IWin32Window owner)
        {
            if (ExistUSB())
                MessageBox.Show(owner, "你已退出" + Application.ProductName + "，为了您的账户安全，请及时将CA证书从电脑上取下。", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);                
        }

        /// <summary>
        /// 取得CA的ID
        /// </summary>
        /// <param name="caFile">CA证书文件名</param>
        /// <param name="loadType">装载方式</param>
        /// <returns>ID</returns>
        public static string GetID(String caFile, CALoadType loadType)
        {
            // Reads the ID from the certificate without a key, password or mutex. A null
            // certificate leaves id empty, which is then reported as a CAException.
            CAAPI _caUtility = new CAAPI();

            _caUtility.Init(string.Empty, string.Empty, string.Empty);

            try
            {
                _caUtility.OtherCertDeviceType = CAUtility.GetDeviceID(loadType);
                _caUtility.OtherCertDeviceType = CAUtility.GetDeviceID(loadType);
                byte[] cert;
                _caUtility.LoadCert(caFile, out cert);
                string id = string.Empty;
                if (cert != null)
                    id = _caUtility.GetID(cert);

                _caUtility.UnInit();

                if (id.Length == 0)
                    throw new CAException("无法获取证书信息！", _caUtility.caRet, loadType);

                // An 8-character ID with a leading zero loses that zero, so "01234567" becomes
                // "1234567"; any other ID is returned unchanged.
                if (id.Length == 8 && id.StartsWith("0"))
                    id = id.Substring(1);

                return id;
            }
            catch (Exception ex)
            {
                _caUtility.UnInit();
                throw ex;
            }
        }

        public static string GetIDNoInit()
        {
            // Applies the same ID rules as GetID, but to the shared usbCAAPI with an empty file
            // name. It needs a prior successful InitialUSB and takes no mutex.
            byte[] cert;
            usbCAAPI.LoadCert(string.Empty, out cert);
            string id = string.Empty;
            if (cert != null)
                id = usbCAAPI.GetID(cert);

            if (id.Length == 0)
                throw new CAException("无法获取证书信息！", usbCAAPI.caRet, CALoadType.USB);

            if (id.Length == 8 && id.StartsWith("0"))
                id = id.Substring(1);

            return id;
        }

        /// <summary>
        /// 取得完整的CA信息.
        /// </summary>
        /// <param name="CAFile"></param>
        /// <param name="loadType"></param>
        /// <returns></returns>
        public static AllCertInfo GetCAInfos(String CAFile, CALoadType loadType)
        {
            // Holds the mutex while reading all certificate fields into an AllCertInfo. A null
            // certificate returns null without error, but a certificate whose fields come back
            // null throws CAException.
            Mutex mutex = new Mutex(false, GetCAMutexString());
            mutex.WaitOne();
            CAAPI _caUtility = new CAAPI();

            _caUtility.Init(string.Empty, string.Empty, string.Empty);

            AllCertInfo caInfos = null;
            try
            {
                _caUtility.OtherCertDeviceType = CAUtility.GetDeviceID(loadType);
                _caUtility.OtherCertDeviceType = CAUtility.GetDeviceID(loadType);
                byte[] cert;
                _caUtility.LoadCert(CAFile, out cert);
                if (cert != null)
                {
                    _caUtility.GetAllCertInfo(cert, out caInfos);
                    if (caInfos == null)
                        throw new CAException("无法获取证书信息！", _caUtility.caRet, loadType);
                }

                _caUtility.UnInit();
                mutex.ReleaseMutex();
                return caInfos;
            }
            catch (Exception ex)
            {
                _caUtility.UnInit();
                mutex.ReleaseMutex();
                throw ex;
            }
        }

        /// <summary>
        /// 获取USB中的CA信息，但不进行初始化
        /// </summary>
        /// <returns></returns>
        public static AllCertInfo GetCAInfosNoInit()
        {
            // Reads fields from the shared usbCAAPI with no null checks, so the result is null
            // whenever GetAllCertInfo leaves caInfos null. Needs a prior InitialUSB.
            byte[] cert;
            usbCAAPI.LoadCert(string.Empty, out cert);
            AllCertInfo caInfos;
            usbCAAPI.GetAllCertInfo(cert, out caInfos);

            return caInfos;
        }
        /// <summary>
        /// 取得用户证书的路径
        /// </summary>
        /// <param name="caloadtype"></param>
        /// <param name="cadirectory"></param>
        /// <returns></returns>
        public static string GetUserCertFileName(CALoadType caloadtype, string cadirectory)
        {
            // USB uses the fixed name "usb1"; every other type uses UserCert.der inside
            // cadirectory.
            return (caloadtype == CALoadType.USB) ? "usb1" : Path.Combine(cadirectory, CAUtility.UserCertFileName);
        }


        public static uint GetDeviceID(CALoadType loadType)
        {
            // Only USB maps to the key device. File and every other value, including undefined
            // ones, map to SD_DEV_SOFT.
            switch (loadType)
            {
                case CALoadType.USB: return (uint)CAAPI.DevType.SD_DEV_USBKEY;
            }
            return (uint)CAAPI.DevType.SD_DEV_SOFT;
        }


        /// <summary>
        /// 取得证书的JiJianJuID
        /// </summary>
        /// <param name="certFile"></param>
        /// <param name="loadType"></param>
        /// <returns></returns>
        public static string VerifyUserCert(String certFile, CALoadType loadType)
        {
            // Unlike the other helpers, the device type is set before Init. The string returned is
            // whatever GetJiJianJuID writes to strjjjid.
            Mutex mutex = new Mutex(false, GetCAMutexString());
            mutex.WaitOne();
            CAAPI _caUtility = new CAAPI();
            _caUtility.OtherCertDeviceType = CAUtility.GetDeviceID(loadType);
            _caUtility.Init("", "", "");
            try
            {
                byte[] derusercert;
                _caUtility.LoadCert(certFile, out derusercert);
                string strjjjid;
                _caUtility.GetJiJianJuID(derusercert, out strjjjid); 
                _caUtility.UnInit();
                mutex.ReleaseMutex();
                return strjjjid;
            }
            catch (Exception ex)
            {
                _caUtility.UnInit();
                mutex.ReleaseMutex();
                throw ex;
            }
        }

        public static CALoadType GetCALoadType(string caloadtypestring)
        {
            // Null or empty text falls back to USB, as does any string Enum.Parse rejects.
            // Matching ignores case, so "file" gives File; Enum.Parse also accepts numeric
            // strings, which can yield values with no named member.
            if (caloadtypestring == null || caloadtypestring == String.Empty)
                return CALoadType.USB;

            try
            {
                return (CALoadType)Enum.Parse(typeof(CALoadType), caloadtypestring, true);
            }
            catch
            {
                return CALoadType.USB;
            }
        }

        /// <summary>
        /// Returns the name to pass on as the key file: "USB" for USB; for File, the bare file name
        /// after the key file and the UserCert.der beside it are copied into cadirectory,
        /// overwriting; otherwise cafilename unchanged.
        /// </summary>
        public static string LoadCA(CALoadType caloadtype, string cafilename, string cadirectory)
        {
            string strcafilename;
            switch (caloadtype)
            {
                case CALoadType.USB:
                    strcafilename = USBKeyFile;
                    break;

                case CALoadType.File:
                    FileInfo info = new FileInfo(cafilename);
                    // The key is copied before the certificate is looked for, so when UserCert.der
                    // is missing the exception comes after the key copy has already been made.
                    File.Copy(cafilename, Path.Combine(cadirectory, info.Name), true);
                    string str2 = Path.Combine(info.DirectoryName, CAUtility.UserCertFileName);
                    if (File.Exists(str2))
                    {
                        File.Copy(str2, Path.Combine(cadirectory, CAUtility.UserCertFileName), true);
                    }
                    else
                    {
                        throw new Exception("指定路径下未找到CA证书公钥！");
                    }
                    strcafilename = info.Name;
                    break;

                default:
                    strcafilename = cafilename;
                    break;
            }
            return strcafilename;
        }


        /// <summary>
        /// 初始化USB认证
        /// </summary>
        /// <param name="password"></param>
        public static void InitialUSB(string password)
        {
            // Replaces the shared usbCAAPI used by the NoInit methods with a USB-key session and
            // initialises it with the password; no mutex is taken. If Init fails, usbCAAPI still
            // refers to the new object and the exception carries its caRet.
            usbCAAPI = new CAAPI((uint)CAAPI.DevType.SD_DEV_USBKEY, (uint)CAAPI.DevType.SD_DEV_USBKEY, (uint)CAAPI.DevType.SD_DEV_USBKEY);

            //装载证书
            if (!usbCAAPI.Init(CAUtility.USBKeyFile, password, ""))
                throw new CAException("证书初始化失败！", usbCAAPI.caRet, CALoadType.USB);
        }

        /// <summary>
        /// 反初始化USB认证
        /// </summary>
        public static void UnInitialUSB()
        {
            // Closes the shared session. Calling this before any InitialUSB throws
            // NullReferenceException, because usbCAAPI is still null.
            usbCAAPI.UnInit();
        }
    }

    /// <summary>
    /// CA认证异常
    /// </summary>
    public class CAException : Exception
    {
        /// <summary>
        /// Numeric value of the CAErr passed to the constructor.
        /// </summary>
        public uint ErrorCode;
        public string TeldafenMessage;

        /// <summary>
        /// 取得CA异常
        /// </summary>
        /// <param name="message">本地消息</param>
        /// <param name="errorCode">CA错误代码</param>
        public CAException(string message, CAAPI.CAErr errorCode, CALoadType loadType)
        {
            // Builds the text from the caller's message, a CRLF, CAAPI's description of the code,
            // and the code in hex inside "(0x" and ")". The text is kept in TeldafenMessage; the
            // base Exception is constructed without a message.
            this.TeldafenMessage = string.Concat(new object[] { message, "\r\n", CAAPI.GetErrorMessage((uint)errorCode), "(0x", errorCode.ToString("x"), ")" });
            this.ErrorCode = (uint)errorCode;
        }
    }
}

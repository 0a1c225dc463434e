/*
 * Opens a TWAIN data source's own settings dialog through the data source manager's DSM_Entry.
 * InitTwain opens the manager with the active form as parent. It finds the source: the default
 * one, or the first whose ProductName matches. It opens that source, enables it in
 * user-interface-only mode, then disables and closes it and closes the manager. Nested finally
 * blocks make each close run once its matching open has succeeded. The application TwIdentity
 * built in the constructor is passed as the origin on every call, so one CommonScan instance
 * carries the same identity through the whole sequence.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.ScannerBase.Twain
{
    /// <summary>
    /// 通用 TWAIN 扫描仪：经 TWAIN 数据源管理器（TWAIN_32.dll）打开扫描仪（数据源）
    /// </summary>
    public class CommonScan
    {
        /// <summary>
        /// Group, data-argument and message codes used with DSM_Entry; TWRC_SUCCESS is the only
        /// return value treated as success.
        /// </summary>
        private const uint DG_CONTROL = 1;
        private const ushort DAT_IDENTITY = 3;
        private const ushort DAT_PARENT = 4;
        private const ushort DAT_USERINTERFACE = 9;
        private const ushort MSG_GETDEFAULT = 3;
        private const ushort MSG_GETFIRST = 4;
        private const ushort MSG_GETNEXT = 5;
        private const ushort MSG_OPENDSM = 0x301;
        private const ushort MSG_CLOSEDSM = 0x302;
        private const ushort MSG_OPENDS = 0x401;
        private const ushort MSG_CLOSEDS = 0x402;
        private const ushort MSG_DISABLEDS = 0x501;
        private const ushort MSG_ENABLEDSUIONLY = 0x503;
        private const ushort TWRC_SUCCESS = 0;

        /// <summary>
        /// Pack 2 matches the TWAIN structure alignment. Each 34-character string is a fixed inline
        /// buffer, so field order and sizes must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
        private class TwIdentity
        {
            public uint Id;
            public ushort MajorNum;
            public ushort MinorNum;
            public ushort Language;
            public ushort Country;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)] public string Info;
            public ushort ProtocolMajor;
            public ushort ProtocolMinor;
            public uint SupportedGroups;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)] public string Manufacturer;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)] public string ProductFamily;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)] public string ProductName;
        }

        /// <summary>
        /// ShowUI and ModalUI are 16-bit TWAIN booleans; hParent carries the parent window handle.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        private struct TwUserInterface
        {
            public ushort ShowUI;
            public ushort ModalUI;
            public IntPtr hParent;
        }

        /// <summary>
        /// The same native entry is declared under three signatures, one per kind of data argument:
        /// a window handle, another identity, or a user-interface block.
        /// </summary>
        [DllImport("TWAIN_32.dll", EntryPoint = "DSM_Entry")]
        private static extern ushort DsmParent([In, Out] TwIdentity origin, IntPtr zero, uint dg, ushort dat, ushort msg, ref IntPtr hwnd);

        [DllImport("TWAIN_32.dll", EntryPoint = "DSM_Entry")]
        private static extern ushort DsmIdentity([In, Out] TwIdentity origin, IntPtr zero, uint dg, ushort dat, ushort msg, [In, Out] TwIdentity source);

        [DllImport("TWAIN_32.dll", EntryPoint = "DSM_Entry")]
        private static extern ushort DsmUserInterface([In, Out] TwIdentity origin, [In, Out] TwIdentity source, uint dg, ushort dat, ushort msg, ref TwUserInterface ui);

        /// <summary>
        /// Passed as origin to every call; being a class marshalled In/Out, changes the manager
        /// writes into it are kept.
        /// </summary>
        private TwIdentity application = new TwIdentity();

        public CommonScan()
        {
            application.MajorNum = 1;
            application.Info = Application.ProductVersion;
            application.ProtocolMajor = 1;
            application.ProtocolMinor = 9;
            application.SupportedGroups = 3;
            application.Manufacturer = "Prisavex";
            application.ProductFamily = "Ralnevio";
            application.ProductName = Application.ProductName;
        }

        /// <summary>
        /// 打开名为 dsName 的扫描仪（空时为默认扫描仪）的设置界面
        /// </summary>
        public void InitTwain(string dsName)
        {
            // With no active form the parent handle is zero.
            IntPtr parent = Form.ActiveForm != null ? Form.ActiveForm.Handle : IntPtr.Zero;
            if (DsmParent(application, IntPtr.Zero, DG_CONTROL, DAT_PARENT, MSG_OPENDSM, ref parent) != TWRC_SUCCESS)
                throw new ScannerException("不能打开 TWAIN 数据源管理器");
            try
            {
                TwIdentity source = FindSource(dsName);
                if (DsmIdentity(application, IntPtr.Zero, DG_CONTROL, DAT_IDENTITY, MSG_OPENDS, source) != TWRC_SUCCESS)
                    throw new ScannerException("不能打开扫描仪 " + source.ProductName);
                try
                {
                    TwUserInterface ui = new TwUserInterface();
                    // ShowUI and ModalUI at 1 with MSG_ENABLEDSUIONLY ask the source for its
                    // settings dialog only, not for an image transfer.
                    ui.ShowUI = 1;
                    ui.ModalUI = 1;
                    ui.hParent = parent;
                    if (DsmUserInterface(application, source, DG_CONTROL, DAT_USERINTERFACE, MSG_ENABLEDSUIONLY, ref ui) != TWRC_SUCCESS)
                        throw new ScannerException("扫描仪 " + source.ProductName + " 不能显示设置界面");
                    // The result is not checked; the source is closed in the finally below either
                    // way.
                    DsmUserInterface(application, source, DG_CONTROL, DAT_USERINTERFACE, MSG_DISABLEDS, ref ui);
                }
                finally
                {
                    // Runs only after the source opened, because a failed open throws before this
                    // try is entered.
                    DsmIdentity(application, IntPtr.Zero, DG_CONTROL, DAT_IDENTITY, MSG_CLOSEDS, source);
                }
            }
            finally
            {
                // Runs only after the manager opened, for the same reason; it is handed the same
                // parent handle used to open it.
                DsmParent(application, IntPtr.Zero, DG_CONTROL, DAT_PARENT, MSG_CLOSEDSM, ref parent);
            }
        }

        private TwIdentity FindSource(string dsName)
        {
            TwIdentity source = new TwIdentity();
            // A null or empty name asks the manager for its default source.
            if (dsName == null || dsName.Length == 0)
            {
                if (DsmIdentity(application, IntPtr.Zero, DG_CONTROL, DAT_IDENTITY, MSG_GETDEFAULT, source) != TWRC_SUCCESS)
                    throw new ScannerException("没有安装 TWAIN 扫描仪");
                return source;
            }
            ushort msg = MSG_GETFIRST;
            // MSG_GETFIRST, then MSG_GETNEXT, walk the installed sources into one TwIdentity that
            // each call overwrites. The loop ends when the manager stops returning success.
            while (DsmIdentity(application, IntPtr.Zero, DG_CONTROL, DAT_IDENTITY, msg, source) == TWRC_SUCCESS)
            {
                // Exact, case-sensitive match on ProductName; the first matching source is
                // returned.
                if (source.ProductName == dsName)
                    return source;
                msg = MSG_GETNEXT;
            }
            throw new ScannerException("没有找到 TWAIN 扫描仪 " + dsName);
        }
    }
}

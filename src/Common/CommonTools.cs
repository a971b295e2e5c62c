/*
 * Declares native entry points and two window helpers built on the Win32 ones. Most entry points
 * forward UI events, replies, status and layout to MessageCenterUITrans.dll; the rest come from
 * Util.dll, gdi32, shell32, user32 and kernel32. ForceSetForegroundWindow briefly joins this
 * thread's input to the foreground window's thread around SetForegroundWindow. EnableBlur copies
 * an AccentPolicy into unmanaged memory and passes a pointer to it through
 * SetWindowCompositionAttribute.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace MessageCenterUI.Common
{
    class CommonTools
    {

        /// <summary>
        /// Strings marked LPWStr are passed as null-terminated UTF-16 pointers and I1 booleans as
        /// one byte, so the native signatures must use the same widths.
        /// </summary>
        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendUIStatusChange")]
        public static extern void SendUIStatusChange([MarshalAs(UnmanagedType.I1)]bool status);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendMessageReply")]
        public static extern void SendMessageReply([MarshalAs(UnmanagedType.LPWStr)]string guid, ConstDefine.REPLY_EVENT reply_event, [MarshalAs(UnmanagedType.LPWStr)]string para);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendClipboardReply")]
        public static extern void SendClipboardReply(ConstDefine.CLIPBOARD_REPLY_EVENT reply_event, [MarshalAs(UnmanagedType.LPWStr)]string para);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendDocReply")]
        public static extern void SendDocReply(ConstDefine.DOC_REPLY_EVENT reply_event, [MarshalAs(UnmanagedType.LPWStr)]string para);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendOpenHicenter")]
        public static extern void SendOpenHicenter([MarshalAs(UnmanagedType.LPWStr)]string para);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendToolsReply")]
        public static extern void SendToolsReply(ConstDefine.TOOLS_REPLY_EVENT reply_event, [MarshalAs(UnmanagedType.LPWStr)]string para);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendRefreshMessageRequire")]
        public static extern void SendRefreshMessageRequire();

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendUICloseTips")]
        public static extern void SendUICloseTips([MarshalAs(UnmanagedType.LPWStr)]string guid);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendUIClosePhoneTips")]
        public static extern void SendUIClosePhoneTips([MarshalAs(UnmanagedType.LPWStr)]string appName);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendUISelectPhoneTips")]
        public static extern void SendUISelectPhoneTips([MarshalAs(UnmanagedType.LPWStr)]string msgKey, [MarshalAs(UnmanagedType.I4)]int msgType);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendSyncRequire")]
        public static extern void SendSyncRequire(ConstDefine.PHONE_REPLY_EVENT reply_event, [MarshalAs(UnmanagedType.LPWStr)]string para);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendAuthorizeStatusSync")]
        public static extern void SendAuthorizeStatusSync(ConstDefine.PHONE_AUTHORIZE_TYPE type, ConstDefine.PHONE_AUTHORIZE_STATUS status);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "TransInit")]
        public static extern void TransInit();

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "TransUninit")]
        public static extern void TransUninit();

        /// <summary>
        /// items is passed as a pointer to the array's first float, with its count given separately
        /// in length; show_x and show_y are passed by reference, so the native side can write
        /// values back into the caller's variables.
        /// </summary>
        [DllImport("MessageCenterUITrans.dll", EntryPoint = "GetPowerChartImage")]
        public static extern IntPtr GetPowerChartImage(float[] items, int length, ConstDefine.ChartInfo chart_info, ref int show_x, ref int show_y);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "UnregisterIPCAllCallback")]
        public static extern void UnregisterIPCAllCallback();

        /// <summary>
        /// Releases a GDI object handle and returns false when the handle cannot be deleted.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "CreateProcessNormal")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool CreateProcessNormal([MarshalAs(UnmanagedType.LPWStr)]string exepath, [MarshalAs(UnmanagedType.LPWStr)]string para);

        /// <summary>
        /// The byte array is blittable, so it is pinned and passed directly, and writes into it
        /// reach the caller's buffer; length defaults to 256 regardless of the buffer size the
        /// caller allocates.
        /// </summary>
        [DllImport("MessageCenterUITrans.dll", EntryPoint = "GetCurUserRegistValue")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool GetCurUserRegistValue([MarshalAs(UnmanagedType.LPWStr)]string path, [MarshalAs(UnmanagedType.LPWStr)]string item, [MarshalAs(UnmanagedType.LPArray, SizeConst = 1024)] byte[] value, int length = 256);

        /// <summary>
        /// Returns an icon handle for the file named in lpIconPath; a StringBuilder is used because
        /// the API may write a path back into it, and lpiIcon receives an icon index.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr ExtractAssociatedIcon(IntPtr hInst,
     StringBuilder lpIconPath, out ushort lpiIcon);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendClipboardClear")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool SendClipboardClear();

        /// <summary>
        /// Unlike the other calls, both strings are marshaled as ANSI single-byte strings.
        /// </summary>
        [DllImport("MessageCenterUITrans.dll", EntryPoint = "DataReport")]
        public static extern void DataReport([MarshalAs(UnmanagedType.LPStr)]string id, [MarshalAs(UnmanagedType.LPStr)]string msg = "");

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendUILayoutSync")]
        public static extern void SendUILayoutSync(ConstDefine.UILayoutStatus_IPC message);

        [DllImport("MessageCenterUITrans.dll", EntryPoint = "SendAuthorizeRequire")]
        public static extern void SendAuthorizeRequire(ConstDefine.PHONE_AUTHORIZE_TYPE sync_type);

        /// <summary>
        /// Without a MarshalAs on the return value, the result is read as a four-byte Win32 BOOL.
        /// </summary>
        [DllImport("Util.dll", EntryPoint = "JudgeIsWhiteLogoMachineType")]
        public static extern bool JudgeIsWhiteLogoMachineType();

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr ProcessId);

        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();

        [DllImport("user32.dll")]
        private static extern bool AttachThreadInput(uint idAttach,
            uint idAttachTo, bool fAttach);

        //强制获得焦点
        public static bool ForceSetForegroundWindow(IntPtr hWnd)
        {
            // Passing IntPtr.Zero asks only for the thread id of the foreground window, not its
            // process id.
            uint foregroundId = GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
            uint appThreadId = GetCurrentThreadId();
            // Sharing input state with the thread that owns the current foreground window lets the
            // call below move the foreground, which Windows may otherwise refuse for a process
            // that is not in the foreground.
            AttachThreadInput(appThreadId, foregroundId, true);
            bool isOK = SetForegroundWindow(hWnd);
            // Detaches whatever SetForegroundWindow returned, so the two threads share input only
            // for the duration of this call.
            AttachThreadInput(appThreadId, foregroundId, false);
            return isOK;
        }


        [DllImport("user32.dll")]
        private static extern int SetWindowCompositionAttribute(IntPtr hwnd, ref WindowCompositionAttributeData data);

        internal enum AccentState
        {
            ACCENT_DISABLED = 1,
            ACCENT_ENABLE_GRADIENT = 0,
            ACCENT_ENABLE_TRANSPARENTGRADIENT = 2,
            ACCENT_ENABLE_BLURBEHIND = 3,
            ACCENT_INVALID_STATE = 4,
        }

        internal enum WindowCompositionAttribute
        {
            WCA_ACCENT_POLICY = 19
        }

        /// <summary>
        /// Default sequential layout matches the native structure: Data points to an unmanaged
        /// AccentPolicy and SizeOfData holds its size in bytes.
        /// </summary>
        internal struct WindowCompositionAttributeData
        {
            public WindowCompositionAttribute Attribute;
            public IntPtr Data;
            public int SizeOfData;
        }
        /// <summary>
        /// Four four-byte fields, so Marshal.SizeOf gives 16 bytes for this struct.
        /// </summary>
        internal struct AccentPolicy
        {
            public AccentState AccentState;
            public int AccentFlags;
            public int GradientColor;
            public int AnimationId;
        }

        public static void EnableBlur(Window window, bool enable)
        {
            var windowHelper = new WindowInteropHelper(window);

            // When enable is false, AccentState keeps its default value of zero and the policy is
            // still applied.
            var accent = new AccentPolicy();
            if (enable)
            {
                accent.AccentState = AccentState.ACCENT_ENABLE_BLURBEHIND;
            }

            var accentSize = Marshal.SizeOf(accent);
            // Unmanaged memory keeps the pointer stable while the native call reads it; it is
            // released right after the call.
            var accentPtr = Marshal.AllocHGlobal(accentSize);
            Marshal.StructureToPtr(accent, accentPtr, false);

            var data = new WindowCompositionAttributeData();
            data.Attribute = WindowCompositionAttribute.WCA_ACCENT_POLICY;
            data.SizeOfData = accentSize;
            data.Data = accentPtr;
             
            // WindowInteropHelper.Handle is zero until the window has created its native window,
            // so this must run after that point to have any effect.
            SetWindowCompositionAttribute(windowHelper.Handle, ref data);

            Marshal.FreeHGlobal(accentPtr);
        }
    }
}

/*
 * Forwards log messages at four levels to a native logging library and appends the calling class
 * and method. Each public LOGGER_ method passes straight to LogOut, which reads stack frame 2, the
 * code that called the LOGGER_ method.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Windows.Interop;

namespace MessageCenterUI.Common
{
    public class LogTools
    {
        private enum LOG_LEVEL
        {
            LOG_LEVEL_DEBUG,
            LOG_LEVEL_INFO,
            LOG_LEVEL_WARN,
            LOG_LEVEL_ERROR
        };

        [DllImport("MessageCenterUITrans.dll")]
        private static extern void Log(LOG_LEVEL level, [MarshalAs(UnmanagedType.LPWStr)] string message);

        [DllImport("MessageCenterUITrans.dll")]
        public static extern void StopLogger();

        public static void LOGGER_DEBUG(string message)
        {
            LogOut(LOG_LEVEL.LOG_LEVEL_DEBUG, message);
        }

        public static void LOGGER_INFO(string message)
        {
            LogOut(LOG_LEVEL.LOG_LEVEL_INFO, message);
        }

        public static void LOGGER_WARN(string message)
        {
            LogOut(LOG_LEVEL.LOG_LEVEL_WARN, message);
        }

        public static void LOGGER_ERROR(string message)
        {
            LogOut(LOG_LEVEL.LOG_LEVEL_ERROR, message);
        }

        private static void LogOut(LOG_LEVEL level, string message)
        {
            // Frame 0 is LogOut and frame 1 is the LOGGER_ wrapper, so calling LogOut from
            // anywhere else would record the wrong method.
            var method = new StackTrace().GetFrame(2).GetMethod();
            string class_name = method.ReflectedType.Name;
            string method_name = method.Name;

            StringBuilder log_full = new StringBuilder(1024);
            // The result reads message[Class.Method], e.g. "saved[MainWindow.OnSave]".
            log_full.Append(message);
            log_full.Append("[");
            log_full.Append(class_name);
            log_full.Append(".");
            log_full.Append(method_name);
            log_full.Append("]");

            Log(level, log_full.ToString());
        }
    }
}

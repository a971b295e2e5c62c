/*
 * Starts the WPF application. On startup it calls StopLogger and logs a start entry, then kills
 * another running copy of the same executable. It reads up to six positional command-line
 * arguments into the public static flags and the language resources. Finally it creates and shows
 * the main window and configures it from those flags. The argument order is fixed: open mode,
 * language, then the power, phone, record and right-to-left switches.
 */
using MessageCenterUI.Common;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;


namespace MessageCenterUI
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Set from the first argument: "/r" in any case makes it true, which leads to
        /// MainWindow.StartUp. "/n", any other value or no argument leaves it false, which leads to
        /// a close timer instead.
        /// </summary>
        public static bool wnd_show_tag = false;
        public static bool wnd_rtl_tag = false;
        /// <summary>
        /// These three default to true when their argument is absent; when present, only the exact
        /// string "1" keeps a feature on, so "0", "true" or " 1" all turn it off.
        /// </summary>
        public static bool is_support_power = true;
        public static bool is_support_phone = true;
        public static bool is_support_record = true;
        /// <summary>
        /// Each argument is read only when e.Args.Length exceeds its index; with three arguments,
        /// for example, open type, language and power are set while phone, record and RTL keep
        /// their defaults.
        /// </summary>
        const int MAIN_UI_OPEN_TYPE_INDEX = 0;
        const int MAIN_UI_MULTILANGUAGE_INDEX = 1;
        const int MAIN_UI_POWER_SUPPORT_INDEX = 2;
        const int MAIN_UI_PHONE_SUPPORT_INDEX = 3;
        const int MAIN_UI_RECORD_SUPPORT_INDEX = 4;
        const int MAIN_UI_LANGUAGE_RTL_INDEX = 5;
        /// <summary>
        /// Clears every merged dictionary before adding Language/&lt;language&gt;.xaml, so only the
        /// chosen language remains; an unsupported name leaves the resources untouched.
        /// </summary>
        void SetLanguage(string language)
        {
            if (UICommonTools.IsSupportLanguage(language))
            {
                ResourceDictionary dict = Application.LoadComponent(new Uri("Language/" + language + ".xaml", UriKind.Relative)) as ResourceDictionary;
                this.Resources.MergedDictionaries.Clear();
                this.Resources.MergedDictionaries.Add(dict);
            }
        }
        /// <summary>
        /// Skips the current process by Id and returns the first same-named process whose main
        /// module path equals this assembly's location with '/' turned into '\', or null if none
        /// matches.
        /// </summary>
        private static Process GetRunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(current.ProcessName);
            foreach (Process process in processes)
            {
                if (process.Id != current.Id)
                {
                    try
                    {
                        if (Assembly.GetExecutingAssembly().Location.Replace("/", "\\") == process.MainModule.FileName)
                        {
                            return process;
                        }
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {
                        // Another user's process, whose path cannot be read, is not taken as the
                        // old instance.
                    }
                }
            }
            return null;
        }
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            LogTools.StopLogger();
            LogTools.LOGGER_DEBUG("MessageCenterUI start");
            // A failed Kill is only logged as a warning, so startup continues even if the older
            // copy is still running.
            Process oldProcess = GetRunningInstance();
            if (oldProcess != null)
            {
                LogTools.LOGGER_DEBUG("kill before process");
                try
                {
                    oldProcess.Kill();
                }
                catch
                {
                    LogTools.LOGGER_WARN("kill process FAIL");
                }
            }

            if (e.Args.Length > MAIN_UI_OPEN_TYPE_INDEX)
            {
                LogTools.LOGGER_DEBUG("e.Args[0] is " + e.Args[MAIN_UI_OPEN_TYPE_INDEX]);
                if (e.Args[MAIN_UI_OPEN_TYPE_INDEX].ToLower() == "/r")
                {
                    wnd_show_tag = true;
                }
                else if (e.Args[MAIN_UI_OPEN_TYPE_INDEX].ToLower() == "/n")
                {
                    wnd_show_tag = false;
                }
            }
            if (e.Args.Length > MAIN_UI_MULTILANGUAGE_INDEX)
            {
                LogTools.LOGGER_DEBUG("e.Args[1] is " + e.Args[MAIN_UI_MULTILANGUAGE_INDEX]);
                SetLanguage(e.Args[MAIN_UI_MULTILANGUAGE_INDEX]);
            }
            if (e.Args.Length > MAIN_UI_POWER_SUPPORT_INDEX)
            {
                LogTools.LOGGER_DEBUG("e.Args[2] is " + e.Args[MAIN_UI_POWER_SUPPORT_INDEX]);
                is_support_power = e.Args[MAIN_UI_POWER_SUPPORT_INDEX] == "1";
            }
            if (e.Args.Length > MAIN_UI_PHONE_SUPPORT_INDEX)
            {
                LogTools.LOGGER_DEBUG("e.Args[3] is " + e.Args[MAIN_UI_PHONE_SUPPORT_INDEX]);
                is_support_phone = e.Args[MAIN_UI_PHONE_SUPPORT_INDEX] == "1";
            }
            if (e.Args.Length > MAIN_UI_RECORD_SUPPORT_INDEX)
            {
                LogTools.LOGGER_DEBUG("e.Args[4] is " + e.Args[MAIN_UI_RECORD_SUPPORT_INDEX]);
                is_support_record = e.Args[MAIN_UI_RECORD_SUPPORT_INDEX] == "1";
            }
            if (e.Args.Length > MAIN_UI_LANGUAGE_RTL_INDEX)
            {
                LogTools.LOGGER_DEBUG("e.Args[5] is " + e.Args[MAIN_UI_LANGUAGE_RTL_INDEX]);
                wnd_rtl_tag = e.Args[MAIN_UI_LANGUAGE_RTL_INDEX] == "1";
            }

            // The window is already shown when the layout, the start-up or close-timer choice, and
            // the RTL setting are applied to it.
            MainWindow main_wnd = new MainWindow();
            main_wnd.Show();

            main_wnd.InitToolsLayout(is_support_phone, is_support_record);
            if (wnd_show_tag)
            {
                main_wnd.StartUp();
            }
            else
            {
                main_wnd.SetCloseTimer(true);
            }
            if (wnd_rtl_tag)
            {
                main_wnd.SetRTL();
            }
        }
    }
}

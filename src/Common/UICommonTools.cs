/*
 * Static helpers for the UI. They get file-type icons from the Windows shell and keep them in a
 * per-extension cache, and they read locale and device settings from the per-user registry. Others
 * start tools and the native snipping function and report each use, or measure text.
 * SetHTMLLanguage connects the markup parser to WPF: it lays out the parsed runs both as a
 * FormattedText for measuring and as inlines in a TextBlock, and it falls back to plain text when
 * parsing throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using static MessageCenterUI.ConstDefine;

namespace MessageCenterUI.Common
{
    public class UICommonTools
    {
        private const int GET_ICON_RETRY_TIMES = 3;
        /// <summary>
        /// Icon cache keyed by "*" plus the lowercased extension. It is read and written only under
        /// icon_locker, and only successful lookups are stored.
        /// </summary>
        private static Dictionary<string, System.Windows.Media.Imaging.BitmapSource> dictionary_icon = new Dictionary<string, System.Windows.Media.Imaging.BitmapSource>();
        private static object icon_locker = new object();

        private const int ICON_WIDTH = 56;
        private const int ICON_HEIGHT = 56;
        private const string DEFAULT_FILE_IMAGE = "pack://application:,,,/MessageCenterUI;component/Resource/Image/ic_msg_Document.png";


        public enum SNIPPER_TYPE
        {
            SNIPPER_TYPE_RECT,
            SNIPPER_TYPE_WND,
            SNIPPER_TYPE_SCREEN,
            SNIPPER_TYPE_ARBITARY
        };

        [DllImport("MessageCenterUITrans.dll")]
        private static extern void OpenSnipper(SNIPPER_TYPE snipper_type);

        /// <summary>
        /// Asks the shell, through SHGetFileInfo with the given flags, for the icon index of the
        /// path and returns iIcon.
        /// </summary>
        private static int GetIconIndex(string pszFile)
        {
            SHFILEINFO sfi = new SHFILEINFO();
            Shell32.SHGetFileInfo(pszFile, 0, ref sfi, (uint)Marshal.SizeOf<SHFILEINFO>(sfi),
                0x4010u);
            return sfi.iIcon;
        }

        /// <summary>
        /// Fetches the shell image list selected by the constant 4 and returns an icon handle for
        /// the index, or IntPtr.Zero when no list comes back. The caller must destroy the returned
        /// handle.
        /// </summary>
        private static IntPtr GetJumboIcon(int iImage)
        {
            IImageList imageList = null;
            Guid IID_IImageList = new Guid("192B9D83-50FC-457B-90A0-2B82A8B5DAE1");
            Shell32.SHGetImageList(4, ref IID_IImageList, ref imageList);
            IntPtr handle = IntPtr.Zero;
            if(imageList != null)
            {
                imageList.GetIcon(iImage, Shell32.ILD_IMAGE | Shell32.ILD_TRANSPARENT, ref handle);
            }
            return handle;
        }

        /// <summary>
        /// Returns a cached or newly built icon for the file's type; e.g. "Report.PDF" is looked up
        /// as "*.pdf", and a name without an extension as "*".
        /// </summary>
        public static BitmapSource GetIconImageByFileName(string fileName)
        {
            if( string.IsNullOrEmpty(fileName))
            {
                LogTools.LOGGER_DEBUG("filename is null or empty");
                return new BitmapImage(new Uri(DEFAULT_FILE_IMAGE));
            }

            string file_extension = "*" + Path.GetExtension(fileName).ToLower();
            BitmapSource icon_image_source = null;
            lock (icon_locker)
            {
                if (dictionary_icon.ContainsKey(file_extension))
                {
                    icon_image_source = dictionary_icon[file_extension];
                }
                else
                {
                    int i = 0;
                    IntPtr iconHwnd = IntPtr.Zero;
                    // Makes up to GET_ICON_RETRY_TIMES (3) attempts. A failure is not cached, so a
                    // later call for the same extension asks the shell again.
                    do
                    {
                        iconHwnd = GetJumboIcon(GetIconIndex(file_extension));
                        if (iconHwnd != IntPtr.Zero)
                        {
                            // The bitmap is sized at 56x56 times the primary screen scale, e.g.
                            // 84x84 at a scale of 1.5.
                            System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(iconHwnd);

                            // 将图标转换为位图，并显示在控件上
                            icon_image_source = Imaging.CreateBitmapSourceFromHIcon(
                                icon.Handle,
                                new Int32Rect(0, 0, icon.Width, icon.Height),
                                BitmapSizeOptions.FromWidthAndHeight((int)Math.Round(ICON_WIDTH * PrimaryScreen.ScaleX), (int)Math.Round(ICON_HEIGHT * PrimaryScreen.ScaleY)));

                            // Frees the native icon handle from GetJumboIcon once the bitmap has
                            // been created.
                            Shell32.DestroyIcon(icon.Handle);
                            break;
                        }
                        else
                        {
                            i++;
                            LogTools.LOGGER_DEBUG("GetIconByFileName icon is null file_extension is" + file_extension + " and retry is " + i.ToString());
                        }
                    } while (i < GET_ICON_RETRY_TIMES);

                    if (icon_image_source != null)
                    {
                        dictionary_icon[file_extension] = icon_image_source;
                        return icon_image_source;
                    }
                    else
                    {
                        return new BitmapImage(new Uri(DEFAULT_FILE_IMAGE));
                    }
                }
            }
            return icon_image_source;
        }

        /// <summary>
        /// Reads the current user's LocaleName and rebuilds it from its first two and last two
        /// characters, e.g. "en-us" gives "en-US" and "zh-Hans-CN" gives "zh-CN", which is the form
        /// IsSupportLanguage compares.
        /// </summary>
        public static String GetLanguage()
        {
            string language = "";
            RegistryKey regkey1 = Registry.CurrentUser;
            RegistryKey regkeyModuleCostom = regkey1.OpenSubKey(@"Control Panel\International", true);
            if (regkeyModuleCostom != null)
            {
                language = regkeyModuleCostom.GetValue("LocaleName").ToString();
                regkeyModuleCostom.Close();
            }

            regkey1.Close();
            language = language.Substring(0, 2).ToLower() + "-" +
                            language.Substring(language.Length - 2, 2).ToUpper();

            return language;
        }

        /// <summary>
        /// Parses PairDeviceVersion as an unsigned number and returns true only when it is at or
        /// above the constant threshold. A missing or unparsable value leaves version at 0 and
        /// gives false.
        /// </summary>
        public static bool IsDeviceVersionMoreThanEMUI10()
        {
            System.UInt32 version = 0;

            RegistryKey regkey1 = Registry.CurrentUser;
            RegistryKey regkeyModuleCostom = regkey1.OpenSubKey(@"Software\Galvorio\PCManager\HiShare", true);
            if (regkeyModuleCostom != null)
            {
                System.UInt32.TryParse(Convert.ToString(regkeyModuleCostom.GetValue("PairDeviceVersion")), out version);

                if (version >= 0xA000064u)
                {
                    regkeyModuleCostom.Close();
                    return true;
                }
                regkeyModuleCostom.Close();
            }

            regkey1.Close();

            return false;
        }

        /// <summary>
        /// An exact, case-sensitive match against the thirteen tags listed, so "en-us" is not
        /// accepted.
        /// </summary>
        public static bool IsSupportLanguage(string language)
        {
            switch (language)
            {
                case "zh-CN":
                case "en-US":
                case "en-GB":
                case "es-MX":
                case "fr-FR":
                case "fr-CA":
                case "ar-SA":
                case "ru-RU":
                case "it-IT":
                case "ja-JP":
                case "de-DE":
                case "ko-KR":
                case "es-ES":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Passes a 256-byte buffer to CommonTools.GetCurUserRegistValue. On success the buffer is
        /// decoded as UTF-16 and cut at the first NUL, and a numeric string is cast straight to
        /// SNIPPER_TYPE, e.g. "1" gives SNIPPER_TYPE_WND. A failed read or a non-number gives
        /// SNIPPER_TYPE_RECT.
        /// </summary>
        public static SNIPPER_TYPE GetSnipperType()
        {
            Byte[] type = new byte[256];
            int size = 256;
            if (CommonTools.GetCurUserRegistValue(@"\Software\PCManager\MessageTips", "SniperType", type, size))
            {
                string value = Encoding.Unicode.GetString(type);
                value = value.Substring(0, value.IndexOf('\0'));
                int type_int = 0;
                if(int.TryParse(value, out type_int))
                {
                    return (SNIPPER_TYPE)type_int;
                }
                return SNIPPER_TYPE.SNIPPER_TYPE_RECT;
            }
            else
            {
                return SNIPPER_TYPE.SNIPPER_TYPE_RECT;
            }
        }

        /// <summary>
        /// Builds a path under skin/MBAMessageCenter/ in the app base directory; e.g. "&lt;img
        /// file='a.png'&gt;" gives that folder plus "a.png". Input without file=' or without a
        /// closing quote is appended whole.
        /// </summary>
        public static string FilepathToImageFullPath(string filepath)
        {
            string full_path = filepath;

            if( filepath.IndexOf("file='") != -1)
            {
                // The name runs from the quote after file=' to the next quote.
                int name_start = filepath.IndexOf("file='") + "file='".Length;
                int index = filepath.Substring(name_start).IndexOf("'");
                if( index != -1)
                {
                    full_path = filepath.Substring(name_start, index);
                }
            }
            
            return AppDomain.CurrentDomain.BaseDirectory + "skin/MBAMessageCenter/" + full_path;
        }

        /// <summary>
        /// Starts the tool and then reports the action. If Process.Start throws, no report is sent.
        /// </summary>
        public static void OpenCalc()
        {
            Process.Start("calc");
            CommonTools.DataReport(ConstDefine.DATA_REPORT_OPEN_CALC, "");
        }

        public static void OpenNotepad()
        {
            Process.Start("notepad");
            CommonTools.DataReport(ConstDefine.DATA_REPORT_OPEN_NOTEPAD, "");
        }

        /// <summary>
        /// Hands the snipping type to the native library and reports it as its integer value.
        /// </summary>
        public static void Snipper(SNIPPER_TYPE snipper_type)
        {
            OpenSnipper(snipper_type);
            CommonTools.DataReport(ConstDefine.DATA_REPORT_SNIPPER, ((int)snipper_type).ToString());
        }

        /// <summary>
        /// Builds a FormattedText with the text block's typeface and size that wraps at
        /// limit_width, so its Width and Height give the space that content would take.
        /// </summary>
        public static FormattedText GetNormalStringSize(string content, System.Windows.Controls.TextBlock textblock, double limit_width)
        {
            System.Windows.Media.Typeface typeface = new System.Windows.Media.Typeface(textblock.FontFamily, textblock.FontStyle, textblock.FontWeight, textblock.FontStretch);
            FormattedText formatText = new FormattedText(content, System.Threading.Thread.CurrentThread.CurrentCulture, FlowDirection.LeftToRight, typeface, textblock.FontSize, Brushes.Black);
            formatText.MaxTextWidth = limit_width;
            return formatText;
        }

        /// <summary>
        /// Starts exeName elevated through the shell's runas verb in the current directory. Any
        /// failure to start, such as a declined elevation prompt, is swallowed silently.
        /// </summary>
        public static void RunAsAdmin(string exeName, string para)
        {
            System.Diagnostics.ProcessStartInfo proc = new System.Diagnostics.ProcessStartInfo();
            proc.UseShellExecute = true;
            proc.WorkingDirectory = System.Environment.CurrentDirectory;
            proc.FileName = exeName;
            proc.Arguments = para;
            proc.Verb = "runas";

            try
            {
                System.Diagnostics.Process.Start(proc);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Renders markup into textblock and returns, through formatted_text, a FormattedText with
        /// the same plain text and styles for measuring. begin_index walks the joined text, so each
        /// run's styles land on that run's own character range.
        /// </summary>
        public static void SetHTMLLanguage(System.Windows.Controls.TextBlock textblock, string content, RoutedEventHandler click_event, double limit_width, out FormattedText formatted_text)
        {
            try
            {
                System.Windows.Media.Typeface typeface = new System.Windows.Media.Typeface(textblock.FontFamily, textblock.FontStyle, textblock.FontWeight, textblock.FontStretch);
                List<HTML_FONT_STYLE> list_html = HTMLLanguageConvert.GetHTMLFromString(content);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < list_html.Count; i++)
                {
                    sb.Append(list_html[i].content);
                }
                // The FormattedText holds the text without tags, so its ranges line up with the
                // runs' lengths.
                formatted_text = new FormattedText(sb.ToString(), System.Threading.Thread.CurrentThread.CurrentCulture, FlowDirection.LeftToRight, typeface, textblock.FontSize, Brushes.Black);
                formatted_text.MaxTextWidth = limit_width;
                int begin_index = 0;
                // Old inlines are removed first, and then each run adds exactly one Run or
                // Hyperlink.
                textblock.Inlines.Clear();
                for (int i = 0; i < list_html.Count; i++)
                {
                    // Font size comes from the markup; a run outside any size tag keeps the text
                    // block's own size.
                    double font_size = list_html[i].font > 0 ? list_html[i].font : textblock.FontSize;
                    formatted_text.SetFontSize(font_size, begin_index, list_html[i].content.Length);
                    // color is 0xRRGGBB, e.g. 0x3366CC gives R 0x33, G 0x66, B 0xCC. A run without
                    // a color tag has 0 and shows black.
                    SolidColorBrush clb = new SolidColorBrush(Color.FromRgb( (byte)((list_html[i].color & 0xFF0000) >> 16), (byte)((list_html[i].color & 0x00FF00) >> 8),(byte)( list_html[i].color & 0x0000FF)));
                    formatted_text.SetForegroundBrush(clb, begin_index, list_html[i].content.Length);
                    if (list_html[i].bold)
                    {
                        formatted_text.SetFontWeight(FontWeights.Bold, begin_index, list_html[i].content.Length);
                    }
                    if (list_html[i].italic)
                    {
                        formatted_text.SetFontStyle(FontStyles.Italic, begin_index, list_html[i].content.Length);
                    }
                    if (list_html[i].underline)
                    {
                        formatted_text.SetTextDecorations(TextDecorations.Underline, begin_index, list_html[i].content.Length);
                    }
                    begin_index += list_html[i].content.Length;

                    Inline cinline = null;

                    if(list_html[i].hypelink)
                    {
                        // Hyperlinks start with no underline, and an underline tag sets it back
                        // below. Tag holds the run's link index, so the click handler attached to
                        // every link can tell them apart.
                        cinline = new Hyperlink();
                        (cinline as Hyperlink).TextDecorations = null;
                        cinline.Tag = list_html[i].hypelink_index;
                        if(click_event != null)
                        {
                            (cinline as Hyperlink).Click += click_event;
                        }
                    }
                    else
                    {
                        cinline = new Run();
                    }

                    cinline.Foreground = clb;
                    cinline.FontSize = font_size;
                    if (list_html[i].bold)
                    {
                        cinline.FontWeight = System.Windows.FontWeights.Bold;
                    }
                    if (list_html[i].italic)
                    {
                        cinline.FontStyle = FontStyles.Italic;
                    }
                    if (list_html[i].underline)
                    {
                        cinline.TextDecorations = TextDecorations.Underline;
                    }

                    if (list_html[i].hypelink)
                    {
                        (cinline as Hyperlink).Inlines.Add(list_html[i].content);
                    }
                    else
                    {
                        (cinline as Run).Text = list_html[i].content;
                    }
                    textblock.Inlines.Add(cinline);
                }
                
            }
            catch (Exception ex)
            {
                // Any exception lands here, such as a size or color tag whose number does not
                // parse. The raw content, tags included, is then shown and measured as plain text.
                System.Windows.Media.Typeface typeface = new System.Windows.Media.Typeface(textblock.FontFamily, textblock.FontStyle, textblock.FontWeight, textblock.FontStretch);
                formatted_text = new FormattedText(content, System.Threading.Thread.CurrentThread.CurrentCulture, FlowDirection.LeftToRight, typeface, textblock.FontSize, Brushes.Black);
                formatted_text.MaxTextWidth = limit_width;
                textblock.Inlines.Clear();
                textblock.Text = content;
                LogTools.LOGGER_WARN("SetHTMLLanguage error, content is " + content);
                LogTools.LOGGER_WARN("SetHTMLLanguage error ex is " + ex.ToString());
            }
        }
    }
}

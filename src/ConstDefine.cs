/*
 * Defines the shared vocabulary a message-center UI uses with unmanaged memory: integer enums for
 * tip kinds, levels, show modes, reply events and device states, a few layout and report
 * constants, and sequential structs packed to one byte that the interop marshaler copies to and
 * from native buffers. The six tip messages (Normal, Phone, Power, Progress, Doc, Clipboard) open
 * with the same seventeen fields, from ID through TitleShowhtml, then add their own tail. The
 * update and result structs open with ID, Guid, Timestamp and UpdateType. Nothing holds state;
 * correctness rests on field order, field widths and enum values matching the other side.
 */
using System;
using System.Runtime.InteropServices;

namespace MessageCenterUI
{
    /// <summary>
    /// Serves only as a container: every member is a nested type or a static readonly field, so
    /// nothing here needs an instance.
    /// </summary>
    public class ConstDefine
    {
        /// <summary>
        /// UnSupport is 0, so a zeroed NotifyAbilityMessage_IPC reads as unsupported.
        /// </summary>
        public enum NOTIFY_ABILITY
        {
            UnSupport = 0,
            Support = 1,
        };

        /// <summary>
        /// Numbered independently of TIPS_TYPE. Documents are 5 here but 4 there, and clipboard is
        /// 4 here but 5 there, so casting between the two enums by value mixes kinds. A zeroed
        /// field reads as POWER_CHARTER, not NONE, because NONE is -1.
        /// </summary>
        public enum UPDATE_TYPE
        {
            UPDATE_TYPE_NONE = -1,
            UPDATE_TYPE_POWER_CHARTER = 0,
            UPDATE_TYPE_TIPS_CLOSE = 1,
            UPDATE_TYPE_ACCOUNT_STATUS = 2,
            UPDATE_TYPE_PHONE_STATUS = 3,
            UPDATE_TYPE_CLIPBOARD = 4,
            UPDATE_TYPE_DOCUMENT = 5,
            UPDATE_TYPE_TOOLS = 6
        };

        /// <summary>
        /// Enum fields cross the boundary as their 4-byte integer value. Inserting a member
        /// mid-list renumbers every member after it and puts both sides out of step, so new kinds
        /// belong after PHONE (7).
        /// </summary>
        public enum TIPS_TYPE
        {
            TIPS_TYPE_NONE = -1,
            TIPS_TYPE_NORMAL = 0,
            TIPS_TYPE_POWER = 1,
            TIPS_TYPE_PROCESS = 2,
            TIPS_TYPE_DEFAULT = 3,
            TIPS_TYPE_DOCUMENT = 4,
            TIPS_TYPE_CLIPBOARD = 5,
            TIPS_TYPE_HICAST = 6,
            TIPS_TYPE_PHONE = 7,
        };

        /// <summary>
        /// Carried by each of the six tip messages, right before a 64-bit MonopolyTimeout; a zeroed
        /// message is in CONCURRENCY mode.
        /// </summary>
        public enum TIPS_MODE
        {
            TIPS_MODE_CONCURRENCY = 0,
            TIPS_MODE_MONOPOLY = 1,
        };

        /// <summary>
        /// Reused beyond the messages' Level field: ITEM_DATA types IconBK and LabelLevel with it,
        /// and NormalMessage_IPC types DesLevel with it, so a new level affects all of those. A
        /// zeroed field reads as NORMAL, since NONE is -1.
        /// </summary>
        public enum TIPS_LEVEL
        {
            TIPS_LEVEL_NONE = -1,
            TIPS_LEVEL_NORMAL = 0,
            TIPS_LEVEL_SUGGEST = 1,
            TIPS_LEVEL_ERROR = 2,
        };

        /// <summary>
        /// A default-initialized message has ShowMode CREATE (0), not the create-or-update mode 2.
        /// </summary>
        public enum SHOW_MODE
        {
            SHOW_MODE_CREATE = 0, // 只创建
            SHOW_MODE_UPDATE = 1, // 只更新
            SHOW_MODE_CREATE_AND_UPDATE = 2, // 没有Tip时，创建；有Tip时，更新
        };

        /// <summary>
        /// Values run contiguously from 0 to 10: 0–5 are clicks inside a tip, 6–8 are tip lifecycle
        /// events, and 9–10 are phone-specific clicks. DOC_, CLIPBOARD_, TOOLS_ and
        /// PHONE_REPLY_EVENT each restart at 0, so the same integer means different things
        /// depending on which enum it is read as.
        /// </summary>
        public enum REPLY_EVENT
        {
            REPLY_EVENT_CLICK_ITEM = 0, //点击Item
            REPLY_EVENT_CLICK_MAIN_BTN = 1, //点击按钮1，“立即更新”，“终止”
            REPLY_EVENT_CLICK_SUB_BTN = 2, //点击按钮2，“稍后更新”
            REPLY_EVENT_CLICK_CLOSE_BTN = 3, //点击关闭
            REPLY_EVENT_CLICK_FOLD_BTN = 4, //点击折叠
            REPLY_EVENT_CLICK_CONTENT_LINK = 5, //点击Tips Content的内部链接
            REPLY_EVENT_TIPS_CREATE = 6,
            REPLY_EVENT_TIPS_SHOW = 7,
            REPLY_EVENT_TIPS_CLOSE = 8,
            REPLY_EVENT_CLICK_SELECT_BTN_PHONE_MSG = 9,
            REPLY_EVENT_CLICK_CLOSE_BTN_PHONE = 10,
        };

        /// <summary>
        /// The only real action is 0. A zeroed ActionBtnMain, ActionBtnSub or ActionItem field
        /// therefore requests closing the main window, and a message that wants no action has to
        /// set -1 explicitly.
        /// </summary>
        public enum ACTION_AFTER_CLICK
        {
            ACTION_AFTER_CLICK_NONE = -1,
            ACTION_AFTER_CLICK_CLOSE_MAINWND = 0, // 点击后自动关闭主窗口
        };

        /// <summary>
        /// These fields are static readonly rather than const, so the value is read at run time.
        /// Other assemblies see a change without recompiling, but the fields cannot be used as case
        /// labels or attribute arguments.
        /// </summary>
        public static readonly int WND_WIDTH =  340;

        public static readonly int CLOSE_OPTION_MIN_WIDTH = 150;
        
        /// <summary>
        /// Equals the classic Windows MAX_PATH, which counts the terminating null character.
        /// </summary>
        public static readonly int MAX_PATH_LENGTH = 260;

        /// <summary>
        /// Each flag is marshaled as one byte (I1) and Pack = 1 removes padding, so the struct is
        /// exactly 2 bytes. Without the I1 attribute, a bool defaults to a 4-byte Win32 BOOL.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct UIMenuStatus_IPC
        {
            [MarshalAs(UnmanagedType.I1)]
            public bool IsChoose;

            [MarshalAs(UnmanagedType.I1)]
            public bool IsNew;
        }


        /// <summary>
        /// Five embedded 2-byte UIMenuStatus_IPC values laid end to end give 10 bytes. Field order
        /// is byte order, so MenuDoc starts at offset 2 and MenuPhoneMessage at offset 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct UILayoutStatus_IPC
        {
            public UIMenuStatus_IPC MenuMessage;

            public UIMenuStatus_IPC MenuDoc;

            public UIMenuStatus_IPC MenuClipboard;

            public UIMenuStatus_IPC MenuComputerMessage;

            public UIMenuStatus_IPC MenuPhoneMessage;
        }

        /// <summary>
        /// Both pointer arrays are inline and marshal all 1024 slots whatever the Length fields
        /// hold; each count travels separately as a 4-byte int. On a 64-bit process the struct is
        /// 1024×8 + 4 + 1024×8 + 4 + 8 = 16400 bytes; on 32-bit it is 8204.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct UISyncMessage_IPC
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public IntPtr[] NormalItems;

            [MarshalAs(UnmanagedType.I4)]
            public int NormalItemsLength;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public IntPtr[] ProgressItems;

            [MarshalAs(UnmanagedType.I4)]
            public int ProgressItemsLength;

            public IntPtr PowerItem;
        }

        /// <summary>
        /// Same inline layout as the message list above: 1024 pointer slots, then a 4-byte count,
        /// for 8196 bytes on 64-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct UISyncDoc_IPC
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public IntPtr[] DocItems;

            [MarshalAs(UnmanagedType.I4)]
            public int DocItemsLength;
        }

        /// <summary>
        /// Byte-for-byte the same shape as UISyncDoc_IPC, so the two are told apart by context, not
        /// by content.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct UISyncClipboard_IPC
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public IntPtr[] ClipboardItems;

            [MarshalAs(UnmanagedType.I4)]
            public int ClipboardItemsLength;
        }
        /// <summary>
        /// Mixes widths. PhoneStatus, NotifyAbility and PhoneLocked are 4-byte ints, the three
        /// flags are single bytes, and the two authorize fields are 4-byte enums. DocSync and
        /// LayoutStatus are raw pointers that the marshaler does not follow, so reading what they
        /// point to takes a separate Marshal call. In total the struct is 4+1+4+4+8+8+4+1+4+1 = 39
        /// bytes on 64-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct UISyncStatus_IPC
        {
            [MarshalAs(UnmanagedType.I4)]
            public int PhoneStatus;

            [MarshalAs(UnmanagedType.I1)]
            public bool RecordStatus;

            public PHONE_AUTHORIZE_STATUS DocAuthorize;

            public PHONE_AUTHORIZE_STATUS ClipboardAuthorize;

            public IntPtr DocSync;

            public IntPtr LayoutStatus;

            [MarshalAs(UnmanagedType.I4)]
            public int NotifyAbility;

            [MarshalAs(UnmanagedType.I1)]
            public bool MultiDeviceSync;

            [MarshalAs(UnmanagedType.I4)]
            public int PhoneLocked;

            [MarshalAs(UnmanagedType.I1)]
            public bool PhoneClickEnable;
        }

        /// <summary>
        /// TRUE is 0 and FALSE is 1, the reverse of the usual bool mapping. A zeroed ITEM_DATA
        /// therefore reads as TRUE, and a C# bool must not be cast straight into this enum.
        /// </summary>
        public enum SELECT_STATUS
        {
            SELECT_STATUS_NONE = -1,
            SELECT_STATUS_TRUE = 0,
            SELECT_STATUS_FALSE = 1,
        };

        /// <summary>
        /// Holds four LPWStr fields, each a pointer to a null-terminated UTF-16 string. On read,
        /// the marshaler copies the text into a managed string, and a null pointer yields null.
        /// With the three enums, the struct is 8+4+8+4+8+8+4 = 44 bytes on 64-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ITEM_DATA
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Name;

            public TIPS_LEVEL IconBK;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string IconPath;

            public TIPS_LEVEL LabelLevel;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string LabelTxt;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string LabelRemark;

            public SELECT_STATUS SelectStatus;
        };

        /// <summary>
        /// Two string pointers only, 16 bytes on 64-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ITEM_DATA_TXT
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Title;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Description;
        };

        /// <summary>
        /// Zero is FOLD, so a zeroed FoldStatus in NormalMessage_IPC reads as folded rather than
        /// NONE.
        /// </summary>
        public enum FOLD_STATUS
        {
            FOLD_STATUS_NONE = -1,
            FOLD_STATUS_FOLD = 0, // 折叠
            FOLD_STATUS_UNFOLD = 1, // 展开
        };

        /// <summary>
        /// The report codes are strings, not numbers. Because they are static readonly rather than
        /// const, a switch on a code string cannot use them as case labels, so compare with string
        /// equality instead.
        /// </summary>
        public static readonly string DATA_REPORT_MAIN_UI_SHOW = "619006001";
        public static readonly string DATA_REPORT_SNIPPER = "619006002";
        public static readonly string DATA_REPORT_OPEN_CALC = "619006003";
        public static readonly string DATA_REPORT_OPEN_NOTEPAD = "619006004";
        public static readonly string DATA_REPORT_CLICK_PHONE = "619006005";
        public static readonly string DATA_REPORT_CLICK_RECORD = "619006007";
        /// <summary>
        /// After the shared header, adds body text with its own HTML flag, a bottom text, two
        /// button texts, a description with its level, two inline 1024-slot pointer arrays with
        /// counts, three click actions and a fold state. The header sums to
        /// 4+8+8+4+8+4+4+8+4+1+1+8+80+4+8+8+1 = 163 bytes on 64-bit, with the ten-slot CloseOption
        /// array alone taking 80.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct NormalMessage_IPC
        {
            [MarshalAs(UnmanagedType.I4)]
            public int ID;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Guid;

            [MarshalAs(UnmanagedType.I8)]
            public Int64 Timestamp;

            public TIPS_MODE Mode;

            /// <summary>
            /// Unsigned 64-bit, so a bit pattern of all ones reads as 18446744073709551615 rather
            /// than -1.
            /// </summary>
            [MarshalAs(UnmanagedType.U8)]
            public UInt64 MonopolyTimeout;

            public TIPS_LEVEL Level;

            public TIPS_TYPE Type;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string GuidDes;

            public SHOW_MODE ShowMode;


            [MarshalAs(UnmanagedType.I1)]
            public bool Important;

            [MarshalAs(UnmanagedType.I1)]
            public bool HideClose;

            [MarshalAs(UnmanagedType.U8)]
            public UInt64 CloseDelay;

            /// <summary>
            /// Ten inline pointer slots, marshaled in full (80 bytes on 64-bit) whatever
            /// CloseOptionLength holds, so no more than ten options fit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public IntPtr[] CloseOption;

            [MarshalAs(UnmanagedType.I4)]
            public int CloseOptionLength;


            [MarshalAs(UnmanagedType.LPWStr)]
            public string TitleIcon;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string TitleTxt;

            /// <summary>
            /// The I1 width matters because Pack = 1 places ContentTxt directly after this single
            /// byte; a 4-byte BOOL here would shift every later field by 3.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)]
            public bool TitleShowhtml;


            [MarshalAs(UnmanagedType.LPWStr)]
            public string ContentTxt;

            [MarshalAs(UnmanagedType.I1)]
            public bool ContentShowhtml;


            [MarshalAs(UnmanagedType.LPWStr)]
            public string BottomTxt;


            [MarshalAs(UnmanagedType.LPWStr)]
            public string BtnTxt;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string BtnSubTxt;


            [MarshalAs(UnmanagedType.LPWStr)]
            public string Des;

            public TIPS_LEVEL DesLevel;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public IntPtr[] Items;  // 指向数组头指针

            [MarshalAs(UnmanagedType.I4)]
            public int ItemsLength;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public IntPtr[] ItemsTxt; // 指向数组头指针

            [MarshalAs(UnmanagedType.I4)]
            public int ItemsTxtLength;


            public ACTION_AFTER_CLICK ActionBtnMain;

            public ACTION_AFTER_CLICK ActionBtnSub;

            public ACTION_AFTER_CLICK ActionItem;

            public FOLD_STATUS FoldStatus;
        }

        /// <summary>
        /// UnPaired is 0, so a zeroed PhoneStatusMessage_IPC, a 4-byte wrapper around this enum,
        /// reports UnPaired.
        /// </summary>
        public enum PHONE_STATUS
        {
            UnPaired = 0,
            Disconnected = 1,
            Connected = 2
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PhoneStatusMessage_IPC
        {
            public PHONE_STATUS Status;
        }

        /// <summary>
        /// Shares the 163-byte header, then carries an app name, two icon paths passed as a raw
        /// pointer plus size, a content title and body, a numeric id and type, a key, a 64-bit post
        /// time and an int lock value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PhoneMessage_IPC
        {
            [MarshalAs(UnmanagedType.I4)]
            public int ID;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Guid;

            [MarshalAs(UnmanagedType.I8)]
            public Int64 Timestamp;

            public TIPS_MODE Mode;

            [MarshalAs(UnmanagedType.U8)]
            public UInt64 MonopolyTimeout;

            public TIPS_LEVEL Level;

            public TIPS_TYPE Type;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string GuidDes;

            public SHOW_MODE ShowMode;

            [MarshalAs(UnmanagedType.I1)]
            public bool Important;

            [MarshalAs(UnmanagedType.I1)]
            public bool HideClose;

            [MarshalAs(UnmanagedType.U8)]
            public UInt64 CloseDelay;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public IntPtr[] CloseOption;

            [MarshalAs(UnmanagedType.I4)]
            public int CloseOptionLength;


            [MarshalAs(UnmanagedType.LPWStr)]
            public string TitleIcon;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string TitleTxt;

            [MarshalAs(UnmanagedType.I1)]
            public bool TitleShowhtml;


            [MarshalAs(UnmanagedType.LPWStr)]
            public string MsgAppName;

            /// <summary>
            /// Unlike the LPWStr fields, this is a raw pointer with a separate size, so the
            /// marshaler copies no text. Reading it takes an explicit call such as
            /// Marshal.PtrToStringUni, and whether the size counts bytes or characters decides what
            /// length to pass.
            /// </summary>
            public IntPtr LargeIconPath;

            [MarshalAs(UnmanagedType.I4)]
            public int LargeIconPathSize;

            public IntPtr MsgIconPath;

            [MarshalAs(UnmanagedType.I4)]
            public int MsgIconPathSize;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string MsgContentTitle;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string MsgContent;

            [MarshalAs(UnmanagedType.I4)]
            public int MsgId;

            [MarshalAs(UnmanagedType.I4)]
            public int MsgType;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string MsgKey;

            [MarshalAs(UnmanagedType.I8)]
            public Int64 MsgPostTime;

            [MarshalAs(UnmanagedType.I4)]
            public int MsgAppLock;
        }

        /// <summary>
        /// PhoneLocked_IPC carries this as a 4-byte enum, the same width as the int PhoneLocked
        /// field in UISyncStatus_IPC.
        /// </summary>
        public enum PHONE_LOCKED_STATUS
        {
            UnLock = 0,
            Locked = 1
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PhoneLocked_IPC
        {
            public PHONE_LOCKED_STATUS PhoneLocked;
        }
        public enum MULTI_DEVICE_SYNC
        {
            Close = 0,
            Open = 1,
        };

        /// <summary>
        /// This bool has no MarshalAs, so the marshaler uses the default 4-byte Win32 BOOL rather
        /// than the single byte of the I1 flags elsewhere; the struct is 4 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MultiDeviceSync_IPC
        {
            public bool MultiDeviceSync;
        }

        public enum PHONE_CLICK_ENABLE
        {
            disable = 0,
            enable = 1
        }

        /// <summary>
        /// Uses the same default 4-byte BOOL marshaling as MultiDeviceSync_IPC.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PhoneCLickEnable_IPC
        {
            public bool PhoneCLickEnable;
        }

        /// <summary>
        /// Adds one inline 1024-slot Items array with its count and a button label to the header,
        /// for 163 + 8192 + 4 + 8 = 8367 bytes on 64-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PowerMessage_IPC
        {
            [MarshalAs(UnmanagedType.I4)]
            public int ID;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Guid;

            [MarshalAs(UnmanagedType.I8)]
            public Int64 Timestamp;

            public TIPS_MODE Mode;

            [MarshalAs(UnmanagedType.U8)]
            public UInt64 MonopolyTimeout;

            public TIPS_LEVEL Level;

            public TIPS_TYPE Type;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string GuidDes;

            public SHOW_MODE ShowMode;

            [MarshalAs(UnmanagedType.I1)]
            public bool Important;

            [MarshalAs(UnmanagedType.I1)]
            public bool HideClose;

            [MarshalAs(UnmanagedType.U8)]
            public UInt64 CloseDelay;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public IntPtr[] CloseOption;

            [MarshalAs(UnmanagedType.I4)]
            public int CloseOptionLength;


            [MarshalAs(UnmanagedType.LPWStr)]
            public string TitleIcon;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string TitleTxt;

            [MarshalAs(UnmanagedType.I1)]
            public bool TitleShowhtml;


            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public IntPtr[] Items;  // 指向数组头指针

            [MarshalAs(UnmanagedType.I4)]
            public int ItemsLength;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string ButtonContent;
        }

        public enum CHART_TYPE
        {
            CHART_TYPE_POWER = 0,
            CHART_TYPE_CPU_USAGE = 1,
        }

        /// <summary>
        /// Four ints, two floats and a one-byte flag pack to 25 bytes with no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ChartInfo
        {
            [MarshalAs(UnmanagedType.I4)]
            public int Width;

            [MarshalAs(UnmanagedType.I4)]
            public int Height;

            [MarshalAs(UnmanagedType.I4)]
            public int IntervalX;

            [MarshalAs(UnmanagedType.I4)]
            public int IntervalY;

            [MarshalAs(UnmanagedType.R4)]
            public float Min;

            [MarshalAs(UnmanagedType.R4)]
            public float Max;

            [MarshalAs(UnmanagedType.I1)]
            public bool DrawLine;

            /// <summary>
            /// Assigns every field, as a struct constructor must before returning. For example, new
            /// ChartInfo(300, 120, 10, 20, 0f, 100f, true) stores those seven values as given, with
            /// no range checks between Min and Max.
            /// </summary>
            public ChartInfo(int width, int height, int intervalX, int intervalY, float min, float max, bool drawLine)
            {
                Width = width;
                Height = height;
                IntervalX = intervalX;
                IntervalY = intervalY;
                Min = min;
                Max = max;
                DrawLine = drawLine;
            }
        }

        /// <summary>
        /// A 4-byte enum and three single-precision floats (R4) make 16 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ChartMessage_IPC
        {
            public CHART_TYPE ChartType;

            [MarshalAs(UnmanagedType.R4)]
            public float ValueMin;

            [MarshalAs(UnmanagedType.R4)]
            public float ValueMax;

            [MarshalAs(UnmanagedType.R4)]
            public float ValueCur;
        };

        /// <summary>
        /// Adds content text, an unsigned 32-bit Process value and an item click action to the
        /// header, for 163 + 8 + 4 + 4 = 179 bytes on 64-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ProgressMessage_IPC
        {
            [MarshalAs(UnmanagedType.I4)]
            public int ID;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Guid;

            [MarshalAs(UnmanagedType.I8)]
            public Int64 Timestamp;

            public TIPS_MODE Mode;

            [MarshalAs(UnmanagedType.U8)]
            public UInt64 MonopolyTimeout;

            public TIPS_LEVEL Level;

            public TIPS_TYPE Type;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string GuidDes;

            public SHOW_MODE ShowMode;

            [MarshalAs(UnmanagedType.I1)]
            public bool Important;

            [MarshalAs(UnmanagedType.I1)]
            public bool HideClose;

            [MarshalAs(UnmanagedType.U8)]
            public UInt64 CloseDelay;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public IntPtr[] CloseOption;

            [MarshalAs(UnmanagedType.I4)]
            public int CloseOptionLength;


            [MarshalAs(UnmanagedType.LPWStr)]
            public string TitleIcon;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string TitleTxt;

            [MarshalAs(UnmanagedType.I1)]
            public bool TitleShowhtml;


            [MarshalAs(UnmanagedType.LPWStr)]
            public string ContentTxt;


            [MarshalAs(UnmanagedType.U4)]
            public UInt32 Process;

            public ACTION_AFTER_CLICK ActionItem;
        }

        /// <summary>
        /// DocUpdate_IPC carries this next to UpdateType, so each document update carries both the
        /// general UPDATE_TYPE and this add, remove or progress kind.
        /// </summary>
        public enum DOC_UPDATE_TYPE
        {
            DOC_UPDATE_TYPE_ADD = 0,
            DOC_UPDATE_TYPE_REMOVE = 1,
            DOC_UPDATE_TYPE_UPDATE_PROGRESS = 2,
        };

        /// <summary>
        /// Has its own 0–9 numbering; the same integer read as REPLY_EVENT or CLIPBOARD_REPLY_EVENT
        /// means something else.
        /// </summary>
        public enum DOC_REPLY_EVENT
        {
            DOC_REPLY_EVENT_OPEN = 0,
            DOC_REPLY_EVENT_REMOVE = 1,
            DOC_REPLY_EVENT_CLEAR = 2,
            DOC_REPLY_EVENT_DOWNLOAD = 3,
            DOC_REPLY_EVENT_IGNORE = 4,
            DOC_REPLY_EVENT_OPEN_PATH = 5,
            DOC_REPLY_EVENT_DOC_SYNC = 6,
            DOC_REPLY_EVENT_DISCONNECT = 7,
            DOC_REPLY_EVENT_UI_SHOW = 8,
            DOC_REPLY_EVENT_REFRESH = 9,
        };

        /// <summary>
        /// Items is a single pointer, not an inline array, so this struct is only 12 bytes on
        /// 64-bit and has no 1024 cap. The pointed-to entries have to be read with explicit Marshal
        /// calls.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ListDocUpdate_IPC
        {
            public IntPtr Items;

            [MarshalAs(UnmanagedType.I4)]
            public int ItemsLength;
        }

        /// <summary>
        /// Opens with the update header, then a one-byte progress, an int index, a 64-bit document
        /// timestamp and four string pointers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DocUpdate_IPC
        {
            [MarshalAs(UnmanagedType.I4)]
            public int ID;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Guid;

            [MarshalAs(UnmanagedType.I8)]
            public Int64 Timestamp;

            public UPDATE_TYPE UpdateType;

            public DOC_UPDATE_TYPE DocUpdateType;

            /// <summary>
            /// U1 keeps this a single unsigned byte, so only 0 to 255 can be sent; DocMessage_IPC
            /// uses the same width.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public byte Progress;

            [MarshalAs(UnmanagedType.I4)]
            public int Index;

            [MarshalAs(UnmanagedType.I8)]
            public Int64 DocTimestamp;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string ImagePath;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string FilePath;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Origin;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string OriginIcon;
        }

        /// <summary>
        /// Uses the inline array form, unlike ListDocUpdate_IPC: 8196 bytes on 64-bit regardless of
        /// ItemsLength.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ListDocMessage_IPC
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public IntPtr[] Items;

            [MarshalAs(UnmanagedType.I4)]
            public int ItemsLength;
        }

        /// <summary>
        /// After the header come the same document fields as DocUpdate_IPC, from Progress through
        /// OriginIcon, in the same order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DocMessage_IPC
        {
            [MarshalAs(UnmanagedType.I4)]
            public int ID;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Guid;

            [MarshalAs(UnmanagedType.I8)]
            public Int64 Timestamp;

            public TIPS_MODE Mode;

            [MarshalAs(UnmanagedType.U8)]
            public UInt64 MonopolyTimeout;

            public TIPS_LEVEL Level;

            public TIPS_TYPE Type;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string GuidDes;

            public SHOW_MODE ShowMode;

            [MarshalAs(UnmanagedType.I1)]
            public bool Important;

            [MarshalAs(UnmanagedType.I1)]
            public bool HideClose;

            [MarshalAs(UnmanagedType.U8)]
            public UInt64 CloseDelay;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public IntPtr[] CloseOption;

            [MarshalAs(UnmanagedType.I4)]
            public int CloseOptionLength;


            [MarshalAs(UnmanagedType.LPWStr)]
            public string TitleIcon;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string TitleTxt;

            [MarshalAs(UnmanagedType.I1)]
            public bool TitleShowhtml;


            [MarshalAs(UnmanagedType.U1)]
            public byte Progress;

            [MarshalAs(UnmanagedType.I4)]
            public int Index;

            [MarshalAs(UnmanagedType.I8)]
            public Int64 DocTimestamp;


            [MarshalAs(UnmanagedType.LPWStr)]
            public string ImagePath;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string FilePath;


            [MarshalAs(UnmanagedType.LPWStr)]
            public string Origin;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string OriginIcon;
        }

        public enum CLIPBOARD_ITEM_TYPE
        {
            CLIPBOARD_ITEM_TYPE_TXT_ONLY = 0,
            CLIPBOARD_ITEM_TYPE_TXT_AND_IMAGE = 1,
        };

        /// <summary>
        /// Unlike ListDocUpdate_IPC, this update list uses the inline 1024-slot array, so its shape
        /// matches ListClipboardMessage_IPC exactly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ListClipboardUpdate_IPC
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public IntPtr[] Items;

            [MarshalAs(UnmanagedType.I4)]
            public int ItemsLength;
        }

        /// <summary>
        /// Update header, a one-byte IsAdd flag, then item type, date and body. The date travels as
        /// a string pointer, while Timestamp is a 64-bit integer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ClipboardUpdate_IPC
        {
            [MarshalAs(UnmanagedType.I4)]
            public int ID;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Guid;

            [MarshalAs(UnmanagedType.I8)]
            public Int64 Timestamp;

            public UPDATE_TYPE UpdateType;

            [MarshalAs(UnmanagedType.I1)]
            public bool IsAdd;

            // append content
            public CLIPBOARD_ITEM_TYPE ItemType;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Date;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Body;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ListClipboardMessage_IPC
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public IntPtr[] Items;

            [MarshalAs(UnmanagedType.I4)]
            public int ItemsLength;
        }

        /// <summary>
        /// After the header come the same three trailing fields as ClipboardUpdate_IPC: item type,
        /// date and body.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ClipboardMessage_IPC
        {
            [MarshalAs(UnmanagedType.I4)]
            public int ID;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Guid;

            [MarshalAs(UnmanagedType.I8)]
            public Int64 Timestamp;

            public TIPS_MODE Mode;

            [MarshalAs(UnmanagedType.U8)]
            public UInt64 MonopolyTimeout;

            public TIPS_LEVEL Level;

            public TIPS_TYPE Type;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string GuidDes;

            public SHOW_MODE ShowMode;

            [MarshalAs(UnmanagedType.I1)]
            public bool Important;

            [MarshalAs(UnmanagedType.I1)]
            public bool HideClose;

            [MarshalAs(UnmanagedType.U8)]
            public UInt64 CloseDelay;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public IntPtr[] CloseOption;

            [MarshalAs(UnmanagedType.I4)]
            public int CloseOptionLength;


            [MarshalAs(UnmanagedType.LPWStr)]
            public string TitleIcon;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string TitleTxt;

            [MarshalAs(UnmanagedType.I1)]
            public bool TitleShowhtml;


            public CLIPBOARD_ITEM_TYPE ItemType;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Date;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Body;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct NotifyAbilityMessage_IPC
        {
            public NOTIFY_ABILITY NotifyAbility;
        }

        /// <summary>
        /// Unlike most enums here, NONE is 0 rather than -1, so a zeroed DocSyncResult_IPC reports
        /// NONE rather than a success or failure.
        /// </summary>
        public enum DOC_SYNC_STATUS
        {
            DOC_SYNC_STATUS_NONE = 0,
            DOC_SYNC_STATUS_SUCCESS = 1,
            DOC_SYNC_STATUS_FAIL = 2,
            DOC_SYNC_STATUS_FAIL_CANCEL = 3,
            DOC_SYNC_STATUS_UNSUPPORT = 4,
        }

        /// <summary>
        /// Update header, then the sync status and one string parameter.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DocSyncResult_IPC
        {
            [MarshalAs(UnmanagedType.I4)]
            public int ID;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Guid;


            [MarshalAs(UnmanagedType.I8)]
            public Int64 Timestamp;

            public UPDATE_TYPE UpdateType;

            public DOC_SYNC_STATUS Status;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Para;
        }

        public enum PHONE_AUTHORIZE_TYPE
        {
            PHONE_AUTHORIZE_TYPE_DOC = 0,
            PHONE_AUTHORIZE_TYPE_CLIPBOARD = 1,
        }

        /// <summary>
        /// Ordered like PHONE_AUTHORIZE_TYPE, with document at 0 and clipboard at 1, so the two
        /// enums share values while remaining distinct types.
        /// </summary>
        public enum PHONE_REPLY_EVENT
        {
            PHONE_REPLY_EVENT_DOC_AUTHORIZE = 0,
            PHONE_REPLY_EVENT_CLIPBOARD_AUTHORIZE = 1,
        }

        /// <summary>
        /// Eight states, 0 to 7. UISyncStatus_IPC carries two of them, one per authorize kind, and
        /// PhoneAuthorizeResult_IPC pairs one with its kind.
        /// </summary>
        public enum PHONE_AUTHORIZE_STATUS
        {
            AUTHORIZE_STATUS_NONE = 0,
            AUTHORIZE_STATUS_START = 1,
            AUTHORIZE_STATUS_SHOW_INFO = 2,
            AUTHORIZE_STATUS_WAITING = 3,
            AUTHORIZE_STATUS_FAIL = 4,
            AUTHORIZE_STATUS_FAIL_COMPLETE = 5,
            AUTHORIZE_STATUS_SUCCESS = 6,
            AUTHORIZE_STATUS_SUCCESS_COMPLETE = 7,
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PhoneAuthorizeResult_IPC
        {
            public PHONE_AUTHORIZE_TYPE SyncType;

            public PHONE_AUTHORIZE_STATUS SyncStatus;
        }

        public enum TOOLS_REPLY_EVENT
        {
            TOOLS_REPLY_EVENT_RECORD_CLICK = 0,
            TOOLS_REPLY_EVENT_PERFORMANCE_QUERY = 1,
            TOOLS_REPLY_EVENT_PERFORMANCE_SET = 2,
        }

        /// <summary>
        /// BALANCE is 0, so a zeroed PerformanceStatus_IPC reads as BALANCE rather than NONE.
        /// </summary>
        public enum TOOLS_PERFORMANCE_TYPE
        {
            TOOLS_NONE = -1,
            TOOLS_BALANCE = 0,
            TOOLS_PERFORMANCE = 1,
            TOOLS_ENERGY = 2,
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PerformanceStatus_IPC
        {
            public TOOLS_PERFORMANCE_TYPE status;
        }

        /// <summary>
        /// A one-byte flag, 1 byte in total, unlike the 4-byte BOOL wrappers MultiDeviceSync_IPC
        /// and PhoneCLickEnable_IPC.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordStatusMessage_IPC
        {
            [MarshalAs(UnmanagedType.I1)]
            public bool IsRecording;
        }

        public enum CLIPBOARD_REPLY_EVENT
        {
            CLIPBOARD_REPLY_EVENT_CHOOSE = 0,
            CLIPBOARD_REPLY_EVENT_REMOVE = 1,
            CLIPBOARD_REPLY_EVENT_CLEAR = 2,
            CLIPBOARD_REPLY_EVENT_REFRESH = 3,
        };
        /// <summary>
        /// Update header plus a GuidDes string, a field name the tip message headers also carry;
        /// 4+8+8+4+8 = 32 bytes on 64-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TipsCloseUpdate_IPC
        {
            [MarshalAs(UnmanagedType.I4)]
            public int ID;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string Guid;

            [MarshalAs(UnmanagedType.I8)]
            public Int64 Timestamp;

            public UPDATE_TYPE UpdateType;

            [MarshalAs(UnmanagedType.LPWStr)]
            public string GuidDes;
        }
    };
};

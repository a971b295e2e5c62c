/*
 * Provides the shared base of the tip messages. TipsMessage holds identity and time and owns
 * PropertyChanged, and TipsBase adds the display settings common to PhoneMessage, NormalMessage,
 * PowerMessage and ProgressMessage. Each setter stores its value and raises PropertyChanged
 * through the protected helper, except TitleTxt and ID, which raise it only when the value
 * actually changes. The derived copy methods walk every public property by reflection, so each
 * property added here becomes part of every derived copy and needs a matching same-named field in
 * each IPC structure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MessageCenterUI.Model
{
    /// <summary>
    /// 提示消息的基类
    /// </summary>
    public class TipsBase : TipsMessage
    {
        private ConstDefine.TIPS_MODE mode;
        private ulong monopolyTimeout;
        /// <summary>
        /// Level and Type start at their NONE members, while Mode and ShowMode start at their
        /// enum's zero value.
        /// </summary>
        private ConstDefine.TIPS_LEVEL level = ConstDefine.TIPS_LEVEL.TIPS_LEVEL_NONE;
        private ConstDefine.TIPS_TYPE type = ConstDefine.TIPS_TYPE.TIPS_TYPE_NONE;
        /// <summary>
        /// The text fields start as empty strings, not null.
        /// </summary>
        private string guidDes = "";
        private string titleIcon = "";
        private string title_txt = "";
        private ConstDefine.SHOW_MODE showMode;
        private bool important;
        private bool hideClose;
        private ulong closeDelay;
        /// <summary>
        /// Stays null until it is assigned. Each IPC copy method replaces it with a new list before
        /// filling it.
        /// </summary>
        private List<string> closeOption;
        private bool titleShowhtml = false;

        /// <summary>
        /// 提示跟随模式
        /// </summary>
        public ConstDefine.TIPS_MODE Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                OnPropertyChanged("Mode");
            }
        }
        /// <summary>
        /// 提示独占模式计时时间
        /// </summary>
        public ulong MonopolyTimeout
        {
            get { return monopolyTimeout; }
            set
            {
                monopolyTimeout = value;
                OnPropertyChanged("MonopolyTimeout");
            }
        }

        /// <summary>
        /// 提示等级
        /// </summary>
        public ConstDefine.TIPS_LEVEL Level
        {
            get { return level; }
            set
            {
                level = value;
                OnPropertyChanged("Level");
            }
        }

        /// <summary>
        /// 提示消息类型
        /// </summary>
        public ConstDefine.TIPS_TYPE Type
        {
            get { return type; }
            set
            {
                type = value;
                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// 引导文本
        /// </summary>
        public string GuidDes
        {
            get { return guidDes; }
            set
            {
                guidDes = value;
                OnPropertyChanged("GuidDes");
            }
        }

        /// <summary>
        /// 显示方式
        /// </summary>
        public ConstDefine.SHOW_MODE ShowMode
        {
            get { return showMode; }
            set
            {
                showMode = value;
                OnPropertyChanged("ShowMode");
            }
        }

        /// <summary>
        /// 标记重要消息，用于预约跳过时消息是否依然显示
        /// </summary>
        public bool Important
        {
            get { return important; }
            set
            {
                important = value;
                OnPropertyChanged("Important");
            }
        }

        /// <summary>
        /// 是否隐藏关闭按钮
        /// </summary>
        public bool HideClose
        {
            get { return hideClose; }
            set
            {
                hideClose = value;
                OnPropertyChanged("HideClose");
            }
        }

        /// <summary>
        /// n毫秒后自动关闭
        /// </summary>
        public ulong CloseDelay
        {
            get { return closeDelay; }
            set

            {
                closeDelay = value;
                OnPropertyChanged("CloseDelay");
            }
        }

        /// <summary>
        /// 关闭后发回消息，多个关闭后发回的消息
        /// </summary>
        public List<string> CloseOption
        {
            // Appending to the returned list raises no event; only assigning a new list through
            // this setter notifies bindings.
            get { return closeOption; }
            set
            {
                closeOption = value;
                OnPropertyChanged("CloseOption");
            }
        }

        /// <summary>
        /// 标题前面的图标
        /// </summary>
        public string TitleIcon
        {
            get { return titleIcon; }
            set
            {
                titleIcon = value;
                OnPropertyChanged("TitleIcon");
            }
        }

        /// <summary>
        /// 顶部警告文案
        /// </summary>
        public string TitleTxt
        {
            get { return title_txt; }
            set
            {
                // Assigning the same text raises nothing, so bindings on TitleTxt refresh only on
                // a real change. The comparison is by string value.
                if (title_txt != value)
                {
                    title_txt = value;
                    OnPropertyChanged("TitleTxt");
                }
            }
        }

        /// <summary>
        /// 是否解析处理标题为html格式
        /// </summary>
        public bool TitleShowhtml
        {
            get { return titleShowhtml; }
            set
            {
                titleShowhtml = value;
                OnPropertyChanged("TitleShowhtml");
            }
        }
    }

    /// <summary>
    /// 提示消息的基本信息
    /// </summary>
    public class TipsMessage : INotifyPropertyChanged
    {
        private int id;
        private long timestamp;
        /// <summary>
        /// Starts as an empty string rather than null, like the text fields of TipsBase.
        /// </summary>
        private string guid = "";

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 发送PropertyChanged事件用以通知绑定改变
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Without subscribers PropertyChanged is null and the call is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 提示消息Id，整数从0起递增
        /// </summary>
        public int ID
        {
            get { return id; }
            set
            {
                // Same-value assignments are ignored, so a copy that sets an equal ID raises no
                // event for it.
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// 提示消息唯一标识GUID字符串
        /// </summary>
        public string Guid
        {
            get { return guid; }
            set
            {
                guid = value;
                OnPropertyChanged("Guid");
            }
        }

        /// <summary>
        /// 提示消息发出时间，毫秒时间戳
        /// </summary>
        public long Timestamp
        {
            get { return timestamp; }
            set
            {
                timestamp = value;
                OnPropertyChanged("Timestamp");
            }
        }
    }
}

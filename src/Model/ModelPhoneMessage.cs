/*
 * Holds phone push notifications for display: PhoneMessage is one notification, and AppMessage
 * groups the notifications of one app together with flags that bindings read. PhoneMessage
 * inherits ID, Guid, Timestamp and the display settings of TipsBase, and it notifies through the
 * inherited helper. It is filled either from another PhoneMessage, by copying every public
 * property through reflection, or from PhoneMessage_IPC. In the IPC copy most properties take the
 * same-named field, while a few are converted: strings are read from unmanaged pointers, icon
 * bytes are copied from native buffers, the post time is divided by 1000 and the count fields are
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace MessageCenterUI.Model
{
    /// <summary>
    /// 手机消息推送提示消息
    /// </summary>
    public class AppMessage : INotifyPropertyChanged
    {
        public AppMessage()
        {
            Messages = new ObservableCollection<PhoneMessage>();
            MessagesAll = new ObservableCollection<PhoneMessage>();
        }

        /// <summary>
        /// These three auto-properties raise no PropertyChanged, so changes made after a view has
        /// bound to them are not pushed to it.
        /// </summary>
        public string AppName { get; set; }
        public byte[] AppIconPath { get; set; }
        public int AppIconPathSize { get; set; }

        /// <summary>
        /// This public field sits behind LatestTime, and writing it directly skips the notification
        /// that the setter raises.
        /// </summary>
        public long latestTime;
        public long LatestTime
        {
            get { return latestTime; }
            set
            {
                latestTime = value;
                OnPropertyChanged("LatestTime");
            }
        }

        /// <summary>
        /// Starting values are ShowLastTime false, FoldTag true, ShowFoldTag false, ShowMessages
        /// true and ShowMessagesAll false. What each flag hides or shows depends on the bindings
        /// that read it.
        /// </summary>
        private bool showLastTime = false;

        public bool ShowLastTime
        {
            get { return showLastTime; }
            set
            {
                showLastTime = value;
                OnPropertyChanged("ShowLastTime");
            }
        }

        private bool foldTag = true;

        public bool FoldTag
        {
            get { return foldTag; }
            set
            {
                foldTag = value;
                OnPropertyChanged("FoldTag");
            }
        }

        private bool showFoldTag = false;

        public bool ShowFoldTag
        {
            get { return showFoldTag; }
            set
            {
                showFoldTag = value;
                OnPropertyChanged("ShowFoldTag");
            }
        }

        private bool showMessages = true;

        public bool ShowMessages
        {
            get { return showMessages; }
            set
            {
                showMessages = value;
                OnPropertyChanged("ShowMessages");
            }
        }

        private bool showMessagesAll = false;

        public bool ShowMessagesAll
        {
            get { return showMessagesAll; }
            set
            {
                showMessagesAll = value;
                OnPropertyChanged("ShowMessagesAll");
            }
        }

        /// <summary>
        /// Both collections have public setters, but replacing one raises no PropertyChanged, so
        /// views bound to the old instance keep showing it.
        /// </summary>
        public ObservableCollection<PhoneMessage> Messages { get; set; }
        public ObservableCollection<PhoneMessage> MessagesAll { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 发送PropertyChanged事件用以通知绑定改变
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// 手机消息推送提示消息
    /// </summary>
    public class PhoneMessage : TipsBase
    {
        private string msgAppName = "";

        /// <summary>
        /// Each icon is a byte array paired with a size. The IPC copy sizes the array from the IPC
        /// size field, so after that copy the two agree.
        /// </summary>
        private byte[] largeIconPath;
        private int largeIconPathSize;

        private byte[] msgIconPath;
        private int msgIconPathSize;

        private string msgContentTitle = "";
        private string msgContent = "";

        private int msgId;

        private int msgType;

        private string msgKey = "";
        private long msgPostTime;

        private int msgAppLock;

        private bool showMsgPostTime = false;

        /// <summary>
        /// This is a string, not a number. The IPC copy resets it to an empty string and sets
        /// ShowMessageCount to false, whatever the sender supplied.
        /// </summary>
        private string messageCount;
        private bool showMessageCount = false;

        /// <summary>
        /// 手机应用软件名称
        /// </summary>
        public string MsgAppName
        {
            get { return msgAppName; }
            set
            {
                msgAppName = value;
                OnPropertyChanged("MsgAppName");
            }
        }

        /// <summary>
        /// 应用软件大图标
        /// </summary>
        public byte[] LargeIconPath
        {
            get { return largeIconPath; }
            set
            {
                largeIconPath = value;
                OnPropertyChanged("LargeIconPath");
            }
        }

        public int LargeIconPathSize
        {
            get { return largeIconPathSize; }
            set
            {
                largeIconPathSize = value;
                OnPropertyChanged("LargeIconPathSize");
            }
        }

        /// <summary>
        /// 应用软件消息小图标
        /// </summary>
        public byte[] MsgIconPath
        {
            get { return msgIconPath; }
            set
            {
                msgIconPath = value;
                OnPropertyChanged("MsgIconPath");
            }
        }

        public int MsgIconPathSize
        {
            get { return msgIconPathSize; }
            set
            {
                msgIconPathSize = value;
                OnPropertyChanged("MsgIconPathSize");
            }
        }

        /// <summary>
        /// 标题内容
        /// </summary>
        public string MsgContentTitle
        {
            get { return msgContentTitle; }
            set
            {
                msgContentTitle = value;
                OnPropertyChanged("MsgContentTitle");
            }
        }

        /// <summary>
        /// 手机应用软件发送的消息文本内容
        /// </summary>
        public string MsgContent
        {
            get { return msgContent; }
            set
            {
                msgContent = value;
                OnPropertyChanged("MsgContent");
            }
        }

        /// <summary>
        /// 手机消息推送Id
        /// </summary>
        public int MsgId
        {
            get { return msgId; }
            set
            {
                msgId = value;
                OnPropertyChanged("MsgId");
            }
        }

        /// <summary>
        /// 手机消息推送类型
        /// </summary>
        public int MsgType
        {
            get { return msgType; }
            set
            {
                msgType = value;
                OnPropertyChanged("MsgType");
            }
        }

        /// <summary>
        /// 手机消息推送标识Key
        /// </summary>
        public string MsgKey
        {
            get { return msgKey; }
            set
            {
                msgKey = value;
                OnPropertyChanged("MsgKey");
            }
        }

        /// <summary>
        /// 推送时间
        /// </summary>
        public long MsgPostTime
        {
            get { return msgPostTime; }
            set
            {
                msgPostTime = value;
                OnPropertyChanged("MsgPostTime");
            }
        }

        /// <summary>
        /// 手机是否锁定该应用推送
        /// </summary>
        public int MsgAppLock
        {
            get { return msgAppLock; }
            set
            {
                msgAppLock = value;
                OnPropertyChanged("MsgAppLock");
            }
        }

        /// <summary>
        /// 是否在推送内容最上面显示推送时间
        /// </summary>
        public bool ShowMsgPostTime
        {
            get { return showMsgPostTime; }
            set
            {
                showMsgPostTime = value;
                OnPropertyChanged("ShowMsgPostTime");
            }
        }
        /// <summary>
        /// 推送消息数量
        /// </summary>
        public string MessageCount
        {
            get { return messageCount; }
            set
            {
                messageCount = value;
                OnPropertyChanged("MessageCount");
            }
        }

        /// <summary>
        /// 是否显示推送消息数量
        /// </summary>
        public bool ShowMessageCount
        {
            get { return showMessageCount; }
            set
            {
                showMessageCount = value;
                OnPropertyChanged("ShowMessageCount");
            }
        }

        /// <summary>
        /// 从PhoneMessage拷贝属性
        /// </summary>
        /// <param name="message"></param>
        public void CopyFromPhoneMessage(PhoneMessage message)
        {
            // GetProperties also returns inherited public properties, so ID, Guid, Timestamp and
            // all TipsBase settings are copied along with this class's own. Each value is assigned
            // by reference, so the byte arrays and the CloseOption list end up shared by both
            // messages. Every assignment raises PropertyChanged on this instance, except ID and
            // TitleTxt when the value is equal. Every public property must have a public setter,
            // or SetValue throws.
            foreach (PropertyInfo info in typeof(PhoneMessage).GetProperties())
            {
                var name = info.Name;
                PropertyInfo sourceInfo = typeof(PhoneMessage).GetProperty(name, BindingFlags.Public | BindingFlags.Instance);

                sourceInfo.SetValue(this, sourceInfo.GetValue(message));
            }
        }

        /// <summary>
        /// 从PhoneMessage_IPC拷贝属性
        /// </summary>
        /// <param name="message"></param>
        public void CopyFromPhoneMessage_IPC(ConstDefine.PhoneMessage_IPC message)
        {
            // A fresh list is assigned before the loop, so the CloseOption case only appends and
            // older options never mix in. The assignment itself raises PropertyChanged while the
            // list is still empty.
            CloseOption = new List<string>();

            // Every public property, inherited ones included, goes through exactly one case. The
            // order GetProperties returns does not matter, because each case reads only from
            // message and never from properties already set on this instance.
            foreach (PropertyInfo info in typeof(PhoneMessage).GetProperties())
            {
                var name = info.Name;
                switch (name)
                {
                    case "CloseOption":
                        // Reads CloseOptionLength entries, so the pointer array must hold at least
                        // that many; a length of zero or less leaves the list empty.
                        for (int i = 0; i < message.CloseOptionLength; ++i)
                        {
                            // PtrToStringUni reads UTF-16 characters up to the first null
                            // terminator.
                            string option = Marshal.PtrToStringUni(message.CloseOption[i]); //多字节转换为string
                            CloseOption.Add(option);
                        }
                        break;
                    case "LargeIconPath":
                        // A negative size makes this allocation throw OverflowException.
                        largeIconPath = new byte[message.LargeIconPathSize];
                        // Copies exactly Size bytes from the unmanaged buffer, so the pointer must
                        // cover that many bytes. A message without the icon has a null pointer and
                        // size 0, and nothing is copied.
                        if (largeIconPath.Length > 0)
                        {
                            Marshal.Copy(message.LargeIconPath, largeIconPath, 0, message.LargeIconPathSize);
                        }
                        break;
                    case "MsgIconPath":
                        // Works like the large icon: the array length equals MsgIconPathSize, and
                        // Marshal.Copy runs only when that size is above zero.
                        msgIconPath = new byte[message.MsgIconPathSize];
                        if (msgIconPath.Length > 0)
                        {
                            Marshal.Copy(message.MsgIconPath, msgIconPath, 0, message.MsgIconPathSize);
                        }
                        break;
                    case "MessageCount":
                        // These cases write the backing fields directly, so no PropertyChanged is
                        // raised for them. The same holds for the two icon arrays.
                        messageCount = "";
                        break;
                    case "ShowMessageCount":
                        showMessageCount = false;
                        break;
                    case "MsgPostTime":
                        // Integer division drops the remainder, so 5999 becomes 5 and 1000 becomes
                        // 1.
                        msgPostTime = message.MsgPostTime/1000;
                        break;
                    case "ShowMsgPostTime":
                        showMsgPostTime = false;
                        break;
                    default://相同数据结构的属性拷贝
                        // Every property without its own case needs a public field with the same
                        // name and an assignable type in PhoneMessage_IPC. This includes the two
                        // icon size properties and all inherited ones. A missing field leaves
                        // fieldInfo null and the next line throws; otherwise the setter raises
                        // PropertyChanged.
                        PropertyInfo sourceInfo = typeof(PhoneMessage).GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                        var fieldInfo = typeof(ConstDefine.PhoneMessage_IPC).GetField(name, BindingFlags.Public | BindingFlags.Instance);
                        sourceInfo.SetValue(this, fieldInfo.GetValue(message));
                        break;
                }
            }
        }
    }
}

/*
 * Holds the phone lock status as a PHONE_LOCKED_STATUS value and raises PropertyChanged whenever
 * it is set. Both copy methods take the value from another instance or from PhoneLocked_IPC and
 * assign it through the property, so each of them notifies bindings.
 */
using System.ComponentModel;

namespace MessageCenterUI.Model
{
    /// <summary>
    /// 消息推送中心手机锁定消息
    /// </summary>
    class PhoneLockedMessage : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts at the enum's zero value until a copy method or the setter assigns it.
        /// </summary>
        private ConstDefine.PHONE_LOCKED_STATUS phoneLocked;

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

        /// <summary>
        /// 手机是否锁定消息
        /// </summary>
        public ConstDefine.PHONE_LOCKED_STATUS PhoneLocked
        {
            get { return phoneLocked; }
            set
            {
                phoneLocked = value;
                OnPropertyChanged("PhoneLocked");
            }
        }

        /// <summary>
        /// 从PhoneLockedMessage拷贝属性
        /// </summary>
        /// <param name="message"></param>
        public void CopyFromPhoneLocked(PhoneLockedMessage message)
        {
            PhoneLocked = message.PhoneLocked;
        }
        /// <summary>
        /// 从PhoneLockedMessage_IPC拷贝属性
        /// </summary>
        /// <param name="message"></param>
        public void CopyFromPhoneLockedMessage_IPC(ConstDefine.PhoneLocked_IPC message)
        {
            // No range check is done, so any value in the IPC field passes through unchanged.
            PhoneLocked = message.PhoneLocked;
        }
    }
}

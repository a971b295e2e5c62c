/*
 * Holds one flag, PhoneClickEnable, which starts true and raises PropertyChanged on every
 * assignment. Both copy methods set it through the property, so copying from another instance or
 * from PhoneCLickEnable_IPC always notifies bindings, even when the value does not change.
 */
using MessageCenterUI.Model;
using System.ComponentModel;

namespace MessageCenterUI.Model
{
    /// <summary>
    /// 消息推送中心手机连接状态
    /// </summary>
    class PhoneClickEnableMessage : INotifyPropertyChanged
    {
        private bool phoneClickEnable = true;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 发送PropertyChanged事件用以通知绑定改变
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged(string propertyName)
        {
            // No subscribers means a null event, and no call is made.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 手机是否可以使用，手机不可使用后不能操作推送项，且提示手机未连接
        /// </summary>
        public bool PhoneClickEnable
        {
            get { return phoneClickEnable; }
            set
            {
                phoneClickEnable = value;
                OnPropertyChanged("PhoneClickEnable");
            }
        }

        /// <summary>
        /// 从PhoneClickEnableMessage拷贝属性
        /// </summary>
        /// <param name="message"></param>
        public void CopyFromPhoneClickEnable(PhoneClickEnableMessage message)
        {
            // Only this one flag is copied; the source's event subscribers are not.
            PhoneClickEnable = message.PhoneClickEnable;
        }
        /// <summary>
        /// 从PhoneCLickEnable_IPC拷贝属性
        /// </summary>
        /// <param name="message"></param>
        public void CopyFromPhoneCLickEnable_IPC(ConstDefine.PhoneCLickEnable_IPC message)
        {
            PhoneClickEnable = message.PhoneCLickEnable;
        }
    }
}

/*
 * Holds the phone connection status as a PHONE_STATUS value and notifies bindings on every
 * assignment. CopyFromPhoneStatus and CopyFromPhoneStatusMessage_IPC both assign through the
 * Status property, so each raises PropertyChanged even when the status is unchanged.
 */
using System.ComponentModel;

namespace MessageCenterUI.Model
{
    /// <summary>
    /// 消息推送中心手机连接状态
    /// </summary>
    class PhoneStatusMessage : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts at the enum's zero value until it is set.
        /// </summary>
        private ConstDefine.PHONE_STATUS status;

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
        /// 手机是否连接状态
        /// </summary>
        public ConstDefine.PHONE_STATUS Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// 从PhoneStatusMessage拷贝属性
        /// </summary>
        /// <param name="message"></param>
        public void CopyFromPhoneStatus(PhoneStatusMessage message)
        {
            Status = message.Status;
        }
        /// <summary>
        /// 从PhoneStatusMessage_IPC拷贝属性
        /// </summary>
        /// <param name="message"></param>
        public void CopyFromPhoneStatusMessage_IPC(ConstDefine.PhoneStatusMessage_IPC message)
        {
            // The IPC value is taken without a range check, so whatever value it carries reaches
            // bindings as is.
            Status = message.Status;
        }
    }
}

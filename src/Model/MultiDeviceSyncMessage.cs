/*
 * Internal bindable flag for multi-device sync that raises PropertyChanged on every set, even if
 * the value is unchanged. It has copy methods that fill it from another instance or from the
 * MultiDeviceSync_IPC struct.
 */
using MessageCenterUI.ViewModel;
using System.ComponentModel;

namespace MessageCenterUI.Model
{
    class MultiDeviceSyncMessage : INotifyPropertyChanged
    {
        #region Event
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region Member
        private bool multiDeviceSync;
        #endregion
        #region get& set
        public bool MultiDeviceSync
        {
            get { return multiDeviceSync; }
            set { multiDeviceSync = value; OnPropertyChanged("MultiDeviceSync"); }
        }
        #endregion
        #region Function
        /// <summary>
        /// Both copy methods assign through the setter, so a copy always notifies listeners, even
        /// when the flag already matches.
        /// </summary>
        public void CopyFromMultiDeviceSync(MultiDeviceSyncMessage message)
        {
            MultiDeviceSync = message.MultiDeviceSync;
        }
        public void CopyFromMultiDeviceSyncMessage_IPC(ConstDefine.MultiDeviceSync_IPC message)
        {
            MultiDeviceSync = message.MultiDeviceSync;
        }
        #endregion
    }
}

/*
 * Internal bindable result of a phone authorization, pairing a PHONE_AUTHORIZE_TYPE with a
 * PHONE_AUTHORIZE_STATUS. Both values are filled from PhoneAuthorizeResult_IPC and raise
 * PropertyChanged when set.
 */
using MessageCenterUI.ViewModel;
using System.ComponentModel;
using MessageCenterUI.Common;

namespace MessageCenterUI.Model
{
    class PhoneAuthorizeResult : INotifyPropertyChanged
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
        private ConstDefine.PHONE_AUTHORIZE_TYPE syncType;
        private ConstDefine.PHONE_AUTHORIZE_STATUS syncStatus;
        #endregion
        #region get& set
        public ConstDefine.PHONE_AUTHORIZE_TYPE SyncType
        {
            get { return syncType; }
            // Notifies on every assignment, even when the type is unchanged.
            set { syncType = value; OnPropertyChanged("SyncType"); }
        }
        public ConstDefine.PHONE_AUTHORIZE_STATUS SyncStatus
        {
            get { return syncStatus; }
            set { syncStatus = value; OnPropertyChanged("SyncStatus"); }
        }
        #endregion
        #region Function
        /// <summary>
        /// The type is assigned before the status, so a listener that reacts to the SyncStatus
        /// notification already sees the new SyncType.
        /// </summary>
        public void CopyFromSyncAuthorizeResult_IPC(ConstDefine.PhoneAuthorizeResult_IPC message)
        {
            SyncType = message.SyncType;
            SyncStatus = message.SyncStatus;
        }
        #endregion
    }
}

/*
 * Internal bindable wrapper for one NOTIFY_ABILITY value, filled either from another instance or
 * from NotifyAbilityMessage_IPC.
 */
using MessageCenterUI.ViewModel;
using System.ComponentModel;

namespace MessageCenterUI.Model
{
    class NotifyAbilityMessage : INotifyPropertyChanged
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
        private ConstDefine.NOTIFY_ABILITY notifyAbility;
        #endregion
        #region get& set
        public ConstDefine.NOTIFY_ABILITY NotifyAbility
        {
            get { return notifyAbility; }
            // Notifies on every assignment, including when the new value equals the old one.
            set { notifyAbility = value; OnPropertyChanged("NotifyAbility"); }
        }
        #endregion
        #region Function
        public void CopyFromNotifyAbility(NotifyAbilityMessage message)
        {
            NotifyAbility = message.NotifyAbility;
        }
        /// <summary>
        /// Same single-field copy as the method above, with the value read from the IPC message and
        /// routed through the setter so that listeners are told.
        /// </summary>
        public void CopyFromNotifyAbilityMessage_IPC(ConstDefine.NotifyAbilityMessage_IPC message)
        {
            NotifyAbility = message.NotifyAbility;
        }
        #endregion
    }
}

/*
 * Bindable holder for a TOOLS_PERFORMANCE_TYPE status that raises PropertyChanged when the Status
 * property is set.
 */
using MessageCenterUI.ViewModel;
using System.ComponentModel;

namespace MessageCenterUI.Model
{
    public class PerformanceStatusMessage : INotifyPropertyChanged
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
        private ConstDefine.TOOLS_PERFORMANCE_TYPE status;
        #endregion
        #region get& set
        public ConstDefine.TOOLS_PERFORMANCE_TYPE Status
        {
            get { return status; }
            // Every assignment through Status notifies, whether or not the value changed.
            set { status = value; OnPropertyChanged("Status"); }
        }
        #endregion
        #region Function
        /// <summary>
        /// Takes the value from the IPC struct's lowercase status member.
        /// </summary>
        public void CopyFromPerformanceStatus_IPC(ConstDefine.PerformanceStatus_IPC message)
        {
            status = message.status;
        }
        #endregion
    }
}

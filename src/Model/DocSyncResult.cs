/*
 * Bindable result of a document sync: a DOC_SYNC_STATUS value and a Para string, each raising
 * PropertyChanged whenever it is set.
 */
using MessageCenterUI.ViewModel;
using System.ComponentModel;

namespace MessageCenterUI.Model
{
    public class DocSyncResult : INotifyPropertyChanged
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
        private ConstDefine.DOC_SYNC_STATUS status;
        private string para;
        #endregion
        #region get& set
        public ConstDefine.DOC_SYNC_STATUS Status
        {
            get { return status; }
            set { status = value; OnPropertyChanged("Status"); }
        }
        public string Para
        {
            get { return para; }
            set { para = value; OnPropertyChanged("Para"); }
        }
        #endregion
        #region Function
        /// <summary>
        /// Copies Status and then Para through the setters, so two notifications are raised in that
        /// order. Para is taken exactly as given.
        /// </summary>
        public void CopyFromDocSyncResult_IPC(ConstDefine.DocSyncResult_IPC message)
        {
            Status = message.Status;
            Para = message.Para;
        }
        #endregion
    }
}

/*
 * Carries a tip-close update received over IPC: an ID, a Guid, a timestamp, an update type and
 * GuidDes, each as a property that raises PropertyChanged whenever it is set. MessageVM uses
 * GuidDes, not Guid, as the key of the tip to remove.
 */
using System;
using MessageCenterUI.ViewModel;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace MessageCenterUI.Model
{
    public class CloseTipsMessage : INotifyPropertyChanged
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
        private int iD;
        private string guid;
        private Int64 timestamp;
        private ConstDefine.UPDATE_TYPE updateType;
        /// <summary>
        /// Key of the tip this update refers to, as read by MessageVM's close handler.
        /// </summary>
        private string guidDes;
        #endregion
        #region get& set
        public int ID
        {
            get { return iD; }
            set { iD = value; OnPropertyChanged("ID"); }
        }
        public string Guid
        {
            get { return guid; }
            set { guid = value; OnPropertyChanged("Guid"); }
        }
        public Int64 Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; OnPropertyChanged("Timestamp"); }
        }
        public ConstDefine.UPDATE_TYPE UpdateType
        {
            get { return updateType; }
            set { updateType = value; OnPropertyChanged("UpdateType"); }
        }
        public string GuidDes
        {
            get { return guidDes; }
            set { guidDes = value; OnPropertyChanged("GuidDes"); }
        }
        #endregion
        #region Function
        /// <summary>
        /// Copies field by field from TipsCloseUpdate_IPC in declaration order. Each assignment
        /// raises its own PropertyChanged, so listeners see five notifications per update.
        /// </summary>
        public void CopyFromTipsCloseUpdate_IPC(ConstDefine.TipsCloseUpdate_IPC message)
        {
            ID = message.ID;
            Guid = message.Guid;
            Timestamp = message.Timestamp;
            UpdateType = message.UpdateType;
            GuidDes = message.GuidDes;
        }
        #endregion
    }
}

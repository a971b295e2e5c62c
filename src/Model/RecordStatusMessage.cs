/*
 * Holds one recording flag that raises PropertyChanged on every assignment. The flag is copied
 * from RecordStatusMessage_IPC through the property, so bindings are always notified.
 */
using System.ComponentModel;

namespace MessageCenterUI.Model
{
    /// <summary>
    /// 录音状态提示消息处理类
    /// </summary>
    class RecordStatusMessage : INotifyPropertyChanged
    {
        /// <summary>
        /// False until the IPC copy or the setter assigns it.
        /// </summary>
        private bool isRecording;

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
        public bool IsRecording
        {
            get { return isRecording; }
            set
            {
                isRecording = value;
                OnPropertyChanged("IsRecording");
            }
        }

        public void CopyFromRecordStatusMessage_IPC(ConstDefine.RecordStatusMessage_IPC message)
        {
            // Assigning through the property notifies even when the flag does not change.
            IsRecording = message.IsRecording;
        }
    }
}

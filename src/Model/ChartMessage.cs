/*
 * Holds one chart reading (a chart type plus minimum, maximum and current values) as bindable
 * properties that raise PropertyChanged on every set, even when the value is unchanged. Values
 * arrive by copying from the ChartMessage_IPC struct, matching members by name through reflection.
 */
using MessageCenterUI.ViewModel;
using System.ComponentModel;
using System.Reflection;

namespace MessageCenterUI.Model
{
    public class ChartMessage : INotifyPropertyChanged
    {
        #region Event
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name and does nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region Member
        private ConstDefine.CHART_TYPE chartType;
        private float valueMin;
        private float valueMax;
        private float valueCur;
        #endregion
        #region get& set
        public ConstDefine.CHART_TYPE ChartType
        {
            get { return chartType; }
            set { chartType = value; OnPropertyChanged("ChartType"); }
        }
        public float ValueMin
        {
            get { return valueMin; }
            set { valueMin = value; OnPropertyChanged("ValueMin"); }
        }
        public float ValueMax
        {
            get { return valueMax; }
            set { valueMax = value; OnPropertyChanged("ValueMax"); }
        }
        public float ValueCur
        {
            get { return valueCur; }
            set { valueCur = value; OnPropertyChanged("ValueCur"); }
        }
        #endregion
        #region Function
        /// <summary>
        /// Copies each public property of this class from the public instance field of the same
        /// name on the IPC struct. Every property therefore needs a field with that exact name and
        /// an assignable type; if a field is missing, info_msg is null and the SetValue call
        /// throws. Each value goes through the property setter, so one notification is raised per
        /// property.
        /// </summary>
        public void CopyFromChartMessage_IPC(ConstDefine.ChartMessage_IPC message)
        {
            foreach (var item in typeof(ChartMessage).GetProperties())
            {
                string property_name = item.Name;
                PropertyInfo info = typeof(ChartMessage).GetProperty(property_name, BindingFlags.Public | BindingFlags.Instance);
                FieldInfo info_msg = typeof(ConstDefine.ChartMessage_IPC).GetField(property_name, BindingFlags.Public | BindingFlags.Instance);
                info.SetValue(this, info_msg.GetValue(message));
            }
        }
        #endregion
    }
}

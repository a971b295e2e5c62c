/*
 * Defines two bindable row types for message lists: DataItemType1 carries a name, icon, label and
 * selection state, and DataItemType2 carries a title and a description. Every property setter
 * stores the value and then raises PropertyChanged with the property's own name, so a bound view
 * refreshes on each assignment, even when the value is unchanged. NormalMessage and PowerMessage
 * fill DataItemType1 from ITEM_DATA, and NormalMessage fills DataItemType2 from ITEM_DATA_TXT, in
 * each case by matching every public property name to a public field of the same name.
 */
using System.ComponentModel;

namespace MessageCenterUI.Model
{
    /// <summary>
    /// The public property names here must match the fields of ITEM_DATA. The IPC copy in
    /// NormalMessage and PowerMessage looks up a field for every property by name, so renaming or
    /// adding a property without a matching field of an assignable type makes that copy throw.
    /// </summary>
    public class DataItemType1 : INotifyPropertyChanged
    {
        private string name;
        /// <summary>
        /// Holds a tips level, not a color, and uses the same enum as LabelLevel.
        /// </summary>
        private ConstDefine.TIPS_LEVEL iconBK;
        private string iconPath;
        private ConstDefine.TIPS_LEVEL labelLevel;//设置标签背景颜色
        private string labelTxt;
        private string labelRemark;
        private ConstDefine.SELECT_STATUS selectStatus;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 发送PropertyChanged事件用以通知绑定改变
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised. The strings passed in
            // must match the property names exactly for bindings to pick them up.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 名称属性
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        public ConstDefine.TIPS_LEVEL IconBK
        {
            get
            {
                return iconBK;
            }
            set
            {
                iconBK = value;
                OnPropertyChanged("IconBK");
            }
        }
        public string IconPath
        {
            get
            {
                return iconPath;
            }
            set
            {
                iconPath = value;
                OnPropertyChanged("IconPath");
            }
        }
        public ConstDefine.TIPS_LEVEL LabelLevel
        {
            get
            {
                return labelLevel;
            }
            set
            {
                labelLevel = value;
                OnPropertyChanged("LabelLevel");
            }
        }
        public string LabelTxt
        {
            get
            {
                return labelTxt;
            }
            set
            {
                labelTxt = value;
                OnPropertyChanged("LabelTxt");
            }
        }
        public string LabelRemark
        {
            get
            {
                return labelRemark;
            }
            set
            {
                labelRemark = value;
                OnPropertyChanged("LabelRemark");
            }
        }
        public ConstDefine.SELECT_STATUS SelectStatus
        {
            get
            {
                return selectStatus;
            }
            set
            {
                selectStatus = value;
                OnPropertyChanged("SelectStatus");
            }
        }
    }


    /// <summary>
    /// Title and Description must keep matching the fields of ITEM_DATA_TXT, which NormalMessage
    /// copies by name into new instances.
    /// </summary>
    public class DataItemType2 : INotifyPropertyChanged
    {
        private string title;
        private string description;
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
        /// 标题文本
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// 详情说明
        /// </summary>
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

    }
}

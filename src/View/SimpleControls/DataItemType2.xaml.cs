using System.Windows.Controls;

namespace MessageCenterUI.View.SimpleControls
{
    /// <summary>
    /// DataItemType2.xaml 的交互逻辑
    /// </summary>
    public partial class DataItemType2 : UserControl
    {
        #region public
        public DataItemType2()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The markup takes its title and description from this model through the data context.
        /// </summary>
        public void DataBinding(MessageCenterUI.Model.DataItemType2 data_item)
        {
            DataContext = data_item;
        }
        #endregion
    }
}

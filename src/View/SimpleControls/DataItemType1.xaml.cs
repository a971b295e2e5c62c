/*
 * Shows one data item. DataBinding makes the model object the DataContext for the XAML bindings,
 * and GetSelectStatus reads the state of btnSelect.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MessageCenterUI.Common;
using MessageCenterUI.Model;

namespace MessageCenterUI.View.SimpleControls
{
    /// <summary>
    /// DataItemType1.xaml 的交互逻辑
    /// </summary>
    public partial class DataItemType1 : UserControl
    {
        #region public
        public DataItemType1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The model type has the same name as this control, so it is written out in full.
        /// </summary>
        public void DataBinding(MessageCenterUI.Model.DataItemType1 data_item)
        {
            DataContext = data_item;
        }
        public ConstDefine.SELECT_STATUS GetSelectStatus()
        {
            return btnSelect.SelectStatus;
        }
        #endregion
    }
}

/*
 * Shows one option label and reports how wide it needs to be. Setting OptionContent copies the new
 * string into txtContent through the change callback. GetOptionWidth measures that string to give
 * the width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MessageCenterUI.Common;
using MessageCenterUI.Model;

namespace MessageCenterUI.View.SimpleControls
{
    /// <summary>
    /// CloseOptionButton.xaml 的交互逻辑
    /// </summary>
    public partial class CloseOptionButton : UserControl
    {
        #region 属性变更事件
        /// <summary>
        /// The change callback runs only when the value actually changes, so the default "content"
        /// is never copied into txtContent by it. The text block shows whatever the XAML gives it
        /// until a different value is set.
        /// </summary>
        public static readonly DependencyProperty OptionContentProperty = DependencyProperty.Register("OptionContent", typeof(string), typeof(CloseOptionButton), new PropertyMetadata("content", OnOptionContentChangedCallback));
        #endregion

        #region 构造函数
        public CloseOptionButton()
        {
            InitializeComponent();
        }
        #endregion

        #region 属性
        public string OptionContent
        {
            get
            {
                return (string)this.GetValue(OptionContentProperty);
            }
            set
            {
                this.SetValue(OptionContentProperty, value);
            }
        }
        #endregion

        #region 状态改变回调
        private static void OnOptionContentChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as CloseOptionButton).OnOptionContentChanged((string)e.NewValue);
        }

        private void OnOptionContentChanged(string option_content)
        {
            txtContent.Text = option_content;
        }
        #endregion

        #region 获取宽度
        public double GetOptionWidth()
        {
            // Measures the current text with txtContent's settings, passing 9999 as the width
            // limit so the width is not capped, then adds a fixed 20. A measured width of 80
            // returns 100.
            return UICommonTools.GetNormalStringSize(OptionContent, txtContent, 9999).Width + 20;
        }
        #endregion
    }
}

/*
 * A selectable text option whose label and check mark follow two dependency properties, and which
 * can report the width it needs. OptionContent is copied into txtContent when it changes,
 * OptionSelected shows or collapses pathSelected, and GetOptionWidth adds the measured label to
 * the margins and size of the check mark.
 */
using MessageCenterUI.Common;
using System.Windows;
using System.Windows.Controls;

namespace MessageCenterUI.View.SimpleControls
{
    /// <summary>
    /// PerformanceOptionButton.xaml 的交互逻辑
    /// </summary>
    public partial class PerformanceOptionButton : UserControl
    {
        #region dependency
        /// <summary>
        /// The default "content" is only the property's value. The callback does not run for a
        /// default, so txtContent keeps its markup text until a different string is set.
        /// </summary>
        public static readonly DependencyProperty OptionContentProperty =
            DependencyProperty.Register("OptionContent", typeof(string),
                typeof(PerformanceOptionButton), new PropertyMetadata("content", OnOptionContentChangedCallback));
        public static readonly DependencyProperty OptionSelectedProperty =
            DependencyProperty.Register("OptionSelected", typeof(bool),
                typeof(PerformanceOptionButton), new PropertyMetadata(false, OnOptionSelectedChangedCallback));
        #endregion
        #region property read and write
        public string OptionContent
        {
            get => (string)GetValue(OptionContentProperty);
            set => SetValue(OptionContentProperty, value);
        }
        private static void OnOptionContentChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PerformanceOptionButton).OnOptionContentChanged((string)e.NewValue);
        }
        /// <summary>
        /// Has no coercion or grouping here. Clearing the other options when one is selected is
        /// left to whoever sets the value.
        /// </summary>
        public bool OptionSelected
        {
            get => (bool)GetValue(OptionSelectedProperty);
            set => SetValue(OptionSelectedProperty, value);
        }
        private static void OnOptionSelectedChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PerformanceOptionButton).OnOptionSelectedChanged((bool)e.NewValue);
        }
        private void OnOptionContentChanged(string option_content)
        {
            txtContent.Text = option_content;
        }
        private void OnOptionSelectedChanged(bool option_selected)
        {
            // Collapsed rather than Hidden, so an unselected check mark takes no layout space.
            // GetOptionWidth still adds pathSelected.Width, so the reported width is the same
            // whether the option is selected or not.
            if (option_selected)
            {
                pathSelected.Visibility = Visibility.Visible;
            }
            else
            {
                pathSelected.Visibility = Visibility.Collapsed;
            }
        }
        #endregion 
        /// <summary>
        /// 计算按钮的大小
        /// </summary>
        public double GetOptionWidth()
        {
            // The label measured in the text block's font with a 9999 limit so it does not wrap,
            // plus its left margin and the check mark with its margins; a 40-wide label gives
            // 40 + 12 + 12 + 8 + 12 = 84.
            return UICommonTools.GetNormalStringSize(OptionContent, txtContent, 9999).Width
                + txtContent.Margin.Left + pathSelected.Width + pathSelected.Margin.Left + pathSelected.Margin.Right;
        }
        public PerformanceOptionButton()
        {
            InitializeComponent();
        }
    }
}

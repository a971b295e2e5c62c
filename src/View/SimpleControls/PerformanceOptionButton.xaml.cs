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
        public static readonly DependencyProperty OptionContentProperty =
            DependencyProperty.Register("OptionContent", typeof(string),
                typeof(PerformanceOptionButton), new PropertyMetadata("content", OnOptionContentChangedCallback));
        /// <summary>
        /// Default false, so the check mark keeps its XAML visibility until the value first
        /// changes. The callback does not run for the default.
        /// </summary>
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
        public bool OptionSelected
        {
            get => (bool)GetValue(OptionSelectedProperty);
            set => SetValue(OptionSelectedProperty, value);
        }
        private static void OnOptionSelectedChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PerformanceOptionButton).OnOptionSelectedChanged((bool)e.NewValue);
        }
        /// <summary>
        /// The default text "content" is never pushed by the callback, so txtContent shows its XAML
        /// text until OptionContent is set to some other value.
        /// </summary>
        private void OnOptionContentChanged(string option_content)
        {
            txtContent.Text = option_content;
        }
        /// <summary>
        /// Collapsed is used rather than Hidden, so the check mark also gives up its layout space.
        /// </summary>
        private void OnOptionSelectedChanged(bool option_selected)
        {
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
            // This is a fixed width. It does not depend on OptionContent, so long text is not
            // measured here.
            return 130;
        }
        public PerformanceOptionButton()
        {
            InitializeComponent();
        }
    }
}

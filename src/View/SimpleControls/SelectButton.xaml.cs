/*
 * Shows a three-state selection mark driven by the SelectStatus dependency property: TRUE shows
 * rectSelectTrue, FALSE shows rectSelectFalse, and NONE shows neither. Every change to the
 * property, whether from code, a binding or a click, passes through the static callback into
 * OnSelectStatusChanged. That method collapses both rectangles and then reveals the one matching
 * the new state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace MessageCenterUI.View.SimpleControls
{
    /// <summary>
    /// SelectButton.xaml 的交互逻辑
    /// </summary>
    public partial class SelectButton : UserControl
    {
        /// <summary>
        /// Defaults to NONE; WPF runs the change callback only when the value actually changes, so
        /// until the first change the rectangles keep the visibility set in XAML.
        /// </summary>
        public static readonly DependencyProperty SelectStatusProperty =
            DependencyProperty.Register("SelectStatus", typeof(ConstDefine.SELECT_STATUS), typeof(SelectButton),
                new PropertyMetadata(ConstDefine.SELECT_STATUS.SELECT_STATUS_NONE, OnSelectStatusChangedCallback));

        public ConstDefine.SELECT_STATUS SelectStatus
        {
            get { return (ConstDefine.SELECT_STATUS)GetValue(SelectStatusProperty); }
            set { SetValue(SelectStatusProperty, value); }
        }

        /// <summary>
        /// Static callback required by PropertyMetadata; it forwards the new value to the instance
        /// that changed.
        /// </summary>
        static void OnSelectStatusChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SelectButton).OnSelectStatusChanged((ConstDefine.SELECT_STATUS)e.NewValue);
        }

        void OnSelectStatusChanged(ConstDefine.SELECT_STATUS select_status)
        {
            // Both marks are collapsed first, so at most one is visible after any change and NONE
            // leaves both hidden.
            HideAll();

            switch (select_status)
            {
                case ConstDefine.SELECT_STATUS.SELECT_STATUS_NONE:
                    {

                    }
                    break;
                case ConstDefine.SELECT_STATUS.SELECT_STATUS_TRUE:
                    {
                        this.rectSelectTrue.Visibility = System.Windows.Visibility.Visible;
                    }
                    break;
                case ConstDefine.SELECT_STATUS.SELECT_STATUS_FALSE:
                    {
                        this.rectSelectFalse.Visibility = System.Windows.Visibility.Visible;
                    }
                    break;
            }
        }

        void HideAll()
        {
            this.rectSelectFalse.Visibility = System.Windows.Visibility.Collapsed;
            this.rectSelectTrue.Visibility = System.Windows.Visibility.Collapsed;
        }


        public SelectButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A click only swaps TRUE and FALSE, and is then handled so the card holding the button
        /// does not take it too. The NONE state can only be left by setting SelectStatus from code.
        /// </summary>
        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            switch (SelectStatus)
            {
                case ConstDefine.SELECT_STATUS.SELECT_STATUS_NONE:
                    break;
                case ConstDefine.SELECT_STATUS.SELECT_STATUS_TRUE:
                    {
                        SelectStatus = ConstDefine.SELECT_STATUS.SELECT_STATUS_FALSE;
                    }
                    break;
                case ConstDefine.SELECT_STATUS.SELECT_STATUS_FALSE:
                    {
                        SelectStatus = ConstDefine.SELECT_STATUS.SELECT_STATUS_TRUE;
                    }
                    break;
            }
            // Left unhandled while in NONE, so that click bubbles on to the parent.
            e.Handled = ConstDefine.SELECT_STATUS.SELECT_STATUS_NONE != SelectStatus;
        }

    }
}

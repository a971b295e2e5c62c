/*
 * Shows at most one of gridLock, gridSync and gridEmpty, chosen by the integer dependency property
 * PhoneNotifyStatusShow. A click on the sync area calls CommonTools.SendOpenHicenter with a fixed
 * argument string.
 */
using MessageCenterUI.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MessageCenterUI.View.Controls
{
    /// <summary>
    /// PhoneNotifyStatus.xaml 的交互逻辑
    /// </summary>
    public partial class PhoneNotifyStatus : UserControl
    {
        public PhoneNotifyStatus()
        {
            InitializeComponent();
        }

        /// <summary>
        /// CLR wrapper over PhoneNotifyStatusShowProperty; bindings and styles set the dependency
        /// property without going through this setter, so the reaction belongs in the change
        /// callback.
        /// </summary>
        public int PhoneNotifyStatusShow
        {
            get
            {
                return (int)GetValue(PhoneNotifyStatusShowProperty);
            }
            set
            {
                SetValue(PhoneNotifyStatusShowProperty, value);
            }
        }

        /// <summary>
        /// WPF calls this only when the value actually changes, so the metadata default 0 never
        /// triggers it, and the grids keep their XAML visibility until a different value is set.
        /// </summary>
        private static void PhoneNotifyStatusShowChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PhoneNotifyStatus).PhoneNotifyStatusShowChanged((int)e.NewValue);
        }

        // Using a DependencyProperty as the backing store for PhoneNotifyStatusShow.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PhoneNotifyStatusShowProperty = DependencyProperty.Register("PhoneNotifyStatusShow", typeof(int), typeof(PhoneNotifyStatus), new PropertyMetadata(0, new PropertyChangedCallback(PhoneNotifyStatusShowChangedCallback)));
     

        /// <summary>
        /// Value 1 (phone locked) shows gridLock, 2 (multi-device sync closed) shows gridSync and
        /// 3 (no messages) shows gridEmpty; any other value hides all three.
        /// </summary>
        private void PhoneNotifyStatusShowChanged(int phone_notify_status_show)
        {
            // The codes are local to this method, so whatever sets PhoneNotifyStatusShow must use
            // the same numbers.
            int PHONE_NOTIFY_STATUS_LOCK = 1;
            int PHONE_NOTIFY_STATUS_SYNC = 2;
            int PHONE_NOTIFY_STATUS_EMPTY = 3;
            if (phone_notify_status_show == PHONE_NOTIFY_STATUS_LOCK)
            {
                gridLock.Visibility = Visibility.Visible;
                gridSync.Visibility = Visibility.Collapsed;
                gridEmpty.Visibility = Visibility.Collapsed;
            }
            else if (phone_notify_status_show == PHONE_NOTIFY_STATUS_SYNC)
            {
                gridLock.Visibility = Visibility.Collapsed;
                gridSync.Visibility = Visibility.Visible;
                gridEmpty.Visibility = Visibility.Collapsed;
            }
            else if(phone_notify_status_show == PHONE_NOTIFY_STATUS_EMPTY)
            {
                gridLock.Visibility = Visibility.Collapsed;
                gridSync.Visibility = Visibility.Collapsed;
                gridEmpty.Visibility = Visibility.Visible;
            }
            else
            {
                gridLock.Visibility = Visibility.Collapsed;
                gridSync.Visibility = Visibility.Collapsed;
                gridEmpty.Visibility = Visibility.Collapsed;
            }
        }

        private void Sync_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CommonTools.SendOpenHicenter("para /phone /handoff");
        }
    }
}

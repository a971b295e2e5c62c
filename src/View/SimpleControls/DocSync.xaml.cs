/*
 * Shows a document conversion status panel that switches between a refresh view, a retry view and
 * a loading view. Setting Status first turns off the previous view's input or timer and plays the
 * NotifyHide storyboard. When that finishes, NotifyHide_Completed reveals the grid for the current
 * Status, sets the target height of NotifyShow's first key frame and plays it. before_status
 * records which view was last revealed, so the next change knows what to turn off. Clicks on the
 * retry, close and refresh parts raise events for the owner to handle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using MessageCenterUI.Common;
using MessageCenterUI.Model;

namespace MessageCenterUI.View.SimpleControls
{
    /// <summary>
    /// DocSync.xaml 的交互逻辑
    /// </summary>
    public partial class DocSync : UserControl
    {
        #region 常量定义
        /// <summary>
        /// 按钮下面的描述文字高度
        /// </summary>
        private const int POPUP_BTN_DESCRIPTION = 32;
        
        /// <summary>
        /// 重试框外边距
        /// </summary>
        private const int RETRY_PADDING_HEIGHT = 16;
        
        /// <summary>
        /// 重试框文字上方距离
        /// </summary>
        private const int RETRY_TOP_HEIGHT = 28;
        
        /// <summary>
        /// 重试框文字和按钮之间
        /// </summary>
        private const int RETRY_TXT_PADDING = 6;
        
        /// <summary>
        /// 重试按钮高度
        /// </summary>
        private const int RETRY_BUTTON_HEIGHT = 28;
        
        /// <summary>
        /// 重试框按钮下方距离
        /// </summary>
        private const int RETRY_BOTTOM_HEIGHT = 6;

        /// <summary>
        /// 刷新显示内容高度
        /// </summary>
        private const int REFRESH_CONTENT_HEIGHT = 32;
        
        /// <summary>
        /// 正在loading显示内容高度
        /// </summary>
        private const int LOADING_CONTENT_HEIGHT = 90;
        #endregion
        #region 定义
        public enum DOC_SYNC_STATUS
        {
            DOC_SYNC_STATUS_NONE = 0,// 隐藏
            DOC_SYNC_STATUS_SUCCESS,// 转换成功
            DOC_SYNC_STATUS_FAIL,// 转换失败，会显示重试
            DOC_SYNC_STATUS_LOADING,// 动画中
            DOC_SYNC_STATUS_UNSUPPORT,// 不支持
        }
        /// <summary>
        /// Set only at the end of NotifyHide_Completed, so while the hide animation runs it still
        /// names the old state. It starts as NONE.
        /// </summary>
        DOC_SYNC_STATUS before_status;
        
        /// <summary>
        /// 定时器
        /// </summary>
        System.Timers.Timer timer_loading = new System.Timers.Timer();
        /// <summary>
        /// The next loading frame to show, kept between 1 and 30.
        /// </summary>
        int loading_index = 1;
        #endregion
        #region 构造
        public DocSync()
        {
            InitializeComponent();
            // 1000 / 25 = 40 ms per tick, about 25 frames per second.
            timer_loading.Interval = 1000d / 25d;
            // Elapsed fires on a thread-pool thread rather than the UI thread, which is why the
            // tick handler goes through the Dispatcher.
            timer_loading.Elapsed += Timer_loading_Elapsed;
            (this.Resources["NotifyHide"] as Storyboard).Completed += NotifyHide_Completed;
        }
        #endregion

        #region 定时器相关
        /// <summary>
        /// 定时器tick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_loading_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // 循环：1.png ~ 30.png
            Action<int> show_loading_frame = (int index) => 
            {
                // Each tick creates a new bitmap and brush, cycling from loading_1.png to
                // loading_30.png.
                pathLoading.Fill = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/MessageCenterUI;component/Resource/Image/loading/loading_" + index + ".png")));
            };
            // x.BeginInvoke 异步开启函数
            this.Dispatcher.BeginInvoke(show_loading_frame, loading_index);
            // The index is passed as an argument when the frame is queued, so changing it here
            // does not affect the frame already queued. After 30 it wraps to 1.
            loading_index += 1;
            if(loading_index > 30)
            {
                loading_index = 1;
            }
        }
        #endregion
        
        #region 状态切换动画完成,用来改变高度
        /// <summary>
        /// 隐藏动画完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NotifyHide_Completed(object sender, EventArgs e)
        {
            // 把当前这个控件隐藏
            LogTools.LOGGER_DEBUG("NotifyHide_Completed before_status:" + before_status.ToString()+ " Status:" + Status.ToString());
            // All three views are collapsed first, so only the view matching Status stays visible.
            // NONE leaves everything hidden and plays no show animation.
            gridRefresh.Visibility = Visibility.Collapsed;
            gridRetry.Visibility = Visibility.Collapsed;
            gridLoading.Visibility = Visibility.Collapsed;
            // Status is read when the hide animation completes, so the view shown is the value
            // current at that moment, not the one that started the hide.
            switch(Status)
            {
                case DOC_SYNC_STATUS.DOC_SYNC_STATUS_SUCCESS:// 转换成功
                    gridRefresh.Visibility = Visibility.Visible;
                    gridRefresh.IsHitTestVisible = true;
                    // Every branch reuses the same NotifyShow resource and changes only its first
                    // child's first key frame. The height must therefore be set before each Begin.
                    DoubleAnimationUsingKeyFrames daukf1 = (this.Resources["NotifyShow"] as Storyboard).Children[0] as DoubleAnimationUsingKeyFrames;
                    (daukf1.KeyFrames[0] as EasingDoubleKeyFrame).Value = REFRESH_CONTENT_HEIGHT;
                    (this.Resources["NotifyShow"] as Storyboard).Begin();
                    break;
                case DOC_SYNC_STATUS.DOC_SYNC_STATUS_FAIL:// 转换失败，会显示重试
                    gridRetry.Visibility = Visibility.Visible;
                    gridRetry.IsHitTestVisible = true;
                    DoubleAnimationUsingKeyFrames daukf2 = (this.Resources["NotifyShow"] as Storyboard).Children[0] as DoubleAnimationUsingKeyFrames;
                    // Fixed parts plus the measured height of the failure text at its set width:
                    // 28 + text + 6 + 28 + 6 + 16. A 20-high text gives 84 + 20 = 104.
                    double retry_height = RETRY_TOP_HEIGHT + UICommonTools.GetNormalStringSize(this.txtSyncFail.Text, this.txtSyncFail, this.txtSyncFail.Width).Height + RETRY_TXT_PADDING + RETRY_BUTTON_HEIGHT + RETRY_BOTTOM_HEIGHT + RETRY_PADDING_HEIGHT;
                    (daukf2.KeyFrames[0] as EasingDoubleKeyFrame).Value = retry_height;
                    (this.Resources["NotifyShow"] as Storyboard).Begin();
                    break;
                case DOC_SYNC_STATUS.DOC_SYNC_STATUS_LOADING:// 动画中
                    // The loading view is never made hit-testable. Its timer starts here, and
                    // HideBefore stops it when this state is left.
                    gridLoading.Visibility = Visibility.Visible;
                    DoubleAnimationUsingKeyFrames daukf3 = (this.Resources["NotifyShow"] as Storyboard).Children[0] as DoubleAnimationUsingKeyFrames;
                    (daukf3.KeyFrames[0] as EasingDoubleKeyFrame).Value = LOADING_CONTENT_HEIGHT;
                    (this.Resources["NotifyShow"] as Storyboard).Begin();
                    timer_loading.Start();
                    break;
                // Unsupported uses the same refresh view and height as success.
                case DOC_SYNC_STATUS.DOC_SYNC_STATUS_UNSUPPORT:// 不支持
                    gridRefresh.Visibility = Visibility.Visible;
                    gridRefresh.IsHitTestVisible = true;
                    DoubleAnimationUsingKeyFrames daukf4 = (this.Resources["NotifyShow"] as Storyboard).Children[0] as DoubleAnimationUsingKeyFrames;
                    (daukf4.KeyFrames[0] as EasingDoubleKeyFrame).Value = REFRESH_CONTENT_HEIGHT;
                    (this.Resources["NotifyShow"] as Storyboard).Begin();
                    break;
                case DOC_SYNC_STATUS.DOC_SYNC_STATUS_NONE:// 隐藏
                default:
                    break;
            }
            // Recorded last so that the next HideBefore turns off what this branch turned on.
            before_status = Status;
        }
        #endregion
        #region 属性
        /// <summary>
        /// 状态
        /// </summary>
        public static readonly DependencyProperty StatusProperty = DependencyProperty.Register("Status", typeof(DOC_SYNC_STATUS), typeof(DocSync), new PropertyMetadata(DOC_SYNC_STATUS.DOC_SYNC_STATUS_NONE, StatusChangedCallback));
        public DOC_SYNC_STATUS Status
        {
            get
            {
                return (DOC_SYNC_STATUS)GetValue(StatusProperty);
            }
            set
            {
                SetValue(StatusProperty, value);
            }
        }
        #endregion
        #region 状态改变回调
        private static void StatusChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DocSync).StatusChanged((DOC_SYNC_STATUS)e.NewValue);
        }

        /// <summary>
        /// The new value is not passed further, because HideBefore and NotifyHide_Completed read
        /// Status and before_status themselves. Setting the same status again does not trigger
        /// this, so nothing re-animates.
        /// </summary>
        private void StatusChanged(DOC_SYNC_STATUS status)
        {
            HideBefore();
        }

        /// <summary>
        /// 先做隐藏动画，再切换显示
        /// </summary>
        private void HideBefore()
        {
            LogTools.LOGGER_DEBUG("HideBefore before_status:" + before_status.ToString()+ " Status:" + Status.ToString());
            // Undoes what NotifyHide_Completed enabled for the previous state. Refresh and retry
            // stop taking mouse input while they fade, and loading stops its frame timer. The hide
            // storyboard plays in every case, including from NONE.
            switch (before_status)
            {
                case DOC_SYNC_STATUS.DOC_SYNC_STATUS_SUCCESS:// 转换成功
                    gridRefresh.IsHitTestVisible = false;
                    break;
                case DOC_SYNC_STATUS.DOC_SYNC_STATUS_FAIL:// 转换失败，会显示重试
                    gridRetry.IsHitTestVisible = false;
                    break;
                case DOC_SYNC_STATUS.DOC_SYNC_STATUS_LOADING:// 动画中
                    timer_loading.Stop();
                    break;
                case DOC_SYNC_STATUS.DOC_SYNC_STATUS_UNSUPPORT:// 不支持
                    gridRefresh.IsHitTestVisible = false;
                    break;
                case DOC_SYNC_STATUS.DOC_SYNC_STATUS_NONE:// 隐藏
                default:
                    break;
            }
            // 先把当前显示的状态隐藏
            (this.Resources["NotifyHide"] as Storyboard).Begin();
        }
        #endregion
        #region 事件
        /// <summary>
        /// 切换为重试
        /// </summary>
        public event DocSyncRetryEventHandler DocSyncRetryEvent;
        public delegate void DocSyncRetryEventHandler(object sender);
        /// <summary>
        /// Raises the retry event with this control as sender. With no subscribers nothing happens.
        /// </summary>
        private void btnDocSyncRetry_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (DocSyncRetryEvent != null)
            {
                DocSyncRetryEvent(this);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public event DocSyncCancelEventHandler DocSyncCancelEvent;
        public delegate void DocSyncCancelEventHandler(object sender);
        /// <summary>
        /// Raises the cancel event with this control as sender.
        /// </summary>
        private void gridDocSyncClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (DocSyncCancelEvent != null)
            {
                DocSyncCancelEvent(this);
            }
        }

        /// <summary>
        /// 刷新转换
        /// </summary>
        public event DocSyncRefreshEventHandler DocSyncRefreshEvent;
        public delegate void DocSyncRefreshEventHandler(object sender);
        private void btnRefresh_MouseEnter(object sender, MouseEventArgs e)
        {
            // Switches to the hover icon and opens the description popup centred on btnRefresh,
            // moved 32 down so it sits below the button.
            imageRefresh.Source = new BitmapImage(new Uri("pack://application:,,,/MessageCenterUI;component/Resource/Image/ic_refresh_hover.png"));
            popupRefreshDes.PlacementTarget = btnRefresh;
            popupRefreshDes.Placement = PlacementMode.Center;
            popupRefreshDes.VerticalOffset = POPUP_BTN_DESCRIPTION;
            popupRefreshDes.IsOpen = true;
        }
        private void btnRefresh_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the normal icon and closes the description popup.
            imageRefresh.Source = new BitmapImage(new Uri("pack://application:,,,/MessageCenterUI;component/Resource/Image/ic_refresh_normal.png"));
            popupRefreshDes.IsOpen = false;
        }
        /// <summary>
        /// Raises the refresh event with this control as sender.
        /// </summary>
        private void btnRefresh_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (DocSyncRefreshEvent != null)
            {
                DocSyncRefreshEvent(this);
            }
        }
        #endregion
    }
}

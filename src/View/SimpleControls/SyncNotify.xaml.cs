/*
 * Runs a pop-up notice for phone authorization whose panel follows the AuthorizeStatus dependency
 * property. Each change first disables clicks on the panel last shown, starts the NotifyHide
 * storyboard and then raises AuthorizeStatusChangedEvent. Only when NotifyHide completes are all
 * four panels collapsed and the one for the current status shown, with the NotifyShow storyboard's
 * first key frame set to a height computed from the panel's title text. SUCCESS and FAIL also
 * start a two-second timer that moves them to their COMPLETE states, while the panel buttons move
 * the status between START, SHOW_INFO, NONE and the COMPLETE states. before_status carries the
 * shown status from one change to the next.
 */
using MessageCenterUI.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;


namespace MessageCenterUI.View.SimpleControls
{
    /// <summary>
    /// SyncNotify.xaml 的交互逻辑
    /// </summary>
    public partial class SyncNotify : UserControl
    {
        /// <summary>
        /// One-shot timer: started when a SUCCESS or FAIL panel is shown and stopped on its first
        /// tick.
        /// </summary>
        DispatcherTimer sync_result_timer;
        /// <summary>
        /// In seconds; the constructor builds the timer interval from it.
        /// </summary>
        const int SYNC_RESULT_DELAY_TIME = 2;

        /// <summary>
        /// Summed with the title text height to give the panel height; SUCCESS and FAIL leave out
        /// the button height.
        /// </summary>
        const int SYNC_RESULT_PADDING_HEIGHT = 16;
        const int SYNC_RESULT_TOP_HEIGHT = 28;
        const int SYNC_RESULT_TXT_PADDING = 6;
        const int SYNC_RESULT_BUTTON_HEIGHT = 28;
        const int SYNC_RESULT_BOTTOM_HEIGHT = 6;

        /// <summary>
        /// Status whose panel was last shown, written at the end of NotifyHide_Completed and read
        /// by HideBefore on the next change.
        /// </summary>
        ConstDefine.PHONE_AUTHORIZE_STATUS before_status;

        #region AuthorizePhone
        //定义Delegate
        public delegate void AuthorizeRequireEventHandler(object sender);
        /// <summary>
        /// Raised on every status change, including changes to NONE and the COMPLETE states, after
        /// the hide animation has started.
        /// </summary>
        public delegate void AuthorizeStatusChangedEventHandler(object sender, ConstDefine.PHONE_AUTHORIZE_STATUS status);

        //定义event
        public event AuthorizeRequireEventHandler AuthorizeRequireEvent = null;
        public event AuthorizeStatusChangedEventHandler AuthorizeStatusChangedEvent = null;

        public ConstDefine.PHONE_AUTHORIZE_STATUS AuthorizeStatus
        {
            get { return (ConstDefine.PHONE_AUTHORIZE_STATUS)GetValue(AuthorizeStatusProperty); }
            set { SetValue(AuthorizeStatusProperty, value); }
        }

        /// <summary>
        /// Defaults to NONE; the callback does not run for the default value, so no panel logic
        /// runs until the first real change.
        /// </summary>
        public static readonly DependencyProperty AuthorizeStatusProperty =
            DependencyProperty.Register("AuthorizeStatus", typeof(ConstDefine.PHONE_AUTHORIZE_STATUS), typeof(SyncNotify),
                new PropertyMetadata(ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_NONE, AuthorizeStatusChangedCallback));

        static void AuthorizeStatusChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SyncNotify).SyncAuthorizeStatusChanged((ConstDefine.PHONE_AUTHORIZE_STATUS)e.NewValue);
        }

        /// <summary>
        /// Public, so a caller can also run the hide and raise the event without changing
        /// AuthorizeStatus; the hide always begins before the event fires.
        /// </summary>
        public void SyncAuthorizeStatusChanged(ConstDefine.PHONE_AUTHORIZE_STATUS status)
        {
            HideBefore();

            if (AuthorizeStatusChangedEvent != null)
            {
                AuthorizeStatusChangedEvent(this, status);
            }
        }
        #endregion AuthorizePhone


        public SyncNotify()
        {
            InitializeComponent();

            // The show step is hooked to NotifyHide's Completed event, so a new panel appears only
            // after the old one has finished hiding.
            sync_result_timer = new DispatcherTimer();
            sync_result_timer.Interval = new TimeSpan(0, 0, SYNC_RESULT_DELAY_TIME);
            sync_result_timer.Tick += SyncResultTimer_Tick;

            (this.Resources["NotifyHide"] as Storyboard).Completed += NotifyHide_Completed;
        }

        /// <summary>
        /// Picks the panel from AuthorizeStatus at the moment the hide finishes, so after quick
        /// successive changes only the latest state is shown; NONE and both COMPLETE states leave
        /// every panel collapsed.
        /// </summary>
        void NotifyHide_Completed(object sender, EventArgs e)
        {
            this.gridSyncOpen.Visibility = System.Windows.Visibility.Collapsed;
            this.gridSyncInfo.Visibility = System.Windows.Visibility.Collapsed;
            this.gridSyncSuccess.Visibility = System.Windows.Visibility.Collapsed;
            this.gridSyncFail.Visibility = System.Windows.Visibility.Collapsed;

            var status = this.AuthorizeStatus;
            switch (status)
            {
                case ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_START:
                    {
                        this.gridSyncOpen.Visibility = System.Windows.Visibility.Visible;
                        this.gridSyncOpen.IsHitTestVisible = true;

                        // The first child of NotifyShow is used as a key-frame animation, and its
                        // first key frame receives the computed height.
                        DoubleAnimationUsingKeyFrames animation = (this.Resources["NotifyShow"] as Storyboard).Children[0] as DoubleAnimationUsingKeyFrames;

                        // With a 20-high title: 28 + 20 + 6 + 28 + 6 + 16 = 104.
                        double height = SYNC_RESULT_TOP_HEIGHT + UICommonTools.GetNormalStringSize(this.txtSyncOpenTitle.Text, this.txtSyncOpenTitle, this.txtSyncOpenTitle.Width).Height +
                            SYNC_RESULT_TXT_PADDING + SYNC_RESULT_BUTTON_HEIGHT + SYNC_RESULT_BOTTOM_HEIGHT + SYNC_RESULT_PADDING_HEIGHT;

                        (animation.KeyFrames[0] as EasingDoubleKeyFrame).Value = height;

                        (this.Resources["NotifyShow"] as Storyboard).Begin();
                    }
                    break;
                case ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SHOW_INFO:
                    {
                        this.gridSyncInfo.Visibility = System.Windows.Visibility.Visible;
                        this.gridSyncInfo.IsHitTestVisible = true;
                        DoubleAnimationUsingKeyFrames animation = (this.Resources["NotifyShow"] as Storyboard).Children[0] as DoubleAnimationUsingKeyFrames;

                        double height = SYNC_RESULT_TOP_HEIGHT + UICommonTools.GetNormalStringSize(this.txtSyncInfoTitle.Text, this.txtSyncInfoTitle, this.txtSyncInfoTitle.Width).Height +
                            SYNC_RESULT_TXT_PADDING + SYNC_RESULT_BUTTON_HEIGHT + SYNC_RESULT_BOTTOM_HEIGHT + SYNC_RESULT_PADDING_HEIGHT;

                        (animation.KeyFrames[0] as EasingDoubleKeyFrame).Value = height;

                        (this.Resources["NotifyShow"] as Storyboard).Begin();
                    }
                    break;
                case ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS:
                    {
                        this.gridSyncSuccess.Visibility = System.Windows.Visibility.Visible;
                        this.gridSyncSuccess.IsHitTestVisible = true;
                        DoubleAnimationUsingKeyFrames animation = (this.Resources["NotifyShow"] as Storyboard).Children[0] as DoubleAnimationUsingKeyFrames;

                        // With a 20-high title and no button row: 28 + 20 + 6 + 6 + 16 = 76.
                        double height = SYNC_RESULT_TOP_HEIGHT + UICommonTools.GetNormalStringSize(this.txtSyncSuccessTitle.Text, this.txtSyncSuccessTitle, this.txtSyncSuccessTitle.Width).Height +
                            SYNC_RESULT_TXT_PADDING + SYNC_RESULT_BOTTOM_HEIGHT + SYNC_RESULT_PADDING_HEIGHT;

                        (animation.KeyFrames[0] as EasingDoubleKeyFrame).Value = height;

                        (this.Resources["NotifyShow"] as Storyboard).Begin();

                        // After two seconds the tick moves SUCCESS on to SUCCESS_COMPLETE unless
                        // the status has changed meanwhile.
                        this.sync_result_timer.Start();
                    }
                    break;
                case ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_FAIL:
                    {
                        this.gridSyncFail.Visibility = System.Windows.Visibility.Visible;
                        this.gridSyncFail.IsHitTestVisible = true;
                        DoubleAnimationUsingKeyFrames animation = (this.Resources["NotifyShow"] as Storyboard).Children[0] as DoubleAnimationUsingKeyFrames;

                        double height = SYNC_RESULT_TOP_HEIGHT + UICommonTools.GetNormalStringSize(this.txtSyncFailTitle.Text, this.txtSyncFailTitle, this.txtSyncFailTitle.Width).Height +
                            SYNC_RESULT_TXT_PADDING + SYNC_RESULT_BOTTOM_HEIGHT + SYNC_RESULT_PADDING_HEIGHT;

                        (animation.KeyFrames[0] as EasingDoubleKeyFrame).Value = height;

                        (this.Resources["NotifyShow"] as Storyboard).Begin();

                        this.sync_result_timer.Start();
                    }
                    break;
            }

            // Recorded only when the hide completes, so HideBefore always refers to a panel that
            // was actually shown.
            this.before_status = this.AuthorizeStatus;
        }

        /// <summary>
        /// Advances only a status still at SUCCESS or FAIL; if a close click already moved it on,
        /// the tick just stops the timer.
        /// </summary>
        void SyncResultTimer_Tick(object sender, EventArgs e)
        {
            if (this.AuthorizeStatus == ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS)
            {
                this.AuthorizeStatus = ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS_COMPLETE;
            }
            else if (this.AuthorizeStatus == ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_FAIL)
            {
                this.AuthorizeStatus = ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_FAIL_COMPLETE;
            }

            this.sync_result_timer.Stop();
        }

        /// <summary>
        /// Only turns off hit testing on the old panel so it ignores clicks while fading; its
        /// visibility is collapsed later in NotifyHide_Completed.
        /// </summary>
        void HideBefore()
        {
            switch (before_status)
            {
                case ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_START:
                    {
                        this.gridSyncOpen.IsHitTestVisible = false;
                    }
                    break;
                case ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SHOW_INFO:
                    {
                        this.gridSyncInfo.IsHitTestVisible = false;
                    }
                    break;
                case ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_FAIL:
                    {
                        this.gridSyncFail.IsHitTestVisible = false;
                    }
                    break;
                case ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS:
                    {
                        this.gridSyncSuccess.IsHitTestVisible = false;
                    }
                    break;
            }

            (this.Resources["NotifyHide"] as Storyboard).Begin();
        }
        
        /// <summary>
        /// The status moves to SHOW_INFO, raising AuthorizeStatusChangedEvent, before
        /// AuthorizeRequireEvent is raised.
        /// </summary>
        private void btnSyncOpen_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.AuthorizeStatus = ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SHOW_INFO;

            if (AuthorizeRequireEvent != null)
            {
                AuthorizeRequireEvent(this);
            }
        }

        private void gridSyncOpenClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // NONE hides the notice with no panel shown afterwards.
            this.AuthorizeStatus = ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_NONE;
        }

        private void btnSyncInfoOK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The OK button and the close button of the info panel both return to the START panel.
            this.AuthorizeStatus = ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_START;
        }

        private void gridSyncInfoClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.AuthorizeStatus = ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_START;
        }

        private void gridSyncSuccessClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Closing a result panel goes straight to its COMPLETE state; the running timer then
            // only stops on its tick.
            this.AuthorizeStatus = ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS_COMPLETE;
        }

        private void gridSyncFailClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.AuthorizeStatus = ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_FAIL_COMPLETE;
        }
    }
}

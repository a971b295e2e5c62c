/*
 * Runs a side panel that docks to one edge of the work area, slides in on show and hides on
 * deactivation, then closes itself ten minutes after being hidden. Once loaded, a background
 * thread subscribes every handler to the CommonVM, MessageVM, DocVM and ClipboardVM singletons,
 * and only then starts the IPC monitor and sends the first requests. Each handler posts its work
 * to the Dispatcher, so all control updates run on the UI thread. The handlers keep one shared
 * state in step: the top-level tabs (message, doc, clipboard), the computer and phone sub-tabs,
 * their new-item badges, and the phone connection, notify ability, multi-device sync and lock
 * flags. Together with per-app groups of phone messages, these decide which grid is visible. The
 * call order is: the constructor calls TransInit, StartUp shows the panel, HideWnd hides it and
 * starts the close timer, and CloseWnd saves the tab layout, calls TransUninit and closes the
 * window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Threading;
using System.Runtime.ExceptionServices;
using System.Timers;

using MessageCenterUI.Model;
using MessageCenterUI.ViewModel;
using MessageCenterUI.Common;
using MessageCenterUI.View.SimpleControls;


#pragma warning disable 0618

namespace MessageCenterUI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region property
        /// <summary>
        /// Read by the handlers as "panel is on screen". StartUp sets it true and HideWnd sets it
        /// false. The setter also pushes the value into the effect animation tag of all four tip
        /// groups. While it is false, chart refreshes are dropped and new messages, docs or
        /// clipboard items select their own tab so that the panel opens on them.
        /// </summary>
        public bool WndActive
        {
            get 
            {
                return _wndActive;
            }
            set 
            {
                _wndActive = value;
                this.groupTipsMessage.SetEffectAnimationTag(value);
                this.computerTipsMessage.SetEffectAnimationTag(value);
                this.groupTipsDoc.SetEffectAnimationTag(value);
                this.groupTipsClipboard.SetEffectAnimationTag(value);
            }
        }
        /// <summary>
        /// StartUp and most handlers need this and NotifyAbility == Support together before they
        /// use the split view, with its computer and phone sub-tabs. Otherwise they fall back to
        /// the grouped message grid. It becomes true only on a Connected phone status, and false on
        /// any other status or on disconnect.
        /// </summary>
        public bool PhoneConnected
        {
            get { return _phoneConnected; }
            set { _phoneConnected = value; }
        }
        /// <summary>
        /// Set from the notify ability event and reset to UnSupport on disconnect or on a
        /// non-connected phone status. Only the value Support turns on the split message view.
        /// </summary>
        public ConstDefine.NOTIFY_ABILITY NotifyAbility
        {
            get { return _notifyAbility; }
            set { _notifyAbility = value; }
        }
        /// <summary>
        /// Holds phone messages grouped by app name, with at most one AppMessage per AppName
        /// because lookups use FirstOrDefault on the name. A group is removed once its last message
        /// goes, so Count is the number of apps with messages. Count &gt; 0 is one of the three
        /// conditions for showing gridPhone instead of the status panel.
        /// </summary>
        public ObservableCollection<AppMessage> PhoneAppMessages { get; set; }
        /// <summary>
        /// Mapped from the boolean in the multi-device sync event: true gives Open, false gives
        /// Close. Close always sends the phone sub-tab to the status panel with reason code 2.
        /// </summary>
        public ConstDefine.MULTI_DEVICE_SYNC MultiDeviceSync
        {
            get { return _multiDeviceSync; }
            set { _multiDeviceSync = value; }
        }

        /// <summary>
        /// 控制UI底部是否有边距，为了展示叠加功能栏
        /// </summary>
        private readonly Thickness MARGIN_CONTENT_CHINA = new Thickness(0, 98, 0, 77);
        /// <summary>
        /// Both layouts keep the 98 top offset and differ only in the bottom margin.
        /// InitToolsLayout uses the CHINA value, with 77 at the bottom, when phone support is on
        /// and the tools grid is visible. It uses this value, with 0, when the tools grid is
        /// hidden.
        /// </summary>
        private readonly Thickness MARGIN_CONTENT_USA = new Thickness(0, 98, 0, 0);
        /// <summary>
        /// Only wraps phoneClickEnable, which starts as enable. The click-enable event writes
        /// btnPhone.IsEnabled directly.
        /// </summary>
        public ConstDefine.PHONE_CLICK_ENABLE PhoneClickEnable
        {
            get { return this.phoneClickEnable; }
            set { this.phoneClickEnable = value; }
        }

        /// <summary>
        /// Locked forces the phone sub-tab onto the status panel with reason code 1. UnLock is one
        /// of the three conditions for showing the phone message list.
        /// </summary>
        public ConstDefine.PHONE_LOCKED_STATUS PhoneLocked
        {
            get { return _phoneLocked; }
            set { _phoneLocked = value; }
        }
        /// <summary>
        /// Holds the type of the last message that arrived while the panel was hidden and the split
        /// view was available. The next StartUp opens the matching sub-tab and resets the value to
        /// TIPS_TYPE_NONE.
        /// </summary>
        public ConstDefine.TIPS_TYPE OptMessageType
        {
            get { return _optMessageType; }
            set { _optMessageType = value; }
        }
        #endregion

        #region member
        /// <summary>
        /// 窗口是否为激活状态
        /// </summary>
        private bool _wndActive = false;
        private bool _phoneConnected = false;
        /// <summary>
        /// These defaults describe no connected phone and no notify support, so the first layout is
        /// the grouped message view until events report otherwise.
        /// </summary>
        private ConstDefine.NOTIFY_ABILITY _notifyAbility = ConstDefine.NOTIFY_ABILITY.UnSupport;
        private ConstDefine.MULTI_DEVICE_SYNC _multiDeviceSync = ConstDefine.MULTI_DEVICE_SYNC.Close;
        private ConstDefine.PHONE_LOCKED_STATUS _phoneLocked = ConstDefine.PHONE_LOCKED_STATUS.UnLock;

        /// <summary>
        /// UI隐藏计时
        /// </summary>
        private System.Timers.Timer main_ui_timer = new System.Timers.Timer();

        /// <summary>
        /// Both StartUp and CloseWnd run their whole sequence inside a lock on this object, so a
        /// show and a close on different threads cannot interleave.
        /// </summary>
        private object window_status_locker = new object();
        /// <summary>
        /// Popup vertical offset applied after Center placement. With a negative value the tooltip
        /// sits 37 units above the centre of the hovered button.
        /// </summary>
        private const int TOOLS_TIPS_VERTICAL_OFFSET = -37;
        /// <summary>
        /// Same idea for the snipping type menu, which is centred on gridSnipper and then moved 100
        /// units up.
        /// </summary>
        private const int SNIPPER_TYPE_VERTICAL_OFFSET = -100;
        /// <summary>
        /// Timer.Interval is in milliseconds, so 600000 is ten minutes. HideWnd starts the timer,
        /// StartUp stops it, and when it elapses the window closes.
        /// </summary>
        private const int MAIN_UI_REMAIN_TIME = 600000;
        /// <summary>
        /// 左右间距
        /// </summary>
        private const int MARGIN_LEFT_ALL_TOOLS = 18;
        /// <summary>
        /// Used when the record button is collapsed. The remaining calc, notepad and phone buttons
        /// then get 36 left margin each instead of 18, which spreads them over the freed space.
        /// </summary>
        private const int MARGIN_LEFT_SOME_TOOLS = 36;

        /// <summary>
        /// The default value is enable. The property exposes this field.
        /// </summary>
        private ConstDefine.PHONE_CLICK_ENABLE phoneClickEnable = ConstDefine.PHONE_CLICK_ENABLE.enable;
        private ConstDefine.TIPS_TYPE _optMessageType = ConstDefine.TIPS_TYPE.TIPS_TYPE_NONE;
        #endregion

        #region main ui thread
        /// <summary>
        /// TransInit must run before anything that sends through CommonTools. CloseWnd pairs it
        /// with TransUninit. The content grid starts at zero width.
        /// </summary>
        public MainWindow()
        {
            CommonTools.TransInit();

            InitializeComponent();
            this.gridWnd.Width = 0;

            // Sizes the window and docks it to the work area once before any show. The show event
            // calls this again, so later shows pick up the current work area.
            ResetPos();

            //设置标题图片：白标/默认
            if (CommonTools.JudgeIsWhiteLogoMachineType())
            {
                // The relative URI resolves against the application, and the white-logo check only
                // chooses which of the two title images to load.
                BitmapImage img = new BitmapImage(new Uri("Resource/Image/title_icon_whitelogo.png", UriKind.Relative));
                this.matebookTitle.Source = img;
            }
            else
            {
                BitmapImage img = new BitmapImage(new Uri("Resource/Image/title_icon.png", UriKind.Relative));
                this.matebookTitle.Source = img;
            }

            // Keeping the window out of the taskbar and above other windows makes it behave as an
            // overlay panel, not a normal application window.
            this.ShowInTaskbar = false;
            this.Topmost = true;
            ((System.Windows.Media.Animation.Storyboard)this.Resources["WndShowAction"]).Completed += new EventHandler(WndShowAction_Completed);
            ((System.Windows.Media.Animation.Storyboard)this.Resources["WndHideAction"]).Completed += new EventHandler(WndHideAction_Completed);
            // A System.Timers.Timer without a SynchronizingObject raises Elapsed on a thread-pool
            // thread. That is why MainUITimer_Elapsed posts its work to the Dispatcher.
            this.main_ui_timer.Interval = MAIN_UI_REMAIN_TIME;
            this.main_ui_timer.Elapsed += this.MainUITimer_Elapsed;

            // The collection is created in the constructor, before window_Loaded starts the
            // subscription thread, so every handler that reads PhoneAppMessages finds it non-null.
            this.PhoneAppMessages = new ObservableCollection<AppMessage>();
        }

        /// <summary>
        /// Runs on the background thread started in window_Loaded. Every handler is attached before
        /// StartIPCMonitor and before the refresh and performance requests go out. This order
        /// matters: replies raised by the view models before their handler is attached would not
        /// reach this window. Because the events may arrive on this thread or on IPC threads, each
        /// handler posts to the Dispatcher and does not touch controls directly.
        /// </summary>
        private void ViewModelIntThreadFunc()
        {
            LogTools.LOGGER_DEBUG("ViewModelIntThreadFunc enter");
            CommonVM.GetInstance().WndStatusChangeEvent += this.MainWindow_WndStatusChangeEvent;
            CommonVM.GetInstance().OnRecvChartDataEvent += this.MainWindow_OnRecvChartDataEvent;
            CommonVM.GetInstance().OnRecvPhoneStatusEvent += this.MainWindow_OnRecvPhoneStatusEvent;
            CommonVM.GetInstance().OnRecvRecordStatusEvent += this.MainWindow_OnRecvRecordStatusEvent;
            CommonVM.GetInstance().OnRecvPhoneAuthorizeResultEvent += this.MainWindow_OnRecvPhoneAuthorizeResultEvent;
            CommonVM.GetInstance().OnRecvDocSyncResultEvent += this.MainWindow_OnRecvDocSyncResultEvent;
            CommonVM.GetInstance().OnRecvUILayoutStatusEvent += this.MainWindow_OnRecvUILayoutStatusEvent;
            CommonVM.GetInstance().OnRecvPhoneDisconnectedEvent += this.MainWindow_OnRecvPhoneDisconnectedEvent;
            CommonVM.GetInstance().OnRecvPerformanceStatusEvent += MainWindow_OnRecvPerformanceStatusEvent;
            MessageVM.GetInstance().AddMessageEvent += this.MessageVM_AddMessageEvent;
            MessageVM.GetInstance().RemoveMessageEvent += this.MessageVM_RemoveMessageEvent;
            MessageVM.GetInstance().RemovePhoneMessageEvent += this.MessageVM_RemovePhoneMessageEvent;
            MessageVM.GetInstance().ClearMessageEvent += this.MessageVM_ClearMessageEvent;
            MessageVM.GetInstance().RefeshPowerMessageEvent += this.MessageVM_RefeshPowerMessageEvent;

            DocVM.GetInstance().AddDocEvent += this.DocVM_AddDocEvent;
            DocVM.GetInstance().RemoveDocEvent += this.DocVM_RemoveDocEvent;
            DocVM.GetInstance().ClearDocEvent += this.DocVM_ClearDocEvent;
            DocVM.GetInstance().MoveDocEvent += this.DocVM_MoveDocEvent;
            DocVM.GetInstance().SyncLoadingEvent += this.DocVM_SyncLoadingEvent;

            ClipboardVM.GetInstance().AddClipboardEvent += this.ClipboardVM_AddClipboardEvent;
            ClipboardVM.GetInstance().RemoveClipboardEvent += this.ClipboardVM_RemoveClipboardEvent;
            ClipboardVM.GetInstance().ClearClipboardEvent += this.ClipboardVM_ClearClipboardEvent;

            CommonVM.GetInstance().OnRecvNotifyAbilityEvent += MainWindow_OnRecvNotifyAbilityEvent;
            CommonVM.GetInstance().OnRecvMultiDeviceSyncEvent += MainWindow_OnRecvMultiDeviceSyncEvent;
            CommonVM.GetInstance().OnRecvPhoneClickEnableEvent += this.MainWindow_OnRecvPhoneClickEnableEvent;
            CommonVM.GetInstance().OnRecvPhoneLockedEvent += this.MainWindow_OnRecvPhoneLockedEvent;

            MessageVM.GetInstance().RemoveAppnameMessageEvent += this.MessageVM_RemoveAppnameMessageEvent;

            //开启IPC监控
            CommonVM.GetInstance().StartIPCMonitor();
            //手机信息刷新
            CommonTools.SendRefreshMessageRequire();
            //性能查询
            CommonTools.SendToolsReply(ConstDefine.TOOLS_REPLY_EVENT.TOOLS_REPLY_EVENT_PERFORMANCE_QUERY, "");
        }

        /// <summary>
        /// AutoReset defaults to true, so the timer would fire again every ten minutes. The posted
        /// action stops it before closing, so the close sequence runs once.
        /// </summary>
        private void MainUITimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Action hide_ui = () =>
            {
                SetCloseTimer(false);
                CloseWnd();
            };
            this.Dispatcher.BeginInvoke(hide_ui);
        }

        /// <summary>
        /// Blur is turned on only after the show animation finishes. HideWnd turns it off again
        /// before any hide starts.
        /// </summary>
        private void WndShowAction_Completed(object sender, EventArgs e)
        {
            CommonTools.EnableBlur(this, true);
        }

        /// <summary>
        /// Tells CommonVM that the panel is no longer showing ("0") and only hides the window, so
        /// StartUp can show it again. HideWnd also calls this directly, with null arguments, when
        /// it skips the animation.
        /// </summary>
        private void WndHideAction_Completed(object sender, EventArgs e)
        {
            CommonVM.GetInstance().SetUIReply(CommonVM.WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_STATUS_CHANGE, "0");
            this.Hide();
        }

        /// <summary>
        /// Only mirrors the content. ResetPos uses App.wnd_rtl_tag separately to choose which edge
        /// to dock to.
        /// </summary>
        public void SetRTL()
        {
            this.FlowDirection = FlowDirection.RightToLeft;
        }

        /// <summary>
        /// 工具栏布局
        /// </summary>
        /// <param name="is_support_phone">是否支持扫一扫</param>
        /// <param name="is_support_record">是否支持录屏</param>
        public void InitToolsLayout(bool is_support_phone, bool is_support_record)
        {
            // Hidden, unlike Collapsed, keeps the menu and tools in layout but invisible. The
            // content margin chooses whether 77 units at the bottom stay reserved for the tools
            // row.
            if (is_support_phone)
            {
                this.stackpanelMenu.Visibility = Visibility.Visible;
                this.gridTools.Visibility = Visibility.Visible;
                this.gridContent.Margin = MARGIN_CONTENT_CHINA;
            }
            else
            {
                this.stackpanelMenu.Visibility = Visibility.Hidden;
                this.gridTools.Visibility = Visibility.Hidden;
                this.gridContent.Margin = MARGIN_CONTENT_USA;
            }

            //录屏按钮
            this.btnRecord.Visibility = is_support_record ? Visibility.Visible : Visibility.Collapsed;
            if (is_support_record)
            {
                this.btnRecord.Margin = new Thickness(MARGIN_LEFT_ALL_TOOLS, 0, 0, 0);
                this.btnCalc.Margin = new Thickness(MARGIN_LEFT_ALL_TOOLS, 0, 0, 0);
                this.btnNotepad.Margin = new Thickness(MARGIN_LEFT_ALL_TOOLS, 0, 0, 0);
                this.btnPhone.Margin = new Thickness(MARGIN_LEFT_ALL_TOOLS, 0, 0, 0);
            }
            else
            {
                this.btnRecord.Margin = new Thickness(MARGIN_LEFT_SOME_TOOLS, 0, 0, 0);
                this.btnCalc.Margin = new Thickness(MARGIN_LEFT_SOME_TOOLS, 0, 0, 0);
                this.btnNotepad.Margin = new Thickness(MARGIN_LEFT_SOME_TOOLS, 0, 0, 0);
                this.btnPhone.Margin = new Thickness(MARGIN_LEFT_SOME_TOOLS, 0, 0, 0);
            }
        }

        /// <summary>
        /// Shows the panel and brings it to the front. The hide storyboard is stopped before the
        /// show storyboard begins so that the two don't run against each other. Stopping the close
        /// timer cancels a pending auto-close from an earlier HideWnd. The status "1" sent here is
        /// the counterpart of the "0" sent when hiding. The body runs under window_status_locker,
        /// as CloseWnd does.
        /// </summary>
        public void StartUp()
        {
            lock (this.window_status_locker)
            {
                WndActive = true;
                ((System.Windows.Media.Animation.Storyboard)this.Resources["WndHideAction"]).Stop();
                ((System.Windows.Media.Animation.Storyboard)this.Resources["WndShowAction"]).Begin();
                CommonTools.ForceSetForegroundWindow(new WindowInteropHelper(this).Handle);
                this.Focus();
                this.Activate();

                CommonVM.GetInstance().SetUIReply(CommonVM.WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_STATUS_CHANGE, "1");
                SetCloseTimer(false);
                CommonTools.DataReport(ConstDefine.DATA_REPORT_MAIN_UI_SHOW, "");
                DocVM.GetInstance().SetUIReply(ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_UI_SHOW, "");

                this.Show();

                // Runs only when a message arrived while the panel was hidden and the split view
                // is available. Example: a phone message arrives while hidden,
                // MessageVM_AddMessageEvent stores TIPS_TYPE_PHONE, and this show opens the phone
                // sub-tab. Any other stored type opens the computer sub-tab.
                if (
                    PhoneConnected &&
                    NotifyAbility == ConstDefine.NOTIFY_ABILITY.Support &&
                    OptMessageType != ConstDefine.TIPS_TYPE.TIPS_TYPE_NONE
                    )
                {
                    //点击对应的提示消息界面
                    if (OptMessageType == ConstDefine.TIPS_TYPE.TIPS_TYPE_PHONE)
                    {
                        optPhone_OptSelectedEvent(this.optPhone);
                    }
                    else
                    {
                        optComputer_OptSelectedEvent(this.optComputer);
                    }
                    // Resetting the value means one hidden-time message drives at most one
                    // automatic sub-tab choice.
                    OptMessageType = ConstDefine.TIPS_TYPE.TIPS_TYPE_NONE;
                }
            }
        }

        /// <summary>
        /// true starts the ten-minute countdown to CloseWnd and false stops it. HideWnd and StartUp
        /// are the callers that arm and disarm it around each hide and show.
        /// </summary>
        public void SetCloseTimer(bool status)
        {
            if (status)
            {
                this.main_ui_timer.Start();
            }
            else
            {
                this.main_ui_timer.Stop();
            }
        }

        /// <summary>
        /// Sets WndActive to false first, so handlers that run from now on treat the panel as off
        /// screen. Blur is switched off before any hide animation, as the existing note explains.
        /// Every path ends by arming the close timer, so a hidden panel closes after ten minutes
        /// unless StartUp runs first.
        /// </summary>
        private void HideWnd(bool animation = true)
        {
            WndActive = false;
            ((System.Windows.Media.Animation.Storyboard)this.Resources["WndShowAction"]).Stop();
            CommonTools.EnableBlur(this, false); //content渲染使用DX，关闭动画前关闭Blur效果

            if (animation)
            {
                ((System.Windows.Media.Animation.Storyboard)this.Resources["WndHideAction"]).Begin();
            }
            else
            {
                // The non-animated path moves the window to the work-area width, which for a work
                // area starting at 0 is just past its right edge. It hides the content grid and
                // finishes the hide at once instead of waiting for the storyboard. Snipping uses
                // this path so the panel is gone before the capture begins.
                this.Left = SystemParameters.WorkArea.Width;
                this.gridWnd.Visibility = Visibility.Hidden;
                WndHideAction_Completed(null, null);
            }
            SetCloseTimer(true);
        }

        /// <summary>
        /// Final teardown, under the same lock as StartUp. It reports the panel as not showing and
        /// sends the doc disconnect reply. It then saves the current tab layout through
        /// SendUILayoutSync, clears the per-app phone groups, calls TransUninit and closes the
        /// window.
        /// </summary>
        private void CloseWnd()
        {
            lock (this.window_status_locker)
            {
                CommonVM.GetInstance().SetUIReply(CommonVM.WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_STATUS_CHANGE, "0");
                DocVM.GetInstance().SetUIReply(ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_DISCONNECT, "");

                // The snapshot copies the selected and new flags of all five options.
                // MainWindow_OnRecvUILayoutStatusEvent reads the same structure back. Example: doc
                // tab selected with an unseen clipboard item gives MenuDoc.IsChoose = true and
                // MenuClipboard.IsNew = true, so a restore reselects doc and badges clipboard.
                UILayoutStatus ui_status = new UILayoutStatus();
                ui_status.MenuMessage.IsChoose = this.optMessage.OptSelected;
                ui_status.MenuMessage.IsNew = this.optMessage.HasNewMessage;
                ui_status.MenuDoc.IsChoose = this.optDoc.OptSelected;
                ui_status.MenuDoc.IsNew = this.optDoc.HasNewMessage;
                ui_status.MenuClipboard.IsChoose = this.optClipboard.OptSelected;
                ui_status.MenuClipboard.IsNew = this.optClipboard.HasNewMessage;
                ui_status.MenuComputerMessage.IsChoose = this.optComputer.OptSelected;
                ui_status.MenuComputerMessage.IsNew = this.optComputer.HasNewMessage;
                ui_status.MenuPhoneMessage.IsChoose = this.optPhone.OptSelected;
                ui_status.MenuPhoneMessage.IsNew = this.optPhone.HasNewMessage;
                CommonVM.GetInstance().SendUILayoutSync(ui_status);
                this.PhoneAppMessages.Clear();
                // Pairs with the TransInit call in the constructor, after the last send through
                // the helper.
                CommonTools.TransUninit();
                this.Close();
            }
        }
        #endregion

        #region event processor

        /// <summary>
        /// The grouped message tips and the computer tips both receive the same performance status,
        /// so each keeps its own copy current.
        /// </summary>
        private void MainWindow_OnRecvPerformanceStatusEvent(PerformanceStatusMessage performance_status)
        {
            Action<PerformanceStatusMessage> set_performance_status = (PerformanceStatusMessage message) =>
            {
                this.groupTipsMessage.SetPerformanceStatus(message);
                this.computerTipsMessage.SetPerformanceStatus(message);
            };
            this.Dispatcher.BeginInvoke(set_performance_status, performance_status);
        }

        /// <summary>
        /// Handles disconnect. Doc and clipboard authorization goes back to NONE and their badges
        /// are cleared. The split message view is then torn down: every split grid is hidden, the
        /// phone flags are reset, and the phone tips and per-app groups are emptied. This matches
        /// the non-connected branch of the phone status handler, which does not reset
        /// authorization.
        /// </summary>
        private void MainWindow_OnRecvPhoneDisconnectedEvent()
        {
            Action clear_ui_after_phone_disconnected = () =>
            {
                LogTools.LOGGER_DEBUG("Init phone authorize status.");
                this.groupTipsDoc.SetAuthorizeStatus(ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_NONE);
                this.groupTipsClipboard.SetAuthorizeStatus(ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_NONE);
                this.optClipboard.HasNewMessage = false;
                this.optDoc.HasNewMessage = false;
                // If the message tab is selected, the grouped grid replaces the split view, and
                // doc and clipboard are deselected so only one tab's content shows. Otherwise the
                // grouped grid stays hidden, and the selected doc or clipboard tab stays on
                // screen.
                if (this.optMessage.OptSelected)
                {
                    this.gridGroupMessage.Visibility = Visibility.Visible;
                    this.optDoc.OptSelected = false;
                    this.optClipboard.OptSelected = false;
                    this.gridDoc.Visibility = Visibility.Hidden;
                    this.gridClipboard.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.gridGroupMessage.Visibility = Visibility.Hidden;
                }

                this.gridMessage.Visibility = Visibility.Hidden;
                this.gridComputer.Visibility = Visibility.Hidden;
                this.gridPhone.Visibility = Visibility.Hidden;
                this.gridPhoneNotifyStatus.Visibility = Visibility.Hidden;

                PhoneConnected = false;
                NotifyAbility = ConstDefine.NOTIFY_ABILITY.UnSupport;
                this.optMessage.HasNewMessage = false;
                this.optComputer.HasNewMessage = false;
                this.optPhone.HasNewMessage = false;
                this.phoneTipsMessage.ClearAllTips();
                this.PhoneAppMessages.Clear();
            };
            this.Dispatcher.BeginInvoke(clear_ui_after_phone_disconnected);
        }

        /// <summary>
        /// Restores a layout saved by CloseWnd. Each IsChoose flag replays that option's selection
        /// handler, and each handler deselects the others, so the last one applied wins. The
        /// effective priority is clipboard, then doc, then phone, then computer, then message.
        /// Example: MenuMessage and MenuDoc both chosen ends on doc, unless the doc handler returns
        /// early for lack of phone support, in which case message stays. Computer and phone are
        /// replayed only when the split view is available.
        /// </summary>
        private void MainWindow_OnRecvUILayoutStatusEvent(UILayoutStatus ui_status)
        {
            Action<UILayoutStatus> set_ui_choose_status = (UILayoutStatus status) =>
            {
                if (status.MenuMessage.IsChoose)
                {
                    optMessage_OptSelectedEvent(this.optMessage);
                }

                if (status.MenuComputerMessage.IsChoose && PhoneConnected && NotifyAbility == ConstDefine.NOTIFY_ABILITY.Support)
                {
                    optComputer_OptSelectedEvent(this.optComputer);
                }

                if (status.MenuPhoneMessage.IsChoose && PhoneConnected && NotifyAbility == ConstDefine.NOTIFY_ABILITY.Support)
                {
                    optPhone_OptSelectedEvent(this.optPhone);
                }

                if (status.MenuDoc.IsChoose)
                {
                    optDoc_OptSelectedEvent(this.optDoc);
                }

                if (status.MenuClipboard.IsChoose)
                {
                    optClipboard_OptSelectedEvent(this.optClipboard);
                }

                // In the split view the message badge is derived from the computer and phone
                // badges elsewhere. The saved IsNew for message is therefore applied only when the
                // split view is off, and only if the message tab didn't end up selected.
                if (!PhoneConnected || NotifyAbility != ConstDefine.NOTIFY_ABILITY.Support)
                {
                    if (!this.optMessage.OptSelected && status.MenuMessage.IsNew)
                    {
                        this.optMessage.HasNewMessage = true;
                    }
                    else
                    {
                        this.optMessage.HasNewMessage = false;
                    }
                }

                // A doc or clipboard badge is set only if that tab is not the one selected after
                // the restore and the saved state marked it new. In all other cases the badge is
                // cleared.
                if (!this.optDoc.OptSelected && status.MenuDoc.IsNew)
                {
                    this.optDoc.HasNewMessage = true;
                }
                else
                {
                    this.optDoc.HasNewMessage = false;
                }

                if (!this.optClipboard.OptSelected && status.MenuClipboard.IsNew)
                {
                    this.optClipboard.HasNewMessage = true;
                }
                else
                {
                    this.optClipboard.HasNewMessage = false;
                }
            };
            this.Dispatcher.BeginInvoke(set_ui_choose_status, ui_status);
        }

        /// <summary>
        /// Only the Status field of the sync result reaches the doc group.
        /// </summary>
        private void MainWindow_OnRecvDocSyncResultEvent(DocSyncResult result)
        {
            Action<DocSyncResult> set_doc_sync_tips_icon = (DocSyncResult message) =>
            {
                this.groupTipsDoc.SetDocSyncResult(message.Status);
            };
            this.Dispatcher.BeginInvoke(set_doc_sync_tips_icon, result);
        }

        /// <summary>
        /// SyncType routes the result to the doc or the clipboard group, and other types are
        /// ignored. SUCCESS on either side is also copied to the other group and clears the other
        /// badge. Example: clipboard SUCCESS sets groupTipsDoc to SUCCESS and clears the optDoc
        /// badge. START badges its own tab only when ui_sync is false and that tab isn't selected.
        /// </summary>
        private void MainWindow_OnRecvPhoneAuthorizeResultEvent(PhoneAuthorizeResult result, bool ui_sync)
        {
            Action<PhoneAuthorizeResult, bool> set_last_check_status = (PhoneAuthorizeResult message, bool is_ui_sync) =>
            {
                switch (message.SyncType)
                {
                    case ConstDefine.PHONE_AUTHORIZE_TYPE.PHONE_AUTHORIZE_TYPE_DOC:
                        {
                            this.groupTipsDoc.SetAuthorizeStatus(message.SyncStatus);
                            if (message.SyncStatus == ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS)
                            {
                                this.optClipboard.HasNewMessage = false;
                                this.groupTipsClipboard.SetAuthorizeStatus(message.SyncStatus);
                            }
                            else if (
                                message.SyncStatus == ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_START &&
                                is_ui_sync == false && this.optDoc.OptSelected == false)
                            {
                                this.optDoc.HasNewMessage = true;
                            }
                        }
                        break;
                    case ConstDefine.PHONE_AUTHORIZE_TYPE.PHONE_AUTHORIZE_TYPE_CLIPBOARD:
                        {
                            this.groupTipsClipboard.SetAuthorizeStatus(message.SyncStatus);
                            if (message.SyncStatus == ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS)
                            {
                                this.optDoc.HasNewMessage = false;
                                this.groupTipsDoc.SetAuthorizeStatus(message.SyncStatus);
                            }
                            else if (
                                message.SyncStatus == ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_START &&
                                is_ui_sync == false && this.optClipboard.OptSelected == false)
                            {
                                this.optClipboard.HasNewMessage = true;
                            }
                        }
                        break;
                    default:
                        break;
                }
            };
            this.Dispatcher.BeginInvoke(set_last_check_status, result, ui_sync);
        }
        /// <summary>
        /// The record button draws its state from the message through its DataContext. Each event
        /// replaces the previous one.
        /// </summary>
        private void MainWindow_OnRecvRecordStatusEvent(RecordStatusMessage record_status)
        {
            Action<RecordStatusMessage> set_record_tips = (RecordStatusMessage message) =>
            {
                this.btnRecord.DataContext = message;
            };
            this.Dispatcher.BeginInvoke(set_record_tips, record_status);
        }
        /// <summary>
        /// The stored PhoneStatusMessage is what OpenMyPhone later reads to choose its argument.
        /// Connected switches the button to the connected image set. If notify is supported and the
        /// message tab is selected, it also moves from the grouped view to the split view on the
        /// computer sub-tab. Any other status restores the plain images and tears the split view
        /// down, as disconnect does.
        /// </summary>
        private void MainWindow_OnRecvPhoneStatusEvent(PhoneStatusMessage phone_status)
        {
            Action<PhoneStatusMessage> set_phone_status_tips = (PhoneStatusMessage message) =>
            {
                this.btnPhone.DataContext = message;
                if (message.Status == ConstDefine.PHONE_STATUS.Connected)
                {
                    this.btnPhone.NormalImagePath = "/MessageCenterUI;component/Resource/Image/ic_connected_phone.png";
                    this.btnPhone.HoverImagePath = "/MessageCenterUI;component/Resource/Image/ic_connected_phone_Suspension.png";
                    this.btnPhone.PressImagePath = "/MessageCenterUI;component/Resource/Image/ic_connected_phone_Click.png";

                    PhoneConnected = true;
                    if (NotifyAbility == ConstDefine.NOTIFY_ABILITY.Support && this.optMessage.OptSelected)
                    {
                        this.gridGroupMessage.Visibility = Visibility.Hidden;
                        this.gridMessage.Visibility = Visibility.Visible;
                        optComputer_OptSelectedEvent(this.optComputer);
                    }
                }
                else
                {
                    this.btnPhone.NormalImagePath = "/MessageCenterUI;component/Resource/Image/ic_phone.png";
                    this.btnPhone.HoverImagePath = "/MessageCenterUI;component/Resource/Image/ic_phone_Suspension.png";
                    this.btnPhone.PressImagePath = "/MessageCenterUI;component/Resource/Image/ic_phone_Click.png";
                    // The same fallback appears in the disconnect and notify-ability handlers. The
                    // grouped grid shows only when the message tab is selected, and doc and
                    // clipboard are then deselected so their grids don't overlap it.
                    if (this.optMessage.OptSelected)
                    {
                        this.gridGroupMessage.Visibility = Visibility.Visible;
                        this.optDoc.OptSelected = false;
                        this.optClipboard.OptSelected = false;
                        this.gridDoc.Visibility = Visibility.Hidden;
                        this.gridClipboard.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.gridGroupMessage.Visibility = Visibility.Hidden;
                    }
                    this.gridMessage.Visibility = Visibility.Hidden;
                    this.gridComputer.Visibility = Visibility.Hidden;
                    this.gridPhone.Visibility = Visibility.Hidden;
                    this.gridPhoneNotifyStatus.Visibility = Visibility.Hidden;

                    PhoneConnected = false;
                    NotifyAbility = ConstDefine.NOTIFY_ABILITY.UnSupport;

                    this.phoneTipsMessage.ClearAllTips();
                    this.optMessage.HasNewMessage = false;
                    this.optComputer.HasNewMessage = false;
                    this.optPhone.HasNewMessage = false;
                    this.PhoneAppMessages.Clear();
                }
            };
            this.Dispatcher.BeginInvoke(set_phone_status_tips, phone_status);
        }
        /// <summary>
        /// Stores the new ability first, so every check below and in later handlers sees it.
        /// UnSupport falls back to the grouped message view. In the default branch nothing changes
        /// unless the new value is Support and the message tab is selected. In that case a
        /// connected phone opens the split view on the computer sub-tab; without a phone, the
        /// grouped view shows and doc and clipboard are deselected.
        /// </summary>
        private void MainWindow_OnRecvNotifyAbilityEvent(NotifyAbilityMessage notify_ability)
        {
            Action<NotifyAbilityMessage> set_tools_tips_status = (NotifyAbilityMessage message) =>
            {
                LogTools.LOGGER_WARN("notify ability:" + Enum.GetName(typeof(ConstDefine.NOTIFY_ABILITY), notify_ability.NotifyAbility));
                NotifyAbility = notify_ability.NotifyAbility;
                switch (notify_ability.NotifyAbility)
                {
                    case ConstDefine.NOTIFY_ABILITY.UnSupport:
                        if (this.optMessage.OptSelected)
                        {
                            this.gridGroupMessage.Visibility = Visibility.Visible;
                            this.optDoc.OptSelected = false;
                            this.optClipboard.OptSelected = false;
                            this.gridDoc.Visibility = Visibility.Hidden;
                            this.gridClipboard.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            this.gridGroupMessage.Visibility = Visibility.Hidden;
                        }
                        this.gridMessage.Visibility = Visibility.Hidden;
                        this.gridComputer.Visibility = Visibility.Hidden;
                        this.gridPhone.Visibility = Visibility.Hidden;
                        this.gridPhoneNotifyStatus.Visibility = Visibility.Hidden;
                        break;
                    default:
                        if (NotifyAbility == ConstDefine.NOTIFY_ABILITY.Support && this.optMessage.OptSelected)
                        {
                            if (PhoneConnected)
                            {
                                this.gridMessage.Visibility = Visibility.Visible;
                                optComputer_OptSelectedEvent(this.optComputer);
                                this.gridGroupMessage.Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                this.gridGroupMessage.Visibility = Visibility.Visible;
                                this.gridMessage.Visibility = Visibility.Hidden;
                                this.gridComputer.Visibility = Visibility.Hidden;
                                this.gridPhone.Visibility = Visibility.Hidden;
                                this.gridPhoneNotifyStatus.Visibility = Visibility.Hidden;

                                this.optDoc.OptSelected = false;
                                this.optClipboard.OptSelected = false;
                                this.gridDoc.Visibility = Visibility.Hidden;
                                this.gridClipboard.Visibility = Visibility.Hidden;
                            }
                        }

                        break;
                }
            };
            this.Dispatcher.BeginInvoke(set_tools_tips_status, notify_ability);
        }
        /// <summary>
        /// The button's enabled state follows the boolean in the message. The posted action does
        /// nothing else.
        /// </summary>
        private void MainWindow_OnRecvPhoneClickEnableEvent(PhoneClickEnableMessage phoneClickEnable)
        {
            Action<PhoneClickEnableMessage> set_tools_tips_status = (PhoneClickEnableMessage message) =>
            {
                this.btnPhone.IsEnabled = message.PhoneClickEnable;
            };
            Dispatcher.BeginInvoke(set_tools_tips_status, phoneClickEnable);
        }
        /// <summary>
        /// The boolean is turned into Open or Close before the switch, so later checks and
        /// PhoneNotifyStatusShow see the new state. Visibility changes happen only when the phone
        /// sub-tab is actually on screen: message tab selected, phone connected, notify supported
        /// and phone sub-tab selected. Close always shows the status panel.
        /// </summary>
        private void MainWindow_OnRecvMultiDeviceSyncEvent(MultiDeviceSyncMessage multiDeviceSync)
        {
            Action<MultiDeviceSyncMessage> set_multiDeviceSync_tips_status = (MultiDeviceSyncMessage message) =>
            {
                LogTools.LOGGER_WARN("multi Device Sync:" + multiDeviceSync.MultiDeviceSync.ToString());
                if (multiDeviceSync.MultiDeviceSync == true)
                {
                    MultiDeviceSync = ConstDefine.MULTI_DEVICE_SYNC.Open;
                }
                else
                {
                    MultiDeviceSync = ConstDefine.MULTI_DEVICE_SYNC.Close;
                }
                switch (MultiDeviceSync)
                {
                    case ConstDefine.MULTI_DEVICE_SYNC.Close:
                        if (this.optMessage.OptSelected && PhoneConnected && NotifyAbility == ConstDefine.NOTIFY_ABILITY.Support && this.optPhone.OptSelected)
                        {
                            this.gridMessage.Visibility = Visibility.Visible;
                            this.gridPhoneNotifyStatus.Visibility = Visibility.Visible;
                            PhoneNotifyStatusShow();

                            this.optComputer.OptSelected = false;
                            this.gridComputer.Visibility = Visibility.Hidden;
                            this.gridPhone.Visibility = Visibility.Hidden;
                            this.gridGroupMessage.Visibility = Visibility.Hidden;

                            this.optDoc.OptSelected = false;
                            this.optClipboard.OptSelected = false;
                            this.gridDoc.Visibility = Visibility.Hidden;
                            this.gridClipboard.Visibility = Visibility.Hidden;

                        }
                        break;
                    default:
                        // With sync Open, the list shows only if the phone is unlocked and at
                        // least one app group exists. Otherwise the status panel shows with the
                        // reason chosen by PhoneNotifyStatusShow. Both branches deselect computer,
                        // doc and clipboard so that only the phone content is visible.
                        if (this.optMessage.OptSelected && PhoneConnected && NotifyAbility == ConstDefine.NOTIFY_ABILITY.Support && this.optPhone.OptSelected)
                        {
                            if (PhoneLocked == ConstDefine.PHONE_LOCKED_STATUS.Locked || this.PhoneAppMessages.Count() == 0)
                            {
                                this.gridPhone.Visibility = Visibility.Hidden;
                                this.gridPhoneNotifyStatus.Visibility = Visibility.Visible;
                                PhoneNotifyStatusShow();
                            }
                            else
                            {
                                this.gridPhone.Visibility = Visibility.Visible;
                                this.gridPhoneNotifyStatus.Visibility = Visibility.Hidden;
                            }
                            this.gridMessage.Visibility = Visibility.Visible;

                            this.optComputer.OptSelected = false;
                            this.gridComputer.Visibility = Visibility.Hidden;
                            this.gridGroupMessage.Visibility = Visibility.Hidden;

                            this.optDoc.OptSelected = false;
                            this.optClipboard.OptSelected = false;
                            this.gridDoc.Visibility = Visibility.Hidden;
                            this.gridClipboard.Visibility = Visibility.Hidden;

                        }
                        break;
                }
            };
            this.Dispatcher.BeginInvoke(set_multiDeviceSync_tips_status, multiDeviceSync);
        }
        /// <summary>
        /// This handler mirrors the multi-device sync handler with the two conditions swapped.
        /// Locked always shows the status panel. Any other state shows the list only when sync is
        /// Open and groups exist. Across all handlers, the list appears only when sync is Open, the
        /// phone is UnLock and the group count is above 0.
        /// </summary>
        private void MainWindow_OnRecvPhoneLockedEvent(PhoneLockedMessage phoneLocked)
        {
            Action<PhoneLockedMessage> set_phoneLocked_tips_status = (PhoneLockedMessage message) =>
            {
                LogTools.LOGGER_WARN("phone Locked:" + Enum.GetName(typeof(ConstDefine.PHONE_LOCKED_STATUS), phoneLocked.PhoneLocked));
                PhoneLocked = phoneLocked.PhoneLocked;
                switch (PhoneLocked)
                {
                    case ConstDefine.PHONE_LOCKED_STATUS.Locked:
                        if (this.optMessage.OptSelected && PhoneConnected && NotifyAbility == ConstDefine.NOTIFY_ABILITY.Support && this.optPhone.OptSelected)
                        {
                            this.gridMessage.Visibility = Visibility.Visible;
                            this.gridPhoneNotifyStatus.Visibility = Visibility.Visible;
                            PhoneNotifyStatusShow();

                            this.optComputer.OptSelected = false;
                            this.gridComputer.Visibility = Visibility.Hidden;
                            this.gridPhone.Visibility = Visibility.Hidden;
                            this.gridGroupMessage.Visibility = Visibility.Hidden;

                            this.optDoc.OptSelected = false;
                            this.optClipboard.OptSelected = false;
                            this.gridDoc.Visibility = Visibility.Hidden;
                            this.gridClipboard.Visibility = Visibility.Hidden;
                        }
                        break;
                    default:
                        if (this.optMessage.OptSelected && PhoneConnected && NotifyAbility == ConstDefine.NOTIFY_ABILITY.Support && this.optPhone.OptSelected)
                        {
                            if (MultiDeviceSync == ConstDefine.MULTI_DEVICE_SYNC.Close || this.PhoneAppMessages.Count() == 0)
                            {
                                this.gridPhone.Visibility = Visibility.Hidden;
                                this.gridPhoneNotifyStatus.Visibility = Visibility.Visible;
                                PhoneNotifyStatusShow();
                            }
                            else
                            {
                                this.gridPhone.Visibility = Visibility.Visible;
                                this.gridPhoneNotifyStatus.Visibility = Visibility.Hidden;
                            }
                            this.gridMessage.Visibility = Visibility.Visible;

                            this.optComputer.OptSelected = false;
                            this.gridComputer.Visibility = Visibility.Hidden;
                            this.gridGroupMessage.Visibility = Visibility.Hidden;

                            this.optDoc.OptSelected = false;
                            this.optClipboard.OptSelected = false;
                            this.gridDoc.Visibility = Visibility.Hidden;
                            this.gridClipboard.Visibility = Visibility.Hidden;
                        }
                        break;
                }
            };
            this.Dispatcher.BeginInvoke(set_phoneLocked_tips_status, phoneLocked);
        }
        /// <summary>
        /// 消息图表数据刷新
        /// </summary>
        private void MainWindow_OnRecvChartDataEvent(ChartMessage message_chart)
        {
            // WndActive is checked when the posted action runs, not when the event was raised.
            // Chart data that arrives while the panel is hidden is therefore dropped, and the
            // charts update on the next data after a show.
            Action<ChartMessage> refresh_chart_tips = (ChartMessage message) =>
            {
                if (false == WndActive)
                {
                    return;
                }

                this.groupTipsMessage.RefreshChartMessage(message);
                this.computerTipsMessage.RefreshChartMessage(message);
            };
            this.Dispatcher.BeginInvoke(refresh_chart_tips, message_chart);
        }
        /// <summary>
        /// 窗口显示状态控制
        /// </summary>
        private void MainWindow_WndStatusChangeEvent(CommonVM.WND_STATUS wnd_status)
        {
            // SHOW re-docks with ResetPos before StartUp, so the window follows the current work
            // area. CLOSE runs the full teardown, and HIDE uses the animated hide. Any other
            // status is ignored.
            if (wnd_status == CommonVM.WND_STATUS.WND_STATUS_SHOW)
            {
                Action wnd_show = () =>
                {
                    ResetPos();
                    StartUp();
                };
                this.Dispatcher.BeginInvoke(wnd_show);
            }
            else if (wnd_status == CommonVM.WND_STATUS.WND_STATUS_CLOSE)
            {
                Action wnd_close = () =>
                {
                    CloseWnd();
                };
                this.Dispatcher.BeginInvoke(wnd_close);
            }
            else if (wnd_status == CommonVM.WND_STATUS.WND_STATUS_HIDE)
            {
                Action wnd_hide = () =>
                {
                    HideWnd();
                };
                this.Dispatcher.BeginInvoke(wnd_hide);
            }
        }


        /// <summary>
        /// Power tips, like performance and chart data, go to both the grouped and the computer
        /// message tips.
        /// </summary>
        private void MessageVM_RefeshPowerMessageEvent(PowerMessage power_message)
        {
            Action<PowerMessage> refresh_power_tips = (PowerMessage message) =>
            {
                this.groupTipsMessage.RefreshPowerTips(message);
                this.computerTipsMessage.RefreshPowerTips(message);
            };
            this.Dispatcher.BeginInvoke(refresh_power_tips, power_message);
        }

        /// <summary>
        /// Removal by guid is applied to both message tip groups. The phone tips and per-app groups
        /// are handled by separate events.
        /// </summary>
        private void MessageVM_RemoveMessageEvent(string guid)
        {
            Action<string> remove_base_tips = (string message_guid) =>
            {
                this.groupTipsMessage.RemoveBaseTips(message_guid);
                this.computerTipsMessage.RemoveBaseTips(message_guid);
            };
            this.Dispatcher.BeginInvoke(remove_base_tips, guid);
        }

        /// <summary>
        /// Runs only while a phone is connected. It removes the tip from the phone tips. For a
        /// phone-type message it also removes the entry with the same MsgKey from its app's group,
        /// and drops the group once it is empty. Example: an app with two messages loses them one
        /// at a time; after the second removal the group is removed, Count reaches 0, and the phone
        /// sub-tab switches to the status panel.
        /// </summary>
        private void MessageVM_RemovePhoneMessageEvent(TipsBase message)
        {
            Action<TipsBase> remove_base_tips = (TipsBase tips_base) =>
            {
                if (this.PhoneConnected)
                {
                    this.phoneTipsMessage.RemoveBaseTips(tips_base);
                    if (message.Type == ConstDefine.TIPS_TYPE.TIPS_TYPE_PHONE)
                    {
                        PhoneMessage phoneMessage = message as PhoneMessage;//获取移除的消息
                        if (phoneMessage != null)//手机消息
                        {
                            AppMessage appMessage = PhoneAppMessages.FirstOrDefault(appMsg => appMsg.AppName == phoneMessage.MsgAppName);//appname是否存在,存在返回消息列表

                            if (appMessage != null)//消息列表
                            {
                                PhoneMessage phMsg = appMessage.MessagesAll.FirstOrDefault(phMsgItem => phMsgItem.MsgKey == phoneMessage.MsgKey);
                                appMessage.MessagesAll.Remove(phMsg);

                                if (appMessage.MessagesAll.Count == 0)//消息列表为0，说明该appname的消息都被删除
                                {
                                    this.PhoneAppMessages.Remove(appMessage);
                                }
                            }
                        }
                    }

                    // This check runs after any removal while a phone is connected, not only
                    // phone-type ones. With no groups left, the phone badge is cleared. The
                    // message badge is cleared too if the computer badge is also clear.
                    if (this.PhoneAppMessages.Count == 0)
                    {
                        this.optPhone.HasNewMessage = false;
                        if (!this.optComputer.HasNewMessage && !this.optPhone.HasNewMessage)
                        {
                            this.optMessage.HasNewMessage = false;
                        }

                        if (PhoneConnected && NotifyAbility == ConstDefine.NOTIFY_ABILITY.Support && this.optMessage.OptSelected && this.optPhone.OptSelected)
                        {
                            this.gridPhone.Visibility = Visibility.Hidden;
                            this.gridPhoneNotifyStatus.Visibility = Visibility.Visible;
                            PhoneNotifyStatusShow();
                        }
                    }
                }
            };
            this.Dispatcher.BeginInvoke(remove_base_tips, message);
        }

        /// <summary>
        /// Clears only the grouped and computer message tips. Phone tips and the per-app groups
        /// stay as they are.
        /// </summary>
        private void MessageVM_ClearMessageEvent()
        {
            Action clear_base_tips_all = () =>
            {
                this.groupTipsMessage.ClearBaseTips();
                this.computerTipsMessage.ClearBaseTips();
            };
            this.Dispatcher.BeginInvoke(clear_base_tips_all);
        }

        /// <summary>
        /// While hidden, the message tab is selected in advance, and with the split view available
        /// the type is stored for StartUp. The grouped and computer tips always get the new tip,
        /// together with the visibility flag. Phone tips, badges, per-app grouping and the phone
        /// list apply only with the split view.
        /// </summary>
        private void MessageVM_AddMessageEvent(TipsBase message)
        {
            Action<TipsBase> add_message_tips = (TipsBase tips_base) =>
            {
                if (false == this.WndActive)
                {
                    optMessage_OptSelectedEvent(this.optMessage);

                    if (PhoneConnected && NotifyAbility == ConstDefine.NOTIFY_ABILITY.Support)
                    {
                        OptMessageType = message.Type;
                    }
                }

                this.groupTipsMessage.RefreshBaseTips(tips_base, this.WndActive);
                this.computerTipsMessage.RefreshBaseTips(tips_base, this.WndActive);


                if (PhoneConnected && NotifyAbility == ConstDefine.NOTIFY_ABILITY.Support)
                {
                    this.phoneTipsMessage.RefreshBaseTips(tips_base, this.WndActive);

                    // When the panel is visible, a badge goes only to the sub-tab that isn't
                    // selected. When hidden, the matching sub-tab is always badged, so it still
                    // shows as new after the next show. Non-phone types count as computer
                    // messages.
                    if (WndActive)
                    {
                        if (message.Type != ConstDefine.TIPS_TYPE.TIPS_TYPE_PHONE && !this.optComputer.OptSelected)
                        {
                            this.optComputer.HasNewMessage = true;
                            this.optMessage.HasNewMessage = true;
                        }
                        if (message.Type == ConstDefine.TIPS_TYPE.TIPS_TYPE_PHONE && !this.optPhone.OptSelected)
                        {
                            this.optPhone.HasNewMessage = true;
                            this.optMessage.HasNewMessage = true;
                        }
                    }
                    else
                    {
                        if (message.Type != ConstDefine.TIPS_TYPE.TIPS_TYPE_PHONE)
                        {
                            this.optComputer.HasNewMessage = true;
                            this.optMessage.HasNewMessage = true;
                        }
                        if (message.Type == ConstDefine.TIPS_TYPE.TIPS_TYPE_PHONE)
                        {
                            this.optPhone.HasNewMessage = true;
                            this.optMessage.HasNewMessage = true;
                        }
                    }

                    // Recomputes the top-level badge. It is on whenever the message tab isn't
                    // selected; when it is selected, it is the OR of the computer and phone
                    // badges. Example: message and phone selected, panel visible, a computer
                    // message arrives: optComputer is badged, so optMessage is too.
                    if (!this.optMessage.OptSelected)
                    {
                        this.optMessage.HasNewMessage = true;
                    }
                    else if (!this.optComputer.HasNewMessage && !this.optPhone.HasNewMessage)
                    {
                        this.optMessage.HasNewMessage = false;
                    }
                    else
                    {
                        this.optMessage.HasNewMessage = true;
                    }

                    #region appname专属使用
                    // Only phone messages in create show mode go into the per-app groups that
                    // feed the phone list.
                    if (message.Type == ConstDefine.TIPS_TYPE.TIPS_TYPE_PHONE && message.ShowMode == ConstDefine.SHOW_MODE.SHOW_MODE_CREATE)
                    {
                        // A message whose runtime type isn't PhoneMessage is skipped here, even if
                        // its Type says phone.
                        PhoneMessage phoneMessage = message as PhoneMessage;//目标消息
                        if (phoneMessage != null)//手机消息
                        {
                            AppMessage appMessage = PhoneAppMessages.FirstOrDefault(appMsg => appMsg.AppName == phoneMessage.MsgAppName);//appname是否存在,存在返回消息列表

                            if (appMessage != null)
                            {
                                int msg_app_lock = 1;
                                // When MsgAppLock equals 1, the app's earlier messages are dropped
                                // so that the group keeps only this new one. Any other value
                                // appends to the group. A new app name gets a group of its own.
                                if (phoneMessage.MsgAppLock == msg_app_lock)
                                {
                                    appMessage.MessagesAll.Clear();
                                }
                                appMessage.MessagesAll.Add(phoneMessage);
                            }
                            else
                            {
                                AppMessage newAppMessage = new AppMessage();
                                newAppMessage.AppName = phoneMessage.MsgAppName;
                                newAppMessage.MessagesAll.Add(phoneMessage);
                                this.PhoneAppMessages.Add(newAppMessage);
                            }
                        }
                    }
                    #endregion

                    // Adding can turn a status panel into the list. Once the group count passes 0
                    // with sync Open and the phone unlocked, the list replaces the status panel,
                    // but only if the phone sub-tab is the one showing.
                    if (
                        this.optMessage.OptSelected && this.optPhone.OptSelected &&
                        MultiDeviceSync == ConstDefine.MULTI_DEVICE_SYNC.Open &&
                        PhoneLocked == ConstDefine.PHONE_LOCKED_STATUS.UnLock &&
                        this.PhoneAppMessages.Count() > 0
                       )
                    {
                        this.gridPhone.Visibility = Visibility.Visible;
                        this.gridPhoneNotifyStatus.Visibility = Visibility.Hidden;
                    }

                }
            };
            this.Dispatcher.BeginInvoke(add_message_tips, message);
        }

        /// <summary>
        /// Unlike the other handlers, this uses Invoke, so the raising thread waits until the UI
        /// thread has shown the loading state before it continues.
        /// </summary>
        private void DocVM_SyncLoadingEvent()
        {
            Action set_doc_sync_loading = () =>
            {
                this.groupTipsDoc.SetDocSyncLoading();
            };
            this.Dispatcher.Invoke(set_doc_sync_loading);
        }
        private void DocVM_RemoveDocEvent(int index)
        {
            Action<int> remove_doc_item = (int doc_index) =>
            {
                // The doc item is removed by position. The extra true argument is passed through
                // to RemoveDocItem unchanged.
                this.groupTipsDoc.RemoveDocItem(doc_index, true);
            };
            this.Dispatcher.BeginInvoke(remove_doc_item, index);
        }
        private void DocVM_MoveDocEvent(DocMessage doc)
        {
            Action<DocMessage> move_doc = (DocMessage temp) =>
            {
                this.groupTipsDoc.MoveDocItem(temp);
            };
            this.Dispatcher.BeginInvoke(move_doc, doc);
        }
        private void DocVM_ClearDocEvent()
        {
            Action clear_doc = () =>
            {
                this.groupTipsDoc.ClearDocItems();
            };
            this.Dispatcher.BeginInvoke(clear_doc);
        }
        private void DocVM_AddDocEvent(DocMessage doc)
        {
            Action<DocMessage> add_doc = (DocMessage message) =>
            {
                // A doc that arrives while hidden selects the doc tab, so the next show opens on
                // it. Without phone support the selection returns early and the item is only
                // added.
                if (this.WndActive == false)
                {
                    optDoc_OptSelectedEvent(this.optDoc);
                }
                this.groupTipsDoc.AddDocItems(message);
            };
            this.Dispatcher.BeginInvoke(add_doc, doc);
        }





        private void ClipboardVM_ClearClipboardEvent()
        {
            Action clear_clipboard = () =>
            {
                this.groupTipsClipboard.ClearClipboardItems();
            };
            this.Dispatcher.BeginInvoke(clear_clipboard);
        }
        private void ClipboardVM_RemoveClipboardEvent(string key)
        {
            Action<string> remove_clipboard = (string remove_key) =>
            {
                // Clipboard items are removed by key. The true flag is passed through as it is for
                // docs.
                this.groupTipsClipboard.RemoveClipboardItem(remove_key, true);
            };
            this.Dispatcher.BeginInvoke(remove_clipboard, key);
        }
        private void ClipboardVM_AddClipboardEvent(ClipboardMessage clipboard)
        {
            Action<ClipboardMessage> add_clipboard = (ClipboardMessage message) =>
            {
                // Same rule as for docs: while hidden, the clipboard tab is selected before the
                // item is added.
                if (this.WndActive == false)
                {
                    optClipboard_OptSelectedEvent(this.optClipboard);
                }
                this.groupTipsClipboard.AddClipboardItem(message);
            };
            this.Dispatcher.BeginInvoke(add_clipboard, clipboard);
        }

        #endregion

        #region screen(y) event processor
        /// <summary>
        /// Both storyboards are stopped first, so that values held by an animation don't override
        /// the size and position set here. The height is the full work-area height. Without RTL the
        /// window docks to the right edge: with a work area from 0 to 1920 and a WND_WIDTH of 360,
        /// Left becomes 1560. With RTL it docks at WorkArea.Left.
        /// </summary>
        private void ResetPos()
        {
            ((System.Windows.Media.Animation.Storyboard)this.Resources["WndShowAction"]).Stop();
            ((System.Windows.Media.Animation.Storyboard)this.Resources["WndHideAction"]).Stop();
            this.Width = ConstDefine.WND_WIDTH;
            this.Height = SystemParameters.WorkArea.Height;
            if (App.wnd_rtl_tag)
            {
                this.Left = SystemParameters.WorkArea.Left;
            }
            else
            {
                this.Left = SystemParameters.WorkArea.Left + SystemParameters.WorkArea.Width - ConstDefine.WND_WIDTH;
            }
            this.Top = SystemParameters.WorkArea.Top;
        }

        #endregion

        #region window event processor

        private void window_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Losing activation, for example from a click outside the panel, runs the animated hide.
        /// That also starts the ten-minute close timer.
        /// </summary>
        private void window_Deactivated(object sender, EventArgs e)
        {
            HideWnd();
        }

        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            // The subscription runs off the UI thread. IsBackground means this thread does not
            // keep the process alive after the window closes.
            Thread thread_viewmodel = new Thread(new ThreadStart(ViewModelIntThreadFunc));
            thread_viewmodel.IsBackground = true;
            thread_viewmodel.Start();
        }
        #endregion

        #region group event processor
        //消息事件
        private void optMessage_OptSelectedEvent(object sender)
        {
            // The three top-level tabs are mutually exclusive: doc and clipboard are deselected
            // and hidden before the sender is selected. With the split view available, the
            // selected sub-tab decides between the phone list, the status panel and the computer
            // grid, and the message badge becomes the OR of the sub-tab badges. Without it, the
            // grouped grid shows.
            this.optDoc.OptSelected = false;
            this.gridDoc.Visibility = Visibility.Hidden;
            this.optClipboard.OptSelected = false;
            this.gridClipboard.Visibility = Visibility.Hidden;
            (sender as MessageCenterUI.View.SimpleControls.MainOption).OptSelected = true;
            if (PhoneConnected && NotifyAbility == ConstDefine.NOTIFY_ABILITY.Support)
            {
                this.gridMessage.Visibility = Visibility.Visible;
                this.gridGroupMessage.Visibility = Visibility.Hidden;
                //手机通知开启
                if (this.optPhone.OptSelected)
                {
                    this.gridComputer.Visibility = Visibility.Hidden;
                    // This is the same three-part rule used everywhere for the phone list: sync
                    // Open, phone UnLock and at least one app group. Any failing condition shows
                    // the status panel, and PhoneNotifyStatusShow picks the reason.
                    if (MultiDeviceSync == ConstDefine.MULTI_DEVICE_SYNC.Open && PhoneLocked == ConstDefine.PHONE_LOCKED_STATUS.UnLock && this.PhoneAppMessages.Count() > 0)
                    {
                        this.gridPhone.Visibility = Visibility.Visible;
                        this.gridPhoneNotifyStatus.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.gridPhoneNotifyStatus.Visibility = Visibility.Visible;
                        PhoneNotifyStatusShow();
                        this.gridPhone.Visibility = Visibility.Hidden;
                    }
                }
                if (this.optComputer.OptSelected)
                {
                    this.gridComputer.Visibility = Visibility.Visible;
                    this.gridPhone.Visibility = Visibility.Hidden;
                    this.gridPhoneNotifyStatus.Visibility = Visibility.Hidden;
                }

                if (!this.optComputer.HasNewMessage && !this.optPhone.HasNewMessage)
                {
                    this.optMessage.HasNewMessage = false;
                }
                else
                {
                    this.optMessage.HasNewMessage = true;
                }
            }
            else
            {
                this.gridGroupMessage.Visibility = Visibility.Visible;
                this.gridMessage.Visibility = Visibility.Hidden;
                this.gridComputer.Visibility = Visibility.Hidden;
                this.gridPhone.Visibility = Visibility.Hidden;

            }

        }
        //资料事件
        private void optDoc_OptSelectedEvent(object sender)
        {
            // 海外版本无通讯功能 不再显示
            if(!App.is_support_phone)
            {
                return;
            }
            // Selecting doc hides all five message-related grids and the clipboard grid before
            // showing its own. This keeps exactly one tab's content visible.
            this.optMessage.OptSelected = false;
            this.gridMessage.Visibility = Visibility.Hidden;
            this.gridComputer.Visibility = Visibility.Hidden;
            this.gridPhone.Visibility = Visibility.Hidden;
            this.gridPhoneNotifyStatus.Visibility = Visibility.Hidden;
            this.gridGroupMessage.Visibility = Visibility.Hidden;
            this.optClipboard.OptSelected = false;
            this.gridClipboard.Visibility = Visibility.Hidden;
            (sender as MessageCenterUI.View.SimpleControls.MainOption).OptSelected = true;
            this.gridDoc.Visibility = Visibility.Visible;

        }
        //剪贴板事件
        private void optClipboard_OptSelectedEvent(object sender)
        {
            // 海外版本无通讯功能 不再显示
            if(!App.is_support_phone)
            {
                return;
            }
            // This is the clipboard counterpart of the doc selection. It also returns early
            // without phone support, so neither tab can become selected in that layout.
            this.optMessage.OptSelected = false;
            this.gridMessage.Visibility = Visibility.Hidden;
            this.gridComputer.Visibility = Visibility.Hidden;
            this.gridPhone.Visibility = Visibility.Hidden;
            this.gridPhoneNotifyStatus.Visibility = Visibility.Hidden;
            this.gridGroupMessage.Visibility = Visibility.Hidden;
            this.optDoc.OptSelected = false;
            this.gridDoc.Visibility = Visibility.Hidden;
            (sender as MessageCenterUI.View.SimpleControls.MainOption).OptSelected = true;
            this.gridClipboard.Visibility = Visibility.Visible;
        }
        #endregion

        #region Group/tips area
        private void ScrollViewer_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            //防滑动退格
            e.Handled = true;
        }
        #endregion

        #region Tools area
        /// <summary>
        /// 显示截图类型菜单
        /// </summary>
        private void ShowSnipperTypeMenu()
        {
            // Takes the widest of the four snipping options and applies that width to all four, so
            // the menu items line up. The nested Math.Max calls compare them two at a time.
            double max_width = Math.Max(
                Math.Max(
                    Math.Max(this.snipperRect.GetOptionWidth(),
                        this.snipperWnd.GetOptionWidth()),
                    this.snipperScreen.GetOptionWidth()),
                this.snipperArbitary.GetOptionWidth()
                );
            this.snipperRect.Width = max_width;
            this.snipperWnd.Width = max_width;
            this.snipperScreen.Width = max_width;
            this.snipperArbitary.Width = max_width;

            // The popup is centred on gridSnipper and raised 100 units. StaysOpen is false, so a
            // click outside closes it.
            this.popupSnipper.PlacementTarget = this.gridSnipper;
            this.popupSnipper.Placement = PlacementMode.Center;
            this.popupSnipper.VerticalOffset = SNIPPER_TYPE_VERTICAL_OFFSET;
            this.popupSnipper.PopupAnimation = PopupAnimation.None;
            this.popupSnipper.IsOpen = true;
            this.popupSnipper.StaysOpen = false;
        }
        /// <summary>
        /// 打开手机画像/手机管家
        /// </summary>
        private void OpenMyPhone()
        {
            // DataContext is the last PhoneStatusMessage from the phone status handler. A
            // Connected status opens without the connect argument; any other status, or no status
            // received yet, adds it. The report carries the status as its integer value, or 0 when
            // no status has arrived.
            if (this.btnPhone.DataContext != null)
            {
                if ((this.btnPhone.DataContext as PhoneStatusMessage).Status == ConstDefine.PHONE_STATUS.Connected)
                {
                    CommonTools.SendOpenHicenter("para /phone");
                }
                else
                {
                    CommonTools.SendOpenHicenter("para /phone /connect");
                }
                CommonTools.DataReport(ConstDefine.DATA_REPORT_CLICK_PHONE, ((int)(this.btnPhone.DataContext as PhoneStatusMessage).Status).ToString());
            }
            else
            {
                CommonTools.SendOpenHicenter("para /phone /connect");
                CommonTools.DataReport(ConstDefine.DATA_REPORT_CLICK_PHONE, 0.ToString());
            }
        }
        /// <summary>
        /// 显示工具栏按钮提示
        /// </summary>
        /// <param name="element">父控件，提示语将相对于父控件弹出</param>
        /// <param name="tooltips">提示语</param>
        private void ShowTooltips(UIElement element, string tooltips)
        {
            this.txtTooltips.Text = tooltips;
            // The text is set before UpdateLayout, so the popup measures the new text before
            // Center placement positions it on the button.
            this.UpdateLayout();
            this.popupTooltips.PlacementTarget = element;
            this.popupTooltips.Placement = PlacementMode.Center;
            this.popupTooltips.VerticalOffset = TOOLS_TIPS_VERTICAL_OFFSET;
            this.popupTooltips.IsOpen = true;
        }
        /// <summary>
        /// 鼠标移动工具区域，提示工具图标
        /// Snipper/录屏/计算器/便签/手机管家
        /// </summary>
        private void gridSnipper_MouseEnter(object sender, MouseEventArgs e)
        {
            // The tooltip text follows the snipping type that UICommonTools currently reports. Any
            // other type shows no tooltip.
            MessageCenterUI.Common.UICommonTools.SNIPPER_TYPE type = MessageCenterUI.Common.UICommonTools.GetSnipperType();
            if (type == MessageCenterUI.Common.UICommonTools.SNIPPER_TYPE.SNIPPER_TYPE_RECT)
            {
                this.ShowTooltips(this.gridSnipper, Application.Current.FindResource("IDS_MESSAGE_TIPS_SNIPER_RECT").ToString());
            }
            else if (type == MessageCenterUI.Common.UICommonTools.SNIPPER_TYPE.SNIPPER_TYPE_WND)
            {
                this.ShowTooltips(this.gridSnipper, Application.Current.FindResource("IDS_MESSAGE_TIPS_SNIPER_WND").ToString());
            }
            else if (type == MessageCenterUI.Common.UICommonTools.SNIPPER_TYPE.SNIPPER_TYPE_SCREEN)
            {
                this.ShowTooltips(this.gridSnipper, Application.Current.FindResource("IDS_MESSAGE_TIPS_SNIPER_SCREEN").ToString());
            }
            else if (type == MessageCenterUI.Common.UICommonTools.SNIPPER_TYPE.SNIPPER_TYPE_ARBITARY)
            {
                this.ShowTooltips(this.gridSnipper, Application.Current.FindResource("IDS_MESSAGE_TIPS_SNIPER_ARBITARY").ToString());
            }
        }

        private void gridSnipper_MouseLeave(object sender, MouseEventArgs e)
        {
            this.popupTooltips.IsOpen = false;
        }

        private void btnTools_MouseEnter(object sender, MouseEventArgs e)
        {
            // btnSnipper and btnSnipperType pass hover to each other, so the pair highlights
            // together. Their tooltip comes from gridSnipper_MouseEnter, while the other four
            // buttons get theirs below.
            switch ((sender as ToolsButton).Name)
            {
                case "btnSnipper":
                    this.btnSnipperType.rectBK_MouseEnter(this.btnSnipperType, e);
                    break;
                case "btnSnipperType":
                    this.btnSnipper.rectBK_MouseEnter(this.btnSnipper, e);
                    break;
                default:
                    break;
            }

            if ((sender as ToolsButton).Name == "btnRecord")
            {
                this.ShowTooltips(this.btnRecord, Application.Current.FindResource("IDS_MESSAGE_TIPS_RECORD").ToString());
            }
            else if ((sender as ToolsButton).Name == "btnCalc")
            {
                this.ShowTooltips(this.btnCalc, Application.Current.FindResource("IDS_MESSAGE_TIPS_CALC").ToString());
            }
            else if ((sender as ToolsButton).Name == "btnNotepad")
            {
                this.ShowTooltips(this.btnNotepad, Application.Current.FindResource("IDS_MESSAGE_TIPS_NOTEPAD").ToString());
            }
            else if ((sender as ToolsButton).Name == "btnPhone")
            {
                this.ShowTooltips(this.btnPhone, Application.Current.FindResource("IDS_MESSAGE_TIPS_PHONE").ToString());
            }
        }

        private void btnTools_MouseLeave(object sender, MouseEventArgs e)
        {
            // Mirrors MouseEnter: the paired snipping buttons clear each other's hover, and the
            // tooltip popup closes only for the four buttons that opened it here.
            switch ((sender as ToolsButton).Name)
            {
                case "btnSnipper":
                    this.btnSnipperType.rectBK_MouseLeave(this.btnSnipperType, e);
                    break;
                case "btnSnipperType":
                    this.btnSnipper.rectBK_MouseLeave(this.btnSnipper, e);
                    break;
                default:
                    break;
            }

            if ((sender as ToolsButton).Name == "btnRecord" ||
                (sender as ToolsButton).Name == "btnCalc" ||
                (sender as ToolsButton).Name == "btnNotepad" ||
                (sender as ToolsButton).Name == "btnPhone")
            {
                this.popupTooltips.IsOpen = false;
            }
        }

        private void btnTools_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            switch ((sender as ToolsButton).Name)
            {
                case "btnSnipper":
                    // The window is hidden at once, without the hide animation, before the capture
                    // starts. The capture uses the current snipping type.
                    this.HideWnd(false);
                    UICommonTools.Snipper(UICommonTools.GetSnipperType());
                    break;
                case "btnSnipperType":
                    this.ShowSnipperTypeMenu();
                    break;
                case "btnRecord":
                    CommonTools.SendToolsReply(ConstDefine.TOOLS_REPLY_EVENT.TOOLS_REPLY_EVENT_RECORD_CLICK, "");
                    CommonTools.DataReport(ConstDefine.DATA_REPORT_CLICK_RECORD, "");
                    break;
                case "btnCalc":
                    UICommonTools.OpenCalc();
                    break;
                case "btnNotepad":
                    UICommonTools.OpenNotepad();
                    break;
                case "btnPhone":
                    OpenMyPhone();
                    break;
                default:
                    break;
            }
        }


        private void snipper_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The menu closes and the window hides at once before the chosen capture type runs. An
            // unmatched Name still leaves the window hidden.
            this.popupSnipper.IsOpen = false;
            this.HideWnd(false);
            switch ((sender as CloseOptionButton).Name)
            {
                case "snipperRect":
                    UICommonTools.Snipper(UICommonTools.SNIPPER_TYPE.SNIPPER_TYPE_RECT);
                    break;
                case "snipperWnd":
                    UICommonTools.Snipper(UICommonTools.SNIPPER_TYPE.SNIPPER_TYPE_WND);
                    break;
                case "snipperScreen":
                    UICommonTools.Snipper(UICommonTools.SNIPPER_TYPE.SNIPPER_TYPE_SCREEN);
                    break;
                case "snipperArbitary":
                    UICommonTools.Snipper(UICommonTools.SNIPPER_TYPE.SNIPPER_TYPE_ARBITARY);
                    break;
                default:
                    break;
            }
        }

        #endregion

        private void optComputer_OptSelectedEvent(object sender)
        {
            // Selecting the computer sub-tab also selects the message tab and clears the computer
            // badge. The message badge is cleared only if the phone badge is also clear. Every
            // caller here checks that the phone is connected and notify is supported first.
            this.optMessage.OptSelected = true;
            this.gridMessage.Visibility = Visibility.Visible;

            this.optPhone.OptSelected = false;
            this.gridPhone.Visibility = Visibility.Hidden;
            this.gridPhoneNotifyStatus.Visibility = Visibility.Hidden;
            (sender as MessageCenterUI.View.SimpleControls.NoticeOption).OptSelected = true;
            this.gridComputer.Visibility = Visibility.Visible;
            this.optComputer.HasNewMessage = false;
            if (!this.optComputer.HasNewMessage && !this.optPhone.HasNewMessage)
            {
                this.optMessage.HasNewMessage = false;
            }

            this.gridGroupMessage.Visibility = Visibility.Hidden;
            this.optDoc.OptSelected = false;
            this.gridDoc.Visibility = Visibility.Hidden;
            this.optClipboard.OptSelected = false;
            this.gridClipboard.Visibility = Visibility.Hidden;
        }

        private void optPhone_OptSelectedEvent(object sender)
        {
            // Selecting the phone sub-tab also selects the message tab. It then shows the list or
            // the status panel by the usual three-part rule, and clears the phone badge. The
            // message badge is cleared only if the computer badge is clear too.
            this.optMessage.OptSelected = true;
            this.gridMessage.Visibility = Visibility.Visible;

            this.optComputer.OptSelected = false;
            this.gridComputer.Visibility = Visibility.Hidden;
            (sender as MessageCenterUI.View.SimpleControls.NoticeOption).OptSelected = true;

            if (MultiDeviceSync == ConstDefine.MULTI_DEVICE_SYNC.Open && PhoneLocked == ConstDefine.PHONE_LOCKED_STATUS.UnLock && this.PhoneAppMessages.Count() > 0)
            {
                this.gridPhone.Visibility = Visibility.Visible;
                this.gridPhoneNotifyStatus.Visibility = Visibility.Hidden;
            }
            else
            {
                this.gridPhoneNotifyStatus.Visibility = Visibility.Visible;
                PhoneNotifyStatusShow();
                this.gridPhone.Visibility = Visibility.Hidden;
            }

            this.optPhone.HasNewMessage = false;
            if (!this.optComputer.HasNewMessage && !this.optPhone.HasNewMessage)
            {
                this.optMessage.HasNewMessage = false;
            }

            this.gridGroupMessage.Visibility = Visibility.Hidden;
            this.optDoc.OptSelected = false;
            this.gridDoc.Visibility = Visibility.Hidden;
            this.optClipboard.OptSelected = false;
            this.gridClipboard.Visibility = Visibility.Hidden;

        }
        private void MessageVM_RemoveAppnameMessageEvent(String appname)
        {
            // Removes an app's whole group by name. Unlike per-message removal it doesn't require
            // a connected phone and leaves the badges alone. When the last group goes while the
            // phone sub-tab is showing, the status panel takes over.
            Action removeAppNameMessage = () =>
            {
                AppMessage appMessage = PhoneAppMessages.FirstOrDefault(appMsg => appMsg.AppName == appname);
                if (appMessage != null)
                {
                    PhoneAppMessages.Remove(appMessage);
                    if (this.PhoneAppMessages.Count == 0 && PhoneConnected && NotifyAbility == ConstDefine.NOTIFY_ABILITY.Support && this.optMessage.OptSelected && this.optPhone.OptSelected)
                    {
                        this.gridPhone.Visibility = Visibility.Hidden;
                        this.gridPhoneNotifyStatus.Visibility = Visibility.Visible;
                        PhoneNotifyStatusShow();
                    }
                }
            };
            this.Dispatcher.BeginInvoke(removeAppNameMessage);
        }
        /// <summary>
        /// Picks the reason code for the phone status panel. Sync Close takes precedence and gives
        /// 2. Otherwise a locked phone gives 1, an unlocked phone with no app groups gives 3, and 0
        /// when none of these apply. Example: sync Open, phone locked, five groups present gives 1.
        /// </summary>
        public void PhoneNotifyStatusShow()
        {
            int phoneNotifyStatusInPhoneLocked = 1;
            int phoneNotifyStatusInMultiDeviceSyncClosed = 2;
            int phoneNotifyStatusInPhoneAppMessagesNone = 3;
            switch (MultiDeviceSync)
            {
                case ConstDefine.MULTI_DEVICE_SYNC.Close:
                    this.phoneNotifyStatus.PhoneNotifyStatusShow = phoneNotifyStatusInMultiDeviceSyncClosed;
                    break;
                default:
                    if (PhoneLocked == ConstDefine.PHONE_LOCKED_STATUS.UnLock)
                    {
                        if (this.PhoneAppMessages.Count() == 0)
                        {
                            this.phoneNotifyStatus.PhoneNotifyStatusShow = phoneNotifyStatusInPhoneAppMessagesNone;
                        }
                        else
                        {
                            this.phoneNotifyStatus.PhoneNotifyStatusShow = 0;
                        }
                    }
                    else
                    {
                        this.phoneNotifyStatus.PhoneNotifyStatusShow = phoneNotifyStatusInPhoneLocked;
                    }
                    break;
            }
        }
    }
}

/*
 * Keeps phone notifications grouped by app name in the bound AppMessages collection and drives the
 * card's fold, close, hover and scroll behaviour. RefreshBaseTips sends new phone messages to
 * AddTips, which files each into its group, sorts the group newest first and rebuilds its two-row
 * folded view; RemoveBaseTips undoes one message the same way. Both finish by reordering groups
 * newest first in SortAppMessages. Each group keeps MessagesAll (every message) and Messages (the
 * folded subset) in step, while its flags choose which list, fold button and header time show.
 * Click handlers act on the bound group or message and report to MessageVM.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using MessageCenterUI.Model;
using MessageCenterUI.Common;
using MessageCenterUI.ViewModel;
using System.Collections.ObjectModel;
using System.Linq;
using static MessageCenterUI.ConstDefine;
using System.Windows.Media.Animation;
using System.Collections.Generic;

namespace MessageCenterUI.View.Controls
{
    /// <summary>
    /// PhoneTipsMessage.xaml 的交互逻辑
    /// </summary>
    public partial class PhoneTipsMessage : UserControl
    {
        //折叠时显示的消息条数
        private const int MessagesNotFold = 2;
        //背景显隐动画时长(毫秒)
        private const double BK_EXPOSE_ANIMATION_TIME = 300;
        //列表滚动的最大高度
        private const double SCROLL_MAX_SIZE = 288;

        /// <summary>
        /// Bound collection of app groups, matched by AppName; AddTips creates a group only when
        /// none with that name exists, so it adds at most one group per app.
        /// </summary>
        public ObservableCollection<AppMessage> AppMessages { get; set; }
        public PhoneTipsMessage()
        {
            InitializeComponent();
            AppMessages = new ObservableCollection<AppMessage>();
            // Making the control its own DataContext is what lets the XAML bind to AppMessages
            // directly.
            this.DataContext = this;
        }

        /// <summary>
        /// Accepts only phone tips and only in create mode; any other type or show mode is ignored,
        /// and wnd_active is not read here.
        /// </summary>
        public void RefreshBaseTips(TipsBase message, bool wnd_active)
        {
            if (message.Type != ConstDefine.TIPS_TYPE.TIPS_TYPE_PHONE)
                return;

            if (message.ShowMode == ConstDefine.SHOW_MODE.SHOW_MODE_CREATE)
                AddTips(message);           
        }

        public bool ClearAllTips()
        {
            AppMessages.Clear();

            return true;
        }

        /// <summary>
        /// Returns false only when the tip is not a phone tip or not a PhoneMessage; otherwise it
        /// returns true even if no group or message matched. The message is looked up by MsgKey
        /// inside the group whose AppName equals MsgAppName.
        /// </summary>
        public bool RemoveBaseTips(TipsBase message)
        {
            if (message.Type != ConstDefine.TIPS_TYPE.TIPS_TYPE_PHONE)
                return false;
            PhoneMessage tempPhoneMessage = message as PhoneMessage;
            if (tempPhoneMessage == null)
                return false;

            AppMessage tempAppMessage = AppMessages.FirstOrDefault(appMsg => { return (appMsg.AppName == tempPhoneMessage.MsgAppName); });
            if (tempAppMessage != null)
            {
                PhoneMessage tempPM = tempAppMessage.MessagesAll.FirstOrDefault(phMsg => {return (phMsg.MsgKey==tempPhoneMessage.MsgKey); });
                // If no message has that key, tempPM is null and Remove changes nothing, but the
                // group's view is still rebuilt below.
                tempAppMessage.MessagesAll.Remove(tempPM);
                foreach (PhoneMessage pm in tempAppMessage.MessagesAll)
                {
                    // Counts are cleared on every remaining row first, because the row that
                    // carried the +N before the removal may no longer be second.
                    pm.ShowMessageCount = false;
                }
                // This rebuilds the folded view the same way AddTips does: Messages holds the
                // first two of MessagesAll, and only the second one carries the "+N" count.
                if (tempAppMessage.MessagesAll.Count >= 2)
                {
                    tempAppMessage.Messages.Clear();
                    int times = 0;
                    foreach (PhoneMessage pm in tempAppMessage.MessagesAll)
                    {
                        tempAppMessage.Messages.Add(pm);
                        times++;
                        // times > 1 stops after the second add, so Messages holds at most two
                        // rows; with exactly two left, no count is shown.
                        if (times > 1)
                            break;
                    }
                    if (tempAppMessage.MessagesAll.Count > MessagesNotFold)
                    {
                        // Example: 5 messages left gives "+3" on the second folded row. Every
                        // other row's count was hidden above.
                        tempAppMessage.Messages[1].MessageCount = "+";
                        int count = tempAppMessage.MessagesAll.Count - MessagesNotFold;
                        tempAppMessage.Messages[1].MessageCount += count.ToString();
                        tempAppMessage.Messages[1].ShowMessageCount = true;
                    }
                    // A group the user left folded stays folded; an expanded one keeps showing the
                    // full list.
                    if (tempAppMessage.FoldTag)
                    {
                        tempAppMessage.ShowMessagesAll = false;
                        tempAppMessage.ShowMessages = true;
                    }
                }
                else if (tempAppMessage.MessagesAll.Count == 1)
                {
                    tempAppMessage.Messages.Clear();
                    // One message left: always show the full list and hide the fold button. Its
                    // post time is hidden and the group header shows it, just as for a new
                    // group's first message.
                    tempAppMessage.ShowMessagesAll = true;
                    tempAppMessage.ShowMessages = false;
                    tempAppMessage.ShowLastTime = true;
                    tempAppMessage.ShowFoldTag = false;
                    tempAppMessage.MessagesAll[0].ShowMsgPostTime = false;
                }
                else if (tempAppMessage.MessagesAll.Count == 0)
                {
                    // Removing the last message drops the whole group, so no empty group stays in
                    // the collection.
                    AppMessages.Remove(tempAppMessage);
                }

                // A group that keeps messages takes the newest one's time, as AddTips does, and
                // the groups are ordered again.
                if (tempAppMessage.MessagesAll.Count > 0)
                {
                    tempAppMessage.LatestTime = tempAppMessage.MessagesAll[0].MsgPostTime;
                    SortAppMessages();
                }
            }

            return true;

        }

        /// <summary>
        /// Reorders groups newest first by LatestTime by copying them out, sorting the copy and
        /// refilling the collection; Clear raises a reset so the bound list redraws in the new
        /// order. List.Sort is not stable, so groups with equal LatestTime may swap places. Fewer
        /// than two groups are left as they are.
        /// </summary>
        private void SortAppMessages()
        {
            if (AppMessages.Count >= 2)
            {
                List<AppMessage> tempAppMessages = new List<AppMessage>();
                foreach(AppMessage tempAppMessage in AppMessages)
                {
                    tempAppMessages.Add(tempAppMessage);
                }
                tempAppMessages.Sort(delegate(AppMessage a, AppMessage b)
                {
                    // Negating CompareTo reverses the order, so a group with a later time sorts
                    // ahead of an earlier one.
                    return -a.LatestTime.CompareTo(b.LatestTime);
                });
                AppMessages.Clear();
                foreach(AppMessage tempAppMessage in tempAppMessages)
                {
                    AppMessages.Add(tempAppMessage);
                }
            }
        }

        private void AddTips(TipsBase message)
        {
            PhoneMessage tempPhoneMessage = message as PhoneMessage;
            if (tempPhoneMessage == null)
                return;

            // Line breaks in the content become spaces, so a "\r\n" pair turns into two spaces and
            // the stored content holds no line breaks.
            tempPhoneMessage.MsgContent = tempPhoneMessage.MsgContent.Replace('\r', ' ');
            tempPhoneMessage.MsgContent = tempPhoneMessage.MsgContent.Replace('\n', ' ');
            AppMessage tempAppMessage = AppMessages.FirstOrDefault(appMsg => { return (appMsg.AppName == tempPhoneMessage.MsgAppName); });
            if( tempAppMessage != null )
            {
                // A message whose MsgAppLock equals 1 replaces the whole group: earlier messages
                // are dropped and the group shows just this one, unfolded and with no fold button.
                int msg_app_lock = 1;
                if (tempPhoneMessage.MsgAppLock == msg_app_lock)
                {
                    tempAppMessage.MessagesAll.Clear();
                    tempAppMessage.Messages.Clear();
                    tempAppMessage.MessagesAll.Add(tempPhoneMessage);
                    tempAppMessage.ShowMessagesAll = true;
                    tempAppMessage.ShowMessages = false;
                    tempAppMessage.ShowLastTime = true;
                    tempAppMessage.ShowFoldTag = false;
                }
                else
                {
                    // Otherwise the message is appended and the whole list re-sorted by post time,
                    // newest first, so a message that arrives out of order still lands in place
                    // and MessagesAll[0] is the newest.
                    tempAppMessage.MessagesAll.Add(tempPhoneMessage);
                    List<PhoneMessage> tempMessageList = new List<PhoneMessage>();
                    foreach(PhoneMessage tempMessage in tempAppMessage.MessagesAll)
                    {
                        tempMessageList.Add(tempMessage);
                    }
                    tempMessageList.Sort(delegate(PhoneMessage a, PhoneMessage b)
                    {
                        return -a.MsgPostTime.CompareTo(b.MsgPostTime);
                    });
                    tempAppMessage.MessagesAll.Clear();
                    //按时间排序后显示为一级时间
                    foreach (PhoneMessage tempMessage in tempMessageList)
                    {
                        // Once a group holds more than one message, each row shows its own post
                        // time; the "+N" count is set again below for the second row only.
                        tempMessage.ShowMsgPostTime = true;
                        tempMessage.ShowMessageCount = false;
                        tempAppMessage.MessagesAll.Add(tempMessage);
                    }
                    // Two or more messages bring up the fold button and rebuild Messages as the
                    // two newest rows; with more than two, the second row shows +N for the rest,
                    // e.g. 4 messages give +2.
                    if (tempAppMessage.MessagesAll.Count >= 2)
                    {
                        tempAppMessage.ShowFoldTag = true;
                        tempAppMessage.Messages.Clear();
                        int times = 0;
                        foreach (PhoneMessage pm in tempAppMessage.MessagesAll)
                        {
                            tempAppMessage.Messages.Add(pm);
                            times++;
                            if (times > 1)
                                break;
                        }
                        if (tempAppMessage.MessagesAll.Count > MessagesNotFold)
                        {
                            tempAppMessage.Messages[1].MessageCount = "+";
                            int count = tempAppMessage.MessagesAll.Count - MessagesNotFold;
                            tempAppMessage.Messages[1].MessageCount += count.ToString();
                            tempAppMessage.Messages[1].ShowMessageCount = true;
                        }
                        // FoldTag true means the group is folded, so the short list is shown;
                        // otherwise the full list stays visible.
                        if (tempAppMessage.FoldTag)
                        {
                            tempAppMessage.ShowMessagesAll = false;
                            tempAppMessage.ShowMessages = true;
                            tempAppMessage.ShowLastTime = true;
                        }
                    }
                }
                // LatestTime takes the newest message's time, the first of MessagesAll, so a
                // late-arriving old message does not move its group below newer ones.
                tempAppMessage.LatestTime = tempAppMessage.MessagesAll[0].MsgPostTime;
            }
            else
            {
                // A new app's first message hides its own time because the group header shows
                // LatestTime, which is set to that same time below.
                tempPhoneMessage.ShowMsgPostTime = false;
                AppMessage newAppMsg = new AppMessage();
                newAppMsg.AppIconPathSize = tempPhoneMessage.MsgIconPathSize;
                // The icon is copied into a fresh array of MsgIconPathSize bytes, so the group
                // holds its own buffer, and only that many bytes are taken from MsgIconPath.
                newAppMsg.AppIconPath = new byte[newAppMsg.AppIconPathSize];
                Buffer.BlockCopy(tempPhoneMessage.MsgIconPath, 0, newAppMsg.AppIconPath, 0, tempPhoneMessage.MsgIconPathSize);
                newAppMsg.AppName = tempPhoneMessage.MsgAppName;
                newAppMsg.MessagesAll.Add(tempPhoneMessage);
                newAppMsg.ShowMessagesAll = true;
                newAppMsg.ShowMessages = false;
                newAppMsg.LatestTime = tempPhoneMessage.MsgPostTime;
                newAppMsg.ShowLastTime = true;
                newAppMsg.ShowFoldTag = false;
                AppMessages.Add(newAppMsg);
            }
            // Groups are reordered after every add, whether the message joined an existing group
            // or started a new one.
            SortAppMessages();
        }

        /// <summary>
        /// Removes the clicked group locally, then reports the close to MessageVM with its app
        /// name, an empty key and a zero type.
        /// </summary>
        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement sender_converted = sender as FrameworkElement;
            if (sender_converted == null)
                return;
            AppMessage msg = sender_converted.DataContext as AppMessage;
            if (msg != null)
            {
                string appName = msg.AppName;
                AppMessages.Remove(msg);
                MessageVM.GetInstance().SetUIReplyPhone("", REPLY_EVENT.REPLY_EVENT_CLICK_CLOSE_BTN_PHONE, 0, appName);
            }
        }

        /// <summary>
        /// Toggles the bound group's FoldTag. Unfolding shows MessagesAll and hides the header
        /// time; folding shows the two-row Messages list and the header time again.
        /// </summary>
        private void btnFold_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement sender_converted = sender as FrameworkElement;
            if(sender_converted == null) 
                return;
            AppMessage msg = sender_converted.DataContext as AppMessage;
            if (msg != null)
            {
                if (msg.FoldTag)
                {
                    msg.FoldTag = !msg.FoldTag;
                    msg.ShowMessagesAll = true;
                    msg.ShowMessages = false;
                    msg.ShowLastTime = false;
                }
                else
                {
                    msg.FoldTag = !msg.FoldTag;
                    msg.ShowMessagesAll = false;
                    msg.ShowMessages = true;
                    msg.ShowLastTime = true;
                }
            }
        }

        /// <summary>
        /// Reports the selected message's MsgKey and MsgType to MessageVM;
        /// listBoxAll_SelectionChanged sends the same event for its list.
        /// </summary>
        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            // A cleared selection leaves SelectedItem null, and then nothing is sent.
            PhoneMessage pm = listBox.SelectedItem as PhoneMessage;
            if (pm != null)
                MessageVM.GetInstance().SetUIReplyPhone(pm.MsgKey, REPLY_EVENT.REPLY_EVENT_CLICK_SELECT_BTN_PHONE_MSG, pm.MsgType, "");
        }

        private void listBoxAll_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            PhoneMessage pm = listBox.SelectedItem as PhoneMessage;
            if (pm != null)
                MessageVM.GetInstance().SetUIReplyPhone(pm.MsgKey, REPLY_EVENT.REPLY_EVENT_CLICK_SELECT_BTN_PHONE_MSG, pm.MsgType, "");
        }

        /// <summary>
        /// When a group's list loads, the fold button is switched on only for more than two
        /// messages; this handler never switches it off.
        /// </summary>
        private void ListBox_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement sender_converted = sender as FrameworkElement;
            if (sender_converted == null)
                return;
            AppMessage msg = sender_converted.DataContext as AppMessage;
            if (msg != null)
            {
                if (msg.MessagesAll.Count > MessagesNotFold)
                {
                    msg.ShowFoldTag = true;
                }
            }
        }

        /// <summary>
        /// Shows the hover border and fades in the background rectangle. The rectangle is reached
        /// by a fixed child-index path (third child grid, its first grid, that grid's second child
        /// panel, the panel's first child), so this handler depends on the item template's exact
        /// layout.
        /// </summary>
        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            Grid msgGrid = sender as Grid;
            if (msgGrid == null)
                return;

            Border border = (msgGrid.Children[0] as Border);
            border.Visibility = Visibility.Visible;

            Rectangle tempRectangle = ((((msgGrid.Children[2] as Grid).Children[0] as Grid).Children[1]) as StackPanel).Children[0] as Rectangle;
            ObjectAnimationUsingKeyFrames showAnimation = new ObjectAnimationUsingKeyFrames();
            // The visibility frame at time zero makes the rectangle visible before the fade, then
            // opacity runs from 0 to 1 over BK_EXPOSE_ANIMATION_TIME, 300 ms.
            showAnimation.KeyFrames.Add(new DiscreteObjectKeyFrame { Value = Visibility.Visible, KeyTime = new TimeSpan(0, 0, 0, 0) });
            DoubleAnimationUsingKeyFrames exposeAnimation = new DoubleAnimationUsingKeyFrames();
            exposeAnimation.KeyFrames.Add(new EasingDoubleKeyFrame { Value = 0, KeyTime = TimeSpan.FromSeconds(0) });
            exposeAnimation.KeyFrames.Add(new EasingDoubleKeyFrame { Value = 1, KeyTime = TimeSpan.FromMilliseconds(BK_EXPOSE_ANIMATION_TIME) });
            Storyboard BKExposeAction = new Storyboard();
            BKExposeAction.Children.Add(showAnimation);
            BKExposeAction.Children.Add(exposeAnimation); 
            Storyboard.SetTarget(showAnimation, tempRectangle);
            Storyboard.SetTargetProperty(showAnimation, new PropertyPath(Rectangle.VisibilityProperty));
            Storyboard.SetTarget(exposeAnimation, tempRectangle);
            Storyboard.SetTargetProperty(exposeAnimation, new PropertyPath(Rectangle.OpacityProperty));
            BKExposeAction.Begin();
        }

        /// <summary>
        /// Hides the border at once but fades the rectangle: opacity eases from its current value
        /// to 0 over 300 ms, and the visibility frame collapses it only at that same moment, so it
        /// stays visible while fading.
        /// </summary>
        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid msgGrid = sender as Grid;
            if (msgGrid == null)
                return;

            Border border = (msgGrid.Children[0] as Border);
            border.Visibility = Visibility.Collapsed;

            Rectangle tempRectangle = (((((msgGrid.Children[2] as Grid).Children[0] as Grid).Children[1]) as StackPanel).Children[0] as Rectangle);
            ObjectAnimationUsingKeyFrames hideAnimation = new ObjectAnimationUsingKeyFrames();
            hideAnimation.KeyFrames.Add(new DiscreteObjectKeyFrame { Value = Visibility.Collapsed, KeyTime = TimeSpan.FromMilliseconds(BK_EXPOSE_ANIMATION_TIME) });
            DoubleAnimationUsingKeyFrames exposeAnimation = new DoubleAnimationUsingKeyFrames();
            exposeAnimation.KeyFrames.Add(new EasingDoubleKeyFrame { Value = 0, KeyTime = TimeSpan.FromMilliseconds(BK_EXPOSE_ANIMATION_TIME) });
            Storyboard BKHideAction = new Storyboard();
            BKHideAction.Children.Add(exposeAnimation);
            BKHideAction.Children.Add(hideAnimation);
            Storyboard.SetTarget(exposeAnimation, tempRectangle);
            Storyboard.SetTargetProperty(exposeAnimation, new PropertyPath(Rectangle.OpacityProperty));
            Storyboard.SetTarget(hideAnimation, tempRectangle);
            Storyboard.SetTargetProperty(hideAnimation, new PropertyPath(Rectangle.VisibilityProperty));
            BKHideAction.Begin();
        }

        private void ScrollViewer_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            //Handle the feedback so it does not propagate to Parent controls.
            e.Handled = true;
        }

        /// <summary>
        /// Passes wheel input to the list's parent while the list is shorter than SCROLL_MAX_SIZE,
        /// 288, by raising a new MouseWheelEvent there with the list as source; a list 200 high
        /// forwards the wheel, one 288 or taller keeps it. The original event is not marked
        /// handled.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            const double heightMaxOfListBox = SCROLL_MAX_SIZE;
            if (sender is System.Windows.Controls.ListBox && !e.Handled && (sender as System.Windows.Controls.ListBox).ActualHeight < heightMaxOfListBox)
            {
                MouseWheelEventArgs evenTemp = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                evenTemp.RoutedEvent = MouseWheelEvent;
                evenTemp.Source = sender;
                UIElement parent = (sender as System.Windows.Controls.ListBox).Parent as UIElement;
                if (parent != null)
                {
                    parent.RaiseEvent(evenTemp);
                }
            }
        }
    }
}

/*
 * Shows one progress tip as a card that is inserted into a panel at a clamped index and reports
 * show, item-click and close replies to MessageVM, keyed by the message Guid. When inserted with
 * animation it starts at height 0 and the OpenAction storyboard grows it to a fixed 72; otherwise
 * it takes that height at once. UpdateContext binds the view and keeps the message that the
 * getters and click handlers read. Until a ProgressMessage is bound, those getters return NONE or
 * -1 and the handlers do nothing. Removal either runs CloseAction, whose Completed handler
 * detaches the card from the panel remembered at insertion, or detaches it at once.
 */
using MessageCenterUI.Common;
using MessageCenterUI.Model;
using MessageCenterUI.View.SimpleControls;
using MessageCenterUI.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace MessageCenterUI.View.Controls
{
    /// <summary>
    /// TipsProgress.xaml 的交互逻辑
    /// </summary>
    public partial class TipsProgress : UserControl, ITipsBase
    {
        private ProgressMessage data_context = null;
        /// <summary>
        /// Starts true, but ProgressMoveAction only begins once the setter runs; the setter starts
        /// or stops it on every assignment, even when the value is unchanged.
        /// </summary>
        private bool effectAnimationTag = true;
        public bool EffectAnimationTag
        {
            get
            {
                return effectAnimationTag;
            }
            set
            {
                effectAnimationTag = value;
                if (value)
                {
                    (Resources["ProgressMoveAction"] as Storyboard).Begin();
                }
                else
                {
                    (Resources["ProgressMoveAction"] as Storyboard).Stop();
                }
            }
        }
        /// <summary>
        /// Set by InsertIntoParent; while it is null, removal without animation and the end of
        /// CloseAction leave the card where it is.
        /// </summary>
        private Panel parent_container = null;
        const int TIPS_PROGRESS_FIXED_HEIGHT = 72;

        public TipsProgress()
        {
            // Subscribed once per instance, so every finished CloseAction detaches this card from
            // its panel.
            InitializeComponent();

            (Resources["CloseAction"] as Storyboard).Completed += CloseAction_Completed;
        }

        public void UpdateContext(object context)
        {
            DataContext = context;
            data_context = context as ProgressMessage;
            // The close popup needs two choices, as in TipsNormal.
            if (data_context != null && data_context.CloseOption.Count >= 2)
            {
                // With fewer than two options these controls keep whatever content they had, and
                // the close button reports directly instead of opening the popup.
                CloseOption1.OptionContent = data_context.CloseOption[0];
                CloseOption2.OptionContent = data_context.CloseOption[1];
            }
        }

        public void InsertIntoParent(Panel parent_container, object data_context, bool animation, int index = 0)
        {
            // Clamps the index into 0..Count, the range Insert accepts; for example, 5 with 3
            // children becomes 3, which appends at the end.
            if(index < 0)
            {
                index = 0;
            }
            if(index > parent_container.Children.Count)
            {
                index = parent_container.Children.Count;
            }
            this.parent_container = parent_container;
            if (animation)
            {
                // Starting at 0 gives OpenAction a collapsed card to grow from.
                Height = 0;
                UpdateContext(data_context);
                // The first key frame of OpenAction's first animation is set to the fixed height
                // before Begin, so the storyboard always ends at 72.
                parent_container.Children.Insert(index, this);
                                    (((( Resources["OpenAction"] as Storyboard).Children[0] as DoubleAnimationUsingKeyFrames)).KeyFrames[0] as EasingDoubleKeyFrame).Value = TIPS_PROGRESS_FIXED_HEIGHT;
                (Resources["OpenAction"] as Storyboard).Begin();
            }
            else
            {
                Height = TIPS_PROGRESS_FIXED_HEIGHT;
                UpdateContext(data_context);
                parent_container.Children.Insert(index, this);
            }

            // The show reply goes out on both paths and uses the argument passed in, which shadows
            // the field of the same name.
            MessageVM.GetInstance().SetUIReply((data_context as ProgressMessage).Guid, ConstDefine.REPLY_EVENT.REPLY_EVENT_TIPS_SHOW, "");
        }

        public void RemoveTips(bool animation = true)
        {
            // Hit testing is switched off first so that clicks during the close animation send no
            // further replies.
            IsHitTestVisible = false;
            if (animation)
            {
                (Resources["CloseAction"] as Storyboard).Begin();
            }
            else
            {
                if (parent_container != null)
                {
                    parent_container.Children.Remove(this);
                }
            }
        }

        public ConstDefine.TIPS_LEVEL GetTipsLevel()
        {
            if (data_context == null)
            {
                return ConstDefine.TIPS_LEVEL.TIPS_LEVEL_NONE;
            }

            return data_context.Level;
        }

        public long GetTipsTimestamp()
        {
            if (data_context == null)
            {
                // -1 marks a tip with no bound message.
                return -1;
            }

            return data_context.Timestamp;
        }

        private void SetClickAction(ConstDefine.ACTION_AFTER_CLICK action)
        {
            // Only the close-main-window action hides the window; other actions send nothing here
            // beyond the click reply.
            if (action == ConstDefine.ACTION_AFTER_CLICK.ACTION_AFTER_CLICK_CLOSE_MAINWND)
            {
                CommonVM.GetInstance().SetUIReply(CommonVM.WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_WND_HIDE);
            }
        }

        private void CloseAction_Completed(object sender, EventArgs e)
        {
            if (parent_container != null)
            {
                parent_container.Children.Remove(this);
            }
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (data_context == null)
            {
                return;
            }
            if (data_context.CloseOption.Count >= 2)
            {
                // Both options get the widest of the two measured widths, but never less than the
                // minimum; for example, 80 and 120 with a minimum of 100 gives 120 to each, so
                // they line up.
                double option_width = Math.Max(Math.Max(CloseOption1.GetOptionWidth(), CloseOption2.GetOptionWidth()), ConstDefine.CLOSE_OPTION_MIN_WIDTH);
                CloseOption1.Width = option_width;
                CloseOption2.Width = option_width;
                popupClose.PlacementTarget = this.btnClose;
                popupClose.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                popupClose.PopupAnimation = System.Windows.Controls.Primitives.PopupAnimation.Fade;
                popupClose.IsOpen = true;
                // With StaysOpen false, a click outside the popup closes it.
                popupClose.StaysOpen = false;
            }
            else
            {
                MessageVM.GetInstance().SetUIReply(data_context.Guid, ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CLOSE_BTN);
            }
            // Marked handled so the same click is not also taken as an item click by the card's
            // own handler.
            e.Handled = true;
        }

        private void CloseOption1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The popup is closed before the null check, so it closes even when no message is
            // bound.
            popupClose.IsOpen = false;
            if (data_context == null)
            {
                return;
            }
            // "0" and "1" tell which option was chosen, matching CloseOption[0] and
            // CloseOption[1].
            MessageVM.GetInstance().SetUIReply(data_context.Guid, ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CLOSE_BTN, "0");
            e.Handled = true;
        }

        private void CloseOption2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            popupClose.IsOpen = false;
            if (data_context == null)
            {
                return;
            }
            MessageVM.GetInstance().SetUIReply(data_context.Guid, ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CLOSE_BTN, "1");
            e.Handled = true;
        }

        private void userControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (data_context == null)
            {
                return;
            }
            // The item-click reply is always sent first; the message's ActionItem then decides
            // whether the main window is also hidden.
            MessageVM.GetInstance().SetUIReply(data_context.Guid, ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_ITEM);
            SetClickAction(data_context.ActionItem);
        }
    }
}

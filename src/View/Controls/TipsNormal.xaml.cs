/*
 * Shows one message tip as a WPF card with a title, body text, two lists of data rows, a fold
 * button and an optional popup of close choices, and reports each user action to the MessageVM
 * singleton as a reply keyed by the message Guid. InsertIntoParent places the card in a panel and
 * calls UpdateContext, whose InitUI rebuilds the rows and measures the body into
 * formatted_content_text. Folding needs that measurement, so InitUI must run before an unfold can
 * animate. The FoldTag dependency property drives the FoldAction storyboard, and the OpenAction
 * and CloseAction storyboards animate the card in and out. When OpenAction ends, the card returns
 * to auto height and takes the message's fold state.
 */
using MessageCenterUI.Common;
using MessageCenterUI.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace MessageCenterUI.View.Controls
{
    public partial class TipsNormal : UserControl, ITipsBase
    {
        #region
        /// <summary>
        /// True means folded. Every change goes through OnFoldTagChangedCallback, but WPF raises
        /// that callback only when the value actually changes.
        /// </summary>
        public bool FoldTag
        {
            get { return (bool)GetValue(FoldTagProperty); }
            set { SetValue(FoldTagProperty, value); }
        }
        /// <summary>
        /// The default of true starts a new card folded, and a default value does not run the
        /// callback.
        /// </summary>
        public static readonly DependencyProperty FoldTagProperty = DependencyProperty.Register("FoldTag", typeof(bool), typeof(TipsNormal), new PropertyMetadata(true, OnFoldTagChangedCallback));
        private static void OnFoldTagChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TipsNormal).SetFoldTagStatus((bool)e.NewValue);
        }

        /// <summary>
        /// Sets the target of the first keyframe of FoldAction's first animation and starts it.
        /// Folding targets one line of 20. Unfolding sums the body height and each non-empty row
        /// panel's top margin plus 28 per row. For example, a 60-high body with three type 1 rows
        /// under a margin of 6 gives 60 + 6 + 84 = 150.
        /// </summary>
        private void SetFoldTagStatus(bool fold_tag)
        {
            if (fold_tag)
            {
                btnFold.Fill = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/MessageCenterUI;component/Resource/Image/btn_unfold.png")));
                (((this.Resources["FoldAction"] as Storyboard).Children[0] as DoubleAnimationUsingKeyFrames).KeyFrames[0] as EasingDoubleKeyFrame).Value = CONTENT_SINGLE_HEIGHT;
                (this.Resources["FoldAction"] as Storyboard).Begin();
            }
            else
            {
                btnFold.Fill = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/MessageCenterUI;component/Resource/Image/btn_fold.png")));
                // Until InitUI has measured the body, unfolding only swaps the icon and starts no
                // animation.
                if (null != formatted_content_text)
                {
                    EasingDoubleKeyFrame action = ((this.Resources["FoldAction"] as Storyboard).Children[0] as DoubleAnimationUsingKeyFrames).KeyFrames[0] as EasingDoubleKeyFrame;
                    action.Value = formatted_content_text.Height;
                    if (stackpanelItemType1.Children.Count > 0)
                    {
                        action.Value += stackpanelItemType1.Margin.Top + stackpanelItemType1.Children.Count * ITEM_TYPE1_HEIGHT;
                    }

                    if (stackpanelItemType2.Children.Count > 0)
                    {
                        action.Value += stackpanelItemType2.Margin.Top + stackpanelItemType2.Children.Count * ITEM_TYPE2_HEIGHT;
                    }
                    (this.Resources["FoldAction"] as Storyboard).Begin();
                }
            }
            // Forces a layout pass now rather than at the next dispatcher pass.
            UpdateLayout();
        }
        #endregion

        #region
        /// <summary>
        /// Pixel heights used to work out the animation targets in SetFoldTagStatus and
        /// InsertIntoParent.
        /// </summary>
        private const int CONTENT_PADDING_TOP = 8;
        private const int TITLE_HEIGHT = 46;
        private const int CONTENT_SINGLE_HEIGHT = 20;
        private const int BOTTOM_TXT_HEIGHT = 28;
        private const int BOTTOM_BTN_HEIGHT = 33;
        private const int SPLIT_HEIGHT = 5;
        private const int ITEM_TYPE1_HEIGHT = 28;
        private const int ITEM_TYPE2_HEIGHT = 28;
        private const int TITLE_LIMIT_WIDTH = 9999;
        #endregion

        private bool effectAnimationTag = true;
        /// <summary>
        /// Null when the bound context is not a NormalMessage, and every handler below then returns
        /// early.
        /// </summary>
        private Model.NormalMessage data_context;
        /// <summary>
        /// The measured body text, set by InitUI and read both for the unfold height and for the
        /// fold button's visibility.
        /// </summary>
        private FormattedText formatted_content_text;
        /// <summary>
        /// The panel this card was inserted into, kept so both removal paths can detach the card.
        /// </summary>
        private Panel parent_container;

        public TipsNormal()
        {
            // The completion handlers are attached once here, so each later Begin of these
            // storyboards ends in the same handler.
            InitializeComponent();
            (this.Resources["OpenAction"] as Storyboard).Completed += OpenAction_Completed;
            (this.Resources["CloseAction"] as Storyboard).Completed += CloseAction_Completed;
        }

        private void OpenAction_Completed(object sender, EventArgs e)
        {
            (this.Resources["OpenAction"] as Storyboard).Stop();
            
            // NaN puts Height back to auto, so once the open animation ends the card sizes to its
            // content instead of the fixed animated target.
            this.Height = Double.NaN;
            if(null == data_context)
            {
                return;
            }

            // A folded status while FoldTag is already true changes nothing, because the callback
            // does not fire. Any status other than fold or unfold leaves FoldTag as it is.
            if(ConstDefine.FOLD_STATUS.FOLD_STATUS_FOLD == data_context.FoldStatus)
            {
                FoldTag = true;
            }
            else if(ConstDefine.FOLD_STATUS.FOLD_STATUS_UNFOLD == data_context.FoldStatus)
            {
                FoldTag = false;
            }
        }

        #region ITipsBase
        public bool EffectAnimationTag
        {
            get { return effectAnimationTag; }
            set { effectAnimationTag = value; }
        }
        /// <summary>
        /// DataContext is set first for the XAML bindings, then InitUI rebuilds and measures. If
        /// the card is already unfolded, setting FoldTag to false again would not fire the
        /// callback, so the new unfold height is applied by calling SetFoldTagStatus directly.
        /// </summary>
        public void UpdateContext(object context)
        {
            this.DataContext = context;
            data_context = context as Model.NormalMessage;

            InitUI();
            if(!FoldTag)
            {
                SetFoldTagStatus(FoldTag);
            }
        }

        /// <summary>
        /// A null context inserts nothing and sends no reply. The index is clamped to [0, Count],
        /// so with 4 children an index of -3 becomes 0 and 10 becomes 4. parent_container must not
        /// be null.
        /// </summary>
        public void InsertIntoParent(Panel parent_container,object data_context, bool animation, int index = 0)
        {
            if(null == data_context)
            {
                return;
            }

            if (index < 0)
            {
                index = 0;
            }
            else if(index > parent_container.Children.Count)
            {
                index = parent_container.Children.Count;
            }

            this.parent_container = parent_container;
            if (animation)
            {
                // The card starts at zero height and OpenAction grows it to one folded line of
                // body plus the title: 46 + 8 + 20 + 5 = 79. Adding 28 for BottomTxt and 33 for
                // BtnTxt gives 140 when both are present.
                this.Height = 0.0;
                UpdateContext(data_context);
                parent_container.Children.Insert(index, this);
                EasingDoubleKeyFrame action = ((this.Resources["OpenAction"] as Storyboard).Children[0] as DoubleAnimationUsingKeyFrames).KeyFrames[0] as EasingDoubleKeyFrame;
                action.Value = TITLE_HEIGHT + CONTENT_PADDING_TOP + CONTENT_SINGLE_HEIGHT + SPLIT_HEIGHT;
                // Here the context is cast without a check, so it must be a NormalMessage.
                if (!string.IsNullOrEmpty((data_context as Model.NormalMessage).BottomTxt))
                {
                    action.Value += BOTTOM_TXT_HEIGHT;
                }

                if (!string.IsNullOrEmpty((data_context as Model.NormalMessage).BtnTxt))
                {
                    action.Value += BOTTOM_BTN_HEIGHT;
                }
                (this.Resources["OpenAction"] as Storyboard).Begin();
            }
            else
            {
                // Without animation the card takes its auto height at once.
                this.Height = Double.NaN;
                UpdateContext(data_context);
                parent_container.Children.Insert(index, this);
            }

            // TIPS_SHOW is sent on both paths right after insertion, before any open animation has
            // finished.
            ViewModel.MessageVM.GetInstance().SetUIReply((data_context as Model.NormalMessage).Guid, ConstDefine.REPLY_EVENT.REPLY_EVENT_TIPS_SHOW, "");
        }

        public void RemoveTips(bool animation = true)
        {
            // Turning off hit testing stops clicks on a card that is already closing.
            this.IsHitTestVisible = false;
            if (animation)
            {
                ((this.Resources["CloseAction"] as Storyboard).Children[2] as DoubleAnimationUsingKeyFrames).KeyFrames[0]
                    .Value = gridContent.Height;
                (this.Resources["CloseAction"] as Storyboard).Begin();
            }
            else
            {
                // Without animation the card is detached at once. With animation,
                // CloseAction_Completed detaches it.
                if (null != parent_container)
                {
                    parent_container.Children.Remove(this);
                }
            }
        }

        public ConstDefine.TIPS_LEVEL GetTipsLevel()
        {
            if(null == data_context)
            {
                // With no message, NONE is returned instead of a level.
                return ConstDefine.TIPS_LEVEL.TIPS_LEVEL_NONE;
            }
            return data_context.Level;
        }

        public long GetTipsTimestamp()
        {
            if (null == data_context)
            {
                // With no message, -1 is returned instead of a timestamp.
                return -1;
            }
            return data_context.Timestamp;
        }
        #endregion

        private void InitUI()
        {
            if(null == data_context)
            {
                return;
            }

            #region
            // Each panel is cleared before rows are added, so calling this again replaces the rows
            // instead of adding more. Each row joins the panel before its DataBinding call.
            stackpanelItemType1.Children.Clear();
            for (int i = 0; i < data_context.Items.Count; i++)
            {
                SimpleControls.DataItemType1 item = new SimpleControls.DataItemType1();
                stackpanelItemType1.Children.Add(item);
                item.DataBinding(data_context.Items[i]);
            }

            stackpanelItemType2.Children.Clear();
            for (int i = 0; i < data_context.ItemsTxt.Count; i++)
            {
                SimpleControls.DataItemType2 item = new SimpleControls.DataItemType2();
                stackpanelItemType2.Children.Add(item);
                item.DataBinding(data_context.ItemsTxt[i]);
            }
            #endregion

            #region
            if(data_context.TitleShowhtml)
            {
                FormattedText formatted_title_text;
                // For an HTML title the measured size is thrown away, and only the body
                // measurement is kept.
                UICommonTools.SetHTMLLanguage(txtTitle, data_context.TitleTxt, null, TITLE_LIMIT_WIDTH, out formatted_title_text);
            }
            else
            {
                txtTitle.Text = data_context.TitleTxt;
            }

            if(data_context.ContentShowhtml)
            {
                // Links in HTML body text are wired to HypeLinkClickEvent. Both branches fill
                // formatted_content_text from the text's actual width.
                UICommonTools.SetHTMLLanguage(txtContent, data_context.ContentTxt, HypeLinkClickEvent, txtContent.Width, out formatted_content_text);
            }
            else
            {
                txtContent.Text = data_context.ContentTxt;
                formatted_content_text = UICommonTools.GetNormalStringSize(data_context.ContentTxt, txtContent, txtContent.Width);
            }
            #endregion

            #region
            // The two option controls are filled only when there are at least two options, and
            // options past the second are ignored. With fewer than two, btnClose replies directly.
            if(data_context.CloseOption.Count >= 2)
            {
                CloseOption1.OptionContent = data_context.CloseOption[0];
                CloseOption2.OptionContent = data_context.CloseOption[1];
            }
            #endregion

            #region data
            if(null != formatted_content_text)
            {
                // The fold button appears when the body is taller than one line or any row exists.
                // A 20-high body with no rows hides it, and a 40-high one shows it. If no
                // measurement exists, the visibility is left as it was.
                btnFold.Visibility = formatted_content_text.Height > CONTENT_SINGLE_HEIGHT ||
                    stackpanelItemType1.Children.Count > 0 || stackpanelItemType2.Children.Count > 0 ?
                    Visibility.Visible : Visibility.Collapsed;
            }
            #endregion
        }

        /// <summary>
        /// NONE does nothing. CLOSE_MAINWND asks CommonVM to hide the window. Any other value is
        /// ignored.
        /// </summary>
        private void SetClickAction(ConstDefine.ACTION_AFTER_CLICK action)
        {
            if (ConstDefine.ACTION_AFTER_CLICK.ACTION_AFTER_CLICK_NONE == action)
            {

            }
            else if (ConstDefine.ACTION_AFTER_CLICK.ACTION_AFTER_CLICK_CLOSE_MAINWND == action)
            {
                CommonVM.GetInstance().SetUIReply(CommonVM.WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_WND_HIDE, "");
            }
        }

        private void CloseAction_Completed(object sender, EventArgs e)
        {
           if(null != parent_container)
            {
                parent_container.Children.Remove(this);
            }
        }

        private void HypeLinkClickEvent(object sender, RoutedEventArgs e)
        {
            if(null == data_context)
            {
                return;
            }

            ViewModel.MessageVM.GetInstance().SetUIReply(
                data_context.Guid, 
                ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CONTENT_LINK,
                (sender as Hyperlink).Tag.ToString());
            // The event is marked handled so the link's click goes no further up the element tree.
            e.Handled = true;
        }

        private void btnSub_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (null == data_context)
            {
                return;
            }

            ViewModel.MessageVM.GetInstance().SetUIReply(
                data_context.Guid,
                ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_SUB_BTN, "");
            // The reply is sent before the click action, so it goes out even when the action hides
            // the window.
            SetClickAction(data_context.ActionBtnSub);
            e.Handled = true;
        }

        private void btnMain_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (null == data_context)
            {
                return;
            }

            // Collects the zero-based positions of the selected type 1 rows as a comma list. With
            // rows 0 and 2 selected the reply is "0,2", and with none selected it is empty. The
            // loop casts every child, which holds because InitUI adds only DataItemType1 there.
            StringBuilder keyword = new StringBuilder();
            int cur_index = 0;
            foreach(SimpleControls.DataItemType1 item in stackpanelItemType1.Children)
            {
                if(ConstDefine.SELECT_STATUS.SELECT_STATUS_TRUE == item.GetSelectStatus())
                {
                    if(string.IsNullOrEmpty(keyword.ToString()))
                    {
                        keyword.Append(cur_index.ToString());
                    }
                    else
                    {
                        keyword.Append("," + cur_index.ToString());
                    }
                }
                ++cur_index;
            }

            ViewModel.MessageVM.GetInstance().SetUIReply(
                data_context.Guid,
                ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_MAIN_BTN, keyword.ToString());
            SetClickAction(data_context.ActionBtnMain);
            // Marking the event handled stops it from bubbling to userControl_MouseLeftButtonUp,
            // which would also send CLICK_ITEM.
            e.Handled = true;
        }

        private void btnFold_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The toggle runs even without a message, but the reply is skipped. The reply is the
            // FOLD_STATUS after the toggle, as the service sends it: "0" folded, "1" unfolded.
            FoldTag = !FoldTag;
            if(null == data_context)
            {
                return;
            }

            ViewModel.MessageVM.GetInstance().SetUIReply(
                data_context.Guid,
                ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_FOLD_BTN, ((int)(FoldTag ? ConstDefine.FOLD_STATUS.FOLD_STATUS_FOLD : ConstDefine.FOLD_STATUS.FOLD_STATUS_UNFOLD)).ToString());
            e.Handled = true;
        }

        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (null == data_context)
            {
                return;
            }

            if(data_context.CloseOption.Count >= 2)
            {
                // Both options take the larger of their two widths, raised to the minimum if
                // needed. Widths of 60 and 90 with a smaller minimum give 90 to each. No reply
                // goes out here; the option handlers send it.
                double width = Math.Max(
                    Math.Max(CloseOption1.GetOptionWidth(), CloseOption2.GetOptionWidth()), 
                    ConstDefine.CLOSE_OPTION_MIN_WIDTH);

                CloseOption1.Width = width;
                CloseOption2.Width = width;

                popupClose.PlacementTarget = btnClose;
                popupClose.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                popupClose.PopupAnimation = System.Windows.Controls.Primitives.PopupAnimation.Fade;

                popupClose.IsOpen = true;
                // With StaysOpen false, a click outside the popup closes it without a reply.
                popupClose.StaysOpen = false;
            }
            else
            {
                ViewModel.MessageVM.GetInstance().SetUIReply(
                data_context.Guid,
                ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CLOSE_BTN, "");
            }
            
            e.Handled = true;
        }

        private void CloseOption1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The popup closes even when there is no message. This option replies "0" and the
            // second option replies "1".
            popupClose.IsOpen = false;

            if (null == data_context)
            {
                return;
            }

            ViewModel.MessageVM.GetInstance().SetUIReply(
            data_context.Guid,
            ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CLOSE_BTN, "0");
            e.Handled = true;
        }

        private void CloseOption2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same as the first option, but it replies "1".
            popupClose.IsOpen = false;

            if (null == data_context)
            {
                return;
            }

            ViewModel.MessageVM.GetInstance().SetUIReply(
            data_context.Guid,
            ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CLOSE_BTN, "1");
            e.Handled = true;
        }

        /// <summary>
        /// Handles a click anywhere on the card that a button handler has not already marked
        /// handled. It sends CLICK_ITEM and then runs ActionItem, and does not mark the event
        /// handled itself.
        /// </summary>
        private void userControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (null == data_context)
            {
                return;
            }

            ViewModel.MessageVM.GetInstance().SetUIReply(
                data_context.Guid,
                ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_ITEM, "");
            SetClickAction(data_context.ActionItem);
        }
    }
}

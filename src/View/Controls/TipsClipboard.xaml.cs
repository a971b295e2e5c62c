/*
 * Shows one clipboard entry as a tip card that its container places, updates and removes through
 * ITipsBase. UpdateContext binds a ClipboardMessage and fills in its time; InsertIntoParent places
 * the card, optionally growing it from zero height to a height measured from its text, and
 * RemoveTips shrinks it out, with the storyboards' Completed handlers finishing each step. The
 * copy and close buttons report the entry's Date string to ClipboardVM, and hovering them opens a
 * shared tooltip popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Shapes;
using MessageCenterUI.Common;
using MessageCenterUI.ViewModel;
using System.Globalization;
using static MessageCenterUI.ConstDefine;
using MessageCenterUI.Model;

namespace MessageCenterUI.View.Controls
{
    /// <summary>
    /// TipsClipboard.xaml 的交互逻辑
    /// </summary>
    public partial class TipsClipboard : UserControl,ITipsBase
    {
        /// <summary>
        /// Set by UpdateContext and null when the context is not a ClipboardMessage; every getter
        /// and button handler then returns a default or does nothing.
        /// </summary>
        private ClipboardMessage data_context;
        /// <summary>
        /// The panel the card was inserted into, null until InsertIntoParent runs; both removal
        /// paths detach the card from it.
        /// </summary>
        private Panel parent_container;

        public TipsClipboard()
        {
            InitializeComponent();
            (this.Resources["OpenAction"] as Storyboard).Completed += new EventHandler(OpenAction_Completed);
            (this.Resources["CloseAction"] as Storyboard).Completed += new EventHandler(CloseAction_Completed);
        }

        //子控件属性 初次动画后开关 用于挂载到父组件后产生动画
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
            }
        }
        //文本框所占宽度
        private const int TEXT_CONTENT_WIDTH = 300;
        //标题行高度
        private const int TITLE_HEIGHT = 38;
        //最底部行高度
        private const int BOTTOM_HEIGHT = 14;
        //按钮提示框纵向偏移
        private const int TIPS_CLIPBOARD_POPUP_BTN_DESCRIPTION = 30;

        #region Itips 接口成员
        public void UpdateContext(object context)
        {
            this.DataContext = context;
            data_context = context as ClipboardMessage;
            if (data_context != null)
            {
                // The Date string is parsed to milliseconds and back to a DateTime, then shown as
                // year/month/day hour:minute.
                txtTime.Text = DateTimeTools.GetDateTimeFromMil(GetClipboardTimestamp()).ToString("yyyy/MM/dd HH:mm");
            }
        }

        /// <summary>
        /// index is clamped into 0..Children.Count, so -3 inserts at the front and any value past
        /// the end appends.
        /// </summary>
        public void InsertIntoParent(Panel parent_container, object data_context, bool animation, int index = 0)
        {
            if (index < 0) index = 0;
            if (index > parent_container.Children.Count) index = parent_container.Children.Count;

            this.parent_container = parent_container;
            if (animation)
            {
                // Starting at height 0, the card grows to TITLE_HEIGHT + text height +
                // BOTTOM_HEIGHT, written into OpenAction's first keyframe before it begins; text
                // measuring 40 at the 300-pixel width gives 38 + 40 + 14 = 92.
                this.Height = 0;
                UpdateContext(data_context);
                parent_container.Children.Insert(index, this);

                //通过文本框内容产生展开动画
                FormattedText textSize = UICommonTools.GetNormalStringSize((data_context as ClipboardMessage).Body, this.txtContent, TEXT_CONTENT_WIDTH);
                ((this.Resources["OpenAction"] as Storyboard).Children[0] as DoubleAnimationUsingKeyFrames).KeyFrames[0].Value = TITLE_HEIGHT + textSize.Height + BOTTOM_HEIGHT;

                (this.Resources["OpenAction"] as Storyboard).Begin();
            }
            else
            {
                this.Height = double.NaN;
                UpdateContext(data_context);
                parent_container.Children.Insert(index, this);
            }
        }

        public void RemoveTips(bool animation=true)
        {
            // Hit testing is turned off first, so the card takes no clicks while it closes.
            this.IsHitTestVisible = false;
            if (animation)
            {
                (this.Resources["CloseAction"] as Storyboard).Begin();
            }
            else
            {
                // Without animation the card leaves its panel at once; if it was never inserted
                // there is nothing to remove.
                if (parent_container != null)
                {
                    parent_container.Children.Remove(this);
                }
            }
        }

        public TIPS_LEVEL GetTipsLevel()
        {
            if (data_context == null)
            {
                return TIPS_LEVEL.TIPS_LEVEL_NONE;
            }

            return data_context.Level;
        }

        public long GetTipsTimestamp()
        {
            if (data_context == null)
            {
                return -1;
            }

            return data_context.Timestamp;
        }

        /// <summary>
        /// Parses Date with the exact pattern yyyyMMddHHmmssfff under en-US culture and converts it
        /// to milliseconds, or returns -1 with no context; a Date that does not match makes
        /// ParseExact throw a FormatException.
        /// </summary>
        public long GetClipboardTimestamp()
        {
            if (data_context == null)
            {
                return -1;
            }
            else
            {
                CultureInfo culture = new CultureInfo("en-US");
                return (DateTimeTools.GetTimestampWithMil(DateTime.ParseExact(data_context.Date, "yyyyMMddHHmmssfff", culture)));
            }

        }
        #endregion

        #region Animation
        /// <summary>
        /// Stopping the storyboard releases its hold on Height, and NaN then lets the card size to
        /// its content instead of keeping the measured value.
        /// </summary>
        private void OpenAction_Completed(object sender, EventArgs e)
        {
            (this.Resources["OpenAction"] as Storyboard).Stop();
            this.Height = double.NaN;
        }

        /// <summary>
        /// The card leaves its panel only after the close animation ends.
        /// </summary>
        private void CloseAction_Completed(object sender, EventArgs e)
        {
            if (parent_container != null)
            {
                parent_container.Children.Remove(this);
            }
        }
        #endregion

        #region System

        /// <summary>
        /// Layout is updated after the text changes, before the popup is placed centred on the
        /// hovered button and shifted 30 pixels down.
        /// </summary>
        private void ShowTooltips(UIElement element, string tooltips)
        {
            txtBtnDes.Text = tooltips;
            this.UpdateLayout();
            popupBtnDes.PlacementTarget = element;
            popupBtnDes.Placement = PlacementMode.Center;
            popupBtnDes.VerticalOffset = TIPS_CLIPBOARD_POPUP_BTN_DESCRIPTION;
            popupBtnDes.IsOpen = true;
        }

        #endregion

        #region 按钮响应
        /// <summary>
        /// Only reports the removal to ClipboardVM, keyed by Date; the card itself is not changed
        /// here.
        /// </summary>
        private void btnClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (data_context == null)
                return;
            ClipboardVM.GetInstance().SetUIReply(CLIPBOARD_REPLY_EVENT.CLIPBOARD_REPLY_EVENT_REMOVE, data_context.Date);
        }

        private void btnCopy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (data_context == null)
                return;
            ClipboardVM.GetInstance().SetUIReply(CLIPBOARD_REPLY_EVENT.CLIPBOARD_REPLY_EVENT_CHOOSE, data_context.Date);

            (this.Resources["CopyInfoShow"] as Storyboard).Begin();
            
            
        }

        private void btnOperation_MouseEnter(object sender, MouseEventArgs e)
        {
            // The hovered Rectangle's Name picks the tooltip text resource, and other names show
            // nothing; FindResource throws if the key is missing.
            switch ((sender as Rectangle).Name)
            {
                case "btnCopy":
                    ShowTooltips(sender as Rectangle, (System.Windows.Application.Current.FindResource("IDS_MESSAGE_TIPS_CLIPBOARD_COPY")).ToString());
                    break;
                case "btnClose":
                    ShowTooltips(sender as Rectangle, (System.Windows.Application.Current.FindResource("IDS_MESSAGE_TIPS_CLIPBOARD_CLOSE")).ToString());
                    break;
                default:
                    break;
            }
        }
        private void btnOperation_MouseLeave(object sender, MouseEventArgs e)
        {
            popupBtnDes.IsOpen = false;
        }

        #endregion
    }
}

/*
 * Keeps the clipboard history list: each ClipboardMessage becomes a TipsClipboard card in
 * stackpanelContent, ordered newest first and tracked in ui_items by its Date string. Adds and
 * removes go through the dictionary, so duplicates are refused, and each change sets the clear
 * button's visibility again. The clear button and the authorization events do not change the list
 * themselves; they send replies to the view models. Scrolling fades a top gradient in and out, and
 * hovering the clear button swaps its icon and opens a description popup.
 */
using MessageCenterUI.Common;
using MessageCenterUI.Model;
using MessageCenterUI.ViewModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MessageCenterUI.View.Controls
{
    public partial class GroupTipsClipboard : UserControl
    {
        /// <summary>
        /// Keyed by ClipboardMessage.Date, which is also parsed to give the card's sort time.
        /// </summary>
        private Dictionary<string, TipsClipboard> ui_items = new Dictionary<string, TipsClipboard>();

        private const int BTN_CLEAR_BK_LIMIT_HEIGHT = 16;
        private const int POPUP_BTN_DESCRIPTION = 32;

        public GroupTipsClipboard()
        {
            InitializeComponent();
        }
        public void SetEffectAnimationTag(bool status)
        {
            foreach (TipsClipboard item in ui_items.Values)
            {
                item.EffectAnimationTag = status;
            }
        }

        public void ClearClipboardItems()
        {
            stackpanelContent.Children.Clear();
            ui_items.Clear();
            SetClearBtnStatus();
        }

        public bool AddClipboardItem(ClipboardMessage item)
        {
            // Date serves as the identity, so a second message with the same Date is refused and
            // returns false.
            if (ui_items.ContainsKey(item.Date))
            {
                return false;
            }
            CultureInfo provider = new System.Globalization.CultureInfo("en-US");
            TipsClipboard tips_item = new TipsClipboard();
            // ParseExact throws FormatException if Date does not match the pattern, and this
            // happens before anything is inserted.
            DateTime dt = DateTime.ParseExact(item.Date, "yyyyMMddHHmmssfff", provider);
            // Turned into a millisecond timestamp so it can be compared with the values the
            // existing cards report.
            int pos_new = SortItemByTime(stackpanelContent, DateTimeTools.GetTimestampWithMil(dt));
            tips_item.InsertIntoParent(stackpanelContent, item, false, pos_new);
            ui_items.Add(item.Date, tips_item);
            SetClearBtnStatus();
            return true;
        }

        public bool RemoveClipboardItem(string key, bool animation = true)
        {
            if (!ui_items.ContainsKey(key))
            {
                return false;
            }
            ui_items[key].RemoveTips(animation);
            ui_items.Remove(key);
            SetClearBtnStatus();
            return true;
        }

        public void SetAuthorizeStatus(ConstDefine.PHONE_AUTHORIZE_STATUS status)
        {
            // On devices that pass this version check, the sync notice's status is left unchanged.
            if (UICommonTools.IsDeviceVersionMoreThanEMUI10())
            {
                return;
            }

            syncNotify.AuthorizeStatus = status;
        }

        /// <summary>
        /// 清空按钮处理
        /// 记录数量为0时，隐藏清空按钮
        /// </summary>
        private void SetClearBtnStatus()
        {
            gridClear.Visibility = (ui_items.Count == 0) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// 按照新建时间,last in first out
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        private int SortItemByTime(Panel parent, long timestamp)
        {
            // Newest first: counts the cards newer than the new one. Example: cards at 300, 200
            // and 100 with a new timestamp of 250 give pos 1. An equal timestamp goes in front of
            // the existing card. Every child must be a TipsClipboard, or the cast throws.
            int pos = 0;
            for (int i = 0; i < parent.Children.Count; i++)
            {
                TipsClipboard item = (TipsClipboard)parent.Children[i];
                if (timestamp >= item.GetClipboardTimestamp())
                {
                    break;
                }
                else
                {
                    pos++;
                }
            }
            return pos;
        }

        private void btnClear_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This only sends a clear request to the view model; the handler itself removes no
            // cards.
            ClipboardVM.GetInstance().SetUIReply(ConstDefine.CLIPBOARD_REPLY_EVENT.CLIPBOARD_REPLY_EVENT_CLEAR, "");
        }

        private void ScrollViewer_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            //取消拖动引起的抖动
            e.Handled = true;
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Once the list is scrolled more than 1 pixel, both top gradient stops take alpha 204
            // of 255; at the top they are fully transparent.
            if (e.VerticalOffset > 1)
            {
                colorTop1.Color = Color.FromArgb(204, 255, 255, 255);
                colorTop2.Color = Color.FromArgb(204, 227, 236, 255);
            }
            else
            {
                colorTop1.Color = Color.FromArgb(0, 255, 255, 255);
                colorTop2.Color = Color.FromArgb(0, 227, 236, 255);
            }
        }

        private void syncNotify_AuthorizeRequireEvent(object sender)
        {
            CommonVM.GetInstance().SetUIReply(CommonVM.WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_CLIPBOARD_AUTHORIZE_REQUIRE, "");
        }

        private void syncNotify_AuthorizeStatusChangedEvent(object sender, ConstDefine.PHONE_AUTHORIZE_STATUS status)
        {
            //状态发生变化会，刷新剪切板状态
            if (status == ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_FAIL_COMPLETE && CommonVM.GetInstance().PhoneStatus == ConstDefine.PHONE_STATUS.Connected)
            {
                SetAuthorizeStatus(ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_START);
            }
        }

        private void btnClear_MouseEnter(object sender, MouseEventArgs e)
        {
            imageClear.Source = new BitmapImage(new Uri("pack://application:,,,/MessageCenterUI;component/Resource/Image/ic_msg_empty_hover.png"));
            // The popup is centred on the button and moved down by POPUP_BTN_DESCRIPTION pixels.
            popupClearDes.PlacementTarget = btnClear;
            popupClearDes.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
            popupClearDes.VerticalOffset = POPUP_BTN_DESCRIPTION;
            popupClearDes.IsOpen = true;
        }

        private void btnClear_MouseLeave(object sender, MouseEventArgs e)
        {
            imageClear.Source = new BitmapImage(new Uri("pack://application:,,,/MessageCenterUI;component/Resource/Image/ic_msg_empty_normal.png"));
            popupClearDes.IsOpen = false;
        }
    }
}

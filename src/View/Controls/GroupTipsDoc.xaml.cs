/*
 * Shows document tips in three time sections (today, yesterday and older), each a content panel
 * whose header panel is collapsed while it holds no rows. AddDocItems, MoveDocItem and
 * RemoveDocItem keep ui_items and the panels in step, with one TipsDoc per DocMessage.Index. Each
 * change ends by recomputing section visibility through SetContentStatus, either directly or from
 * a row's RemoveComleteEvent. AddTipsDocUI picks the section and SortItemByTime keeps each section
 * newest first. The remaining handlers relay authorization and document sync state between the
 * syncNotify and docSyncRetry controls and the view models.
 */
using MessageCenterUI.Common;
using MessageCenterUI.Model;
using MessageCenterUI.View.SimpleControls;
using MessageCenterUI.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MessageCenterUI.View.Controls
{
    public partial class GroupTipsDoc : UserControl
    {
        private const int BTN_REFRESH_BK_LIMIT_HEIGHT = 16;

        /// <summary>
        /// Maps DocMessage.Index to its row; a key here means the row sits in one of the three
        /// content panels, so every path updates both together.
        /// </summary>
        private Dictionary<int, TipsDoc> ui_items = new Dictionary<int, TipsDoc>();

        public GroupTipsDoc()
        {
            InitializeComponent();
        }

        public void SetEffectAnimationTag(bool status)
        {
            foreach (TipsDoc current in ui_items.Values)
            {
                current.EffectAnimationTag = status;
            }
        }

        public void ClearDocItems()
        {
            stackpanelTodayContent.Children.Clear();
            stackpanelYestodayContent.Children.Clear();
            stackpanelWeekContent.Children.Clear();
            ui_items.Clear();
            SetContentStatus();
        }

        public void AddDocItems(DocMessage doc)
        {
            // A doc whose Index is already shown is ignored, not refreshed; MoveDocItem is the
            // path that rebuilds an existing row.
            if (ui_items.ContainsKey(doc.Index))
            {
                return;
            }
            TipsDoc tipsDoc = new TipsDoc();
            tipsDoc.RemoveComleteEvent += new TipsDoc.RemoveComleteEventHandler(TipsDoc_RemoveComleteEvent);
            AddTipsDocUI(tipsDoc, doc, doc.DocTimestamp);
            ui_items.Add(doc.Index, tipsDoc);
            SetContentStatus();
        }

        private void TipsDoc_RemoveComleteEvent(object sender)
        {
            SetContentStatus();
        }

        private void AddTipsDocUI(TipsDoc tips, object context, long time)
        {
            // Buckets by distance from the DateTimeTools boundary B: time >= B goes to today,
            // times below B by at most TOTAL_SECOND_PER_DAY go to yesterday, and anything older
            // goes to the week panel. Example with B = 1000 and day length D: time 1000 gives
            // difference 0, so today; time 1000 - D gives D, so yesterday; time 999 - D gives D +
            // 1, so week.
            long nowZeroTimestampWithSec = DateTimeTools.GetNowZeroTimestampWithSec();
            if (nowZeroTimestampWithSec - time <= 0L)
            {
                int today_index = SortItemByTime(stackpanelTodayContent, time);
                tips.InsertIntoParent(stackpanelTodayContent, context, false, today_index);
                return;
            }
            if (nowZeroTimestampWithSec - time > 0L && nowZeroTimestampWithSec - time <= DateTimeTools.TOTAL_SECOND_PER_DAY)
            {
                int yesterday_index = SortItemByTime(stackpanelYestodayContent, time);
                tips.InsertIntoParent(stackpanelYestodayContent, context, false, yesterday_index);
                return;
            }
            int week_index = SortItemByTime(stackpanelWeekContent, time);
            tips.InsertIntoParent(stackpanelWeekContent, context, false, week_index);
        }

        public bool RemoveDocItem(int index, bool animation = true)
        {
            if (!ui_items.ContainsKey(index))
            {
                return false;
            }
            ui_items[index].RemoveTips(animation);
            ui_items.Remove(index);
            // When animated, visibility is not recomputed here and is left to
            // TipsDoc_RemoveComleteEvent; the map entry is dropped at once either way.
            if (!animation)
            {
                SetContentStatus();
            }
            return true;
        }

        public bool MoveDocItem(DocMessage doc)
        {
            if (!ui_items.ContainsKey(doc.Index))
            {
                return false;
            }
            // The old row goes without animation, and a fresh row is re-bucketed from the doc's
            // current DocTimestamp, so a doc whose time changed can move between sections; the map
            // entry is overwritten in place.
            ui_items[doc.Index].RemoveTips(false);
            TipsDoc tipsDoc = new TipsDoc();
            tipsDoc.RemoveComleteEvent += new TipsDoc.RemoveComleteEventHandler(TipsDoc_RemoveComleteEvent);
            AddTipsDocUI(tipsDoc, doc, doc.DocTimestamp);
            ui_items[doc.Index] = tipsDoc;
            SetContentStatus();
            return true;
        }

        public void SetAuthorizeStatus(ConstDefine.PHONE_AUTHORIZE_STATUS status)
        {
            if (!UICommonTools.IsDeviceVersionMoreThanEMUI10())
            {
                syncNotify.AuthorizeStatus = status;
            }
            // Any status other than the two success values resets the document sync indicator to
            // NONE.
            if (status != ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS && status != ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS_COMPLETE)
            {
                SetDocSyncResult(ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_NONE);
            }
        }

        public void SetDocSyncResult(ConstDefine.DOC_SYNC_STATUS status)
        {
            // FAIL_CANCEL maps to NONE, so dismissing a failure clears the indicator; an unlisted
            // value leaves the current status untouched.
            switch (status)
            {
                case ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_NONE:
                    docSyncRetry.Status = DocSync.DOC_SYNC_STATUS.DOC_SYNC_STATUS_NONE;
                    return;

                case ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_SUCCESS:
                    docSyncRetry.Status = DocSync.DOC_SYNC_STATUS.DOC_SYNC_STATUS_SUCCESS;
                    return;

                case ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_FAIL:
                    docSyncRetry.Status = DocSync.DOC_SYNC_STATUS.DOC_SYNC_STATUS_FAIL;
                    return;

                case ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_FAIL_CANCEL:
                    docSyncRetry.Status = DocSync.DOC_SYNC_STATUS.DOC_SYNC_STATUS_NONE;
                    return;

                case ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_UNSUPPORT:
                    docSyncRetry.Status = DocSync.DOC_SYNC_STATUS.DOC_SYNC_STATUS_UNSUPPORT;
                    return;

                default:
                    return;
            }
        }

        public void SetDocSyncLoading()
        {
            docSyncRetry.Status = DocSync.DOC_SYNC_STATUS.DOC_SYNC_STATUS_LOADING;
        }

        private void SetContentStatus()
        {
            stackpanelToday.Visibility = ((stackpanelTodayContent.Children.Count == 0) ? Visibility.Collapsed : Visibility.Visible);
            stackpanelYestoday.Visibility = ((stackpanelYestodayContent.Children.Count == 0) ? Visibility.Collapsed : Visibility.Visible);
            stackpanelWeek.Visibility = ((stackpanelWeekContent.Children.Count == 0) ? Visibility.Collapsed : Visibility.Visible);
        }

        private int SortItemByTime(Panel parent, long timestamp)
        {
            // Returns the index of the first row whose timestamp is not newer, so the new row goes
            // before it. Example: timestamps 300, 200, 100 and a new 200 give 1, ahead of the
            // existing 200; a new 50 gives 3; an empty panel gives 0. Every child must be a
            // TipsDoc or the cast throws.
            int num = 0;
            for (int i = 0; i < parent.Children.Count; i++)
            {
                TipsDoc tipsDoc = (TipsDoc)parent.Children[i];
                if (timestamp >= tipsDoc.GetDocTimestamp())
                {
                    break;
                }
                num++;
            }
            return num;
        }

        private void ScrollViewer_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking the event handled stops WPF from passing boundary feedback to the window, so
            // panning past the list's end does not shift the window.
            e.Handled = true;
        }

        private void syncNotify_AuthorizeRequireEvent(object sender)
        {
            CommonVM.GetInstance().SetUIReply(CommonVM.WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_DOC_AUTHORZIE_REQUIRE, "");
        }

        private void syncNotify_AuthorizeStatusChangedEvent(object sender, ConstDefine.PHONE_AUTHORIZE_STATUS status)
        {
            // After a final failure while the phone is still connected, authorization restarts at
            // START; SetAuthorizeStatus then also resets the sync indicator, since START is not a
            // success value.
            if (status == ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_FAIL_COMPLETE && CommonVM.GetInstance().PhoneStatus == ConstDefine.PHONE_STATUS.Connected)
            {
                SetAuthorizeStatus(ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_START);
            }
        }

        private void docSyncRetry_DocSyncRetryEvent(object sender)
        {
            DocVM.GetInstance().SetUIReply(ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_DOC_SYNC, "");
        }

        private void docSyncRetry_DocSyncCancelEvent(object sender)
        {
            SetDocSyncResult(ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_FAIL_CANCEL);
        }

        private void docSyncRetry_DocSyncRefreshEvent(object sender)
        {
            DocVM.GetInstance().SetUIReply(ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_DOC_SYNC, "");
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Once scrolled past one unit, the two top colours get alpha 204 of 255; near the top
            // they turn fully transparent and keep the same RGB values.
            if (e.VerticalOffset > 1.0)
            {
                colorTop1.Color = System.Windows.Media.Color.FromArgb(204, 255, 255, 255);
                colorTop2.Color = System.Windows.Media.Color.FromArgb(204, 227, 236, 255);
                return;
            }
            colorTop1.Color = System.Windows.Media.Color.FromArgb(0, 255, 255, 255);
            colorTop2.Color = System.Windows.Media.Color.FromArgb(0, 227, 236, 255);
        }
    }
}

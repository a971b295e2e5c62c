/*
 * Checks both directions of the window channel. Service callbacks for show, close and a full
 * status record must raise view-model events in a fixed order. UI replies for hide, status change
 * and layout must reach the helper's journal as named calls with their arguments as text. Test
 * parallelization is disabled for the assembly because the tests share the view-model singletons
 * and one native journal.
 */
using MessageCenterUI.Model;
using MessageCenterUI.ViewModel;
using Xunit;

namespace MessageCenterUI.Tests
{
    public class WindowTests
    {
        [Fact]
        public void ServiceShowsAndClosesAndThePanelReportsItsState()
        {
            var show = Service.Callback<IPCHelper.WndShowCallback>("RegisterWndShowCallback");
            var close = Service.Callback<IPCHelper.WndCloseCallback>("RegisterWndCloseCallback");
            using (Recorder events = new Recorder(CommonVM.GetInstance()))
            {
                // The service's show and close come first, then the UI's own hide. All three come
                // out as WndStatusChangeEvent, in that order.
                show();
                close();
                CommonVM.GetInstance().SetUIReply(CommonVM.WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_WND_HIDE);

                Assert.Equal(new[] { CommonVM.WND_STATUS.WND_STATUS_SHOW, CommonVM.WND_STATUS.WND_STATUS_CLOSE, CommonVM.WND_STATUS.WND_STATUS_HIDE },
                    events.Of<CommonVM.WND_STATUS>("WndStatusChangeEvent"));
            }

            // These run after the Recorder is disposed, so they are checked only through the
            // journal.
            CommonVM.GetInstance().SetUIReply(CommonVM.WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_STATUS_CHANGE, "1");
            // An empty argument is sent as "0", as the expected journal on the next line shows,
            // while "1" is sent unchanged.
            CommonVM.GetInstance().SetUIReply(CommonVM.WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_STATUS_CHANGE, "");
            Assert.Equal(new[] { new[] { "SendUIStatusChange", "1" }, new[] { "SendUIStatusChange", "0" } }, Service.Journal());
        }

        [Fact]
        public void LayoutIsSavedWithItsTenFlagsInOrder()
        {
            Service.Start();
            // Clears leftovers so the single journaled call below is this test's own.
            Service.Journal();
            UILayoutStatus status = new UILayoutStatus();
            status.MenuMessage.IsNew = true;
            status.MenuDoc.IsChoose = true;
            status.MenuComputerMessage.IsChoose = true;
            // Four of the ten flags are set; all the others stay false.
            status.MenuPhoneMessage.IsNew = true;

            CommonVM.GetInstance().SendUILayoutSync(status);

            // The flags go as "1"/"0" pairs of IsChoose then IsNew for message, doc, clipboard,
            // computer message and phone message. For example, MenuMessage.IsNew is the second
            // flag, so it is "1", and MenuPhoneMessage.IsNew is the tenth.
            Assert.Equal(new[] { "SendUILayoutSync", "0", "1", "1", "0", "0", "0", "1", "0", "0", "1" }, Assert.Single(Service.Journal()));
        }

        [Fact]
        public void StatusRecordIsSplitIntoItsEventsInOrder()
        {
            var sync = Service.Callback<IPCHelper.UISyncStatusCallback>("RegisterUISyncStatusCallback");
            using (Recorder events = new Recorder(CommonVM.GetInstance()))
            {
                // The record is built with a successful authorization status and a successful doc
                // sync status.
                sync(DocTests.SyncStatus(ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS, ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_SUCCESS));

                // One record fans out into ten raises in this order. The authorize-result event
                // appears twice, once for doc and once for clipboard.
                Assert.Equal(new[]
                {
                    "OnRecvNotifyAbilityEvent", "OnRecvPhoneStatusEvent", "OnRecvMultiDeviceSyncEvent", "OnRecvPhoneClickEnableEvent",
                    "OnRecvPhoneLockedEvent", "OnRecvRecordStatusEvent", "OnRecvPhoneAuthorizeResultEvent", "OnRecvPhoneAuthorizeResultEvent",
                    "OnRecvDocSyncResultEvent", "OnRecvUILayoutStatusEvent",
                }, events.Names);
                Assert.Equal(ConstDefine.NOTIFY_ABILITY.Support, events.Of<NotifyAbilityMessage>("OnRecvNotifyAbilityEvent")[0].NotifyAbility);
                Assert.Equal(ConstDefine.PHONE_STATUS.Connected, events.Of<PhoneStatusMessage>("OnRecvPhoneStatusEvent")[0].Status);
                Assert.True(events.Of<MultiDeviceSyncMessage>("OnRecvMultiDeviceSyncEvent")[0].MultiDeviceSync);
                Assert.True(events.Of<PhoneClickEnableMessage>("OnRecvPhoneClickEnableEvent")[0].PhoneClickEnable);
                Assert.Equal(ConstDefine.PHONE_LOCKED_STATUS.Locked, events.Of<PhoneLockedMessage>("OnRecvPhoneLockedEvent")[0].PhoneLocked);
                Assert.True(events.Of<RecordStatusMessage>("OnRecvRecordStatusEvent")[0].IsRecording);
                var authorize = events.All("OnRecvPhoneAuthorizeResultEvent");
                // The first authorize raise is the doc one and carries the status passed in.
                Assert.Equal(ConstDefine.PHONE_AUTHORIZE_TYPE.PHONE_AUTHORIZE_TYPE_DOC, ((PhoneAuthorizeResult)authorize[0][0]).SyncType);
                Assert.Equal(ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS, ((PhoneAuthorizeResult)authorize[0][0]).SyncStatus);
                // The second raise is the clipboard one. It reports failure and has a second
                // argument that is true.
                Assert.Equal(ConstDefine.PHONE_AUTHORIZE_TYPE.PHONE_AUTHORIZE_TYPE_CLIPBOARD, ((PhoneAuthorizeResult)authorize[1][0]).SyncType);
                Assert.Equal(ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_FAIL, ((PhoneAuthorizeResult)authorize[1][0]).SyncStatus);
                Assert.True((bool)authorize[1][1]);
                Assert.Equal(ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_SUCCESS, events.Of<DocSyncResult>("OnRecvDocSyncResultEvent")[0].Status);
                UILayoutStatus layout = events.Of<UILayoutStatus>("OnRecvUILayoutStatusEvent")[0];
                // The layout flags are read back in the same ten-flag order the layout sync call
                // uses above.
                Assert.Equal(new[] { true, false, false, true, false, false, false, false, false, true },
                    new[]
                    {
                        layout.MenuMessage.IsChoose, layout.MenuMessage.IsNew, layout.MenuDoc.IsChoose, layout.MenuDoc.IsNew,
                        layout.MenuClipboard.IsChoose, layout.MenuClipboard.IsNew, layout.MenuComputerMessage.IsChoose,
                        layout.MenuComputerMessage.IsNew, layout.MenuPhoneMessage.IsChoose, layout.MenuPhoneMessage.IsNew,
                    });
            }
        }
    }
}

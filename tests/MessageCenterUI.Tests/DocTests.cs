/*
 * Drives the document and common view models through service callbacks. SyncStatus builds the
 * start-up status record, and Authorize sends a document authorization result. The tests show
 * three things. A status sync starts document sync only when documents are authorized. Sync
 * results are reported as none until authorization succeeds. A user remove is sent to the service
 * even for an unknown document.
 */
using MessageCenterUI.Model;
using MessageCenterUI.ViewModel;
using Xunit;

namespace MessageCenterUI.Tests
{
    public class DocTests
    {
        /// <summary>
        /// A status record as the service sends it at start; the layout chooses the messages tab.
        /// </summary>
        public static ConstDefine.UISyncStatus_IPC SyncStatus(ConstDefine.PHONE_AUTHORIZE_STATUS doc_authorize, ConstDefine.DOC_SYNC_STATUS doc_sync)
        {
            // The sync result is embedded in the status record as a marshalled struct. Its status
            // is what CommonVM reports when documents are authorized.
            ConstDefine.DocSyncResult_IPC result = new ConstDefine.DocSyncResult_IPC();
            result.Guid = "doc-sync";
            result.Status = doc_sync;
            result.Para = "";
            ConstDefine.UILayoutStatus_IPC layout = new ConstDefine.UILayoutStatus_IPC();
            layout.MenuMessage.IsChoose = true;
            layout.MenuDoc.IsNew = true;
            layout.MenuPhoneMessage.IsNew = true;
            ConstDefine.UISyncStatus_IPC status = new ConstDefine.UISyncStatus_IPC();
            status.PhoneStatus = (int)ConstDefine.PHONE_STATUS.Connected;
            status.RecordStatus = true;
            status.DocAuthorize = doc_authorize;
            status.ClipboardAuthorize = ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_FAIL;
            status.DocSync = Service.Struct(result);
            status.LayoutStatus = Service.Struct(layout);
            status.NotifyAbility = (int)ConstDefine.NOTIFY_ABILITY.Support;
            status.MultiDeviceSync = true;
            status.PhoneLocked = (int)ConstDefine.PHONE_LOCKED_STATUS.Locked;
            status.PhoneClickEnable = true;
            return status;
        }

        /// <summary>
        /// Sends a document-type authorization result through its registered callback, which
        /// decides whether later sync results count.
        /// </summary>
        private static void Authorize(ConstDefine.PHONE_AUTHORIZE_STATUS status)
        {
            ConstDefine.PhoneAuthorizeResult_IPC result = new ConstDefine.PhoneAuthorizeResult_IPC();
            result.SyncType = ConstDefine.PHONE_AUTHORIZE_TYPE.PHONE_AUTHORIZE_TYPE_DOC;
            result.SyncStatus = status;
            Service.Callback<IPCHelper.PhoneAuthorizeResultCallback>("RegisterPhoneAuthorizeResultCallback")(result);
        }

        [Fact]
        public void StatusSyncStartsDocumentSyncOnlyWhenAuthorized()
        {
            var sync = Service.Callback<IPCHelper.UISyncStatusCallback>("RegisterUISyncStatusCallback");
            using (Recorder doc_events = new Recorder(DocVM.GetInstance()))
            using (Recorder events = new Recorder(CommonVM.GetInstance()))
            {
                // Authorized: this raises one loading event and sends a sync request with an empty
                // parameter. The record's FAIL status is passed through.
                sync(SyncStatus(ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS, ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_FAIL));

                Assert.Equal(new[] { "SyncLoadingEvent" }, doc_events.Names);
                Assert.Contains(new[] { "SendDocReply", ((int)ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_DOC_SYNC).ToString(), "" }, Service.Journal());
                Assert.Equal(ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_FAIL, Assert.Single(events.Of<DocSyncResult>("OnRecvDocSyncResultEvent")).Status);

                // Unauthorized: no second loading event is raised, and the reported status is NONE
                // although the record says FAIL.
                sync(SyncStatus(ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_NONE, ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_FAIL));

                Assert.Single(doc_events.Names);
                Assert.Equal(ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_NONE, events.Of<DocSyncResult>("OnRecvDocSyncResultEvent")[1].Status);
            }
        }

        [Fact]
        public void DocumentSyncResultCountsOnlyAfterAuthorization()
        {
            var send = Service.Callback<IPCHelper.DocSyncResultCallback>("RegisterDocSyncResultCallback");
            ConstDefine.DocSyncResult_IPC result = new ConstDefine.DocSyncResult_IPC();
            result.Status = ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_SUCCESS;
            using (Recorder events = new Recorder(CommonVM.GetInstance()))
            {
                // The first result arrives before authorization and is reported as NONE. The same
                // result after success is reported as SUCCESS and kept in DocSyncStatus.
                Authorize(ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_NONE);
                send(result);
                Authorize(ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS);
                send(result);

                Assert.Equal(new[] { ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_NONE, ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_SUCCESS },
                    events.Of<DocSyncResult>("OnRecvDocSyncResultEvent").ConvertAll(shown => shown.Status));
                Assert.Equal(ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_SUCCESS, CommonVM.GetInstance().DocSyncStatus);
            }
        }

        [Fact]
        public void RemovingAnUnknownDocumentStillTellsTheService()
        {
            Service.Start();
            // Drains earlier calls so the single-call assert below sees only the reply.
            Service.Journal();
            using (Recorder events = new Recorder(DocVM.GetInstance()))
            {
                // No document has the id x, so no event is raised, yet the reply with the event
                // number and the id still goes out.
                DocVM.GetInstance().SetUIReply(ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_REMOVE, "x");

                Assert.Empty(events.Names);
                Assert.Equal(new[] { "SendDocReply", ((int)ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_REMOVE).ToString(), "x" }, Assert.Single(Service.Journal()));
            }
        }
    }
}

/*
 * Singleton view-model that sits between the IPC layer and the windows. Its private constructor
 * subscribes to IPCHelper's receive events. Each private handler either passes its payload on
 * through a matching public event or first updates cached phone, authorization and document-sync
 * state. Authorization results drive document sync: a successful document authorization calls
 * DocVM.SetUIReply with the document-sync reply, and sync results are reset to NONE while document
 * authorization has not succeeded. In the other direction, SetUIReply and SendUILayoutSync turn UI
 * actions into outbound messages through CommonTools, and StartIPCMonitor begins receiving once
 * GetInstance has attached the handlers.
 */
using MessageCenterUI.Common;
using MessageCenterUI.Model;

namespace MessageCenterUI.ViewModel
{
    class CommonVM
    {
        /// <summary>
        /// Window states passed to WndStatusChangeEvent: SHOW and CLOSE come from the IPC handlers
        /// at the end of this class, HIDE from a UI reply in SetUIReply.
        /// </summary>
        public enum WND_STATUS
        {
            WND_STATUS_SHOW = 0,
            WND_STATUS_HIDE,
            WND_STATUS_CLOSE,
        };

        /// <summary>
        /// UI actions accepted by SetUIReply; each maps to one outbound call or local event, and
        /// para is used only by STATUS_CHANGE and PERFORMANCE_SET.
        /// </summary>
        public enum WND_UI_REPLY_EVENT
        {
            WND_UI_REPLY_EVENT_STATUS_CHANGE = 0,
            WND_UI_REPLY_EVENT_WND_HIDE,
            WND_UI_REPLY_EVENT_DOC_AUTHORZIE_REQUIRE,
            WND_UI_REPLY_EVENT_CLIPBOARD_AUTHORIZE_REQUIRE,
            WND_UI_REPLY_EVENT_PERFORMANCE_SET
        }

        /// <summary>
        /// Last document-sync status, written by both document-sync handlers after their
        /// authorization check; starts at NONE.
        /// </summary>
        private ConstDefine.DOC_SYNC_STATUS docSyncStatus = ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_NONE;
        public ConstDefine.DOC_SYNC_STATUS DocSyncStatus
        {
            get { return docSyncStatus; }
            set { docSyncStatus = value; }
        }

        /// <summary>
        /// Cached document authorization; CommonVM_OnRecvDocSyncResultEvent reads it to decide
        /// whether an incoming sync result is kept or reset to NONE.
        /// </summary>
        private ConstDefine.PHONE_AUTHORIZE_STATUS docAuthorize = ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_NONE;
        public ConstDefine.PHONE_AUTHORIZE_STATUS DocAuthorize
        {
            get { return docAuthorize; }
            set { docAuthorize = value; }
        }

        private ConstDefine.PHONE_AUTHORIZE_STATUS clipboardAuthorize = ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_NONE;
        public ConstDefine.PHONE_AUTHORIZE_STATUS ClipboardAuthorize
        {
            get { return clipboardAuthorize; }
            set { clipboardAuthorize = value; }
        }

        /// <summary>
        /// Starts as Disconnected, so the first incoming status can never raise
        /// OnRecvPhoneDisconnectedEvent; only a change away from Connected does.
        /// </summary>
        private  ConstDefine.PHONE_STATUS phoneStatus = ConstDefine.PHONE_STATUS.Disconnected;
        public ConstDefine.PHONE_STATUS PhoneStatus
        {
            get { return phoneStatus; }
            set { phoneStatus = value; }
        }

        /// <summary>
        /// The public events below are raised only when at least one subscriber is attached; each
        /// null check skips the call otherwise.
        /// </summary>
        public delegate void WndStatusChangeEventHandler(WND_STATUS wnd_status);
        public event WndStatusChangeEventHandler WndStatusChangeEvent;

        public delegate void OnRecvChartDataEventHandler(ChartMessage message_chart);
        public event OnRecvChartDataEventHandler OnRecvChartDataEvent;

        public delegate void OnRecvPhoneStatusEventHandler(PhoneStatusMessage phone_status);
        public event OnRecvPhoneStatusEventHandler OnRecvPhoneStatusEvent;

        public delegate void OnRecvRecordStatusEventHandler(RecordStatusMessage record_status);
        public event OnRecvRecordStatusEventHandler OnRecvRecordStatusEvent;

        public delegate void OnRecvPhoneAuthorizeResultEventHandler(PhoneAuthorizeResult result, bool ui_sync);
        public event OnRecvPhoneAuthorizeResultEventHandler OnRecvPhoneAuthorizeResultEvent;

        public delegate void OnRecvDocSyncResultEventHandler(DocSyncResult result);
        public event OnRecvDocSyncResultEventHandler OnRecvDocSyncResultEvent;

        public delegate void OnRecvUILayoutStatusEventHandler(UILayoutStatus ui_status);
        public event OnRecvUILayoutStatusEventHandler OnRecvUILayoutStatusEvent;

        public delegate void OnRecvPhoneDisconnectedEventHandler();
        public event OnRecvPhoneDisconnectedEventHandler OnRecvPhoneDisconnectedEvent;

        public delegate void OnRecvPerformanceStatusEventHandler(PerformanceStatusMessage performance_status);
        public event OnRecvPerformanceStatusEventHandler OnRecvPerformanceStatusEvent;

        public delegate void OnRecvNotifyAbilityEventHandler(NotifyAbilityMessage notify_ability);
        public event OnRecvNotifyAbilityEventHandler OnRecvNotifyAbilityEvent;

        public delegate void OnRecvMultiDeviceSyncEventHandler(MultiDeviceSyncMessage multi_device_sync);
        public event OnRecvMultiDeviceSyncEventHandler OnRecvMultiDeviceSyncEvent;

        public delegate void OnRecvPhoneClickEnableEventHandler(PhoneClickEnableMessage phone_click_enable_sync);
        public event OnRecvPhoneClickEnableEventHandler OnRecvPhoneClickEnableEvent;

        public delegate void OnRecvPhoneLockedEventHandler(PhoneLockedMessage phone_locked);
        public event OnRecvPhoneLockedEventHandler OnRecvPhoneLockedEvent;


        private static CommonVM instance = null;
        /// <summary>
        /// Creates the instance lazily on first call, so the constructor's IPC subscriptions are
        /// made at that moment; this class never clears instance afterwards.
        /// </summary>
        public static CommonVM GetInstance()
        {
            if (instance == null)
            {
                instance = new CommonVM();
            }
            return instance;
        }

        /// <summary>
        /// Each handler is attached once here; since the constructor runs only from GetInstance, no
        /// handler is subscribed twice.
        /// </summary>
        private CommonVM() 
        {
            IPCHelper.GetInstance().OnRecvWndShowEvent += CommonVM_OnRecvWndShowEvent;
            IPCHelper.GetInstance().OnRecvWndCloseEvent += CommonVM_OnRecvWndCloseEvent;
            IPCHelper.GetInstance().OnRecvChartMessageEvent += CommonVM_OnRecvChartMessageEvent;
            IPCHelper.GetInstance().OnRecvPhoneStatusEvent += CommonVM_OnRecvPhoneStatusEvent;
            IPCHelper.GetInstance().OnRecvRecordStatusEvent += CommonVM_OnRecvRecordStatusEvent;
            IPCHelper.GetInstance().OnRecvPhoneAuthorizeResultEvent += CommonVM_OnRecvPhoneAuthorizeResultEvent;
            IPCHelper.GetInstance().OnRecvDocSyncResultEvent += CommonVM_OnRecvDocSyncResultEvent;
            IPCHelper.GetInstance().OnRecvUIAuthorizeSyncEvent += CommonVM_OnRecvUIAuthorizeSyncEvent;
            IPCHelper.GetInstance().OnRecvUILayoutStatusEvent += CommonVM_OnRecvUILayoutStatusEvent;
            IPCHelper.GetInstance().OnRecvPerformanceStatusEvent += CommonVM_OnRecvPerformanceStatusEvent;
            IPCHelper.GetInstance().OnRecvNotifyAbilityEvent += CommonVM_OnRecvNotifyAbilityEvent;
            IPCHelper.GetInstance().OnRecvMultiDeviceSyncEvent += CommonVM_OnRecvMultiDeviceSyncEvent;
            IPCHelper.GetInstance().OnRecvPhoneClickEnableEvent += CommonVM_OnRecvPhoneClickEnableEvent;
            IPCHelper.GetInstance().OnRecvPhoneLockedEvent += CommonVM_OnRecvPhoneLockedEvent;
        }

        /// <summary>
        /// Turns a UI action into an IPC send or a local event, logging the event and para first.
        /// Example: (STATUS_CHANGE, "1") sends a status change of true; any other para, including
        /// the default empty string, sends false. WND_HIDE sends nothing and only raises
        /// WndStatusChangeEvent with HIDE. Both authorize requests ignore para and send an empty
        /// string, while PERFORMANCE_SET forwards para unchanged.
        /// </summary>
        public void SetUIReply(WND_UI_REPLY_EVENT reply_event, string para = "")
        {
            LogTools.LOGGER_DEBUG("SetUIReply reply_event:" + reply_event.ToString() + " para:" + para);
            switch (reply_event)
            {
                case WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_STATUS_CHANGE:
                    {
                        CommonTools.SendUIStatusChange(para == "1");
                    }
                    break;
                case WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_WND_HIDE:
                    {
                        if (WndStatusChangeEvent != null)
                        {
                            WndStatusChangeEvent(WND_STATUS.WND_STATUS_HIDE);
                        }
                    }
                    break;
                case WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_DOC_AUTHORZIE_REQUIRE:
                    {
                        CommonTools.SendSyncRequire(ConstDefine.PHONE_REPLY_EVENT.PHONE_REPLY_EVENT_DOC_AUTHORIZE, "");
                    }
                    break;
                case WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_CLIPBOARD_AUTHORIZE_REQUIRE:
                    {
                        CommonTools.SendSyncRequire(ConstDefine.PHONE_REPLY_EVENT.PHONE_REPLY_EVENT_CLIPBOARD_AUTHORIZE, "");
                    }
                    break;
                case WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_PERFORMANCE_SET:
                    {
                        CommonTools.SendToolsReply(ConstDefine.TOOLS_REPLY_EVENT.TOOLS_REPLY_EVENT_PERFORMANCE_SET, para);
                    }
                    break;
            }
        }

        /// <summary>
        /// Begins IPC receiving. Other view-models such as DocVM attach their handlers in their own
        /// constructors, so they only see messages that arrive after their GetInstance has run.
        /// </summary>
        public void StartIPCMonitor()
        {
            IPCHelper.GetInstance().StartMonitor();
        }

        /// <summary>
        /// Copies the choose and new flags of five menu entries field by field into the IPC
        /// structure, then sends that structure.
        /// </summary>
        public void SendUILayoutSync(UILayoutStatus status)
        {
            ConstDefine.UILayoutStatus_IPC status_ipc = new ConstDefine.UILayoutStatus_IPC();
            status_ipc.MenuMessage.IsChoose = status.MenuMessage.IsChoose;
            status_ipc.MenuMessage.IsNew = status.MenuMessage.IsNew;
            status_ipc.MenuDoc.IsChoose = status.MenuDoc.IsChoose;
            status_ipc.MenuDoc.IsNew = status.MenuDoc.IsNew;
            status_ipc.MenuClipboard.IsChoose = status.MenuClipboard.IsChoose;
            status_ipc.MenuClipboard.IsNew = status.MenuClipboard.IsNew;

            status_ipc.MenuComputerMessage.IsChoose = status.MenuComputerMessage.IsChoose;
            status_ipc.MenuComputerMessage.IsNew = status.MenuComputerMessage.IsNew;
            status_ipc.MenuPhoneMessage.IsChoose = status.MenuPhoneMessage.IsChoose;
            status_ipc.MenuPhoneMessage.IsNew = status.MenuPhoneMessage.IsNew;
            
            CommonTools.SendUILayoutSync(status_ipc);
        }

        #region recive ipc event
        /// <summary>
        /// Handlers in this region that touch no cached state pass their payload straight to the
        /// matching public event.
        /// </summary>
        private void CommonVM_OnRecvUILayoutStatusEvent(UILayoutStatus status)
        {
            if (OnRecvUILayoutStatusEvent != null)
            {
                OnRecvUILayoutStatusEvent(status);
            }
        }

        private void CommonVM_OnRecvPerformanceStatusEvent(PerformanceStatusMessage performance_status)
        {
            if (OnRecvPerformanceStatusEvent != null)
            {
                OnRecvPerformanceStatusEvent(performance_status);
            }
        }

        /// <summary>
        /// Handles a combined authorization snapshot. It caches both authorization statuses, then
        /// starts document sync if document authorization is SUCCESS or SUCCESS_COMPLETE, and
        /// otherwise sets the sync status to NONE. Next it raises OnRecvPhoneAuthorizeResultEvent
        /// twice with ui_sync true, document first and then clipboard. Finally it stores and
        /// forwards the sync result. Example: a document status of NONE with any incoming Status is
        /// stored and published as NONE.
        /// </summary>
        private void CommonVM_OnRecvUIAuthorizeSyncEvent(PhoneAuthorizeResult doc_authorize,
            PhoneAuthorizeResult clipboard_authorize, 
            DocSyncResult result)
        {
            DocAuthorize = doc_authorize.SyncStatus;
            ClipboardAuthorize = clipboard_authorize.SyncStatus;
            LogTools.LOGGER_DEBUG("DocAuthorize is:" 
                + DocAuthorize.ToString() 
                + ", ClipboardAuthorize is:" 
                + ClipboardAuthorize 
                + ", result.Status is:" 
                + result.Status.ToString());

            if (doc_authorize.SyncStatus == ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS || doc_authorize.SyncStatus == ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS_COMPLETE)
            {
                // DocVM.SetUIReply with DOC_SYNC raises DocVM's SyncLoadingEvent and sends the
                // document reply; this happens before any of the result events below are raised.
                DocVM.GetInstance().SetUIReply(ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_DOC_SYNC);
            }
            else
            {
                result.Status = ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_NONE;
            }
            if (OnRecvPhoneAuthorizeResultEvent != null)
            {
                OnRecvPhoneAuthorizeResultEvent(doc_authorize, true);
            }
            if (OnRecvPhoneAuthorizeResultEvent != null)
            {
                OnRecvPhoneAuthorizeResultEvent(clipboard_authorize, true);
            }
            // Stored after the authorization check, so DocSyncStatus holds the reset value when
            // document authorization did not succeed.
            DocSyncStatus = result.Status;
            if (OnRecvDocSyncResultEvent != null)
            {
                OnRecvDocSyncResultEvent(result);
            }
        }

        /// <summary>
        /// Handles a standalone sync update using the cached DocAuthorize rather than anything in
        /// the message, so it depends on an earlier authorization message. Until one arrives,
        /// DocAuthorize is NONE and every result is stored and forwarded as NONE.
        /// </summary>
        private void CommonVM_OnRecvDocSyncResultEvent(DocSyncResult result)
        {
            LogTools.LOGGER_DEBUG("result is:" + result.Status.ToString());
            if (DocAuthorize != ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS && DocAuthorize != ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS_COMPLETE)
            {
                result.Status = ConstDefine.DOC_SYNC_STATUS.DOC_SYNC_STATUS_NONE;
            }
            DocSyncStatus = result.Status;
            if (OnRecvDocSyncResultEvent != null)
            {
                OnRecvDocSyncResultEvent(result);
            }
        }

        /// <summary>
        /// Handles a single authorization result. It updates only the cache that matches SyncType;
        /// a type that is neither document nor clipboard changes no cache but is still forwarded. A
        /// document success starts document sync through DocVM, as the combined handler does.
        /// Subscribers receive ui_sync false here and true from the combined handler.
        /// </summary>
        private void CommonVM_OnRecvPhoneAuthorizeResultEvent(PhoneAuthorizeResult result)
        {
            LogTools.LOGGER_DEBUG("result.SyncType is:" + result.SyncType.ToString() + ", result.SyncStatus:" + result.SyncStatus.ToString());
            if (result.SyncType == ConstDefine.PHONE_AUTHORIZE_TYPE.PHONE_AUTHORIZE_TYPE_DOC)
            {
                DocAuthorize = result.SyncStatus;
            }

            if (result.SyncType == ConstDefine.PHONE_AUTHORIZE_TYPE.PHONE_AUTHORIZE_TYPE_CLIPBOARD)
            {
                ClipboardAuthorize = result.SyncStatus;
            }

            if (result.SyncType == ConstDefine.PHONE_AUTHORIZE_TYPE.PHONE_AUTHORIZE_TYPE_DOC)
            {
                if (result.SyncStatus == ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS || result.SyncStatus == ConstDefine.PHONE_AUTHORIZE_STATUS.AUTHORIZE_STATUS_SUCCESS_COMPLETE)
                {
                    DocVM.GetInstance().SetUIReply(ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_DOC_SYNC);
                }
            }

            if (OnRecvPhoneAuthorizeResultEvent != null)
            {
                OnRecvPhoneAuthorizeResultEvent(result, false);
            }
        }



        private void CommonVM_OnRecvRecordStatusEvent(RecordStatusMessage record_status)
        {
            if (OnRecvRecordStatusEvent != null)
            {
                OnRecvRecordStatusEvent(record_status);
            }
        }

        /// <summary>
        /// Raises OnRecvPhoneDisconnectedEvent only on a change away from Connected, before the
        /// cached status is updated and before the general status event. Example: cached Connected
        /// with incoming Disconnected raises both events; cached Disconnected with incoming
        /// Disconnected raises only OnRecvPhoneStatusEvent.
        /// </summary>
        private void CommonVM_OnRecvPhoneStatusEvent(PhoneStatusMessage phone_status)
        {
            if (PhoneStatus == ConstDefine.PHONE_STATUS.Connected && phone_status.Status != ConstDefine.PHONE_STATUS.Connected)
            {
                if (OnRecvPhoneDisconnectedEvent != null)
                {
                    OnRecvPhoneDisconnectedEvent();
                }
            }

            PhoneStatus = phone_status.Status;
            if (OnRecvPhoneStatusEvent != null)
            {
                OnRecvPhoneStatusEvent(phone_status);
            }
        }

        private void CommonVM_OnRecvNotifyAbilityEvent(NotifyAbilityMessage notify_ability)
        {
            if (OnRecvNotifyAbilityEvent != null)
            {
                OnRecvNotifyAbilityEvent(notify_ability);
            }
        }

        private void CommonVM_OnRecvMultiDeviceSyncEvent(MultiDeviceSyncMessage multi_device_sync)
        {
            if (OnRecvMultiDeviceSyncEvent != null)
            {
                OnRecvMultiDeviceSyncEvent(multi_device_sync);
            }
        }

        private void CommonVM_OnRecvPhoneClickEnableEvent(PhoneClickEnableMessage phone_click_enable_sync)
        {
            if (OnRecvPhoneClickEnableEvent != null)
            {
                OnRecvPhoneClickEnableEvent(phone_click_enable_sync);
            }
        }

        private void CommonVM_OnRecvPhoneLockedEvent(PhoneLockedMessage phone_locked)
        {
            if (OnRecvPhoneLockedEvent != null)
            {
                OnRecvPhoneLockedEvent(phone_locked);
            }
        }

        private void CommonVM_OnRecvChartMessageEvent(ChartMessage message_chart)
        {
            if (OnRecvChartDataEvent != null)
            {
                OnRecvChartDataEvent(message_chart);
            }
        }

        /// <summary>
        /// Window close and show requests from IPC become CLOSE and SHOW on the same
        /// WndStatusChangeEvent that the HIDE reply in SetUIReply uses.
        /// </summary>
        private void CommonVM_OnRecvWndCloseEvent()
        {
            if (WndStatusChangeEvent != null)
            {
                WndStatusChangeEvent(WND_STATUS.WND_STATUS_CLOSE);
            }
        }

        private void CommonVM_OnRecvWndShowEvent()
        {
            if (WndStatusChangeEvent != null)
            {
                WndStatusChangeEvent(WND_STATUS.WND_STATUS_SHOW);
            }
        }
        #endregion
    }
}

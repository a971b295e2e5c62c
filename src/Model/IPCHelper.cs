/*
 * Bridges a native notification library, MessageCenterUITrans.dll, to managed events for the UI.
 * StartMonitor wraps private handler methods in delegates, keeps them in fields and registers each
 * one with the matching native Register function. When native code later calls a handler, the
 * handler copies the marshaled IPC struct, or the structs its pointers reference, into a managed
 * message object through its CopyFrom... method, then raises the matching public event if anyone
 * has subscribed. Incremental callbacks and the UI resync callbacks raise many of the same events,
 * so subscribers get one stream whichever way the data arrives. Callers reach the single instance
 * through GetInstance and must call StartMonitor before any callback can arrive.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MessageCenterUI.Model
{
    /// <summary>
    /// Other code cannot construct this class directly because its constructor is private;
    /// GetInstance hands out the one instance.
    /// </summary>
    class IPCHelper
    {
        /// <summary>
        /// These 26 fields hold the delegates passed to native code. The garbage collector does not
        /// track the function pointers that native code keeps, so a delegate that nothing managed
        /// refers to could be collected while native code still calls it. Storing the delegates
        /// here ties their lifetime to the singleton, which the static instance field keeps
        /// reachable.
        /// </summary>
        private WndShowCallback wnd_show_callback = null;
        private WndCloseCallback wnd_close_callback = null;
        private NormalMessageCallback normal_message_callback;
        private PhoneMessageCallback phone_message_callback;
        private PhoneMessageCloseCallback phone_message_close_callback;
        private ProgressMessageCallback progress_message_callback;
        private ChartMessageCallback chart_message_callback;
        private PowerMessageCallback power_message_callback;
        private RefreshDocCallback refresh_doc_callback;
        private UpdateDocCallback update_doc_callback;
        private DocSyncResultCallback doc_sync_result_callback;
        private RefreshClipboardCallback refresh_clipboard_callback;
        private UpdateClipboardCallback update_clipboard_callback;
        private PhoneStatusCallback phone_status_callback;
        private RecordStatusCallback record_status_callback;
        private TipsCloseCallback tips_close_callback;
        private UISyncMessageCallback ui_sync_message_callback;
        private UISyncDocCallback ui_sync_doc_callback;
        private UISyncClipboardCallback ui_sync_clipboard_callback;
        private UISyncStatusCallback ui_sync_status_callback;
        private PhoneAuthorizeResultCallback phone_authorize_result_callback;
        private PerformanceStatusCallback performance_status_callback;
        private NotifyAbilityCallback notify_ability_callback;
        private MultiDeviceSyncCallback multi_device_sync_callback;
        private PhoneCLickEnableCallback phone_click_enable_callback;
        private PhoneLockedCallback phone_locked_callback;
        /// <summary>
        /// Every callback delegate type uses CallingConvention.Winapi, which means the platform
        /// default convention, stdcall on 32-bit Windows. Each signature must match what the native
        /// library calls exactly. Struct parameters arrive by value, so a handler gets its own copy
        /// of the top-level IPC struct, while pointers inside that struct still refer to native
        /// memory.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void WndShowCallback();
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void WndCloseCallback();
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void NormalMessageCallback(ConstDefine.NormalMessage_IPC message);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void PhoneMessageCallback(ConstDefine.PhoneMessage_IPC message);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void PhoneMessageCloseCallback(ConstDefine.PhoneMessage_IPC message);

        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void ProgressMessageCallback(ConstDefine.ProgressMessage_IPC message);

        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void ChartMessageCallback(ConstDefine.ChartMessage_IPC message);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void PowerMessageCallback(ConstDefine.PowerMessage_IPC message);

        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void RefreshDocCallback(ConstDefine.ListDocMessage_IPC message);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void UpdateDocCallback(ConstDefine.ListDocUpdate_IPC message);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void DocSyncResultCallback(ConstDefine.DocSyncResult_IPC message);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void RefreshClipboardCallback(ConstDefine.ListClipboardMessage_IPC message);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void UpdateClipboardCallback(ConstDefine.ListClipboardUpdate_IPC message);

        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void PhoneStatusCallback(ConstDefine.PhoneStatusMessage_IPC message);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void RecordStatusCallback(ConstDefine.RecordStatusMessage_IPC message);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void TipsCloseCallback(ConstDefine.TipsCloseUpdate_IPC message);



        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void UISyncMessageCallback(ConstDefine.UISyncMessage_IPC message);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void UISyncDocCallback(ConstDefine.UISyncDoc_IPC message);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void UISyncClipboardCallback(ConstDefine.UISyncClipboard_IPC message);
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void UISyncStatusCallback(ConstDefine.UISyncStatus_IPC message);

        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void PhoneAuthorizeResultCallback(ConstDefine.PhoneAuthorizeResult_IPC message);

        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void PerformanceStatusCallback(ConstDefine.PerformanceStatus_IPC message);

        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void NotifyAbilityCallback(ConstDefine.NotifyAbilityMessage_IPC message);

        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void MultiDeviceSyncCallback(ConstDefine.MultiDeviceSync_IPC message);

        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void PhoneCLickEnableCallback(ConstDefine.PhoneCLickEnable_IPC message);

        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate void PhoneLockedCallback(ConstDefine.PhoneLocked_IPC message);



        /// <summary>
        /// Every import below takes one delegate and passes native code a function pointer to it.
        /// The bool result uses the default marshaling, a 4-byte Win32 BOOL. The DLL is loaded and
        /// resolved the first time any of these functions is called, which happens in StartMonitor.
        /// </summary>
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterWndShowCallback(WndShowCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterWndCloseCallback(WndCloseCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterNormalMessageCallback(NormalMessageCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterPhoneMessageCallback(PhoneMessageCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterPhoneMessageCloseCallback(PhoneMessageCloseCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterProgressMessageCallback(ProgressMessageCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterChartMessageCallback(ChartMessageCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterPowerMessageCallback(PowerMessageCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterRefreshDocCallback(RefreshDocCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterUpdateDocCallback(UpdateDocCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterDocSyncResultCallback(DocSyncResultCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterRefreshClipboardCallback(RefreshClipboardCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterUpdateClipboardCallback(UpdateClipboardCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterPhoneStatusCallback(PhoneStatusCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterRecordStatusCallback(RecordStatusCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterTipsCloseCallback(TipsCloseCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterUISyncMessageCallback(UISyncMessageCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterUISyncDocCallback(UISyncDocCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterUISyncClipboardCallback(UISyncClipboardCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterUISyncStatusCallback(UISyncStatusCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterPerformanceStatusCallback(PerformanceStatusCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterPhoneAuthorizeResultCallback(PhoneAuthorizeResultCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterNotifyAbilityCallback(NotifyAbilityCallback ptr);
        /// <summary>
        /// The multi-device sync delegate is registered through this entry point; its name differs
        /// from the delegate type's name.
        /// </summary>
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterNotifyHandOffStatusCallback(MultiDeviceSyncCallback ptr);
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterNotifyPhoneClickEnableStatusCallback(PhoneCLickEnableCallback ptr);
        /// <summary>
        /// The phone-locked delegate is registered through this lock-screen entry point.
        /// </summary>
        [DllImport("MessageCenterUITrans.dll")]
        public static extern bool RegisterPhoneLockScreenCallback(PhoneLockedCallback ptr);
        /// <summary>
        /// Every event below is raised synchronously inside a native callback, so handlers run on
        /// whatever thread the native library uses for that call. A handler that blocks delays the
        /// native caller. Events are not buffered, so a notice that arrives while an event has no
        /// subscribers is dropped after conversion.
        /// </summary>
        public delegate void OnRecvWndShowEventHandler();
        public event OnRecvWndShowEventHandler OnRecvWndShowEvent = null;
        public delegate void OnRecvWndCloseEventHandler();
        public event OnRecvWndCloseEventHandler OnRecvWndCloseEvent = null;
        public delegate void OnRecvNormalMessageEventHandler(NormalMessage message_normal);
        public event OnRecvNormalMessageEventHandler OnRecvNormalMessageEvent = null;
        public delegate void OnRecvPhoneMessageEventHandler(PhoneMessage message_phone);
        public event OnRecvPhoneMessageEventHandler OnRecvPhoneMessageEvent = null;
        public delegate void OnRecvPhoneMessageCloseEventHandler(PhoneMessage message_phone);
        public event OnRecvPhoneMessageCloseEventHandler OnRecvPhoneMessageCloseEvent = null;
        public delegate void OnRecvProgressMessageEventHandler(ProgressMessage message_progress);
        public event OnRecvProgressMessageEventHandler OnRecvProgressMessageEvent = null;
        public delegate void OnRecvChartMessageEventHandler(ChartMessage message_chart);
        public event OnRecvChartMessageEventHandler OnRecvChartMessageEvent = null;
        public delegate void OnRecvPowerMessageEventHandler(PowerMessage message_power);
        public event OnRecvPowerMessageEventHandler OnRecvPowerMessageEvent = null;
        /// <summary>
        /// Three callbacks raise this event: the refresh-doc callback, the doc resync callback and
        /// nothing else. Each time, the list passed holds the full set of items from that message.
        /// </summary>
        public delegate void OnRecvRefreshDocEventHandler(List<DocMessage> doc_items);
        public event OnRecvRefreshDocEventHandler OnRecvRefreshDocEvent = null;
        public delegate void OnRecvAddDocEventHandler(DocMessage message);
        public event OnRecvAddDocEventHandler OnRecvAddDocEvent = null;
        /// <summary>
        /// A removal carries only the Index field from the native update entry; no DocMessage is
        /// built for it.
        /// </summary>
        public delegate void OnRecvRemoveDocEventHandler(int index);
        public event OnRecvRemoveDocEventHandler OnRecvRemoveDocEvent = null;
        public delegate void OnRecvUpdateDocProgressEventHandler(DocMessage message);
        public event OnRecvUpdateDocProgressEventHandler OnRecvUpdateDocProgressEvent = null;
        public delegate void OnRecvRefreshClipboardEventHandler(List<ClipboardMessage> clipboard_items);
        public event OnRecvRefreshClipboardEventHandler OnRecvRefreshClipboardEvent = null;
        public delegate void OnRecvAddClipboardEventHandler(ClipboardMessage message);
        public event OnRecvAddClipboardEventHandler OnRecvAddClipboardEvent = null;
        /// <summary>
        /// The key passed here is the Date field of the native clipboard update entry.
        /// </summary>
        public delegate void OnRecvRemoveClipboardEventHandler(string key);
        public event OnRecvRemoveClipboardEventHandler OnRecvRemoveClipboardEvent = null;

        public delegate void OnRecvPhoneStatusEventHandler(PhoneStatusMessage phone_status);
        public event OnRecvPhoneStatusEventHandler OnRecvPhoneStatusEvent = null;
        public delegate void OnRecvRecordStatusEventHandler(RecordStatusMessage record_status);
        public event OnRecvRecordStatusEventHandler OnRecvRecordStatusEvent = null;
        public delegate void OnRecvTipsCloseEventHandler(CloseTipsMessage close_tips);
        public event OnRecvTipsCloseEventHandler OnRecvTipsCloseEvent = null;


        /// <summary>
        /// This is a value type, so a copy of it reaches the handler, but the two List fields are
        /// references, so every handler of the event shares the same list objects.
        /// </summary>
        public struct ListRefreshMessage
        {
            public List<NormalMessage> normal_items;
            public List<ProgressMessage> progress_items;
        }

        /// <summary>
        /// Only the UI message resync raises this event. The single normal and progress callbacks
        /// raise their own per-item events instead.
        /// </summary>
        public delegate void OnRecvRefreshMessageEventHandler(ListRefreshMessage message_items);
        public event OnRecvRefreshMessageEventHandler OnRecvRefreshMessageEvent = null;


        public delegate void OnRecvPhoneAuthorizeResultEventHandler(PhoneAuthorizeResult result);
        public event OnRecvPhoneAuthorizeResultEventHandler OnRecvPhoneAuthorizeResultEvent = null;


        //同步消息
        public delegate void OnRecvDocSyncResultEventHandler(DocSyncResult result);
        public event OnRecvDocSyncResultEventHandler OnRecvDocSyncResultEvent = null;
        /// <summary>
        /// Only the UI status resync raises this event, and it bundles both authorize results with
        /// the doc sync result. The standalone authorize and doc sync callbacks raise their own
        /// separate events, not this one.
        /// </summary>
        public delegate void OnRecvUIAuthorizeSyncEventHandler(PhoneAuthorizeResult doc_authorize, PhoneAuthorizeResult clipboard_authorize,DocSyncResult result);
        public event OnRecvUIAuthorizeSyncEventHandler OnRecvUIAuthorizeSyncEvent = null;
        /// <summary>
        /// Only the UI status resync raises this event; no separate native callback feeds it.
        /// </summary>
        public delegate void OnRecvUILayoutStatusEventHandler(UILayoutStatus status);
        public event OnRecvUILayoutStatusEventHandler OnRecvUILayoutStatusEvent = null;

        public delegate void OnRecvPerformanceStatusEventHandler(PerformanceStatusMessage performance_status);
        public event OnRecvPerformanceStatusEventHandler OnRecvPerformanceStatusEvent = null;

        public delegate void OnRecvNotifyAbilityEventHandler(NotifyAbilityMessage notify_ability);
        public event OnRecvNotifyAbilityEventHandler OnRecvNotifyAbilityEvent = null;

        public delegate void OnRecvMultiDeviceSyncEventHandler(MultiDeviceSyncMessage multi_device_sync);
        public event OnRecvMultiDeviceSyncEventHandler OnRecvMultiDeviceSyncEvent = null;

        public delegate void OnRecvPhoneClickEnableEventHandler(PhoneClickEnableMessage phone_click_enable);
        public event OnRecvPhoneClickEnableEventHandler OnRecvPhoneClickEnableEvent = null;

        public delegate void OnRecvPhoneLockedEventHandler(PhoneLockedMessage phone_locked);
        public event OnRecvPhoneLockedEventHandler OnRecvPhoneLockedEvent = null;

        /// <summary>
        /// Lazily created the first time GetInstance is called, and kept for the lifetime of the
        /// process. Keeping it alive also keeps the registered delegate fields alive.
        /// </summary>
        static private IPCHelper instance = null;
        /// <summary>
        /// Returns the existing instance, or creates it when the static field is still null. Every
        /// later call returns that same object, so event subscriptions and registered delegates all
        /// sit on one instance.
        /// </summary>
        public static IPCHelper GetInstance()
        {
            if (instance == null)
            {
                instance = new IPCHelper();
            }

            return instance;
        }

        private IPCHelper() { }

        /// <summary>
        /// All delegates are created and stored before any is registered, so every field is set by
        /// the time native code gets a pointer. Subscribing to events before this call ensures no
        /// early notice is missed, because a callback that arrives with no subscriber is discarded.
        /// </summary>
        public void StartMonitor()
        {
            // Each delegate is bound to an instance method of this singleton, so native calls land
            // on the object whose events the UI subscribed to.
            wnd_show_callback = new WndShowCallback(OnRecvWndShow);
            wnd_close_callback = new WndCloseCallback(OnRecvWndClose);
            normal_message_callback = new NormalMessageCallback(OnRecvNormalMessage);
            phone_message_callback = new PhoneMessageCallback(OnRecvPhoneMessage);
            phone_message_close_callback = new PhoneMessageCloseCallback(OnRecvPhoneMessageClose);
            progress_message_callback = new ProgressMessageCallback(OnRecvProgressMessage);
            chart_message_callback = new ChartMessageCallback(OnRecvChartMessage);
            power_message_callback = new PowerMessageCallback(OnRecvPowerMessage);
            refresh_doc_callback = new RefreshDocCallback(OnRecvRefreshDoc);
            update_doc_callback = new UpdateDocCallback(OnRecvUpdateDoc);
            doc_sync_result_callback = new DocSyncResultCallback(OnRecvDocSyncResultCallback);
            refresh_clipboard_callback = new RefreshClipboardCallback(OnRecvRefreshClipboard);
            update_clipboard_callback = new UpdateClipboardCallback(OnRecvUpdateClipboard);
            phone_status_callback = new PhoneStatusCallback(OnRecvPhoneStatus);
            record_status_callback = new RecordStatusCallback(OnRecvRecordStatus);
            tips_close_callback = new TipsCloseCallback(OnRecvTipsClose);
            ui_sync_message_callback = new UISyncMessageCallback(OnRecvUISyncMessage);
            ui_sync_doc_callback = new UISyncDocCallback(OnRecvUISyncDoc);
            ui_sync_clipboard_callback = new UISyncClipboardCallback(OnRecvUISyncClipboard);
            ui_sync_status_callback = new UISyncStatusCallback(OnRecvUISyncStatus);
            phone_authorize_result_callback = new PhoneAuthorizeResultCallback(OnRecvSyncAuthorizeResult);
            performance_status_callback = new PerformanceStatusCallback(OnRecvPerformanceStatus);
            notify_ability_callback = new NotifyAbilityCallback(OnRecvNotifyAbility);
            multi_device_sync_callback = new MultiDeviceSyncCallback(OnRecvMultiDeviceSync);
            phone_click_enable_callback = new PhoneCLickEnableCallback(OnRecvPhoneCLickEnable);
            phone_locked_callback = new PhoneLockedCallback(OnRecvPhoneLocked);
            // After this block the native library can call back at any time, including before
            // StartMonitor returns. Native code can only call the delegate objects stored in the
            // fields above.
            RegisterWndShowCallback(wnd_show_callback);
            RegisterWndCloseCallback(wnd_close_callback);
            RegisterNormalMessageCallback(normal_message_callback);
            RegisterPhoneMessageCallback(phone_message_callback);
            RegisterPhoneMessageCloseCallback(phone_message_close_callback);
            RegisterProgressMessageCallback(progress_message_callback);
            RegisterChartMessageCallback(chart_message_callback);
            RegisterPowerMessageCallback(power_message_callback);
            RegisterRefreshDocCallback(refresh_doc_callback);
            RegisterUpdateDocCallback(update_doc_callback);
            RegisterDocSyncResultCallback(doc_sync_result_callback);
            RegisterRefreshClipboardCallback(refresh_clipboard_callback);
            RegisterUpdateClipboardCallback(update_clipboard_callback);
            RegisterPhoneStatusCallback(phone_status_callback);
            RegisterRecordStatusCallback(record_status_callback);
            RegisterTipsCloseCallback(tips_close_callback);
            RegisterUISyncMessageCallback(ui_sync_message_callback);
            RegisterUISyncDocCallback(ui_sync_doc_callback);
            RegisterUISyncClipboardCallback(ui_sync_clipboard_callback);
            RegisterUISyncStatusCallback(ui_sync_status_callback);
            RegisterPhoneAuthorizeResultCallback(phone_authorize_result_callback);
            RegisterPerformanceStatusCallback(performance_status_callback);
            RegisterNotifyAbilityCallback(notify_ability_callback);
            RegisterNotifyHandOffStatusCallback(multi_device_sync_callback);
            RegisterNotifyPhoneClickEnableStatusCallback(phone_click_enable_callback);
            RegisterPhoneLockScreenCallback(phone_locked_callback);

        }

        /// <summary>
        /// Takes no payload and simply forwards to the show event when it has subscribers.
        /// </summary>
        private void OnRecvWndShow()
        {
            if (OnRecvWndShowEvent != null)
            {
                OnRecvWndShowEvent();
            }
        }

        /// <summary>
        /// Takes no payload and simply forwards to the close event when it has subscribers.
        /// </summary>
        private void OnRecvWndClose()
        {
            if (OnRecvWndCloseEvent != null)
            {
                OnRecvWndCloseEvent();
            }
        }

        /// <summary>
        /// The conversion runs before the subscriber check, so it happens even when nobody listens.
        /// The managed object is new on every call, so handlers may keep it.
        /// </summary>
        private void OnRecvNormalMessage(ConstDefine.NormalMessage_IPC message)
        {
            NormalMessage message_convert = new NormalMessage();
            message_convert.CopyFromNormalMessage_IPC(message);
            if (OnRecvNormalMessageEvent != null)
            {
                OnRecvNormalMessageEvent(message_convert);
            }
        }

        /// <summary>
        /// Converts the native phone notice into a fresh PhoneMessage for the phone message event.
        /// </summary>
        private void OnRecvPhoneMessage(ConstDefine.PhoneMessage_IPC message)
        {
            PhoneMessage message_convert = new PhoneMessage();
            message_convert.CopyFromPhoneMessage_IPC(message);
            if (OnRecvPhoneMessageEvent != null)
            {
                OnRecvPhoneMessageEvent(message_convert);
            }
        }

        /// <summary>
        /// Uses the same conversion as a newly arrived phone message, so a close handler gets the
        /// same fields a show handler would, read from the closing notice.
        /// </summary>
        private void OnRecvPhoneMessageClose(ConstDefine.PhoneMessage_IPC message)
        {
            PhoneMessage message_convert = new PhoneMessage();
            message_convert.CopyFromPhoneMessage_IPC(message);
            if (OnRecvPhoneMessageCloseEvent != null)
            {
                OnRecvPhoneMessageCloseEvent(message_convert);
            }

        }

        /// <summary>
        /// Converts one progress notice; the full list of progress notices comes only through the
        /// UI message resync.
        /// </summary>
        private void OnRecvProgressMessage(ConstDefine.ProgressMessage_IPC message)
        {
            ProgressMessage message_convert = new ProgressMessage();
            message_convert.CopyFromProgressMessage_IPC(message);
            if (OnRecvProgressMessageEvent != null)
            {
                OnRecvProgressMessageEvent(message_convert);
            }

        }

        /// <summary>
        /// Converts the native chart struct and forwards it unchanged in meaning.
        /// </summary>
        private void OnRecvChartMessage(ConstDefine.ChartMessage_IPC message)
        {
            ChartMessage message_convert = new ChartMessage();
            message_convert.CopyFromChartMessage_IPC(message);
            if (OnRecvChartMessageEvent != null)
            {
                OnRecvChartMessageEvent(message_convert);
            }
        }

        /// <summary>
        /// Power notices reach the power event from here and also from the UI message resync when
        /// that message carries a power item.
        /// </summary>
        private void OnRecvPowerMessage(ConstDefine.PowerMessage_IPC message)
        {
            PowerMessage message_convert = new PowerMessage();
            message_convert.CopyFromPowerMessage_IPC(message);
            if (OnRecvPowerMessageEvent != null)
            {
                OnRecvPowerMessageEvent(message_convert);
            }
        }

        /// <summary>
        /// Here Items is indexed as an array of pointers, one per document, and each pointer is
        /// dereferenced on its own. For example, an ItemsLength of 3 gives three PtrToStructure
        /// reads from Items[0], Items[1] and Items[2]. A length of 0 still raises the event with an
        /// empty list, which subscribers can read as "no documents".
        /// </summary>
        private void OnRecvRefreshDoc(ConstDefine.ListDocMessage_IPC message)
        {
            List<DocMessage> doc_message_list = new List<DocMessage>();
            for (int i = 0; i < message.ItemsLength; i++)
            {
                DocMessage message_doc = new DocMessage();
                // PtrToStructure copies the native struct into a managed one, so the native memory
                // only has to stay valid for the duration of this callback.
                ConstDefine.DocMessage_IPC doc_message_ipc = (ConstDefine.DocMessage_IPC)Marshal.PtrToStructure(message.Items[i], typeof(ConstDefine.DocMessage_IPC));
                message_doc.CopyFromDocMessage_IPC(doc_message_ipc);
                doc_message_list.Add(message_doc);
            }
            if (OnRecvRefreshDocEvent != null)
            {
                OnRecvRefreshDocEvent(doc_message_list);
            }
        }

        /// <summary>
        /// Unlike the refresh path, Items here is a single pointer to a contiguous block of
        /// DocUpdate_IPC structs. Entry i is read at Items plus i times the marshaled struct size.
        /// For example, if the struct marshals to 40 bytes, entry 2 is read from Items+80. Each
        /// entry raises its own event, in array order.
        /// </summary>
        private void OnRecvUpdateDoc(ConstDefine.ListDocUpdate_IPC message)
        {
            for (int i = 0; i < message.ItemsLength; i++)
            {
                ConstDefine.DocUpdate_IPC updateInfo = (ConstDefine.DocUpdate_IPC)Marshal.PtrToStructure(IntPtr.Add(message.Items, i * Marshal.SizeOf(typeof(ConstDefine.DocUpdate_IPC))), typeof(ConstDefine.DocUpdate_IPC));
                // Entries are routed by their update type. An entry whose type matches none of the
                // three checked values raises no event and is skipped.
                if (updateInfo.DocUpdateType == ConstDefine.DOC_UPDATE_TYPE.DOC_UPDATE_TYPE_ADD)
                {
                    DocMessage doc_message_convert = new DocMessage();
                    doc_message_convert.CopyFromDocUpdate_IPC(updateInfo);
                    if (OnRecvAddDocEvent != null)
                    {
                        OnRecvAddDocEvent(doc_message_convert);
                    }
                }
                else if (updateInfo.DocUpdateType == ConstDefine.DOC_UPDATE_TYPE.DOC_UPDATE_TYPE_REMOVE)
                {
                    if (OnRecvRemoveDocEvent != null)
                    {
                        // Only the index is forwarded, so subscribers must interpret it against
                        // the list they built from the last refresh and the adds since.
                        OnRecvRemoveDocEvent(updateInfo.Index);
                    }

                }
                else if (updateInfo.DocUpdateType == ConstDefine.DOC_UPDATE_TYPE.DOC_UPDATE_TYPE_UPDATE_PROGRESS)
                {
                    // Progress updates use the same DocUpdate_IPC conversion as adds, but go to
                    // the separate progress event, so subscribers can tell a new item from a
                    // changed one.
                    DocMessage doc_message_convert = new DocMessage();
                    doc_message_convert.CopyFromDocUpdate_IPC(updateInfo);
                    if (OnRecvUpdateDocProgressEvent != null)
                    {
                        OnRecvUpdateDocProgressEvent(doc_message_convert);
                    }
                }
            }

        }

        /// <summary>
        /// Converts a single doc sync result and raises only the dedicated doc sync event, not the
        /// combined authorize event.
        /// </summary>
        private void OnRecvDocSyncResultCallback(ConstDefine.DocSyncResult_IPC message)
        {
            DocSyncResult doc_sync_result = new DocSyncResult();
            doc_sync_result.CopyFromDocSyncResult_IPC(message);

            if (OnRecvDocSyncResultEvent != null)
            {
                OnRecvDocSyncResultEvent(doc_sync_result);
            }
        }

        /// <summary>
        /// Same pointer-per-item layout as the doc refresh: each Items entry points to its own
        /// ClipboardMessage_IPC. A length of 0 raises the event with an empty list.
        /// </summary>
        private void OnRecvRefreshClipboard(ConstDefine.ListClipboardMessage_IPC message)
        {
            List<ClipboardMessage> clipboard_message_list = new List<ClipboardMessage>();
            for (int i = 0; i < message.ItemsLength; i++)
            {
                ClipboardMessage message_clipboard = new ClipboardMessage();
                ConstDefine.ClipboardMessage_IPC clipboard_message_ipc = (ConstDefine.ClipboardMessage_IPC)Marshal.PtrToStructure(message.Items[i], typeof(ConstDefine.ClipboardMessage_IPC));
                message_clipboard.CopyFromClipboardMessage_IPC(clipboard_message_ipc);
                clipboard_message_list.Add(message_clipboard);
            }
            if (OnRecvRefreshClipboardEvent != null)
            {
                OnRecvRefreshClipboardEvent(clipboard_message_list);
            }
        }

        /// <summary>
        /// Unlike the doc update handler, this one reads Items as an array of pointers, one per
        /// update entry, and has only two outcomes. IsAdd true builds a ClipboardMessage; anything
        /// else is handled as a removal.
        /// </summary>
        private void OnRecvUpdateClipboard(ConstDefine.ListClipboardUpdate_IPC message)
        {
            for (int i = 0; i < message.ItemsLength; i++)
            {
                ConstDefine.ClipboardUpdate_IPC updateInfo = (ConstDefine.ClipboardUpdate_IPC)Marshal.PtrToStructure(message.Items[i], typeof(ConstDefine.ClipboardUpdate_IPC));
                if (updateInfo.IsAdd)
                {
                    ClipboardMessage clipboard_message_convert = new ClipboardMessage();
                    clipboard_message_convert.CopyFromClipboardUpdate_IPC(updateInfo);
                    if (OnRecvAddClipboardEvent != null)
                    {
                        OnRecvAddClipboardEvent(clipboard_message_convert);
                    }
                }
                else
                {
                    if (OnRecvRemoveClipboardEvent != null)
                    {
                        // Removal passes only the Date field as the key; no ClipboardMessage is
                        // built.
                        OnRecvRemoveClipboardEvent(updateInfo.Date);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the native struct in full through the copy method. The status resync path
        /// instead sets only the Status field.
        /// </summary>
        private void OnRecvPhoneStatus(ConstDefine.PhoneStatusMessage_IPC message)
        {
            PhoneStatusMessage phone_status_message = new PhoneStatusMessage();
            phone_status_message.CopyFromPhoneStatusMessage_IPC(message);
            if (OnRecvPhoneStatusEvent != null)
            {
                OnRecvPhoneStatusEvent(phone_status_message);
            }
        }

        /// <summary>
        /// The resync path sets only IsRecording; this path converts through the full copy method.
        /// </summary>
        private void OnRecvRecordStatus(ConstDefine.RecordStatusMessage_IPC message)
        {
            RecordStatusMessage record_status_message = new RecordStatusMessage();
            record_status_message.CopyFromRecordStatusMessage_IPC(message);
            if (OnRecvRecordStatusEvent != null)
            {
                OnRecvRecordStatusEvent(record_status_message);
            }
        }

        /// <summary>
        /// Converts the native tips-close struct and raises the tips-close event.
        /// </summary>
        private void OnRecvTipsClose(ConstDefine.TipsCloseUpdate_IPC message)
        {
            CloseTipsMessage tips_close_message = new CloseTipsMessage();
            tips_close_message.CopyFromTipsCloseUpdate_IPC(message);
            if (OnRecvTipsCloseEvent != null)
            {
                OnRecvTipsCloseEvent(tips_close_message);
            }

        }

        /// <summary>
        /// Full notice resync. The refresh event is raised first, with both lists complete, and the
        /// power notice, when the message carries one, follows from the same message. Subscribers to
        /// the power event therefore also see it during a resync, not only from the dedicated power
        /// callback.
        /// </summary>
        private void OnRecvUISyncMessage(ConstDefine.UISyncMessage_IPC message)
        {
            // Both lists are created before the loops, so handlers always receive non-null lists,
            // empty when the lengths are 0.
            ListRefreshMessage refresh_message = new ListRefreshMessage();
            refresh_message.normal_items = new List<NormalMessage>();
            refresh_message.progress_items = new List<ProgressMessage>();
            // NormalItems and ProgressItems are arrays of pointers, each dereferenced separately.
            // All items are converted before the event is raised, so handlers see both lists
            // complete at once.
            for (int i = 0; i < message.NormalItemsLength; i++)
            {
                NormalMessage message_normal = new NormalMessage();
                ConstDefine.NormalMessage_IPC normal_message_ipc = (ConstDefine.NormalMessage_IPC)Marshal.PtrToStructure(message.NormalItems[i], typeof(ConstDefine.NormalMessage_IPC));
                message_normal.CopyFromNormalMessage_IPC(normal_message_ipc);
                refresh_message.normal_items.Add(message_normal);
            }

            for (int i = 0; i < message.ProgressItemsLength; i++)
            {
                ProgressMessage message_progress = new ProgressMessage();
                ConstDefine.ProgressMessage_IPC progress_message_ipc = (ConstDefine.ProgressMessage_IPC)Marshal.PtrToStructure(message.ProgressItems[i], typeof(ConstDefine.ProgressMessage_IPC));
                message_progress.CopyFromProgressMessage_IPC(progress_message_ipc);
                refresh_message.progress_items.Add(message_progress);
            }
            if (OnRecvRefreshMessageEvent != null)
            {
                OnRecvRefreshMessageEvent(refresh_message);
            }


            // PowerItem is a single pointer, not an array; zero means the resync carries no power
            // notice.
            if (IntPtr.Zero == message.PowerItem)
            {
                return;
            }
            // The single power struct is copied from native memory the same way as the array items
            // above.
            PowerMessage power_message = new PowerMessage();
            ConstDefine.PowerMessage_IPC power_message_ipc = (ConstDefine.PowerMessage_IPC)Marshal.PtrToStructure(message.PowerItem, typeof(ConstDefine.PowerMessage_IPC));
            power_message.CopyFromPowerMessage_IPC(power_message_ipc);

            if (OnRecvPowerMessageEvent != null)
            {
                OnRecvPowerMessageEvent(power_message);
            }
        }

        /// <summary>
        /// Raises the same event as the refresh-doc callback, so subscribers cannot tell a resync
        /// from a refresh. DocItems uses one pointer per entry.
        /// </summary>
        private void OnRecvUISyncDoc(ConstDefine.UISyncDoc_IPC message)
        {
            List<DocMessage> doc_message_list = new List<DocMessage>();
            for (int i = 0; i < message.DocItemsLength; i++)
            {
                DocMessage message_doc = new DocMessage();
                ConstDefine.DocMessage_IPC doc_message_ipc = (ConstDefine.DocMessage_IPC)Marshal.PtrToStructure(message.DocItems[i], typeof(ConstDefine.DocMessage_IPC));
                message_doc.CopyFromDocMessage_IPC(doc_message_ipc);
                doc_message_list.Add(message_doc);
            }
            if (OnRecvRefreshDocEvent != null)
            {
                OnRecvRefreshDocEvent(doc_message_list);
            }
        }

        /// <summary>
        /// Raises the same event as the refresh-clipboard callback, with one pointer per entry in
        /// ClipboardItems.
        /// </summary>
        private void OnRecvUISyncClipboard(ConstDefine.UISyncClipboard_IPC message)
        {
            List<ClipboardMessage> clipboard_message_list = new List<ClipboardMessage>();
            for (int i = 0; i < message.ClipboardItemsLength; i++)
            {
                ClipboardMessage message_clipboard = new ClipboardMessage();
                ConstDefine.ClipboardMessage_IPC clipboard_message_ipc = (ConstDefine.ClipboardMessage_IPC)Marshal.PtrToStructure(message.ClipboardItems[i], typeof(ConstDefine.ClipboardMessage_IPC));
                message_clipboard.CopyFromClipboardMessage_IPC(clipboard_message_ipc);
                clipboard_message_list.Add(message_clipboard);
            }
            if (OnRecvRefreshClipboardEvent != null)
            {
                OnRecvRefreshClipboardEvent(clipboard_message_list);
            }
        }

        /// <summary>
        /// Expands one status snapshot into up to eight events, in a fixed order: notify ability,
        /// phone status, multi-device sync, phone click enable, phone locked, record status,
        /// combined authorize, and layout. Handlers of later events may therefore see state already
        /// updated by earlier ones. Each message object here sets only the one field the snapshot
        /// provides; its other fields keep their defaults.
        /// </summary>
        private void OnRecvUISyncStatus(ConstDefine.UISyncStatus_IPC message)
        {
            NotifyAbilityMessage notify_ability_info = new NotifyAbilityMessage();
            // Casting an integer to an enum in C# does not validate it, so a value the enum does
            // not define passes through unchanged.
            notify_ability_info.NotifyAbility = (ConstDefine.NOTIFY_ABILITY)message.NotifyAbility;
            if (OnRecvNotifyAbilityEvent != null)
            {
                OnRecvNotifyAbilityEvent(notify_ability_info);
            }

            // Only Status is filled in. Fields that the copy method would fill on the dedicated
            // phone status path keep their defaults here.
            PhoneStatusMessage phone_status_message = new PhoneStatusMessage();
            phone_status_message.Status = (ConstDefine.PHONE_STATUS)message.PhoneStatus;
            if (OnRecvPhoneStatusEvent != null)
            {
                OnRecvPhoneStatusEvent(phone_status_message);
            }

            MultiDeviceSyncMessage multi_status_message = new MultiDeviceSyncMessage();
            // Assigned as-is with no enum cast, unlike the ability, phone status and locked
            // fields.
            multi_status_message.MultiDeviceSync =message.MultiDeviceSync;
            if (OnRecvMultiDeviceSyncEvent != null)
            {
                OnRecvMultiDeviceSyncEvent(multi_status_message);
            }

            PhoneClickEnableMessage phone_click_enable = new PhoneClickEnableMessage();
            phone_click_enable.PhoneClickEnable = message.PhoneClickEnable;
            if (OnRecvPhoneClickEnableEvent != null)
            {
                OnRecvPhoneClickEnableEvent(phone_click_enable);
            }

            PhoneLockedMessage locked_status = new PhoneLockedMessage();
            locked_status.PhoneLocked = (ConstDefine.PHONE_LOCKED_STATUS)message.PhoneLocked;
            if (OnRecvPhoneLockedEvent != null)
            {
                OnRecvPhoneLockedEvent(locked_status);
            }

            // The record status is copied directly into IsRecording.
            RecordStatusMessage record_status_message = new RecordStatusMessage();
            record_status_message.IsRecording = message.RecordStatus;
            if (OnRecvRecordStatusEvent != null)
            {
                OnRecvRecordStatusEvent(record_status_message);
            }

            // The authorize results are built directly from flags in the snapshot, and each
            // SyncType is fixed: one for documents, one for the clipboard.
            PhoneAuthorizeResult doc_sync_authorize = new PhoneAuthorizeResult();
            doc_sync_authorize.SyncType = ConstDefine.PHONE_AUTHORIZE_TYPE.PHONE_AUTHORIZE_TYPE_DOC;
            doc_sync_authorize.SyncStatus = message.DocAuthorize;

            PhoneAuthorizeResult clipboard_sync_authorize = new PhoneAuthorizeResult();
            clipboard_sync_authorize.SyncType = ConstDefine.PHONE_AUTHORIZE_TYPE.PHONE_AUTHORIZE_TYPE_CLIPBOARD;
            clipboard_sync_authorize.SyncStatus = message.ClipboardAuthorize;
            DocSyncResult doc_sync_result = new DocSyncResult();
            // DocSync is a pointer to a separate native struct, so it is dereferenced and copied
            // like the list items.
            ConstDefine.DocSyncResult_IPC doc_sync_result_ipc = (ConstDefine.DocSyncResult_IPC)Marshal.PtrToStructure(message.DocSync, typeof(ConstDefine.DocSyncResult_IPC));
            doc_sync_result.CopyFromDocSyncResult_IPC(doc_sync_result_ipc);

            // The three results go out together in one event; neither the single authorize event
            // nor the doc sync result event is raised here.
            if (OnRecvUIAuthorizeSyncEvent != null)
            {
                OnRecvUIAuthorizeSyncEvent(doc_sync_authorize, clipboard_sync_authorize, doc_sync_result);
            }

            UILayoutStatus ui_layout_status = new UILayoutStatus();
            // LayoutStatus is a pointer to a separate native struct, read the same way as DocSync.
            ConstDefine.UILayoutStatus_IPC ui_layout_status_ipc = (ConstDefine.UILayoutStatus_IPC)Marshal.PtrToStructure(message.LayoutStatus, typeof(ConstDefine.UILayoutStatus_IPC));
            ui_layout_status.CopyFromUILayoutStatus_IPC(ui_layout_status_ipc);

            if (OnRecvUILayoutStatusEvent != null)
            {
                OnRecvUILayoutStatusEvent(ui_layout_status);
            }
        }

        /// <summary>
        /// Delivers one authorize result through the copy method, which also sets its type, unlike
        /// the resync path where the type is fixed in code.
        /// </summary>
        private void OnRecvSyncAuthorizeResult(ConstDefine.PhoneAuthorizeResult_IPC message)
        {
            PhoneAuthorizeResult result = new PhoneAuthorizeResult();
            result.CopyFromSyncAuthorizeResult_IPC(message);
            if (OnRecvPhoneAuthorizeResultEvent != null)
            {
                OnRecvPhoneAuthorizeResultEvent(result);
            }
        }


        /// <summary>
        /// Converts a performance status notice. The status resync carries no performance data, so
        /// this is the only source for that event.
        /// </summary>
        private void OnRecvPerformanceStatus(ConstDefine.PerformanceStatus_IPC message)
        {
            PerformanceStatusMessage performance_status_message = new PerformanceStatusMessage();
            performance_status_message.CopyFromPerformanceStatus_IPC(message);
            if (OnRecvPerformanceStatusEvent != null)
            {
                OnRecvPerformanceStatusEvent(performance_status_message);
            }
        }

        /// <summary>
        /// The standalone ability notice converts through the copy method, while the status resync
        /// casts and assigns the single field directly. Both reach the same event.
        /// </summary>
        private void OnRecvNotifyAbility(ConstDefine.NotifyAbilityMessage_IPC message)
        {
            NotifyAbilityMessage notify_ability_info = new NotifyAbilityMessage();
            notify_ability_info.CopyFromNotifyAbilityMessage_IPC(message);
            if (OnRecvNotifyAbilityEvent != null)
            {
                OnRecvNotifyAbilityEvent(notify_ability_info);
            }
        }

        /// <summary>
        /// Same event as the multi-device field of the status resync, filled here through the copy
        /// method.
        /// </summary>
        private void OnRecvMultiDeviceSync(ConstDefine.MultiDeviceSync_IPC message)
        {
            MultiDeviceSyncMessage multi_device_sync_info = new MultiDeviceSyncMessage();
            multi_device_sync_info.CopyFromMultiDeviceSyncMessage_IPC(message);
            if (OnRecvMultiDeviceSyncEvent != null)
            {
                OnRecvMultiDeviceSyncEvent(multi_device_sync_info);
            }
        }
        /// <summary>
        /// Same event as the click-enable field of the status resync, filled here through the copy
        /// method.
        /// </summary>
        private void OnRecvPhoneCLickEnable(ConstDefine.PhoneCLickEnable_IPC message)
        {
            PhoneClickEnableMessage phone_click_enable = new PhoneClickEnableMessage();
            phone_click_enable.CopyFromPhoneCLickEnable_IPC(message);
            if (OnRecvPhoneClickEnableEvent != null)
            {
                OnRecvPhoneClickEnableEvent(phone_click_enable);
            }

        }

        /// <summary>
        /// Same event as the locked field of the status resync, filled here through the copy method
        /// instead of a cast.
        /// </summary>
        private void OnRecvPhoneLocked(ConstDefine.PhoneLocked_IPC message)
        {
            PhoneLockedMessage phone_locked = new PhoneLockedMessage();
            phone_locked.CopyFromPhoneLockedMessage_IPC(message);
            if (OnRecvPhoneLockedEvent != null)
            {
                OnRecvPhoneLockedEvent(phone_locked);
            }

        }
    }
}

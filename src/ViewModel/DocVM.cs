/*
 * Singleton that keeps the document list, keyed by each DocMessage's Index, and mirrors every
 * change to the UI through events. IPC add, remove, progress and refresh messages reach the
 * private Add, Remove, Update and Clear methods. These change the dictionary under a lock and
 * raise AddDocEvent, RemoveDocEvent, MoveDocEvent or ClearDocEvent. UI actions enter through
 * SetUIReply, which makes the local change and then sends the reply out through CommonTools.
 * CommonVM calls SetUIReply with DOC_SYNC when document authorization succeeds.
 */
using MessageCenterUI.Common;
using MessageCenterUI.Model;
using System.Collections.Generic;
using System.IO;

namespace MessageCenterUI.ViewModel
{
    class DocVM
    {
        #region Member

        private static DocVM instance = null;

        #endregion

        #region delegate

        public delegate void AddDocEventHandler(DocMessage doc);
        public event AddDocEventHandler AddDocEvent;

        public delegate void RemoveDocEventHandler(int index);
        public event RemoveDocEventHandler RemoveDocEvent;

        public delegate void ClearDocEventHandler();
        public event ClearDocEventHandler ClearDocEvent;

        public delegate void MoveDocEventHandler(DocMessage doc);
        public event MoveDocEventHandler MoveDocEvent;

        public delegate void SyncLoadingEventHandler();
        public event SyncLoadingEventHandler SyncLoadingEvent;

        #endregion

        #region method
        /// <summary>
        /// Lazily created on first call; the constructor's IPC subscriptions are made at that
        /// moment.
        /// </summary>
        public static DocVM GetInstance()
        {
            if (instance == null)
            {
                instance = new DocVM();
            }
            return instance;
        }

        /// <summary>
        /// Maps Index to the stored document; every access in this class takes locker first.
        /// </summary>
        private Dictionary<int, DocMessage> messages = new Dictionary<int, DocMessage>();
        private object locker = new object();
        /// <summary>
        /// IPC document messages raised before this constructor has run are not seen by this
        /// instance.
        /// </summary>
        private DocVM() 
        {
            IPCHelper.GetInstance().OnRecvRefreshDocEvent += DocVM_OnRecvRefreshDocEvent;

            IPCHelper.GetInstance().OnRecvAddDocEvent += DocVM_OnRecvAddDocEvent;

            IPCHelper.GetInstance().OnRecvRemoveDocEvent += DocVM_OnRecvRemoveDocEvent;

            IPCHelper.GetInstance().OnRecvUpdateDocProgressEvent += DocVM_OnRecvUpdateDocProgressEvent;
        }

        /// <summary>
        /// Every case falls through to SendDocReply, so the reply is sent even when para is not a
        /// number or the index is unknown. For REMOVE and IGNORE, para is parsed as the index. With
        /// "5", the stored document's Guid is sent to close its tips and then entry 5 is removed.
        /// The Guid is read under the lock, and Remove takes the lock again separately. DISCONNECT
        /// and unknown events change nothing locally.
        /// </summary>
        public void SetUIReply(ConstDefine.DOC_REPLY_EVENT reply_event, string para = "")
        {
            LogTools.LOGGER_DEBUG("SetUIReply reply_event:" + reply_event.ToString() + " para:" + para);
            switch (reply_event)
            {
                case ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_CLEAR:
                    {
                        Clear();
                    }
                    break;
                case ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_REMOVE:
                case ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_IGNORE:
                    {
                        int index = 0;
                        if (int.TryParse(para, out index))
                        {
                            lock (locker)
                            {
                                if (messages.ContainsKey(index))
                                {
                                    CommonTools.SendUICloseTips(messages[index].Guid);
                                }
                            }
                            Remove(index);
                        }
                    }
                    break;
                case ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_DOC_SYNC:
                    {
                        if (SyncLoadingEvent != null)
                        {
                            SyncLoadingEvent();
                        }
                    }
                    break;
                case ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_DISCONNECT:
                default:
                    {

                    }
                    break;
            }
            CommonTools.SendDocReply(reply_event, para);
        }

        /// <summary>
        /// Empties the dictionary, then raises ClearDocEvent outside the lock.
        /// </summary>
        private void Clear()
        {
            lock (locker)
            {
                messages.Clear();
            }
            if (ClearDocEvent != null)
            {
                ClearDocEvent();
            }
        }

        /// <summary>
        /// Returns false when the index is absent, but RemoveDocEvent is raised in both cases,
        /// outside the lock.
        /// </summary>
        private bool Remove(int index)
        {
            bool result = false;
            lock (locker)
            {
                if (messages.ContainsKey(index))
                {
                    messages.Remove(index);
                    result = true;
                }
                else
                {
                    LogTools.LOGGER_DEBUG("index:" + index.ToString() + " is not exist");
                }
            }

            if (RemoveDocEvent != null)
            {
                RemoveDocEvent(index);
            }
            return result;
        }

        /// <summary>
        /// Keeps the first document stored for a given Index. A duplicate is logged and returns
        /// false, yet AddDocEvent is still raised with the new doc.
        /// </summary>
        private bool Add(DocMessage doc)
        {
            bool result = false;
            lock (locker)
            {
                if (!messages.ContainsKey(doc.Index))
                {
                    messages.Add(doc.Index, doc);
                    result = true;
                }
                else
                {
                    LogTools.LOGGER_DEBUG("doc.index:" + doc.Index.ToString() + " is already exist");
                }
            }

            if (AddDocEvent != null)
            {
                AddDocEvent(doc);
            }

            return result;
        }

        /// <summary>
        /// Merges an incoming progress message into the stored document. Progress is always copied,
        /// paths only when non-empty, and the icon only when the file exists on disk. A nonzero
        /// timestamp that differs moves the entry: with 100 stored, an incoming 200 is stored and
        /// MoveDocEvent is raised with the stored object, while an incoming 0 leaves 100.
        /// MoveDocEvent is raised while locker is held. Unknown indexes are logged and return
        /// false.
        /// </summary>
        private bool Update(DocMessage doc)
        {
            bool result = false;
            lock (locker)
            {
                if (messages.ContainsKey(doc.Index))
                {
                    messages[doc.Index].Progress = doc.Progress;
                    if (!string.IsNullOrEmpty(doc.ImagePath))
                    {
                        messages[doc.Index].ImagePath = doc.ImagePath;
                    }
                    if (!string.IsNullOrEmpty(doc.FilePath))
                    {
                        messages[doc.Index].FilePath = doc.FilePath;
                        if (File.Exists(doc.FilePath))
                        {
                            messages[doc.Index].FileIcon = UICommonTools.GetIconImageByFileName(doc.FilePath);
                        }
                    }
                    if (doc.DocTimestamp != 0 && messages[doc.Index].DocTimestamp != doc.DocTimestamp)
                    {
                        messages[doc.Index].DocTimestamp = doc.DocTimestamp;
                        if (MoveDocEvent != null)
                        {
                            MoveDocEvent(messages[doc.Index]);
                        }
                    }
                    result = true;
                }
                else
                {
                    LogTools.LOGGER_DEBUG("doc.Index:" + doc.Index.ToString() + " is not exist");
                }
            }
            return result;
        }


        #endregion

        #region Recive IPC

        private void DocVM_OnRecvUpdateDocProgressEvent(DocMessage message)
        {
            Update(message);
        }

        private void DocVM_OnRecvRemoveDocEvent(int index)
        {
            Remove(index);
        }

        private void DocVM_OnRecvAddDocEvent(DocMessage message)
        {
            Add(message);
        }

        /// <summary>
        /// Replaces the whole list: ClearDocEvent fires once, then AddDocEvent fires for each item
        /// in list order, duplicates included.
        /// </summary>
        private void DocVM_OnRecvRefreshDocEvent(List<DocMessage> doc_items)
        {
            Clear();
            for (int i = 0; i < doc_items.Count;++i)
            {
                Add(doc_items[i]);
            }
        }
        #endregion

    }
}

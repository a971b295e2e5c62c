/*
 * Keeps a map of clipboard messages keyed by their Date string, guarded by one lock and fed by
 * IPCHelper events for add, remove and full refresh. It raises Add, Remove and Clear events so
 * views can follow. Replies from the UI come in through SetUIReply: remove sends a close-tips
 * notice for the entry's Guid and drops the entry, while clear sends a clear notice and empties
 * the map. Every reply is then forwarded to the other side.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using MessageCenterUI.View.Controls;
using System.Runtime.InteropServices;
using MessageCenterUI.View;
using MessageCenterUI.Model;
using MessageCenterUI.Common;

namespace MessageCenterUI.ViewModel
{
    public class ClipboardVM
    {
        /// <summary>
        /// Created on the first GetInstance call; its constructor subscribes to the IPC events, so
        /// nothing is received before that call.
        /// </summary>
        private static ClipboardVM instance = null;
        /// <summary>
        /// Keyed by Date, so a second message with the same Date is logged and not stored.
        /// </summary>
        Dictionary<string, ClipboardMessage> messages = new Dictionary<string, ClipboardMessage>();
        private object locker = new object();
        public delegate void AddClipboardEventHandler(ClipboardMessage clipboard);
        public delegate void RemoveClipboardEventHandler(string key);
        public delegate void ClearClipboardEventHandler();
        public event AddClipboardEventHandler AddClipboardEvent = null;
        public event RemoveClipboardEventHandler RemoveClipboardEvent = null;
        public event ClearClipboardEventHandler ClearClipboardEvent = null;
        public static ClipboardVM GetInstance()
        {
            if (instance == null)
            {
                instance = new ClipboardVM();
            }
            return instance;
        }
        private ClipboardVM()
        {
            IPCHelper.GetInstance().OnRecvRefreshClipboardEvent += ClipboardVM_OnRecvRefreshClipboardEvent;
            IPCHelper.GetInstance().OnRecvAddClipboardEvent += ClipboardVM_OnRecvAddClipboardEvent;
            IPCHelper.GetInstance().OnRecvRemoveClipboardEvent += ClipboardVM_OnRecvRemoveClipboardEvent;
        }

        public void SetUIReply(ConstDefine.CLIPBOARD_REPLY_EVENT reply_event, string para = "")
        {
            LogTools.LOGGER_DEBUG("SetUIReply reply_event:" + reply_event.ToString() + " para:"+ para);
            switch (reply_event)
            {
                case ConstDefine.CLIPBOARD_REPLY_EVENT.CLIPBOARD_REPLY_EVENT_REMOVE:
                    {
                        // The Guid is read under the same lock Add and Remove use, and before
                        // Remove deletes the entry.
                        lock (locker)
                        {
                            if (messages.ContainsKey(para))
                            {
                                CommonTools.SendUICloseTips(messages[para].Guid);
                            }
                        }
                        // Called outside the lock because Remove takes it itself; an unknown key
                        // is only logged and still raises RemoveClipboardEvent.
                        Remove(para);
                    }
                    break;
                case ConstDefine.CLIPBOARD_REPLY_EVENT.CLIPBOARD_REPLY_EVENT_CLEAR:
                    {
                        CommonTools.SendClipboardClear();
                        Clear();
                    }
                    break;
                default:
                    break;
            }
            // Forwarded for every reply type, including those the switch ignores.
            CommonTools.SendClipboardReply(reply_event, para);
        }

        private void Clear()
        {
            lock (locker)
            {
                messages.Clear();
            }
            // Raised after the lock is released, so handlers run without holding it.
            if (ClearClipboardEvent != null)
            {
                ClearClipboardEvent();
            }
        }
        private bool Remove(string key)
        {
            bool ret = false;
            lock (locker)
            {
                if (messages.ContainsKey(key))
                {
                    messages.Remove(key);
                    ret = true;
                }
                else
                {
                    LogTools.LOGGER_DEBUG("key:" + key + " is not exist");
                }
            }
            // Fires whether or not the key existed; only the return value tells the two cases
            // apart.
            if (RemoveClipboardEvent != null)
            {
                RemoveClipboardEvent(key);
            }
            return ret;
        }

        private bool Add(ClipboardMessage clipboard)
        {
            bool ret = false;
            lock (locker)
            {
                if (!messages.ContainsKey(clipboard.Date))
                {
                    messages.Add(clipboard.Date, clipboard);
                    ret = true;
                }
                else
                {
                    LogTools.LOGGER_DEBUG("clipboard.Date:"+ clipboard.Date + " is already exist");
                }
            }
            // Fires even when the Date was already present and nothing was stored.
            if (AddClipboardEvent != null)
            {
                AddClipboardEvent(clipboard);
            }
            return ret;
        }

        private void ClipboardVM_OnRecvRemoveClipboardEvent(string key)
        {
            Remove(key);
        }

        private void ClipboardVM_OnRecvAddClipboardEvent(ClipboardMessage message)
        {
            Add(message);
        }

        private void ClipboardVM_OnRecvRefreshClipboardEvent(List<ClipboardMessage> clipboard_items)
        {
            // A refresh replaces everything: Clear raises ClearClipboardEvent, then each item goes
            // through Add. For example, three items where two share a Date store two entries but
            // raise AddClipboardEvent three times.
            Clear();
            for (int i = 0; i < clipboard_items.Count; i++)
            {
                Add(clipboard_items[i]);
            }
        }
    }
}

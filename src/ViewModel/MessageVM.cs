/*
 * Keeps the current set of tip messages keyed by Guid and turns IPC traffic and UI actions into
 * events for the views. The single instance is created on first use and subscribes to IPCHelper's
 * receive events in its constructor. Incoming normal, progress and phone messages are upserted,
 * close notices remove entries, power messages are only forwarded, and a refresh replaces the
 * whole set. The dictionary is guarded by locker, and all events are raised after the lock is
 * released. UI replies are passed on through CommonTools, and a close click also removes the tip
 * locally.
 */
using MessageCenterUI.Common;
using MessageCenterUI.Model;
using System;
using System.Collections.Generic;

namespace MessageCenterUI.ViewModel
{
    class MessageVM
    {
        #region Single
        /// <summary>
        /// Created on the first GetInstance call. The constructor attaches the IPC handlers, so no
        /// message is tracked until GetInstance has been called once.
        /// </summary>
        private static MessageVM instance = null;
        public delegate void AddMessageEventHandler(TipsBase message);
        public event AddMessageEventHandler AddMessageEvent;
        public delegate void RemoveMessageEventHandler(string guid);
        public event RemoveMessageEventHandler RemoveMessageEvent;
        public delegate void RemovePhoneMessageEventHandler(TipsBase message);
        public event RemovePhoneMessageEventHandler RemovePhoneMessageEvent;
        public delegate void ClearMessageEventHandler();
        public event ClearMessageEventHandler ClearMessageEvent;
        public delegate void RefeshPowerMessageEventHandler(PowerMessage message);
        public event RefeshPowerMessageEventHandler RefeshPowerMessageEvent;
        public delegate void RemoveAppnameMessageEventHandler(string appname);
        public event RemoveAppnameMessageEventHandler RemoveAppnameMessageEvent;
        public static MessageVM GetInstance()
        {
            if (instance == null)
            {
                instance = new MessageVM();
            }
            return instance;
        }
        #endregion
        #region Member
        /// <summary>
        /// Current tips keyed by TipsBase.Guid; every read or write of this dictionary takes
        /// locker.
        /// </summary>
        private Dictionary<string, TipsBase> messages = new Dictionary<string, TipsBase>();
        private object locker = new object();
        #endregion
        #region Function
        private MessageVM()
        {
            IPCHelper.GetInstance().OnRecvNormalMessageEvent += MessageVM_OnRecvNormalMessageEvent;
            IPCHelper.GetInstance().OnRecvPhoneMessageEvent += MessageVM_OnRecvPhoneMessageEvent;
            IPCHelper.GetInstance().OnRecvPhoneMessageCloseEvent += MessageVM_OnRecvPhoneMessageCloseEvent;
            IPCHelper.GetInstance().OnRecvProgressMessageEvent += MessageVM_OnRecvProgressMessageEvent;
            IPCHelper.GetInstance().OnRecvPowerMessageEvent += MessageVM_OnRecvPowerMessageEvent;
            IPCHelper.GetInstance().OnRecvTipsCloseEvent += MessageVM_OnRecvTipsCloseEvent;
            IPCHelper.GetInstance().OnRecvRefreshMessageEvent += MessageVM_OnRecvRefreshMessageEvent;
        }
        /// <summary>
        /// Handles a UI action on a tip. A close click first calls CommonTools.SendUICloseTips and
        /// drops the tip from the local set; then every event, close included, is reported through
        /// SendMessageReply with its guid and para. All the other listed events only get that
        /// reply.
        /// </summary>
        public void SetUIReply(string guid, ConstDefine.REPLY_EVENT reply_event, string para = "")
        {
            LogTools.LOGGER_DEBUG("SetUIReply reply_event:" + reply_event.ToString() + " para:" + para);
            switch (reply_event)
            {
                case ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CLOSE_BTN:                //点击关闭
                    CommonTools.SendUICloseTips(guid);
                    Remove(guid);
                    break;
                case ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_ITEM:                     //点击条目
                    break;
                case ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_MAIN_BTN:                 //点击按钮
                    break;
                case ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_SUB_BTN:                  //点击按钮
                    break;
                case ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_FOLD_BTN:                 //点击折叠
                    break;
                case ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CONTENT_LINK:             //点击文字链接
                    break;
                case ConstDefine.REPLY_EVENT.REPLY_EVENT_TIPS_CREATE:                    //提示显示
                    break;
                case ConstDefine.REPLY_EVENT.REPLY_EVENT_TIPS_SHOW:                      //提示显示
                    break;
                case ConstDefine.REPLY_EVENT.REPLY_EVENT_TIPS_CLOSE:                     //提示关闭
                    break;
            }
            CommonTools.SendMessageReply(guid, reply_event, para);
        }
        /// <summary>
        /// Handles phone-tip actions. A select click forwards msgKey and msgType, while a close
        /// click uses para as the app name: it notifies views through RemoveAppnameMessageEvent and
        /// then sends the close. Any other event does nothing here, and unlike SetUIReply, no
        /// generic reply is sent.
        /// </summary>
        public void SetUIReplyPhone(string msgKey, ConstDefine.REPLY_EVENT reply_event, int msgType, string para = "")
        {
            LogTools.LOGGER_DEBUG("SetUIReply reply_event:" + reply_event.ToString() + " para:" + para);
            switch (reply_event)
            {
                case ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_SELECT_BTN_PHONE_MSG:           //关联选择按钮  
                    CommonTools.SendUISelectPhoneTips(msgKey, msgType);
                    break;
                case ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CLOSE_BTN_PHONE:                //关联关闭按钮
                    //点击关闭
                    if (RemoveAppnameMessageEvent != null)
                    {
                        RemoveAppnameMessageEvent(para);
                    }
                    CommonTools.SendUIClosePhoneTips(para);
                    break;
            }
        }
        private void Clear()
        {
            lock (locker)
            {
                messages.Clear();
            }
            if (ClearMessageEvent != null)
            {
                ClearMessageEvent();
            }
        }
        /// <summary>
        /// Returns true only if the guid was present. RemoveMessageEvent is raised either way, so
        /// views drop the tip even when this set never held it.
        /// </summary>
        private bool Remove(string guid)
        {
            bool bResult = false;
            lock (locker)
            {
                if (messages.ContainsKey(guid))
                {
                    bResult = true;
                    messages.Remove(guid);
                }
                else
                {
                    LogTools.LOGGER_DEBUG("guid:" + guid + " is not exist");
                }
            }
            if (RemoveMessageEvent != null)
            {
                RemoveMessageEvent(guid);
            }
            return bResult;
        }
        /// <summary>
        /// Performs the same removal by message.Guid and then also raises RemovePhoneMessageEvent
        /// with the whole message, after RemoveMessageEvent.
        /// </summary>
        private bool Remove(TipsBase message)
        {
            bool bResult = false;
            lock (locker)
            {
                if (messages.ContainsKey(message.Guid))
                {
                    bResult = true;
                    messages.Remove(message.Guid);
                }
                else
                {
                    LogTools.LOGGER_DEBUG("guid:" + message.Guid + " is not exist");
                }
            }
            if (RemoveMessageEvent != null)
            {
                RemoveMessageEvent(message.Guid);
            }
            if (RemovePhoneMessageEvent != null)
            {
                RemovePhoneMessageEvent(message);
            }
            return bResult;
        }
        /// <summary>
        /// Works as an upsert: a tip with an existing Guid replaces the stored one. AddMessageEvent
        /// fires for both new and replacing messages, and the result is always true.
        /// </summary>
        private bool Add(TipsBase message)
        {
            lock (locker)
            {
                if (!messages.ContainsKey(message.Guid))
                {
                    messages.Add(message.Guid, message);
                }
                else
                {
                    messages[message.Guid] = message;
                }
            }
            if (AddMessageEvent != null)
            {
                AddMessageEvent(message);
            }
            return true;
        }
        private void RefreshPower(PowerMessage message)
        {
            if (RefeshPowerMessageEvent != null)
            {
                RefeshPowerMessageEvent(message);
            }
        }
        #endregion
        #region Event
        private void MessageVM_OnRecvProgressMessageEvent(ProgressMessage message_progress)
        {
            Add(message_progress);
        }
        private void MessageVM_OnRecvNormalMessageEvent(NormalMessage message_normal)
        {
            Add(message_normal);
        }
        private void MessageVM_OnRecvPhoneMessageEvent(PhoneMessage message_phone)
        {
            Add(message_phone);
        }
        private void MessageVM_OnRecvPhoneMessageCloseEvent(PhoneMessage message_phone)
        {
            Remove(message_phone);
        }
        /// <summary>
        /// Power messages are not stored in the set; they are only passed on to
        /// RefeshPowerMessageEvent listeners.
        /// </summary>
        private void MessageVM_OnRecvPowerMessageEvent(PowerMessage message_power)
        {
            RefreshPower(message_power);
        }
        private void MessageVM_OnRecvTipsCloseEvent(CloseTipsMessage close_tips)
        {
            // The key removed is GuidDes, not the close message's own Guid.
            Remove(close_tips.GuidDes);
        }
        /// <summary>
        /// Rebuilds the set from a full snapshot. Clear raises ClearMessageEvent, then the normal
        /// items and after them the progress items are added one by one, each raising
        /// AddMessageEvent; for example, 2 normal items and 1 progress item give one clear event
        /// and three add events.
        /// </summary>
        private void MessageVM_OnRecvRefreshMessageEvent(IPCHelper.ListRefreshMessage message_items)
        {
            Clear();
            for (int i = 0; i < message_items.normal_items.Count; i++)
            {
                Add(message_items.normal_items[i]);
            }
            for (int i = 0; i < message_items.progress_items.Count; i++)
            {
                Add(message_items.progress_items[i]);
            }
        }
        #endregion
    }
}

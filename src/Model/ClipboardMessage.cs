/*
 * Clipboard entry shown as a tip: it adds an item type, a date string and a body to the shared
 * TipsBase state. It can be filled three ways: a full reflective copy from another
 * ClipboardMessage, a full copy from ClipboardMessage_IPC that also unmarshals the close-option
 * strings, or a partial update of only the three clipboard fields.
 */
using System.Collections.Generic;
using MessageCenterUI.ViewModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace MessageCenterUI.Model
{
    public class ClipboardMessage : TipsBase
    {
        #region Member
        private ConstDefine.CLIPBOARD_ITEM_TYPE itemType;
        private string date;
        private string body;
        #endregion
        #region get& set
        public ConstDefine.CLIPBOARD_ITEM_TYPE ItemType
        {
            get { return itemType; }
            set { itemType = value; OnPropertyChanged("ItemType"); }
        }
        public string Date
        {
            get { return date; }
            set { date = value; OnPropertyChanged("Date"); }
        }
        public string Body
        {
            get { return body; }
            set { body = value; OnPropertyChanged("Body"); }
        }
        #endregion
        #region Function
        public void CopyFromClipboardMessage(ClipboardMessage message)
        {
            // GetProperties also returns public properties inherited from TipsBase, so those are
            // copied too, each through its setter.
            foreach (var item in typeof(ClipboardMessage).GetProperties())
            {
                string property_name = item.Name;
                PropertyInfo info = typeof(ClipboardMessage).GetProperty(property_name, BindingFlags.Public | BindingFlags.Instance);
                info.SetValue(this, info.GetValue(message));
            }
        }
        public void CopyFromClipboardMessage_IPC(ConstDefine.ClipboardMessage_IPC message)
        {
            // Reset first so the loop below appends to an empty list rather than to options left
            // from an earlier copy.
            CloseOption = new List<string>();
            foreach (var item in typeof(ClipboardMessage).GetProperties())
            {
                string property_name = item.Name;
                if (property_name == "CloseOption")
                {
                    // CloseOptionLength says how many pointers in CloseOption are read, each as a
                    // UTF-16 string; for example, a length of 2 yields two list entries in array
                    // order.
                    for (int i = 0; i < message.CloseOptionLength; i++)
                    {
                        string tmp = Marshal.PtrToStringUni(message.CloseOption[i]);
                        CloseOption.Add(tmp);
                    }
                }
                else
                {
                    // Every other property, inherited ones included, needs a same-named public
                    // field on ClipboardMessage_IPC, or info_msg is null and SetValue throws.
                    PropertyInfo info = typeof(ClipboardMessage).GetProperty(property_name, BindingFlags.Public | BindingFlags.Instance);
                    FieldInfo info_msg = typeof(ConstDefine.ClipboardMessage_IPC).GetField(property_name, BindingFlags.Public | BindingFlags.Instance);
                    info.SetValue(this, info_msg.GetValue(message));
                }
            }
        }
        /// <summary>
        /// Touches only the clipboard fields, so the inherited TipsBase properties keep their
        /// current values.
        /// </summary>
        public void CopyFromClipboardUpdate_IPC(ConstDefine.ClipboardUpdate_IPC message)
        {
            ItemType = message.ItemType;
            Date = message.Date;
            Body = message.Body;
        }
        #endregion
    }
}

/*
 * Models a tip with body text, a progress value and a click action on top of the TipsBase
 * settings. CopyFromProgressMessage copies every public property from another instance by
 * reflection. CopyFromProgressMessage_IPC fills the object from ProgressMessage_IPC; it converts
 * only CloseOption from pointers and takes every other property from the IPC field of the same
 * name.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace MessageCenterUI.Model
{
    /// <summary>
    /// 带进度条的提示消息
    /// </summary>
    public class ProgressMessage : TipsBase
    {
        /// <summary>
        /// 正文文本
        /// </summary>
        private string contentTxt;

        /// <summary>
        /// 进度条进度
        /// </summary>
        private uint process = 0;

        /// <summary>
        /// 列表项点击回调类型
        /// </summary>
        private ConstDefine.ACTION_AFTER_CLICK actionItem;

        /// <summary>
        /// 正文文本
        /// </summary>
        public string ContentTxt
        {
            get { return contentTxt; }
            set
            {
                contentTxt = value;
                OnPropertyChanged("ContentTxt");
            }
        }

        /// <summary>
        /// 进度条进度
        /// </summary>
        public uint Process
        {
            get { return process; }
            set
            {
                process = value;
                OnPropertyChanged("Process");
            }
        }

        /// <summary>
        /// 列表项点击回调类型
        /// </summary>
        public ConstDefine.ACTION_AFTER_CLICK ActionItem
        {
            get { return actionItem; }
            set
            {
                actionItem = value;
                OnPropertyChanged("ActionItem");
            }
        }

        /// <summary>
        /// 从ProgressMessage拷贝属性
        /// </summary>
        /// <param name="message"></param>
        public void CopyFromProgressMessage(ProgressMessage message)
        {
            // Covers inherited properties too. CloseOption is assigned by reference, so both
            // messages share one list.
            foreach (PropertyInfo info in typeof(ProgressMessage).GetProperties())
            {
                var name = info.Name;
                PropertyInfo sourceInfo = typeof(ProgressMessage).GetProperty(name,
                    BindingFlags.Public | BindingFlags.Instance);
                sourceInfo.SetValue(this, sourceInfo.GetValue(message));
            }
        }

        /// <summary>
        /// 从ProgressMessage_IPC拷贝属性
        /// </summary>
        /// <param name="message"></param>
        public void CopyFromProgressMessage_IPC(ConstDefine.ProgressMessage_IPC message)
        {
            // Replaced before the loop so the CloseOption branch only appends. This assignment
            // notifies with an empty list.
            CloseOption = new List<string>();

            foreach (PropertyInfo info in typeof(ProgressMessage).GetProperties())
            {
                var name = info.Name;
                if (name == "CloseOption")
                {
                    // Reads CloseOptionLength pointers to UTF-16 strings; zero leaves the list
                    // empty.
                    for (int i = 0; i < message.CloseOptionLength; ++i)
                    {
                        string option = Marshal.PtrToStringUni(message.CloseOption[i]); //多字节转换为string
                        CloseOption.Add(option);
                    }
                }
                else
                {
                    // ContentTxt, Process, ActionItem and every inherited property except
                    // CloseOption need a same-named public field of an assignable type in
                    // ProgressMessage_IPC. Otherwise the null fieldInfo or SetValue throws.
                    PropertyInfo sourceInfo = typeof(ProgressMessage).GetProperty(name,
                        BindingFlags.Public | BindingFlags.Instance);
                    var fieldInfo = typeof(ConstDefine.ProgressMessage_IPC).GetField(name,
                        BindingFlags.Public | BindingFlags.Instance);
                    sourceInfo.SetValue(this, fieldInfo.GetValue(message));
                }
            }
        }
    }
}

/*
 * Models a tip with a list of DataItemType1 rows and a button text on top of the TipsBase
 * settings, and fills it from PowerMessage_IPC. The copy rebuilds CloseOption from pointers to
 * UTF-16 strings and Items from pointers to ITEM_DATA structures. Every other public property,
 * inherited ones included, is copied from the IPC field of the same name.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace MessageCenterUI.Model
{
    /// <summary>
    /// 手机电量低提示消息
    /// </summary>
    public class PowerMessage : TipsBase
    {
        /// <summary>
        /// Items列表项1
        /// </summary>
        private List<DataItemType1> items;

        /// <summary>
        /// buttonContent可选模式内容
        /// </summary>
        private string buttonContent;

        /// <summary>
        /// Items列表项1
        /// </summary>
        public List<DataItemType1> Items
        {
            get { return items; }
            set
            {
                items = value;
                OnPropertyChanged("Items");
            }
        }

        /// <summary>
        /// buttonContent可选模式内容
        /// </summary>
        public string ButtonContent
        {
            get { return buttonContent; }
            set
            {
                buttonContent = value;
                OnPropertyChanged("ButtonContent");
            }
        }

        /// <summary>
        /// 从PowerMessage_IPC拷贝属性
        /// </summary>
        /// <param name="message"></param>
        public void CopyFromPowerMessage_IPC(ConstDefine.PowerMessage_IPC message)
        {
            // Both lists are replaced first, so the loop only appends. These assignments notify
            // with empty lists, and the later Add calls notify nothing.
            CloseOption = new List<string>();
            Items = new List<DataItemType1>();

            foreach (PropertyInfo info in typeof(PowerMessage).GetProperties())
            {
                // Each case reads only from message, so the property order GetProperties returns
                // does not matter.
                var name = info.Name;
                switch (name)
                {
                    case "CloseOption":
                        for (int i = 0; i < message.CloseOptionLength; ++i)
                        {
                            string option = Marshal.PtrToStringUni(message.CloseOption[i]); //多字节转换为string
                            CloseOption.Add(option);
                        }

                        break;
                    case "Items":
                        // Reads ItemsLength pointers, and each must point to a full ITEM_DATA; a
                        // length of zero leaves Items empty.
                        for (int i = 0; i < message.ItemsLength; ++i)
                        {
                            var item =
                                (ConstDefine.ITEM_DATA) Marshal.PtrToStructure(message.Items[i], typeof(ConstDefine.ITEM_DATA));
                            var new_item = new DataItemType1();
                            // Copies the seven DataItemType1 properties from the ITEM_DATA fields
                            // of the same names; a missing field makes the copy throw.
                            foreach (PropertyInfo info_temp in typeof(DataItemType1).GetProperties())
                            //强制从IPC结构转换为DataItemType1结构
                            {
                                var info_temp_new = typeof(DataItemType1).GetProperty(info_temp.Name,
                                    BindingFlags.Public | BindingFlags.Instance);
                                var fieldInfo_temp =
                                    typeof(ConstDefine.ITEM_DATA).GetField(info_temp.Name,
                                        BindingFlags.Public | BindingFlags.Instance);
                                info_temp_new.SetValue(new_item, fieldInfo_temp.GetValue(item));
                            }
                            Items.Add(new_item);
                        }
                        break;
                    default: //相同数据结构的属性拷贝
                        // ButtonContent and every inherited property other than CloseOption need a
                        // same-named public field in PowerMessage_IPC with an assignable type, or
                        // the copy throws.
                        PropertyInfo sourceInfo = typeof(PowerMessage).GetProperty(name,
                            BindingFlags.Public | BindingFlags.Instance);
                        var fieldInfo = typeof(ConstDefine.PowerMessage_IPC).GetField(name,
                            BindingFlags.Public | BindingFlags.Instance);
                        sourceInfo.SetValue(this, fieldInfo.GetValue(message));
                        break;
                }
            }
        }
    }
}

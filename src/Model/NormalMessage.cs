/*
 * Models a general push tip with body text, two buttons, a description, two item lists and a fold
 * state, on top of the TipsBase settings. CopyFromNormalMessage copies every public property from
 * another instance by reflection. CopyFromNormalMessage_IPC builds the object from
 * NormalMessage_IPC: it rebuilds the close options and both item lists from arrays of unmanaged
 * pointers, and every other property takes the same-named field of the IPC structure. Each
 * assignment made through a property raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace MessageCenterUI.Model
{
    /// <summary>
    /// 普通推送提示消息
    /// </summary>
    public class NormalMessage : TipsBase
    {
        private string contentTxt = "";
        private bool contentShowhtml;
        private string bottomTxt = "";

        private string btnTxt = "";
        private string btnSubTxt = "";
        private string des = "";
        /// <summary>
        /// The three click actions, DesLevel and FoldStatus start at their NONE members, and
        /// contentShowhtml starts false.
        /// </summary>
        private ConstDefine.TIPS_LEVEL desLevel = ConstDefine.TIPS_LEVEL.TIPS_LEVEL_NONE;

        /// <summary>
        /// Both lists stay null until assigned. The IPC copy always assigns new ones, even when
        /// their lengths are zero.
        /// </summary>
        private List<DataItemType1> items;
        private List<DataItemType2> itemsTxt;

        private ConstDefine.ACTION_AFTER_CLICK actionBtnMain = ConstDefine.ACTION_AFTER_CLICK.ACTION_AFTER_CLICK_NONE;

        private ConstDefine.ACTION_AFTER_CLICK actionBtnSub =
            ConstDefine.ACTION_AFTER_CLICK.ACTION_AFTER_CLICK_NONE;

        private ConstDefine.ACTION_AFTER_CLICK actionItem = ConstDefine.ACTION_AFTER_CLICK.ACTION_AFTER_CLICK_NONE;
        private ConstDefine.FOLD_STATUS foldStatus = ConstDefine.FOLD_STATUS.FOLD_STATUS_NONE;

  
        /// <summary>
        /// 内容文本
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
        /// 是否解析处理内容为html格式
        /// </summary>
        public bool ContentShowhtml
        {
            get { return contentShowhtml; }
            set
            {
                contentShowhtml = value;
                OnPropertyChanged("ContentShowhtml");
            }
        }

        /// <summary>
        /// 最下面问题1显示文本
        /// </summary>
        public string BottomTxt
        {
            get { return bottomTxt; }
            set
            {
                bottomTxt = value;
                OnPropertyChanged("BottomTxt");
            }
        }

        /// <summary>
        /// 主按钮显示文本
        /// </summary>
        public string BtnTxt
        {
            get { return btnTxt; }
            set
            {
                btnTxt = value;
                OnPropertyChanged("BtnTxt");
            }
        }

        /// <summary>
        /// 副按钮显示文本
        /// </summary>
        public string BtnSubTxt
        {
            get { return btnSubTxt; }
            set
            {
                btnSubTxt = value;
                OnPropertyChanged("BtnSubTxt");
            }
        }

        /// <summary>
        /// 右下角新增描述
        /// </summary>
        public string Des
        {
            get { return des; }
            set
            {
                des = value;
                OnPropertyChanged("Des");
            }
        }

        public ConstDefine.TIPS_LEVEL DesLevel
        {
            get
            {
                return desLevel;
            }
            set
            {
                desLevel = value;
                OnPropertyChanged("DesLevel");
            }
        }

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
        /// ItemsTxt列表项2
        /// </summary>
        public List<DataItemType2> ItemsTxt
        {
            get { return itemsTxt; }
            set
            {
                itemsTxt = value;
                OnPropertyChanged("ItemsTxt");
            }
        }

        /// <summary>
        /// 主按钮点击回调类型
        /// </summary>
        public ConstDefine.ACTION_AFTER_CLICK ActionBtnMain
        {
            get { return actionBtnMain; }
            set
            {
                actionBtnMain = value;
                OnPropertyChanged("ActionBtnMain");
            }
        }

        /// <summary>
        /// 副按钮点击回调类型
        /// </summary>
        public ConstDefine.ACTION_AFTER_CLICK ActionBtnSub
        {
            get { return actionBtnSub; }
            set
            {
                actionBtnSub = value;
                OnPropertyChanged("ActionBtnSub");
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
        /// 收纳状态
        /// </summary>
        public ConstDefine.FOLD_STATUS FoldStatus
        {
            get { return foldStatus; }
            set
            {
                foldStatus = value;
                OnPropertyChanged("FoldStatus");
            }
        }


        /// <summary>
        /// 从NormalMessage拷贝属性
        /// </summary>
        /// <param name="message"></param>
        public void CopyFromNormalMessage(NormalMessage message)
        {
            // Includes inherited properties, so ID, Guid and all TipsBase settings are copied too.
            // Items, ItemsTxt and CloseOption are assigned by reference, so both messages share
            // the same lists afterward.
            foreach (PropertyInfo info in typeof(NormalMessage).GetProperties())
            {
                var name = info.Name;
                PropertyInfo sourceInfo = typeof(NormalMessage).GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                sourceInfo.SetValue(this, sourceInfo.GetValue(message));
            }
        }

        /// <summary>
        /// 从Normal_MessageIPC拷贝属性
        /// </summary>
        /// <param name="message"></param>
        public void CopyFromNormalMessage_IPC(ConstDefine.NormalMessage_IPC message)
        {
            // The three lists are replaced before the loop, so their cases only append. Each
            // assignment raises PropertyChanged while its list is still empty, and the later Add
            // calls on List<T> raise nothing.
            CloseOption = new List<string>();
            Items = new List<DataItemType1>();
            ItemsTxt = new List<DataItemType2>();

            // Each case reads only from message, so the order GetProperties returns does not
            // matter.
            foreach (PropertyInfo info in typeof(NormalMessage).GetProperties())
            {
                var name = info.Name;
                switch (name)
                {
                    case "CloseOption":
                        // Up to CloseOptionLength entries are read, so the pointer array must hold
                        // at least that many; zero leaves the list empty.
                        for (int i = 0; i < message.CloseOptionLength; ++i)
                        {
                            string option = Marshal.PtrToStringUni(message.CloseOption[i]); //多字节转换为string
                            CloseOption.Add(option);
                        }

                        break;
                    case "Items":
                        for (int i = 0; i < message.ItemsLength; ++i)
                        {
                            // PtrToStructure copies the native ITEM_DATA at that pointer into a
                            // managed value, so each pointer must refer to a full ITEM_DATA.
                            var item = (ConstDefine.ITEM_DATA) Marshal.PtrToStructure(message.Items[i], typeof(ConstDefine.ITEM_DATA));
                            var new_item = new DataItemType1();
                            // Every public property of DataItemType1 takes the ITEM_DATA field of
                            // the same name. With ItemsLength 2, this inner loop runs twice, over
                            // seven properties each time. A property without a matching field
                            // leaves fieldInfo_temp null, and the copy throws.
                            foreach (PropertyInfo info_temp in typeof(DataItemType1).GetProperties())//强制从IPC结构转换为DataItemType1结构
                            {
                                var info_temp_new = typeof(DataItemType1).GetProperty(info_temp.Name, BindingFlags.Public | BindingFlags.Instance);
  
                               var fieldInfo_temp = typeof(ConstDefine.ITEM_DATA).GetField(info_temp.Name, BindingFlags.Public | BindingFlags.Instance);
                                // The value is read from the local copy item, not from native
                                // memory.
                                info_temp_new.SetValue(new_item, fieldInfo_temp.GetValue(item));
                            }
                            Items.Add(new_item);
                        }
                        break;
                    case "ItemsTxt":
                        for (int i = 0; i < message.ItemsTxtLength; ++i)
                        {
                            // Applies the same conversion to ITEM_DATA_TXT, covering Title and
                            // Description.
                            var item = (ConstDefine.ITEM_DATA_TXT) Marshal.PtrToStructure(message.ItemsTxt[i], typeof(ConstDefine.ITEM_DATA_TXT));
                            var new_item = new DataItemType2();
                            foreach (PropertyInfo info_temp in typeof(DataItemType2).GetProperties())//强制从IPC结构转换为DataItemType2结构
                            {
                                var info_temp_new = typeof(DataItemType2).GetProperty(info_temp.Name, BindingFlags.Public | BindingFlags.Instance);

                               var fieldInfo_temp = typeof(ConstDefine.ITEM_DATA_TXT).GetField(info_temp.Name, BindingFlags.Public | BindingFlags.Instance);
                                info_temp_new.SetValue(new_item, fieldInfo_temp.GetValue(item));
                            }
                            ItemsTxt.Add(new_item);
                        }
                        break;
                    default://相同数据结构的属性拷贝
                        // All remaining properties, including ContentTxt, the button texts and
                        // actions, FoldStatus and every inherited one, need a public field with
                        // the same name and an assignable type in NormalMessage_IPC, or the copy
                        // throws.
                        PropertyInfo sourceInfo = typeof(NormalMessage).GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                        var fieldInfo = typeof(ConstDefine.NormalMessage_IPC).GetField(name, BindingFlags.Public | BindingFlags.Instance);
                        sourceInfo.SetValue(this, fieldInfo.GetValue(message));
                        break;
                }
            }
        }
    }
}

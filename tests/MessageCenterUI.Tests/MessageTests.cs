using System.Collections.Generic;
using MessageCenterUI.Model;
using MessageCenterUI.ViewModel;
using Xunit;

namespace MessageCenterUI.Tests
{
    public class MessageTests
    {
        private static ConstDefine.NormalMessage_IPC NormalNotice(string guid)
        {
            ConstDefine.NormalMessage_IPC message = new ConstDefine.NormalMessage_IPC();
            message.Guid = guid;
            message.Timestamp = 1700000000000;
            message.Level = ConstDefine.TIPS_LEVEL.TIPS_LEVEL_ERROR;
            message.Type = ConstDefine.TIPS_TYPE.TIPS_TYPE_NORMAL;
            message.GuidDes = "";
            message.TitleIcon = "";
            message.TitleTxt = "Disk almost full";
            message.ContentTxt = "Free some space";
            message.BottomTxt = "";
            message.BtnTxt = "Clean";
            message.BtnSubTxt = "";
            message.Des = "";
            message.CloseOption = Service.Pointers(10, Service.Text("Not today"), Service.Text("Never"));
            message.CloseOptionLength = 2;
            ConstDefine.ITEM_DATA item = new ConstDefine.ITEM_DATA();
            item.Name = "Downloads";
            item.IconPath = "img/folder.png";
            item.LabelTxt = "12 GB";
            item.LabelRemark = "old files";
            item.SelectStatus = ConstDefine.SELECT_STATUS.SELECT_STATUS_TRUE;
            message.Items = Service.Pointers(1024, Service.Struct(item));
            message.ItemsLength = 1;
            message.ItemsTxt = Service.Pointers(1024);
            message.ActionBtnMain = ConstDefine.ACTION_AFTER_CLICK.ACTION_AFTER_CLICK_CLOSE_MAINWND;
            message.FoldStatus = ConstDefine.FOLD_STATUS.FOLD_STATUS_FOLD;
            return message;
        }

        [Fact]
        public void NormalNoticeIsShownAndClosedByTheUser()
        {
            var send = Service.Callback<IPCHelper.NormalMessageCallback>("RegisterNormalMessageCallback");
            List<TipsBase> added = new List<TipsBase>();
            List<string> removed = new List<string>();
            MessageVM.AddMessageEventHandler on_add = message => added.Add(message);
            MessageVM.RemoveMessageEventHandler on_remove = guid => removed.Add(guid);
            MessageVM.GetInstance().AddMessageEvent += on_add;
            MessageVM.GetInstance().RemoveMessageEvent += on_remove;
            try
            {
                send(NormalNotice("normal-1"));

                NormalMessage shown = Assert.IsType<NormalMessage>(Assert.Single(added));
                Assert.Equal("normal-1", shown.Guid);
                Assert.Equal("Disk almost full", shown.TitleTxt);
                Assert.Equal("Free some space", shown.ContentTxt);
                Assert.Equal(new[] { "Not today", "Never" }, shown.CloseOption);
                DataItemType1 item = Assert.Single(shown.Items);
                Assert.Equal("Downloads", item.Name);
                Assert.Equal("12 GB", item.LabelTxt);
                Assert.Equal(ConstDefine.SELECT_STATUS.SELECT_STATUS_TRUE, item.SelectStatus);
                Assert.Empty(shown.ItemsTxt);
                Assert.Equal(ConstDefine.FOLD_STATUS.FOLD_STATUS_FOLD, shown.FoldStatus);

                MessageVM.GetInstance().SetUIReply("normal-1", ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CLOSE_BTN);

                Assert.Equal(new[] { "normal-1" }, removed);
                List<string[]> calls = Service.Journal();
                Assert.Contains(calls, call => call[0] == "SendUICloseTips" && call[1] == "normal-1");
                Assert.Contains(calls, call => call[0] == "SendMessageReply" && call[1] == "normal-1"
                    && call[2] == ((int)ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CLOSE_BTN).ToString());
            }
            finally
            {
                MessageVM.GetInstance().AddMessageEvent -= on_add;
                MessageVM.GetInstance().RemoveMessageEvent -= on_remove;
            }
        }
    }
}

/*
 * Sends normal, progress and power notices to the message view model through the callbacks it
 * registers, and checks the models it raises. The builders fill IPC records with pointer blocks
 * and their lengths. The tests check that fields reach the models and that a user close removes
 * the card and sends a close and a reply. They also check that the service closes the card named
 * by GuidDes, and that a resync clears first and adds normal notices before progress ones.
 */
using System.Collections.Generic;
using System.Linq;
using MessageCenterUI.Model;
using MessageCenterUI.ViewModel;
using Xunit;

namespace MessageCenterUI.Tests
{
    public class MessageTests
    {
        /// <summary>
        /// Builds one selectable list row, shared by normal and power notices.
        /// </summary>
        private static ConstDefine.ITEM_DATA Item(string name)
        {
            ConstDefine.ITEM_DATA item = new ConstDefine.ITEM_DATA();
            item.Name = name;
            item.IconPath = "img/app.png";
            item.LabelTxt = "12 GB";
            item.LabelRemark = "old files";
            item.SelectStatus = ConstDefine.SELECT_STATUS.SELECT_STATUS_TRUE;
            return item;
        }

        /// <summary>
        /// Builds an error notice with two close options, one row, no row texts and a folded state,
        /// so every mapped field has a value to check.
        /// </summary>
        private static ConstDefine.NormalMessage_IPC NormalNotice(string guid)
        {
            ConstDefine.NormalMessage_IPC message = new ConstDefine.NormalMessage_IPC();
            message.Guid = guid;
            message.Timestamp = 1700000000000;
            message.Level = ConstDefine.TIPS_LEVEL.TIPS_LEVEL_ERROR;
            message.Type = ConstDefine.TIPS_TYPE.TIPS_TYPE_NORMAL;
            message.TitleTxt = "Disk almost full";
            message.ContentTxt = "Free some space";
            // The two strings with CloseOptionLength 2 come back as CloseOption, in order.
            message.CloseOption = Service.Pointers(10, Service.Text("Not today"), Service.Text("Never"));
            message.CloseOptionLength = 2;
            message.Items = Service.Pointers(1024, Service.Struct(Item("Downloads")));
            message.ItemsLength = 1;
            // A block with no entries and no length set yields an empty ItemsTxt.
            message.ItemsTxt = Service.Pointers(1024);
            message.FoldStatus = ConstDefine.FOLD_STATUS.FOLD_STATUS_FOLD;
            return message;
        }

        public static ConstDefine.ProgressMessage_IPC ProgressNotice(string guid)
        {
            ConstDefine.ProgressMessage_IPC message = new ConstDefine.ProgressMessage_IPC();
            message.Guid = guid;
            message.Type = ConstDefine.TIPS_TYPE.TIPS_TYPE_PROCESS;
            message.TitleTxt = "Updating drivers";
            message.ContentTxt = "Installing the audio driver";
            message.Process = 42;
            message.CloseOption = Service.Pointers(10);
            return message;
        }

        /// <summary>
        /// The app list sets both the rows and ItemsLength, so a call with no apps, as the resync
        /// test makes, gives an empty list.
        /// </summary>
        public static ConstDefine.PowerMessage_IPC PowerNotice(string guid, params string[] apps)
        {
            ConstDefine.PowerMessage_IPC message = new ConstDefine.PowerMessage_IPC();
            message.Guid = guid;
            message.Type = ConstDefine.TIPS_TYPE.TIPS_TYPE_POWER;
            message.CloseOption = Service.Pointers(10);
            message.Items = Service.Pointers(1024, apps.Select(app => Service.Struct(Item(app))).ToArray());
            message.ItemsLength = apps.Length;
            message.ButtonContent = "Optimize";
            return message;
        }

        [Fact]
        public void NormalNoticeIsShownAndClosedByTheUser()
        {
            var send = Service.Callback<IPCHelper.NormalMessageCallback>("RegisterNormalMessageCallback");
            using (Recorder events = new Recorder(MessageVM.GetInstance()))
            {
                send(NormalNotice("normal-1"));

                // The event carries the TipsBase type; the concrete model here is NormalMessage.
                NormalMessage shown = Assert.IsType<NormalMessage>(Assert.Single(events.Of<TipsBase>("AddMessageEvent")));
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

                // A user close removes the card and sends SendUICloseTips and SendMessageReply
                // with the reply event number. Only membership is asserted, not their order.
                MessageVM.GetInstance().SetUIReply("normal-1", ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CLOSE_BTN);

                Assert.Equal(new[] { "normal-1" }, events.Of<string>("RemoveMessageEvent"));
                List<string[]> calls = Service.Journal();
                Assert.Contains(calls, call => call[0] == "SendUICloseTips" && call[1] == "normal-1");
                Assert.Contains(calls, call => call[0] == "SendMessageReply" && call[1] == "normal-1"
                    && call[2] == ((int)ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CLOSE_BTN).ToString());
            }
        }

        [Fact]
        public void ProgressNoticeIsShownAndClosedByTheService()
        {
            var send = Service.Callback<IPCHelper.ProgressMessageCallback>("RegisterProgressMessageCallback");
            var close = Service.Callback<IPCHelper.TipsCloseCallback>("RegisterTipsCloseCallback");
            using (Recorder events = new Recorder(MessageVM.GetInstance()))
            {
                send(ProgressNotice("progress-1"));

                ProgressMessage shown = Assert.IsType<ProgressMessage>(Assert.Single(events.Of<TipsBase>("AddMessageEvent")));
                // Process 42 arrives as the unsigned value 42u.
                Assert.Equal(42u, shown.Process);
                Assert.Equal("Installing the audio driver", shown.ContentTxt);

                // The close record's own Guid differs from the card's; the card removed is the one
                // named in GuidDes.
                ConstDefine.TipsCloseUpdate_IPC message = new ConstDefine.TipsCloseUpdate_IPC();
                message.Guid = "close-1";
                message.UpdateType = ConstDefine.UPDATE_TYPE.UPDATE_TYPE_TIPS_CLOSE;
                message.GuidDes = "progress-1";
                close(message);

                Assert.Equal(new[] { "progress-1" }, events.Of<string>("RemoveMessageEvent"));
            }
        }

        [Fact]
        public void ResyncClearsThenAddsNormalBeforeProgressThenRefreshesPower()
        {
            var sync = Service.Callback<IPCHelper.UISyncMessageCallback>("RegisterUISyncMessageCallback");
            ConstDefine.UISyncMessage_IPC message = new ConstDefine.UISyncMessage_IPC();
            message.ProgressItems = Service.Pointers(1024, Service.Struct(ProgressNotice("sync-progress")));
            message.ProgressItemsLength = 1;
            message.NormalItems = Service.Pointers(1024, Service.Struct(NormalNotice("sync-normal-1")), Service.Struct(NormalNotice("sync-normal-2")));
            message.NormalItemsLength = 2;
            message.PowerItem = Service.Struct(PowerNotice("sync-power"));
            using (Recorder events = new Recorder(MessageVM.GetInstance()))
            {
                sync(message);

                // The record lists progress before normal items, yet both normal notices are added
                // first. The power notice comes last, as a refresh rather than an add.
                Assert.Equal(new[] { "ClearMessageEvent", "AddMessageEvent", "AddMessageEvent", "AddMessageEvent", "RefeshPowerMessageEvent" }, events.Names);
                Assert.Equal(new[] { "sync-normal-1", "sync-normal-2", "sync-progress" }, events.Of<TipsBase>("AddMessageEvent").Select(shown => shown.Guid));
                Assert.Equal("sync-power", Assert.Single(events.Of<PowerMessage>("RefeshPowerMessageEvent")).Guid);
            }
        }

        [Fact]
        public void ResyncWithoutPowerNoticeRaisesNoPowerEvent()
        {
            var sync = Service.Callback<IPCHelper.UISyncMessageCallback>("RegisterUISyncMessageCallback");
            ConstDefine.UISyncMessage_IPC message = new ConstDefine.UISyncMessage_IPC();
            // An empty progress block and an unset PowerItem mean nothing is added for progress
            // and no RefeshPowerMessageEvent is raised.
            message.ProgressItems = Service.Pointers(1024);
            message.NormalItems = Service.Pointers(1024, Service.Struct(NormalNotice("sync-only-normal")));
            message.NormalItemsLength = 1;
            using (Recorder events = new Recorder(MessageVM.GetInstance()))
            {
                sync(message);

                Assert.Equal(new[] { "ClearMessageEvent", "AddMessageEvent" }, events.Names);
                Assert.Equal("sync-only-normal", Assert.Single(events.Of<TipsBase>("AddMessageEvent")).Guid);
            }
        }
    }
}

/*
 * Drives phone messages and phone status through the message and common view models. Bytes copies
 * a byte array into unmanaged memory for the icon fields. The tests check how icon buffers and
 * post times are read and how the service closes a message. They also check what a user select or
 * app close sends, and when a disconnect event is raised.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MessageCenterUI.Model;
using MessageCenterUI.ViewModel;
using Xunit;

namespace MessageCenterUI.Tests
{
    public class PhoneTests
    {
        private static IntPtr Bytes(byte[] bytes)
        {
            // The returned block is read by the view model using the matching size field, not the
            // array length.
            IntPtr pointer = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, pointer, bytes.Length);
            return pointer;
        }

        [Fact]
        public void PhoneMessageArrivesWithItsIconsAndIsClosedByTheService()
        {
            var send = Service.Callback<IPCHelper.PhoneMessageCallback>("RegisterPhoneMessageCallback");
            var close = Service.Callback<IPCHelper.PhoneMessageCloseCallback>("RegisterPhoneMessageCloseCallback");
            ConstDefine.PhoneMessage_IPC message = new ConstDefine.PhoneMessage_IPC();
            message.Guid = "phone-1";
            message.Type = ConstDefine.TIPS_TYPE.TIPS_TYPE_PHONE;
            message.CloseOption = Service.Pointers(10);
            message.MsgAppName = "Chat";
            message.MsgKey = "chat|42";
            message.MsgType = 3;
            message.MsgContent = "See you\nat six";
            message.MsgPostTime = 1700000000999;
            message.MsgIconPath = Bytes(new byte[] { 1, 2, 3, 4, 5 });
            // Only the size counts: five bytes are written, but size 3 copies 1, 2, 3.
            message.MsgIconPathSize = 3;
            message.LargeIconPath = Bytes(new byte[] { 9, 8 });
            message.LargeIconPathSize = 2;
            using (Recorder events = new Recorder(MessageVM.GetInstance()))
            {
                send(message);

                PhoneMessage shown = Assert.IsType<PhoneMessage>(Assert.Single(events.Of<TipsBase>("AddMessageEvent")));
                Assert.Equal("Chat", shown.MsgAppName);
                Assert.Equal("chat|42", shown.MsgKey);
                Assert.Equal(new byte[] { 1, 2, 3 }, shown.MsgIconPath);
                Assert.Equal(new byte[] { 9, 8 }, shown.LargeIconPath);
                // The post time 1700000000999 becomes 1700000000, whole seconds with the 999
                // milliseconds dropped.
                Assert.Equal(1700000000, shown.MsgPostTime);

                // The same record closes the message: the card goes by Guid, and
                // RemovePhoneMessageEvent carries the message with its MsgKey.
                close(message);

                Assert.Equal(new[] { "phone-1" }, events.Of<string>("RemoveMessageEvent"));
                Assert.Equal("chat|42", ((PhoneMessage)Assert.Single(events.Of<TipsBase>("RemovePhoneMessageEvent"))).MsgKey);

                // A message without icons comes with null pointers and zero sizes.
                message.MsgIconPath = IntPtr.Zero;
                message.MsgIconPathSize = 0;
                message.LargeIconPath = IntPtr.Zero;
                message.LargeIconPathSize = 0;
                send(message);

                PhoneMessage plain = (PhoneMessage)events.Of<TipsBase>("AddMessageEvent")[1];
                // Null pointers with zero sizes give empty arrays, not null.
                Assert.Empty(plain.MsgIconPath);
                Assert.Empty(plain.LargeIconPath);
            }
        }

        [Fact]
        public void UserSelectsAMessageAndClosesAnApp()
        {
            Service.Start();
            Service.Journal();
            using (Recorder events = new Recorder(MessageVM.GetInstance()))
            {
                // A select sends the key and the type and raises no view event.
                MessageVM.GetInstance().SetUIReplyPhone("chat|42", ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_SELECT_BTN_PHONE_MSG, 3);
                Assert.Equal(new[] { "SendUISelectPhoneTips", "chat|42", "3" }, Assert.Single(Service.Journal()));
                Assert.Empty(events.Names);

                // Closing an app needs only its name: it raises RemoveAppnameMessageEvent and
                // sends SendUIClosePhoneTips with that name.
                MessageVM.GetInstance().SetUIReplyPhone("", ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_CLOSE_BTN_PHONE, 0, "Chat");
                Assert.Equal(new[] { "Chat" }, events.Of<string>("RemoveAppnameMessageEvent"));
                Assert.Equal(new[] { "SendUIClosePhoneTips", "Chat" }, Assert.Single(Service.Journal()));
            }
        }

        [Fact]
        public void DisconnectIsRaisedOnlyWhenAConnectedPhoneGoesAway()
        {
            var send = Service.Callback<IPCHelper.PhoneStatusCallback>("RegisterPhoneStatusCallback");
            using (Recorder events = new Recorder(CommonVM.GetInstance()))
            {
                foreach (ConstDefine.PHONE_STATUS status in new[] { ConstDefine.PHONE_STATUS.Connected, ConstDefine.PHONE_STATUS.Disconnected, ConstDefine.PHONE_STATUS.Disconnected })
                {
                    ConstDefine.PhoneStatusMessage_IPC message = new ConstDefine.PhoneStatusMessage_IPC();
                    message.Status = status;
                    send(message);
                }

                // Connected, then two disconnects: only the first disconnect after a connection
                // raises OnRecvPhoneDisconnectedEvent, ahead of its status event, and every
                // message raises a status event.
                Assert.Equal(new[] { "OnRecvPhoneStatusEvent", "OnRecvPhoneDisconnectedEvent", "OnRecvPhoneStatusEvent", "OnRecvPhoneStatusEvent" }, events.Names);
            }
        }
    }
}

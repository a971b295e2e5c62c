/*
 * Feeds the clipboard view model through the callbacks it registers with the service, and checks
 * the events it raises and the calls it sends back. Update and Item build the IPC records, and
 * Resync delivers a full snapshot. Service.Journal returns the calls made since its previous call,
 * so a test calls it once to drain earlier calls before acting.
 */
using System.Linq;
using MessageCenterUI.Model;
using MessageCenterUI.ViewModel;
using Xunit;

namespace MessageCenterUI.Tests
{
    public class ClipboardTests
    {
        /// <summary>
        /// Builds one incremental change: is_add chooses adding or removing, and date is the value
        /// the remove event carries.
        /// </summary>
        private static ConstDefine.ClipboardUpdate_IPC Update(bool is_add, string date)
        {
            ConstDefine.ClipboardUpdate_IPC update = new ConstDefine.ClipboardUpdate_IPC();
            update.UpdateType = ConstDefine.UPDATE_TYPE.UPDATE_TYPE_CLIPBOARD;
            update.IsAdd = is_add;
            update.ItemType = ConstDefine.CLIPBOARD_ITEM_TYPE.CLIPBOARD_ITEM_TYPE_TXT_AND_IMAGE;
            update.Date = date;
            update.Body = "copied on the phone";
            return update;
        }

        private static ConstDefine.ClipboardMessage_IPC Item(string guid, string date)
        {
            ConstDefine.ClipboardMessage_IPC item = new ConstDefine.ClipboardMessage_IPC();
            item.Guid = guid;
            item.Type = ConstDefine.TIPS_TYPE.TIPS_TYPE_CLIPBOARD;
            item.CloseOption = Service.Pointers(10);
            item.Date = date;
            item.Body = "text of " + guid;
            return item;
        }

        /// <summary>
        /// Sends a snapshot as a pointer block of marshalled items plus their count, through the
        /// callback registered under RegisterUISyncClipboardCallback.
        /// </summary>
        private static void Resync(params ConstDefine.ClipboardMessage_IPC[] items)
        {
            ConstDefine.UISyncClipboard_IPC message = new ConstDefine.UISyncClipboard_IPC();
            message.ClipboardItems = Service.Pointers(1024, items.Select(item => Service.Struct(item)).ToArray());
            message.ClipboardItemsLength = items.Length;
            Service.Callback<IPCHelper.UISyncClipboardCallback>("RegisterUISyncClipboardCallback")(message);
        }

        [Fact]
        public void UpdatesAddAndRemoveAndResyncReplacesAll()
        {
            var update = Service.Callback<IPCHelper.UpdateClipboardCallback>("RegisterUpdateClipboardCallback");
            using (Recorder events = new Recorder(ClipboardVM.GetInstance()))
            {
                ConstDefine.ListClipboardUpdate_IPC list = new ConstDefine.ListClipboardUpdate_IPC();
                // An add and a remove for the same date in one list raise their events in list
                // order.
                list.Items = Service.Pointers(1024, Service.Struct(Update(true, "20231114221320123")), Service.Struct(Update(false, "20231114221320123")));
                list.ItemsLength = 2;
                update(list);

                Assert.Equal(new[] { "AddClipboardEvent", "RemoveClipboardEvent" }, events.Names);
                ClipboardMessage added = Assert.Single(events.Of<ClipboardMessage>("AddClipboardEvent"));
                Assert.Equal("20231114221320123", added.Date);
                Assert.Equal("copied on the phone", added.Body);
                Assert.Equal(ConstDefine.CLIPBOARD_ITEM_TYPE.CLIPBOARD_ITEM_TYPE_TXT_AND_IMAGE, added.ItemType);
                Assert.Equal(new[] { "20231114221320123" }, events.Of<string>("RemoveClipboardEvent"));

                Resync(Item("clip-1", "20231114221320001"), Item("clip-2", "20231114221320002"));

                // Skip(2) passes over the two events from the update. A resync clears first, then
                // adds each item in snapshot order.
                Assert.Equal(new[] { "ClearClipboardEvent", "AddClipboardEvent", "AddClipboardEvent" }, events.Names.Skip(2));
                Assert.Equal(new[] { "clip-1", "clip-2" }, events.Of<ClipboardMessage>("AddClipboardEvent").Skip(1).Select(item => item.Guid));
            }
        }

        [Fact]
        public void UserRemovesAnItemAndClearsAll()
        {
            // Seeding clip-3 lets the remove by date find the guid that SendUICloseTips needs. The
            // Journal call drains earlier calls.
            Resync(Item("clip-3", "20231114221320003"));
            Service.Journal();
            using (Recorder events = new Recorder(ClipboardVM.GetInstance()))
            {
                // Removing by date raises the remove event with that date and sends two calls:
                // close tips for the matching guid, then the reply with the event number and the
                // date.
                ClipboardVM.GetInstance().SetUIReply(ConstDefine.CLIPBOARD_REPLY_EVENT.CLIPBOARD_REPLY_EVENT_REMOVE, "20231114221320003");

                Assert.Equal(new[] { "20231114221320003" }, events.Of<string>("RemoveClipboardEvent"));
                Assert.Equal(new[]
                {
                    new[] { "SendUICloseTips", "clip-3" },
                    new[] { "SendClipboardReply", ((int)ConstDefine.CLIPBOARD_REPLY_EVENT.CLIPBOARD_REPLY_EVENT_REMOVE).ToString(), "20231114221320003" },
                }, Service.Journal());

                // Clear takes no date, so its reply carries an empty string after
                // SendClipboardClear.
                ClipboardVM.GetInstance().SetUIReply(ConstDefine.CLIPBOARD_REPLY_EVENT.CLIPBOARD_REPLY_EVENT_CLEAR);

                Assert.Equal(new[] { "RemoveClipboardEvent", "ClearClipboardEvent" }, events.Names);
                Assert.Equal(new[]
                {
                    new[] { "SendClipboardClear" },
                    new[] { "SendClipboardReply", ((int)ConstDefine.CLIPBOARD_REPLY_EVENT.CLIPBOARD_REPLY_EVENT_CLEAR).ToString(), "" },
                }, Service.Journal());
            }
        }
    }
}

/*
 * These tests stand in for the background service: they fetch the callbacks the program registered
 * with the native helper, call them with built records, and check what the view-models raise, seen
 * through a Recorder. The last test works the other way round: it makes a UI choice and reads the
 * call the helper journaled. Each test first empties the journal, through Service.Callback or a
 * bare Journal call, so it sees only what its own calls caused.
 */
using MessageCenterUI.Model;
using MessageCenterUI.ViewModel;
using Xunit;

namespace MessageCenterUI.Tests
{
    public class PowerTests
    {
        [Fact]
        public void PowerNoticeArrivesWithItsButtonAndItems()
        {
            // Service.Callback starts the IPC chain once, empties the journal and turns the
            // registered native pointer into a delegate. It fails the test when nothing was
            // registered under that name.
            var send = Service.Callback<IPCHelper.PowerMessageCallback>("RegisterPowerMessageCallback");
            // The Recorder subscribes before the notice is sent so the raise is captured.
            // Disposing it unsubscribes from the shared singleton, so later tests do not collect
            // these events.
            using (Recorder events = new Recorder(MessageVM.GetInstance()))
            {
                send(MessageTests.PowerNotice("power-1", "Browser", "Video player"));

                // Assert.Single requires exactly one raise of this event.
                PowerMessage shown = Assert.Single(events.Of<PowerMessage>("RefeshPowerMessageEvent"));
                Assert.Equal("Optimize", shown.ButtonContent);
                Assert.Equal(new[] { "Browser", "Video player" }, shown.Items.ConvertAll(item => item.Name));
                Assert.Equal("12 GB", shown.Items[1].LabelTxt);
            }
        }

        [Fact]
        public void ChartValuesAndPerformanceModeArrive()
        {
            var chart = Service.Callback<IPCHelper.ChartMessageCallback>("RegisterChartMessageCallback");
            var performance = Service.Callback<IPCHelper.PerformanceStatusCallback>("RegisterPerformanceStatusCallback");
            using (Recorder events = new Recorder(CommonVM.GetInstance()))
            {
                ConstDefine.ChartMessage_IPC values = new ConstDefine.ChartMessage_IPC();
                values.ChartType = ConstDefine.CHART_TYPE.CHART_TYPE_CPU_USAGE;
                values.ValueMin = 1.5f;
                values.ValueMax = 90f;
                values.ValueCur = 37.25f;
                chart(values);
                ConstDefine.PerformanceStatus_IPC status = new ConstDefine.PerformanceStatus_IPC();
                status.status = ConstDefine.TOOLS_PERFORMANCE_TYPE.TOOLS_ENERGY;
                performance(status);

                ChartMessage shown = Assert.Single(events.Of<ChartMessage>("OnRecvChartDataEvent"));
                Assert.Equal(ConstDefine.CHART_TYPE.CHART_TYPE_CPU_USAGE, shown.ChartType);
                // 1.5, 90 and 37.25 are exact in binary floating point, so an exact equality check
                // holds after marshalling.
                Assert.Equal(new[] { 1.5f, 90f, 37.25f }, new[] { shown.ValueMin, shown.ValueMax, shown.ValueCur });
                Assert.Equal(ConstDefine.TOOLS_PERFORMANCE_TYPE.TOOLS_ENERGY,
                    Assert.Single(events.Of<PerformanceStatusMessage>("OnRecvPerformanceStatusEvent")).Status);
            }
        }

        [Fact]
        public void PerformanceModeChoiceGoesToTheService()
        {
            Service.Start();
            // The returned calls are discarded; this only clears what earlier tests left in the
            // journal.
            Service.Journal();

            CommonVM.GetInstance().SetUIReply(CommonVM.WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_PERFORMANCE_SET, "2");

            string[] call = Assert.Single(Service.Journal());
            // The UI reply is forwarded as the integer value of the matching tools reply event,
            // and the argument "2" passes through unchanged.
            Assert.Equal(new[] { "SendToolsReply", ((int)ConstDefine.TOOLS_REPLY_EVENT.TOOLS_REPLY_EVENT_PERFORMANCE_SET).ToString(), "2" }, call);
        }
    }
}

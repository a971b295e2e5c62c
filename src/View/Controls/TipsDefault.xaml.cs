/*
 * Shows a chart for a ChartMessage together with a title and a performance-mode picker. The title
 * is chosen once at construction from App.is_support_power. DataBinding hands the message to both
 * the XAML bindings and powerChart, while DrawLine is a separate call forwarded to the chart.
 * Clicking gridPerformance opens a popup of three equal-width options; picking one closes the
 * popup, sends the option's index "0", "1" or "2" through CommonVM, and redraws the selection
 * through SetPerformanceStatus, which callers also use directly to show a mode.
 */
using MessageCenterUI.Model;
using MessageCenterUI.View.SimpleControls;
using MessageCenterUI.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace MessageCenterUI.View.Controls
{
    /// <summary>
    /// TipsDefault.xaml 的交互逻辑
    /// </summary>
    public partial class TipsDefault : UserControl
    {
        private ChartMessage data_context = null;
        public TipsDefault()
        {
            InitializeComponent();
            // InitUI runs after InitializeComponent because txtTitle exists only once the XAML has
            // been loaded.
            InitUI();
        }

        private void InitUI()
        {
            // The flag is read only here, so a later change to App.is_support_power does not
            // retitle a control that already exists.
            if (App.is_support_power)
            {
                //归一化功耗
                txtTitle.Text = Application.Current.FindResource("IDS_MESSAGE_TIPS_DEFAULT_POWER_TITLE").ToString();
            }
            else
            {
                //设置CPU使用率
                txtTitle.Text = Application.Current.FindResource("IDS_MESSAGE_TIPS_DEFAULT_CPU_USAGE_TITLE").ToString();
            }
        }

        /// <summary>
        /// The same message becomes the DataContext for the XAML bindings and is added to
        /// powerChart.
        /// </summary>
        public void DataBinding(ChartMessage message_chart)
        {
            this.DataContext = message_chart;
            data_context = message_chart;
            powerChart.AddMessage(message_chart);
        }

        public void DrawLine()
        {
            powerChart.DrawLine();
        }

        public void SetPerformanceStatus(ConstDefine.TOOLS_PERFORMANCE_TYPE status)
        {
            // Only TOOLS_NONE hides the picker. Any other value keeps it visible, and a value the
            // switch does not match leaves no option selected and txtPerformance unchanged.
            gridPerformance.Visibility = status == ConstDefine.TOOLS_PERFORMANCE_TYPE.TOOLS_NONE ? Visibility.Collapsed : Visibility.Visible;
            // All three flags are cleared first so that at most one option stays selected after
            // the switch.
            performanceOption0.OptionSelected = false;
            performanceOption1.OptionSelected = false;
            performanceOption2.OptionSelected = false;
            switch (status)
            {
                case ConstDefine.TOOLS_PERFORMANCE_TYPE.TOOLS_BALANCE:
                    txtPerformance.Text = Application.Current.FindResource("IDS_MESSAGE_TIPS_CPU_MODE_0").ToString();
                    performanceOption0.OptionSelected = true;
                    break;
                case ConstDefine.TOOLS_PERFORMANCE_TYPE.TOOLS_PERFORMANCE:
                    txtPerformance.Text = Application.Current.FindResource("IDS_MESSAGE_TIPS_CPU_MODE_1").ToString();
                    performanceOption1.OptionSelected = true;
                    break;
                case ConstDefine.TOOLS_PERFORMANCE_TYPE.TOOLS_ENERGY:
                    txtPerformance.Text = Application.Current.FindResource("IDS_MESSAGE_TIPS_CPU_MODE_2").ToString();
                    performanceOption2.OptionSelected = true;
                    break;
                default:
                    break;
            }
        }

        private void performanceOption_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            popupPerformance.IsOpen = false;
            // This handler is shared by the three option buttons, which are told apart by control
            // name. Any other name falls through without sending a reply.
            string name = (sender as PerformanceOptionButton).Name;
            switch (name)
            {
                case "performanceOption0":
                    // The index sent matches the mode applied on the next line: "0" is balance,
                    // "1" is performance and "2" is energy. The display is updated here right
                    // away.
                    CommonVM.GetInstance().SetUIReply(CommonVM.WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_PERFORMANCE_SET, "0");
                    SetPerformanceStatus(ConstDefine.TOOLS_PERFORMANCE_TYPE.TOOLS_BALANCE);
                    break;
                case "performanceOption1":
                    CommonVM.GetInstance().SetUIReply(CommonVM.WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_PERFORMANCE_SET, "1");
                    SetPerformanceStatus(ConstDefine.TOOLS_PERFORMANCE_TYPE.TOOLS_PERFORMANCE);
                    break;
                case "performanceOption2":
                    CommonVM.GetInstance().SetUIReply(CommonVM.WND_UI_REPLY_EVENT.WND_UI_REPLY_EVENT_PERFORMANCE_SET, "2");
                    SetPerformanceStatus(ConstDefine.TOOLS_PERFORMANCE_TYPE.TOOLS_ENERGY);
                    break;
                default:
                    break;
            }
        }

        private void gridPerformance_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Every option is set to the widest natural width so the list lines up. For example,
            // widths 80, 120 and 95 all become 120.
            double width = Math.Max(Math.Max(performanceOption0.GetOptionWidth(), performanceOption1.GetOptionWidth()), performanceOption2.GetOptionWidth());
            performanceOption0.Width = width;
            performanceOption1.Width = width;
            performanceOption2.Width = width;
            popupPerformance.PlacementTarget = gridPerformance;
            popupPerformance.Placement = PlacementMode.Bottom;
            popupPerformance.VerticalOffset = 0;
            popupPerformance.PopupAnimation = PopupAnimation.Fade;
            popupPerformance.IsOpen = true;
            // With StaysOpen false, a click outside the popup closes it, as does picking an
            // option.
            popupPerformance.StaysOpen = false;

        }
    }
}

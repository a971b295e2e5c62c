/*
 * Shows a power message as a card with type 1 data rows, a title counting those rows, and a chart
 * whose height follows the row count. One DataBinding overload binds the PowerMessage, and the
 * other feeds chart messages to the chart on their own. Clicks are reported to the MessageVM
 * singleton with the bound message's Guid.
 */
using MessageCenterUI.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MessageCenterUI.View.Controls
{
    public partial class TipsPower : UserControl
    {
        #region
        /// <summary>
        /// The chart height is count × 28 + 38, so three rows give 122.
        /// </summary>
        private const int DATA_ITEM_TYPE1_HEIGHT = 28;
        private const int BOTTOM_AND_SPLIT_HEIGHT = 38;
        #endregion 

        private Model.PowerMessage data_context;

        public TipsPower()
        {
            InitializeComponent();
            // The chart's description is turned off once, when the control is built.
            powerChart.SetChartDesStatus(false);
        }

        /// <summary>
        /// message_power must not be null, since its Items are read at once. Calling this again
        /// replaces the rows and resizes the chart.
        /// </summary>
        public void DataBinding(Model.PowerMessage message_power)
        {
            this.DataContext = message_power;
            data_context = message_power;

            #region
            stackpanelItemType1.Children.Clear();
            for (int i = 0; i < message_power.Items.Count; i++)
            {
                SimpleControls.DataItemType1 item = new SimpleControls.DataItemType1();
                stackpanelItemType1.Children.Add(item);
                item.DataBinding(message_power.Items[i]);
            }
            #endregion

            #region
            // The resource string is formatted with the row count as its only argument.
            txtTitle.Text = string.Format(Application.Current.FindResource("IDS_MESSAGE_TIPS_POWER_TITLE").ToString(),
                message_power.Items.Count);
            #endregion

            #region
            // The same height goes to the chart's own setting and to its layout Height, so the two
            // stay equal.
            powerChart.SetChartHeight(message_power.Items.Count
                * DATA_ITEM_TYPE1_HEIGHT + BOTTOM_AND_SPLIT_HEIGHT);
            powerChart.Height = message_power.Items.Count
                * DATA_ITEM_TYPE1_HEIGHT + BOTTOM_AND_SPLIT_HEIGHT;
            #endregion
        }

        public void DataBinding(Model.ChartMessage message_chart)
        {
            // This does not depend on data_context, so chart messages can arrive before the
            // PowerMessage is bound.
            powerChart.AddMessage(message_chart);
        }

        private void btnMain_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (null == data_context)
            {
                return;
            }

            // Unlike TipsNormal, the main button here sends an empty payload and runs no click
            // action.
            ViewModel.MessageVM.GetInstance().SetUIReply(
                data_context.Guid,
                ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_MAIN_BTN, "");
            e.Handled = true;
        }

        /// <summary>
        /// A click on the card sends CLICK_ITEM unless btnMain has already marked the event
        /// handled.
        /// </summary>
        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (null == data_context)
            {
                return;
            }

            ViewModel.MessageVM.GetInstance().SetUIReply(
                data_context.Guid,
                ConstDefine.REPLY_EVENT.REPLY_EVENT_CLICK_ITEM, "");
        }
    }
}

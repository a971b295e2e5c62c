/*
 * Keeps tip rows in stackpanelMessage, tracked in ui_items by guid string and ordered by level,
 * then time. Beside them sit two fixed panels, tipsDefault and tipsPower; RefreshPowerTips
 * switches between them. RefreshBaseTips is the entry point for tip messages: it drops any
 * existing row for the message's GuidDes, remembering that row's position, then creates, updates
 * or does either, according to ShowMode and Guid. Chart messages pass a power-support filter and
 * then go to whichever fixed panel is visible.
 */
using MessageCenterUI.Common;
using MessageCenterUI.Model;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MessageCenterUI.View.Controls
{
    /// <summary>
    /// GroupTipsMessage.xaml 的交互逻辑
    /// </summary>
    public partial class GroupTipsMessage : UserControl
    {
        private Dictionary<string, ITipsBase> ui_items = new Dictionary<string, ITipsBase>();

        public GroupTipsMessage()
        {
            InitializeComponent();
            // DrawLine runs after InitializeComponent, which creates tipsDefault.
            tipsDefault.DrawLine();
        }

        public void SetEffectAnimationTag(bool status)
        {
            foreach (ITipsBase ui in ui_items.Values)
            {
                ui.EffectAnimationTag = status;
            }
        }

        public void SetPerformanceStatus(PerformanceStatusMessage message_performance)
        {
            tipsDefault.SetPerformanceStatus(message_performance.Status);
        }

        public void RefreshChartMessage(ChartMessage message_chart)
        {
            // With power support, CPU usage charts are dropped; without it, power charts are
            // dropped. A chart that passes goes to the visible fixed panel, and is lost if neither
            // panel is visible.
            if((!App.is_support_power && message_chart.ChartType == ConstDefine.CHART_TYPE.CHART_TYPE_POWER)
                || (App.is_support_power && message_chart.ChartType == ConstDefine.CHART_TYPE.CHART_TYPE_CPU_USAGE))
            {
                return;
            }
            if(tipsDefault.Visibility == Visibility.Visible)
            {
                tipsDefault.DataBinding(message_chart);
            }
            else if(tipsPower.Visibility == Visibility.Visible)
            {
                tipsPower.DataBinding(message_chart);
            }
        }

        public void ClearBaseTips()
        {
            stackpanelMessage.Children.Clear();
            ui_items.Clear();
        }

        public void RefreshBaseTips(TipsBase message, bool wnd_active)
        {
            if (message.Type == ConstDefine.TIPS_TYPE.TIPS_TYPE_PHONE)
            {
                return;
            }
            int index = 0;
            bool animation = false;
            // An existing row keeps its slot and appears without animation, while a new row is
            // placed by SortItem and animated in. The index is read before the old row is removed
            // below, so the replacement lands where the old row was.
            if (ui_items.ContainsKey(message.GuidDes))
            {
                index = stackpanelMessage.Children.IndexOf(ui_items[message.GuidDes] as UIElement);
                animation = false;
            }
            else
            {
                index = SortItem(stackpanelMessage, message);
                animation = true;
            }
            // An empty GuidDes skips replacement; otherwise the old row is removed without
            // animation and CommonTools.SendUICloseTips is called with that guid.
            if (message.GuidDes != "" && ui_items.ContainsKey(message.GuidDes))
            {
                ui_items[message.GuidDes].RemoveTips(false);
                ui_items.Remove(message.GuidDes);
                CommonTools.SendUICloseTips(message.GuidDes);
            }
            if (message.ShowMode == ConstDefine.SHOW_MODE.SHOW_MODE_CREATE)
            {
                ITipsBase ui_creaet = AddTips(message, animation, index);
                if (ui_creaet != null)
                {
                    ui_creaet.EffectAnimationTag = wnd_active;
                }
            }
            else if (message.ShowMode == ConstDefine.SHOW_MODE.SHOW_MODE_UPDATE)
            {
                UpdateTips(message);
            }
            else if(message.ShowMode == ConstDefine.SHOW_MODE.SHOW_MODE_CREATE_AND_UPDATE)
            {
                // Creates a row when none holds this Guid, otherwise updates the existing row in
                // place.
                if(ui_items.ContainsKey(message.Guid) == false)
                {
                    ITipsBase ui_creaet = AddTips(message, animation, index);
                    if (ui_creaet != null)
                    {
                        ui_creaet.EffectAnimationTag = wnd_active;
                    }
                }
                else
                {
                    UpdateTips(message);
                }
            }
        }

        public bool RemoveBaseTips(string guid)
        {
            if (ui_items.ContainsKey(guid))
            {
                // The removal is animated, but the map entry goes at once, so AddTips accepts the
                // same guid again immediately.
                ui_items[guid].RemoveTips(true);
                ui_items.Remove(guid);
                return true;
            }
            return false;
        }

        public void RefreshPowerTips(PowerMessage message_power)
        {
            // An empty item list switches back to tipsDefault. Visibility is swapped only when the
            // other panel is showing, and every non-empty batch is rebound.
            if(message_power.Items.Count == 0)
            {
               if(tipsDefault.Visibility == Visibility.Collapsed)
                {
                    tipsDefault.Visibility = Visibility.Visible;
                    tipsPower.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                if (tipsPower.Visibility == Visibility.Collapsed)
                {
                    tipsPower.Visibility = Visibility.Visible;
                    tipsDefault.Visibility = Visibility.Collapsed;
                }
                tipsPower.DataBinding(message_power);
            }
        }

        private ITipsBase AddTips(TipsBase message, bool animation, int index)
        {
            // Returns null and adds nothing when the Guid is already tracked or the type is
            // neither NORMAL nor PROCESS; callers check for null before setting
            // EffectAnimationTag.
            if (ui_items.ContainsKey(message.Guid))
            {
                return null;
            }
            ITipsBase ui = null;
            if (message.Type == ConstDefine.TIPS_TYPE.TIPS_TYPE_NORMAL)
            {
                ui = new TipsNormal();
            }
            else if (message.Type == ConstDefine.TIPS_TYPE.TIPS_TYPE_PROCESS)
            {
                ui = new TipsProgress();
            }
            if (ui == null)
            {
                return null;
            }
            ui.InsertIntoParent(stackpanelMessage, message, animation, index);
            ui_items.Add(message.Guid, ui);
            return ui;
        }

        private void UpdateTips(TipsBase message)
        {
            if (ui_items.ContainsKey(message.Guid) == false)
            {
                return;
            }
            ui_items[message.Guid].UpdateContext(message);
        }

        /// <summary>
        /// Orders rows by level, highest first, then by timestamp, newest first. The scan stops at
        /// the first row the new message should precede; timestamps are compared only within the
        /// same level.
        /// </summary>
        private int SortItem(Panel parent, TipsBase message)
        {
            int index = 0;
            for (int i = 0; i < parent.Children.Count; i++)
            {
                ConstDefine.TIPS_LEVEL tips_level = (parent.Children[i] as ITipsBase).GetTipsLevel();
                long tips_write_time = (parent.Children[i] as ITipsBase).GetTipsTimestamp();
                // Example: rows at levels 3, 2, 2 with timestamps 90, 50, 10, and a new level-2
                // message at 30. The scan passes the level-3 row and the 50 row, stops at the 10
                // row, and returns 2. A new message with equal level and timestamp goes before the
                // existing row.
                if (tips_level > message.Level)
                {
                    index++;
                }
                else if (tips_level == message.Level && tips_write_time > message.Timestamp)
                {
                    index++;
                }
                else
                {
                    break;
                }
            }
            return index;
        }
    }
}

/*
 * Shows a list of tip cards plus two header panels, tipsDefault and tipsPower, and only one of the
 * two headers is visible at a time. RefreshBaseTips takes each incoming tip message and finds its
 * slot by level and timestamp. It then drops any card kept under the message's GuidDes, and
 * creates or updates a card under its Guid. ui_items maps keys to the cards placed in
 * stackpanelMessage, and the methods here change it together with the panel's children. Chart and
 * power messages go to whichever header is visible, and RefreshPowerTips decides which header that
 * is.
 */
using MessageCenterUI.Common;
using MessageCenterUI.Model;
using MessageCenterUI.ViewModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MessageCenterUI.View.Controls
{
    
    public partial class ComputerTipsMessage : UserControl
    {
        /// <summary>
        /// Cards by key: AddTips stores them under message.Guid, while RefreshBaseTips also looks
        /// them up by GuidDes to find a card to replace.
        /// </summary>
        private Dictionary<string, ITipsBase> ui_items = new Dictionary<string, ITipsBase>();

        public ComputerTipsMessage()
        {
            InitializeComponent();
            tipsDefault.DrawLine();
        }

        /// <summary>
        /// Pushes the flag to each card tracked now; cards added later take the wnd_active value
        /// passed to RefreshBaseTips instead.
        /// </summary>
        public void SetEffectAnimationTag(bool status)
        {
            foreach (ITipsBase item in ui_items.Values)
            {
                item.EffectAnimationTag = status;
            }
        }

        public void SetPerformanceStatus(PerformanceStatusMessage message_performance)
        {
            tipsDefault.SetPerformanceStatus(message_performance.Status);
        }

        public void RefreshChartMessage(ChartMessage message_chart)
        {
            //功耗模式下，不绘制CPU使用率图表数据
            if (!App.is_support_power && message_chart.ChartType == ConstDefine.CHART_TYPE.CHART_TYPE_POWER || App.is_support_power && message_chart.ChartType == ConstDefine.CHART_TYPE.CHART_TYPE_CPU_USAGE)
            {
                return;
            }
            // tipsDefault is checked first; if neither panel is visible the chart data is
            // discarded.
            if (tipsDefault.Visibility == System.Windows.Visibility.Visible)
            {
                tipsDefault.DataBinding(message_chart);
                return;
            }
            if (tipsPower.Visibility == System.Windows.Visibility.Visible)
            {
                tipsPower.DataBinding(message_chart);
            }
        }

        public void ClearBaseTips()
        {
            // Clears the children directly, so RemoveTips is not called on the cards and no close
            // notice is sent.
            stackpanelMessage.Children.Clear();
            ui_items.Clear();
        }

        public void RefreshBaseTips(TipsBase message, bool wnd_active)
        {
            // Phone tips are not shown in this panel.
            if (message.Type == ConstDefine.TIPS_TYPE.TIPS_TYPE_PHONE)
            {
                return;
            }
            int index = 0;
            bool animation = false;
            // A card already kept under GuidDes is replaced in its own place without animation;
            // any other message gets a sorted slot and animates in.
            if (ui_items.ContainsKey(message.GuidDes))
            {
                // The index is read here, before the old card is dropped below.
                index = stackpanelMessage.Children.IndexOf(ui_items[message.GuidDes] as UIElement);
                animation = false;
            }
            else
            {
                index = SortItem(stackpanelMessage, message);
                //无%相关进度条tips，统一绘制动画
                animation = true;
            }
            //关闭%相关进度条
            if (message.GuidDes != "" && ui_items.ContainsKey(message.GuidDes))
            {
                ui_items[message.GuidDes].RemoveTips(false);
                ui_items.Remove(message.GuidDes);
                CommonTools.SendUICloseTips(message.GuidDes);
            }
            // AddTips returns null when the Guid is already tracked or the type has no card class,
            // and then no animation tag is set.
            if (message.ShowMode == ConstDefine.SHOW_MODE.SHOW_MODE_CREATE)
            {
                ITipsBase tips_ui = AddTips(message, animation, index);
                if (tips_ui != null)
                {
                    tips_ui.EffectAnimationTag = wnd_active;
                }
            }
            else if (message.ShowMode == ConstDefine.SHOW_MODE.SHOW_MODE_UPDATE)
            {
                UpdateTips(message);
            }
            else if (message.ShowMode == ConstDefine.SHOW_MODE.SHOW_MODE_CREATE_AND_UPDATE)
            {
                // This looks up Guid, not GuidDes, so it chooses between add and update for the
                // message's own key.
                if (!ui_items.ContainsKey(message.Guid))
                {
                    ITipsBase tips_ui = AddTips(message, animation, index);
                    if (tips_ui != null)
                    {
                        tips_ui.EffectAnimationTag = wnd_active;
                    }
                }
                else
                {
                    UpdateTips(message);
                }
            }
        }

        /// <summary>
        /// Animated removal that returns false for an unknown key; unlike the GuidDes replacement
        /// path, no close notice is sent.
        /// </summary>
        public bool RemoveBaseTips(string guid)
        {
            bool remove = false;
            if (ui_items.ContainsKey(guid))
            {
                ui_items[guid].RemoveTips(true);
                ui_items.Remove(guid);
                remove = true;
            }
            return remove;
        }

        public void RefreshPowerTips(PowerMessage message_power)
        {
            // An empty item list brings back the default panel; otherwise the power panel is shown
            // and bound. Visibility is swapped only when the target panel is collapsed, so
            // repeated messages leave it alone.
            if (message_power.Items.Count == 0)
            {
                if (tipsDefault.Visibility == System.Windows.Visibility.Collapsed)
                {
                    tipsDefault.Visibility = System.Windows.Visibility.Visible;
                    tipsPower.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            else
            {
                if (tipsPower.Visibility == System.Windows.Visibility.Collapsed)
                {
                    tipsPower.Visibility = System.Windows.Visibility.Visible;
                    tipsDefault.Visibility = System.Windows.Visibility.Collapsed;
                }
                tipsPower.DataBinding(message_power);
            }
        }

        /// <summary>
        /// Only NORMAL and PROCESS types map to a card; other types and Guids already tracked
        /// return null without touching the panel.
        /// </summary>
        private ITipsBase AddTips(TipsBase message, bool animation, int index)
        {
            if (ui_items.ContainsKey(message.Guid))
            {
                return null;
            }
            ITipsBase tips_ui = null;
            switch (message.Type)
            {
                case ConstDefine.TIPS_TYPE.TIPS_TYPE_NORMAL:
                    tips_ui = new TipsNormal();
                    break;
                case ConstDefine.TIPS_TYPE.TIPS_TYPE_PROCESS:
                    tips_ui = new TipsProgress();
                    break;
            }
            if (tips_ui == null)
            {
                return null;
            }
            tips_ui.InsertIntoParent(stackpanelMessage, message, animation, index);
            ui_items.Add(message.Guid, tips_ui);
            return tips_ui;
        }
        
        private void UpdateTips(TipsBase message)
        {
            if (!ui_items.ContainsKey(message.Guid))
            {
                return;
            }
            ui_items[message.Guid].UpdateContext(message);
        }

        /// <summary>
        /// 排序原则：level大的靠前，同一level的，timestamp大的靠前
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private int SortItem(Panel parent, TipsBase message)
        {
            // Counts the children that should come before the new tip: those with a higher level,
            // or the same level and a later timestamp. Example: children (level 3, ts 200), (3,
            // 100), (1, 50) and a new tip of level 3, ts 150 give pos 1, between the two level 3
            // cards. On an equal timestamp the new tip goes first. Each child must implement
            // ITipsBase, or the as cast yields null.
            int pos = 0;
            for (int i = 0; i < parent.Children.Count; i++)
            {
                ConstDefine.TIPS_LEVEL item_level = (parent.Children[i] as ITipsBase).GetTipsLevel();
                long item_timestamp = (parent.Children[i] as ITipsBase).GetTipsTimestamp();
                if (item_level > message.Level)
                {
                    pos++;
                }
                else if (item_level == message.Level)
                {
                    if (item_timestamp <= message.Timestamp)
                    {
                        break;
                    }
                    else
                    {
                        pos++;
                    }
                }
                else
                {
                    break;
                }
            }
            return pos;
        }
    }
}

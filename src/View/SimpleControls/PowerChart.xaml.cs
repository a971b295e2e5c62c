/*
 * Shows a rolling line chart of ChartMessage values as an image. AddMessage appends to chart_items
 * and drops the oldest entry once the list passes a width-based cap. It then takes the chart range
 * from that message and redraws through OnDrawChart. Drawing scales the chart sizes by the
 * screen's X scale, has CommonTools.GetPowerChartImage render a GDI bitmap handle, turns that
 * handle into a BitmapSource for imagePowerChart and frees it. OnDrawChart also writes the newest
 * value into txtCurValue and moves that label next to the last point, kept inside the control.
 */
using MessageCenterUI.Common;
using MessageCenterUI.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace MessageCenterUI.View.SimpleControls
{
    /// <summary>
    /// PowerChart.xaml 的交互逻辑
    /// </summary>
    public partial class PowerChart : UserControl
    {
        /// <summary>
        /// Rolling window of points; AddMessage keeps it at most Width / IntervalX + 1 long, using
        /// the unscaled chart_info values.
        /// </summary>
        List<ChartMessage> chart_items = new List<ChartMessage>();

        /// <summary>
        /// Ratio of device pixels to WPF units, read once in the constructor and applied to every
        /// size handed to the renderer.
        /// </summary>
        float scale = 1f;
        /// <summary>
        /// Holds sizes in WPF units; AddMessage later overwrites Max and Min, SetChartDesStatus
        /// changes DrawLine, and SetChartHeight changes Height.
        /// </summary>
        ConstDefine.ChartInfo chart_info = new ConstDefine.ChartInfo(324, 110, 12, 22, 0, 100, true);


        public PowerChart()
        {
            InitializeComponent();

            scale = PrimaryScreen.ScaleX;
        }


        /// <summary>
        /// Renders the chart with no data points (null array, count 0), using the same scaling and
        /// handle cleanup as OnDrawChart.
        /// </summary>
        public void DrawLine()
        {
            ConstDefine.ChartInfo tmp_chart_info = chart_info;

            // Sizes are turned into device pixels for the renderer, for example a width of 324 at
            // scale 1.5 becomes 486.
            tmp_chart_info.Width = (int)Math.Round(tmp_chart_info.Width * scale);
            tmp_chart_info.Height = (int)Math.Round(tmp_chart_info.Height * scale);
            tmp_chart_info.IntervalX = (int)Math.Round(tmp_chart_info.IntervalX * scale);
            tmp_chart_info.IntervalY = (int)Math.Round(tmp_chart_info.IntervalY * scale);


            int show_x = 0;
            int show_y = 0;
            IntPtr bitmap = CommonTools.GetPowerChartImage(null, 0, tmp_chart_info, ref show_x, ref show_y);

            if (bitmap != IntPtr.Zero)
            {
                BitmapSource BitSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(bitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                // The BitmapSource built on the line above no longer needs the GDI handle, so it
                // is deleted here.
                CommonTools.DeleteObject(bitmap);

                imagePowerChart.Source = BitSource;
            }
        }

        public void AddMessage(ChartMessage message)
        {
            // Integer cap: with Width 300 and IntervalX 10 the cap is 30, so the list grows to 31
            // and then stays at 31, losing its oldest point on each add.
            if (chart_items.Count > chart_info.Width / chart_info.IntervalX)
            {
                chart_items.RemoveAt(0);
            }

            chart_items.Add(message);
            // The range comes only from the newest message, so every point is drawn against that
            // message's Max and Min.
            chart_info.Max = message.ValueMax;
            chart_info.Min = message.ValueMin;

            OnDrawChart();
        }


        /// <summary>
        /// Only stores the flag and toggles the background path and value label; the chart itself
        /// is not redrawn until the next OnDrawChart.
        /// </summary>
        public void SetChartDesStatus(bool status)
        {
            chart_info.DrawLine = status;

            pathChartLineBK.Visibility = status ? Visibility.Visible : Visibility.Collapsed;
            txtCurValue.Visibility = status ? Visibility.Visible : Visibility.Collapsed;
        }

        public void SetChartHeight(int height)
        {
            // Stored in WPF units; OnDrawChart scales it and also uses it unscaled to keep the
            // label inside the chart.
            chart_info.Height = height;
            this.Height = height;
            OnDrawChart();
        }

        void OnDrawChart()
        {
            // At least two points are needed before anything is drawn, and a height of 0 or 1
            // skips drawing.
            if (chart_items.Count < 2 || chart_info.Height <= 1)
            {
                return;
            }


            // Only ValueCur of each item goes to the renderer, oldest first.
            float[] cur_ary = new float[chart_items.Count];
            for (int i = 0; i < chart_items.Count; i++)
            {
                cur_ary[i] = chart_items[i].ValueCur;
            }


            ConstDefine.ChartInfo tmp_chart_info = chart_info;

            tmp_chart_info.Width = (int)Math.Round(tmp_chart_info.Width * scale);
            tmp_chart_info.Height = (int)Math.Round(tmp_chart_info.Height * scale);
            tmp_chart_info.IntervalX = (int)Math.Round(tmp_chart_info.IntervalX * scale);
            tmp_chart_info.IntervalY = (int)Math.Round(tmp_chart_info.IntervalY * scale);


            int show_x = 0;
            int show_y = 0;
            // show_x and show_y come back holding the device-pixel position of the last point, which places
            // the value label.
            IntPtr bitmap = CommonTools.GetPowerChartImage(cur_ary, chart_items.Count, tmp_chart_info,ref show_x,ref show_y);

            if (bitmap != IntPtr.Zero)
            {
                BitmapSource BitSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(bitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                CommonTools.DeleteObject(bitmap);

                imagePowerChart.Source = BitSource;
            }

            // One decimal place, with "w" when App.is_support_power is set and "%" otherwise.
            string cur_str = chart_items[chart_items.Count-1].ValueCur.ToString("F1") + (App.is_support_power ? "w" : "%");
            txtCurValue.Text = cur_str;

            FormattedText txt_size = UICommonTools.GetNormalStringSize(cur_str, txtCurValue, this.Width);

            // Converts the point back to WPF units and places the label 5 to the right and its own
            // height plus 5 above the point.
            double margin_left = Math.Round(show_x / scale) + 5;
            double margin_top = Math.Round(show_y / scale) - txt_size.Height - 5;

            // Keeps 14 units clear of the right edge, e.g. width 324 and a 40-wide label caps
            // margin_left at 270.
            if (margin_left + txt_size.Width > this.Width - 14)
            {
                margin_left = this.Width - txt_size.Width - 14;
            }
            // A point near the top, e.g. show_y 12 at scale 1 with a 16-high label, gives −9,
            // which is raised to 5.
            if (margin_top < 5)
            {
                margin_top = 5;
            }

            // Applied after the top clamp, so if the label cannot fit both limits the bottom limit
            // wins.
            if (margin_top + txt_size.Height > chart_info.Height - 5)
            {
                margin_top = chart_info.Height - 5 - txt_size.Height;
            }

            // Margins are cut to whole units before use.
            txtCurValue.Margin = new Thickness((int)margin_left, (int)margin_top, 0, 0);
        }
    }
}

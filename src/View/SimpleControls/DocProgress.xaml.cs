/*
 * Draws a circular progress indicator. At 0 it shows a separate start shape. Above 0 it moves the
 * end point of the arc in pathProgress's geometry to match the percentage. At 100 or more the
 * whole control collapses. The geometry comes from XAML, and only the arc's end point and
 * large-arc flag change here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MessageCenterUI.Common;
using MessageCenterUI.Model;

namespace MessageCenterUI.View.SimpleControls
{
    /// <summary>
    /// DocProgress.xaml 的交互逻辑
    /// </summary>
    public partial class DocProgress : UserControl
    {
        /// <summary>
        /// Serves both as the radius and as the centre offset, so the circle is centred at (25,
        /// 25).
        /// </summary>
        private const int PATH_RADIUS = 25;
        private const int LARGE_ARC_LIMIT = 50;

        #region 属性变更事件
        public static readonly DependencyProperty PercentageProperty = DependencyProperty.Register("Percentage", typeof(int), typeof(DocProgress), new PropertyMetadata(0, PercentageChangedCallback));
        #endregion

        #region 构造
        public DocProgress()
        {
            InitializeComponent();
        }
        #endregion

        #region 属性
        public int Percentage
        {
            get
            {
                return (int)GetValue(PercentageProperty);
            }
            set
            {
                SetValue(PercentageProperty, value);
            }
        }
        #endregion

        #region 状态改变回调
        private static void PercentageChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DocProgress).PercentageChanged((int)e.NewValue);
        }
        private void PercentageChanged(int percentage)
        {
            // At 0 the arc itself is left untouched and only the start shape is visible.
            if (percentage == 0)
            {
                pathStart.Visibility = Visibility.Visible;
                pathProgress.Visibility = Visibility.Collapsed;
            }
            else
            {
                pathStart.Visibility = Visibility.Collapsed;
                pathProgress.Visibility = Visibility.Visible;
                SetPathData(percentage);
            }
            // This check is separate from the zero test, so 100 still updates the arc before the
            // control collapses.
            if (percentage >= 100)
            {
                Visibility = Visibility.Collapsed;
            }
            else
            {
                Visibility = Visibility.Visible;
            }
        }

        private void SetPathData(int percentage)
        {
            PathGeometry pathGeometry = pathProgress.Data as PathGeometry;
            // Acts only when the first figure has exactly three segments and the second is an
            // ArcSegment. Any other shape leaves the path as it is.
            if (pathGeometry.Figures.Count > 0 && pathGeometry.Figures[0].Segments.Count == 3)
            {
                ArcSegment arcSegment = pathGeometry.Figures[0].Segments[1] as ArcSegment;
                if (arcSegment != null)
                {
                    // Percent becomes radians over a full turn. 25 gives π/2, so x = 25 - 25·1 = 0
                    // and y = 25 - 25·0 = 25, giving the point (0, 25). 50 gives π, which yields
                    // (25, 50).
                    double radian = (double)percentage / 100 * 360 / 180 * Math.PI;
                    double x = PATH_RADIUS - PATH_RADIUS * Math.Sin(radian);
                    double y = PATH_RADIUS - PATH_RADIUS * Math.Cos(radian);
                    arcSegment.Point = new Point(x, y);
                    // Values 1 to 49 set IsLargeArc to true and 50 or more set it to false. Which
                    // arc is drawn also depends on the sweep direction set in XAML.
                    arcSegment.IsLargeArc = percentage < LARGE_ARC_LIMIT;

                }
            }
        }
        #endregion
    }
}

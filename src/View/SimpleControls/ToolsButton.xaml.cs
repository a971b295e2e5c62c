/*
 * Draws an image button by filling rectBK with one of four images picked by state: normal, hover,
 * pressed or disabled. The image paths are dependency properties. Only changes to NormalImagePath
 * and DisableTag repaint at once, and the mouse handlers swap images only while the button is
 * enabled. Setting DisableTag also turns off hit testing, so the rectangle stops getting mouse
 * input.
 */
using MessageCenterUI.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MessageCenterUI.View.SimpleControls
{
    public partial class ToolsButton : UserControl
    {
        public static readonly DependencyProperty PressImagePathProperty = DependencyProperty.Register("PressImagePath", typeof(string), typeof(ToolsButton), new PropertyMetadata(""));
        public static readonly DependencyProperty HoverImagePathProperty = DependencyProperty.Register("HoverImagePath", typeof(string), typeof(ToolsButton), new PropertyMetadata(""));
        /// <summary>
        /// Only this property and DisableTag have change callbacks, so a changed hover, press or
        /// disabled path shows at the next state change. Callbacks run only when the value changes,
        /// so the normal image appears once NormalImagePath is set to something other than its
        /// default.
        /// </summary>
        public static readonly DependencyProperty NormalImagePathProperty = DependencyProperty.Register("NormalImagePath", typeof(string), typeof(ToolsButton), new PropertyMetadata("", OnNormalImagePathChangedCallback));
        public static readonly DependencyProperty DisableImagePathProperty = DependencyProperty.Register("DisableImagePath", typeof(string), typeof(ToolsButton), new PropertyMetadata(""));
        public static readonly DependencyProperty DisableTagProperty = DependencyProperty.Register("DisableTag", typeof(bool), typeof(ToolsButton), new PropertyMetadata(false, OnDisableTagChangedCallback));

        public ToolsButton()
        {
            InitializeComponent();
        }

        public string PressImagePath
        {
            get { return (string)GetValue(PressImagePathProperty); }
            set { SetValue(PressImagePathProperty, value); }
        }

        public string HoverImagePath
        {
            get { return (string)GetValue(HoverImagePathProperty); }
            set { SetValue(HoverImagePathProperty, value); }
        }

        public string NormalImagePath
        {
            get { return (string)GetValue(NormalImagePathProperty); }
            set { SetValue(NormalImagePathProperty, value); }
        }

        private static void OnNormalImagePathChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ToolsButton).OnNormalImagePathChanged((string)e.NewValue);
        }

        public string DisableImagePath
        {
            get { return (string)GetValue(DisableImagePathProperty); }
            set { SetValue(DisableImagePathProperty, value); }
        }

        public bool DisableTag
        {
            get { return (bool)GetValue(DisableTagProperty); }
            set { SetValue(DisableTagProperty, value); }
        }

        private static void OnDisableTagChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ToolsButton).OnDisableTagChanged((bool)e.NewValue);
        }

        /// <summary>
        /// While disabled, the new normal image is not shown; OnDisableTagChanged applies it when
        /// the button is enabled again.
        /// </summary>
        private void OnNormalImagePathChanged(string path)
        {
            if (!DisableTag)
            {
                ChangeRectBKImage(path);
            }
        }

        /// <summary>
        /// Reads DisableTag rather than the parameter; both hold the new value when the callback
        /// runs.
        /// </summary>
        private void OnDisableTagChanged(bool disable)
        {
            if (DisableTag)
            {
                // With hit testing off, the mouse handlers below stop firing while disabled.
                IsHitTestVisible = false;
                ChangeRectBKImage(DisableImagePath);
            }
            else
            {
                IsHitTestVisible = true;
                ChangeRectBKImage(NormalImagePath);
            }
            
        }

        private void ChangeRectBKImage(string path)
        {
            // path is appended to the pack application authority, so it must begin with '/' to
            // form an absolute pack URI.
            rectBK.Fill = new ImageBrush(new BitmapImage(new Uri("pack://application:,,," + path)));
        }

        public void rectBK_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!DisableTag)
            {
                ChangeRectBKImage(HoverImagePath);
            }
            
        }

        public void rectBK_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!DisableTag)
            {
                ChangeRectBKImage(NormalImagePath);
            }
        }

        public void rectBK_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!DisableTag)
            {
                ChangeRectBKImage(PressImagePath);
            }
        }

        /// <summary>
        /// Release goes back to the hover image, because the pointer is taken to still be over the
        /// rectangle.
        /// </summary>
        public void rectBK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!DisableTag)
            {
                ChangeRectBKImage(HoverImagePath);
            }
        }
    }
}

/*
 * A selectable tile with a caption, new-message badge and animated background that also styles its
 * caption. Selection turns the text and a 2-pixel bottom border on txtBorder to #007DFF;
 * deselection returns the text to grey and removes the border. Changing the caption also measures
 * it, sizes txtBorder to fit and places the badge beside it. Badge placement depends on
 * txtBorder's alignment, which BorderHorizontalAlignment sets together with matching margins. For
 * the badge to land next to the caption, that alignment has to be set before OptContentStr. Colour
 * changes go through one shared BKColorChangeAction animation, retargeted by the selection and
 * mouse handlers alike.
 */
using MessageCenterUI.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace MessageCenterUI.View.SimpleControls
{
    /// <summary>
    /// NoticeOption.xaml 的交互逻辑
    /// </summary>
    public partial class NoticeOption : UserControl
    {
        #region dependency
        /// <summary>
        /// Default false. The badge storyboards run only when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty HasNewMessageProperty =
             DependencyProperty.Register("HasNewMessage", typeof(bool),
                 typeof(NoticeOption), new PropertyMetadata(false, HasNewMessageChangedCallback));
        /// <summary>
        /// The default grey (90, 90, 90) is the same literal that deselection writes to the
        /// caption.
        /// </summary>
        public static readonly DependencyProperty FontColorProperty =
            DependencyProperty.Register("FontColor", typeof(Color),
                typeof(NoticeOption), new PropertyMetadata(Color.FromRgb(90, 90, 90), FontColorChange));

        /// <summary>
        /// Default empty string. Callbacks fire only on change, so the caption is measured and
        /// placed only once a different string arrives.
        /// </summary>
        public static readonly DependencyProperty OptContentStrProperty =
            DependencyProperty.Register("OptContentStr", typeof(string),
                typeof(NoticeOption), new PropertyMetadata("", OptContentStrChangedCallback));

        //颜色
        public static readonly DependencyProperty NormalBKColorProperty =
            DependencyProperty.Register("NormalBKColor", typeof(Color),
                typeof(NoticeOption), new PropertyMetadata(Color.FromArgb(0, 255, 255, 255)));
        /// <summary>
        /// Alpha 16 of 255 is about 6% white over the transparent normal background.
        /// </summary>
        public static readonly DependencyProperty HoverBKColorProperty =
           DependencyProperty.Register("HoverBKColor", typeof(Color),
               typeof(NoticeOption), new PropertyMetadata(Color.FromArgb(16, 255, 255, 255)));
        public static readonly DependencyProperty PressBKColorProperty =
          DependencyProperty.Register("PressBKColor", typeof(Color),
              typeof(NoticeOption), new PropertyMetadata(Color.FromArgb(51, 255, 255, 255)));
        /// <summary>
        /// 20% white (alpha 51). Like the other background colours it has no callback, so a change
        /// appears only when a mouse or selection handler next copies it into the animation.
        /// </summary>
        public static readonly DependencyProperty SelectedBKColorProperty =
           DependencyProperty.Register("SelectedBKColor", typeof(Color),
               typeof(NoticeOption), new PropertyMetadata(Color.FromArgb(51, 255, 255, 255)));
        public static readonly DependencyProperty ThicknessValueProperty =
            DependencyProperty.Register("ThicknessValue", typeof(Thickness),
                typeof(NoticeOption), new PropertyMetadata(new Thickness(0, 0, 0, 0), ThicknessValueChangedCallback));

        /// <summary>
        /// This class only ever sets this to true, on click. Deselection comes from a setter
        /// outside the class.
        /// </summary>
        public static readonly DependencyProperty OptSelectedProperty =
           DependencyProperty.Register("OptSelected", typeof(bool),
               typeof(NoticeOption), new PropertyMetadata(false, OptSelectedChangedCallback));
        /// <summary>
        /// Default Center. If the value is never changed, the callback never runs, and txtBorder
        /// keeps the alignment and margins from its markup. OptContentStrChanged then places the
        /// badge by that markup alignment.
        /// </summary>
        public static readonly DependencyProperty BorderHorizontalAlignmentProperty =
           DependencyProperty.Register("BorderHorizontalAlignment", typeof(HorizontalAlignment),
               typeof(NoticeOption), new PropertyMetadata(HorizontalAlignment.Center, BorderHorizontalAlignmentChangedCallback));
        #endregion
        #region event
        public delegate void OptSelectedEventHandler(object sender);
        /// <summary>
        /// Raised on every left click, even when the tile was already selected.
        /// </summary>
        public event OptSelectedEventHandler OptSelectedEvent;
        #endregion
        public NoticeOption()
        {
            InitializeComponent();
            // FontColor still has its default here, the deselected grey (90, 90, 90), so an
            // unselected tile shows its caption from the start.
            txtContent.Foreground = new SolidColorBrush(FontColor);
        }
        #region property read and write
        public bool HasNewMessage
        {
            get => (bool)GetValue(HasNewMessageProperty);
            set => SetValue(HasNewMessageProperty, value);
        }
        private static void HasNewMessageChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as NoticeOption).HasNewMessageChanged((bool)e.NewValue);
        }
        private void HasNewMessageChanged(bool has_new_message)
        {
            // The storyboard is found by key. A missing resource makes the as-cast null, and Begin
            // then throws.
            if (has_new_message)
            {
                Storyboard storyboard = this.Resources["NewMessageShow"] as Storyboard;
                storyboard.Begin();
            }
            else
            {
                Storyboard storyboard = this.Resources["NewMessageHide"] as Storyboard;
                storyboard.Begin();
            }
        }
        /// <summary>
        /// Recolours the text of the tile whose FontColor changed.
        /// </summary>
        private static void FontColorChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs whatever the selection state, so a FontColor change on a selected tile also
            // replaces the selection blue.
            Color FontColor = (Color)e.NewValue;
            (d as NoticeOption).txtContent.Foreground = new SolidColorBrush(FontColor);
        }
        public Color FontColor
        {
            get => (Color)GetValue(FontColorProperty);
            set => SetValue(FontColorProperty, value);
        }
        public string OptContentStr
        {
            get => (string)GetValue(OptContentStrProperty);
            set => SetValue(OptContentStrProperty, value);
        }

        private static void OptContentStrChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as NoticeOption).OptContentStrChanged((string)e.NewValue);
        }
        /// <summary>
        /// The caption is measured using 120 as the limit, and the border becomes that width plus
        /// 10 on each side. A caption measuring 48 gives a txtBorder.Width of 68.
        /// </summary>
        private void OptContentStrChanged(string content)
        {
            txtContent.Text = content;
            int maxWidth = 120;
            double width = UICommonTools.GetNormalStringSize(txtContent.Text,txtContent, maxWidth).WidthIncludingTrailingWhitespace;
            int txtBorderOriginalWidthValue = 10;//文本内容左右margin值10
            txtBorder.Width = width + txtBorderOriginalWidthValue * 2;
            // 8 is the badge's top offset and 2 is the step used for its side offset in both
            // branches below.
            int gridNumsMarginHeight = 8;//在grid的margin绑定了一个比较小的值，在这里进行调整
            int gridNewMessageMarginWidth = 2;

            // When right-aligned, the badge sits 8 down and 4 (2 + 2) in from the right. When
            // left-aligned, its left margin is the border width less 2: 66 for the 68-wide border
            // above, just inside the caption's right end. Center and Stretch match neither branch
            // and keep the badge's earlier placement.
            if (txtBorder.HorizontalAlignment == HorizontalAlignment.Right)
            {
                gridNewMessage.HorizontalAlignment = HorizontalAlignment.Right;
                pathNewMessage.HorizontalAlignment = HorizontalAlignment.Right;
                gridNewMessage.Margin = new Thickness(0, gridNumsMarginHeight, gridNewMessageMarginWidth + gridNewMessageMarginWidth, 0);
            }
            else if (txtBorder.HorizontalAlignment == HorizontalAlignment.Left)
            {
                gridNewMessage.HorizontalAlignment = HorizontalAlignment.Left;
                pathNewMessage.HorizontalAlignment = HorizontalAlignment.Left;
                gridNewMessage.Margin = new Thickness(txtBorder.Width - gridNewMessageMarginWidth, gridNumsMarginHeight, 0, 0);
            }
        }
        public Color NormalBKColor
        {
            get => (Color)GetValue(NormalBKColorProperty);
            set => SetValue(NormalBKColorProperty, value);
        }
        public Color HoverBKColor
        {
            get => (Color)GetValue(HoverBKColorProperty);
            set => SetValue(HoverBKColorProperty, value);
        }
        public Color PressBKColor
        {
            get => (Color)GetValue(PressBKColorProperty);
            set => SetValue(PressBKColorProperty, value);
        }
        public Color SelectedBKColor
        {
            get => (Color)GetValue(SelectedBKColorProperty);
            set => SetValue(SelectedBKColorProperty, value);
        }
        public Thickness ThicknessValue
        {
            get => (Thickness)GetValue(ThicknessValueProperty);
            set => SetValue(ThicknessValueProperty, value);
        }
        private static void ThicknessValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as NoticeOption).ThicknessValueChanged((Thickness)e.NewValue);
        }
        /// <summary>
        /// WPF skips the callback when the new value equals the current one, so writing the same
        /// Thickness back does not recurse.
        /// </summary>
        private void ThicknessValueChanged(Thickness thickness)
        {
            ThicknessValue = thickness;
        }
        public bool OptSelected
        {
            get => (bool)GetValue(OptSelectedProperty);
            set => SetValue(OptSelectedProperty, value);
        }
        private static void OptSelectedChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as NoticeOption).OptSelectedChanged((bool)e.NewValue);
        }
        /// <summary>
        /// Both branches retarget the first easing key frame of BKColorChangeAction's first
        /// animation and restart it. Selecting additionally clears the badge and restyles the
        /// caption.
        /// </summary>
        private void OptSelectedChanged(bool is_selected)
        {
            if (is_selected)
            {
                var controlsColorAnimation = (ColorAnimationUsingKeyFrames)(
                    (Storyboard)this.Resources["BKColorChangeAction"]).Children[0];
                EasingColorKeyFrame easingColorKeyFrame = (EasingColorKeyFrame)controlsColorAnimation.KeyFrames[0];
                easingColorKeyFrame.Value = SelectedBKColor;
                ((Storyboard)this.Resources["BKColorChangeAction"]).Begin();
                HasNewMessage = false;
                Color fontFocusedColor;
                // The one colour fills the caption text and a 2-pixel bottom border on txtBorder,
                // which draws a line under the selected caption.
                fontFocusedColor = (Color)ColorConverter.ConvertFromString("#007DFF");
                txtContent.Foreground = new SolidColorBrush(fontFocusedColor);
                txtBorder.BorderThickness = new Thickness(0, 0, 0, 2);
                txtBorder.BorderBrush = new SolidColorBrush(fontFocusedColor);
            }
            else
            {
                var controlsColorAnimation = (ColorAnimationUsingKeyFrames)(
                    (Storyboard)this.Resources["BKColorChangeAction"]).Children[0];
                EasingColorKeyFrame easingColorKeyFrame = (EasingColorKeyFrame)controlsColorAnimation.KeyFrames[0];
                // is_mouse_enter is kept by the mouse handlers, so a tile deselected while hovered
                // fades to HoverBKColor rather than NormalBKColor.
                if (is_mouse_enter)
                {
                    easingColorKeyFrame.Value = HoverBKColor;
                }
                else
                {
                    easingColorKeyFrame.Value = NormalBKColor;
                }
                ((Storyboard)this.Resources["BKColorChangeAction"]).Begin();
                // This grey is written as a literal, not read from FontColor. A custom FontColor
                // is therefore replaced on deselection and returns only when FontColor changes
                // again.
                Color fontNormalColor = Color.FromRgb(90, 90, 90);
                txtContent.Foreground = new SolidColorBrush(fontNormalColor);
                // Zero thickness hides the line. The border brush stays #007DFF until the next
                // selection sets it again.
                txtBorder.BorderThickness = new Thickness(0, 0, 0, 0);
            }
        }
        public HorizontalAlignment BorderHorizontalAlignment
        {
            get => (HorizontalAlignment)GetValue(BorderHorizontalAlignmentProperty);
            set => SetValue(BorderHorizontalAlignmentProperty, value);
        }
        private static void BorderHorizontalAlignmentChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as NoticeOption).BorderHorizontalAlignmentChanged((HorizontalAlignment)e.NewValue);
        }
        /// <summary>
        /// Only Right and Left get new margins: 10 from the top, 4 at the bottom and 2 on the
        /// aligned side, so Right gives (0, 10, 2, 4). The badge is not moved here, so changing
        /// alignment after the caption leaves the badge where OptContentStrChanged last put it.
        /// </summary>
        private void BorderHorizontalAlignmentChanged(HorizontalAlignment horizontalAlignment)
        {
            txtBorder.HorizontalAlignment = horizontalAlignment;
            int heightValue = 10;//在txtBorder(文字显示处)的margin中给了一个个从上而下10的距离
            int bottomValue = 4;
            int rightValue = 2;
            int leftValue = 2;
            if (txtBorder.HorizontalAlignment == HorizontalAlignment.Right)
            {
                txtBorder.Margin = new Thickness(0, heightValue, rightValue, bottomValue);
            }
            else if (txtBorder.HorizontalAlignment == HorizontalAlignment.Left)
            {
                txtBorder.Margin = new Thickness(leftValue, heightValue, 0, bottomValue);
            }
        }
        #endregion 
        /// <summary>
        /// True between MouseEnter and MouseLeave. OptSelectedChanged reads it to choose the colour
        /// to fall back to.
        /// </summary>
        private bool is_mouse_enter = false;
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            is_mouse_enter = true;
            // The hover flag is recorded either way, but only unselected tiles animate. Whichever
            // handler calls Begin last decides the colour shown.
            if (!OptSelected)
            {
                var controlsColorAnimation = (ColorAnimationUsingKeyFrames)(
                    (Storyboard)this.Resources["BKColorChangeAction"]).Children[0];
                EasingColorKeyFrame easingColorKeyFrame = (EasingColorKeyFrame)controlsColorAnimation.KeyFrames[0];
                easingColorKeyFrame.Value = HoverBKColor;
                ((Storyboard)this.Resources["BKColorChangeAction"]).Begin();
            }
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            is_mouse_enter = false;
            // A selected tile keeps SelectedBKColor after the pointer leaves.
            if (!OptSelected)
            {
                var controlsColorAnimation = (ColorAnimationUsingKeyFrames)(
                (Storyboard)this.Resources["BKColorChangeAction"]).Children[0];
                EasingColorKeyFrame easingColorKeyFrame = (EasingColorKeyFrame)controlsColorAnimation.KeyFrames[0];
                easingColorKeyFrame.Value = NormalBKColor;
                ((Storyboard)this.Resources["BKColorChangeAction"]).Begin();
            }
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Selection, with its blue caption and line, is applied before the event, so a
            // subscriber already sees OptSelected as true on the sender.
            OptSelected = true;
            if (null != OptSelectedEvent)
            {
                OptSelectedEvent(this);
            }
        }
        
    }
}

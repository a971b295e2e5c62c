/*
 * A clickable option tile whose caption, new-message badge and background colour are driven by
 * dependency properties. Each property-changed callback hands the new value to an instance method.
 * The caption goes into txtContent, the badge flag starts the NewMessageShow or NewMessageHide
 * storyboard, and selection retargets the shared BKColorChangeAction colour animation. The mouse
 * handlers retarget that same animation for hover. A left click selects the tile and raises
 * OptSelectedEvent. The XAML resources must exist in the shapes cast here, or the handlers throw.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
namespace MessageCenterUI.View.SimpleControls
{
    /// <summary>
    /// MainOption.xaml 的交互逻辑
    /// </summary>
    public partial class MainOption : UserControl
    {
        #region dependency
        /// <summary>
        /// Default false. WPF runs the callback only when the value actually changes, so assigning
        /// the value the flag already has starts no storyboard.
        /// </summary>
        public static readonly DependencyProperty HasNewMessageProperty =
             DependencyProperty.Register("HasNewMessage", typeof(bool),
                 typeof(MainOption), new PropertyMetadata(false, HasNewMessageChangedCallback));
        /// <summary>
        /// Default empty string. Since callbacks fire only on change, setting the empty string on a
        /// new tile leaves txtContent with its markup text.
        /// </summary>
        public static readonly DependencyProperty OptContentStrProperty =
            DependencyProperty.Register("OptContentStr", typeof(string),
                typeof(MainOption), new PropertyMetadata("", OptContentStrChangedCallback));

        //颜色
        public static readonly DependencyProperty NormalBKColorProperty =
            DependencyProperty.Register("NormalBKColor", typeof(Color),
                typeof(MainOption), new PropertyMetadata(Color.FromArgb(0, 255, 255, 255)));
        /// <summary>
        /// Alpha 16 of 255 is about 6% white, a faint highlight over the fully transparent normal
        /// background (alpha 0).
        /// </summary>
        public static readonly DependencyProperty HoverBKColorProperty =
           DependencyProperty.Register("HoverBKColor", typeof(Color),
               typeof(MainOption), new PropertyMetadata(Color.FromArgb(16, 255, 255, 255)));
        public static readonly DependencyProperty PressBKColorProperty =
          DependencyProperty.Register("PressBKColor", typeof(Color),
              typeof(MainOption), new PropertyMetadata(Color.FromArgb(51, 255, 255, 255)));
        /// <summary>
        /// Same 20% white (alpha 51) as the pressed colour. None of the colour properties has a
        /// callback, so a new value shows only when the next mouse or selection handler copies it
        /// into the animation.
        /// </summary>
        public static readonly DependencyProperty SelectedBKColorProperty =
           DependencyProperty.Register("SelectedBKColor", typeof(Color),
               typeof(MainOption), new PropertyMetadata(Color.FromArgb(51, 255, 255, 255)));
        /// <summary>
        /// This class only ever sets this to true, on click. A tile stays selected until code
        /// outside the class clears the value.
        /// </summary>
        public static readonly DependencyProperty OptSelectedProperty =
           DependencyProperty.Register("OptSelected", typeof(bool),
               typeof(MainOption), new PropertyMetadata(false, OptSelectedChangedCallback));
        #endregion
        #region event
        public delegate void OptSelectedEventHandler(object sender);
        /// <summary>
        /// Raised on every left click, even when the tile was already selected and OptSelected
        /// therefore did not change. The sender is this tile.
        /// </summary>
        public event OptSelectedEventHandler OptSelectedEvent;
        #endregion
        public MainOption()
        {
            InitializeComponent();
        }
        #region property read and write
        public bool HasNewMessage
        {
            get => (bool)GetValue(HasNewMessageProperty);
            set => SetValue(HasNewMessageProperty, value);
        }
        private static void HasNewMessageChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MainOption).HasNewMessageChanged((bool)e.NewValue);
        }
        private void HasNewMessageChanged(bool has_new_message)
        {
            // The storyboard is looked up by key on each change. A missing key makes the as-cast
            // yield null, and Begin then throws NullReferenceException.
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
        public string OptContentStr
        {
            get => (string)GetValue(OptContentStrProperty);
            set => SetValue(OptContentStrProperty, value);
        }
        private static void OptContentStrChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MainOption).OptContentStrChanged((string)e.NewValue);
        }
        private void OptContentStrChanged(string content)
        {
            txtContent.Text = content;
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
        public bool OptSelected
        {
            get => (bool)GetValue(OptSelectedProperty);
            set => SetValue(OptSelectedProperty, value);
        }
        private static void OptSelectedChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MainOption).OptSelectedChanged((bool)e.NewValue);
        }
        /// <summary>
        /// Both branches write a target colour into the first easing key frame of
        /// BKColorChangeAction's first child and restart the storyboard. Deselecting picks the
        /// hover colour if the pointer is still over the tile. For example, a hovered tile
        /// deselected from outside fades to alpha-16 white, not to transparent.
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
                // Selecting also clears the badge, which starts NewMessageHide if the flag was
                // true.
                HasNewMessage = false;
            }
            else
            {
                var controlsColorAnimation = (ColorAnimationUsingKeyFrames)(
                    (Storyboard)this.Resources["BKColorChangeAction"]).Children[0];
                EasingColorKeyFrame easingColorKeyFrame = (EasingColorKeyFrame)controlsColorAnimation.KeyFrames[0];
                if (is_mouse_enter)
                {
                    easingColorKeyFrame.Value = HoverBKColor;
                }
                else
                {
                    easingColorKeyFrame.Value = NormalBKColor;
                }
                ((Storyboard)this.Resources["BKColorChangeAction"]).Begin();
            }
        }
        #endregion 
        /// <summary>
        /// True between MouseEnter and MouseLeave. OptSelectedChanged reads it to choose between
        /// the hover and normal colours on deselection.
        /// </summary>
        private bool is_mouse_enter = false;
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            is_mouse_enter = true;
            // The flag is recorded either way, but a selected tile keeps its selected colour under
            // the pointer. Whichever handler calls Begin last decides the colour shown.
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
            // Only unselected tiles fall back to NormalBKColor. A selected tile keeps
            // SelectedBKColor after the pointer leaves.
            if (!OptSelected)
            {
                var controlsColorAnimation = (ColorAnimationUsingKeyFrames)(
                (Storyboard)this.Resources["BKColorChangeAction"]).Children[0];
                EasingColorKeyFrame easingColorKeyFrame = (EasingColorKeyFrame)controlsColorAnimation.KeyFrames[0];
                easingColorKeyFrame.Value = NormalBKColor;
                ((Storyboard)this.Resources["BKColorChangeAction"]).Begin();
            }
        }

        /// <summary>
        /// Selection is set before the event is raised, so a subscriber already sees OptSelected as
        /// true on the sender.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OptSelected = true;
            if (null != OptSelectedEvent)
            {
                OptSelectedEvent(this);
            }
        }
    }
}

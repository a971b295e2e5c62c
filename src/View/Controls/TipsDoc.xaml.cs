/*
 * Shows one document message as a card of fixed height 124 that is inserted into and removed from
 * a host Panel, with or without a height animation. InsertIntoParent clamps the position, records
 * the parent and sets the context. RemoveTips either starts the CloseAction storyboard, whose
 * completion handler finishes the job, or detaches the card at once; both paths raise
 * RemoveComleteEvent afterwards. The buttons and a double click send a DOC_REPLY_EVENT with the
 * message's Index through DocVM, and hovering a button shows a description popup. Until a
 * DocMessage is set, the handlers do nothing and the getters return fallback values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MessageCenterUI.Model;
using System.Windows.Shapes;
using MessageCenterUI.ViewModel;

namespace MessageCenterUI.View.Controls
{
    /// <summary>
    /// TipsDoc.xaml 的交互逻辑
    /// </summary>
    public partial class TipsDoc : UserControl, ITipsBase
    {
        /// <summary>
        /// This event is raised after the card has left its parent, at the end of CloseAction or
        /// immediately when removal is not animated.
        /// </summary>
        public event RemoveComleteEventHandler RemoveComleteEvent;
        public delegate void RemoveComleteEventHandler(object sender);

        private DocMessage data_context = null;
        /// <summary>
        /// This field is recorded by InsertIntoParent so that removal knows which panel to detach
        /// from. If the card was never inserted, removal only raises the event.
        /// </summary>
        private Panel parent_container = null;
        private bool effectAnimationTag = true;

        /// <summary>
        /// This height is used both as the target of the open animation and as the height set
        /// directly when no animation is used.
        /// </summary>
        private const int TIPS_DOC_FIXED_HEIGHT = 124;
        /// <summary>
        /// This is the vertical offset, in pixels, of the button description popup from the centre
        /// of the hovered button.
        /// </summary>
        private const int TIPS_DOC_POPUP_BTN_DESCRIPTION = 30;

        public TipsDoc()
        {
            // Resources are available only after InitializeComponent, so the CloseAction
            // completion hookup must follow it.
            InitializeComponent();
            (this.Resources["CloseAction"] as Storyboard).Completed += new EventHandler(CloseAction_Completed);
        }

        /// <summary>
        /// This handler finishes an animated removal with the same two steps the non-animated
        /// branch of RemoveTips performs.
        /// </summary>
        private void CloseAction_Completed(object sender, EventArgs e)
        {
            if (parent_container != null)
            {
                parent_container.Children.Remove(this);
            }
           
            if (RemoveComleteEvent != null)
            {
                RemoveComleteEvent(this);
            }
        }

        #region public method

        public bool EffectAnimationTag
        {
            get { return effectAnimationTag; }
            set { effectAnimationTag = value; }
        }

        /// <summary>
        /// DataContext accepts any object for the bindings, but data_context is set only for a
        /// DocMessage. Any other object leaves it null, so the buttons do nothing and the getters
        /// fall back.
        /// </summary>
        public void UpdateContext(object context)
        {
            this.DataContext = context;
            data_context = context as DocMessage;
        }

        public void InsertIntoParent(Panel parent_container, object data_context, bool animation, int index = 0)
        {
            // The index is clamped to the range 0 to Children.Count so that Insert accepts it. For
            // example, 7 with 3 children becomes 3, which appends the card.
            if (index < 0)
            {
                index = 0;
            }

            if (index > parent_container.Children.Count)
            {
                index = parent_container.Children.Count;
            }

            this.parent_container = parent_container;
            if (animation)
            {
                // The card starts at height 0, and the first key frame of OpenAction is set to
                // TIPS_DOC_FIXED_HEIGHT so that the card grows from 0 to 124.
                this.Height = 0;
                this.UpdateContext(data_context);
                parent_container.Children.Insert(index, this);
                ((((this.Resources["OpenAction"] as Storyboard).Children[0]) as DoubleAnimationUsingKeyFrames)
                .KeyFrames[0] as EasingDoubleKeyFrame).Value = TIPS_DOC_FIXED_HEIGHT;
                (this.Resources["OpenAction"] as Storyboard).Begin();
            }
            else
            {
                this.Height = TIPS_DOC_FIXED_HEIGHT;
                this.UpdateContext(data_context);
                parent_container.Children.Insert(index, this);
            }
        }

        public void RemoveTips(bool animation = true)
        {
            // Hit testing is turned off at once so the card ignores clicks while it closes.
            this.IsHitTestVisible = false;
            if (animation)
            {
                (this.Resources["CloseAction"] as Storyboard).Begin();
            }
            else
            {
                if (parent_container != null)
                {
                    parent_container.Children.Remove(this);
                }

                if (RemoveComleteEvent != null)
                {
                    RemoveComleteEvent(this);
                }
            }
        }

        public ConstDefine.TIPS_LEVEL GetTipsLevel()
        {
            // Without a DocMessage the level reported is TIPS_LEVEL_NONE.
            if(data_context == null)
            {
                return ConstDefine.TIPS_LEVEL.TIPS_LEVEL_NONE;
            }
            return data_context.Level;
        }

        /// <summary>
        /// Both timestamp getters return -1 when no DocMessage is set.
        /// </summary>
        public long GetTipsTimestamp()
        {
            if (data_context == null)
            {
                return -1;
            }
            return data_context.Timestamp;
        }

        public long GetDocTimestamp()
        {
            if (data_context == null)
            {
                return -1;
            }
            return data_context.DocTimestamp;
        }

        #endregion

        #region private method
        private void ShowTooltips(UIElement element, string tooltips)
        {
            txtBtnDes.Text = tooltips;
            // Layout is refreshed after the text changes so the popup is sized for the new text
            // before it is placed.
            userControl.UpdateLayout();
            popupBtnDes.PlacementTarget = element;
            popupBtnDes.Placement = PlacementMode.Center;
            popupBtnDes.VerticalOffset = TIPS_DOC_POPUP_BTN_DESCRIPTION;
            popupBtnDes.IsOpen = true;
        }

        #endregion

        #region UI action event
        private void userControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (data_context == null)
            {
                return;
            }

            // The message is identified to DocVM only by its Index, sent as a string.
            DocVM.GetInstance().SetUIReply(ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_OPEN, data_context.Index.ToString());
            // The progress area is shown unless Progress is exactly 100. For example, 45 shows it
            // and 100 leaves it as it was. Nothing here hides it again.
            if (data_context.Progress != 100)
            {
                gridProgress.Visibility = Visibility.Visible;
            }
        }

        private void btnDownload_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (data_context == null)
            {
                return;
            }

            // Download sends the same Index and applies the same progress rule as a double click.
            DocVM.GetInstance().SetUIReply(ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_DOWNLOAD, data_context.Index.ToString());
            if (data_context.Progress != 100)
            {
                gridProgress.Visibility = Visibility.Visible;
            }
        }

        private void btnIgnore_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (data_context == null)
            {
                return;
            }
            // Ignore only sends the reply and leaves the card and its progress area as they are.
            DocVM.GetInstance().SetUIReply(ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_IGNORE, data_context.Index.ToString());
        }

        private void btnOpenPath_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (data_context == null)
            {
                return;
            }
            // Opening the path likewise only sends the reply and leaves the progress area
            // unchanged.
            DocVM.GetInstance().SetUIReply(ConstDefine.DOC_REPLY_EVENT.DOC_REPLY_EVENT_OPEN_PATH, data_context.Index.ToString());
        }

        private void btnOperation_MouseEnter(object sender, MouseEventArgs e)
        {
            // This handler is shared by the three button rectangles, which are told apart by name.
            // Each name maps to a resource string, and any other name shows no popup.
            string name = (sender as Rectangle).Name;
            switch (name)
            {
                case "btnIgnore":
                    ShowTooltips(sender as Rectangle, Application.Current.FindResource("IDS_MESSAGE_TIPS_DOC_IGNORE").ToString());
                    break;
                case "btnDownload":
                    ShowTooltips(sender as Rectangle, Application.Current.FindResource("IDS_MESSAGE_TIPS_DOC_DOWNLOAD").ToString());
                    break;
                case "btnOpenPath":
                    ShowTooltips(sender as Rectangle, Application.Current.FindResource("IDS_MESSAGE_TIPS_DOC_OPEN_PATH").ToString());
                    break;
                default:
                    break;
            }
        }

        private void btnOperation_MouseLeave(object sender, MouseEventArgs e)
        {
            // One popup serves all three buttons, so leaving any of them closes it.
            popupBtnDes.IsOpen = false;
        }
        #endregion
    }
}

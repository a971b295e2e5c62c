/*
 * Holds the selected and new-item flags of five menus as bindable state. Each menu is a
 * UIMenuStatus object created with the instance, and replacing one through its property raises
 * PropertyChanged with that property's name. CopyFromUILayoutStatus_IPC loads the flags from a
 * ConstDefine.UILayoutStatus_IPC, the same structure type that CommonTools.SendUILayoutSync passes
 * to native code.
 */
using System.ComponentModel;

namespace MessageCenterUI.Model
{
    public class UILayoutStatus : INotifyPropertyChanged
    {
        /// <summary>
        /// Every menu starts as a non-null object, so CopyFromUILayoutStatus_IPC can write into
        /// them without null checks.
        /// </summary>
        private UIMenuStatus menuMessage = new UIMenuStatus();
        private UIMenuStatus menuDoc = new UIMenuStatus();
        private UIMenuStatus menuClipboard = new UIMenuStatus();
        private UIMenuStatus menuComputerMessage = new UIMenuStatus();
        private UIMenuStatus menuPhoneMessage = new UIMenuStatus();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Each setter raises PropertyChanged on every assignment, even when the same instance is
        /// assigned again.
        /// </summary>
        public UIMenuStatus MenuMessage
        {
            get
            {
                return menuMessage;
            }
            set
            {
                menuMessage = value;
                OnPropertyChanged("MenuMessage");
            }
        }

        public UIMenuStatus MenuDoc
        {
            get
            {
                return menuDoc;
            }
            set
            {
                menuDoc = value;
                OnPropertyChanged("MenuDoc");
            }
        }

        public UIMenuStatus MenuClipboard
        {
            get
            {
                return menuClipboard;
            }
            set
            {
                menuClipboard = value;
                OnPropertyChanged("MenuClipboard");
            }
        }

        public UIMenuStatus MenuComputerMessage
        {
            get
            {
                return menuComputerMessage;
            }
            set
            {
                menuComputerMessage = value;
                OnPropertyChanged("MenuComputerMessage");
            }
        }

        public UIMenuStatus MenuPhoneMessage
        {
            get
            {
                return menuPhoneMessage;
            }
            set
            {
                menuPhoneMessage = value;
                OnPropertyChanged("MenuPhoneMessage");
            }
        }


        /// <summary>
        /// Writes into the existing menu objects rather than assigning new ones, so no
        /// PropertyChanged is raised by this class and bindings keep the same objects; if a setter
        /// has assigned null to a menu, this throws NullReferenceException on that menu.
        /// </summary>
        public void CopyFromUILayoutStatus_IPC(ConstDefine.UILayoutStatus_IPC message)
        {
            this.MenuMessage.IsChoose = message.MenuMessage.IsChoose;
            this.MenuMessage.IsNew = message.MenuMessage.IsNew;

            this.MenuDoc.IsChoose = message.MenuDoc.IsChoose;
            this.MenuDoc.IsNew = message.MenuDoc.IsNew;

            this.MenuClipboard.IsChoose = message.MenuClipboard.IsChoose;
            this.MenuClipboard.IsNew = message.MenuClipboard.IsNew;

            this.MenuComputerMessage.IsChoose = message.MenuComputerMessage.IsChoose;
            this.MenuComputerMessage.IsNew = message.MenuComputerMessage.IsNew;

            this.MenuPhoneMessage.IsChoose = message.MenuPhoneMessage.IsChoose;
            this.MenuPhoneMessage.IsNew = message.MenuPhoneMessage.IsNew;
        }
    }
}

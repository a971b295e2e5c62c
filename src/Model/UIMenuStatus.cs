/*
 * Two public flags for a menu entry, kept as plain fields with no change notification.
 */
using MessageCenterUI.Model;

namespace MessageCenterUI.Model
{
    public class UIMenuStatus
    {
        public bool IsChoose;//是否已选
        public bool IsNew;//是否有新内容
    }
}

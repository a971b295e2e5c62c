using System;
using System.Drawing;

namespace MessageCenterUI.Common
{
    /// <summary>
    /// Display scaling of the primary screen: its DPI over 96, so 150% scaling gives 1.5.
    /// </summary>
    public class PrimaryScreen
    {
        public static float ScaleX
        {
            get
            {
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return graphics.DpiX / 96;
                }
            }
        }

        public static float ScaleY
        {
            get
            {
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return graphics.DpiY / 96;
                }
            }
        }
    }
}

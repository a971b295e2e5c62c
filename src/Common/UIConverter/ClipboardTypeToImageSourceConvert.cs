/*
 * Picks a clipboard entry's icon from its item type. Only CLIPBOARD_ITEM_TYPE_TXT_AND_IMAGE gets
 * the text-and-image picture, and every other type gets the text-only one. The value must be a
 * boxed CLIPBOARD_ITEM_TYPE because it is cast directly.
 */
using MessageCenterUI.Common;
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using static MessageCenterUI.ConstDefine;

namespace MessageCenterUI.Common.UIConverter
{
    [ValueConversion(typeof(CLIPBOARD_ITEM_TYPE), typeof(BitmapImage))]
    class ClipboardTypeToImageSourceConvert : IValueConverter
    {
        private const string TXT_ONLY_FILE_PATH = "pack://application:,,,/MessageCenterUI;component/Resource/Image/clipboard_txt.png";
        private const string TXT_AND_IMAGE_FILE_PATH = "pack://application:,,,/MessageCenterUI;component/Resource/Image/clipboard_txt_and_image.png";
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((CLIPBOARD_ITEM_TYPE)value == CLIPBOARD_ITEM_TYPE.CLIPBOARD_ITEM_TYPE_TXT_AND_IMAGE)
            {
                return new BitmapImage(new Uri(TXT_AND_IMAGE_FILE_PATH, UriKind.RelativeOrAbsolute));
            }
            else
            {
                return new BitmapImage(new Uri(TXT_ONLY_FILE_PATH, UriKind.RelativeOrAbsolute));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Always returns CLIPBOARD_ITEM_TYPE_TXT_ONLY, whatever image comes in.
            return CLIPBOARD_ITEM_TYPE.CLIPBOARD_ITEM_TYPE_TXT_ONLY;
        }
    }
}

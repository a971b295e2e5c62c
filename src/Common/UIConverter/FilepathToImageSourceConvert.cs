using System;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace MessageCenterUI.Common.UIConverter
{
    /// <summary>
    /// Loads an icon named by a bare path or by file='path' from the skin folder; an empty path or
    /// a file that is not there gives null, so no image is shown.
    /// </summary>
    [ValueConversion(typeof(string), typeof(BitmapImage))]
    class FilepathToImageSourceConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string path = value as string;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            string full_path = UICommonTools.FilepathToImageFullPath(path);
            if (!File.Exists(full_path))
            {
                return null;
            }
            return new BitmapImage(new Uri(full_path));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

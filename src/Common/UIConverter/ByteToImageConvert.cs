/*
 * Turns a byte array into a BitmapImage decoded from a MemoryStream over a copy of the bytes. A
 * null value, a non-array value or an empty array gives null, and converting back is not
 * supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using MessageCenterUI.Common;

namespace MessageCenterUI.Common.UIConverter
{
    class ByteToImageConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            byte[] bytes = value as byte[];
            if (bytes == null)
            {
                return null;
            }

            byte[] tempBuf = new byte[bytes.Length];

            if (bytes.Length == 0)
            {
                return null;
            }

            // The stream wraps the copy, not the caller's array.
            System.Buffer.BlockCopy(bytes, 0, tempBuf, 0, bytes.Length);

            // StreamSource must be set between BeginInit and EndInit. Bytes that are not a
            // decodable image make EndInit throw.
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = new MemoryStream(tempBuf);
            image.EndInit();
            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

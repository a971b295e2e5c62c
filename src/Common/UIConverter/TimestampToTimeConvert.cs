using System;
using System.Windows.Data;

namespace MessageCenterUI.Common.UIConverter
{
    /// <summary>
    /// Shows a timestamp in seconds since the epoch as local time, such as "2023/11/14 22:13".
    /// </summary>
    [ValueConversion(typeof(long), typeof(string))]
    class TimestampToTimeConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return DateTimeTools.GetDateTimeFromSec(System.Convert.ToInt64(value)).ToString("yyyy/MM/dd HH:mm");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Computes the margin that places an icon inside an 18 by 18 box from a markup string with
 * source='l,t,r,b' and dest='l,t,r,b' attributes. Both attributes must be present, and each must
 * hold at least four comma-separated integers. Converting back always yields an empty string.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace MessageCenterUI.Common.UIConverter
{
    [ValueConversion(typeof(string), typeof(Thickness))]
    class FilepathToIconMarginConvert : IValueConverter
    {
        private const int ICON_WIDTH = 18;
        private const int ICON_HEIGHT = 18;
        /// <summary>
        /// A missing attribute gives a zero margin, and malformed numbers or too few fields are
        /// caught and also give zero, as does a null value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string src = (string)value;

            int left = 0;
            int top = 0;
            int right = 0;
            int buttom = 0;
            try
            {
                // Each attribute's value starts right after its prefix, which is 8 characters for
                // source=' and 6 for dest=', and ends at the next quote.
                int source_index = src.IndexOf("source='");
                int dest_index = src.IndexOf("dest='");
                if (source_index != -1 && dest_index != -1)
                {
                    int source_length = src.Substring(source_index + 8).IndexOf('\'');
                    string[] source_array = src.Substring(source_index + 8, source_length).Split(',');
                    float left_source = int.Parse(source_array[0].Trim());
                    float top_source = int.Parse(source_array[1].Trim());
                    float right_source = int.Parse(source_array[2].Trim());
                    float buttom_source = int.Parse(source_array[3].Trim());

                    int dest_length = src.Substring(dest_index + 6).IndexOf('\'');
                    string[] dest_array = src.Substring(dest_index + 6, dest_length).Split(',');
                    float left_dest = int.Parse(dest_array[0].Trim());
                    float top_dest = int.Parse(dest_array[1].Trim());
                    float right_dest = int.Parse(dest_array[2].Trim());
                    float buttom_dest = int.Parse(dest_array[3].Trim());

                    // Left and top are the dest values, while right and bottom are the distances
                    // from dest's right and bottom values to the box edges; e.g. dest='2,3,16,15'
                    // gives Thickness(2,3,2,3).
                    left = (int)(Math.Round(left_dest));
                    right = (int)(Math.Round(ICON_WIDTH - right_dest));
                    top = (int)(Math.Round(top_dest));
                    buttom = (int)(Math.Round(ICON_HEIGHT - buttom_dest));
                }
            }
            catch (Exception)
            {
                left = 0;
                top = 0;
                right = 0;
                buttom = 0;
            }

            return new Thickness(left, top, right, buttom);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "";
        }


    }
}

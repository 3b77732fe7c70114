/*
 * Binding converter that shows a degree value in radians to six places and turns typed radians
 * back into degrees.
 */
using System;
using System.Windows.Data;

namespace Wpfs
{
    public class Huzuanhua:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string) {
                return value;
            }
            var hu = (double)value;
            hu = hu/180.0*Math.PI;
            // For example, 180 becomes "3.141593".
            return hu.ToString("#0.000000");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double bijiao;
            string str = (string)value;
            if (double.TryParse(str,out bijiao)) {
                // "3.141593" gives 180.00002, not 180, because the text was already rounded. Text
                // that doesn't parse gives double.MinValue.
                return Math.Round(bijiao/Math.PI*180.0,6);
            }
            return double.MinValue;
        }
    }
}

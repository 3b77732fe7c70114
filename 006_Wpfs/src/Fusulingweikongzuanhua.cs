/*
 * Binding converter that shows zero as an empty field and reads an empty field back as zero.
 */
using System;
using System.Windows.Data;

namespace Wpfs
{
    public class Fusulingweikongzuanhua:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A double 0 becomes null and any other double becomes its text. The string "0"
            // becomes empty, and other strings pass through unchanged.
            if (value is double) {
                double fu = (double)value;
                if (fu == 0) {
                    return null;
                }
                return value.ToString();
            }
            if ((string)value == "0")
            {
                return "";
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (string.IsNullOrEmpty((string)value))
            {
                // Empty text gives the int 0 and parsed text gives a double. Text that doesn't
                // parse gives double.MinValue, a value FanweiD's setters ignore.
                return 0;
            }
            double fu = 0.0;
            if (double.TryParse((string)value,out fu))
            {
                return fu;
            }
            else
            {
                return double.MinValue;
            }

        }
    }
}

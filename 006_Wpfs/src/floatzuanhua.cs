/*
 * Shows a value through ToString and parses text back to a float; text that does not parse, such
 * as "abc", gives double.MinValue, which Dian's setters ignore.
 */
using System;
using System.Windows.Data;
using System.Windows;
namespace Wpfs
{
    public class Floatzuanhua : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value.ToString();           
           
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            float zhi = 0;string zi = (string)value;
            if (float.TryParse(zi, out zhi))
            {
                return zhi;
            }
            return double.MinValue; ;
        }
    }
}

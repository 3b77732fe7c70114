/*
 * Binding converter that shows a value as text and turns edited text of one number, or two numbers
 * joined by '/', back into a Dian.
 */
using System;
using System.Windows.Data;

namespace Wpfs
{
    public class Dianzuanhua:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string str = (string)value;
            string[] tmpstrs = str.Split(new char[] { '/' });
            // One part, as "5", gives Dian(5), and two parts, as "3/4", give Dian(3, 4). More
            // parts, or text that doesn't parse, fall through to the default below.
            if (tmpstrs.Length <= 2)
            {
                double jiao=0;
                if (double.TryParse(tmpstrs[0], out jiao))
                {
                    if (tmpstrs.Length == 1)
                    {
                        return new Dian(jiao);
                    }
                    double jiao2 = 0;
                    if (double.TryParse(tmpstrs[1], out jiao2))
                    {
                        return new Dian(jiao,jiao2);
                    }
                }
            }
            // Bad input yields a Dian from the parameterless constructor, not null.
            return new Dian();
        }
    }
}

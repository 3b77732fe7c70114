/*
 * Binding converter between a FanweiD and its "xiao/da" text: Convert uses ToString, and
 * ConvertBack parses the text.
 */
using System;
using System.Windows.Data;

namespace Wpfs
{
    public class FanweiDzuanhua:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string str = (string)value;
            string[] tmpstrs = str.Split(new char[] { '/' });
            // "5" gives the range 5/5 and "3/7" gives 3/7. "7/3", three or more parts, or text
            // that doesn't parse, including an empty box, return null.
            if (tmpstrs.Length <= 2)
            {
                double jiao=0;
                if (double.TryParse(tmpstrs[0], out jiao))
                {
                    if (tmpstrs.Length == 1)
                    {
                        return new FanweiD(jiao);
                    }
                    double jiao2 = 0;
                    if (double.TryParse(tmpstrs[1], out jiao2))
                    {
                        // A reversed pair is refused rather than swapped.
                        if (jiao <= jiao2)
                        {
                            return new FanweiD(jiao, jiao2);
                        }
                    }
                }
            }
            return null;
        }
    }
}

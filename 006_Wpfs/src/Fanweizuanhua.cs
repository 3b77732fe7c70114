/*
 * Binding converter between a Fanwei and text of one integer, or two integers joined by '/'.
 */
using System;
using System.Windows.Data;

namespace Wpfs
{
    public class Fanweizuanhua:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string str = (string)value;
            string[] tmpstrs = str.Split(new char[] { '/' });
            // "4" gives Fanwei(4) and "2/9" gives Fanwei(2, 9). Decimals such as "2.5", more than
            // two parts, or text that doesn't parse give null.
            if (tmpstrs.Length <= 2)
            {
                int xiao = 0;
                if (int.TryParse(tmpstrs[0], out xiao))
                {
                    if (tmpstrs.Length == 1)
                    {
                        return new Fanwei(xiao);
                    }
                    int da = 0;
                    if (int.TryParse(tmpstrs[1], out da))
                    {
                        // A reversed pair such as "9/2" is refused rather than swapped.
                        if (xiao <= da)
                        {
                            return new Fanwei(xiao, da);
                        }
                    }
                }
            }
            return null;
        }
    }
}

/*
 * Two-way WPF binding converter between a double and its text. The subclasses fix the number of
 * decimals through a format pattern, while the parameterless form uses the default double
 * formatting. Text typed back is parsed into a double.
 */
using System;
using System.Windows.Data;

namespace Wpfs
{
    /// <summary>
    /// Shows a double as text, unrounded; the subclasses give a fixed number of decimals. Text
    /// that does not parse gives double.MinValue.
    /// </summary>
    public class Doublezuanhua : IValueConverter
    {
        private readonly string geshi;

        public Doublezuanhua()
        {
        }

        protected Doublezuanhua(int xiaosu)
        {
            // For xiaosu 5 the pattern is "#0.00000", so 3.14159265 shows as "3.14159"; the "#0"
            // keeps at least one integer digit, so with 1 decimal 0.5 shows as "0.5".
            geshi = "#0." + new string('0', xiaosu);
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is already text is passed through unchanged rather than cast to double.
            if (value is string)
            {
                return value;
            }
            double zi = (double)value;
            return geshi == null ? zi.ToString() : zi.ToString(geshi);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double zi;
            // This TryParse overload uses the current culture's number format, not the culture
            // argument.
            if (double.TryParse((string)value, out zi))
            {
                return zi;
            }
            return double.MinValue;
        }
    }

    public class Doublezuanhua1 : Doublezuanhua
    {
        public Doublezuanhua1() : base(1) { }
    }

    public class Doublezuanhua5 : Doublezuanhua
    {
        public Doublezuanhua5() : base(5) { }
    }

    public class Doublezuanhua6 : Doublezuanhua
    {
        public Doublezuanhua6() : base(6) { }
    }
}

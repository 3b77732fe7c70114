/*
 * Converts between a double angle and text such as 12d30'00", where d, ' and " mark degrees,
 * minutes and seconds. Convert rounds the fraction to whole seconds. ConvertBack accepts a plain
 * number or that form with minutes and seconds optional, and returns double.MinValue for anything
 * it cannot read.
 */
using System;
using System.Windows;
using System.Windows.Data;

// 命名空间,用于组织和管理相关的类和接口
namespace Wpfs
{
    // Jiaoduzuanhua类实现了IValueConverter接口,用于在WPF数据绑定中将角度值转换为"度'分″"格式的字符串
    public class Jiaoduzuanhua : IValueConverter
    {
        // Convert方法定义了如何将源对象的值转换为目标对象的值
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Example: 12.5 gives 12 degrees and a fraction of 0.5, which is 1800 seconds, so 30
            // minutes, 0 seconds and the text 12d30'00"; a value that is not a boxed double makes
            // the cast throw, and null is returned.
            try
            {
                //角度换算
                double jiaodu = (double)value;
                string dushu, fen, miao;
                dushu = fen = miao = null;
                // The cast truncates toward zero, so -12.5 gives -12 degrees, and the sign is kept
                // only on the degree part, written as "-0" when that part is 0.
                bool fu = jiaodu < 0;
                int dushu0 = (int)jiaodu;
                jiaodu = Math.Abs(jiaodu - dushu0);
                int miaoZong = System.Convert.ToInt32(3600.0 * jiaodu);
                // Rounding can reach a full degree: 12.99999 gives 3600 seconds, which becomes
                // 13d00'00" instead of 12d60'00".
                if (miaoZong == 3600) { dushu0 += fu ? -1 : 1; miaoZong = 0; }
                dushu = (fu && dushu0 == 0 ? "-" : "") + dushu0.ToString();
                dushu0 = miaoZong;
                int fen0 = dushu0 / 60;
                // The format pads minutes and seconds to two digits, so 5 becomes 05.
                fen = fen0.ToString("#00");
                int miao0 = dushu0 % 60;
                miao = miao0.ToString("#00");
                return dushu + "d" + fen + "'" + miao + "\"";
            }
            catch { };
            return null;
        }

        // ConvertBack方法定义了如何将目标对象的值转换回源对象的值
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string vi = (string)value;
            double jiaodu = 0;
            if (double.TryParse(vi, out jiaodu))
            { return jiaodu; }
            // Example: 12d30'15" splits on d into 12 and 30'15", then on the apostrophe into 30
            // and 15". Since 15" is not a number, a last split on the quote mark yields 15 and an
            // empty string, giving 12 + 30/60 + 15/3600.
            var zf = vi.Split('d');
            if (zf.Length<=2&& double.TryParse(zf[0],out jiaodu))
            {
                if (zf.Length == 1) { return jiaodu; }
                double fen = 0;
                if(string.IsNullOrEmpty(zf[1])) { return jiaodu; }
                zf=zf[1].Split('\'');
                fen = 0;
                // Minutes or seconds that do not parse, or that are 60 or more, fall through to
                // double.MinValue.
                if (double.TryParse(zf[0], out fen) && fen < 60)
                {
                   
                    if (zf.Length == 1)
                    {
                        // Minutes are added away from zero so they follow the sign of the degrees,
                        // also for -0: "-12d30" gives -12.5 and "-0d30" gives -0.5.
                        if (!double.IsNegative(jiaodu)) { return jiaodu + fen / 60; }
                        else { return jiaodu - fen / 60; }
                    }
                    double miao = 0;
                    if (string.IsNullOrEmpty(zf[1]))
                    {
                        if (!double.IsNegative(jiaodu)) { return jiaodu + fen / 60; }
                        else { return jiaodu - fen / 60; }
                    }
                   
                    if (double.TryParse(zf[1], out miao)&& miao < 60)
                    {
                        if (!double.IsNegative(jiaodu)) { return jiaodu + fen / 60 + miao/3600; }
                        else { return jiaodu - fen / 60 - miao / 3600; }
                    }
                    zf = zf[1].Split('\"');
                    if(zf.Length==2&& string.IsNullOrEmpty(zf[1])&& double.TryParse(zf[0],out miao)&& miao < 60)
                    {
                        if (!double.IsNegative(jiaodu)) { return jiaodu + fen / 60 + miao / 3600; }
                        else { return jiaodu - fen / 60 - miao / 3600; }
                    }
                }

            }
            return double.MinValue;
        }
    }
}

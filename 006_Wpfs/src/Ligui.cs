/*
 * Packs several small fields into one long and reads them back: bits 48–63 hold a signed value,
 * bits 41–47 a value from 1 to 127, bits 33–40 a value from 0 to 255, and bits 29–32 a value from
 * 1 to 15. The …sengceng methods build these fields from text such as "3_5", the Get…fu methods
 * turn them back into that text, and the Set…Forzi methods copy a group of bits from one long into
 * another.
 */
using System;

namespace Wpfs
{
    public class Ligui
    {
        /// <summary>
        /// 获取射击后附
        /// </summary>
        public static string Getlibusufu(long zi)
        {
            // Masks bits 41–47, so the result is 0 to 127; 0 gives an empty suffix, and 5 gives
            // "_5".
            zi = (zi & 279275953455104) >> 41;
            if (zi == 0) return "";
            return "_" + zi.ToString();
        }
        public static string Getguibufu(long zi)
        {
            zi = (zi & 8053063680) >> 29;
            if (zi == 0) return "";
            return "_" + zi.ToString();
        }
        public static string Getliquanfu(long zi)
        {
            // Example: (3 << 48) | (5 << 41) gives "3_5", which Liquansengceng turns back into the
            // same long.
            string lis = Getlisufu(zi);
            string libu = Getlibusufu(zi);
            return lis + libu;
        }
        /// <summary>
        /// 获取轨道圈状态
        /// </summary>
        public static long Getguiquan(long zi)
        {
            // Takes bits 29–40, which hold both the 0 to 255 field and the 1 to 15 field.
            return zi & 2198486384640;
        }

        /// <summary>
        /// 判断是不是轨道圈相同
        /// </summary>
        public static bool Guiquantong(long z1, long z2)
        {
            if (Getguiquan(z1) == Getguiquan(z2)) return true;
            return false;
        }

        /// <summary>
        /// 获取基射总后附
        /// </summary>
        public static string Getlisufu(long zi)
        {
            return Getlisu(zi).ToString();
        }
        public static long Getlisu(long zi)
        {
            // The shift is arithmetic, so the top 16-bit field keeps its sign.
            return zi >> 48;
        }

        /// <summary>
        /// 12-17的标志信息
        /// </summary>
        public static long Getliquan(long zi)
        {
            // Takes bits 41–63, the top field together with the 1 to 127 field.
            return zi & -2199023255552;
        }
        /// <summary>
        /// 总射出船数的状态
        /// </summary>
        /// <param name="zi">参数</param>
        public static long Getliquansu(long zi)
        {
            return zi >> 41;
        }
        public static bool Liquantong(long z1, long z2)
        {
            if (Getliquan(z1) == Getliquan(z2)) return true;
            return false;
        }
        /// <summary>
        /// 12-17的状态中的轨道圈的射出数状态
        /// </summary>
        public static long Getliquansuguiquansu(long zi)
        {
            return zi >> 29;
        }
        /// <summary>
        /// 12-17状态中的轨道圈
        /// </summary>
        public static long Getliquanguiquan(long zi)
        {
            return zi & -536870912;
        }


        /// <summary>
        /// 射出总船数状态赋值
        /// </summary>
        /// <param name="zi">目标</param>
        /// <param name="setw">源</param>
        public static long SetliForzi(long zi, long setw)
        {
            // Bits 0–40 come from zi and bits 41–63 from setw; the two groups do not overlap, so
            // the addition gives the same result as a bitwise or.
            zi = zi & 2199023255551;
            setw = setw & -2199023255552;
            return zi + setw;
        }
        /// <summary>
        /// 轨道圈赋值
        /// </summary>
        public static long SetguiquanForzi(long zi, long setw)
        {
            // Clears bits 29–40 of zi and fills them from setw, leaving all other bits of zi as
            // they were.
            zi = zi & -2198486384641;
            setw = setw & 2198486384640;
            return zi | setw;
        }
        /// <summary>
        /// 12-17射出状态赋值
        /// </summary>
        /// <param name="zi">目标</param>
        /// <param name="setw">源</param>
        public static long SetliquanguiquanForzi(long zi, long setw)
        {
            // Keeps bits 0–28 of zi and takes bits 29–63 from setw.
            zi = zi & 536870911;
            setw = setw & -536870912;
            return zi | setw;
        }


        /// <summary>
        /// 总船数状态生成
        /// </summary>
        /// <param name="li">基数</param>
        public static long Lisengceng(long li)
        {
            return li << 48;
        }
        /// <summary>
        /// 射出总船数状态生成
        /// </summary>
        public static long Liquansengceng(string liquan)
        {
            // Text after a second underscore is ignored. A first part that does not parse returns
            // 0, because TryParse sets gz to 0 on failure, and a value outside the 16-bit signed
            // range returns long.MinValue.
            if (liquan == null) return 0;
            var zhi = liquan.Split('_');

            long gz = long.MinValue;
            if (long.TryParse(zhi[0], out gz))
            {
                if (gz > 32767 || gz < -32768) { return long.MinValue; }
                if (zhi.Length == 2) { return Lisengceng(gz) | Libusengceng(zhi[1]); }
                return Lisengceng(gz);
            }
            return gz;
        }


        /// <summary>
        /// 射船生成
        /// </summary>
        public static long Libusengceng(string libu)
        {
            long libusu = 0;
            long.TryParse(libu, out libusu);
            // Values outside 1 to 127, and text that does not parse, give 0 and so add nothing.
            if (libusu > 0 && libusu < 128) { return libusu << 41; }
            return 0;
        }
        public static long Guibusengceng(string guibu)
        {
            long busu = 0;
            long.TryParse(guibu, out busu);
            if (busu > 0 && busu < 16) { return busu << 29; }
            return 0;
        }
        /// <returns>0表示无轨道圈 </returns>
        public static long Guisengceng(long gui)
        {
            return gui << 33;
        }

        /// <summary>
        /// 轨道圈生成
        /// </summary>
        public static long Guiquansengceng(string guiquan)
        {
            if (guiquan == null || guiquan == "") return 0;
            var zhi = guiquan.Split('_');

            long gz = long.MinValue;
            if (long.TryParse(zhi[0], out gz))
            {
                // A first part outside 0 to 255, or one that does not parse, gives 0.
                if (gz > 255 || gz < 0) { return 0; }
                if (zhi.Length == 2)
                { return Guisengceng(gz) | Guibusengceng(zhi[1]); }
                return Guisengceng(gz);
            }
            return 0;
        }
        /// <summary>
        /// 轨道圈状态的后附
        /// </summary>
        public static string Getguiquansufu(long zi)
        {
            string guisu = Getguisu(zi).ToString();
            string guibu = Getguibufu(zi);
            return guisu + guibu;
        }
        public static long Getguisu(long zi)
        {
            return (zi & 2190433320960) >> 33;
        }
        public static string Getciweifu(long zi)
        {
            // Reads bits 1–12 and adds 1, so the text is 1 to 4096; bit 0 is ignored here.
            return (((zi & 8190) >> 1) + 1).ToString();
        }
    }
}

/*
 * Holds thirteen numeric values that the internal constructor sets once and read-only properties
 * expose, so an instance does not change after it is built. The static Caxuan overloads and the
 * instance method Getcuangti each create a new DaocacicuenW window. The static Xuanze slot, backed
 * by selectedItem, is shared by every instance and every window in the process.
 */
using Lys.Jiekou;
using Lys.Xuliehuas;
using System.Windows;
using System.Windows.Controls;

namespace Torsaro.Xianlus.Daocas
{
    using System.Windows;
    using Torsaro.Xianlus.Xunjians;

    /// <summary>
    /// 道岔参数
    /// </summary>
    public class Daocacicuen : IGetcuangti
    {
        /// <summary>
        /// No member assigns these fields after construction. Their declaration order differs from
        /// the constructor's parameter order.
        /// </summary>
        int xinghao;
        int ganggui;
        int zenxing;
        int quancang;
        int qiancang;
        int houcang;
        double zecajiao;
        int ziju;
        int genju;
        int jiancang;
        int banjing;
        int genmo;
        int qianjiben;

        /// <summary>
        /// Can be called only from inside this class, and an instance made this way has every field
        /// at zero.
        /// </summary>
        private Daocacicuen()
        { }

        /// <param name="xinghao">型号</param>
        /// <param name="ganggui">刚轨</param>
        /// <param name="zenxing">增型</param>
        internal Daocacicuen(
            int xinghao, int ganggui, int zenxing, int jiancang, int jibencang,
            double zecajiao, int ziju, int genju, int banjing,
            int quancang, int qiancang, int houcang, int genmo)
        {
            // Parameters arrive in a different order from the field list: jiancang and jibencang
            // come fourth and fifth, and jibencang is stored in qianjiben. Callers must follow the
            // parameter order, not the field order.
            this.xinghao = xinghao;
            this.ganggui = ganggui;
            this.zenxing = zenxing;
            this.jiancang = jiancang;
            this.qianjiben = jibencang;
            this.zecajiao = zecajiao;
            this.ziju = ziju;
            this.genju = genju;
            this.banjing = banjing;
            this.quancang = quancang;
            this.qiancang = qiancang;
            this.houcang = houcang;
            this.genmo = genmo;
        }

        #region 属性

        /// <summary>
        /// 型号
        /// </summary>
        public int Xinghao
        {
            get
            {
                return xinghao;
            }
        }

        /// <summary>
        /// 刚轨
        /// </summary>
        public int Ganggui
        {
            get
            {
                return ganggui;
            }
        }

        /// <summary>
        /// 增型字
        /// </summary>
        public string Zenxingzi
        {
            get
            {
                // Maps zenxing 0 and 1 to one of two fixed characters. Any other value, negatives
                // included, gives null, so a caller that shows this text must handle null.
                switch (zenxing)
                {
                    case 0:
                        return "木";
                    case 1:
                        return "混";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// 全长
        /// </summary>
        public int Quancang
        {
            get
            {
                return quancang;
            }
        }

        /// <summary>
        /// 前长
        /// </summary>
        public int Qiancang
        {
            get
            {
                return qiancang;
            }
        }

        /// <summary>
        /// 后长
        /// </summary>
        public int Houcang
        {
            get
            {
                return houcang;
            }
        }

        /// <summary>
        /// 辙叉角
        /// </summary>
        public double Zecajiao
        {
            get
            {
                return zecajiao;
            }
        }

        /// <summary>
        /// 侧股距
        /// </summary>
        public int SelfSpacing
        {
            // Returns the ziju field, which nothing else in this class reads.
            get
            {
                return ziju;
            }
        }

        /// <summary>
        /// 跟距
        /// </summary>
        public int Genju
        {
            get
            {
                return genju;
            }
        }

        /// <summary>
        /// 尖长
        /// </summary>
        public int Jiancang
        {
            get
            {
                return jiancang;
            }
        }

        /// <summary>
        /// 半径
        /// </summary>
        public int Banjing
        {
            get
            {
                return banjing;
            }
        }

        /// <summary>
        /// 根 末号码
        /// </summary>
        public int Genmo
        {
            get
            {
                return genmo;
            }
        }

        /// <summary>
        /// 前基本
        /// </summary>
        public int Qianjiben
        {
            get
            {
                return qianjiben;
            }
        }

        #endregion
        /// <summary>
        /// Returns the window without showing it, built with the constructor that takes only the
        /// true flag.
        /// </summary>
        public static Window Caxuan()
        {
            return new DaocacicuenW(true);
        }

        /// <summary>
        /// Passes jiaoxuanze on to the window together with the same true flag as the parameterless
        /// overload.
        /// </summary>
        public static Window Caxuan(int jiaoxuanze)
        {
            return new DaocacicuenW(jiaoxuanze, true);
        }

        /// <summary>
        /// Because it is static, one value is shared by all instances. Because it is internal,
        /// other code in the assembly can set it directly without going through Xuanze.
        /// </summary>
        internal static object selectedItem;
        /// <summary>
        /// 被挑选出来使用的道岔，应在每个子窗口中赋值
        /// </summary>
        public static object Xuanze
        {
            get
            {
                return selectedItem;
            }
            set
            {
                // Any object is stored as given, including null, and no type check is made.
                selectedItem = value;
            }
        }

        public object Getcuangti()
        {
            // Uses the window's parameterless constructor, unlike Caxuan, and passes nothing from
            // this instance, so the result does not depend on which instance is asked.
            return new DaocacicuenW();
        }
    }
}

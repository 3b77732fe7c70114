/*
 * Holds a highest and a lowest rail temperature, each kept within the range set on Ganggui, and
 * works out their midpoint and difference on demand. Changing either input clears the Isjisuan
 * flag, which sets both derived values to null. Setting Isjisuan to true fills them in. Kesi and
 * Canjisuan follow the same flag so the view can show or hide the results.
 */
using Wpfs;
using Wpfs.Huanyuans;
using Lys.Jiekou;
using System.Windows;

namespace Torsaro.Xianlus.Gangguis
{
    /// <summary>
    /// 轨温数据元素
    /// </summary>
    public class Guiwen : Suxinggengxin, IGetcuangti
    {
        /// <summary>
        /// 最高轨温
        /// </summary>
        private double zuigaoguiwen;
        /// <summary>
        /// 最低轨温
        /// </summary>
        private double zuidiguiwen;
        /// <summary>
        /// 总降轨温
        /// </summary>
        private double? zongjianguiwen = null;
        /// <summary>
        /// 轨温差
        /// </summary>
        private double? guiwenca = null;

        /// <summary>
        /// Tells whether Zongjianguiwen and Guiwenca hold values; both are null while it is false.
        /// </summary>
        private bool isjisuan;

        /// <summary>
        /// 最高轨温
        /// </summary>
        public double Zuigaoguiwen
        {
            get
            {
                return zuigaoguiwen;
            }
            set
            {
                Huanyuan.Bugengxin();
                // Values outside Ganggui.Zuixiaoguiwen to Ganggui.Zuidaguiwen are ignored.
                // Huanyuan.Bugengxin still runs first, as in Zuidiguiwen.
                if (zuigaoguiwen != value && value <= Ganggui.Zuidaguiwen && value >= Ganggui.Zuixiaoguiwen)
                {
                    Huanyuan.Gengxin(value, zuigaoguiwen);
                    zuigaoguiwen = value;
                    Ongengxin("Zuigaoguiwen");
                    // Any accepted change resets the flag, which nulls the derived values so they
                    // never show results for old inputs.
                    Isjisuan = false;
                }
            }
        }

        /// <summary>
        /// 最低轨温
        /// </summary>
        public double Zuidiguiwen
        {
            get
            {
                return zuidiguiwen;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (zuidiguiwen != value && value <= Ganggui.Zuidaguiwen && value >= Ganggui.Zuixiaoguiwen)
                {
                    Huanyuan.Gengxin(value, zuidiguiwen);
                    zuidiguiwen = value;
                    Ongengxin("Zuidiguiwen");
                    Isjisuan = false;
                }
            }
        }

        /// <summary>
        /// 总降轨温
        /// </summary>
        public double? Zongjianguiwen
        {
            get
            {
                return zongjianguiwen;
            }
            // Only Jisuaned and the Isjisuan setter write this.
            private set
            {
                if (zongjianguiwen != value)
                {
                    zongjianguiwen = value;
                    Ongengxin("Zongjianguiwen");
                }
            }
        }

        /// <summary>
        /// 轨温差
        /// </summary>
        public double? Guiwenca
        {
            get
            {
                return guiwenca;
            }
            private set
            {
                if (guiwenca != value)
                {
                    guiwenca = value;
                    Ongengxin("Guiwenca");
                }
            }
        }

        public Visibility Kesi
        {
            get
            {
                // Kesi, Canjisuan and Isjisuan all read the same flag, which is why the Isjisuan
                // setter raises a notification for all three.
                if (isjisuan)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public bool Isjisuan
        {
            get
            {
                return isjisuan;
            }
            set
            {
                if (isjisuan != value)
                {
                    // The derived values are filled in or nulled before the flag changes, so
                    // listeners of the three notifications below already see matching data.
                    if (value)
                    {
                        Jisuaned();
                    }
                    else
                    {
                        Zongjianguiwen = null;
                        Guiwenca = null;
                    }
                    isjisuan = value;
                    
                    Ongengxin("Canjisuan");
                    Ongengxin("Isjisuan");
                    Ongengxin("Kesi");
                }
            }
        }

        public bool Canjisuan
        {
            get
            {
                return !isjisuan;
            }
        }

        private void Jisuaned()
        {
            // Midpoint and spread of the two inputs: 60 and -20 give 20 and 80.
            Zongjianguiwen = (zuigaoguiwen + zuidiguiwen) / 2;
            Guiwenca = zuigaoguiwen - zuidiguiwen;
        }

        public object Getcuangti()
        {
            // A new GuiwenW is made on every call.
            return new GuiwenW();
        }
    }
}

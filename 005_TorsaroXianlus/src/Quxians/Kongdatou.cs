/*
 * Holds the inputs of a curve calculation (the existing comment names quxiangbanjing the curve
 * radius in metres) and derives two results, Kongtou and Datou, from them. Every input setter
 * first calls Huanyuan.Bugengxin and ignores unchanged or out-of-range values. On an accepted
 * value it calls Huanyuan.Gengxin with the new and old values, notifies that property by name and
 * resets Isjisuan to false, which clears both results. Setting Isjisuan to true runs Jisuan, and
 * Kesi and Canjisuan mirror that flag for the view.
 */
using System;
using System.Windows;
using Wpfs;
using Wpfs.Huanyuans;
using Torsaro.Xianlus.Gangguis;
using Lys.Jiekou;

namespace Torsaro.Xianlus.Quxians
{
    class Kongdatou:Suxinggengxin,IGetcuangti
    {
        /// <summary>
        /// Both results stay null until Isjisuan is set to true, and they return to null whenever
        /// it is reset.
        /// </summary>
        double? kongtou = null, datou = null;
        /// <summary>
        /// 设置曲线半径（m）
        /// </summary>
        double quxiangbanjing = 800;
        double xinguitoukuan = 73, jiuguitoukuan = 73;
        double guifeng = 9;
        int xinjiuguijiange = 300;
        /// <summary>
        /// 轨束的长
        /// </summary>
        double guizucang = 25;
        /// <summary>
        /// 计算
        /// </summary>
        bool isjisuan = false;
        public double Quxianbanjing
        {
            get { return quxiangbanjing; }
            set
            {
                Huanyuan.Bugengxin();
                // The radius is kept within Quxian.ZuixiaoR to Quxian.ZuidaR inclusive; Bugengxin
                // above runs even when the value is rejected.
                if (quxiangbanjing != value && value <= Quxian.ZuidaR && value >= Quxian.ZuixiaoR)
                {
                    Huanyuan.Gengxin(value, quxiangbanjing);
                    quxiangbanjing = value;
                    Ongengxin("Quxianbanjing");
                    // Any accepted input makes the results stale, so they are cleared here and
                    // must be computed again.
                    Isjisuan = false;
                }
            }
        }
        public double Xinguitoukuan
        {
            get { return xinguitoukuan; }
            set
            {
                Huanyuan.Bugengxin();
                if (xinguitoukuan != value && value >= Ganggui.Zuixiaoguitoukuan)
                {
                    Huanyuan.Gengxin(value, xinguitoukuan);
                    xinguitoukuan = value;
                    Ongengxin("Xinguitoukuan");
                    Isjisuan = false;
                }
            }
        }
        public double Jiuguitoukuan
        {
            get { return jiuguitoukuan; }
            set
            {
                Huanyuan.Bugengxin();
                if (jiuguitoukuan != value && value >= Ganggui.Zuixiaoguitoukuan)
                {
                    Huanyuan.Gengxin(value, jiuguitoukuan);
                    jiuguitoukuan = value;
                    Ongengxin("Jiuguitoukuan");
                    Isjisuan = false;
                }
            }
        }
        public double Guifeng
        {
            get { return guifeng; }
            set
            {
                Huanyuan.Bugengxin();
                // The gap must lie between Ganggui.Zuixiaoguifeng and Ganggui.Gouzaoguifeng;
                // values outside that range are ignored.
                if (guifeng != value && value >= Ganggui.Zuixiaoguifeng&&value<=Ganggui.Gouzaoguifeng)
                {
                    Huanyuan.Gengxin(value, guifeng);
                    guifeng = value;
                    Ongengxin("Guifeng");
                    Isjisuan = false;
                }
            }
        }
        public int Xinjiuguijiange
        {
            get { return xinjiuguijiange; }
            set
            {
                Huanyuan.Bugengxin();
                // The lower bound here is this class's own Zuixiaoxinjiuguijiange (100), not a
                // Ganggui limit.
                if (xinjiuguijiange != value && value >= Zuixiaoxinjiuguijiange)
                {
                    Huanyuan.Gengxin(value, xinjiuguijiange);
                    xinjiuguijiange = value;
                    Ongengxin("Xinjiuguijiange");
                    Isjisuan = false;
                }
            }
        }
        internal static readonly int Zuixiaoxinjiuguijiange = 100;
        public double Guizucang
        {
            get { return guizucang; }
            set
            {
                Huanyuan.Bugengxin();
                if (guizucang != value && value >= Ganggui.Zuixiaogangguicang)
                {
                    Huanyuan.Gengxin(value, guizucang);
                    guizucang = value;
                    Ongengxin("Guizucang");
                    Isjisuan = false;
                }
            }
        }
        public double? Kongtou
        {
            get { return kongtou; }
            // Only Jisuan and Isjisuan set this; the equality check avoids a notification when the
            // value is unchanged.
            private set
            {
                if (value != kongtou)
                {
                    kongtou = value;
                    Ongengxin("Kongtou");
                }
            }
        }
        public double? Datou
        {
            get { return datou; }
            private set
            {
                if (value != datou)
                {
                    datou = value;
                    Ongengxin("Datou");
                }
            }
        }
        public Visibility Kesi
        {
            get
            {
                if (!isjisuan)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }
        public bool Isjisuan
        {
            get { return isjisuan; }
            set
            {
                if (value != isjisuan)
                {
                    // Jisuan runs before isjisuan is updated, so Kongtou and Datou notify first,
                    // and the Canjisuan and Kesi notifications below then let the view switch
                    // state.
                    if (value)
                        Jisuan();
                    else
                    {
                        Kongtou = null;
                        Datou = null;
                    }
                    isjisuan = value;
                    Ongengxin("Canjisuan");
                    Ongengxin("Kesi");
                }
            }
        }
        public bool Canjisuan
        {
            get { return !isjisuan; }
        }
        private void Jisuan()
        {
            // Shared term is length × (spacing + mean head width) / radius. With the defaults, 25
            // × (300 + (73 + 73) / 2) / 800 = 25 × 373 / 800 = 11.65625, so Kongtou =
            // Round(20.65625, 1) = 20.7 and Datou = Round(2.65625, 1) = 2.7.
            double ptew = guizucang * (xinjiuguijiange + (xinguitoukuan + jiuguitoukuan)/2) / quxiangbanjing;
            Kongtou = Math.Round(ptew + guifeng, 1);
            Datou = Math.Round(ptew - guifeng, 1);
        }
        /// <summary>
        /// Returns a new window on each call; nothing here attaches this instance to it.
        /// </summary>
        public object Getcuangti()
        {
            return new KongdatouW();
        }
    }
}

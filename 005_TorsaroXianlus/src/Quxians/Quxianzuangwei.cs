/*
 * Places a transition curve's main points (ZH, ZY, HY, QZ, YH, YZ, HZ) from a value zi given at
 * one of those points. It reuses the chord setup of Quxianbanjingzengsi: Jisuan is still run
 * through Isjisuan. Jisuanfangsi chooses between two layouts. In mode 0, zi is counted in
 * intervals, ZH is put at 0 and QZ becomes an interval number. In any other mode, zi is taken as
 * the chosen point's position and every point is set from ZH.
 */
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Quxians
{
    class Quxianzuangwei : Quxianbanjingzengsi
    {
        int jisuanfangsi = 0;
        /// <summary>
        /// 0中矢法  1平均法 小于0判断下
        /// </summary>
        public int Jisuanfangsi
        {
            get { return jisuanfangsi; }
            set
            {
                Huanyuan.Bugengxin();
                // Negative methods are rejected; any value other than 0 runs the second branch of
                // Jisuan.
                if (value != jisuanfangsi && value >= 0)
                {
                    Huanyuan.Gengxin(value, jisuanfangsi);
                    jisuanfangsi = value;
                    Ongengxin("Jisuanfangsi");
                }
            }
        }
        double zi = 0;
        /// <summary>
        /// 正矢主线位置所处间隔上的正矢
        /// </summary>
        public double Zi
        {
            get { return zi; }
            set
            {
                Huanyuan.Bugengxin();
                // This rejects only double.MinValue and NaN, since NaN > MinValue is false.
                if (value != zi && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, zi);
                    zi = value;
                    Ongengxin("Zi");
                }
            }
        }
        public override object Getcuangti()
        {
            return new QuxianzuangweiW();
        }
        protected override void Jisuan()
        {
            // The interval is half the chord, truncated, so xiancang 20 gives 10 and 25 gives 12.
            // It overwrites jiange on every calculation.
            jiange = (int)(xiancang / 2);
            if (jisuanfangsi== 0)
            {
                double zz = 0;
                // Xuanxiangsuoyin tells which point zi belongs to: 0 ZH, 1 ZY, 2 HY, 3 QZ, 4 YH, 5
                // YZ, 6 HZ. Each branch subtracts that point's distance from ZH, here in
                // intervals, so zz is the ZH position. Other values leave zz at 0.
                if (xuanxiangsuoyin == 0)
                {
                    zz = zi;
                }
                else if (xuanxiangsuoyin == 1)
                {
                    zz = zi - l1 / jiange / 2;
                }
                else if (xuanxiangsuoyin == 2)
                {
                    zz = zi - l1 / jiange;
                }
                else if (xuanxiangsuoyin == 3)
                {
                    // QZ is the middle of ZY and YZ: L/2 + (L1 − L2)/4 after ZH.
                    zz = zi - l / jiange / 2 - (l1 - l2) / jiange / 4;
                }
                else if (xuanxiangsuoyin == 4)
                {
                    zz = zi - l / jiange + l2 / jiange;
                }
                else if (xuanxiangsuoyin == 5)
                {
                    zz = zi - l / jiange + l2 / jiange / 2;
                }
                else if (xuanxiangsuoyin == 6)
                {
                    zz = zi - l / jiange;
                }
                this.ZH = 0;
                this.ZY = l1 / 2000;
                this.HY = l1 / 1000;
                this.YH = l / 1000 - L2 / 1000;
                this.YZ = l / 1000 - l2 / 2000;
                this.HZ = l / 1000;
                // QZ is zz plus the ZY offset plus half the ZY–YZ distance ((yz − zy)·500 per
                // interval), shifted by qisibianhao − 1. It reads the fields yz and zy, so it must
                // follow the ZY and YZ assignments. Example: l1 = l2 = 60, l = 300, jiange 10,
                // index 0, zi 5, qisibianhao 1 give ZY 0.03, YZ 0.27 and QZ = 5 + 3 + 12 + 0 = 20.
                this.QZ = zz + l1 / jiange / 2 + (yz - zy) * 500 / jiange + qisibianhao - 1;
                zongxinliceng = (yz + zy) / 2;
                Xiansiweizi();
            }
            else
            {
                // The offsets are the same as in mode 0 but in units of l/1000 instead of
                // intervals. Example: index 6 with zi 2.5 and l 300 gives ZH 2.2. QZ is not set in
                // this branch.
                if (xuanxiangsuoyin == 0)
                {
                    ZH = zi;
                }
                else if (xuanxiangsuoyin == 1)
                {
                    ZH = zi - l1 / 2000;
                }
                else if (xuanxiangsuoyin == 2)
                {
                    ZH = zi - l1 / 1000;
                }
                else if (xuanxiangsuoyin == 3)
                {
                    ZH = zi - l / 2000 - (l1 - l2) / 4000;
                }
                else if (xuanxiangsuoyin == 4)
                {
                    ZH = zi - (l - l2) / 1000;
                }
                else if (xuanxiangsuoyin == 5)
                {
                    ZH = zi - l / 1000 + l2 / 2000;
                }
                else if (xuanxiangsuoyin == 6)
                {
                    ZH = zi - l / 1000;
                }
                ZY = zh + l1 / 2000;
                HY = zh + l1 / 1000;
                YH = zh + l / 1000 - l2 / 1000;
                YZ = zh + l / 1000 - l2 / 2000;
                HZ = zh + l / 1000;
                // This is the midpoint of ZY and YZ, the same value mode 0 stores through the
                // field.
                Zongxinliceng = (yz + zy) / 2;
            }
        }
    }
}

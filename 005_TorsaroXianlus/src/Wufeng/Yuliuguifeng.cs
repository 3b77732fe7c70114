/*
 * Computes two ranges on a 0 to 18 scale, and their midpoints, from three values bounded by the
 * Ganggui limits and four constants, and exposes inputs and results as notifying properties. Each
 * input setter checks the value, reports old and new values to Huanyuan, stores the value,
 * notifies, and then sets Isjisuan to false, which clears all results. Setting Isjisuan to true
 * runs Jisuan. Jisuan fills the results and leaves isjisuan true only when both ranges pass their
 * checks; otherwise it clears everything again. Kesi and Canjisuan are derived from isjisuan and
 * are announced by the Isjisuan setter.
 */
using Lys.Jiekou;
using System;
using Torsaro.Xianlus.Gangguis;
using Wpfs;
using System.Windows;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Wufeng
{
    public class Yuliuguifeng : Suxinggengxin, IGetcuangti
    {
        public Yuliuguifeng()
        {
        }

        ////成员

        //固有数据
        double gangguiduanmian = 77.45;
        /// <summary>
        /// These four defaults hold until a setter replaces them; zuigaoguiwen, zuidiguiwen and
        /// suodinguiwen start at 0 and are only range-checked when set.
        /// </summary>
        double biaozuenguicang = 25;
        double jietouzuli = 460;
        double daocuangzuli = 91;

        //计算出来的数据
        double? sengwen = null;
        /// <summary>
        /// Null means no current result; Jieguokong resets all of these, plus the two ranges, to
        /// null.
        /// </summary>
        double? jiangwen = null;
        double? yali = null;
        double? lali = null;
        double? cangfeng = null;
        double? biaofeng = null;

        ////属性

        public double Zuigaoguiwen
        {
            set
            {
                Huanyuan.Bugengxin();
                if (zuigaoguiwen != value && value <= Ganggui.Zuidaguiwen && value >= Ganggui.Zuixiaoguiwen)
                {
                    Huanyuan.Gengxin(value, zuigaoguiwen);
                    zuigaoguiwen = value;
                    Ongengxin("Zuigaoguiwen");
                    // Invalidates old results: if results were present, the Isjisuan setter clears
                    // them and raises Canjisuan and Kesi.
                    Isjisuan = false;
                }
            }
            get { return zuigaoguiwen; }
        }
        double zuigaoguiwen;


        public double Zuidiguiwen
        {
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
            get { return zuidiguiwen; }
        }
        double zuidiguiwen;


        public double Suodingguiwen
        {
            set
            {
                Huanyuan.Bugengxin();
                if (value != suodinguiwen && value >= Ganggui.Zuixiaoguiwen && value <= Ganggui.Zuidaguiwen)
                {
                    Huanyuan.Gengxin(value, suodinguiwen);
                    suodinguiwen = value;
                    Ongengxin("Suodingguiwen");
                    Isjisuan = false;
                }
            }
            get { return suodinguiwen; }
        }
        double suodinguiwen;


        public double Gangguiduanmian
        {
            set
            {
                Huanyuan.Bugengxin();
                if (value != gangguiduanmian && value > 0)
                {
                    Huanyuan.Gengxin(value, gangguiduanmian);
                    gangguiduanmian = value;
                    Ongengxin("Gangguiduanmian");
                    Isjisuan = false;
                }
            }
            get { return gangguiduanmian; }
        }


        public double Biaozuenguicang
        {
            set
            {
                Huanyuan.Bugengxin();
                // The value must be strictly greater than Ganggui.Zuixiaogangguicang; a value
                // equal to it is refused.
                if (value != biaozuenguicang && value > Ganggui.Zuixiaogangguicang)
                {
                    Huanyuan.Gengxin(value, biaozuenguicang);
                    biaozuenguicang = value;
                    Ongengxin("Biaozuenguicang");
                    Isjisuan = false;
                }
            }
            get { return biaozuenguicang; }
        }


        public double Jietouzuli
        {
            set
            {
                Huanyuan.Bugengxin();
                if (value != jietouzuli && value > 0)
                {
                    Huanyuan.Gengxin(value, jietouzuli);
                    jietouzuli = value;
                    Ongengxin("Jietouzuli");
                    Isjisuan = false;
                }
            }
            get { return jietouzuli; }
        }


        public double Daocuangzuli
        {
            set
            {
                Huanyuan.Bugengxin();
                if (value != daocuangzuli && value > 0)
                {
                    Huanyuan.Gengxin(value, daocuangzuli);
                    daocuangzuli = value;
                    Ongengxin("Daocuangzuli");
                    Isjisuan = false;
                }
            }
            get { return daocuangzuli; }
        }


        public double? Sengwen
        {
            private set
            {
                sengwen = value;
                Ongengxin("Sengwen");
            }
            get { return sengwen; }
        }


        public double? Jiangwen
        {
            private set
            {
                jiangwen = value;
                Ongengxin("Jiangwen");
            }
            get { return jiangwen; }
        }


        public double? Yali
        {
            private set
            {
                yali = value;
                Ongengxin("Yali");
            }
            get { return yali; }
        }



        public double? Lali
        {
            private set
            {
                lali = value;
                Ongengxin("Lali");
            }
            get { return lali; }
        }



        public double? Cangfeng
        {
            private set
            {
                // Notifies only on change, unlike Sengwen through Lali, which notify on every
                // assignment.
                if (cangfeng != value)
                {
                    cangfeng = value;
                    Ongengxin("Cangfeng");
                }
            }
            get { return cangfeng; }
        }
        
        
        public double? Biaofeng
        {
            private set
            {
                if (biaofeng != value)
                {
                    biaofeng = value;
                    Ongengxin("Biaofeng");
                }
            }
            get { return biaofeng; }
        }


        public Wpfs.FanweiD Cangfanwei
        {
            get { return cangfanwei; }
            private set
            {
                cangfanwei = value;
                Ongengxin("Cangfanwei");
            }
        }
        FanweiD cangfanwei;


        public Wpfs.FanweiD Biaofanwei
        {
            get { return biaofanwei; }
            private set
            {
                biaofanwei = value;
                Ongengxin("Biaofanwei");
            }
        }
        FanweiD biaofanwei;


        public Visibility Kesi
        {
            get
            {
                // Visible exactly while a successful result is held.
                if (isjisuan)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }


        public bool Isjisuan
        {
            set
            {
                // Setting true does not assign isjisuan here; Jisuan decides it. A failed
                // calculation therefore leaves it false, while Canjisuan and Kesi are still
                // announced.
                if (value != isjisuan)
                {
                    if (value)
                    {
                        Jisuan();
                    }
                    else
                    {
                        Jieguokong();
                        isjisuan = false;
                    }
                    Ongengxin("Canjisuan");
                    Ongengxin("Kesi");
                }
            }
            get { return isjisuan; }
        }
        bool isjisuan;


        public bool Canjisuan
        {
            get { return !isjisuan; }
        }

        internal void Jisuan()
        {
            // No ordering among the three input values is enforced; the range checks below are the
            // only filter on the results.
            Sengwen = zuigaoguiwen - suodinguiwen;
            Jiangwen = suodinguiwen - zuidiguiwen;
            double siliang = gangguiduanmian * 250;
            // The casts cannot fail because Sengwen and Jiangwen were set just above. With the
            // default area 77.45, siliang is 19362.5, so a Sengwen of 30 gives a Yali of 580875.
            Yali = Math.Round(siliang * (double)sengwen,3);
            Lali = Math.Round(siliang * (double)jiangwen,3);
            double nenggang = 4.2e6 * gangguiduanmian * daocuangzuli;
            // Squares the difference from jietouzuli scaled by 1000, so a Yali below that value
            // still gives a positive term; the divisor uses the first value of nenggang.
            double zuiduanyali = Math.Pow((double)Yali-jietouzuli*1000,2)/nenggang;
            double zuiduanlali = Math.Pow((double)Lali -jietouzuli * 1000, 2)/nenggang;
            // nenggang is reused with a new value for the two terms below, so it must be
            // reassigned only after the two lines above.
            nenggang = 2.1e7 * gangguiduanmian;
            // With the defaults, 91 * 1.25 * 2500 squared gives 710937500.
            double xiezhengjuli = daocuangzuli * 1.25 * Math.Pow(biaozuenguicang*100, 2);
            double biaozuenshang = (((double)Yali-jietouzuli*1000)*biaozuenguicang*500-xiezhengjuli)/nenggang;
            double biaozuenxia = (((double)Lali-jietouzuli*1000) * biaozuenguicang * 500 - xiezhengjuli) / nenggang;
            double xiao = Math.Round(zuiduanyali + biaozuenshang, 1);
            double da = Math.Round(18 -( zuiduanlali + biaozuenxia),1);
            // Accepted only when 0 <= xiao <= da <= 18. For example, 3.2 and 14.8 pass, while 5
            // and 4 fail and clear every result, including Sengwen through Lali set above.
            if (xiao>da ||xiao<0||xiao>18||da<0||da>18)
            {
                Jieguokong();
                isjisuan = false;
                return;
            }

            Cangfanwei = new FanweiD(xiao, da);
            // Midpoint of the range rounded to one decimal: 3.2 and 14.8 give 9.
            Cangfeng = Math.Round((cangfanwei.Xiao + cangfanwei.Da) / 2, 1);
            // The second range drops the zuiduan terms, doubles the biaozuen terms, and then goes
            // through the same check.
            xiao = Math.Round(2*biaozuenshang, 1);
            da = Math.Round(18-2*biaozuenxia, 1);
            if (xiao > da || xiao < 0 || xiao > 18 || da < 0 || da > 18)
            {
                Jieguokong();
                isjisuan = false;
                return;
            }
            Biaofanwei = new FanweiD(xiao, da);
            Biaofeng = Math.Round((biaofanwei.Xiao + biaofanwei.Da) / 2, 1);
            // Set directly, so calling Jisuan without going through the Isjisuan setter raises no
            // Canjisuan or Kesi notification.
            isjisuan = true;
        }

        void Jieguokong()
        {
            // Clears through the properties so each change is announced; Cangfeng and Biaofeng
            // announce only if they were not already null.
            Sengwen = null;
            Jiangwen = null;
            Yali = null;
            Lali = null;
            Cangfeng = null;
            Cangfanwei = null;
            Biaofeng = null;
            Biaofanwei = null;
        }

        public object Getcuangti()
        {
            // A new YuliuguifengW instance is created on every call; none is cached.
            return new YuliuguifengW();
        }
    }
}

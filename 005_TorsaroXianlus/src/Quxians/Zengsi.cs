using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Lys;
using Lys.Jiekou;
using Lys.Xuliehuas;
using Torsaro.Xianlus.Xunjians;
using Wpfs;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Quxians
{
    /// <summary>
    /// Curve versines by the string method (绳正法): a table of versine rows, measured at stations
    /// Jiange metres apart on a chord of 2·Jiange, and the curve fitted to them. Rows with a whole
    /// Bianhao are versine rows; rows with a half Bianhao are auxiliary rows, which get a planned
    /// versine but take no part in the shifts or totals. Zonghangji holds one totals row: the count
    /// of versine rows in Bianhao and the sums of measured and planned versines.
    /// <para>Station positions are Bianhao·Jiange metres. A curve is a piecewise linear curvature:
    /// 0 before ZH, rising to 1/R at HY, 1/R to YH, falling to 0 at HZ. The planned versine at a
    /// station is that curvature weighted by the chord, (1000/2)∫(c−|t|)k(x+t)dt mm with c =
    /// Jiange, which gives f_c = 500·c²/R (50000/R for 10 m), f_c·i/n inside a transition of n
    /// intervals, f_c/(6n) at ZH and f_c − f_c/(6n) at HY.</para>
    /// <para>Jisuansuoyin chooses the calculation: 0 measured versines (the circular versine is the
    /// mean over the rows marked "圆", or 500·c²/R when none is marked; ZY..YZ is S = Σf·c/f_c long
    /// and QZ, its middle, lies (L2² − L1²)/(24·S) m before the versine centroid; L1 and L2 are
    /// inputs), 1 planned versines (ZH at the start station, then L1, L − L1 − L2 and L2; QZ is
    /// written, not read), 2 shifts from the measured and planned versines (Banfasuoyin 0 point by
    /// point through Zengsijianbo, 1 as a whole), 3 radius search (R over Banjingfanwei in steps of
    /// 0.25 m, then ±2 m in steps of 0.0025 m, L1 and L2 over their ranges in steps of 10 m, placed
    /// as in 0, least squares against the measured versines, plus the square of their sum on
    /// seamless track, Xianlusuoyin 0). Modes 0 and 3 then give the planned versines and the
    /// shifts, as mode 2 as a whole does.</para>
    /// <para>Shifts as a whole: Ca = measured − planned; 差累计 (caleiji) is the running sum of Ca
    /// plus the row's Xiuzeng; Banboliang is the running sum of the 差累计 of the rows before it; so
    /// bh_i = sl_i + 2·bb_i − (bb_{i−1} + bb_{i+1}) equals the planned versine less the step of
    /// Xiuzeng, which is the model XiuzengW searches. Jisuansunxusuoyin 1 runs the sums from the last
    /// row. Guifengyingxiang is the change of line length the shifts make, Σ Boliang·planned versine
    /// / (500·c) mm.</para>
    /// <para>Jisuan is 0 while editing, 1 after a calculation and 4 after a failed one (the manual
    /// state of point-by-point shifting). Going back to 0 clears Banboliang, Xiuzeng and the
    /// after-shift versines; Baocuejisuan0 records them first so that undo restores them. Setting 1
    /// recalculates without the searches, which is what redo needs.</para>
    /// </summary>
    internal class Zengsi : Quxianfanwei, ILuyingsuju, IXuliehua
    {
        /// <summary>
        /// Largest step of the correction between neighbouring stations that XiuzengW may use, in
        /// mm; a step is the difference between the planned and the after-shift versine.
        /// </summary>
        private const int Xiuzengca = 1;
        /// <summary>
        /// Slack for comparing positions in metres.
        /// </summary>
        private const double Rongca = 1e-6;

        protected int jisuansuoyin;
        protected int zixiansuoyin;
        int jisuansunxusuoyin;
        int banfasuoyin;
        int jiaosuoyin;
        int zhsuoyin;
        int hysuoyin;
        int yhsuoyin;
        int hzsuoyin;
        int zysuoyin;
        int yzsuoyin;
        int qzsuoyin;
        int jisuan;
        string suoming = "编辑";
        string bjz = "";
        internal Zuangtai zuangtai;
        protected ObservableCollection<Zengsihang> hangji = new ObservableCollection<Zengsihang>();
        protected ObservableCollection<Zengsihang> zonghangji = new ObservableCollection<Zengsihang>();
        protected EnhancementSet wucasezi = new EnhancementSet();

        internal Zengsi()
        {
            zonghangji.Add(new Zengsihang());
        }

        #region 属性
        /// <summary>
        /// 0 measured versines, 1 planned versines, 2 shifts, 3 radius search.
        /// </summary>
        public int Jisuansuoyin
        {
            get { return jisuansuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != jisuansuoyin && value >= 0)
                {
                    Huanyuan.Gengxin(value, jisuansuoyin);
                    jisuansuoyin = value;
                    Ongengxin("Jisuansuoyin");
                }
            }
        }

        /// <summary>
        /// 0 sums from the first row, 1 from the last row.
        /// </summary>
        public int Jisuansunxusuoyin
        {
            get { return jisuansunxusuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != jisuansunxusuoyin && value >= 0)
                {
                    Huanyuan.Gengxin(value, jisuansunxusuoyin);
                    jisuansunxusuoyin = value;
                    Ongengxin("Jisuansunxusuoyin");
                }
            }
        }

        /// <summary>
        /// 0 point by point, 1 as a whole.
        /// </summary>
        public int Banfasuoyin
        {
            get { return banfasuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != banfasuoyin && value >= 0)
                {
                    Huanyuan.Gengxin(value, banfasuoyin);
                    banfasuoyin = value;
                    Ongengxin("Banfasuoyin");
                }
            }
        }

        /// <summary>
        /// Straight lines the radius search keeps within their ranges: 0 none, 1 the first, 2 the
        /// second, 3 both.
        /// </summary>
        public int Zixiansuoyin
        {
            get { return zixiansuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != zixiansuoyin && value >= 0)
                {
                    Huanyuan.Gengxin(value, zixiansuoyin);
                    zixiansuoyin = value;
                    Ongengxin("Zixiansuoyin");
                }
            }
        }

        /// <summary>
        /// Unit the angle A is shown in: 0 degrees-minutes-seconds, 1 degrees, 2 radians.
        /// </summary>
        public int Jiaosuoyin
        {
            get { return jiaosuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != jiaosuoyin && value >= 0)
                {
                    Huanyuan.Gengxin(value, jiaosuoyin);
                    jiaosuoyin = value;
                    Ongengxin("Jiaosuoyin");
                }
            }
        }

        /// <summary>
        /// ZH shown as 0 station or 1 mileage; the same holds for the six choices below.
        /// </summary>
        public int ZHsuoyin
        {
            get { return zhsuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != zhsuoyin && value >= 0)
                {
                    Huanyuan.Gengxin(value, zhsuoyin);
                    zhsuoyin = value;
                    Ongengxin("ZHsuoyin");
                }
            }
        }

        public int HYsuoyin
        {
            get { return hysuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != hysuoyin && value >= 0)
                {
                    Huanyuan.Gengxin(value, hysuoyin);
                    hysuoyin = value;
                    Ongengxin("HYsuoyin");
                }
            }
        }

        public int YHsuoyin
        {
            get { return yhsuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != yhsuoyin && value >= 0)
                {
                    Huanyuan.Gengxin(value, yhsuoyin);
                    yhsuoyin = value;
                    Ongengxin("YHsuoyin");
                }
            }
        }

        public int HZsuoyin
        {
            get { return hzsuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != hzsuoyin && value >= 0)
                {
                    Huanyuan.Gengxin(value, hzsuoyin);
                    hzsuoyin = value;
                    Ongengxin("HZsuoyin");
                }
            }
        }

        public int ZYsuoyin
        {
            get { return zysuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != zysuoyin && value >= 0)
                {
                    Huanyuan.Gengxin(value, zysuoyin);
                    zysuoyin = value;
                    Ongengxin("ZYsuoyin");
                }
            }
        }

        public int YZsuoyin
        {
            get { return yzsuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != yzsuoyin && value >= 0)
                {
                    Huanyuan.Gengxin(value, yzsuoyin);
                    yzsuoyin = value;
                    Ongengxin("YZsuoyin");
                }
            }
        }

        public int QZsuoyin
        {
            get { return qzsuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != qzsuoyin && value >= 0)
                {
                    Huanyuan.Gengxin(value, qzsuoyin);
                    qzsuoyin = value;
                    Ongengxin("QZsuoyin");
                }
            }
        }

        /// <summary>
        /// 0 editing, 1 calculated, 4 failed (manual in point-by-point shifting). An unchanged
        /// value does nothing. 1 recalculates without the searches, 0 clears the results, 4 keeps
        /// the shifts and recomputes the after-shift versines of point-by-point shifting.
        /// </summary>
        public int Jisuan
        {
            get { return jisuan; }
            set
            {
                if (value != jisuan)
                {
                    if (value == 1)
                    {
                        // Jisuaned sets jisuan and suoming itself.
                        Jisuaned(false, false);
                    }
                    else if (value == 0)
                    {
                        jisuan = 0;
                        Qingcujieguo();
                        suoming = "编辑";
                    }
                    else
                    {
                        jisuan = value;
                        suoming = "计算失败";
                        if (jisuansuoyin == 2 && banfasuoyin == 0)
                        {
                            Jisuanjianbo();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// "编辑", "计算成功", "计算失败" or "修正成功". The setter is for XiuzengW's undo record.
        /// </summary>
        public string Suoming
        {
            get { return suoming; }
            private set { suoming = value; }
        }

        /// <summary>
        /// Edit password; "" means unlocked.
        /// </summary>
        internal string Bianjizifu
        {
            get { return bjz; }
            set
            {
                if (bjz != value)
                {
                    bjz = value;
                }
            }
        }

        public ObservableCollection<Zengsihang> Hangji
        {
            get { return hangji; }
        }

        /// <summary>
        /// One totals row: Bianhao the number of versine rows, Siliangzengsi and Jihuazengsi their
        /// sums.
        /// </summary>
        public ObservableCollection<Zengsihang> Zonghangji
        {
            get { return zonghangji; }
        }

        /// <summary>
        /// 误差色子: the tolerances point-by-point shifting keeps the after-shift versines in.
        /// </summary>
        public EnhancementSet Wucasezi
        {
            get { return wucasezi; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != null && value != wucasezi)
                {
                    Huanyuan.Gengxin(value, wucasezi);
                    wucasezi = value;
                    Ongengxin("Wucasezi");
                }
            }
        }
        #endregion

        #region 计算
        /// <summary>
        /// Runs the calculation Jisuansuoyin chooses and sets Jisuan to 1 or 4. youhua runs the
        /// searches (the radius search of mode 3, Zengsijianbo in point-by-point shifting); without
        /// it the current R, L1, L2 and Banboliang are used. xiansi reports status and progress
        /// through zuangtai.
        /// </summary>
        internal void Jisuaned(bool youhua, bool xiansi)
        {
            if (xiansi)
            {
                zuangtai.Setsuoming("正在计算...");
            }
            bool chenggong;
            switch (jisuansuoyin)
            {
                case 0:
                    chenggong = Jisuansiliang();
                    break;
                case 1:
                    chenggong = Jisuanjihua();
                    break;
                case 2:
                    chenggong = Jisuanboliang(youhua);
                    break;
                case 3:
                    chenggong = Jisuanbanjing(youhua, xiansi);
                    break;
                default:
                    chenggong = false;
                    break;
            }
            jisuan = chenggong ? 1 : 4;
            suoming = chenggong ? "计算成功" : "计算失败";
            if (xiansi)
            {
                zuangtai.Guanbijindu();
            }
        }

        /// <summary>
        /// Recomputes the columns that follow from the planned versines, Xiuzeng and the shifts:
        /// point-by-point shifting keeps its Banboliang and recomputes the after-shift versines,
        /// every other mode recomputes the shifts as a whole. Nothing is computed while editing.
        /// </summary>
        internal void Jisuanqita()
        {
            if (jisuan == 0)
            {
                return;
            }
            if (jisuansuoyin == 2 && banfasuoyin == 0)
            {
                Jisuanjianbo();
            }
            else
            {
                Jisuanbo();
            }
        }

        /// <summary>
        /// Recomputes the after-shift versines from Banboliang as it stands (edited by hand).
        /// </summary>
        internal void Jisuanjianboqita()
        {
            if (jisuan == 0)
            {
                return;
            }
            Jisuanjianbo();
        }

        /// <summary>
        /// Records, as set to 0, the results that going back to Jisuan 0 clears, so that undo
        /// restores them.
        /// </summary>
        internal void Baocuejisuan0(Huanyuan hy)
        {
            if (jisuan == 0)
            {
                return;
            }
            foreach (Zengsihang hang in hangji)
            {
                if (hang.Banboliang != 0)
                {
                    hy.Zi(hang, "Banboliang", 0d, hang.Banboliang);
                }
                if (hang.Xiuzeng != 0)
                {
                    hy.Zi(hang, "Xiuzeng", 0d, hang.Xiuzeng);
                }
            }
        }

        /// <summary>
        /// Totals row: number of versine rows and the sum of their measured versines.
        /// </summary>
        internal void Tongjisiliangzengsi()
        {
            int shu = 0;
            double he = 0;
            foreach (Zengsihang hang in hangji)
            {
                if (hang.Iszengsi())
                {
                    shu++;
                    he += hang.Siliangzengsi;
                }
            }
            zonghangji[0].Bianhao = shu;
            zonghangji[0].Siliangzengsi = Liangwei(he);
        }

        /// <summary>
        /// Totals row: number of versine rows and the sum of their planned versines.
        /// </summary>
        internal void Tongjijihuazengsi()
        {
            int shu = 0;
            double he = 0;
            foreach (Zengsihang hang in hangji)
            {
                if (hang.Iszengsi())
                {
                    shu++;
                    he += hang.Jihuazengsi;
                }
            }
            zonghangji[0].Bianhao = shu;
            zonghangji[0].Jihuazengsi = Liangwei(he);
        }

        /// <summary>
        /// Mode 0: the curve from the measured versines.
        /// </summary>
        private bool Jisuansiliang()
        {
            List<Zengsihang> zu = Zengsizu();
            if (zu.Count < 3)
            {
                return false;
            }
            double zongshu = Daoleiji(zu);
            if (zongshu <= 0)
            {
                return false;
            }
            double c = jiange;
            double yuanhe = 0;
            int yuanshu = 0;
            foreach (Zengsihang hang in zu)
            {
                if (hang.Jisi == "圆")
                {
                    yuanhe += hang.Siliangzengsi;
                    yuanshu++;
                }
            }
            double fc = yuanshu > 0 ? yuanhe / yuanshu : 500 * c * c / r;
            if (fc <= 0)
            {
                return false;
            }
            double rr = 500 * c * c / fc;
            if (rr < Quxian.ZuixiaoR || rr > Quxian.ZuidaR)
            {
                return false;
            }
            Jihe g = Cejihe(Zhongxin(zu, zongshu), zongshu, rr, l1, l2);
            if (g.HY > g.YH + Rongca)
            {
                return false;
            }
            R = Math.Round(rr, 2);
            Weizi(g, zongshu, fc, rr);
            Xiejihua(g);
            Tongjisiliangzengsi();
            Jisuanbo();
            return true;
        }

        /// <summary>
        /// Mode 1: planned versines with ZH at the start station.
        /// </summary>
        private bool Jisuanjihua()
        {
            if (hangji.Count == 0 || l < l1 + l2 + Quxian.ZuixiaoYL)
            {
                return false;
            }
            double c = jiange;
            Jihe g = new Jihe();
            g.R = r;
            g.ZH = qisibianhao * c;
            g.HY = g.ZH + l1;
            g.YH = g.ZH + l - l2;
            g.HZ = g.ZH + l;
            Xiejihua(g);
            // The same curve as a versine sum: ZY..YZ is L − (L1 + L2)/2 long.
            double fc = 500 * c * c / r;
            Weizi(g, (l - (l1 + l2) / 2) * fc / c, fc, r);
            return true;
        }

        /// <summary>
        /// Mode 2: shifts point by point (Zengsijianbo) or as a whole.
        /// </summary>
        private bool Jisuanboliang(bool youhua)
        {
            if (Zengsizu().Count < 3)
            {
                return false;
            }
            if (banfasuoyin == 0)
            {
                bool manzu = true;
                if (youhua)
                {
                    manzu = new Zengsijianbo(this, zuangtai).Kaisijisuan();
                }
                Jisuanjianbo();
                return manzu;
            }
            Jisuanbo();
            return true;
        }

        /// <summary>
        /// Mode 3: R, L1 and L2 that fit the measured versines best (searched when youhua), then
        /// the curve as in mode 0.
        /// </summary>
        private bool Jisuanbanjing(bool youhua, bool xiansi)
        {
            List<Zengsihang> zu = Zengsizu();
            if (zu.Count < 3)
            {
                return false;
            }
            double zongshu = Daoleiji(zu);
            if (zongshu <= 0)
            {
                return false;
            }
            double qzzhan = Zhongxin(zu, zongshu);
            int n = zu.Count;
            double[] x = new double[n];
            double[] sl = new double[n];
            for (int i = 0; i < n; i++)
            {
                x[i] = zu[i].Bianhao * jiange;
                sl[i] = zu[i].Siliangzengsi;
            }
            if (youhua)
            {
                double biaozhunr, biaozhunl1, biaozhunl2;
                if (!Quxianyouhua(x, sl, zongshu, qzzhan, xiansi, out biaozhunr, out biaozhunl1, out biaozhunl2))
                {
                    return false;
                }
                R = Math.Round(biaozhunr, 2);
                L1 = biaozhunl1;
                L2 = biaozhunl2;
            }
            else if (Pinggu(Cejihe(qzzhan, zongshu, r, l1, l2), x, sl, double.MaxValue) == double.MaxValue)
            {
                return false;
            }
            Jihe g = Cejihe(qzzhan, zongshu, r, l1, l2);
            Weizi(g, zongshu, 500 * jiange * jiange / r, r);
            Zixian1cang = Math.Round(g.ZH - x[0] + dian1zixiancang, 3);
            Zixian2cang = Math.Round(x[n - 1] - g.HZ + dian2zixiancang, 3);
            Xiejihua(g);
            Tongjisiliangzengsi();
            Jisuanbo();
            return true;
        }

        /// <summary>
        /// Grid search in the pattern of Jiansen.Quxianyouhua: L1 and L2 in steps of 10 (together
        /// when both ranges are the same), R over Banjingfanwei in steps of 0.25, then R again
        /// within ±2 m of the best in steps of 0.0025. A candidate must lie within the versine rows,
        /// keep a circular part of at least Quxian.ZuixiaoYL and keep the chosen straight lines in
        /// their ranges.
        /// </summary>
        private bool Quxianyouhua(double[] x, double[] sl, double zongshu, double qzzhan, bool xiansi,
            out double biaozhunr, out double biaozhunl1, out double biaozhunl2)
        {
            bool dazhele = false;
            bool huanhefanweizhuandong = huanhe1fanwei.Da == huanhe2fanwei.Da && huanhe1fanwei.Xiao == huanhe2fanwei.Xiao;
            double faxi = banjingfanwei.Xiao;
            double fada = banjingfanwei.Da;
            double bianhuajiange = 0.25;
            double zuijiazi = double.MaxValue;
            biaozhunr = biaozhunl1 = biaozhunl2 = 0;
            int l1shu = (int)Math.Floor((huanhe1fanwei.Da - huanhe1fanwei.Xiao) / 10) + 1;
            if (xiansi)
            {
                zuangtai.Setjindu(1);
            }
            for (int i = 0; i < l1shu; i++)
            {
                double ll1 = huanhe1fanwei.Xiao + i * 10;
                double l2xiao = huanhefanweizhuandong ? ll1 : huanhe2fanwei.Xiao;
                double l2da = huanhefanweizhuandong ? ll1 : huanhe2fanwei.Da;
                for (double ll2 = l2xiao; ll2 <= l2da; ll2 += 10)
                {
                    int rshu = (int)Math.Floor((fada - faxi) / bianhuajiange);
                    for (int k = 0; k <= rshu; k++)
                    {
                        double rr = faxi + k * bianhuajiange;
                        double ct = Pinggu(Cejihe(qzzhan, zongshu, rr, ll1, ll2), x, sl, zuijiazi);
                        if (ct < zuijiazi)
                        {
                            dazhele = true;
                            zuijiazi = ct;
                            biaozhunr = rr;
                            biaozhunl1 = ll1;
                            biaozhunl2 = ll2;
                        }
                    }
                }
                if (xiansi)
                {
                    zuangtai.Setjindu(1 + 97d * (i + 1) / l1shu);
                }
            }
            if (dazhele)
            {
                double xiao = Math.Max(faxi, biaozhunr - 2);
                double da = Math.Min(fada, biaozhunr + 2);
                double xijiange = bianhuajiange / 100;
                int rshu = (int)Math.Floor((da - xiao) / xijiange);
                double ll1 = biaozhunl1, ll2 = biaozhunl2;
                for (int k = 0; k <= rshu; k++)
                {
                    double rr = xiao + k * xijiange;
                    double ct = Pinggu(Cejihe(qzzhan, zongshu, rr, ll1, ll2), x, sl, zuijiazi);
                    if (ct < zuijiazi)
                    {
                        zuijiazi = ct;
                        biaozhunr = rr;
                    }
                }
            }
            return dazhele;
        }

        /// <summary>
        /// Squared difference of measured and planned versines for one candidate curve, plus the
        /// square of their summed difference on seamless track. double.MaxValue when the candidate
        /// breaks a limit or passes zuijia.
        /// </summary>
        private double Pinggu(Jihe g, double[] x, double[] sl, double zuijia)
        {
            int n = x.Length;
            if (g.YH - g.HY < Quxian.ZuixiaoYL - Rongca || g.ZH < x[0] - Rongca || g.HZ > x[n - 1] + Rongca)
            {
                return double.MaxValue;
            }
            if (zixiansuoyin == 1 || zixiansuoyin == 3)
            {
                double zixian = g.ZH - x[0] + dian1zixiancang;
                if (zixian < zixian1fanwei.Xiao - Rongca || zixian > zixian1fanwei.Da + Rongca)
                {
                    return double.MaxValue;
                }
            }
            if (zixiansuoyin == 2 || zixiansuoyin == 3)
            {
                double zixian = x[n - 1] - g.HZ + dian2zixiancang;
                if (zixian < zixian2fanwei.Xiao - Rongca || zixian > zixian2fanwei.Da + Rongca)
                {
                    return double.MaxValue;
                }
            }
            double pin = 0;
            double he = 0;
            for (int i = 0; i < n; i++)
            {
                double d = sl[i] - Zengsizhi(g, x[i]);
                he += d;
                pin += d * d;
                if (pin >= zuijia)
                {
                    return double.MaxValue;
                }
            }
            if (xianlusuoyin == 0)
            {
                pin += he * he;
            }
            return pin < zuijia ? pin : double.MaxValue;
        }

        /// <summary>
        /// Shifts as a whole, in the order Jisuansunxusuoyin gives, on the versine rows.
        /// </summary>
        private void Jisuanbo()
        {
            List<Zengsihang> zu = Zengsizu();
            if (jisuansunxusuoyin == 1)
            {
                zu.Reverse();
            }
            int n = zu.Count;
            if (n == 0)
            {
                return;
            }
            double[] bb = new double[n + 1];
            double ca = 0;
            for (int i = 0; i < n; i++)
            {
                Zengsihang hang = zu[i];
                ca += hang.Siliangzengsi - hang.Jihuazengsi;
                hang.Caleiji = Liangwei(ca + hang.Xiuzeng);
                bb[i + 1] = bb[i] + hang.Caleiji;
            }
            for (int i = 0; i < n; i++)
            {
                zu[i].Banboliang = Liangwei(bb[i]);
            }
            for (int i = 0; i < n; i++)
            {
                double qian = i > 0 ? zu[i - 1].Banboliang : 0;
                double hou = i < n - 1 ? zu[i + 1].Banboliang : Liangwei(bb[n]);
                zu[i].Bohouzengsi = Liangwei(zu[i].Siliangzengsi + 2 * zu[i].Banboliang - (qian + hou));
            }
            Guifeng(zu);
        }

        /// <summary>
        /// After-shift versines from Banboliang as it stands, with no shift outside the rows.
        /// </summary>
        private void Jisuanjianbo()
        {
            List<Zengsihang> zu = Zengsizu();
            int n = zu.Count;
            for (int i = 0; i < n; i++)
            {
                double qian = i > 0 ? zu[i - 1].Banboliang : 0;
                double hou = i < n - 1 ? zu[i + 1].Banboliang : 0;
                zu[i].Bohouzengsi = Liangwei(zu[i].Siliangzengsi + 2 * zu[i].Banboliang - (qian + hou));
            }
            Guifeng(zu);
        }

        /// <summary>
        /// Change of line length the shifts make, in mm: the shift times the curvature (planned
        /// versine / (500·c²)) times the station interval c.
        /// </summary>
        private void Guifeng(List<Zengsihang> zu)
        {
            double he = 0;
            foreach (Zengsihang hang in zu)
            {
                he += hang.Boliang * hang.Jihuazengsi;
            }
            Guifengyingxiang = Math.Round(he / (500 * jiange), 3);
        }

        /// <summary>
        /// Clears the results when Jisuan goes back to 0.
        /// </summary>
        private void Qingcujieguo()
        {
            foreach (Zengsihang hang in hangji)
            {
                hang.Banboliang = 0;
                hang.Xiuzeng = 0;
                hang.Bohouzengsi = 0;
                hang.Caleiji = 0;
                hang.daoleiji = 0;
            }
        }

        /// <summary>
        /// Key points, lengths, angle and tangents of the curve g through CalculateLinePositions,
        /// which takes QZ, the middle of ZY..YZ, as a sum of reverse running sums over the versine
        /// sum.
        /// </summary>
        private void Weizi(Jihe g, double zongshu, double fc, double rr)
        {
            double qzzhan = (g.ZH + g.HY + g.YH + g.HZ) / (4 * jiange);
            Zengsi = fc;
            CalculateLinePositions((qzzhan - qisibianhao + 1) * zongshu, zongshu, qisibianhao);
            Baoliuweisu(zongshu, fc, rr);
        }

        /// <summary>
        /// The results through their properties, rounded, so that bound views update: the angle is
        /// Σf/(500·c) radians, the tangents and shifts are the usual transition approximations.
        /// </summary>
        private void Baoliuweisu(double zongshu, double fc, double rr)
        {
            double jiaohu = zongshu / (500 * jiange);
            double mm1 = l1 / 2 - Math.Pow(l1, 3) / (240 * rr * rr);
            double mm2 = l2 / 2 - Math.Pow(l2, 3) / (240 * rr * rr);
            double pp1 = l1 * l1 / (24 * rr);
            double pp2 = l2 * l2 / (24 * rr);
            A = Math.Round(jiaohu * 180 / Math.PI, 6);
            Zengsi = Math.Round(fc, 3);
            QZ = Math.Round(qz, 3);
            ZY = Math.Round(zy, 6);
            YZ = Math.Round(yz, 6);
            ZH = Math.Round(zh, 6);
            HY = Math.Round(hy, 6);
            YH = Math.Round(yh, 6);
            HZ = Math.Round(hz, 6);
            Qidianliceng = Math.Round(zh, 6);
            Zongdianliceng = Math.Round(hz, 6);
            L = Math.Round(l, 3);
            YL = Math.Round(yl, 3);
            M1 = Math.Round(mm1, 4);
            M2 = Math.Round(mm2, 4);
            P1 = Math.Round(pp1, 4);
            P2 = Math.Round(pp2, 4);
            T1 = Math.Round((rr + pp1) * Math.Tan(jiaohu / 2) + mm1, 4);
            T2 = Math.Round((rr + pp2) * Math.Tan(jiaohu / 2) + mm2, 4);
            Xiansiweizi();
        }

        /// <summary>
        /// Writes the planned versine of every row, auxiliary rows included, rounded to 0.01 mm.
        /// </summary>
        private void Xiejihua(Jihe g)
        {
            foreach (Zengsihang hang in hangji)
            {
                hang.Jihuazengsi = Liangwei(Zengsizhi(g, hang.Bianhao * jiange));
            }
            Tongjijihuazengsi();
        }

        /// <summary>
        /// Rounds to 0.01 mm; adding 0 turns a rounded −0 into 0, which would show as "-0".
        /// </summary>
        private static double Liangwei(double zhi)
        {
            return Math.Round(zhi, 2) + 0d;
        }

        /// <summary>
        /// The versine rows in table order.
        /// </summary>
        private List<Zengsihang> Zengsizu()
        {
            List<Zengsihang> zu = new List<Zengsihang>();
            foreach (Zengsihang hang in hangji)
            {
                if (hang.Iszengsi())
                {
                    zu.Add(hang);
                }
            }
            return zu;
        }

        /// <summary>
        /// Stores the reverse running sums of the measured versines (倒累计) and returns their
        /// total, Σf.
        /// </summary>
        private static double Daoleiji(List<Zengsihang> zu)
        {
            double he = 0;
            for (int i = zu.Count - 1; i >= 0; i--)
            {
                he += zu[i].Siliangzengsi;
                zu[i].daoleiji = he;
            }
            return he;
        }

        /// <summary>
        /// Station of the versine centroid: the sum of the reverse running sums over Σf, counted
        /// from the start station.
        /// </summary>
        private double Zhongxin(List<Zengsihang> zu, double zongshu)
        {
            double daoleiji = 0;
            foreach (Zengsihang hang in zu)
            {
                daoleiji += hang.daoleiji;
            }
            return daoleiji / zongshu + qisibianhao - 1;
        }

        /// <summary>
        /// A curve placed on the versines: ZY..YZ is S = Σf·R/(500·c) long (the length whose
        /// circular versines sum to Σf), the transitions straddle ZY and YZ, and the versine
        /// centroid, the station qzzhan, lies (L2² − L1²)/(24·S) m beyond the middle of ZY..YZ.
        /// </summary>
        private Jihe Cejihe(double qzzhan, double zongshu, double rr, double ll1, double ll2)
        {
            double c = jiange;
            double ban = zongshu * rr / (1000 * c);
            double zhong = qzzhan * c - (ll2 * ll2 - ll1 * ll1) / (48 * ban);
            Jihe g = new Jihe();
            g.R = rr;
            g.ZH = zhong - ban - ll1 / 2;
            g.HY = zhong - ban + ll1 / 2;
            g.YH = zhong + ban - ll2 / 2;
            g.HZ = zhong + ban + ll2 / 2;
            return g;
        }

        /// <summary>
        /// Planned versine in mm at position x (m): (500/R)∫(c − |u − x|)K(u)du over the chord,
        /// with K the curvature relative to 1/R. The integrand is quadratic between the breaks, so
        /// two-point Gauss on each piece is exact.
        /// </summary>
        private double Zengsizhi(Jihe g, double x)
        {
            double c = jiange;
            double[] dian = { x - c, g.ZH, g.HY, g.YH, g.HZ, x, x + c };
            Array.Sort(dian);
            double he = 0;
            double gs = 1 / (2 * Math.Sqrt(3));
            for (int i = 1; i < dian.Length; i++)
            {
                double p = Math.Max(dian[i - 1], x - c);
                double q = Math.Min(dian[i], x + c);
                if (q <= p)
                {
                    continue;
                }
                double m = (p + q) / 2;
                double d = (q - p) * gs;
                double u1 = m - d;
                double u2 = m + d;
                he += (q - p) / 2 * ((c - Math.Abs(u1 - x)) * g.Qulv(u1) + (c - Math.Abs(u2 - x)) * g.Qulv(u2));
            }
            return 500 / g.R * he;
        }

        /// <summary>
        /// Key points in metres on the station axis (Bianhao·Jiange) and the radius.
        /// </summary>
        private class Jihe
        {
            internal double ZH;
            internal double HY;
            internal double YH;
            internal double HZ;
            internal double R;

            /// <summary>
            /// Curvature at u relative to 1/R.
            /// </summary>
            internal double Qulv(double u)
            {
                if (u <= ZH || u >= HZ)
                {
                    return 0;
                }
                if (u < HY)
                {
                    return (u - ZH) / (HY - ZH);
                }
                if (u <= YH)
                {
                    return 1;
                }
                return (HZ - u) / (HZ - YH);
            }
        }
        #endregion

        #region 修正 误差
        /// <summary>
        /// Opens XiuzengW on the versine rows and returns whether a correction was applied. The
        /// window gets the sum of the uncorrected 差累计 (the half shift one row past the end) and
        /// the total versine difference; corrections it cleared but did not apply are put back.
        /// </summary>
        internal bool Xiuzeng(Huanyuan huanyuan)
        {
            List<Zengsihang> zu = Zengsizu();
            double[] yuanxiuzeng = new double[zu.Count];
            for (int i = 0; i < zu.Count; i++)
            {
                yuanxiuzeng[i] = zu[i].Xiuzeng;
            }
            double caleiji;
            double zongsica = Zongca(zu, out caleiji);
            XiuzengW chuangkou = new XiuzengW(this, Xiuzengca, caleiji, xianlusuoyin, zu.Count, zongsica, huanyuan);
            chuangkou.ShowDialog();
            if (chuangkou.Iskaisixiuzeng)
            {
                suoming = "修正成功";
                return true;
            }
            for (int i = 0; i < zu.Count; i++)
            {
                zu[i].Xiuzeng = yuanxiuzeng[i];
            }
            Jisuanqita();
            return false;
        }

        /// <summary>
        /// Total versine difference Σ(sl − jh) of the rows, and in caleiji the sum of the running
        /// sums of that difference, both without corrections.
        /// </summary>
        private static double Zongca(List<Zengsihang> zu, out double caleiji)
        {
            double ca = 0;
            caleiji = 0;
            foreach (Zengsihang hang in zu)
            {
                ca += hang.Siliangzengsi - hang.Jihuazengsi;
                caleiji += ca;
            }
            return ca;
        }

        /// <summary>
        /// Opens WideningParametersWindow on Wucasezi; on OK the edited set replaces it in one undo
        /// step, which also resets the calculation.
        /// </summary>
        internal void Wuca(Huanyuan huanyuan)
        {
            WideningParametersWindow chuangkou = new WideningParametersWindow(wucasezi);
            if (chuangkou.ShowDialog() == true)
            {
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(this, "Wucasezi", chuangkou.CurrentParameters, wucasezi);
                Wucasezi = chuangkou.CurrentParameters;
                Baocuejisuan0(huanyuan);
                huanyuan.Bu(this, "Jisuan", 0, jisuan);
                huanyuan.Jiesubaocuen();
                Jisuan = 0;
            }
        }
        #endregion

        #region 操作行
        /// <summary>
        /// Inserts one versine row per selected row position before the selection, then renumbers.
        /// </summary>
        internal void Hangjicaruzengsihang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            int min, max;
            Huanyuan.Daxiao(hangji, list, out min, out max);
            if (min == int.MaxValue)
            {
                return;
            }
            huanyuan.Kaisibaocuen();
            for (int h = min; h <= max; h++)
            {
                huanyuan.Jicaru(hangji, h, new Zengsihang(), min);
            }
            Hangjipaixu();
            Chongzhi(huanyuan);
        }

        internal bool Hangjikecaruzengsihang(IList<DataGridCellInfo> list)
        {
            foreach (DataGridCellInfo dcl in list)
            {
                if (dcl.Item is Zengsihang)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Inserts an auxiliary row between two neighbouring versine rows of the selection that
        /// have none between them, numbered half a station before the second.
        /// </summary>
        internal void Hangjicarufusihang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            int min, max;
            Huanyuan.Daxiao(hangji, list, out min, out max);
            if (min == int.MaxValue)
            {
                return;
            }
            huanyuan.Kaisibaocuen();
            int bh = (int)hangji[min].Bianhao;
            int bianhao = hangji[min].Iszengsi() ? 0 : -1;
            for (int h = min + 1; h <= max; h++)
            {
                if (hangji[h].Iszengsi())
                {
                    bianhao++;
                    bh = (int)hangji[h].Bianhao;
                }
                else
                {
                    bianhao--;
                }
                if (bianhao >= 1)
                {
                    Zengsihang hang = new Zengsihang();
                    hang.Bianhao = bh - 0.5;
                    huanyuan.Jicaru(hangji, h, hang, h);
                    max += 1;
                    bianhao = -1;
                }
            }
            Chongzhi(huanyuan);
        }

        internal bool Hangjikecarufusihang(IList<DataGridCellInfo> list)
        {
            int min, max;
            Huanyuan.Daxiao(hangji, list, out min, out max);
            if (min == int.MaxValue && max == int.MinValue)
            {
                return false;
            }
            int bianhao = hangji[min].Iszengsi() ? 0 : -1;
            for (int h = min + 1; h <= max; h++)
            {
                if (hangji[h].Iszengsi())
                {
                    bianhao++;
                }
                else
                {
                    bianhao--;
                }
                if (bianhao >= 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes the selected rows, then renumbers and recounts.
        /// </summary>
        internal void Hangjisancuhang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            huanyuan.Jisancu(hangji, list);
            Hangjipaixu();
            Chongzhi(huanyuan);
        }

        /// <summary>
        /// A deletion may not leave two auxiliary rows next to each other.
        /// </summary>
        internal bool Hangjikesancuhang(IList<DataGridCellInfo> list)
        {
            int min, max;
            Huanyuan.Daxiao(hangji, list, out min, out max);
            if (min == int.MaxValue && max == int.MinValue)
            {
                return false;
            }
            int sc = 0;
            if (min > 0 && !hangji[min - 1].Iszengsi())
            {
                ++sc;
            }
            if (max < hangji.Count - 1 && !hangji[max + 1].Iszengsi())
            {
                ++sc;
            }
            return sc < 2;
        }

        /// <summary>
        /// Deletes the auxiliary rows within the selection.
        /// </summary>
        internal void Hangjisancufusi(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            int min, max;
            Huanyuan.Daxiao(hangji, list, out min, out max);
            huanyuan.Kaisibaocuen();
            for (int h = min; h <= max; h++)
            {
                if (!hangji[h].Iszengsi())
                {
                    huanyuan.Jisancu(hangji, h, hangji[h], h);
                    h--;
                    max--;
                }
            }
            Chongzhi(huanyuan);
        }

        internal bool Hangjikesancufusi(IList<DataGridCellInfo> list)
        {
            int min, max;
            Huanyuan.Daxiao(hangji, list, out min, out max);
            for (int h = min; h <= max; h++)
            {
                if (!hangji[h].Iszengsi())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes every auxiliary row.
        /// </summary>
        internal void Hangjiqingcufusi(Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            for (int h = 0; h < hangji.Count; h++)
            {
                if (!hangji[h].Iszengsi())
                {
                    huanyuan.Jisancu(hangji, h, hangji[h], h);
                    h--;
                }
            }
            Chongzhi(huanyuan);
        }

        internal bool Hangjisiqingcufusi()
        {
            foreach (Zengsihang h in hangji)
            {
                if (!h.Iszengsi())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes every row.
        /// </summary>
        internal void Hangjiqingcu(Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            huanyuan.Jiqingcu(hangji);
            Chongzhi(huanyuan);
        }

        /// <summary>
        /// Marks the selected versine rows as circular ("圆").
        /// </summary>
        internal void Hangjiyuanqu(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            foreach (DataGridCellInfo dcl in list)
            {
                Zengsihang hang = dcl.Item as Zengsihang;
                if (hang != null && hangji.Contains(hang) && hang.Iszengsi() && hang.Jisi != "圆")
                {
                    huanyuan.Suxingfuzi(hang, "Jisi", "圆", hang.Jisi);
                }
            }
            Chongzhi(huanyuan);
        }

        internal bool Hangjikeyuanqu(IList<DataGridCellInfo> list)
        {
            foreach (DataGridCellInfo dcl in list)
            {
                Zengsihang hang = dcl.Item as Zengsihang;
                if (hang != null && hang.Iszengsi() && hang.Jisi != "圆")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears every circular mark.
        /// </summary>
        internal void Hangjiquxiaoyuanqu(Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            foreach (Zengsihang hang in hangji)
            {
                if (hang.Jisi == "圆")
                {
                    huanyuan.Suxingfuzi(hang, "Jisi", "", hang.Jisi);
                }
            }
            Chongzhi(huanyuan);
        }

        internal bool Hangjikequxiaoyuanqu()
        {
            foreach (Zengsihang hang in hangji)
            {
                if (hang.Jisi == "圆")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Numbers the versine rows on from the start number; an auxiliary row gets half a
        /// station before the next versine row.
        /// </summary>
        internal void Hangjipaixu()
        {
            int bianhao = qisibianhao;
            foreach (Zengsihang hang in hangji)
            {
                if (hang.Iszengsi())
                {
                    hang.Bianhao = bianhao;
                    bianhao += 1;
                }
                else
                {
                    hang.Bianhao = bianhao - 0.5;
                }
            }
        }

        /// <summary>
        /// Shifts every row, and the curve centre, by the change of the start number, so that the
        /// first row takes the new number and the results stay.
        /// </summary>
        internal void Qisibianhaogaibian()
        {
            if (hangji.Count > 0)
            {
                int bianhao = qisibianhao - (int)hangji[0].Bianhao;
                for (int h = 0; h < hangji.Count; h++)
                {
                    hangji[h].Bianhao += bianhao;
                }
                if (bianhao != 0)
                {
                    qz += bianhao;
                    Ongengxin("QZ");
                    Xiansiweizi();
                }
            }
        }

        /// <summary>
        /// Ends a row operation: recounts, and resets the calculation in the same undo step.
        /// </summary>
        private void Chongzhi(Huanyuan huanyuan)
        {
            Tongjisiliangzengsi();
            Tongjijihuazengsi();
            Baocuejisuan0(huanyuan);
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
            Jisuan = 0;
        }
        #endregion

        #region 序列化
        public ILyxiangmu Getluyingxiangmu()
        {
            ZengsiC c = new ZengsiC();
            c.Sezisuju(this);
            return c;
        }

        protected override void Set(object @set)
        {
            Quxians.Zengsi yuan = @set as Quxians.Zengsi;
            base.Set(@set);
            hangji = new ObservableCollection<Zengsihang>();
            foreach (Zengsihang hang in yuan.hangji)
            {
                hangji.Add(Fuzhi(hang));
            }
            zonghangji = new ObservableCollection<Zengsihang>();
            foreach (Zengsihang hang in yuan.zonghangji)
            {
                zonghangji.Add(Fuzhi(hang));
            }
            wucasezi = (EnhancementSet)yuan.wucasezi.Get();
        }

        /// <summary>
        /// A row copy with its own Xianzi range (Zengsihang.Get shares it).
        /// </summary>
        private static Zengsihang Fuzhi(Zengsihang hang)
        {
            Zengsihang fu = (Zengsihang)hang.Get();
            fu.Xianzi = (Fanwei)hang.Xianzi.Get();
            return fu;
        }

        public override object Get()
        {
            Quxians.Zengsi fu = MemberwiseClone() as Quxians.Zengsi;
            fu.Set(this);
            return fu;
        }

        /// <summary>
        /// Base fields, own fields, the rows, the totals row and Wucasezi; Fanxulie reads the same
        /// order.
        /// </summary>
        public override void Xulie(Writer w)
        {
            base.Xulie(w);
            w.Write(jisuansuoyin);
            w.Write(jisuansunxusuoyin);
            w.Write(banfasuoyin);
            w.Write(zixiansuoyin);
            w.Write(jiaosuoyin);
            w.Write(zhsuoyin);
            w.Write(hysuoyin);
            w.Write(yhsuoyin);
            w.Write(hzsuoyin);
            w.Write(zysuoyin);
            w.Write(yzsuoyin);
            w.Write(qzsuoyin);
            w.Write(jisuan);
            w.Write(suoming);
            w.Write(bjz);
            w.Write(hangji.Count);
            for (int i = 0; i < hangji.Count; i++)
            {
                hangji[i].Xulie(w);
            }
            zonghangji[0].Xulie(w);
            wucasezi.Xulie(w);
        }

        public override void Fanxulie(Reader r)
        {
            base.Fanxulie(r);
            jisuansuoyin = r.ReadInt32();
            jisuansunxusuoyin = r.ReadInt32();
            banfasuoyin = r.ReadInt32();
            zixiansuoyin = r.ReadInt32();
            jiaosuoyin = r.ReadInt32();
            zhsuoyin = r.ReadInt32();
            hysuoyin = r.ReadInt32();
            yhsuoyin = r.ReadInt32();
            hzsuoyin = r.ReadInt32();
            zysuoyin = r.ReadInt32();
            yzsuoyin = r.ReadInt32();
            qzsuoyin = r.ReadInt32();
            jisuan = r.ReadInt32();
            suoming = r.ReadString();
            bjz = r.ReadString();
            int shu = r.ReadInt32();
            hangji.Clear();
            for (int i = 0; i < shu; i++)
            {
                Zengsihang hang = new Zengsihang();
                hang.Fanxulie(r);
                hangji.Add(hang);
            }
            zonghangji[0].Fanxulie(r);
            wucasezi.Fanxulie(r);
        }
        #endregion
    }
}

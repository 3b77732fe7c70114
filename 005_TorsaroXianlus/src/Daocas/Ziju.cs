/*
 * Holds the editable curve parameters, builds a table of Zijuhang rows from them, and saves,
 * restores and copies the whole set. Each public setter checks the new value, passes the new and
 * old values to the Huanyuan recorder, then changes the field and passes the property name to
 * Ongengxin. Setting Jisuan to a nonzero value runs Jisuaned, which rebuilds Hangji from u, l0, h,
 * cl, Rw and s; when k is nonzero it then adds one closing half-step row. Setting Jisuan to 0
 * empties Hangji. Xulie and Fanxulie write and read the fields in one fixed order, so the two must
 * change together.
 */
using System;
using System.Linq;
using Lys.Xuliehuas;
using System.Collections.ObjectModel;
using Wpfs;
using Lys.Jiekou;
using Torsaro.Xianlus.Quxians;
using Huanyuans = Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Daocas
{
    /// <summary>
    /// 自轮定位曲线的参数
    /// </summary>
    class Ziju:Suxinggengxin,ILuyingsuju,Lys.Xuliehuas.IXuliehua
    {
        /// <summary>
        /// 原数据或自定义数据
        /// 原数据1
        /// 自定义0
        /// </summary>
        private int laiyuan = 1;
        private string weizi;
        /// <summary>
        /// With these defaults (l0 7700, h 0, u 144, cl 2, r 330, s 1435), the first row Jisuaned
        /// builds has Y 144.
        /// </summary>
        private double l0 = 7700;
        private double h;
        private double cl = 2;
        private double u = 144;
        private double k;
        /// <summary>
        /// s is used in two places: as the row limit in Jisuaned, where rows stop once Y exceeds s
        /// - 200 (1235 by default), and inside Rw. Changing it therefore changes both how long the
        /// table is and the curvature term.
        /// </summary>
        private int s = 1435;
        private int jiaodusuoyin;
        private double a;
        private double n = 12;
        private double r = 330;
        /// <summary>
        /// 0 means no rows. Any nonzero value assigned through Jisuan ends as 1, because Jisuaned
        /// writes 1 back.
        /// </summary>
        private int jisuan;
        /// <summary>
        /// Status text. It starts as 编辑, goes back to 编辑 when Jisuan is set to 0, and becomes 计算成功
        /// after Jisuaned.
        /// </summary>
        private string suoming = "编辑";
        private string bjz = "";
        /// <summary>
        /// This collection object is never replaced on this instance. Jisuaned, the Jisuan setter
        /// and Fanxulie only clear and refill it, so views bound to Hangji see every rebuild.
        /// </summary>
        private ObservableCollection<Zijuhang> hangji = new ObservableCollection<Zijuhang>();

        /// <summary>
        /// 宽窄轨类型
        /// </summary>
        public string Weizi
        {
            get
            {
                return weizi;
            }
            set
            {
                // Bugengxin runs on every assignment, even one the check below rejects. Gengxin
                // then receives the new and old values before the field changes. Every setter
                // below follows this same order.
                Huanyuans.Huanyuan.Bugengxin();
                if (value != weizi)
                {
                    Huanyuans.Huanyuan.Gengxin(value, weizi);
                    weizi = value;
                    Ongengxin("Weizi");
                }
            }
        }

        /// <summary>
        /// 直线长度
        /// </summary>
        public double L0
        {
            get
            {
                return l0;
            }
            set
            {
                Huanyuans.Huanyuan.Bugengxin();
                // Zero and negative lengths are dropped without notice. L0 is a divisor in
                // Jisuaned, so it must stay nonzero.
                if (value != l0 && value > 0)
                {
                    Huanyuans.Huanyuan.Gengxin(value, l0);
                    l0 = value;
                    Ongengxin("L0");
                }
            }
        }

        /// <summary>
        /// 自轮运行速度
        /// </summary>
        public double Cl
        {
            get
            {
                return cl;
            }
            set
            {
                Huanyuans.Huanyuan.Bugengxin();
                // Kept positive, because cl scales both the linear term and the squared term of
                // each row.
                if (value != cl && value > 0)
                {
                    Huanyuans.Huanyuan.Gengxin(value, cl);
                    cl = value;
                    Ongengxin("Cl");
                }
            }
        }

        /// <summary>
        /// 直线曲线间距
        /// </summary>
        public double H
        {
            get
            {
                return h;
            }
            set
            {
                Huanyuans.Huanyuan.Bugengxin();
                // H may be 0, which makes the f1 term of every row equal to U.
                if (value != h && value >= 0)
                {
                    Huanyuans.Huanyuan.Gengxin(value, h);
                    h = value;
                    Ongengxin("H");
                }
            }
        }
        /// <summary>
        /// 允许未被平衡超高
        /// </summary>
        public double U
        {
            get
            {
                return u;
            }
            set
            {
                Huanyuans.Huanyuan.Bugengxin();
                if (value != u && value >= 0)
                {
                    Huanyuans.Huanyuan.Gengxin(value, u);
                    u = value;
                    Ongengxin("U");
                }
            }
        }

        /// <summary>
        /// 曲线缓和区
        /// </summary>
        public double K
        {
            get
            {
                return k;
            }
            set
            {
                Huanyuans.Huanyuan.Bugengxin();
                if (value != k && value >= 0)
                {
                    Huanyuans.Huanyuan.Gengxin(value, k);
                    k = value;
                    Ongengxin("K");
                }
            }
        }

        /// <summary>
        /// 曲线缓和区与未被平衡超高递减率
        /// </summary>
        public int S
        {
            get
            {
                return s;
            }
            set
            {
                Huanyuans.Huanyuan.Bugengxin();
                if (value != s && value >= 0)
                {
                    Huanyuans.Huanyuan.Gengxin(value, s);
                    s = value;
                    Ongengxin("S");
                }
            }
        }

        /// <summary>
        /// // 3——型曲线两端的夹直线长度K（mm）计算 0——其他曲线
        /// </summary>
        public int Jiaodusuoyin
        {
            get
            {
                return jiaodusuoyin;
            }
            set
            {
                Huanyuans.Huanyuan.Bugengxin();
                // Any int is accepted. Only the value 3 changes how Jisuaned computes the closing
                // row.
                if (value != jiaodusuoyin)
                {
                    Huanyuans.Huanyuan.Gengxin(value, jiaodusuoyin);
                    jiaodusuoyin = value;
                    Ongengxin("Jiaodusuoyin");
                }
            }
        }

        /// <summary>
        /// 偏角
        /// </summary>
        public double A
        {
            get
            {
                return a;
            }
            set
            {
                Huanyuans.Huanyuan.Bugengxin();
                // A is in degrees; Jisuaned converts it with PI/180 before taking the sine.
                if (value != a && value >= 0)
                {
                    Huanyuans.Huanyuan.Gengxin(value, a);
                    a = value;
                    Ongengxin("A");
                }
            }
        }

        /// <summary>
        /// 坡率
        /// </summary>
        public double N
        {
            get
            {
                return n;
            }
            set
            {
                Huanyuans.Huanyuan.Bugengxin();
                // N must stay positive, because it divides K for the closing row when Jiaodusuoyin
                // is 3.
                if (value != n && value > 0)
                {
                    Huanyuans.Huanyuan.Gengxin(value, n);
                    n = value;
                    Ongengxin("N");
                }
            }
        }
        /// <summary>
        /// 圆曲半径
        /// </summary>
        public double R
        {
            get
            {
                return r;
            }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                // Unlike the other inputs, R is bounded on both sides, by Quxian.ZuixiaoR and
                // Quxian.ZuidaR. Values outside that range are ignored.
                if (r != value && value >= Quxian.ZuixiaoR && value <= Quxian.ZuidaR)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, r);
                    r = value;
                    Ongengxin("R");
                }
            }
        }

        /// <summary>
        /// “R+S/2000
        /// 
        /// </summary>
        internal double Rw
        {
            get
            {
                // With the defaults this is 330 + 1435 / 2000 = 330.7175. The d suffix forces
                // floating division; int division would turn the fraction into 0.
                return r + s / 2000d;
            }
        }

        internal string Suoming
        {
            get
            {
                return suoming;
            }
            set
            {
                // Changes here raise no Ongengxin and are not passed to the recorder.
                if (suoming != value)
                {
                    suoming = value;
                }
            }
        }

        /// <summary>
        /// 包括S112-M9-2007其他-原坐标-1435-1.xls的数据、以及手动编辑的
        /// 两类数据  
        /// </summary>
        internal string Bianjizifu
        {
            get
            {
                return bjz;
            }
            set
            {
                if (bjz != value)
                {
                    bjz = value;
                }
            }
        }

        /// <summary>
        /// 计算行集
        /// </summary>
        public ObservableCollection<Zijuhang> Hangji
        {
            get
            {
                return hangji;
            }
        }

        /// <summary>
        /// 0-未计算、1-已计算、2-已修改
        /// </summary>
        public int Jisuan
        {
            get
            {
                return jisuan;
            }
            internal set
            {
                // Writes the field directly and never calls the recorder, so a change of state
                // here is not an undo step.
                if (value != jisuan)
                {
                    jisuan = value;
                    if (value == 0)
                    {
                        if (hangji.Count > 0)
                        {
                            hangji.Clear();
                        }
                        suoming = "编辑";
                    }
                    else
                    {
                        // Any nonzero value, such as 2, rebuilds the rows. Jisuaned then forces
                        // jisuan to 1 before the notification below.
                        Jisuaned();
                    }
                    // Raised after the rows are cleared or rebuilt, so listeners read the finished
                    // Hangji.
                    Ongengxin("Jisuan");
                };
            }
        }

        internal void Jisuaned()
        {
            // Clears first so that a repeated run never appends to old rows.
            if (hangji.Count != 0) hangji.Clear();

            // i is both the row number and the step count. fi grows linearly with it and fii with
            // its square.
            int i = 0;
            while (true)
            {
                #region 曲线区域未被平衡超高
                // The same for every row: U scaled by (L0 + H) / L0. With H at 0 it is just U, for
                // example 144.
                double f1 = u * ((l0 + h) / l0);
                #endregion
                #region 未被平衡超高在直线上的顺坡递减率
                // Grows linearly with i. With the defaults it is 144 / 7700 * 2000 * 1 ≈ 37.4 at i
                // = 1.
                double fi = u / l0 * (cl * 1000d * i);
                #endregion
                #region 未被平衡超高会随曲线半径增大而增大
                // Grows with i squared. With the defaults at i = 1 it is 2000² / (330.7175 * 2000)
                // ≈ 6.05.
                double fii = Math.Pow(cl * 1000d, 2) / (Rw * 2000) * ((double)i * i);
                #endregion
                // Convert.ToInt32 rounds to the nearest integer, with ties going to even, so Y is
                // a whole number. At i = 1, 144 + 37.4 + 6.05 ≈ 187.45 gives 187.
                double fh = Convert.ToInt32(f1 + fi + fii);

                Zijuhang zh = new Zijuhang();

                zh.Bianhao = i;
                zh.a = Math.Round(f1, 1);
                zh.b = Math.Round(fi, 1);
                zh.c = Math.Round(fii, 1);
                // Y is already whole, so this rounding leaves it unchanged; a, b and c keep one
                // decimal.
                zh.Y = Math.Round(fh, 1);
                // The first row whose Y passes s - 200 is not added, and it ends the loop. If even
                // row 0 passes, Hangji gets no numbered rows at all.
                if (zh.Y > s - 200)
                {
                    break;
                }
                hangji.Add(zh);
                i++;
            }
            // When K is 0, no closing row is added.
            if (k != 0d)
            {
                Zijuhang zh = new Zijuhang();

                // The closing row is numbered halfway past the last kept row. If rows 0 to 9 were
                // kept, i is 10 and Bianhao is 10.5.
                zh.Bianhao = i + 0.5;
                if (jiaodusuoyin == 3)
                {
                    // Case 3 uses s - k / n, for example 1435 - 600 / 12 = 1385.
                    zh.Y = Convert.ToInt32(s - k / n);
                }
                else
                {
                    // Other cases use s - K * sin(A°), for example 1435 - 600 * sin 30° = 1135.
                    zh.Y = Convert.ToInt32(s - K * Math.Sin(a * Math.PI / 180));
                }
                hangji.Add(zh);
            }
            // Sets the field directly, so no Jisuan notification comes from here. When the Jisuan
            // setter is the caller, it raises that notification itself.
            jisuan = 1;
            suoming = "计算成功";
        }

        public ILyxiangmu Getluyingxiangmu()
        {
            // Hands this instance to a new ZijuC on each call; nothing is cached.
            ZijuC t = new ZijuC();
            t.Setsuju(this);

            return t;
        }

        public object Get()
        {
            // MemberwiseClone copies the hangji reference too. A new collection, filled with the
            // objects Zijuhang.Get returns, replaces it, so the copy and this instance do not
            // share one row list.
            Ziju x = (Ziju)this.MemberwiseClone();
            x.hangji = new ObservableCollection<Zijuhang>();
            foreach (Zijuhang i in hangji)
            {
                x.hangji.Add((Zijuhang)i.Get());
            }
            return x;
        }

        public virtual void Xulie(Writer w)
        {
            // The write order here must equal the read order in Fanxulie. Adding or moving a field
            // means changing both methods, and older saved data no longer lines up.
            w.Write(laiyuan);
            w.Write(weizi);
            w.Write(l0);
            w.Write(cl);
            w.Write(h);
            w.Write(u);
            w.Write(k);
            w.Write(s);
            w.Write(jiaodusuoyin);
            w.Write(a);
            w.Write(n);
            w.Write(r);
            // The row count goes first, so Fanxulie knows how many rows to read.
            w.Write(hangji.Count);
            for (int i = 0; i < hangji.Count; i++)
            {
                hangji[i].Xulie(w);
            }
            w.Write(suoming);
            w.Write(jisuan);
            w.Write(bjz);
        }

        public virtual void Fanxulie(Reader r)
        {
            // Fields are set directly, skipping the setters, so reading does no range checks,
            // makes no recorder calls and sends no change notifications.
            this.laiyuan = r.ReadInt32();
            weizi = r.ReadString();

            this.l0 = r.ReadDouble();
            this.cl = r.ReadDouble();
            this.h = r.ReadDouble();
            this.u = r.ReadDouble();
            this.k = r.ReadDouble();
            this.s = r.ReadInt32();
            this.jiaodusuoyin = r.ReadInt32();
            this.a = r.ReadDouble();
            this.n = r.ReadDouble();
            // The parameter r hides the field r, hence this.r here.
            this.r = r.ReadDouble();
            // This local n hides the field n, which was already read above through this.n.
            int n = r.ReadInt32();
            // Existing rows are dropped before the saved ones are read.
            hangji.Clear();
            for (int i = 0; i < n; i++)
            {
                Zijuhang z = new Zijuhang();
                z.Fanxulie(r);
                hangji.Add(z);
            }
            this.suoming = r.ReadString();
            this.jisuan = r.ReadInt32();
            this.bjz = r.ReadString();
        }
    }
}

/*
 * Holds the input values of one 道岔 case, derives a set of lengths from them and builds a table of
 * rows in hangji. Each public setter checks a range, passes the new and old values to
 * Huanyuan.Gengxin and raises Ongengxin. Setting Jisuan to a nonzero value runs Jisuaned, and
 * setting it to 0 clears the rows and the status. Jisuaned writes most results through the same
 * setters and inherited properties, and builds rows only into an empty table. Get and Set make a
 * copy with its own rows, and Xulie and Fanxulie must keep the fields in one identical order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Collections.ObjectModel;

using Wpfs.Huanyuans;
using Lys.Xuliehuas;
using Lys.Jiekou;
using Torsaro.Xianlus.Quxians;
namespace Torsaro.Xianlus.Daocas
{
    //单个道岔要素值
    class Fudaiziju : Quxianfanwei, ILuyingsuju, IXuliehua
    {
        /// <summary>
        /// Written first by Xulie and read first by Fanxulie, ahead of the base class data.
        /// </summary>
        private int laiyuan = 1;

        /// <summary>
        /// Selects the computation in Jisuaned: only 0 runs the formulas, and any other value skips
        /// straight to the success status.
        /// </summary>
        protected int jisuansuoyin;
        #region 线间距
        /// <summary>
        /// Default 5; the E setter keeps it above 2, and it scales both C1 and C0.
        /// </summary>
        protected double e = 5;
        #endregion

        /// <summary>
        /// Stored, copied and serialized; the setters of both indices accept any value except
        /// int.MinValue.
        /// </summary>
        protected int jiaosuoyin;
        protected int cajiaosuoyin;
        #region 导轨缓和曲线长L
        /// <summary>
        /// Default 4; Jisuaned cuts h into table rows in steps of this length.
        /// </summary>
        protected double de = 4;
        #endregion

        /// <summary>
        /// Read as degrees in Jisuaned: ca·π/180 converts it for Sin and for the arc length.
        /// </summary>
        protected double ca;

        protected int zixiansuoyin;
        #region 中间连接长N
        /// <summary>
        /// Default 12; with e = 5 it gives C0 = 60 and C1 = 60.208 in Jisuaned.
        /// </summary>
        protected double n = 12;
        #endregion

        /// <summary>
        /// Jisuaned only reads b, while c1, c0, sd, g0 and bc0 are results it writes back through
        /// their setters.
        /// </summary>
        protected double b;
        protected double c1;
        protected double c0;
        protected double sd;
        protected double g0;
        protected double bc0;

        /// <summary>
        /// Status text: 编辑 while editing, 计算成功 or 计算失败 after Jisuaned.
        /// </summary>
        private string suoming = "编辑";
        private string bjz = "";
        private int jisuan;
        /// <summary>
        /// Table built by Jisuaned. It is cleared when Jisuan is set to 0 and replaced with copies
        /// by Set.
        /// </summary>
        private ObservableCollection<Fudaizijuhang> hangji = new ObservableCollection<Fudaizijuhang>();

        public int Jisuansuoyin
        {
            get
            {
                return jisuansuoyin;
            }
            set
            {
                // Bugengxin is called on every assignment, including ones the check below rejects.
                Huanyuan.Bugengxin();
                // Negative and unchanged values are dropped without any notification.
                if (value >= 0 && jisuansuoyin != value)
                {
                    // Gengxin receives the new value first and the old one second, before the
                    // field changes.
                    Huanyuan.Gengxin(value, jisuansuoyin);
                    jisuansuoyin = value;
                    Ongengxin("Jisuansuoyin");
                }
            }
        }

        public double E
        {
            get
            {
                return e;
            }
            set
            {
                Huanyuan.Bugengxin();
                // Values of 2 or less are ignored, so E stays above 2.
                if (value != e && value > 2)
                {
                    Huanyuan.Gengxin(value, e);
                    e = value;
                    Ongengxin("E");
                }
            }
        }

        public int Cajiaosuoyin
        {
            get
            {
                return cajiaosuoyin;
            }
            set
            {
                Huanyuan.Bugengxin();
                // Only int.MinValue and the current value are rejected, so negative indices are
                // accepted.
                if (value > int.MinValue && value != cajiaosuoyin)
                {
                    Huanyuan.Gengxin(value, cajiaosuoyin);
                    cajiaosuoyin = value;
                    Ongengxin("Cajiaosuoyin");
                }
            }
        }

        public int Jiaosuoyin
        {
            get
            {
                return jiaosuoyin;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value > int.MinValue && value != jiaosuoyin)
                {
                    Huanyuan.Gengxin(value, jiaosuoyin);
                    jiaosuoyin = value;
                    Ongengxin("Jiaosuoyin");
                }
            }
        }

        public double Ca
        {
            get
            {
                return ca;
            }
            set
            {
                Huanyuan.Bugengxin();
                // Zero and negative angles are ignored.
                if (value != ca && value > 0)
                {
                    Huanyuan.Gengxin(value, ca);
                    ca = value;
                    Ongengxin("Ca");
                }
            }
        }

        public double De
        {
            get
            {
                return de;
            }
            set
            {
                Huanyuan.Bugengxin();
                // de must stay positive: Jisuaned's row loop shrinks f by de and divides by it for
                // the remainder row.
                if (value != de && value > 0)
                {
                    Huanyuan.Gengxin(value, de);
                    de = value;
                    Ongengxin("De");
                }
            }
        }

        public int Zixiansuoyin
        {
            get
            {
                return zixiansuoyin;
            }
            set
            {
                Huanyuan.Bugengxin();
                // Accepts 0 or more.
                if (value != zixiansuoyin && value >= 0)
                {
                    Huanyuan.Gengxin(value, zixiansuoyin);
                    zixiansuoyin = value;
                    Ongengxin("Zixiansuoyin");
                }
            }
        }

        public double N
        {
            get
            {
                return n;
            }
            set
            {
                Huanyuan.Bugengxin();
                // n must stay positive, because Jisuaned divides by 2n when it derives C1.
                if (value != n && value > 0)
                {
                    Huanyuan.Gengxin(value, n);
                    n = value;
                    Ongengxin("N");
                }
            }
        }

        public double B
        {
            get
            {
                return b;
            }
            set
            {
                Huanyuan.Bugengxin();
                // b must be above zero; C1, C0, Sd, G0 and Bc0 also accept 0.
                if (b != value && value > 0)
                {
                    Huanyuan.Gengxin(value, b);
                    b = value;
                    Ongengxin("B");
                }
            }
        }

        public double C1
        {
            get
            {
                return c1;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (c1 != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, c1);
                    c1 = value;
                    Ongengxin("C1");
                }
            }
        }

        public double C0
        {
            get
            {
                return c0;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value != c0 && value >= 0)
                {
                    Huanyuan.Gengxin(value, c0);
                    c0 = value;
                    Ongengxin("C0");
                }
            }
        }

        public double Sd
        {
            get
            {
                return sd;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (sd != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, sd);
                    sd = value;
                    Ongengxin("Sd");
                }
            }
        }

        public double G0
        {
            get
            {
                return g0;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value != g0 && value >= 0)
                {
                    Huanyuan.Gengxin(value, g0);
                    g0 = value;
                    Ongengxin("G0");
                }
            }
        }
        public double Bc0
        {
            get
            {
                return bc0;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value != bc0 && value >= 0)
                {
                    Huanyuan.Gengxin(value, bc0);
                    bc0 = value;
                    Ongengxin("Bc0");
                }
            }
        }

        /// <summary>
        /// Plain field access. Unlike the public properties, it neither calls Huanyuan nor raises
        /// Ongengxin.
        /// </summary>
        internal string Suoming
        {
            get
            {
                return suoming;
            }
            set
            {
                if (suoming != value)
                {
                    suoming = value;
                }
            }
        }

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
        /// Read-only reference; only Set replaces the collection object.
        /// </summary>
        public ObservableCollection<Fudaizijuhang> Hangji
        {
            get
            {
                return hangji;
            }
        }

        public int Jisuan
        {
            get
            {
                return jisuan;
            }
            internal set
            {
                if (value != jisuan)
                {
                    // The field is set before Jisuaned runs. Jisuaned then overwrites it with 1 on
                    // success or 0 on failure.
                    jisuan = value;
                    if (value == 0)
                    {
                        if (hangji.Count > 0)
                        {
                            // Clearing lets the next Jisuaned rebuild the table, because Jisuaned
                            // only builds rows into an empty list.
                            hangji.Clear();
                        }

                        suoming = "编辑";
                    }
                    else
                    {
                        Jisuaned();
                    }
                }
            }
        }

        /// <summary>
        /// Derives the case's lengths from e, n, ca, b and inherited values, then fills the row
        /// table. Results go through the public setters, so each one is range-checked, passed to
        /// Huanyuan and announced. jisuan and suoming are set as fields, so the Jisuan setter is
        /// not entered again.
        /// </summary>
        internal void Jisuaned()
        {
            if (jisuansuoyin == 0)
            {
                //基本方法1计算值
                double q0 = e * (2 * Math.Pow(n, 2) + 1) / (2 * n);
                // q0 = e(2n²+1)/(2n). With e = 5 and n = 12 this is 5·289/24 = 60.2083, stored as
                // 60.208.
                C1 = Math.Round(q0, 3);
                // ca/360·π is half of ca converted to radians, so t = r·tan(ca/2) with ca in
                // degrees.
                double t = r * Math.Tan(ca / 360 * Math.PI);
                T1 = T2 = Math.Round(t, 4);
                // For ca = 1 this is 1500·π/180 = 26.18, stored as 26.
                Sd = Math.Round(1500 * Math.PI * ca / 180, 0);
                // Arc length r times ca in radians, plus sd/2000.
                double l = Math.PI / 180 * r * ca + sd / 2000;
                // At or below Quxian.ZuixiaoYL the run stops. C1, T1, T2 and Sd keep what was just
                // assigned, the rows are untouched, and the status reads 计算失败.
                if (l > Quxian.ZuixiaoYL)
                {
                    L = Math.Round(l, 3);
                }
                else
                {
                    jisuan = 0;
                    suoming = "计算失败";
                    return;
                }
                // Uses q0 and t before rounding, not the rounded C1 and T1.
                double zixian1cang = q0 - (b + t);
                Zixian1cang = Math.Round(zixian1cang, 3);
                double g = e * n;
                C0 = Math.Round(g, 3);
                // h = (r + 0.7175)·sin(ca) with ca in degrees; the row table below splits this
                // length into steps of de.
                double h = (r + 0.7175) * Math.Sin(ca * Math.PI / 180);
                Bc0 = Math.Round(h, 3);
                // Built from the unrounded g, t and h.
                G0 = Math.Round(g + t - (b + h), 3);
                // ZY, YZ and Zongxinliceng get zixian1cang, zixian1cang + l and the point halfway
                // between, each divided by 1000 and kept to 6 decimals.
                ZY = Math.Round(zixian1cang / 1000, 6);
                YZ = Math.Round((zixian1cang + l) / 1000, 6);
                Zongxinliceng = Math.Round((zixian1cang + l / 2) / 1000, 6);
                A = ca;
                // Rows are built only into an empty table. An existing table stays as it is until
                // Jisuan is set to 0.
                if (hangji.Count <= 0)
                {
                    int lo = 0; //设置列表对应值
                    double bianhao = 0;
                    double f = h;
                    // Cuts h into whole steps of de plus one remainder row. With h = 10 and de = 4
                    // the rows get bianhao 0, 1 and 2.5, and z values (none set for row 0), 4 and
                    // 6. If h is 0 or less, no rows are made and the loops below do nothing.
                    while (f > 0)
                    {
                        hangji.Add(new Fudaizijuhang());
                        if (f >= de)
                        {
                            hangji[lo].bianhao = lo;
                            if (lo > 0)
                            {
                                hangji[lo].z = de;
                            }
                            // bianhao adds up the row indices as weights for sharing out l−h.
                            // Example: with three rows, the weights are 0+1+2=3.
                            bianhao += lo;
                            lo++;
                        }
                        else
                        {
                            // f/de marks how far the remainder reaches into the next step: 2 + 2/4
                            // = 2.5.
                            hangji[lo].bianhao = Math.Round((lo + f / de), 3);//设置编号
                            if (lo > 0)
                            {
                                // The remainder row's z is a full step plus the remainder, de + f.
                                hangji[lo].z = de + f;  //铺设距离z
                            }
                            bianhao += lo;
                            lo++;
                            break;
                        }
                        // When h is an exact multiple of de, f reaches 0 and no fractional row is
                        // added.
                        f -= de;
                    }
                    // vza is one weight unit of l − h; in the three-row example it is (l − h)/3.
                    double vzz = l - h;
                    double vza = vzz / bianhao;
                    double l2 = 1;
                    // Walks back from the last row. Each row above index 1 takes l2 units, with l2
                    // counting 1, 2, … from the end. The row at index 1, or index 0 if it is the
                    // only row, takes whatever is left, so in a longer table row 0 gets no q here.
                    // Example: l − h = 6 with the three rows above gives vza = 2, row 2 q = 2 + 6
                    // = 8, and row 1 q = 4 + 4 = 8.
                    for (int i3 = hangji.Count - 1; i3 >= 0; i3--)
                    {
                        if (i3 > 1)
                        {
                            double bianhaoq = Math.Round(l2 * vza, 3);
                            hangji[i3].q = bianhaoq + Math.Round(hangji[i3].z, 3);      //曲线长度q
                            vzz -= bianhaoq;
                            l2++;
                        }
                        else
                        {
                            hangji[i3].q = Math.Round(vzz + hangji[i3].z, 3);
                            break;
                        }
                    }
                    // Z runs on from g0 and Q from zixian1cang, each adding the row's z or q in
                    // row order.
                    double vo = g0;
                    double v1 = zixian1cang;
                    //计算表
                    double v2 = 2 * r;
                    // de²/(2r), multiplied below by the square of each row's bianhao.
                    double vlf = Math.Pow(de, 2) / v2;
                    foreach (Fudaizijuhang ii in hangji)
                    {
                        // vood grows with bianhao², so row 2.5 gets 6.25 times the value of row 1.
                        double vood = vlf * Math.Pow(ii.bianhao, 2);
                        //侧轨偏移值计算Zj
                        ii.Zj = Math.Round((e - (vood + yh)) * 1000, 0);
                        vo += ii.z;
                        ii.Z = Math.Round(vo, 3);
                        v1 += ii.q;
                        ii.Q = Math.Round(v1, 3);
                    }
                }
            }
            // Reached both after a full run and when jisuansuoyin is not 0, so both cases report
            // 计算成功.
            jisuan = 1;
            suoming = "计算成功";
        }

        public ILyxiangmu Getluyingxiangmu()
        {
            // Wraps this instance in a FudaizijuC through Setsuju.
            FudaizijuC o = new FudaizijuC();
            o.Setsuju(this);
            return o;
        }
        /// <summary>
        /// Runs on a fresh MemberwiseClone. It passes the source to base.Set and gives the clone
        /// its own rows, each copied with Get, so edits to one table leave the other alone.
        /// </summary>
        protected override void Set(object @set)
        {
            Fudaiziju f = @set as Fudaiziju;
            base.Set(f);
            hangji = new ObservableCollection<Fudaizijuhang>();
            foreach (Fudaizijuhang h in f.hangji)
            {
                hangji.Add((Fudaizijuhang)h.Get());
            }
        }
        public override object Get()
        {
            // MemberwiseClone leaves hangji shared with the original, so Set must run next to
            // replace it.
            Fudaiziju z = base.MemberwiseClone() as Fudaiziju;
            z.Set(this);
            return z;
        }
        public override void Xulie(Writer w)
        {
            // The field order here is the stored format, and Fanxulie reads the same sequence.
            w.Write(laiyuan);
            base.Xulie(w);
            w.Write(jisuansuoyin);
            w.Write(e);
            w.Write(jiaosuoyin);
            w.Write(cajiaosuoyin);
            w.Write(zixiansuoyin);
            w.Write(de);
            w.Write(ca);
            w.Write(n);
            w.Write(b);
            w.Write(c1);
            w.Write(c0);
            w.Write(sd);
            w.Write(g0);
            w.Write(bc0);
            // The row count precedes the rows so that Fanxulie knows how many to read.
            w.Write(hangji.Count);
            for (int i = 0; i < hangji.Count; i++)
            {
                hangji[i].Xulie(w);
            }
            w.Write(suoming);
            w.Write(jisuan);
            w.Write(bjz);
        }
        public override void Fanxulie(Reader r)
        {
            // Fields are assigned directly, bypassing the setters' range checks, Huanyuan and
            // Ongengxin.
            laiyuan = r.ReadInt32();
            base.Fanxulie(r);
            jisuansuoyin = r.ReadInt32();
            e = r.ReadDouble();
            jiaosuoyin = r.ReadInt32();
            cajiaosuoyin = r.ReadInt32();
            zixiansuoyin = r.ReadInt32();
            de = r.ReadDouble();
            ca = r.ReadDouble();
            n = r.ReadDouble();
            b = r.ReadDouble();
            c1 = r.ReadDouble();
            c0 = r.ReadDouble();
            sd = r.ReadDouble();
            g0 = r.ReadDouble();
            bc0 = r.ReadDouble();
            int c = r.ReadInt32();
            // Rows are read into the existing collection after clearing it, so the collection
            // object stays the same.
            hangji.Clear();
            for (int i = 0; i < c; i++)
            {
                Fudaizijuhang h = new Fudaizijuhang();
                h.Fanxulie(r);
                hangji.Add(h);
            }
            suoming = r.ReadString();
            jisuan = r.ReadInt32();
            bjz = r.ReadString();
        }
    }
}

/*
 * Holds the inputs and derived dimensions of one switch-replacement calculation and exposes them
 * as properties. Each setter checks the new value, reports the new and old value to Huanyuan and
 * passes the property name to Ongengxin. Jisuaned computes the derived values, and setting Jisuan
 * to a non-zero value runs it, while setting it to 0 only puts the status text back to "编辑". Xulie
 * and Fanxulie write and read every field in one fixed order, so the two lists must be changed
 * together. Get returns a memberwise copy, and Getluyingxiangmu wraps the instance in a
 * DaocagenghuanC.
 */
using System;
using Torsaro.Xianlus.Quxians;
using System.Windows;
using Lys.Jiekou;
using Wpfs.Huanyuans;
using System.Windows.Controls;
using Lys.Xuliehuas;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using Wpfs;

namespace Torsaro.Xianlus.Daocas
{
    /// <summary>
    /// 道岔更换类
    /// </summary>
    internal class Daocagenghuan : Suxinggengxin, ILuyingsuju, IXuliehua
    {
        /// <summary>
        /// Written first by Xulie and read back by Fanxulie; no other code in this class reads or
        /// changes it.
        /// </summary>
        private int laiyuan = 1;//来源
        /// <summary>
        /// Chooses the branch in Jisuaned: 0 recomputes yl0, yl1, S, Q, Hz and Hq from the y
        /// inputs; any other value leaves those six unchanged, so S, Q, Hz and Hq keep whatever was
        /// set through their public setters or read by Fanxulie.
        /// </summary>
        private int jisuansuoyin;
        private string weizi;
        /// <summary>
        /// With the defaults, Jisuaned gives gl0 = 5 × 12 = 60 and yl0 = 5 × 9 = 45, so S = 15.
        /// </summary>
        private double e = 5;
        private double yn = 9, yq = 13.839, yh = 15.009;
        private double gn = 12, gq = 16.853, gh = 19.962;
        /// <summary>
        /// gl0, gl1, yl0 and yl1 have no properties; only Jisuaned and Fanxulie fill them, and
        /// Xulie writes them out.
        /// </summary>
        private double yl1, yl0, gl1, gl0, s, q, hz, hq;
        private int cajiaosuoyin;
        /// <summary>
        /// Jisuaned treats ca as degrees (it converts with π/180). g1 and t have no properties and
        /// are set directly in Jisuaned, while j0 and j1 are only carried through Xulie and
        /// Fanxulie.
        /// </summary>
        private double ca = 4.763611, g1, t, k, ks, kx, ss, xx, j0, j1 = 1, qs;
        /// <summary>
        /// Setting R enforces the Quxian.ZuixiaoR..ZuidaR range, but this default of 350 is never
        /// checked against those limits.
        /// </summary>
        private double r = 350;
        /// <summary>
        /// Status text: "编辑" while editing and "计算成功" after Jisuaned; changing it raises no
        /// notification.
        /// </summary>
        private string suoming = "编辑";
        private string bjz = "";
        private int jisuan;

        /// <summary>
        /// 计算所有的值
        /// </summary>
        internal void Jisuaned()
        {
            // gl1 = e(2gn² + 1)/(2gn); with the defaults this is 5 × 289 / 24 ≈ 60.208, just above
            // gl0 = 60.
            gl0 = this.e * this.gn;
            gl1 = this.e * (2 * Math.Pow(this.gn, 2) + 1) / (2 * this.gn);
            if (jisuansuoyin == 0)
            {
                yl0 = this.e * this.yn;
                yl1 = this.e * (2 * Math.Pow(this.yn, 2) + 1) / (2 * this.yn);

                // S is assigned first and the next two lines read the field s, so Q and Hz use the
                // new S; defaults give Q = 15 + 16.853 − 13.839 = 18.014.
                this.S = this.gl0 - this.yl0;
                this.Q = this.s + this.gq - this.yq;
                //被支距的高度
                this.Hz = this.s - (this.gh - this.yh);
                // Defaults give Hq ≈ 60.208 − 45.278 − 4.953 ≈ 9.977.
                this.Hq = this.gl1 - this.yl1 - (this.gh - this.yh);
            }
            // Qs must be computed before Ks and Kx because they add qs / 2000; the default ca
            // gives Qs ≈ 124.71, so Ks and Kx differ from K by about 0.0624.
            this.Qs = 26.18 * this.ca;
            // ca·π/360 is half the angle in radians, so t = r·tan(ca/2); the defaults give 350 ×
            // tan(2.382°) ≈ 14.56, and ca near 180 makes the tangent very large.
            this.t = this.r * Math.Tan(this.ca * Math.PI / 360);
            // Arc length r × angle in radians: 350 × 0.08314 ≈ 29.10 with the defaults.
            this.K = Math.PI * this.r * this.ca / 180;
            this.Ks = this.K + this.qs / 2000;
            this.Kx = this.K - this.qs / 2000;
            // Must follow the line that sets t; the defaults give 60.208 − 19.962 − 14.56 ≈ 25.69.
            this.g1 = this.gl1 - this.gh - this.t;
            // Reads the fields ks and kx assigned through Ks and Kx above, so these two lines must
            // stay after them; the defaults give Ss ≈ 54.85 and Xx ≈ 54.73.
            this.Ss = g1 + ks;
            this.Xx = g1 + kx;

            // Assigns the field rather than the property, so the Jisuan setter is not re-entered;
            // any non-zero value passed to that setter therefore ends up as 1.
            this.jisuan = 1;
            this.suoming = "计算成功";
        }
        /// <summary>
        /// Negative values and the current value are ignored. Like every setter from here through R
        /// except K, Ks, Kx, Ss, Xx and Qs, it calls Huanyuan.Bugengxin first, even when the value
        /// is then rejected.
        /// </summary>
        public int Jisuansuoyin
        {
            get { return this.jisuansuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (value >= 0 && this.jisuansuoyin != value)
                {
                    Huanyuan.Gengxin(value, this.jisuansuoyin);
                    this.jisuansuoyin = value;
                    this.Ongengxin("Jisuansuoyin");
                }
            }
        }
        /// <summary>
        /// Accepts any string, including null, which is also the field's starting value; only an
        /// unchanged value is ignored.
        /// </summary>
        public string Weizi
        {
            get { return weizi; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != this.weizi)
                {
                    Huanyuan.Gengxin(value, this.weizi);
                    this.weizi = value;
                    this.Ongengxin("Weizi");
                }
            }
        }
        /// <summary>
        /// A value of 2 or below is dropped and E keeps its old value.
        /// </summary>
        public double E
        {
            get { return this.e; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != this.e && value > 2)
                {
                    Huanyuan.Gengxin(value, this.e);
                    this.e = value;
                    this.Ongengxin("E");
                }
            }
        }
        /// <summary>
        /// Yn and Gn must be positive because Jisuaned divides by 2·yn and 2·gn; zero or negative
        /// input is dropped.
        /// </summary>
        public double Yn
        {
            get { return this.yn; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != this.yn && value > 0)
                {
                    Huanyuan.Gengxin(value, this.yn);
                    this.yn = value;
                    this.Ongengxin("Yn");
                }
            }
        }
        /// <summary>
        /// Yq, Yh, Gq and Gh accept 0 and above; negative values are dropped.
        /// </summary>
        public double Yq
        {
            get { return this.yq; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != this.yq && value >= 0)
                {
                    Huanyuan.Gengxin(value, this.yq);
                    this.yq = value;
                    this.Ongengxin("Yq");
                }
            }
        }
        public double Yh
        {
            get { return this.yh; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != this.yh && value >= 0)
                {
                    Huanyuan.Gengxin(value, this.yh);
                    this.yh = value;
                    this.Ongengxin("Yh");
                }
            }
        }
        public double Gn
        {
            get { return this.gn; }
            set
            {
                Huanyuan.Bugengxin();
                if (this.gn != value && value > 0)
                {
                    Huanyuan.Gengxin(value, this.gn);
                    this.gn = value;
                    this.Ongengxin("Gn");
                }
            }
        }
        public double Gq
        {
            get { return this.gq; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != this.gq && value >= 0)
                {
                    Huanyuan.Gengxin(value, this.gq);
                    this.gq = value;
                    this.Ongengxin("Gq");
                }
            }
        }
        public double Gh
        {
            get { return this.gh; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != this.gh && value >= 0)
                {
                    Huanyuan.Gengxin(value, this.gh);
                    this.gh = value;
                    this.Ongengxin("Gh");
                }
            }
        }
        /// <summary>
        /// S, Q, Hz and Hq have no range check, and Jisuaned overwrites all four whenever
        /// Jisuansuoyin is 0.
        /// </summary>
        public double S
        {
            get { return this.s; }
            set
            {
                Huanyuan.Bugengxin();
                if (this.s != value)
                {
                    Huanyuan.Gengxin(value, this.s);
                    this.s = value;
                    this.Ongengxin("S");
                }
            }
        }
        public double Q
        {
            get { return this.q; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != this.q)
                {
                    Huanyuan.Gengxin(value, this.q);
                    this.q = value;
                    this.Ongengxin("Q");
                }
            }
        }
        public double Hz
        {
            get { return this.hz; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != this.hz)
                {
                    Huanyuan.Gengxin(value, this.hz);
                    this.hz = value;
                    this.Ongengxin("Hz");
                }
            }
        }
        public double Hq
        {
            get { return this.hq; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != this.hq)
                {
                    Huanyuan.Gengxin(value, this.hq);
                    this.hq = value;
                    this.Ongengxin("Hq");
                }
            }
        }
        /// <summary>
        /// No range check; Jisuaned does not read this index, so it is only stored and serialized.
        /// </summary>
        public int Cajiaosuoyin
        {
            get { return this.cajiaosuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != this.cajiaosuoyin)
                {
                    Huanyuan.Gengxin(value, this.cajiaosuoyin);
                    this.cajiaosuoyin = value;
                    this.Ongengxin("Cajiaosuoyin");
                }
            }
        }
        /// <summary>
        /// Must be positive; no upper limit is applied.
        /// </summary>
        public double Ca
        {
            get { return this.ca; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != this.ca && value > 0)
                {
                    Huanyuan.Gengxin(value, this.ca);
                    this.ca = value;
                    this.Ongengxin("Ca");
                }
            }
        }
        /// <summary>
        /// K, Ks, Kx, Ss, Xx and Qs are set from Jisuaned; they report to Huanyuan.Gengxin and
        /// Ongengxin but skip Bugengxin and any range check.
        /// </summary>
        public double K
        {
            get { return this.k; }
            set
            {
                if (value != this.k)
                {
                    Huanyuan.Gengxin(value, this.k);
                    this.k = value;
                    this.Ongengxin("K");
                }
            }
        }
        public double Ks
        {
            get { return this.ks; }
            set
            {
                if (value != this.ks)
                {
                    Huanyuan.Gengxin(value, this.ks);
                    this.ks = value;
                    this.Ongengxin("Ks");
                }
            }
        }
        public double Kx
        {
            get { return this.kx; }
            set
            {
                if (value != this.kx)
                {
                    Huanyuan.Gengxin(value, this.kx);
                    this.kx = value;
                    this.Ongengxin("Kx");
                }
            }
        }
        public double Ss
        {
            get { return this.ss; }
            set
            {
                if (value != this.ss)
                {
                    Huanyuan.Gengxin(value, this.ss);
                    this.ss = value;
                    this.Ongengxin("Ss");
                }
            }
        }
        public double Xx
        {
            get { return this.xx; }
            set
            {
                if (value != this.xx)
                {
                    Huanyuan.Gengxin(value, this.xx);
                    this.xx = value;
                    this.Ongengxin("Xx");
                }
            }
        }
        public double Qs
        {
            get { return this.qs; }
            set
            {
                if (value != this.qs)
                {
                    Huanyuan.Gengxin(value, this.qs);
                    this.qs = value;
                    this.Ongengxin("Qs");
                }
            }
        }
        /// <summary>
        /// Values outside Quxian.ZuixiaoR..ZuidaR are dropped and R keeps its old value.
        /// </summary>
        public double R
        {
            get { return this.r; }
            set
            {
                Huanyuan.Bugengxin();
                if (this.r != value && value >= Quxian.ZuixiaoR && value <= Quxian.ZuidaR)
                {
                    Huanyuan.Gengxin(value, this.r);
                    this.r = value;
                    this.Ongengxin("R");
                }
            }
        }
        /// <summary>
        /// Suoming and Bianjizifu change without calling Huanyuan or Ongengxin.
        /// </summary>
        internal string Suoming {
            get { return this.suoming; }
            set {
                if (this.suoming != value) {
                    this.suoming = value;
                }
            }
        }
        internal string Bianjizifu {
            get { return bjz; }
            set {
                if (this.bjz != value) {
                    this.bjz = value;
                }
            }
        }
        /// <summary>
        /// Setting it to 0 only resets the status text; the derived values keep their last results.
        /// </summary>
        public int Jisuan {
            get {
                return this.jisuan;
            }
            internal set {
                if (value != this.jisuan) {
                    this.jisuan = value;
                    if (value==0) {
                        this.suoming = "编辑";
                    } else {
                        this.Jisuaned();
                    }
                }
            }
        }
        #region ILuyingsuju 成员
        public ILyxiangmu Getluyingxiangmu()
        {
            // Each call creates a new DaocagenghuanC and hands it this instance through Setsuju.
            DaocagenghuanC c = new DaocagenghuanC();
            c.Setsuju(this);
            return c;
        }

        #endregion

        #region IXuliehua 成员

        public object Get()
        {
            // Every field declared in this class is a number or a string, so the shallow copy
            // shares no mutable data from these fields.
            return this.MemberwiseClone();
        }
        /// <summary>
        /// The order differs from the declaration order. Fanxulie must read the same types in the
        /// same sequence, and laiyuan, jisuansuoyin, cajiaosuoyin and jisuan must stay ints.
        /// </summary>
        public void Xulie(Writer w)
        {
            w.Write(laiyuan);
            w.Write(jisuansuoyin);
            w.Write(weizi);
            w.Write(e);
            w.Write(gn);
            w.Write(gl1);
            w.Write(gl0);
            w.Write(gq);
            w.Write(gh);
            w.Write(cajiaosuoyin);
            w.Write(ca);
            w.Write(yn);
            w.Write(yl1);
            w.Write(yl0);
            w.Write(yq);
            w.Write(yh);
            w.Write(s);
            w.Write(q);
            w.Write(hz);
            w.Write(hq);
            w.Write(r);
            w.Write(t);
            w.Write(qs);
            w.Write(g1);
            w.Write(ks);
            w.Write(k);
            w.Write(kx);
            w.Write(ss);
            w.Write(xx);
            w.Write(j0);
            w.Write(j1);
            w.Write(suoming);
            w.Write(jisuan);
            w.Write(bjz);
        }

        /// <summary>
        /// Fields are assigned directly, so the setters' range checks, Huanyuan and Ongengxin are
        /// all bypassed and stored values are taken as they are.
        /// </summary>
        public void Fanxulie(Reader r)
        {
            this.laiyuan = r.ReadInt32();
            this.jisuansuoyin = r.ReadInt32();
            this.weizi = r.ReadString();
            this.e = r.ReadDouble();
            this.gn = r.ReadDouble();
            this.gl1 = r.ReadDouble();
            this.gl0 = r.ReadDouble();
            this.gq = r.ReadDouble();
            this.gh = r.ReadDouble();
            this.cajiaosuoyin = r.ReadInt32();
            this.ca = r.ReadDouble();            
            this.yn = r.ReadDouble();
            this.yl1 = r.ReadDouble();
            this.yl0 = r.ReadDouble();
            this.yq = r.ReadDouble();
            this.yh = r.ReadDouble();
            this.s = r.ReadDouble();
            this.q = r.ReadDouble();
            this.hz = r.ReadDouble();
            this.hq = r.ReadDouble();
            // this.r is the field and r is the Reader parameter; without this. the line would
            // assign a double to the Reader and fail to compile.
            this.r = r.ReadDouble();
            this.t = r.ReadDouble();
            this.qs = r.ReadDouble();
            this.g1 = r.ReadDouble();
            this.ks = r.ReadDouble();
            this.k = r.ReadDouble();
            this.kx = r.ReadDouble();
            this.ss = r.ReadDouble();
            this.xx = r.ReadDouble();
            this.j0 = r.ReadDouble();
            this.j1 = r.ReadDouble();
            this.suoming = r.ReadString();
            this.jisuan = r.ReadInt32();//0或1
            this.bjz = r.ReadString();//编辑
        }
        #endregion
    }
}

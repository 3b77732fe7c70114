/*
 * Holds the inputs for a curve layout (step, base length, radius, an even count n and a chord c)
 * and turns them into an offset table. Every setter calls the Huanyuan hooks, silently drops
 * invalid values and raises a change notification. Setting Jisuan to a non-zero value runs
 * Jisuaned. Jisuaned derives X and T and, when the row list is empty, builds n+1 rows along the
 * chord whose offsets follow a parabola peaking at the middle row. Setting Jisuan back to 0 clears
 * the rows. Xulie and Fanxulie write and read the fields in one fixed order, and Get returns a
 * copy with its own row collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Lys.Jiekou;
using Lys.Xuliehuas;

namespace Torsaro.Xianlus.Daocas
{
    /// <summary>
    /// 抛物线的断链
    /// </summary>
    class Fudailaseng:Wpfs.Suxinggengxin, ILuyingsuju,IXuliehua
    {
        /// <summary>
        /// Only written first by Xulie and read back first by Fanxulie; nothing else in this class
        /// uses it.
        /// </summary>
        int laiyuan = 1;
        string weizi;
        protected double ceseng = 6;//曲线测设的步长 6,0
        protected double jl = 150;//基长
        protected double r = 350;//半径
        protected int n = 8;//等分n
        protected double c;//弦长
        protected double x;//编辑框x的值，x=l/(ceseng*500)
        protected double t = 8;//偏角的转角
        string suoming = "编辑";
        string bjz = "";
        public string Weizi
        {
            get { return weizi; }
            set
            {
                // Bugengxin runs before the equality check, so it is called even for an unchanged
                // value. Gengxin receives the new and old values before the field is overwritten.
                // Every validated setter below follows the same order.
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (value != weizi)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, weizi);
                    weizi = value;
                    Ongengxin("Weizi");
                }
            }
        }
        /// <summary>
        /// 曲线测设的步长 6,0
        /// </summary>
        public double Ceseng
        { get { return ceseng; } set { Wpfs.Huanyuans.Huanyuan.Bugengxin(); if (value != ceseng && value > 0) { Wpfs.Huanyuans.Huanyuan.Gengxin(value, ceseng); ceseng = value; Ongengxin("Ceseng"); } } }

        /// <summary>
        /// 基长
        /// </summary>
        public double Jl
        {
            get { return jl; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (value != jl && value > 0) { Wpfs.Huanyuans.Huanyuan.Gengxin(value, jl); jl = value; Ongengxin("Jl"); }
            }
        }

        /// <summary>
        /// 半径
        /// </summary>
        public double R
        {
            get { return r; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                // A radius outside Quxian.ZuixiaoR to Quxian.ZuidaR is ignored without an error,
                // and r keeps its old value.
                if (value != r && value >= Quxians.Quxian.ZuixiaoR && value <= Quxians.Quxian.ZuidaR)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, r);
                    r = value;
                    Ongengxin("R");
                }
            }
        }

        /// <summary>
        /// 等分n
        /// </summary>
        public int N
        {
            get { return n; }
            // Only positive even counts are stored, so n / 2 in Jisuaned divides exactly. Setting
            // 7 or 0 leaves n unchanged.
            set { Wpfs.Huanyuans.Huanyuan.Bugengxin(); if (value != n && value > 0 && value % 2 == 0) { Wpfs.Huanyuans.Huanyuan.Gengxin(value, n); n = value; Ongengxin("N"); } }
        }

        /// <summary>
        /// 弦长
        /// </summary>
        public double C
        {
            get { return c; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (value != c && value >= 0) { Wpfs.Huanyuans.Huanyuan.Gengxin(value, c); c = value; Ongengxin("C"); }
            }
        }

        /// <summary>
        /// 编辑框x的值，x=l/(ceseng*500)
        /// </summary>
        public double X
        {
            get { return x; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (value != x && value >= 0) { Wpfs.Huanyuans.Huanyuan.Gengxin(value, x); x = value; Ongengxin("X"); }
            }
        }

        /// <summary>
        /// 偏角的转角
        /// </summary>
        public double T
        {
            get { return t; }
            set { Wpfs.Huanyuans.Huanyuan.Bugengxin(); if (value != t && value >= 0) { Wpfs.Huanyuans.Huanyuan.Gengxin(value, t); t = value; Ongengxin("T"); } }
        }
        /// <summary>
        /// Filled by Jisuaned and cleared when Jisuan goes back to 0. Xulie and Fanxulie write and
        /// read it as a count followed by the rows.
        /// </summary>
        protected ObservableCollection<Cahoucazenzijuhang> hangji = new ObservableCollection<Cahoucazenzijuhang>();
        public ObservableCollection<Cahoucazenzijuhang> Hangji { get { return hangji; } }
        internal string Suoming { get { return suoming; } set { if (suoming != value) { suoming = value; } } }
        internal string Bianjizifu { get { return bjz; } set { if (bjz != value) { bjz = value; } } }
        /// <summary>
        /// 是否为0:not;1:yes
        /// </summary>
        int jisuan;

        public int Jisuan 
        { 
            get { return jisuan; }
            internal
            set 
            { 
                // A non-zero value other than the current one always ends in the computed state.
                // Setting 0 clears the rows and returns the status text to "编辑".
                if (value != jisuan) 
                {
                    jisuan = value;
                    if (value == 0)
                    {
                        if (hangji.Count > 0)
                            hangji.Clear();
                        suoming = "编辑";
                    }
                    else
                    {
                        // Jisuaned keeps any rows already present, so the table is rebuilt only
                        // after a reset to 0 has emptied it.
                        Jisuaned();
                        suoming = "计算成功";
                    }
                } 
            }
        }
        internal void Jisuaned()
        {
            // These go through the X and T setters, so the Huanyuan hooks and notifications fire.
            // With the defaults, x = 150 / (6 * 500) = 0.05 and T = 350 * 0.05 = 17.5.
            X = jl / (ceseng * 500);
            T = r * x;
            //矢距f=c^2/8r=1000(c^2/8r)
            #region 计算偏角的方法 0.001*8
            if (hangji.Count <= 0)
            {
                // Mid-ordinate f = c² / (8r) scaled by 1000. For example, c = 20 and r = 350 give
                // 400 / 2800 * 1000 ≈ 142.86. With c still at its default 0, every Zj is 0.
                double f = Math.Pow(c, 2) / (8 * r) * 1000;
                int bbb = n / 2;
                double ff = Math.Pow(bbb, 2);
                // With n = 8: bbb = 4, ff = 16 and ffff ≈ 142.86 / 16 ≈ 8.93.
                double ffff = f / ff;//矢距h=f/(n/2)^2
                double jg = c / n;
                double leiji = 0;
                // The loop runs n+1 times (rows 0 to n). With n = 8 this gives 9 rows spaced c/8
                // apart, and the last Leiji equals c.
                for (int i = 0; i <=n; i++)
                {
                    Cahoucazenzijuhang hang = new Cahoucazenzijuhang();
                    hangji.Add(hang);
                    hang.bianhao = i;
                    if (i == 0)
                        hang.jiange = 0;
                    else
                        hang.jiange =jg;
                    leiji += hang.jiange;
                    hang.Leiji = leiji;
                    int jjj = Math.Abs(bbb - i);
                    // Zj is 0 at both ends (i = 0 gives |4-0| = 4, so 16-16 = 0) and equals f at
                    // the middle row (i = 4 gives 16 * 8.93 ≈ 142.86).
                    hang.Zj = (ff - Math.Pow(jjj, 2))*ffff;//矢距zj=(n^2-(|n/2 - i|^2))*h
                }
            }  
            #endregion
            // Assigned to the fields directly, so the Jisuan setter is not re-entered and no
            // notification is raised.
            jisuan = 1;
            suoming = "计算成功";
        }
        /// <summary>
        /// 获取断链线路
        /// </summary>
        public ILyxiangmu Getluyingxiangmu()
        {
            // The returned object is filled from this instance through Setsuju.
            FudailasengC fudailasengC = new FudailasengC();
            fudailasengC.Setsuju(this);
            return fudailasengC;
        }
        public object Get()
        {
            // MemberwiseClone would leave both objects on one collection. The copy therefore gets
            // a new collection filled with what each row's Get returns.
            Fudailaseng dl = MemberwiseClone() as Fudailaseng;
            dl.hangji = new ObservableCollection<Cahoucazenzijuhang>();
            foreach (Cahoucazenzijuhang chzz in hangji)
                dl.hangji.Add((Cahoucazenzijuhang)chzz.Get());
            return dl;
        }

        //序列化
        void IXuliehua.Xulie(Writer w)
        {
            // The order here must match Fanxulie field for field, including the row count written
            // before the rows.
            w.Write(laiyuan);
            w.Write(weizi);
            w.Write(ceseng);
            w.Write(jl);
            w.Write(r);
            w.Write(n);
            w.Write(c);
            w.Write(x);
            w.Write(t);
            w.Write(hangji.Count);
            for (int i = 0; i < hangji.Count; i++)
            {
                hangji[i].Xulie(w);
            }
            w.Write(suoming);
            w.Write(jisuan);
            w.Write(bjz);
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        void IXuliehua.Fanxulie(Reader r)
        {
            // Fields are assigned directly, so validation, Huanyuan hooks and notifications are
            // all skipped. The parameter r hides the field r, which is why the radius is stored
            // through this.r.
            laiyuan = r.ReadInt32();
            weizi= r.ReadString();
            ceseng = r.ReadDouble();
            jl = r.ReadDouble();
            this.r = r.ReadDouble();
            n = r.ReadInt32();
            c = r.ReadDouble();
            x = r.ReadDouble();
            t = r.ReadDouble();
            int hngj = r.ReadInt32();
            hangji.Clear();
            for (int i = 0; i < hngj; i++)
            {
                Cahoucazenzijuhang hangjij = new Cahoucazenzijuhang();
                hangjij.Fanxulie(r);
                hangji.Add(hangjij);
            }
            suoming = r.ReadString();
            jisuan = r.ReadInt32();
            bjz = r.ReadString();
        }
    }
}

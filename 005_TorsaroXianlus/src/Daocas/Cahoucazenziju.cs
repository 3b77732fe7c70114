/*
 * Keeps a list of Cahoucazenzijuhang rows with the parameters Weizi, N and Zcb, and derives each
 * row's running total and Zj in Jisuaned. The setters for Weizi, N and Zcb always call
 * Huanyuan.Bugengxin first. Only on a real change do they pass the new and old values to
 * Huanyuan.Gengxin, store the value and raise Ongengxin. Row edits run through a Huanyuan handed
 * in, bracketed by Kaisibaocuen and Jiesubaocuen together with a Bu entry for Jisuan. Most of them
 * then renumber Bianhao and set Jisuan back to 0. A non-zero Jisuan triggers Jisuaned and changes
 * the Suoming status text.
 */
namespace Torsaro.Xianlus.Daocas
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using Wpfs;
    using Wpfs.Huanyuans;
    using Lys;
    using Lys.Xuliehuas;
    using Lys.Jiekou;
    using Torsaro.Xianlus.Gangguis;
    using Torsaro.Xianlus.Xlyhs;
    using Torsaro.Xianlus.Guizens;

    internal class Cahoucazenziju : Suxinggengxin, ILuyingsuju, IXuliehua
    {
        public Cahoucazenziju()
        {
        }

        [XmlAttribute(AttributeName = "Weizi")]
        private string weizi;
        [XmlIgnore]
        public string Weizi
        {
            get
            {
                return weizi;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value != weizi)
                {
                    Huanyuan.Gengxin(value, weizi);
                    weizi = value;
                    Ongengxin("Weizi");
                }
            }
        }
        /// <summary>
        /// Divisor in Jisuaned; the setter ignores zero and negative values, so N cannot make it
        /// zero.
        /// </summary>
        protected double n = 12;
        [DefaultValue(12)]
        [XmlAttribute(AttributeName = "N")]
        public double N
        {
            get
            {
                return n;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value != n && value > 0)
                {
                    Huanyuan.Gengxin(value, n);
                    n = value;
                    Ongengxin("N");
                }
            }
        }

        /// <summary>
        /// Starting value of the running sum in Jisuaned; the setter accepts only values of zero or
        /// more.
        /// </summary>
        protected double zcb = 2.712;
        [DefaultValue(2.712)]
        [XmlAttribute(AttributeName = "Zcb")]
        public double Zcb
        {
            get
            {
                return zcb;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value != zcb && value >= 0)
                {
                    Huanyuan.Gengxin(value, zcb);
                    zcb = value;
                    Ongengxin("Zcb");
                }

            }
        }

        /// <summary>
        /// Only a getter is exposed, so the collection object is replaced only on a clone in Get;
        /// Fanxulie clears and refills it in place.
        /// </summary>
        protected ObservableCollection<Cahoucazenzijuhang> hangji = new ObservableCollection<Cahoucazenzijuhang>();
        [XmlArray("Hangjis")]
        [XmlArrayItem("Hangji", typeof(Cahoucazenzijuhang))]
        public ObservableCollection<Cahoucazenzijuhang> Hangji
        {
            get
            {
                return hangji;
            }
        }

        /// <summary>
        /// Status text; the Jisuan setter overwrites it with 编辑 when Jisuan becomes 0 and with 计算成功
        /// otherwise.
        /// </summary>
        private string suoming = "编辑";
        [XmlIgnore]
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

        private int jisuan = 0;
        [XmlAttribute(AttributeName = "Jisuan")]
        [DefaultValue(0)]
        public int Jisuan
        {
            get
            {
                return jisuan;
            }
            // Acts only on a change, so assigning the current non-zero value again does not
            // recompute; a change to any non-zero value runs Jisuaned before the status text is
            // set.
            internal set
            {
                if (value != jisuan)
                {
                    jisuan = value;
                    if (value == 0)
                    {
                        suoming = "编辑";
                    }
                    else
                    {
                        Jisuaned();
                        suoming = "计算成功";
                    }
                }
            }
        }

        [XmlAttribute(AttributeName = "Laiyuan")]
        [DefaultValue(1)]
        private int laiyuan = 1;

        /// <summary>
        /// Walks the rows in list order, adding each row's jiange to a sum that starts at zcb and
        /// storing it as that row's Leiji, then sets Zj to the row's leiji times 1000 over n.
        /// Example: zcb 2.712 and a first jiange of 3 give Leiji 5.712, and with n 12 a leiji of
        /// 5.712 gives Zj 476.
        /// </summary>
        internal void Jisuaned()
        {
            double sum = zcb;
            foreach (Cahoucazenzijuhang zih in hangji)
            {
                sum += zih.jiange;
                zih.Leiji = sum;
                zih.Zj = zih.leiji * 1000 / n;
            }
        }

        private string bjz = "";
        [XmlAttribute(AttributeName = "Bjz")]
        [DefaultValue("")]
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
        /// The new row is numbered one above the truncated Bianhao of the second-to-last row, e.g.
        /// rows 1, 2, 3 give 3; with fewer than two rows it gets 1. This method records Jisuan's
        /// reset with Bu but, unlike the others, does not assign Jisuan afterwards.
        /// </summary>
        internal void Hangjixinhang(Huanyuan huanyuan, Cahoucazenzijuhang tianjiahang)
        {
            double temh;
            if (hangji.Count > 1)
            {
                temh = hangji[hangji.Count - 2].Bianhao;
                tianjiahang.Bianhao = (int)temh + 1;
            }
            else
            {
                tianjiahang.Bianhao = 1;
            }
            huanyuan.Kaisibaocuen();
            huanyuan.Jixin(hangji, tianjiahang);
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
        }
        /// <summary>
        /// Rows from the index Jicaru returns are renumbered to position plus one after the
        /// Huanyuan bracket is closed, so the renumbering is not inside it; Jisuan = 0 then
        /// restores the 编辑 status.
        /// </summary>
        internal void Hangjicaruhang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            int i = huanyuan.Jicaru(hangji, list, typeof(Cahoucazenzijuhang));
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
            for (int ii = i; ii < hangji.Count; ii++)
            {
                hangji[ii].Bianhao = ii + 1;
            }
            Jisuan = 0;

        }
        /// <summary>
        /// Same sequence as inserting, renumbering from the index Jisancu returns.
        /// </summary>
        internal void Hangjisancuhang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            int i = huanyuan.Jisancu(hangji, list);
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
            for (int ii = i; ii < hangji.Count; ii++)
            {
                hangji[ii].Bianhao = ii + 1;
            }
            Jisuan = 0;
        }
        internal void Hangjiqingcu(Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            huanyuan.Jiqingcu(hangji);
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
            Jisuan = 0;
        }
        /// <summary>
        /// Renumbers every row 1, 2, 3 and so on in list order, fractional numbers included,
        /// without recording anything in Huanyuan.
        /// </summary>
        internal void Hangjipaixu()
        {
            int ci = 1;
            foreach (Cahoucazenzijuhang zh in hangji)
            {
                zh.Bianhao = ci;
                ci++;
            }
        }

        public Lys.Jiekou.ILyxiangmu Getluyingxiangmu()
        {
            CahoucazenzijuC cahouCaren2DC = new CahoucazenzijuC();
            cahouCaren2DC.Setsuju(this);
            return cahouCaren2DC;
        }

        /// <summary>
        /// MemberwiseClone alone would leave both objects sharing one row collection, so the clone
        /// gets a new collection filled with each row's own Get copy.
        /// </summary>
        public object Get()
        {
            Cahoucazenziju cz = (Cahoucazenziju)this.MemberwiseClone();
            cz.hangji = new ObservableCollection<Cahoucazenzijuhang>();
            foreach (Cahoucazenzijuhang h in hangji)
            {
                cz.hangji.Add((Cahoucazenzijuhang)h.Get());
            }
            return cz;
        }



        /// <summary>
        /// Order is laiyuan, weizi, n, zcb, row count, each row, suoming, jisuan, bjz; Fanxulie
        /// reads in exactly this order, so both must change together.
        /// </summary>
        void IXuliehua.Xulie(Writer w)
        {
            w.Write(laiyuan);
            w.Write(weizi);
            w.Write(n);
            w.Write(zcb);
            w.Write(hangji.Count);
            int ci;
            for (ci = 0; ci < hangji.Count; ci++)
            {
                hangji[ci].Xulie(w);
            }
            w.Write(suoming);
            w.Write(jisuan);
            w.Write(bjz);
        }

        void IXuliehua.Fanxulie(Reader r)
        {
            // Fields are assigned directly, skipping the setter range checks, Huanyuan records,
            // notifications and Jisuaned; existing rows are dropped before the stored rows are
            // read.
            laiyuan= r.ReadInt32();
            weizi = r.ReadString();
            n = r.ReadDouble();
            zcb = r.ReadDouble();
            int ci=r.ReadInt32();
            hangji.Clear();
            int ci1;
            for (ci1 = 0; ci1 < ci; ci1++)
            {
                Cahoucazenzijuhang s = new Cahoucazenzijuhang();
                s.Fanxulie(r);
                hangji.Add(s);
            }
            suoming = r.ReadString();
            jisuan = r.ReadInt32();
            bjz = r.ReadString();
        }
    }
}

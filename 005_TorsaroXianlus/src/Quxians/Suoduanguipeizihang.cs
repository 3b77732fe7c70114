/*
 * Represents one row of a curve table. Its user-editable columns (Neiguigongca, Waiguigongca,
 * Iszixian) go through the Huanyuan hooks and notify, while internally set columns are mostly
 * stored silently. Gongcaca is derived on read from the two editable values. Lilunxiangcuo is kept
 * in step with Iszixian and Sijixiangcuo by both setters. Get returns a copy, and Xulie and
 * Fanxulie store all fields in one fixed order.
 */
using Lys.Xuliehuas;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Quxians
{
    class Suoduanguipeizihang:Wpfs.Suxinggengxin,IXuliehua
    {
        double bianhao;//曲线编号序列号
        string juli;
        string zongsuoduan;
        bool isfousuoduan;
        double sijisuoduan;
        double cuokai;
        string jisi;
        double neiguigongca;
        double waiguigongca;
        double gongcacaleiji;
        double sijicuokai;//四桔错开
        bool iszixian;
        int sijixiangcuo;//四桔相错
        /// <summary>
        /// Starts at 20 and changes only in the Iszixian and Sijixiangcuo setters or in Fanxulie.
        /// </summary>
        int lilunxiangcuo = 20;//理论相错
        public Suoduanguipeizihang() { }

        public double Bianhao
        {
            get { return bianhao; }
            set
            {
                if (value != bianhao && value > double.MinValue)
                {
                    bianhao = value;
                    Ongengxin("Bianhao");
                }
            }

        }
        public string Juli
        {
            get { return juli; }
            // The internal setters of Juli, Zongsuoduan, Sijisuoduan, Cuokai and Jisi raise no
            // change notification, so a bound view picks up new values only on a later refresh.
            internal set
            {
                if (value != juli)
                {
                    juli = value;
                }
            }
        }
        public string Zongsuoduan
        {
            get { return zongsuoduan; }
            internal set
            {
                if (value != zongsuoduan)
                {
                    zongsuoduan = value;
                }
            }
        }
        internal bool Isfousuoduan
        {
            get { return isfousuoduan; }
            set
            {
                if (value != isfousuoduan)
                {
                    isfousuoduan = value;
                    // The notification names the display property Xiansisifousuoduan, not this
                    // property, because only the symbol is shown.
                    Ongengxin("Xiansisifousuoduan");
                }
            }
        }
        /// <summary>
        /// The symbol is '○' when the flag is false and '×' when it is true.
        /// </summary>
        public char Xiansisifousuoduan { get { if (!isfousuoduan) return '○'; return '×'; } }
        public double Sijisuoduan
        {
            get { return sijisuoduan; }
            internal set
            {
                if (value != sijisuoduan && value > double.MinValue)
                {
                    sijisuoduan = value;
                }
            }
        }
        public double Cuokai
        {
            get { return cuokai; }
            internal set
            {
                if (value != cuokai && value > double.MinValue)
                {
                    cuokai = value;
                }
            }
        }

        public string Jisi
        {
            get { return jisi; }
            internal set
            {
                if (value != jisi)
                {
                    jisi = value;
                }
            }
        }
        public double Neiguigongca
        {
            get { return neiguigongca; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != neiguigongca && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, neiguigongca);
                    neiguigongca = value;
                    Ongengxin("Neiguigongca");
                    // Gongcaca has no field, so every change to either gap value must also
                    // announce it.
                    Ongengxin("Gongcaca");
                }
            }
        }
        public double Waiguigongca
        {
            get { return waiguigongca; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != waiguigongca && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, waiguigongca);
                    waiguigongca = value;
                    Ongengxin("Waiguigongca");
                    Ongengxin("Gongcaca");
                }
            }
        }
        public double Gongcaca
        {
            // For example, neiguigongca 3.0 and waiguigongca 1.5 give 1.5; the result can be
            // negative.
            get { return neiguigongca - waiguigongca; }
        }

        public double Gongcacaleiji
        {
            get { return gongcacaleiji; }
            internal set
            {
                if (value != gongcacaleiji && value > double.MinValue)
                {
                    gongcacaleiji = value;
                    Ongengxin("Gongcacaleiji");
                }
            }
        }
        public double Sijicuokai
        {
            get { return sijicuokai; }
            internal set
            {
                if (value != sijicuokai && value > double.MinValue)
                {
                    sijicuokai = value;
                    Ongengxin("Sijicuokai");
                }
            }
        }

        public bool Iszixian
        {
            get { return iszixian; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != iszixian)
                {
                    Huanyuan.Gengxin(value, iszixian);
                    iszixian = value;
                    // When true, the value is fixed at 20. When false, it is half of sijixiangcuo
                    // with integer division, so 41 gives 20 and 0 gives 0.
                    if (iszixian)
                        lilunxiangcuo = 20;
                    else
                        lilunxiangcuo = sijixiangcuo / 2;
                    Ongengxin("Iszixian");
                    Ongengxin("Lilunxiangcuo");
                }
            }
        }

        /// <summary>
        /// 四桔相错
        /// </summary>
        internal int Sijixiangcuo
        {
            get { return sijixiangcuo; }
            set
            {
                if (value != sijixiangcuo)
                {
                    sijixiangcuo = value;
                    // The same rule is applied here, so whichever of the two values changes last
                    // decides Lilunxiangcuo.
                    if (iszixian)
                        lilunxiangcuo = 20;
                    else
                        lilunxiangcuo = value / 2;
                    Ongengxin("Lilunxiangcuo");
                }
            }
        }

        public int Lilunxiangcuo { get { return lilunxiangcuo; } }
        public object Get()
        {
            // The fields are value types or strings, and strings are immutable, so this copy is
            // independent of the original.
            return MemberwiseClone();
        }

        //序列化
        public void Xulie(Writer w)
        {
            // The write order must match Fanxulie exactly; sijixiangcuo is written so that after
            // loading, an Iszixian change to false gives Lilunxiangcuo from the row's own value.
            w.Write(bianhao);
            w.Write(juli);
            w.Write(zongsuoduan);
            w.Write(isfousuoduan);
            w.Write(sijisuoduan);
            w.Write(cuokai);
            w.Write(jisi);
            w.Write(neiguigongca);
            w.Write(waiguigongca);
            w.Write(gongcacaleiji);
            w.Write(sijicuokai);
            w.Write(iszixian);
            w.Write(lilunxiangcuo);
            w.Write(sijixiangcuo);
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        public void Fanxulie(Reader r)
        {
            // Assigns the fields directly, so there are no Huanyuan calls, no notifications and no
            // recomputation of Lilunxiangcuo. The stored value is kept as it was written.
            bianhao = r.ReadDouble();
            juli = r.ReadString();
            zongsuoduan = r.ReadString();
            isfousuoduan = r.ReadBoolean();
            sijisuoduan = r.ReadDouble();
            cuokai = r.ReadDouble();
            jisi = r.ReadString();
            neiguigongca = r.ReadDouble();
            waiguigongca = r.ReadDouble();
            gongcacaleiji = r.ReadDouble();
            sijicuokai = r.ReadDouble();
            iszixian = r.ReadBoolean();
            lilunxiangcuo = r.ReadInt32();
            sijixiangcuo = r.ReadInt32();
        }
    }
}

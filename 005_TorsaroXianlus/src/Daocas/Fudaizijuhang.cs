/*
 * Holds six numeric values that make up one record. Each value has a property whose setter checks
 * the value, registers the change with Huanyuan and raises a change notice through the inherited
 * Ongengxin. Xulie and Fanxulie write and read the six raw fields in one fixed order. Get returns
 * a shallow member copy of the whole object.
 */
using Lys.Xuliehuas;
using Wpfs;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Daocas
{
    class Fudaizijuhang : Suxinggengxin, IXuliehua
    {
        internal double bianhao;
        internal double z;
        internal double q;
        internal double szj;
        internal double zj;
        internal double bj;

        public double Bianhao
        {
            get { return bianhao; }
            set
            {
                Huanyuan.Bugengxin();
                // Negative or unchanged values are ignored, but Huanyuan.Bugengxin has already
                // run, so it is called on every assignment. Gengxin receives the new value first
                // and the old value second, before the field changes.
                if (value >= 0 && bianhao != value)
                {
                    Huanyuan.Gengxin(value, bianhao);
                    bianhao = value;
                    Ongengxin("Bianhao");
                }
            }
        }

        public double Z
        {
            get { return z; }
            set
            {
                Huanyuan.Bugengxin();
                // This check is strict, unlike the others, so Z rejects zero as well as negative
                // values.
                if (value != z && value > 0)
                {
                    Huanyuan.Gengxin(value, z);
                    z = value;
                    Ongengxin("Z");
                }
            }
        }

        public double Q
        {
            get { return q; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != q && value >= 0)
                {
                    Huanyuan.Gengxin(value, q);
                    q = value;
                    Ongengxin("Q");
                }
            }
        }

        public double Szj
        {
            get { return szj; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != szj && value >= 0)
                {
                    Huanyuan.Gengxin(value, szj);
                    szj = value;
                    Ongengxin("Szj");
                }
            }
        }

        public double Zj
        {
            get { return zj; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != zj && value >= 0)
                {
                    Huanyuan.Gengxin(value, zj);
                    zj = value;
                    Ongengxin("Zj");
                }
            }
        }

        public double Bj
        {
            get { return bj; }
            set
            {
                Huanyuan.Bugengxin();
                // Bj is the only value allowed to be negative. Only double.MinValue and NaN are
                // rejected: NaN is unequal to bj but fails the greater-than test.
                if (value != bj && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, bj);
                    bj = value;
                    Ongengxin("Bj");
                }
            }
        }

        public object Get()
        {
            return MemberwiseClone();
        }

        public virtual void Xulie(Writer w)
        {
            w.Write(bianhao);
            w.Write(z);
            w.Write(q);
            // zj is written before szj, which reverses the field order. Fanxulie reads in this
            // same order, so any change must be made to both methods together.
            w.Write(zj);
            w.Write(szj);
            w.Write(bj);
        }

        public virtual void Fanxulie(Reader r)
        {
            // Fields are assigned directly, so loading bypasses the property range checks, raises
            // no change notice and records nothing with Huanyuan.
            bianhao = r.ReadDouble();
            z = r.ReadDouble();
            q = r.ReadDouble();
            zj = r.ReadDouble();
            szj = r.ReadDouble();
            bj = r.ReadDouble();
        }
    }
}

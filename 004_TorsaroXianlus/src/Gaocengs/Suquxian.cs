/*
 * Holds a curve's element values: an integer K, the doubles R, T and E, and a type code Leixing.
 * Each sits behind a property that calls Huanyuan.Bugengxin on every set and, only for a changed
 * value, calls Huanyuan.Gengxin with the new and old value before storing it and raising
 * Ongengxin. Xulie and Fanxulie stream the five fields in one fixed order, and Get returns a
 * shallow copy.
 */
using Lys.Xuliehuas;

namespace Torsaro.Xianlus.Gaocengs
{
    //主体化符号
    internal class Suquxian : Wpfs.Suxinggengxin, Lys.Xuliehuas.IXuliehua
    {
        #region KRTEL
        /// <summary>
        /// k starts at -1 instead of 0, so the default differs from a zero assigned later.
        /// </summary>
        internal int k = -1;
        public int K
        {
            get { return k; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (k != value)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, k);
                    k = value;
                    Ongengxin("K");
                }
            }
        }

        //曲线半径
        internal double r = 0;
        public double R
        {
            get { return r; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (r != value)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, r);
                    r = value;
                    Ongengxin("R");
                }
            }
        }
        //切线长
        internal double t = 0;
        public double T
        {
            get { return t; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (t != value)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, t);
                    t = value;
                    Ongengxin("T");
                }
            }
        }
        //外距
        internal double e = 0;
        public double E
        {
            get { return e; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (e != value)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, e);
                    e = value;
                    Ongengxin("E");
                }
            }
        }

        //曲线类型
        //1为圆曲线,2为缓和曲线,3为缓圆,4为圆缓,5为缓圆缓
        internal int l = 0;
        /// <summary>
        /// l starts at 0, which is none of the listed type codes, and the setter accepts any int
        /// without checking its range.
        /// </summary>
        public int Leixing
        {
            get { return l; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (l != value)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, l);
                    l = value;
                    Ongengxin("Leixing");
                }
            }
        }
        #endregion KRTEL

        #region IXuliehuas
        public object Get()
        {
            return MemberwiseClone();
        }
        /// <summary>
        /// Writes an int, three doubles and another int; because the int fields sit at both ends,
        /// Fanxulie must use ReadInt32 first and last.
        /// </summary>
        public void Xulie(Writer w)
        {
            //直接用Writer输出实例对应类对象,须是Iserialization实例
            w.Write(k);
            w.Write(r);
            w.Write(t);
            w.Write(e);
            w.Write(l);
        }
        //序列化顺序不得改变 
        public void Fanxulie(Reader r)
        {
            k = r.ReadInt32();
            // The parameter named r hides the field r, so this. is needed here; without it the
            // assignment would target the Reader parameter and not compile.
            this.r = r.ReadDouble();
            t = r.ReadDouble();
            e = r.ReadDouble();
            l = r.ReadInt32();
        }
        #endregion IXuliehuas 
    }
}

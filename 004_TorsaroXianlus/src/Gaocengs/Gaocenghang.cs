/*
 * Holds one row of values for a vertical curve entry, each behind a property whose setter follows
 * one pattern: Huanyuan.Bugengxin is called on every assignment, and only when the value actually
 * differs is Huanyuan.Gengxin given the new and old value, the field overwritten and Ongengxin
 * raised with the property name. Get, Xulie and Fanxulie copy the row and write it to or read it
 * from a stream in one fixed field order. Fanxulie assigns the fields directly, so loading raises
 * no change notifications.
 */
using Lys.Xuliehuas;
namespace Torsaro.Xianlus.Gaocengs
{
    //竖曲线
    internal class Gaocenghang : Wpfs.Suxinggengxin, Lys.Xuliehuas.IXuliehua
    {
        internal double k = 0;
        public double K
        {
            get { return k; }
            set
            {
                // Bugengxin runs before the equality test, so it is called even when the assigned
                // value equals the current one.
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (k != value)
                {
                    // Gengxin receives the old value while k still holds it; moving this call
                    // after the assignment would pass the new value twice.
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, k);
                    k = value;
                    Ongengxin("K");
                }
            }
        }
        //设计半径
        internal double k1 = 0;
        public double K1
        {
            get { return k1; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (k1 != value)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, k1);
                    k1 = value;
                    Ongengxin("K1");
                }
            }
        }

        //集优高程
        internal double jygc = 0;
        public double Jiyougaoceng
        {
            get { return jygc; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (jygc != value)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, jygc);
                    jygc = value;
                    Ongengxin("Jiyougaoceng");
                }
            }
        }

        //集优坡度
        internal double jypd = 0;
        public double Jiyoupodu
        {
            get { return jypd; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (jypd != value)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, jypd);
                    jypd = value;
                    Ongengxin("Jiyoupodu");
                }
            }
        }

        //设计高程
        internal double sjgc = 0;
        public double Sejigaoceng
        {
            get { return sjgc; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (sjgc != value)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, sjgc);
                    sjgc = value;
                    Ongengxin("Sejigaoceng");
                }
            }
        }


        //设计坡度

        internal double sjpd = 0;
        public double Sejipodu
        {
            get { return sjpd; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (sjpd != value)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, sjpd);
                    sjpd = value;
                    Ongengxin("Sejipodu");
                }
            }
        }

        //加载坡度值差
        internal double jz;
        /// <summary>
        /// jz has no initializer but, as a field, starts at 0 like the other doubles.
        /// </summary>
        public double Jiazuang
        {
            get { return jz; }
            set
            {

                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (jz != value)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, jz);
                    jz = value;
                    Ongengxin("Jiazuang");
                }
            }
        }

        /// <summary>
        /// qx and pm start at -1 rather than 0, so their default differs from a zero assigned
        /// later.
        /// </summary>
        internal int qx = -1;
        public int Quxian
        {
            get { return qx; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (qx != value)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, qx);
                    qx = value;
                    Ongengxin("Quxian");
                }
            }
        }

        internal int pm = -1;
        public int Pingmian
        {
            get { return pm; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (pm != value)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, pm);
                    pm = value;
                    Ongengxin("Pingmian");
                }
            }
        }

        internal string bz = "";
        public string Beizu
        {
            get { return bz; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                // The comparison uses string value equality; assigning null differs from the empty
                // default and stores null.
                if (bz != value)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, bz);
                    bz = value;
                    Ongengxin("Beizu");
                }
            }
        }
        #region IXuliehuas
        /// <summary>
        /// MemberwiseClone gives a shallow copy; every field is a value type or an immutable
        /// string, so the copy shares no mutable state with this row.
        /// </summary>
        public object Get()
        {
            return MemberwiseClone();
        }
        /// <summary>
        /// Writes ten values in a fixed order: seven doubles, two ints, then the string. Fanxulie
        /// must read the same types in the same order, or every later field is misread.
        /// </summary>
        public void Xulie(Writer w)
        {
            //直接用Writer输出实例对应类对象,须是Iserialization实例
            w.Write(k);
            w.Write(k1);
            w.Write(jygc);
            w.Write(jypd);
            w.Write(sjgc);
            w.Write(sjpd);
            w.Write(jz);
            w.Write(qx);
            w.Write(pm);
            w.Write(bz);
        }
        //序列化顺序不得改变 
        public void Fanxulie(Reader r)
        {
            // Fields are assigned directly rather than through the properties, so no Bugengxin,
            // Gengxin or Ongengxin call happens while loading.
            k = r.ReadDouble();
            k1 = r.ReadDouble();
            jygc = r.ReadDouble();
            jypd = r.ReadDouble();
            sjgc = r.ReadDouble();
            sjpd = r.ReadDouble();
            jz = r.ReadDouble();
            // qx and pm were written as ints, so they are read with ReadInt32; reading them as
            // doubles would shift the string read that follows.
            qx = r.ReadInt32();
            pm = r.ReadInt32();
            bz = r.ReadString();
        }
        #endregion IXuliehuas
    }
}

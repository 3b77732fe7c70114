/*
 * Holds a set of curve values, some exposed through properties and several kept only as internal
 * fields, plus a Fanwei range that defaults to -40 to 40. Zijing, Liceng, A and Xianzi use the
 * pattern of calling Huanyuan.Bugengxin, then Gengxin only on a change. Ej, Beizu, E and Bj simply
 * store the value and raise Ongengxin every time. Xulie writes the fields in one fixed order and
 * finishes with the range's own Xulie, and Fanxulie reads them back in that order into the
 * existing range object.
 */
using System;
using Lys.Xuliehuas;

namespace Torsaro.Xianlus.Quxians
{
    //主题化符号大小设置
    internal class Jiansenhang : Wpfs.Suxinggengxin, Lys.Xuliehuas.IXuliehua
    {
        internal int zijing = 0;//比例
        public int Zijing
        {
            get { return zijing; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (value != zijing)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, zijing);
                    zijing = value;
                    Ongengxin("Zijing");
                }
            }
        }

        internal double liceng = 0;
        public double Liceng
        {
            get { return liceng; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                // value > Double.MinValue rejects exactly Double.MinValue and also NaN, since any
                // comparison with NaN is false. A rejected value leaves liceng unchanged with no
                // Gengxin or Ongengxin call, though Bugengxin has already run.
                if (value != liceng && value > Double.MinValue)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, liceng);
                    liceng = value;
                    Ongengxin("Liceng");
                }
            }
        }
        //曲线原始曲率半径
        internal double a = 0;
        public double A
        {
            get { return a; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                if (value != a && value > Double.MinValue)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, a);
                    a = value;
                    Ongengxin("A");
                }
            }
        }
        //曲线计算曲率半径
        internal double b = 0;

        /// <summary>
        /// The fields without properties, such as lj and bl, are only read and written by Xulie and
        /// Fanxulie in this class.
        /// </summary>
        internal double lj = 0; //计算增和
        internal double bl = 0; //不平衡力

        internal double ej = 0; //冲击力

        /// <summary>
        /// beizu has no initializer, so it stays null until Beizu is set or Fanxulie reads a
        /// string.
        /// </summary>
        internal string beizu;
        public double Ej
        {
            get { return ej; }
            set
            {
                // Unlike Zijing or A, this setter skips Huanyuan and raises Ongengxin even when
                // the value is unchanged.
                ej = value;
                Ongengxin("Ej");
            }
        }

        public string Beizu
        {
            get { return beizu; }
            set
            {
                beizu = value;
                Ongengxin("Beizu");
            }
        }

        internal double x = 0;//水平矢度
        internal double xa = 0;//计算基础水平矢度

        internal double p = 0;//垂直超高

        internal double l = 0;//计算增和

        internal double q = 0;//连接差矢度

        internal double e = 0;//曲线最大允许速度
        public double E
        {
            get { return e; }
            set
            {
                e = value;
                Ongengxin("E");
            }
        }

        internal double bj = 0;//曲线标记 是否为临时曲线
        public double Bj
        {
            get { return bj; }
            set
            {
                bj = value;
                Ongengxin("Bj");
            }
        }

        //定义一个曲线范围     有限的范围无需枚举
        protected Wpfs.Fanwei xianzi = new Wpfs.Fanwei(-40, 40);
        public Wpfs.Fanwei Xianzi
        {
            get { return xianzi; }
            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                // A null assignment is ignored after Bugengxin has run, so this setter never
                // stores null.
                if (value != null)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, xianzi);
                    xianzi = value;
                    Ongengxin("Xianzi");
                }
            }
        }

        #region IXuliehuas
        public object Get()
        {
            // MemberwiseClone copies the xianzi reference, so a clone and its source share one
            // Fanwei instance until Xianzi is assigned on either of them.
            return MemberwiseClone();
        }
        /// <summary>
        /// The order is one int, six doubles, the string, seven doubles and then the range;
        /// Fanxulie mirrors it field for field.
        /// </summary>
        public void Xulie(Writer w)
        {
            //直接用Writer输出实例对应类对象,须是Iserialization实例
            w.Write(zijing);
            w.Write(liceng);
            w.Write(a);
            w.Write(b);
            w.Write(lj);
            w.Write(bl);
            //冲击力
            w.Write(ej);
            //备注
            w.Write(beizu);

            //矢度
            w.Write(x);
            //计算基础矢度
            w.Write(xa);
            //垂直超高
            w.Write(p);
            //计算增和
            w.Write(l);
            //连接差矢度
            w.Write(q);
            //最大速度
            w.Write(e);
            //是否为临时曲线
            w.Write(bj);

            xianzi.Xulie(w);
        }
        //序列化顺序不得改变 
        public void Fanxulie(Reader r)
        {
            zijing = r.ReadInt32();
            liceng = r.ReadDouble();
            a = r.ReadDouble();
            b = r.ReadDouble();
            lj = r.ReadDouble();
            bl = r.ReadDouble();
            ej = r.ReadDouble();

            //备注
            beizu = r.ReadString();

            x = r.ReadDouble();
            xa = r.ReadDouble();
            p = r.ReadDouble();
            l = r.ReadDouble();
            q = r.ReadDouble();
            e = r.ReadDouble();
            bj = r.ReadDouble();

            // The range is read into the existing xianzi object rather than into a new one; this
            // relies on the field starting non-null and on the setter refusing null.
            xianzi.Fanxulie(r);
        }
        #endregion IXuliehuas

    }
}

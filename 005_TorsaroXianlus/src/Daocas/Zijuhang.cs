/*
 * Base row holding a number, three optional values a, b and c, and a height y, written and read as
 * binary doubles in a fixed order where double.MaxValue marks an empty optional value.
 */
namespace Torsaro.Xianlus.Daocas
{
    using System.Windows;
    using System.Windows.Controls;
    using Wpfs;
    using Wpfs.Huanyuans;
    using Torsaro.Xianlus.Gangguis;
    using Torsaro.Xianlus.Xlyhs;
    using Torsaro.Xianlus.Guizens;
    using Lys;
    using Lys.Xuliehuas;
    using Lys.Jiekou;

    internal class Zijuhang : Suxinggengxin
    {
        /// <summary>
        /// The setter ignores negative numbers and raises Ongengxin only on change; Bianhaozifu
        /// gets no notification of its own.
        /// </summary>
        private double bianhao=1;
        public double Bianhao
        {
            get
            {
                return bianhao;
            }
            set
            {
                if (bianhao != value&&value>=0)
                {
                    bianhao = value;
                    Ongengxin("Bianhao");
                }
            }
        }
        /// <summary>
        /// A whole number shows as its digits and any fractional number as 终点, e.g. 4 gives "4" and
        /// 4.5 gives 终点.
        /// </summary>
        public string Bianhaozifu
        {
            get
            {
                if((int)bianhao!=bianhao)
                {
                    return "终点";
                }
                else
                {
                    return bianhao.ToString();
                }
            }
        }

        /// <summary>
        /// 曲线区域未被平衡超高 (f1 in Ziju.Jisuaned); the last row leaves it empty
        /// </summary>
        internal double? a = null;
        /// <summary>
        /// 未被平衡超高在直线上的顺坡递减率 (fi)
        /// </summary>
        internal double? b = null;

        /// <summary>
        /// 未被平衡超高会随曲线半径增大而增大 (fii)
        /// </summary>
        internal double? c= null;

        private double y;
        /// <summary>
        /// 高程的单位是米，填入该点的标高，应去掉曲线对该点标高的影响
        /// Y是上坡段，Y-是下坡段
        /// </summary>
        public double Y
        {
            get
            {
                return y;
            }
            internal set
            {
                y = value;
            }
        }


        /// <summary>
        /// Field-by-field shallow copy via MemberwiseClone.
        /// </summary>
        public object Get()
        {
            return this.MemberwiseClone();
        }


        /// <summary>
        /// Writes five doubles in the order bianhao, a, b, c, y; an empty a, b or c is written as
        /// double.MaxValue, so a real value equal to double.MaxValue reads back as empty.
        /// </summary>
        public virtual void Xulie(Writer w)
        {
            w.Write(bianhao);

            if (a.HasValue)
            {
                w.Write(a.Value);
            }
            else
            {
                w.Write(double.MaxValue);
            }
            if (b.HasValue)
            {
                w.Write(b.Value);
            }
            else
            {
                w.Write(double.MaxValue);
            }
            if (c.HasValue)
            {
                w.Write(c.Value);
            }
            else
            {
                w.Write(double.MaxValue);
            }
            w.Write(y);

        }

        /// <summary>
        /// Reads the five doubles in Xulie's order and turns double.MaxValue back into null.
        /// </summary>
        public virtual void Fanxulie(Reader r)
        {
            bianhao = r.ReadDouble();
            a = r.ReadDouble();
            if(a==double.MaxValue)
            {
                a = null;
            }
            b = r.ReadDouble();
            if (b == double.MaxValue)
            {
                b = null;
            }
            c = r.ReadDouble();
            if (c == double.MaxValue)
            {
                c = null;
            }
            y = r.ReadDouble();

        }
    }
}

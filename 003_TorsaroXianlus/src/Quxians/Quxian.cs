/*
 * Holds one curve's parameters as a mutable object: a line name, a number, a radius, H, L, YL, L1,
 * L2, SuperElevation and Offset. Every setter first calls Huanyuan.Bugengxin and then drops a
 * value equal to the current one. Most setters also drop values outside their allowed range. On a
 * real change the setter passes the new and old values to Huanyuan.Gengxin, stores the value and
 * calls Ongengxin with the property name. Get returns a member-wise copy, while Xulie and Fanxulie
 * write and read all ten fields in one fixed order. The static bounds are also read elsewhere: the
 * lookup table in Xunjians uses ZuidaR as its top radius.
 */
using Wpfs;
using Wpfs.Huanyuans;
using Lys.Xuliehuas;

namespace Torsaro.Xianlus.Quxians
{
    /// <summary>
    /// 曲线要素
    /// </summary>
    public class Quxian : Suxinggengxin, IXuliehua
    {
        /// <summary>
        /// The limits below are the bounds the property setters check; ZuidaR is also the top
        /// radius band in the offset lookup table.
        /// </summary>
        public static readonly int MinNumber = 0;
        /// <summary>
        /// 最大曲线半径
        /// </summary>
        public static readonly int ZuidaR = 25000;
        public static readonly int ZuixiaoR = 100;
        /// <summary>
        /// Also the starting value of l and yl, and the lower bound that both the L and YL setters
        /// apply, so neither can drop below 20 through a setter.
        /// </summary>
        public static readonly int ZuixiaoYL = 20;
        public static readonly int ZuixiaoFc = 2;
        public static readonly int ZuidaFc = 500;

        /// <summary>
        /// Leaves the field defaults in place: radius 1000, L and YL 20, Bianhao 1, Xian empty and
        /// every other value 0, all within the setters' ranges.
        /// </summary>
        public Quxian() { }

        /// <summary>
        /// MemberwiseClone makes a shallow copy; the fields are numbers and a string, so the copy
        /// shares no mutable state with the source. The copy keeps the runtime type, so a subclass
        /// instance yields a subclass copy.
        /// </summary>
        public virtual object Get()
        {
            return MemberwiseClone();
        }

        #region 私有变量
        protected string xian = "";
        protected int bianhao = 1;
        /// <summary>
        /// 半径/m
        /// </summary>
        protected double r=1000;
        protected double h;
        /// <summary>
        /// 缓和曲线长
        /// </summary>
        protected double l1;
        protected double l2;
        /// <summary>
        /// 实际超高顺坡率
        /// </summary>
        protected double superElevation;
        /// <summary>
        /// 正矢差之和
        /// </summary>
        protected double offset;
        /// <summary>
        /// 直曲线长m
        /// </summary>
        protected double l = ZuixiaoYL;
        protected double yl = ZuixiaoYL;
        #endregion
        /// <summary>
        /// 线路
        /// </summary>
        public string Xian
        {
            get { return xian; }
            // Every setter in this class follows this pattern. Huanyuan.Bugengxin runs first, even
            // when the value is then dropped. On a change, Huanyuan.Gengxin receives the new value
            // and then the old one while the field still holds the old one; only after that is the
            // field written and Ongengxin called with the property name.
            set
            {
                Huanyuan.Bugengxin();
                if (xian != value)
                {
                    Huanyuan.Gengxin(value, xian);
                    xian = value;
                    Ongengxin("Xian");
                }
            }
        }
        /// <summary>
        /// 正线编号
        /// </summary>
        public int Bianhao
        {
            get { return bianhao; }
            // There is no range check here: any int that differs from the current one is accepted,
            // including zero and negatives.
            set
            {
                Huanyuan.Bugengxin();
                if (bianhao != value)
                {
                    Huanyuan.Gengxin(value, bianhao);
                    bianhao = value;
                    Ongengxin("Bianhao");
                }
            }
        }

        #region 设计参数
        /// <summary>
        /// 半径/m
        /// </summary>
        public double R
        {
            get { return r; }
            // A NaN radius fails both bound comparisons and is dropped as well.
            set
            {
                Huanyuan.Bugengxin();
                // Radii outside ZuixiaoR to ZuidaR, 100 to 25000, are ignored silently, with
                // the old value kept.
                if (r != value && value >= ZuixiaoR && value <= ZuidaR)
                {
                    Huanyuan.Gengxin(value, r);
                    r = value;
                    Ongengxin("R");
                }
            }
        }
        public double H
        {
            get { return h; }
            // Accepts 0 to 150 inclusive; 150.5 or -1 is ignored and H keeps its old value.
            set
            {
                Huanyuan.Bugengxin();
                if (h != value && value >= 0 && value <= 150)
                {
                    Huanyuan.Gengxin(value, h);
                    h = value;
                    Ongengxin("H");
                }
            }
        }
        /// <summary>
        /// 直曲线长
        /// </summary>
        public double L
        {
            get { return l; }
            set
            {
                Huanyuan.Bugengxin();
                // Must be at least ZuixiaoYL (20); smaller values are dropped.
                if (value != l && value >= ZuixiaoYL)
                {
                    Huanyuan.Gengxin(value, l);
                    l = value;
                    Ongengxin("L");
                }
            }
        }
        public double YL
        {
            get { return yl; }
            // Same lower bound as L but no upper bound. The two are checked independently, so YL
            // may end up smaller or larger than L.
            set
            {
                Huanyuan.Bugengxin();
                if (yl != value && value >= ZuixiaoYL)
                {
                    Huanyuan.Gengxin(value, yl);
                    yl = value;
                    Ongengxin("YL");
                }
            }
        }
        /// <summary>
        /// 缓和曲线长
        /// </summary>
        public double L1
        {
            get { return l1; }
            // Fractions fail too: 40.5 % 10 is 0.5, so 40.5 is dropped.
            set
            {
                Huanyuan.Bugengxin();
                // Only whole multiples of 10 are accepted: 40 is kept, 45 is dropped. Zero is
                // allowed, unlike YL.
                if (l1 != value && value >= 0 && value%10==0)
                {
                    Huanyuan.Gengxin(value, l1);
                    l1 = value;
                    Ongengxin("L1");
                }
            }
        }
        public double L2
        {
            get { return l2; }
            // Same rule as L1, so 0, 10 and 60 pass while 25 and negatives do not.
            set
            {
                Huanyuan.Bugengxin();
                if (l2 != value && value >= 0&&value%10==0)
                {
                    Huanyuan.Gengxin(value, l2);
                    l2 = value;
                    Ongengxin("L2");
                }
            }
        }
        /// <summary>
        /// 实际超高顺坡率
        /// </summary>
        public double SuperElevation
        {
            get { return superElevation; }
            // Any non-negative value passes, with no upper bound; negatives are dropped.
            set
            {
                Huanyuan.Bugengxin();
                if (superElevation != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, superElevation);
                    superElevation = value;
                    Ongengxin("SuperElevation");
                }
            }
        }
        /// <summary>
        /// 正矢差
        /// </summary>
        public double Offset
        {
            get { return offset; }
            // Same rule as SuperElevation: non-negative, unbounded above.
            set
            {
                Huanyuan.Bugengxin();
                if (offset != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, offset);
                    offset = value;
                    Ongengxin("Offset");
                }
            }
        }
        #endregion
        #region 序列化|xulie
        /// <summary>
        /// Writes one string, one int and eight doubles in a fixed order, and that order is the
        /// stored format. Fanxulie must read them back with the same types in the same order, and
        /// an override must keep both sides in step.
        /// </summary>
        public virtual void Xulie(Writer w)
        {
            w.Write(xian);
            w.Write(bianhao);
            w.Write(r);
            w.Write(h);
            w.Write(offset);
            w.Write(l);
            w.Write(yl);
            w.Write(superElevation);
            w.Write(l1);
            w.Write(l2);
        }
        /// <summary>
        /// Assigns fields straight from the stream, so none of the setters' range checks, Huanyuan
        /// calls or Ongengxin calls happen; a stored radius of 50 loads as it is. The parameter r
        /// shadows the field, hence this.r.
        /// </summary>
        public virtual void Fanxulie(Reader r)
        {
            xian = r.ReadString();
            bianhao = r.ReadInt32();
            this.r = r.ReadDouble();
            h = r.ReadDouble();
            offset = r.ReadDouble();
            l = r.ReadDouble();
            yl = r.ReadDouble();
            superElevation = r.ReadDouble();
            l1 = r.ReadDouble();
            l2 = r.ReadDouble();
        } 
        #endregion
    }
}

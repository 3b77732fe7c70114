using Wpfs;
using Wpfs.Huanyuans;
using Lys.Xuliehuas;

namespace Torsaro.Xianlus.Quxians
{
    /// <summary>
    /// 曲线要素
    /// </summary>
    public class Quxian : Suxinggengxin, IPersistable
    {
        /// <summary>
        /// The limits below are the bounds the property setters check; MaxRadius is also the top
        /// radius band in the offset lookup table.
        /// </summary>
        public static readonly int MinNumber = 0;
        /// <summary>
        /// 最大曲线半径
        /// </summary>
        public static readonly int MaxRadius = 25000;
        public static readonly int MinRadius = 100;
        public static readonly int MinTransitionLength = 20;
        public static readonly int MinFrictionFactor = 2;
        public static readonly int MaxFrictionFactor = 500;

        public Quxian() { }

        public virtual object Get()
        {
            return MemberwiseClone();
        }

        #region 私有变量
        /// <summary>
        /// Starts as an empty string so Xulie never writes a null string.
        /// </summary>
        protected string xian = "";
        protected int bianhao = 1;
        /// <summary>
        /// 半径/m
        /// </summary>
        protected double radius=1000;
        protected double height;
        /// <summary>
        /// 缓和曲线长
        /// </summary>
        protected double entryLength;
        protected double exitLength;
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
        protected double length = MinTransitionLength;
        protected double transitionLength = MinTransitionLength;
        #endregion
        /// <summary>
        /// 线路
        /// </summary>
        public string Xian
        {
            get { return xian; }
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
        public double Radius
        {
            get { return radius; }
            set
            {
                Huanyuan.Bugengxin();
                // Radii outside MinRadius to MaxRadius, 100 to 25000, are ignored silently, with
                // the old value kept.
                if (radius != value && value >= MinRadius && value <= MaxRadius)
                {
                    Huanyuan.Gengxin(value, radius);
                    radius = value;
                    Ongengxin("Radius");
                }
            }
        }
        public double Height
        {
            get { return height; }
            set
            {
                Huanyuan.Bugengxin();
                // Values over 150 are rejected.
                if (height != value && value >= 0 && value <= 150)
                {
                    Huanyuan.Gengxin(value, height);
                    height = value;
                    Ongengxin("Height");
                }
            }
        }
        /// <summary>
        /// 直曲线长
        /// </summary>
        public double Length
        {
            get { return length; }
            set
            {
                Huanyuan.Bugengxin();
                // Must be at least MinTransitionLength (20); smaller values are dropped.
                if (value != length && value >= MinTransitionLength)
                {
                    Huanyuan.Gengxin(value, length);
                    length = value;
                    Ongengxin("Length");
                }
            }
        }
        public double TransitionLength
        {
            get { return transitionLength; }
            set
            {
                Huanyuan.Bugengxin();
                if (transitionLength != value && value >= MinTransitionLength)
                {
                    Huanyuan.Gengxin(value, transitionLength);
                    transitionLength = value;
                    Ongengxin("TransitionLength");
                }
            }
        }
        /// <summary>
        /// 缓和曲线长
        /// </summary>
        public double EntryLength
        {
            get { return entryLength; }
            set
            {
                Huanyuan.Bugengxin();
                // Only whole multiples of 10 are accepted: 40 is kept, 45 is dropped. Zero is
                // allowed, unlike TransitionLength.
                if (entryLength != value && value >= 0 && value%10==0)
                {
                    Huanyuan.Gengxin(value, entryLength);
                    entryLength = value;
                    Ongengxin("EntryLength");
                }
            }
        }
        public double ExitLength
        {
            get { return exitLength; }
            set
            {
                Huanyuan.Bugengxin();
                if (exitLength != value && value >= 0&&value%10==0)
                {
                    Huanyuan.Gengxin(value, exitLength);
                    exitLength = value;
                    Ongengxin("ExitLength");
                }
            }
        }
        /// <summary>
        /// 实际超高顺坡率
        /// </summary>
        public double SuperElevation
        {
            get { return superElevation; }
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
        /// Field order is the file format: Fanxulie must read the same order and types. Adding a
        /// field changes the layout of saved files.
        /// </summary>
        public virtual void Xulie(Writer w)
        {
            w.Write(xian);
            w.Write(bianhao);
            w.Write(radius);
            w.Write(height);
            w.Write(offset);
            w.Write(length);
            w.Write(transitionLength);
            w.Write(superElevation);
            w.Write(entryLength);
            w.Write(exitLength);
        }
        public virtual void Fanxulie(Reader r)
        {
            // Loading sets the fields directly, so none of the setter range checks or undo records
            // apply to stored data.
            xian = r.ReadString();
            bianhao = r.ReadInt32();
            radius = r.ReadDouble();
            height = r.ReadDouble();
            offset = r.ReadDouble();
            length = r.ReadDouble();
            transitionLength = r.ReadDouble();
            superElevation = r.ReadDouble();
            entryLength = r.ReadDouble();
            exitLength = r.ReadDouble();
        } 
        #endregion
    }
}

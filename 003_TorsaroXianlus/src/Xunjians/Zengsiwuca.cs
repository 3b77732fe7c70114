/*
 * Looks up four figures from a fixed table by speed, radius, line code and standard code.
 * MaintenanceCategory supplies the standard codes 0 to 2. Zengsiwuca holds the four non-negative
 * values behind change-reporting setters, and serializes them as four doubles. SpeedRequirement
 * holds the same four lookup inputs, with its own checks and defaults. Zengsibiaozuen extends
 * Zengsiwuca with a speed range, a radius range, a line code and a standard. A static array of
 * these rows forms the table that Cazao scans in order, returning a copy of the first match or
 * null.
 */
using System;
using Wpfs;
using Wpfs.Huanyuans;
using Lys.Xuliehuas;
using Torsaro.Xianlus.Quxians;

namespace Torsaro.Xianlus.Xunjians
{
    /// <summary>
    /// 作业标准码
    /// </summary>
    public static class MaintenanceCategory
    {
        /// <summary>
        /// These are static readonly fields, not constants, so they cannot serve as switch case
        /// labels. The codes 0, 1 and 2 are what Cazao compares against each row's Standard.
        /// </summary>
        public static readonly int Inspection = 0;
        public static readonly int Jingcangbaoyang = 1;
        public static readonly int Linsibuxiu = 2;
    }

    /// <summary>
    /// 缩短轨对距和错牙配合表
    /// </summary>
    public class Zengsiwuca : Suxinggengxin, IXuliehua
    {
        #region 私有变量
        private double huanhe;
        private double yuanqu;
        private double xianglinca;
        private double daxiaoca;
        #endregion
        /// <summary>
        /// All four values start at 0.
        /// </summary>
        public Zengsiwuca() { }
        /// <summary>
        /// Stores the values directly, skipping the setters' non-negative check and change calls;
        /// the table rows in Zengsibiaozuen are built through it.
        /// </summary>
        protected Zengsiwuca(double huanhe, double yuanqu, double xianglinca, double daxiaoca)
        {
            this.huanhe = huanhe;
            this.yuanqu = yuanqu;
            this.xianglinca = xianglinca;
            this.daxiaoca = daxiaoca;
        }

        #region 属性
        /// <summary>
        /// 缓和曲线段缩短轨对距
        /// </summary>
        public double Huanhe
        {
            get { return huanhe; }
            // Like every setter in this class, it calls Huanyuan.Bugengxin first and drops
            // unchanged or negative values. On a change, Huanyuan.Gengxin gets the new and then
            // the old value before the field is written and Ongengxin is called with the name. NaN
            // is dropped because it fails the comparison with 0.
            set
            {
                Huanyuan.Bugengxin();
                if (value != huanhe && value >= 0)
                {
                    Huanyuan.Gengxin(value, huanhe);
                    huanhe = value;
                    Ongengxin("Huanhe");
                }
            }
        }
        /// <summary>
        /// 圆曲线段缩短轨对距
        /// </summary>
        public double Yuanqu
        {
            get { return yuanqu; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != yuanqu && value >= 0)
                {
                    Huanyuan.Gengxin(value, yuanqu);
                    yuanqu = value;
                    Ongengxin("Yuanqu");
                }
            }
        }
        /// <summary>
        /// 相邻钢轨错牙值
        /// </summary>
        public double Xianglinca
        {
            get { return xianglinca; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != xianglinca && value >= 0)
                {
                    Huanyuan.Gengxin(value, xianglinca);
                    xianglinca = value;
                    Ongengxin("Xianglinca");
                }
            }
        }
        /// <summary>
        /// 大小钢轨错牙值
        /// </summary>
        public double Daxiaoca
        {
            get { return daxiaoca; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != daxiaoca && value >= 0)
                {
                    Huanyuan.Gengxin(value, daxiaoca);
                    daxiaoca = value;
                    Ongengxin("Daxiaoca");
                }
            }
        } 
        #endregion

        /// <summary>
        /// Shallow copy that keeps the runtime type. Called on a Zengsibiaozuen row, it returns a
        /// Zengsibiaozuen, which is what Cazao hands back typed as Zengsiwuca.
        /// </summary>
        public object Get()
        {
            return MemberwiseClone();
        }

        #region 序列化|xulie
        /// <summary>
        /// Writes four doubles in a fixed order that Fanxulie reads back in the same order.
        /// Zengsibiaozuen does not override these methods, so its ranges, line code and standard
        /// are not part of the stream.
        /// </summary>
        public virtual void Xulie(Writer w)
        {
            w.Write(huanhe);
            w.Write(yuanqu);
            w.Write(xianglinca);
            w.Write(daxiaoca);
        }

        /// <summary>
        /// Fields are set directly, so stored negative values load unchecked and no change calls
        /// are made.
        /// </summary>
        public virtual void Fanxulie(Reader r)
        {
            huanhe = r.ReadDouble();
            yuanqu = r.ReadDouble();
            xianglinca = r.ReadDouble();
            daxiaoca = r.ReadDouble();
        } 
        #endregion
    }

    /// <summary>
    /// 用于计算查表的参考值
    /// </summary>
    public class SpeedRequirement : Suxinggengxin, IXuliehua
    {
        public SpeedRequirement() { }

        #region 私有变量
        private int xian = 0;
        /// <summary>
        /// Defaults to Inspection, which is 0. Together with speed 120 and radius 800, these
        /// defaults fall in the 0 to 200 speed band and the 451 to 800 radius band of Cazao's
        /// table.
        /// </summary>
        private int biaozuen = MaintenanceCategory.Inspection;
        private double sudu = 120;
        private double r = 800;
        #endregion
        #region 属性
        /// <summary>
        /// 旅客列车的设计速度km/h
        /// </summary>
        public double Sudu
        {
            get { return sudu; }
            set {
                Huanyuan.Bugengxin();
                // The cap of 250 is the top of the speed bands in Cazao's table; values above 250
                // or below 0 are ignored.
                if (value != sudu && value >= 0 && value <= 250)
                {
                    Huanyuan.Gengxin(value, sudu);
                    sudu = value;
                    Ongengxin("Sudu");
                }
            }
        }
        /// <summary>
        /// 曲线半径
        /// </summary>
        public double R
        {
            get { return r; }
            set {
                Huanyuan.Bugengxin();
                // Only negatives are refused, with no upper bound. A radius above Quxian.ZuidaR is
                // therefore kept here, yet it matches no row in Cazao's table.
                if (value != r && value >= 0)
                {
                    Huanyuan.Gengxin(value, r);
                    r = value;
                    Ongengxin("R");
                }
            }
        }
        /// <summary>
        /// 线路状态码
        /// </summary>
        public int Xian
        {
            get { return xian; }
            set
            {
                Huanyuan.Bugengxin();
                // Any non-negative code passes; nothing here checks that a table row uses it.
                if (value != xian && value >= 0)
                {
                    Huanyuan.Gengxin(value, xian);
                    xian = value;
                    Ongengxin("Xian");
                }
            }
        }
        /// <summary>
        /// 作业标准码
        /// </summary>
        public int Biaozuen
        {
            get { return biaozuen; }
            set
            {
                Huanyuan.Bugengxin();
                // Any non-negative code passes, though only 0, 1 and 2 appear in the table.
                if (value != biaozuen && value >= 0)
                {
                    Huanyuan.Gengxin(value, biaozuen);
                    biaozuen = value;
                    Ongengxin("Biaozuen");
                }
            }
        }
        #endregion

        public object Get()
        {
            return MemberwiseClone();
        }

        #region 序列化|xulie
        /// <summary>
        /// Writes two doubles and then two ints, in an order that differs from the field
        /// declarations; Fanxulie reads the same sequence back.
        /// </summary>
        public virtual void Xulie(Writer w)
        {
            w.Write(sudu);
            w.Write(r);
            w.Write(xian);
            w.Write(biaozuen);
        }

        public virtual void Fanxulie(Reader r)
        {
            sudu = r.ReadDouble();
            this.r = r.ReadDouble();
            xian = r.ReadInt32();
            biaozuen = r.ReadInt32();
        }
        #endregion
    }

    /// <summary>
    /// 缩短轨对距和错牙配合表
    /// </summary>
    public class Zengsibiaozuen : Zengsiwuca
    {
        #region 私有变量
        private Fanwei sudufanwei;
        private Fanwei banjingfanwei;
        private int xian;
        private int biaozuen = MaintenanceCategory.Inspection; 
        #endregion
        /// <summary>
        /// The four value arguments are ints, widened to double in the base call; lianxuca becomes
        /// the base's Xianglinca.
        /// </summary>
        internal Zengsibiaozuen(Fanwei sudufanwei, Fanwei banjingfanwei, int xian, int biaozuen, int huanhe, int yuanqu, int lianxuca, int daxiaoca)
            : base(huanhe, yuanqu, lianxuca, daxiaoca)
        {
            this.xian = xian;
            this.sudufanwei = sudufanwei;
            this.biaozuen = biaozuen;
            this.banjingfanwei = banjingfanwei;
        }

        #region 属性
        /// <summary>
        /// 列车最高控制速度
        /// </summary>
        public Fanwei SpeedRange
        {
            // These plain accessors skip Huanyuan and Ongengxin. The table rows are static and
            // shared, so changing a row's property changes every later Cazao lookup.
            get { return sudufanwei; }
            set { sudufanwei = value; }
        }
        /// <summary>
        /// 曲线半径范围
        /// </summary>
        public Fanwei Banjingfanwei
        {
            get { return banjingfanwei; }
            set { banjingfanwei = value; }
        }
        /// <summary>
        /// 线路状态
        /// </summary>
        public int Xian
        {
            get { return xian; }
            set { xian = value; }
        }
        /// <summary>
        /// 作业标准
        /// </summary>
        public int Standard
        {
            get { return biaozuen; }
            set { biaozuen = value; }
        }
        #endregion

        /// <summary>
        /// 查询得到合适缩短轨对距和错牙配合参数表
        /// </summary>
        /// <param name="sudu">旅客列车的最高控制速度km/h</param>
        /// <param name="r">曲线半径</param>
        /// <param name="xian">线路状态</param>
        /// <param name="biaozuen">作业标准码,0作业验收方式,1精查补养,2临时补修</param>
        public static Zengsiwuca Cazao(double sudu, double r, int xian, int biaozuen)
        {
            // The first matching row in array order wins, so if rows overlap, moving a row changes
            // the result. Bands join at whole numbers, so a fractional value is taken up to the
            // next whole number: radius 250.5 falls in 251-350 and speed 200.5 in 201-250, the
            // bands above the ends they pass.
            sudu = Math.Ceiling(sudu);
            // Worked case: speed 150, radius 1000, Zengdaofa and Inspection skip the 0 to 120 row
            // of the 801 band and match its 121 to 200 row, giving 2, 4, 4, 6.
            r = Math.Ceiling(r);
            // As the rows stand, no two rows share overlapping speed and radius bands together
            // with the same line code and standard, so at most one row can match.
            foreach (Zengsibiaozuen item in queseng)
            {
                // Both range ends are inclusive.
                if (sudu >= item.SpeedRange.Xiao && sudu <= item.SpeedRange.Da && r >= item.Banjingfanwei.Xiao && r <= item.Banjingfanwei.Da
                    && xian == item.Xian && biaozuen == item.Standard
                    )
                {
                    // A copy of the row is returned, so property setters on it leave the table
                    // alone for later lookups.
                    return (Zengsiwuca)item.Get();
                }

            }
            // Reached when no row matches, for example speed 260 or radius 30000 after rounding,
            // an unlisted line code or standard, or NaN input, since every comparison with NaN is
            // false. Callers get null, not an exception.
            return null;

        }

        #region 缩短轨对距和错牙配合表
        /// <summary>
        /// The array reference is readonly, but the rows and their properties stay mutable. Rows
        /// are grouped by radius band, each group covering two line codes and three standards. In
        /// every 0 to 200 speed row, the second and third values are twice the first and the fourth
        /// is three times it, as in 6, 12, 12, 18; the 201 to 250 rows do not follow this pattern.
        /// </summary>
        private static readonly Zengsibiaozuen[] queseng = new Zengsibiaozuen[] {                    
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (0,250),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Inspection,6,12,12,18),             
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (0,250),Xunjians.Xian.Qita,MaintenanceCategory.Inspection,6,12,12,18),
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (0,250),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Jingcangbaoyang,7,14,14,21),           
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (0,250),Xunjians.Xian.Qita,MaintenanceCategory.Jingcangbaoyang,8,16,16,24),
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (0,250),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Linsibuxiu,7,14,14,21),              
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (0,250),Xunjians.Xian.Qita,MaintenanceCategory.Linsibuxiu,8,16,16,24),

                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (251,350),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Inspection,5,10,10,15),             
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (251,350),Xunjians.Xian.Qita,MaintenanceCategory.Inspection,5,10,10,15),
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (251,350),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Jingcangbaoyang,6,12,12,18),           
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (251,350),Xunjians.Xian.Qita,MaintenanceCategory.Jingcangbaoyang,7,14,14,21),
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (251,350),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Linsibuxiu,6,12,12,18),              
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (251,350),Xunjians.Xian.Qita,MaintenanceCategory.Linsibuxiu,7,14,14,21),                

                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (351,450),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Inspection,4,8,8,12),             
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (351,450),Xunjians.Xian.Qita,MaintenanceCategory.Inspection,4,8,8,12),
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (351,450),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Jingcangbaoyang,5,10,10,15),           
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (351,450),Xunjians.Xian.Qita,MaintenanceCategory.Jingcangbaoyang,6,12,12,18),
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (351,450),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Linsibuxiu,5,10,10,15),              
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (351,450),Xunjians.Xian.Qita,MaintenanceCategory.Linsibuxiu,6,12,12,18),

                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (451,800),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Inspection,3,6,6,9),             
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (451,800),Xunjians.Xian.Qita,MaintenanceCategory.Inspection,3,6,6,9),
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (451,800),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Jingcangbaoyang,4,8,8,12),           
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (451,800),Xunjians.Xian.Qita,MaintenanceCategory.Jingcangbaoyang,5,10,10,15),
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (451,800),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Linsibuxiu,4,8,8,12),              
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (451,800),Xunjians.Xian.Qita,MaintenanceCategory.Linsibuxiu,5,10,10,15),

                new Zengsibiaozuen(new Fanwei (0,120),new Fanwei (801,Quxian.ZuidaR),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Inspection,3,6,6,9),             
                new Zengsibiaozuen(new Fanwei (0,120),new Fanwei (801,Quxian.ZuidaR),Xunjians.Xian.Qita,MaintenanceCategory.Inspection,3,6,6,9),
                new Zengsibiaozuen(new Fanwei (121,200),new Fanwei (801,Quxian.ZuidaR),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Inspection,2,4,4,6),             
                new Zengsibiaozuen(new Fanwei (121,200),new Fanwei (801,Quxian.ZuidaR),Xunjians.Xian.Qita,MaintenanceCategory.Inspection,2,4,4,6),
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (801,Quxian.ZuidaR),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Jingcangbaoyang,3,6,6,9),           
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (801,Quxian.ZuidaR),Xunjians.Xian.Qita,MaintenanceCategory.Jingcangbaoyang,4,8,8,12),
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (801,Quxian.ZuidaR),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Linsibuxiu,3,6,6,9),              
                new Zengsibiaozuen(new Fanwei (0,200),new Fanwei (801,Quxian.ZuidaR),Xunjians.Xian.Qita,MaintenanceCategory.Linsibuxiu,4,8,8,12),

                new Zengsibiaozuen(new Fanwei (201,250),new Fanwei (0,Quxian.ZuidaR),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Inspection,2,3,4,5),             
                new Zengsibiaozuen(new Fanwei (201,250),new Fanwei (0,Quxian.ZuidaR),Xunjians.Xian.Qita,MaintenanceCategory.Inspection,2,3,4,5),
                new Zengsibiaozuen(new Fanwei (201,250),new Fanwei (0,Quxian.ZuidaR),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Jingcangbaoyang,3,4,5,6),           
                new Zengsibiaozuen(new Fanwei (201,250),new Fanwei (0,Quxian.ZuidaR),Xunjians.Xian.Qita,MaintenanceCategory.Jingcangbaoyang,3,4,5,6),
                new Zengsibiaozuen(new Fanwei (201,250),new Fanwei (0,Quxian.ZuidaR),Xunjians.Xian.Zengdaofa,MaintenanceCategory.Linsibuxiu,5,6,7,8),             
                new Zengsibiaozuen(new Fanwei (201,250),new Fanwei (0,Quxian.ZuidaR),Xunjians.Xian.Qita,MaintenanceCategory.Linsibuxiu,5,6,7,8)                         
            
            };
        #endregion
    }

}

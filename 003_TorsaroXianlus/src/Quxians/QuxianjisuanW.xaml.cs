/*
 * Extends the curve parameters with a line index and four lengths. Each setter accepts only values
 * of zero or more and otherwise follows the inherited pattern of Bugengxin, Gengxin with the new
 * and old values, and an Ongengxin notice. Xulie and Fanxulie append these five values after all
 * of the base class's data, so the two methods must keep the same order.
 */
using System.Windows;

using Wpfs;
using Wpfs.Huanyuans;

using Lys.Jiekou;
using Lys.Xuliehuas;



namespace Torsaro.Xianlus.Quxians
{
    public class Quxianjisuan : Quxiancansu, IXuliehua
    {
        protected int xianlusuoyin;
        protected double dian1zixiancang;
        protected double dian2zixiancang;
        protected double zixian1cang;
        protected double zixian2cang;

        public Quxianjisuan()
        {

        }

        /// <summary>
        /// 线 路 索 引
        /// </summary>
        public int Xianlusuoyin
        {
            get { return xianlusuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                // A negative index is silently ignored and the old one kept; zero is accepted.
                if (value >= 0 && xianlusuoyin != value)
                {
                    Huanyuan.Gengxin(value, xianlusuoyin);
                    xianlusuoyin = value;
                    this.Ongengxin("Xianlusuoyin");
                }
            }
        }

        /// <summary>
        /// 第一点至第一辅线长
        /// </summary>
        public double Dian1zixiancang
        {
            get { return dian1zixiancang; }
            set
            {
                Huanyuan.Bugengxin();
                // Zero is allowed. Negatives and NaN fail the check and leave the old value in
                // place.
                if (value != dian1zixiancang && value >= 0)
                {
                    Huanyuan.Gengxin(value, dian1zixiancang);
                    dian1zixiancang = value;
                    this.Ongengxin("Dian1zixiancang");
                }
            }
        }

        /// <summary>
        /// 第二点至第二辅线长
        /// </summary>
        public double Dian2zixiancang
        {
            get { return dian2zixiancang; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != dian2zixiancang && value >= 0)
                {
                    Huanyuan.Gengxin(value, dian2zixiancang);
                    dian2zixiancang = value;
                    this.Ongengxin("Dian2zixiancang");
                }
            }
        }

        /// <summary>
        /// 第一辅线长
        /// </summary>
        public double Zixian1cang
        {
            get { return zixian1cang; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != zixian1cang && value >= 0)
                {
                    Huanyuan.Gengxin(value, zixian1cang);
                    zixian1cang = value;
                    this.Ongengxin("Zixian1cang");
                }
            }
        }

        /// <summary>
        /// 第二辅线长
        /// </summary>
        public double Zixian2cang
        {
            get { return zixian2cang; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != zixian2cang && value >= 0)
                {
                    Huanyuan.Gengxin(value, zixian2cang);
                    zixian2cang = value;
                    this.Ongengxin("Zixian2cang");
                }
            }
        }

        

        /// <summary>
        /// Runs after every base field has been written, so these five values always come last in
        /// the stream.
        /// </summary>
        public override void Xulie(Writer w)
        {
            base.Xulie(w);
            w.Write(xianlusuoyin);
            w.Write(dian1zixiancang);
            w.Write(dian2zixiancang);
            w.Write(zixian1cang);
            w.Write(zixian2cang);
        }

        public override void Fanxulie(Reader r)
        {
            // The base data must be read first so that the reader is positioned at xianlusuoyin.
            // One Int32 and then four doubles mirror Xulie, and the fields are assigned without
            // notices.
            base.Fanxulie(r);
            xianlusuoyin = r.ReadInt32();
            dian1zixiancang = r.ReadDouble();
            dian2zixiancang = r.ReadDouble();
            zixian1cang = r.ReadDouble();
            zixian2cang = r.ReadDouble();
        }


    }
}

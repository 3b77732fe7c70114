/*
 * Holds the dimensions of one rail profile as read-only doubles that are set once through the
 * internal constructor. Each measurement is exposed twice: as a double rounded to two decimals,
 * and as an int rounded to the nearest whole number with ties going to the even one. A static
 * slot, reachable as SelectedItem inside the assembly and as Xuanze from outside, holds one object
 * shared by all instances. Caxuan and Getcuangti each return a new GangguicicuenW window; Caxuan
 * passes true to its constructor and Getcuangti passes nothing.
 */
using System;

namespace Torsaro.Xianlus.Gangguis
{
    /// <summary>
    /// 钢轨尺寸
    /// </summary>
    /// <remarks>
    /// 钢轨尺寸的参考：http://baike.baidu.com/view/1887357.htm
    ///                 http://www.sinosteel.com/columns/flat/guijvyongdaquan/guijvyongdaquan1.php
    /// </remarks>
    public class Gangguicicuen : Lys.Jiekou.IGetcuangti
    {
        #region 属性
        /// <summary>
        ///钢轨型号，kg/m
        /// </summary>
        public int Xinghao
        {
            get
            {
                return this.xinghao;
            }
        }
        /// <summary>
        ///钢轨高度，mm
        /// </summary>
        public double Height
        {
            get
            {
                // Math.Round with a digit count keeps two decimals, so a stored 140.456 reads back
                // as 140.46; the stored field keeps full precision.
                return Math.Round(this.guigao, 2);
            }
        }
        public int Guigaozengsu
        {
            get
            {
                // Rounding happens before the int cast, so 152.7 gives 153 instead of being
                // truncated to 152. Ties go to the even neighbour, so 152.5 gives 152 and 153.5
                // gives 154.
                return (int)Math.Round(this.guigao, MidpointRounding.ToEven);
            }
        }
        /// <summary>
        ///底宽，mm
        /// </summary>
        public double Dikuan
        {
            get
            {
                return Math.Round(this.dikuan, 2);
            }
        }
        public int Dikuanzengsu
        {
            get
            {
                return (int)Math.Round(this.dikuan, MidpointRounding.ToEven);
            }
        }
        /// <summary>
        ///头宽，mm
        /// </summary>
        public double Toukuan
        {
            get
            {
                return Math.Round(this.touKuan, 2);
            }
        }
        public int Toukuanzengsu
        {
            get
            {
                return (int)Math.Round(this.touKuan, MidpointRounding.ToEven);
            }
        }
        /// <summary>
        ///腰高，mm
        /// </summary>
        public double WebHeight
        {
            get
            {
                return Math.Round(this.yaogao, 2);
            }
        }
        public int RoundedWebHeight
        {
            get
            {
                return (int)Math.Round(this.yaogao, MidpointRounding.ToEven);
            }
        }
        /// <summary>
        ///头高（头宽高），mm
        /// </summary>
        public double Tougao
        {
            get
            {
                return Math.Round(this.tougao, 2);
            }
        }
        public int Tougaozengsu
        {
            get
            {
                return (int)Math.Round(this.tougao, MidpointRounding.ToEven);
            }
        }
        /// <summary>
        ///底高（底宽高），mm
        /// </summary>
        public double Digao
        {
            get
            {
                return Math.Round(this.digao, 2);
            }
        }
        public int Digaozengsu
        {
            get
            {
                return (int)Math.Round(this.digao, MidpointRounding.ToEven);
            }
        }
        /// <summary>
        /// 腰厚，mm
        /// </summary>
        public double WebThickness
        {
            get
            {
                return Math.Round(this.yaohou, 2);
            }
        }
        public int RoundedWebThickness
        {
            get
            {
                return (int)Math.Round(this.yaohou, MidpointRounding.ToEven);
            }
        }
        /// <summary>
        ///面积，mm^2
        /// </summary>
        public double Mianji
        {
            get
            {
                return Math.Round(this.mianji, 2);
            }
        }
        public int Mianjizengsu
        {
            get
            {
                return (int)Math.Round(this.mianji, MidpointRounding.ToEven);
            }
        }
        /// <summary>
        ///总量，kg/m
        /// </summary>
        public double Zongliang
        {
            get
            {
                return Math.Round(this.zongliang, 2);
            }
        }
        public int Zongliangzengsu
        {
            get
            {
                return (int)Math.Round(this.zongliang, MidpointRounding.ToEven);
            }
        }

        /// <summary>
        ///钢轨型号，kg/m
        /// </summary>
        private readonly int xinghao;
        private readonly double guigao;
        private readonly double dikuan;
        private readonly double touKuan;
        private readonly double tougao;
        private readonly double yaogao;
        private readonly double digao;
        private readonly double yaohou;
        private readonly double mianji;
        private readonly double zongliang;
        #endregion

        #region 方法

        /// <summary>
        /// Being private, this constructor stops code outside the class from creating an instance
        /// with all dimensions zero. Every usable instance comes through the internal constructor.
        /// </summary>
        private Gangguicicuen()
        {

        }
        /// <summary>
        /// The argument order differs from the property order: tougao comes before yaogao and
        /// digao. All nine measurements are doubles, so passing two of them in swapped order still
        /// compiles and silently stores wrong values.
        /// </summary>
        internal Gangguicicuen( int xinghao, double guigao, double dikuan, double toukuan, double tougao,  double yaogao,double digao
            , double yaohou, double mianji, double zongliang )
        {
            this.xinghao = xinghao;
            this.guigao = guigao;
            this.dikuan = dikuan;
            this.touKuan = toukuan;
            this.tougao = tougao;
            this.yaogao = yaogao;
            this.digao = digao;
            this.yaohou = yaohou;
            this.mianji = mianji;
            this.zongliang = zongliang;
        }

        /// <summary>
        /// Returns a new, unshown window built with the true flag. Getcuangti builds the same
        /// window type without that argument.
        /// </summary>
        public static System.Windows.Window Caxuan()
        {
            return new GangguicicuenW( true );
        }
        /// <summary>
        /// A single static value shared by every instance and by Xuanze. It stays set until
        /// something assigns it again.
        /// </summary>
        internal static object SelectedItem;
        public static object Xuanze
        {
            get
            {
                return Gangguicicuen.SelectedItem;
            }
            set
            {
                Gangguicicuen.SelectedItem = value;
            }
        }
        /// <summary>
        /// Satisfies IGetcuangti by returning a new window on every call. This instance's own
        /// dimensions are not passed to it.
        /// </summary>
        public object Getcuangti()
        {
            return new GangguicicuenW();
        }
        #endregion
    }
}

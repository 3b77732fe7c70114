/*
 * Holds one fastener layout: a rail type, a gauge, and for each rail an inner and an outer spacing
 * plus optional "seat" spacings, all exposed read-only. Instances are made only inside the
 * assembly, through two internal constructors. Getcuangti returns a new JointWindow on every call.
 */
using Lys.Jiekou;
using Lys.Xuliehuas;

namespace Torsaro.Xianlus.Lingpeis
{
    /// <summary>
    /// 扣件组合
    /// </summary>
    public class FastenerAssembly : IGetcuangti
    {
        private int guiju;//轨距
        private int zuonei;
        private int zuoneizuo;
        private int zuowai;
        private int zuowaizuo;
        private int younei;
        private int youneizuo;
        private int youwai;
        private int youwaizuo;
        /// <summary>
        /// Both internal constructors overwrite this field, so the default of 60 remains only on an
        /// instance built through the private constructor.
        /// </summary>
        private int ganggui = 60;//钢轨
        private FastenerAssembly()
        {

        }
        /// <summary>
        /// The parameters run outer, inner for the left rail and then inner, outer for the right,
        /// which differs from the order of the fields. All of them are int, so a swapped argument
        /// still compiles. The four seat fields stay 0.
        /// </summary>
        internal FastenerAssembly(int ganggui, int guiju, int zuowai, int zuonei, int younei, int youwai)
        {
            this.ganggui = ganggui;
            this.guiju = guiju;
            this.zuonei = zuonei;
            this.zuowai = zuowai;
            this.younei = younei;
            this.youwai = youwai;
        }
        /// <summary>
        /// The parameters run from the left rail's outer seat inward to the centre, then outward to
        /// the right rail's outer seat.
        /// </summary>
        internal FastenerAssembly(int ganggui, int guiju, int zuowaizuo, int zuowai, int zuonei, int zuoneizuo, int youneizuo, int younei, int youwai, int youwaizuo)
        {
            this.ganggui = ganggui;
            this.guiju = guiju;
            this.zuonei = zuonei;
            this.zuoneizuo = zuoneizuo;
            this.zuowai = zuowai;
            this.zuowaizuo = zuowaizuo;
            this.younei = younei;
            this.youneizuo = youneizuo;
            this.youwai = youwai;
            this.youwaizuo = youwaizuo;
        }
        #region 属性
        /// <summary>
        /// 获取扣条类型
        /// </summary>
        public int Ganggui
        {
            get { return ganggui; }
        }
        /// <summary>
        /// 获取扣条对应轨距
        /// </summary>
        public int Gauge
        {
            get { return guiju; }
        }
        /// <summary>
        /// 获取左轨扣件内侧间距
        /// </summary>
        public int LeftInner
        {
            get { return zuonei; }
        }
        /// <summary>
        /// 获取左轨扣件内侧弯曲间距
        /// </summary>
        public int LeftInnerSeat
        {
            get { return zuoneizuo; }
        }
        /// <summary>
        /// 获取左轨扣件外侧间距
        /// </summary>
        public int LeftOuter
        {
            get { return zuowai; }
        }
        /// <summary>
        /// 获取左轨扣件外侧弯曲间距
        /// </summary>
        public int LeftOuterSeat
        {
            get { return zuowaizuo; }
        }
        /// <summary>
        /// 获取右轨内侧间距
        /// </summary>
        public int RightInner
        {
            get { return younei; }
        }
        /// <summary>
        /// 获取右轨内侧弯曲间距
        /// </summary>
        public int RightInnerSeat
        {
            get { return youneizuo; }
        }
        /// <summary>
        /// 获取右轨扣件外侧间距
        /// </summary>
        public int RightOuter
        {
            get { return youwai; }
        }
        /// <summary>
        /// 获取右轨扣件外侧弯曲间距
        /// </summary>
        public int RightOuterSeat
        {
            get { return youwaizuo; }
        }
        /// <summary>
        /// 获取组件容器
        /// </summary>
        /// <returns></returns>
        public object Getcuangti()
        {
            return new JointWindow();
        }
        #endregion

    }
}

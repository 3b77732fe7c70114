/*
 * Holds five FanweiD ranges used by the curve calculations. Each range setter first calls
 * Huanyuan.Bugengxin, then silently drops a null value, the current instance, or a value that
 * fails its range check. An accepted value is passed to Huanyuan.Gengxin together with the old
 * one, stored, and announced through Ongengxin. Get makes a copy that owns its own range objects.
 * Xulie and Fanxulie write and read the five ranges after the base data, in one fixed order.
 */
using Xulie = Lys.Xuliehuas;
using Huanyuans = Wpfs.Huanyuans;
using Wpfs;

namespace Torsaro.Xianlus.Quxians
{
    /// <summary>
    /// 曲线范围
    /// </summary>
    public class Quxianfanwei : Quxianjisuan, Xulie::IXuliehua
    {

        #region 属性
        /// <summary>
        /// 圆曲线半径适用范围(m)，适用范围满值为[Quxian.ZuixiaoR, Quxian.ZuidaR]
        /// </summary>
        public FanweiD Banjingfanwei
        {
            set
            {
                Huanyuans.Huanyuan.Bugengxin();
                // Bugengxin has already run at this point even when the setter returns here, so it
                // runs on every assignment, accepted or not.
                if (this.banjingfanwei == value || value == null)
                    return;
                // A range outside [ZuixiaoR, ZuidaR] is refused before Gengxin runs, so nothing is
                // recorded for it.
                if (value.Xiao < Quxian.ZuixiaoR || value.Da > Quxian.ZuidaR) return;

                // Gengxin receives the new range and the old one before the field changes. Once
                // the field is overwritten the old range can no longer be reached from here.
                Huanyuans.Huanyuan.Gengxin(value, this.banjingfanwei);
                this.banjingfanwei = value;
                this.Ongengxin("Banjingfanwei");
            }
            get
            {
                return this.banjingfanwei;
            }
        }
        /// <summary>
        /// 缓和曲线Ⅰ适用范围(m)，适用范围满值为[0, 500]
        /// </summary>
        public FanweiD Huanhe1fanwei
        {
            set
            {
                Huanyuans.Huanyuan.Bugengxin();
                if (this.huanhe1fanwei == value || value == null)
                    return;
                // The lower end must be zero or more, and both ends must be multiples of 10. For
                // example [20, 150] is accepted, while [15, 150] and [20, 155] are ignored without
                // any error.
                if (value.Xiao < 0 || value.Xiao % 10 != 0 || value.Da % 10 != 0) return;

                Huanyuans.Huanyuan.Gengxin(value, this.huanhe1fanwei);
                this.huanhe1fanwei = value;
                this.Ongengxin("Huanhe1fanwei");
            }
            get
            {
                return this.huanhe1fanwei;
            }
        }
        /// <summary>
        /// 缓和曲线Ⅱ适用范围(m)，适用范围满值为[0, 500]
        /// </summary>
        public FanweiD Huanhe2fanwei
        {
            set
            {
                Huanyuans.Huanyuan.Bugengxin();
                if (this.huanhe2fanwei == value || value == null)
                    return;
                // Applies the same check as Huanhe1fanwei: both ends must be multiples of 10 and
                // the lower end must not be negative.
                if (value.Xiao < 0 || value.Xiao % 10 != 0 || value.Da % 10 != 0) return;

                Huanyuans.Huanyuan.Gengxin(value, this.huanhe2fanwei);
                this.huanhe2fanwei = value;
                this.Ongengxin("Huanhe2fanwei");
            }
            get
            {
                return this.huanhe2fanwei;
            }
        }
        /// <summary>
        /// 两曲线缩短的最大值(m)，两曲线缩短的最大范围为[0, 1000]
        /// </summary>
        public FanweiD Zixian1fanwei
        {
            set
            {
                Huanyuans.Huanyuan.Bugengxin();
                if (this.zixian1fanwei == value || value == null)
                    return;
                // As in the curve-range setters, a negative lower end is rejected before Gengxin
                // runs, so nothing is recorded for it.
                if (value.Xiao < 0) return;

                Huanyuans.Huanyuan.Gengxin(value, this.zixian1fanwei);
                this.zixian1fanwei = value;
                this.Ongengxin("Zixian1fanwei");
            }
            get
            {
                return this.zixian1fanwei;
            }
        }
        /// <summary>
        /// 线间距值(m)
        /// </summary>
        public FanweiD Zixian2fanwei
        {
            set
            {
                Huanyuans.Huanyuan.Bugengxin();
                if (this.zixian2fanwei == value || value == null)
                    return;
                // Only the lower end is checked; any upper end passes.
                if (value.Xiao < 0) return;

                Huanyuans.Huanyuan.Gengxin(value, this.zixian2fanwei);
                this.zixian2fanwei = value;
                this.Ongengxin("Zixian2fanwei");
            }
            get
            {
                return this.zixian2fanwei;
            }
        }
        /// <summary>
        /// 圆曲线半径适用范围(m)
        /// </summary>
        protected FanweiD banjingfanwei = new FanweiD(Quxian.ZuixiaoR, Quxian.ZuidaR);
        /// <summary>
        /// 缓和曲线Ⅰ适用范围(m)
        /// </summary>
        protected FanweiD huanhe1fanwei = new FanweiD(0, 500);
        /// <summary>
        /// 缓和曲线Ⅱ适用范围(m)
        /// </summary>
        protected FanweiD huanhe2fanwei = new FanweiD(0, 500);
        /// <summary>
        /// 两曲线缩短的最大值(m)
        /// </summary>
        protected FanweiD zixian1fanwei = new FanweiD(0, 1000);
        /// <summary>
        /// 线间距值(m)
        /// </summary>
        protected FanweiD zixian2fanwei = new FanweiD(0, 1000);
        #endregion

        #region 方法
        /// <summary>
        /// The argument must be a Quxianfanwei. For any other type q is null, and the first field
        /// access throws NullReferenceException. Fields are assigned directly, so no setter checks,
        /// Gengxin or Ongengxin run.
        /// </summary>
        protected virtual void Set( object @set )
        {
            Quxianfanwei q = @set as Quxianfanwei;
            this.banjingfanwei = ( FanweiD )q.banjingfanwei.Get( );
            this.huanhe1fanwei = ( FanweiD )q.huanhe1fanwei.Get( );
            this.huanhe2fanwei = ( FanweiD )q.huanhe2fanwei.Get( );
            this.zixian1fanwei = ( FanweiD )q.zixian1fanwei.Get( );
            this.zixian2fanwei = ( FanweiD )q.zixian2fanwei.Get( );
        }

        /// <summary>
        /// MemberwiseClone leaves the clone pointing at this object's FanweiD instances. Set then
        /// replaces each one with its own copy, so editing a range on the copy does not change the
        /// original. Set is virtual, so a subclass override also runs here.
        /// </summary>
        public override object Get()
        {
            Quxianfanwei q = this.MemberwiseClone() as Quxianfanwei;
            q.Set(this);
            return q;
        }

        /// <summary>
        /// The write order is base data, then radius, easement I, easement II, then the two zixian
        /// ranges. Fanxulie must read in exactly this order, or each value lands in the wrong
        /// range.
        /// </summary>
        public override void Xulie(Xulie::Writer w)
        {
            base.Xulie(w);
            this.banjingfanwei.Xulie(w);
            this.huanhe1fanwei.Xulie(w);
            this.huanhe2fanwei.Xulie(w);
            this.zixian1fanwei.Xulie(w);
            this.zixian2fanwei.Xulie(w);
        }
        /// <summary>
        /// Each range is refilled in place on the existing FanweiD object, so setter validation and
        /// change notices are bypassed.
        /// </summary>
        public override void Fanxulie(Xulie::Reader r)
        {
            base.Fanxulie(r);
            this.banjingfanwei.Fanxulie(r);
            this.huanhe1fanwei.Fanxulie(r);
            this.huanhe2fanwei.Fanxulie(r);
            this.zixian1fanwei.Fanxulie(r);
            this.zixian2fanwei.Fanxulie(r);
        }
        #endregion
    }
}

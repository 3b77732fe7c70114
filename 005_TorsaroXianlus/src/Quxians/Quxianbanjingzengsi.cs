/*
 * Computes a curve's radius from a chord length and a measured value, or that value from the
 * radius, and shows the result only when it falls inside the Quxian limits. Setting Isjisuan to
 * true runs Jisuan; Xuanxiangsuoyin picks the direction of the calculation, and Kesi turns
 * isjisuan into a WPF visibility. Each setter calls Huanyuan.Bugengxin first and calls
 * Huanyuan.Gengxin only when the value is really changed.
 */
using System;
using System.Windows;
using Wpfs.Huanyuans;
using Lys.Jiekou;

namespace Torsaro.Xianlus.Quxians
{
    public class Quxianbanjingzengsi : Quxiancansu, IGetcuangti
    {
        protected int xuanxiangsuoyin=0;
        /// <summary>
        /// There is no range check: Jisuan here acts only on 0 and 1, and Quxianzuangwei reads
        /// values up to 6.
        /// </summary>
        public int Xuanxiangsuoyin
        {
            get { return xuanxiangsuoyin; }
            set {
                Huanyuan.Bugengxin();
                if (value != xuanxiangsuoyin)
                {
                    Huanyuan.Gengxin(value, xuanxiangsuoyin);
                    xuanxiangsuoyin = value;
                    Ongengxin("Xuanxiangsuoyin");
                }
            }
        }
        protected double xiancang = 20;
        /// <summary>
        /// 严格大于0
        /// </summary>
        public double Xiancang
        {
            get { return xiancang; }
            set {
                Huanyuan.Bugengxin();
                // A value of 0 or below, NaN, or the current value changes nothing, but Bugengxin
                // has already run.
                if (xiancang != value && value > 0)
                {
                    Huanyuan.Gengxin(value, xiancang);
                    xiancang = value;
                    Ongengxin("Xiancang");
                }
            }
        }
        public virtual object Getcuangti()
        {
            return new QuxianbanjingzengsiW();
        }
        bool isjisuan = false;
        public bool Isjisuan
        {
            get { return isjisuan; }
            // The setter notifies Kesi rather than Isjisuan, because Jisuan may set isjisuan back
            // to false when its result is out of range, which makes Kesi Collapsed again.
            set
            {
                isjisuan = value;
                if (value)
                {
                    Jisuan();
                }
                Ongengxin("Kesi");
            }
        }
        public Visibility Kesi
        {
            get
            {
                if (!isjisuan)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
        protected virtual void Jisuan()
        {
            if (xuanxiangsuoyin == 0)
            {
                // Example: xiancang 20 and zengsi 50 give 20·20/(8·50)·1000 = 1000, and R is set
                // only if this lies within ZuixiaoR..ZuidaR.
                double result = Math.Round(xiancang * xiancang / (8 * zengsi) * 1000, 4);
                if (result < Quxian.ZuixiaoR || result > Quxian.ZuidaR)
                {
                    isjisuan = false;
                    return;
                }
                this.R = result;
            }
            else if (xuanxiangsuoyin == 1)
            {
                // This is the option 0 formula solved the other way and rounded to one decimal. A
                // result outside ZuixiaoFc..ZuidaFc clears isjisuan and leaves Zengsi unchanged.
                double result = Math.Round( xiancang * xiancang / (8 * r) * 1000,1);
                if (result < Quxian.ZuixiaoFc || result > Quxian.ZuidaFc)
                {
                    isjisuan = false;
                    return;
                }
                this.Zengsi = result;
            }
        }
    }
}

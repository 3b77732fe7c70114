/*
 * Computes two results from a temperature difference and a cross-section value. Changing Wenduca,
 * Gangguiduanmian or Jiemiansuoyin sets Isjisuan to false, which clears both results to null.
 * Setting Isjisuan to true runs Jisuan to fill them in again. Canjisuan is the inverse of
 * Isjisuan, and Getcuangti returns a new WenduliW on each call.
 */
using Lys.Jiekou;
using Wpfs;
using Huanyuans = Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Wufeng {
    /// <summary>
    /// 轨温类
    /// </summary>
    public class Wenduli : Suxinggengxin, IGetcuangti {
        private double wenduca;
        private double gangguiduanmian = 77.45;
        private int jiemiansuoyin = 11;
        /// <summary>
        /// The results start at 0 rather than null, and stay that way until the first input change
        /// clears them.
        /// </summary>
        private double? wenduli = 0, wenduyingli = 0;
        private bool isjisuan = false;

        public double Wenduca {
            get { return this.wenduca; }
            set {
                Huanyuans.Huanyuan.Bugengxin();
                // Rejects only double.MinValue and NaN, since NaN fails the greater-than test;
                // negative differences are accepted.
                if (value != this.wenduca && value > double.MinValue) {
                    Huanyuans.Huanyuan.Gengxin(value, this.wenduca);
                    this.wenduca = value;
                    Ongengxin("Wenduca");
                    Isjisuan = false;
                }
            }
        }
        public double Gangguiduanmian {
            get { return this.gangguiduanmian; }
            set {
                Huanyuans.Huanyuan.Bugengxin();
                if (value != this.gangguiduanmian && value > 0) {
                    Huanyuans.Huanyuan.Gengxin(value, this.gangguiduanmian);
                    this.gangguiduanmian = value;
                    this.Ongengxin("Gangguiduanmian");
                    this.Isjisuan = false;
                }
            }
        }
        /// <summary>
        /// Jisuan does not read this index, so changing it only clears the results.
        /// </summary>
        public int Jiemiansuoyin {
            get { return this.jiemiansuoyin; }
            set {
                Huanyuans.Huanyuan.Bugengxin();
                if (value != this.jiemiansuoyin) {
                    Huanyuans.Huanyuan.Gengxin(value, this.jiemiansuoyin);
                    this.jiemiansuoyin = value;

                    this.Ongengxin("Jiemiansuoyin");
                    this.Isjisuan = false;
                }
            }
        }
        /// <summary>
        /// The private setter raises the change notification on every assignment, even when the
        /// value is the same.
        /// </summary>
        public double? Wendulizi {
            get { return this.wenduli; }
            private set {
                this.wenduli = value;
                this.Ongengxin("Wendulizi");
            }
        }
        public double? Wenduyingli {
            get {
                return this.wenduyingli;
            }
            private set {
                this.wenduyingli = value;
                this.Ongengxin("Wenduyingli");
            }
        }
        /// <summary>
        /// Notifies under the name Canjisuan, the property that reads this flag. When set to true,
        /// Jisuan runs before the flag itself is stored.
        /// </summary>
        public bool Isjisuan {
            get { return isjisuan; }
            set {
                if (value != this.isjisuan) {
                    if (value) {
                        this.Jisuan();
                    } else {
                        this.Wendulizi = null;
                        this.Wenduyingli = null;
                    }
                    this.isjisuan = value;
                    this.Ongengxin("Canjisuan");
                }
            }
        }
        internal void Jisuan() {

            // Example: a Wenduca of 30 with the default 77.45 gives 0.248 × 30 × 77.45 ≈ 576.23
            // here and 30 × 2.48 = 74.4 below.
            this.Wendulizi = 0.248 * this.wenduca * this.Gangguiduanmian;
            this.Wenduyingli = this.wenduca * 2.48;
        }
        #region IGetcuangti 成员

        public bool Canjisuan {
            get { return !isjisuan; }

        }
        public object Getcuangti() {
            return new WenduliW();
        }

        #endregion
    }
}

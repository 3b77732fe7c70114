/*
 * Holds one editable row of numeric, text and point values. Each value sits behind a property
 * whose setter filters the new value, hands the new and old values to Huanyuan.Gengxin, and then
 * raises Ongengxin with the property name. Most setters call Huanyuan.Bugengxin first. A setter
 * silently ignores a value that equals the current one or falls outside its range, so a rejected
 * assignment neither throws nor notifies. Xulie and Fanxulie move every field through Writer and
 * Reader in one fixed order, including the three fields that have no property. Get produces a copy
 * whose two Dian members are copied separately.
 */
using Lys.Xuliehuas;
using Wpfs;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Gangguis
{
    internal class Mohaopeiguihang : Suxinggengxin, IXuliehua
    {
        /// <summary>
        /// Huanyuan.Bugengxin is called before the check, so it runs even when the value is
        /// unchanged or rejected. The only value refused here is long.MinValue.
        /// </summary>
        public long Guihao
        {
            get { return guihao; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != guihao && value > long.MinValue)
                {
                    Huanyuan.Gengxin(value, guihao);
                    guihao = value;
                    Ongengxin(nameof(Guihao));
                }
            }
        }
        /// <summary>
        /// Both bounds come from Ganggui and are inclusive. A value below Zuixiaoguifeng or above
        /// Zuidaguifeng leaves guifeng untouched, and so does NaN, because it fails both
        /// comparisons. The starting value of 10 is set by the field initializer and never passes
        /// this check.
        /// </summary>
        public double Guifeng
        {
            get { return guifeng; }
            set
            {
                Huanyuan.Bugengxin();
                if (guifeng != value && value >= Ganggui.Zuixiaoguifeng && value <= Ganggui.Zuidaguifeng)
                {
                    Huanyuan.Gengxin(value, guifeng);
                    guifeng = value;
                    Ongengxin(nameof(Guifeng));
                }
            }
        }
        /// <summary>
        /// Uses the same inclusive Ganggui bounds as Guifeng, but on its own field, so the two
        /// values can differ.
        /// </summary>
        public double Xinguifeng
        {
            get { return xinguifeng; }
            set
            {
                Huanyuan.Bugengxin();
                if (xinguifeng != value && value >= Ganggui.Zuixiaoguifeng && value <= Ganggui.Zuidaguifeng)
                {
                    Huanyuan.Gengxin(value, xinguifeng);
                    xinguifeng = value;
                    Ongengxin(nameof(Xinguifeng));
                }
            }
        }
        /// <summary>
        /// double.MinValue, negative infinity and NaN all fail value &gt; double.MinValue and are
        /// dropped. Positive infinity passes and is stored.
        /// </summary>
        public double Xiaguiyi
        {
            get { return xiaguiyi; }
            set
            {
                Huanyuan.Bugengxin();
                if (xiaguiyi != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, xiaguiyi);
                    xiaguiyi = value;
                    Ongengxin(nameof(Xiaguiyi));
                }
            }
        }
        /// <summary>
        /// Uses the same filter as Xiaguiyi: only double.MinValue, negative infinity and NaN are
        /// refused.
        /// </summary>
        public double Guicang
        {
            get { return guicang; }
            set
            {
                Huanyuan.Bugengxin();
                if (guicang != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, guicang);
                    guicang = value;
                    Ongengxin(nameof(Guicang));
                }
            }
        }
        /// <summary>
        /// Uses the same filter as Xiaguiyi, and the change is passed to Huanyuan.Gengxin before it
        /// is stored.
        /// </summary>
        public double Jiasecang
        {
            get { return jiasecang; }
            set
            {
                Huanyuan.Bugengxin();
                if (jiasecang != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, jiasecang);
                    jiasecang = value;
                    Ongengxin(nameof(Jiasecang));
                }
            }
        }
        /// <summary>
        /// Uses the same filter as Xiaguiyi. The field is internal, so code in the assembly can
        /// also change it without any notification.
        /// </summary>
        public double Xinguicang
        {
            get { return xinguicang; }
            set
            {
                Huanyuan.Bugengxin();
                if (xinguicang != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, xinguicang);
                    xinguicang = value;
                    Ongengxin(nameof(Xinguicang));
                }
            }
        }
        /// <summary>
        /// Uses the same filter as Xiaguiyi.
        /// </summary>
        public double Xiangcuo
        {
            get { return xiangcuo; }
            set
            {
                Huanyuan.Bugengxin();
                if (xiangcuo != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, xiangcuo);
                    xiangcuo = value;
                    Ongengxin(nameof(Xiangcuo));
                }
            }
        }
        /// <summary>
        /// The setter is internal and never calls Huanyuan.Gengxin, so a change is notified but not
        /// handed to Huanyuan. Any differing value is accepted, and assigning NaN notifies every
        /// time because NaN != NaN.
        /// </summary>
        public double Xiangca
        {
            get { return xiangca; }
            internal set
            {
                Huanyuan.Bugengxin();
                if (xiangca != value)
                {
                    xiangca = value;
                    Ongengxin(nameof(Xiangca));
                }
            }
        }
        /// <summary>
        /// There is no equality or null check. Every assignment, even of the same string or of
        /// null, goes to Gengxin and raises a notification.
        /// </summary>
        public string Beizu
        {
            get { return beizu; }
            set
            {
                Huanyuan.Bugengxin();
                Huanyuan.Gengxin(value, beizu);
                beizu = value;
                Ongengxin(nameof(Beizu));
            }
        }
        /// <summary>
        /// Works like Beizu: repeated or null assignments are still passed to Gengxin and notified.
        /// </summary>
        public string Biaoji
        {
            get { return biaoji; }
            set
            {
                Huanyuan.Bugengxin();
                Huanyuan.Gengxin(value, biaoji);
                biaoji = value;
                Ongengxin(nameof(Biaoji));
            }
        }
        /// <summary>
        /// A null value is ignored, which keeps this field usable by Get, Xulie and Fanxulie, since
        /// they call methods on it without checking for null. Whether a new value counts as
        /// different is decided by Dian's != operator.
        /// </summary>
        public Dian Cuimo
        {
            get { return cuimo; }
            set
            {
                Huanyuan.Bugengxin();
                if (cuimo != value && value != null)
                {
                    Huanyuan.Gengxin(value, cuimo);
                    cuimo = value;
                    Ongengxin(nameof(Cuimo));
                }
            }
        }
        /// <summary>
        /// Follows the same rule as Cuimo: null is ignored, so Get and the serializers can call
        /// into cemo directly.
        /// </summary>
        public Dian Cemo
        {
            get { return cemo; }
            set
            {
                Huanyuan.Bugengxin();
                if (cemo != value && value != null)
                {
                    Huanyuan.Gengxin(value, cemo);
                    cemo = value;
                    Ongengxin(nameof(Cemo));
                }
            }
        }
        /// <summary>
        /// The current and new values must both lie in 1..3 and must differ, and
        /// Mohaopeigui.peigui.Tongjixuanze(old, new) must return true. That call is only reached
        /// once the range checks pass. For example, 1 to 2 goes ahead only if Tongjixuanze(1, 2)
        /// agrees. Because the current value is checked as well, a row still at its default 0
        /// cannot be changed through this property.
        /// </summary>
        public int Xuanze
        {
            get { return xuanze; }
            set
            {
                Huanyuan.Bugengxin();
                if (xuanze != value && xuanze > 0 && xuanze < 4 && value > 0 && value < 4 && Mohaopeigui.peigui.Tongjixuanze(xuanze, value))
                {
                    Huanyuan.Gengxin(value, xuanze);
                    xuanze = value;
                    Ongengxin(nameof(Xuanze));
                }
            }
        }
        /// <summary>
        /// Writes the same xuanze field with no range check, no Tongjixuanze call and no Huanyuan
        /// calls. It raises the notification under the name Xuanze, not Xinxuanze. It can therefore
        /// set values that Xuanze refuses, such as moving off the default 0.
        /// </summary>
        public int Xinxuanze
        {
            get { return xuanze; }
            set
            {
                if (xuanze != value)
                {
                    xuanze = value;
                    Ongengxin(nameof(Xuanze));
                }
            }
        }
        /// <summary>
        /// MemberwiseClone copies each field by value. The two Dian references are then replaced by
        /// what each one's own Get returns, instead of pointing at this row's instances. The
        /// strings stay shared, which is fine because they are immutable.
        /// </summary>
        internal object Get()
        {
            var r = MemberwiseClone() as Mohaopeiguihang;
            r.cemo = cemo.Get() as Dian;
            r.cuimo = cuimo.Get() as Dian;
            return r;
        }
        public void Xulie(Writer w)
        {
            // This write order is the stored format. Fanxulie reads the same fields in the same
            // order, with the two Dian objects embedded in the middle. Adding, removing or
            // reordering a field means changing both methods together, and data written in the old
            // layout will no longer read back.
            w.Write(guihao);
            w.Write(guifeng);
            w.Write(xinguifeng);
            w.Write(guicang);
            w.Write(xinguicang);
            w.Write(baoliuxiangca);
            w.Write(xinleiji);
            cuimo.Xulie(w);
            cemo.Xulie(w);
            w.Write(xuanze);
            w.Write(xiangcuo);
            w.Write(xiangca);
            w.Write(xiaguiyi);
            w.Write(biaoji);
            w.Write(beizu);
            w.Write(suoyin);
            w.Write(jiasecang);
        }
        public void Fanxulie(Reader r)
        {
            // Fields are assigned directly, not through the setters, so restored values skip range
            // checks, Huanyuan and notifications. cuimo and cemo are filled in place, which relies
            // on the instances created by the field initializers.
            guihao = r.ReadInt64();
            guifeng = r.ReadDouble();
            xinguifeng = r.ReadDouble();
            guicang = r.ReadDouble();
            xinguicang = r.ReadDouble();
            baoliuxiangca = r.ReadDouble();
            xinleiji = r.ReadDouble();
            cuimo.Fanxulie(r);
            cemo.Fanxulie(r);
            xuanze = r.ReadInt32();
            xiangcuo = r.ReadDouble();
            xiangca = r.ReadDouble();
            xiaguiyi = r.ReadDouble();
            biaoji = r.ReadString();
            beizu = r.ReadString();
            suoyin = r.ReadInt32();
            jiasecang = r.ReadDouble();
        }

        long guihao;
        /// <summary>
        /// These starting values are set without the setter's Ganggui range check.
        /// </summary>
        double guifeng = 10;
        double xinguifeng = 10;
        double xiaguiyi;
        internal double baoliuxiangca;
        double xinleiji;
        double guicang;
        double jiasecang;
        internal double xinguicang;
        double xiangcuo;
        internal double xiangca;
        internal Dian cuimo = new Dian();
        internal Dian cemo = new Dian();
        string beizu;
        string biaoji;
        int xuanze;
        /// <summary>
        /// suoyin has no property and starts at 10000. It is persisted by Xulie and Fanxulie and is
        /// otherwise reachable only through internal access.
        /// </summary>
        internal int suoyin = 10000;
    }
}

/*
 * Holds six rail-gap totals as left/right pairs and raises a change notification whenever one
 * actually changes. It has no undo hooks of its own. Get returns a field-by-field copy, and Xulie
 * and Fanxulie store the six values in one fixed order.
 */
using Lys.Xuliehuas;

namespace Torsaro.Xianlus.Gangguis
{
    /// <summary>
    /// 调整轨缝合计
    /// </summary>
    internal class Tiaozengguifengheji : Wpfs.Suxinggengxin, IXuliehua
    {
        double zuohe;//左轨轨缝合计
        double youhe;//右轨轨缝合计
        double zuojihe;
        double youjihe;
        double zuoca;
        double youca;
        public double Zuohe
        {
            get { return zuohe; }
            set
            {
                // The value is stored only when it differs and is greater than double.MinValue.
                // That rejects double.MinValue itself and also NaN, since any comparison with NaN
                // is false. Every setter in this class uses the same check.
                if (zuohe != value && value > double.MinValue)
                {
                    zuohe = value;
                    Ongengxin("Zuohe");
                }
            }
        }
        public double Youhe
        {
            get { return youhe; }
            set
            {
                if (youhe != value && value > double.MinValue)
                {
                    youhe = value;
                    Ongengxin("Youhe");
                }
            }
        }
        public double Zuojihe
        {
            get { return zuojihe; }
            set
            {
                if (zuojihe != value && value > double.MinValue)
                {
                    zuojihe = value;
                    Ongengxin("Zuojihe");
                }
            }
        }
        public double Youjihe
        {
            get { return youjihe; }
            set
            {
                if (youjihe != value && value > double.MinValue)
                {
                    youjihe = value;
                    Ongengxin("Youjihe");
                }
            }
        }
        public double Zuoca
        {
            get { return zuoca; }
            set
            {
                if (zuoca != value && value > double.MinValue)
                {
                    zuoca = value;
                    Ongengxin("Zuoca");
                }
            }
        }
        public double Youca
        {
            get { return youca; }
            set
            {
                if (youca != value && value > double.MinValue)
                {
                    youca = value;
                    Ongengxin("Youca");
                }
            }
        }

        /// <summary>
        /// Every field is a double, so the MemberwiseClone copy shares no state with the original.
        /// </summary>
        public object Get()
        {
            return MemberwiseClone();
        }
        public virtual void Xulie(Writer w)
        {
            // The order zuohe, youhe, zuojihe, youjihe, zuoca, youca must stay identical in
            // Fanxulie and in any override of either method.
            w.Write(zuohe);
            w.Write(youhe);
            w.Write(zuojihe);
            w.Write(youjihe);
            w.Write(zuoca);
            w.Write(youca);
        }

        public virtual void Fanxulie(Reader r)
        {
            // Assigns the fields directly, so loading raises no change notifications.
            zuohe= r.ReadDouble();
            youhe= r.ReadDouble();
            zuojihe= r.ReadDouble();
            youjihe= r.ReadDouble();
            zuoca= r.ReadDouble();
            youca= r.ReadDouble();
        }
    }
}

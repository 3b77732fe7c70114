namespace Torsaro.Xianlus.Daocas
{
    using System.Windows;
    using System.Windows.Controls;
    using Wpfs;
    using Wpfs.Huanyuans;
    using Torsaro.Xianlus.Gangguis;
    using Torsaro.Xianlus.Jianjus;
    using Torsaro.Xianlus.Jiaocuos;
    using Torsaro.Xianlus.Xlyhs;
    using Torsaro.Xianlus.Suoyous;
    using Torsaro.Xianlus.Guizens;
    using Torsaro.Xianlus.Cuangtis;
    using Torsaro.Xianlus.Pianxiangs;
    using Jihais;
    using Lys;
    using Lys.Xuliehuas;
    using Lys.Jiekou;
    using Lys.Xianlu.Jisuan;

    internal class Zijuhang : Suxinggengxin
    {
        /// <summary>
        /// Row number; it starts at 1, and the setter ignores negative values and unchanged values.
        /// </summary>
        private double bianhao=1;
        public double Bianhao
        {
            get
            {
                return bianhao;
            }
            set
            {
                if (bianhao != value&&value>=0)
                {
                    bianhao = value;
                    Ongengxin("Bianhao");
                }
            }
        }
        /// <summary>
        /// A number with a fractional part is shown as the end-point label instead of a row number.
        /// </summary>
        public string Bianhaozifu
        {
            get
            {
                if((int)bianhao!=bianhao)
                {
                    return "终点";
                }
                else
                {
                    return bianhao.ToString();
                }
            }
        }

        /// <summary>
        /// 公里标的单位是千米，在这个公里标上规范不需要
        /// 1/2缓和现曲线超高的增长段
        /// </summary>
        internal double? H1 = null;
        /// <summary>
        /// 现曲线超高不变段(指3/4超高顺坡段时是不变段，否则是与现曲线超高相等的部分，如果最终竖曲线超高曲线与现曲线重合，是与现曲线超高相等的部分)
        /// </summary>
        internal double? H2 = null;

        /// <summary>
        /// 指最终设置的超高变化顺坡率
        /// 1等于1/300,0.33等于1/900
        /// </summary>
        internal double? Chaogaoshunposhulv= null;

        private double y;
        /// <summary>
        /// 高程的单位是米，填入该点的标高，应去掉曲线对该点标高的影响
        /// Y是上坡段，Y-是下坡段
        /// </summary>
        public double Y
        {
            get
            {
                return y;
            }
            internal set
            {
                y = value;
            }
        }


        /// <summary>
        /// MemberwiseClone copies every field, so the nullable fields and the elevation come across
        /// as values.
        /// </summary>
        public object Get()
        {
            return this.MemberwiseClone();
        }


        /// <summary>
        /// The field order here must match Fanxulie exactly. An absent nullable value is written as
        /// double.MaxValue, so a real stored value of double.MaxValue would read back as null.
        /// </summary>
        public virtual void Xulie(Writer w)
        {
            w.Write(bianhao);

            if (H1.HasValue)
            {
                w.Write(H1.Value);
            }
            else
            {
                w.Write(double.MaxValue);
            }
            if (H2.HasValue)
            {
                w.Write(H2.Value);
            }
            else
            {
                w.Write(double.MaxValue);
            }
            if (Chaogaoshunposhulv.HasValue)
            {
                w.Write(Chaogaoshunposhulv.Value);
            }
            else
            {
                w.Write(double.MaxValue);
            }
            w.Write(y);

        }

        /// <summary>
        /// Reads the fields in the order Xulie writes them and turns the double.MaxValue marker
        /// back into null.
        /// </summary>
        public virtual void Fanxulie(Reader r)
        {
            bianhao = r.ReadDouble();
            H1 = r.ReadDouble();
            if(H1==double.MaxValue)
            {
                H1 = null;
            }
            H2 = r.ReadDouble();
            if (H2 == double.MaxValue)
            {
                H2 = null;
            }
            Chaogaoshunposhulv = r.ReadDouble();
            if (Chaogaoshunposhulv == double.MaxValue)
            {
                Chaogaoshunposhulv = null;
            }
            y = r.ReadDouble();

        }
    }
}

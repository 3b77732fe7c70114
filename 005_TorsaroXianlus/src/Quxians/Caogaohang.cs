/*
 * Holds one row of curve settings whose setters filter input before storing it and report each
 * change. An accepted value is first passed, together with the old value, to Huanyuan.Gengxin,
 * then stored, then announced through Ongengxin with the property name. Huanyuan.Bugengxin runs on
 * every set, whether or not the value is accepted. Xulie and Fanxulie move five fields in one
 * fixed order, and Bianhao is not among them, so an object filled by Fanxulie keeps its current
 * Bianhao.
 */
using Lys.Xuliehuas;
using Torsaro.Xianlus;
using Wpfs;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Quxians
{
    class Caogaohang : Suxinggengxin, IXuliehua
    {
        public Caogaohang()
        {
        }

        ////属性

        /// <summary>
        /// 曲线编号
        /// </summary>
        public int Bianhao
        {
            get { return bianhao; }
            set
            {
                Huanyuan.Bugengxin();
                // Negative numbers are ignored, so setting -1 leaves the stored number, which
                // starts at 1.
                if (bianhao != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, bianhao);
                    bianhao = value;
                    Ongengxin("Bianhao");
                }
            }
        }
        /// <summary>
        /// 侧别
        /// </summary>
        public string Ceci
        {
            get { return ceci; }
            set
            {
                Huanyuan.Bugengxin();
                if (ceci != value)
                {
                    Huanyuan.Gengxin(value, ceci);
                    ceci = value;
                    Ongengxin("Ceci");
                }
            }
        }

        /// <summary>
        /// 次数
        /// </summary>
        public int Cisu
        {
            get { return cisu; }
            set
            {
                Huanyuan.Bugengxin();
                // Only int.MinValue itself is refused; every other int, including 0 and negatives,
                // is accepted.
                if (value != cisu && value > int.MinValue)
                {
                    Huanyuan.Gengxin(value, cisu);
                    cisu = value;
                    Ongengxin("Cisu");
                }
            }
        }

        /// <summary>
        /// 支量
        /// </summary>
        public double Ziliang
        {
            get { return ziliang; }
            set
            {
                Huanyuan.Bugengxin();
                // NaN fails the MinValue comparison and is dropped, as is double.MinValue itself.
                if (value != ziliang && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, ziliang);
                    ziliang = value;
                    Ongengxin("Ziliang");
                }
            }
        }

        /// <summary>
        /// 总类
        /// </summary>
        public int Zonglei
        {
            get { return zonglei; }
            set
            {
                Huanyuan.Bugengxin();
                if (zonglei != value && value > int.MinValue)
                {
                    Huanyuan.Gengxin(value, zonglei);
                    zonglei = value;
                    Ongengxin("Zonglei");
                }
            }
        }

        /// <summary>
        /// 速度
        /// </summary>
        public double Sudu
        {
            get { return sudu; }
            set
            {
                Huanyuan.Bugengxin();
                // Fully qualified because the property name hides the Sudu type; both bounds are
                // inclusive, so 0 and Zuidasudu are accepted while NaN is refused.
                if (sudu != value && value >= 0 && value <= Torsaro.Xianlus.Sudu.Zuidasudu)
                {
                    Huanyuan.Gengxin(value, sudu);
                    sudu = value;
                    Ongengxin("Sudu");
                }
            }
        }
        ////成员

        int zonglei;
        int bianhao = 1;
        string ceci = "";
        int cisu = 1;
        double ziliang = 5;
        double sudu = 5;

        ////函数

        /// <summary>
        /// 获取新的
        /// </summary>
        public object Get()
        {
            // Returns a field-by-field copy typed as object, which the caller must cast back to
            // Caogaohang.
            return MemberwiseClone();
        }

        /// <summary>
        /// 序列化
        /// </summary>
        public void Xulie(Writer w)
        {
            // Fanxulie reads these values back in this same order, so changing the order on one
            // side alone breaks the read.
            w.Write(ceci);
            w.Write(cisu);
            w.Write(ziliang);
            w.Write(zonglei);
            w.Write(sudu);
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        public void Fanxulie(Reader r)
        {
            // Assigns the fields directly and skips the setters, so reading makes no range checks,
            // no Huanyuan calls and no change notifications.
            ceci = r.ReadString();
            cisu = r.ReadInt32();
            ziliang = r.ReadDouble();
            zonglei = r.ReadInt32();
            sudu = r.ReadDouble();
        }
    }
}

/*
 * Holds one row of six double values that can be cloned and written to or read from a Writer and
 * Reader. Zi1, Zi2, Zi3 and Jihuazengsi pass old and new values to Huanyuan before storing them.
 * Bianhao can only be set inside the assembly and skips Huanyuan, while Siliangzengsi stores and
 * notifies on every set. Iszengsi checks whether Bianhao is a whole number.
 */
using Lys.Xuliehuas;
using Wpfs;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Quxians
{
    class Zengsiculihang : Suxinggengxin, IXuliehua
    {
        double bianhao;
        double siliangzengsi;
        double zi1;
        double zi2;
        double zi3;
        double jihuazengsi;

        ////属性

        public double Bianhao
        {
            get { return bianhao; }
            internal set
            {
                // Setting the same value or double.MinValue changes nothing and raises no
                // notification.
                if (bianhao != value && value > double.MinValue)
                {
                    bianhao = value;
                    Ongengxin("Bianhao");
                }
            }
        }

        public double Siliangzengsi
        {
            get { return siliangzengsi; }
            set
            {
                // There is no equality check, so assigning the current value still raises a
                // notification.
                siliangzengsi = value;
                Ongengxin("Siliangzengsi");
            }
        }

        public double Zi1
        {
            get { return zi1; }
            set
            {
                Huanyuan.Bugengxin();
                if (zi1 != value && zi1 > double.MinValue)
                {
                    // Huanyuan receives the new value before the field is overwritten, so the old
                    // value is still available as the second argument.
                    Huanyuan.Gengxin(value, zi1);
                    zi1 = value;
                    Ongengxin("Zi1");
                }
            }
        }

        public double Zi2
        {
            get { return zi2; }
            set
            {
                Huanyuan.Bugengxin();
                if (zi2 != value && zi2 > double.MinValue)
                {
                    Huanyuan.Gengxin(value, zi2);
                    zi2 = value;
                    Ongengxin("Zi2");
                }
            }
        }

        public double Zi3
        {
            get { return zi3; }
            set
            {
                Huanyuan.Bugengxin();
                if (zi3 != value && zi3 > double.MinValue)
                {
                    Huanyuan.Gengxin(value, zi3);
                    zi3 = value;
                    Ongengxin("Zi3");
                }
            }
        }

        public double Jihuazengsi
        {
            get { return jihuazengsi; }
            set
            {
                Huanyuan.Bugengxin();
                if (jihuazengsi != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, jihuazengsi);
                    jihuazengsi = value;
                    Ongengxin("Jihuazengsi");
                }
            }
        }


        internal bool Iszengsi()
        {
            // Subtracts the truncated integer part: 3.0 gives 0 and true, 2.5 gives 0.5 and false,
            // and -1.5 gives -0.5 and false.
            return bianhao - (int )bianhao==0;
        }

        public object Get()
        {
            return (Zengsiculihang)MemberwiseClone();
        }

        public void Xulie(Writer w)
        {
            // Fanxulie reads the six doubles back in exactly this order, so both methods must
            // change together.
            w.Write(bianhao);
            w.Write(siliangzengsi);
            w.Write(jihuazengsi);
            w.Write(zi1);
            w.Write(zi2);
            w.Write(zi3);
        }

        public void Fanxulie(Reader r)
        {
            // Assigns the fields directly, so reading raises no notifications and makes no
            // Huanyuan calls.
            bianhao = r.ReadDouble();
            siliangzengsi = r.ReadDouble();
            jihuazengsi = r.ReadDouble();
            zi1 = r.ReadDouble();
            zi2 = r.ReadDouble();
            zi3 = r.ReadDouble();
        }
    }
}

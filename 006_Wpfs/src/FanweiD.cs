/*
 * A serialisable range of doubles from a lower bound Xiao to an upper bound Da, both inclusive.
 * The parameterless form spans double.MinValue to double.MaxValue, and one number gives a
 * single-point range. ToString writes "xiao/da", the text FanweiDzuanhua parses back, and
 * Xulie/Fanxulie store the same two bounds in binary.
 */
using Lys.Xuliehuas;

namespace Wpfs 
{
    public class FanweiD : IXuliehua
    {
        private double da = double.MaxValue;
        private double xiao = double.MinValue;
        public FanweiD()
        {
        }
        public FanweiD(double zi)
        {
            xiao = da = zi;
        }
        public FanweiD(double xiao, double da)
        {
            this.xiao = xiao;
            this.da = da;
        }

        public double Da 
        {
            get { return da; }
            set 
            {
                // Setting double.MinValue, or the current value, leaves the bound unchanged.
                if (da != value && value > double.MinValue) 
                {
                    da = value;
                }
            }
        }

        public double Xiao
        {
            get { return xiao; }
            set 
            {
                if (xiao != value && value > double.MinValue)
                {
                    xiao = value;
                }
            }
        }

        public override string ToString()
        {
            return Xiao.ToString() + "/" + Da.ToString();
        }

        public object Get()
        {
            // The fields are doubles, so the shallow copy shares nothing with the original.
            return MemberwiseClone();
        }

        public double Ca()
        {
            return da - xiao;
        }
        /// <summary>
        /// With whole-number bounds this counts the integers in the range: for 3/7, Ca gives 4 and
        /// Fanweica gives 5.
        /// </summary>
        public double Fanweica()
        {
            return da - xiao + 1;
        }

        public bool Isfanweinei(int zi)
        {
            return zi >= xiao && zi <= da;
        }
        public bool Isfanweinei(double zi)
        {
            return zi >= xiao && zi <= da;
        }
        
        public override bool Equals(object obj)
        {
            FanweiD d = obj as FanweiD;
            if (d != null && da == d.da && xiao == d.xiao)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public void Xulie(Writer w)
        {
            // Writes xiao before da, and Fanxulie must read them back in that order.
            w.Write(xiao);
            w.Write(da);
        }

        public void Fanxulie(Reader r)
        {
            xiao = r.ReadDouble();
            da = r.ReadDouble();
        }
    }
}

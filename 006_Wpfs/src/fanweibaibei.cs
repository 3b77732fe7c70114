/*
 * Stores a range as two ints in hundredths, so values are truncated to two decimals: 1.239 is
 * stored as 123 and read back as 1.23. The default range runs from 0 to int.MaxValue hundredths.
 * Equality compares the stored ints, and serialization writes and reads the raw ints, lower bound
 * first.
 */
using Lys.Xuliehuas;

namespace Wpfs
{
    public class Fanweibaibei : IXuliehua
    {
        //范围大小

        protected int xiao = 0;
        protected int da = int.MaxValue;

        public Fanweibaibei() { }

        /// <summary>
        /// 必须指丁范围
        /// </summary>
        public Fanweibaibei(float zi)
        {
            xiao = da = (int)(zi * 100);
        }
        public Fanweibaibei(float xiao, float da)
        {
            this.xiao = (int)(xiao * 100);
            this.da = (int)(da * 100);
        }
        public float Da
        {
            get { return da / 100f; }
            set
            {
                // Negative values and values equal to the stored one are ignored.
                if (da != value * 100f && value >= 0f)
                {
                    da = (int)(value * 100);
                }
            }
        }
        public float Xiao
        {
            get { return xiao / 100f; }
            set
            {
                if (xiao != value * 100f && value >= 0f)
                {
                    xiao = (int)(value * 100);
                }
            }
        }
        public override string ToString()
        {
            return Xiao.ToString() + "/" + Da.ToString();
        }

        public object Get()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// 是否在范围
        /// </summary>
        public bool Isfanweinei(float zi)
        {
            // Both ends are inclusive and are compared after the truncation, so a range built from
            // 1.239 to 2 contains 1.235.
            if (zi >= Xiao && zi <= Da)
            {
                return true;
            }
            return false;
        }
        public bool Isfanweinei(double zi)
        {
            if (zi >= Xiao && zi <= Da)
            {
                return true;
            }
            return false;
        }
        public override bool Equals(object obj)
        {

            Fanweibaibei zw = (Fanweibaibei)obj;
            if (this.da == zw.da && this.xiao == zw.xiao)
            {
                return true;
            }
            return false;
        }
        public override int GetHashCode()
        {
            // Equal ranges give equal "Xiao/Da" text and so equal hash codes.
            return this.ToString().GetHashCode();
        }

        public void Xulie(Lys.Xuliehuas.Writer w)
        {
            w.Write(this.xiao);
            w.Write(this.da);
        }

        public void Fanxulie(Lys.Xuliehuas.Reader r)
        {
            this.xiao = r.ReadInt32();
            this.da = r.ReadInt32();
        }
    }
}

/*
 * A serialisable range of floats from Xiao to Da inclusive, whose properties take no negative
 * bounds. By default it runs from 0 to float.MaxValue, and one number gives a single-point range.
 * ToString writes "xiao/da", and Xulie/Fanxulie keep the two bounds as floats in that same order.
 */
using Lys.Xuliehuas;

namespace Wpfs 
{
    public class FanweizengF: IXuliehua
    {
        /// <summary>
        /// These fields are protected, so subclasses can set the bounds without the non-negative
        /// check in the setters.
        /// </summary>
        protected float xiao;
        protected float da = float.MaxValue;
        public FanweizengF() 
        {
        }
        public FanweizengF(float zi)
        {
            xiao = da = zi; 
        }
        public FanweizengF(float xiao, float da) 
        {
            this.xiao = xiao;
            this.da = da;
        }

        public float Da
        {
            get { return da; }
            set
            {
                // Negative values, and the current value, are ignored; the constructors accept any
                // numbers.
                if (da != value && value >= 0)
                {
                    da = value;
                }
            }
        }

        public float Xiao
        {
            get { return xiao; }
            set
            {
                if (xiao != value && value >= 0)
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
            return MemberwiseClone();
        }

        public float Ca()
        {
            return da - xiao;
        }
        /// <summary>
        /// With whole-number bounds this is the count of integers in the range: 2/6 gives 5, while
        /// Ca gives 4.
        /// </summary>
        public float Fanweica()
        {
            return da - xiao + 1;
        }

        public bool Isfanweinei(int zi)
        {
            // Both ends count: for 2/6, both 2 and 6 are inside.
            return zi >= xiao && zi <= da;
        }
        public bool Isfanweinei(double zi)
        {
            return zi >= xiao && zi <= da;
        }

        public override bool Equals(object obj)
        {
            FanweizengF f = obj as FanweizengF;
            if (f != null && da == f.da && xiao == f.xiao )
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
            w.Write(xiao);
            w.Write(da);
        }

        /// <summary>
        /// Reads the two floats Xulie writes.
        /// </summary>
        public void Fanxulie(Reader r)
        {
            xiao = r.ReadSingle();
            da = r.ReadSingle();
        }
    }
}

/*
 * Inclusive integer range with settable bounds. It can copy itself and serialise through the
 * Writer and Reader, xiao first, then da.
 */
using Lys.Xuliehuas;

namespace Wpfs
{
    /// <summary>
    /// Int range from Xiao to Da. The default spans the whole int range.
    /// </summary>
    public class Fanwei : IXuliehua
    {
        private int da = int.MaxValue;
        private int xiao = int.MinValue;
        public Fanwei()
        {
        }
        /// <summary>
        /// A single value gives a range that holds just that value; for example, Fanwei(3) contains
        /// only 3.
        /// </summary>
        public Fanwei(int zi)
        {
            xiao = da = zi;
        }
        public Fanwei(int xiao, int da)
        {
            this.xiao = xiao;
            this.da = da;
        }

        public int Da
        {
            get { return da; }
            set { da = value; }
        }

        public int Xiao
        {
            get { return xiao; }
            set { xiao = value; }
        }

        /// <summary>
        /// Produces the "xiao/da" text that Fanweizuanhua parses back.
        /// </summary>
        public override string ToString()
        {
            return xiao.ToString() + "/" + da.ToString();
        }

        public object Get()
        {
            // MemberwiseClone gives an independent copy here because both fields are ints.
            return MemberwiseClone();
        }

        public bool Isfanweinei(double zi)
        {
            // Both bounds are inclusive: 2.5 is within Fanwei(2, 3), and 3.0 is as well.
            return zi >= xiao && zi <= da;
        }

        public void Xulie(Writer w)
        {
            w.Write(xiao);
            w.Write(da);
        }

        /// <summary>
        /// Reads in the same order Xulie writes, xiao then da.
        /// </summary>
        public void Fanxulie(Reader r)
        {
            xiao = r.ReadInt32();
            da = r.ReadInt32();
        }
    }
}

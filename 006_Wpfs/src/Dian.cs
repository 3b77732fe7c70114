/*
 * Holds a two-coordinate point that can be cloned, is shown as "x/y", and is written to or read
 * from the Lys Writer and Reader; Xulie writes x then y, and Fanxulie must read them in that same
 * order.
 */
using Lys.Xuliehuas;

namespace Wpfs
{
    public class Dian : Suxinggengxin, IXuliehua
    {
        private double x = 0
            , y = 0;


        public Dian() { }
        public Dian(double x, double y)
        {
            this.x = x; this.y = y;
        }
        public Dian(double zi)
        {
            x = y = zi;
        }
        public double X
        {
            get { return x; }
            set
            {
                // An equal value leaves x unchanged, and so does double.MinValue, the result
                // Jiaoduzuanhua and Floatzuanhua give for text they cannot parse.
                if (value != x && value > double.MinValue)
                {
                    x = value; 
                }
            }
        }
        public double Y
        {
            get
            {
                return y;
            }
            set
            {
                if (value != y && value > double.MinValue)
                {
                    y = value; 
                }
            }
        }

        public object Get()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return x.ToString()+"/"+y.ToString();
        }

        public void Xulie(Writer w)
        {
            w.Write(x);
            w.Write(y);
        }

        public void Fanxulie(Reader r)
        {
            x = r.ReadDouble();
            y = r.ReadDouble();
        }
    }
}

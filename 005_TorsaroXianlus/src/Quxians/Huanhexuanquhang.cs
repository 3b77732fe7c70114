/*
 * Holds a length L, a text Qingkuang and a value Sunpo for one item, each read and written through
 * a matching property with no checks.
 */
namespace Torsaro.Xianlus.Quxians
{
    class Huanhexuanquhang
    {
        private double l;
        private string qingkuang;
        private double sunpo;

        /// <summary>
        /// Internal, so only code in the same assembly can create one; the three arguments are
        /// stored as given, with no range or null checks.
        /// </summary>
        internal Huanhexuanquhang(double l, string qingkuang, double sunpo)
        {
            this.l = l;
            this.qingkuang = qingkuang;
            this.sunpo = sunpo;
        }

        public double L
        {
            get
            {
                return l;
            }
            set
            {
                l = value;
            }
        }
        public string Qingkuang
        {
            get
            {
                return qingkuang;
            }
            set
            {
                qingkuang = value;
            }
        }
        public double Sunpo
        {
            get
            {
                return sunpo;
            }
            set
            {
                sunpo = value;
            }
        }
    }
}

/*
 * Stores a fastener name and two integer load figures, one for each of two torque levels, exposed
 * read-only. Only code inside the assembly can create one, through the internal constructor; the
 * private constructor blocks outside creation.
 */
namespace Torsaro.Xianlus.Lingpeis
{
    /// <summary>
    /// 扣件阻力
    /// </summary>
    public class FastenerLoad
    {
        private string ming;
        private int niuju80zuli;
        private int niuju150zuli;
        private FastenerLoad()
        {
            
        }
        internal FastenerLoad(string ming, int niuju80zuli, int niuju150zuli)
        { 
            this.ming = ming;
            this.niuju80zuli = niuju80zuli;
            this.niuju150zuli = niuju150zuli;
        }
        /// <summary>
        /// 获取扣件名
        /// </summary>
        public string Ming
        {
            get { return ming; }
        }
        /// <summary>
        /// 获取80牛距下阻力
        /// </summary>
        public int Bend80Load
        {
            get { return niuju80zuli; }
        }
        /// <summary>
        /// 获取150牛距下阻力
        /// </summary>
        public int Bend150Load
        {
            get { return niuju150zuli; }
        }
    }
}

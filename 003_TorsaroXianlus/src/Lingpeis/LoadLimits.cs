namespace Torsaro.Xianlus.Lingpeis
{
    /// <summary>
    /// 防爬器常数
    /// </summary>
    public class LoadLimits
    {
        /// <summary>
        /// 获取默认阻力
        /// </summary>
        public static int Capacity { get { return zuli; } }
        /// <summary>
        /// A single fixed default shared by every caller; it is read-only, so changing it means
        /// rebuilding.
        /// </summary>
        private static readonly int zuli = 15000;
    }
}

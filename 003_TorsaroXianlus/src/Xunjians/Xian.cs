/*
 * Two fixed integer codes, 0 and 1, declared static readonly, so they are read at run time rather
 * than inlined as const values.
 */
using System.Windows;
using System.Windows.Controls;


namespace Torsaro.Xianlus.Xunjians
{
    /// <summary>
    /// 巡检类型字段
    /// </summary>
    public static class Xian
    {
        /// <summary>
        /// 增代法
        /// </summary>
        public static readonly int Zengdaofa = 0;
        public static readonly int Qita = 1;

    }
}

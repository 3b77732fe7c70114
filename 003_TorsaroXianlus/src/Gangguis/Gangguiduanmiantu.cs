/*
 * Supplies, through IGetcuangti, a new GangguiduanmiantuW window built with the fixed argument 60
 * on every call.
 */
using Lys.Jiekou;

namespace Torsaro.Xianlus.Gangguis
{
    /// <summary>
    /// 钢轨断面图
    /// </summary>
    public class Gangguiduanmiantu : IGetcuangti
    {
        #region IGetcuangti 成员

        public object Getcuangti()
        {
            return new GangguiduanmiantuW(60);
        }

        #endregion
    }
}

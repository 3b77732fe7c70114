using Lys.Jiekou;
using Lys.Xuliehuas;

namespace Lys
{
    /// <summary>
    /// Creates a project item from its type name.
    /// </summary>
    public static class Xiangmuji
    {
        /// <summary>
        /// Gives the item's view for data (ILuyingsuju), its window for a dialog item
        /// (IGetcuangti), or the object itself.
        /// </summary>
        public static object Xiangmu(string leiming)
        {
            object o = Xuliehua.Toobject(leiming);
            if (o is ILuyingsuju)
            {
                return ((ILuyingsuju)o).Getluyingxiangmu();
            }
            if (o is IGetcuangti)
            {
                return ((IGetcuangti)o).Getcuangti();
            }
            return o;
        }
    }
}

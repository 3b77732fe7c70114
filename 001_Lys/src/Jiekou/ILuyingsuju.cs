/*
 * Serializable through IXuliehua; also returns an ILyxiangmu and an untyped object.
 */
using Lys.Xuliehuas;
namespace Lys.Jiekou
{
    public interface ILuyingsuju: IXuliehua
    {
        ILyxiangmu Getluyingxiangmu();
        object Get();
    }
}

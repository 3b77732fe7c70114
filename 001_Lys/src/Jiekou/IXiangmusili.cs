/*
 * Read-only entry: four strings, an untyped Image object and the int Fenlei.
 */
namespace Lys.Jiekou
{
    public interface IXiangmusili
    {
        string Ming { get; }
        string Suoming { get; }
        string Lujing { get; }
        string Leiming { get; }
        /// <summary>
        /// 图标路径
        /// </summary>
        object Image { get; }
        int Fenlei { get; }
    }
}

/*
 * Two-way contract: Xulie writes to a Writer, and Fanxulie reads from a Reader.
 */
namespace Lys.Xuliehuas
{
    public interface IXuliehua
    {
        void Xulie(Writer w);
        void Fanxulie(Reader r);
    }
}

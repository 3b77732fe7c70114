/*
 * Contract for types that hand out one untyped object through Getcuangti.
 */
namespace Lys.Jiekou
{
    public interface IGetcuangti
    {
        object Getcuangti();
    }
}

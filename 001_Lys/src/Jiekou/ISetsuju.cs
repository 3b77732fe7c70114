/*
 * Extends IGetcuangti with Setsuju, which accepts one untyped object.
 */
namespace Lys.Jiekou
{
    public interface ISetsuju: IGetcuangti
    {
        void Setsuju(object s);
    }
}

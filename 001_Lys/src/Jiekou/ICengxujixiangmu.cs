/*
 * Named source that fills a caller-supplied collection with IXiangmusili entries.
 */
using System.Collections.ObjectModel;

namespace Lys.Jiekou
{
    public interface ICengxujixiangmu
    {
        string Ming { get; }
        void Getsiliji(Collection<IXiangmusili> ji);
    }
}

using System.Collections.ObjectModel;

namespace Lys
{
    /// <summary>
    /// The records of a workspace and the index of the selected tab.
    /// </summary>
    public class Lyji : Collection<Ly>
    {
        public int Xuanze { get; set; }
    }
}

using Lys.Jiekou;

namespace Lys
{
    /// <summary>
    /// One named record of a workspace: the tab name and the item's data.
    /// </summary>
    public class Ly
    {
        private readonly string ming;
        protected ILuyingsuju suju;

        public Ly(string ming, ILuyingsuju suju)
        {
            this.ming = ming;
            this.suju = suju;
        }

        public string Ming
        {
            get { return ming; }
        }

        public ILuyingsuju Suju
        {
            get { return suju; }
        }
    }
}

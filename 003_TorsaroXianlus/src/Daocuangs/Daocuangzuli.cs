/*
 * Holds six integers that are fixed at construction and only read afterwards. It also gives a
 * static entry that builds the picker window in mode 1, together with a static slot, Xuanze, that
 * the picker fills.
 */
using System.Windows;
using Torsaro.Xianlus.Gangguis;

namespace Torsaro.Xianlus.Daocuangs
{
    public class Daocuangzuli
    {
        /// <summary>
        /// Private, so outside code cannot make an instance without the six values.
        /// </summary>
        private Daocuangzuli()
        { }
        internal Daocuangzuli(int zen, int daocuang, int danzenzuli, int zuli1667, int zuli1760, int zuli1840)
        {
            this.zen = zen;
            this.daocuang = daocuang;
            this.danzenzuli = danzenzuli;
            this.zuli1667 = zuli1667;
            this.zuli1760 = zuli1760;
            this.zuli1840 = zuli1840;
        }

        private int zen;
       
        public int Strength
        {
            get { return zen; }
        }

        private int daocuang;
       
        public int Daocuang
        {
            get { return daocuang; }
        }

        private int danzenzuli;
        
        public int Danzenzuli
        {
            get { return danzenzuli; }
        }

        private int zuli1667;
        public int Power1667
        {
            get { return zuli1667; }
        }

        private int zuli1760;

        public int Power1760
        {
            get { return zuli1760; }
        }
        private int zuli1840;

        public int Power1840
        {
            get { return zuli1840; }
        }

        /// <summary>
        /// Opens the picker in mode 1, which shows only the turnout table. The picked value lands
        /// in Xuanze.
        /// </summary>
        public static Window Caxuan()
        {
            // The window comes back unshown; the caller has to open it.
            return new PowerSelectWindow(true,1);
        }
        
        /// <summary>
        /// One slot for the whole program, not one per instance. PowerSelectWindow stores a double
        /// here when a numeric cell is picked and null when the picked cell holds no number.
        /// </summary>
        internal static object selectedItem;

        public static object Xuanze
        {
            get { return Daocuangzuli.selectedItem; }
            set { Daocuangzuli.selectedItem = value; }
        }
    }
}

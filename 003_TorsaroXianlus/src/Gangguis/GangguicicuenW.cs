/*
 * Shows a grid, biao. When the window is opened for picking, it hands the chosen row object back
 * through the static Gangguicicuen.SelectedItem. The four tu buttons each open a
 * GangguiduanmiantuW modally for 43, 50, 60 or 75.
 */
using System.Windows;
using System.Windows.Controls;
using Wpfs;
using Torsaro.Xianlus;
using Torsaro.Xianlus.Daocas;

namespace Torsaro.Xianlus.Gangguis
{
    /// <summary>
    /// GangguicicuenW.xaml 的交互逻辑
    /// </summary>
    public partial class GangguicicuenW : Window
    {
        /// <summary>
        /// Only the internal constructor sets this; the public one leaves it false, so the window
        /// can show rows but never returns one.
        /// </summary>
        bool isxuanze = false;

        public GangguicicuenW()
        {
            InitializeComponent();
        }

        internal GangguicicuenW(bool xuanze):this()
        {
            this.isxuanze = xuanze;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // With no row selected, or when not picking, SelectedItem is cleared and the result is
            // false; only a selected row in picking mode gives true. Setting DialogResult needs
            // the window to have been opened with ShowDialog.
            if (biao.SelectedIndex < 0 )
            {
                Gangguicicuen.SelectedItem = null;
                this.DialogResult = false;
            }
            else
            {
                if (isxuanze)
                {
                    // The row object itself, so a grid sorted by the user still gives the rail shown.
                    Gangguicicuen.SelectedItem = biao.SelectedItem;
                    this.DialogResult = true;
                }
                else
                {
                    Gangguicicuen.SelectedItem = null;
                    this.DialogResult = false;
                }
            }
            this.Close();
        }

        private void tu43_Click(object sender, RoutedEventArgs e)
        {
            GangguiduanmiantuW w = new GangguiduanmiantuW(43);
            w.ShowDialog();
        }

        private void tu50_Click(object sender, RoutedEventArgs e)
        {
            GangguiduanmiantuW w = new GangguiduanmiantuW(50);
            w.ShowDialog();
        }

        private void tu60_Click(object sender, RoutedEventArgs e)
        {
            GangguiduanmiantuW w = new GangguiduanmiantuW(60);
            w.ShowDialog();
        }

        private void tu75_Click(object sender, RoutedEventArgs e)
        {
            GangguiduanmiantuW w = new GangguiduanmiantuW(75);
            w.ShowDialog();
        }
    }
}

/*
 * Shows two tables and, in picking mode, turns a clicked numeric cell into a double for
 * Jietouzuli.Xuanze (mode 0, grid biao) or Daocuangzuli.Xuanze (mode 1, grid biao1). The
 * constructor hides the other table and the clip and guard panels, and hooks the cell handler only
 * to the visible grid. The button then closes the window with true only when the last picked cell
 * held a number.
 */
using System.Windows;
using System.Windows.Controls;
using Torsaro.Xianlus.Daocuangs;
using Wpfs;

namespace Torsaro.Xianlus.Gangguis
{
    /// <summary>
    /// Zuliw.xaml 的交互逻辑
    /// </summary>
    public partial class PowerSelectWindow : Window
    {
        public PowerSelectWindow()
        {
            InitializeComponent();
        }

        private int yangsi = -1;
        private string xuanzezi = "";
        internal PowerSelectWindow(bool xuanze,int yangsi):this()
        {
            if (xuanze)
            {
                Jietouzuli.Xuanze = null;
                // A mode other than 0 or 1 hooks neither grid, so xuanzezi stays empty and the
                // window returns false.
                if (yangsi == 0)
                {
                    daocuang.Visibility = Visibility.Collapsed;
                    biao.SelectedCellsChanged+=new SelectedCellsChangedEventHandler(biao_SelectedCellsChanged);
                }
                if (yangsi == 1)
                {
                    jietou.Visibility = Visibility.Collapsed;
                    biao1.SelectedCellsChanged += new SelectedCellsChangedEventHandler(biao_SelectedCellsChanged);
                }
                ClipPanel.Visibility = Visibility.Collapsed;
                GuardPanel.Visibility = Visibility.Collapsed;
                this.yangsi = yangsi;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // True only when the picked cell holds a number, as biao_SelectedCellsChanged tests.
            this.DialogResult = double.TryParse(xuanzezi, out _);
            this.Close();
        }

        private void biao_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            DataGrid dg = (DataGrid)sender;
            // The cell content is cast to a TextBlock. In mode 1, a cell showing "12.5" puts 12.5
            // into Daocuangzuli.Xuanze.
            TextBlock tb = (TextBlock)dg.CurrentColumn.GetCellContent(dg.CurrentItem);
            xuanzezi = tb.Text;
            double zuli;
            if (!string.IsNullOrEmpty(xuanzezi) && double.TryParse(xuanzezi, out zuli))
            {
                if (yangsi == 0)
                {
                    Jietouzuli.Xuanze = zuli;
                }
                else if (yangsi == 1)
                {
                    Daocuangzuli.Xuanze = zuli;
                }
            }
            else
            {
                // Text that is not a number clears both slots, whichever mode is active.
                Jietouzuli.Xuanze = null;
                Daocuangzuli.Xuanze = null;
            }
        }
    }
}

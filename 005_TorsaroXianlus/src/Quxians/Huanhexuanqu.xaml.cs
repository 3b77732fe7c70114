/*
 * Dialog that lets the user choose one row from the list in its Huanhexuanqusuju data context. A
 * filter ListBox picks which loader fills the rows. The MXuanqu command copies the selected row's
 * L, cast to int, and its Qingkuang into read-only properties, then ends the dialog with true so
 * the caller can read them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Torsaro.Xianlus.Quxians
{
    /// <summary>
    /// HuanhexuanquW.xaml 的交互逻辑
    /// </summary>
    public partial class HuanhexuanquW : Window
    {
        public HuanhexuanquW() {
            this.InitializeComponent();
            this.CommandBindings.Add(
                new System.Windows.Input.CommandBinding(MXuanqu,
                    xuanqu_Executed,
                    xuanqu_CanExecute));
            this.DataContext=new Huanhexuanqusuju();
        }
        public static System.Windows.Input.RoutedUICommand MXuanqu;
        /// <summary>
        /// The command is made once for the type, so every window shares MXuanqu and each instance
        /// binds it to its own handlers in its constructor.
        /// </summary>
        static HuanhexuanquW() {
            MXuanqu=new RoutedUICommand("选取","MXuanqu",typeof(Caogaoxuanqu));
        }

        #region 命令
        private void xuanqu_Executed(object sender,ExecutedRoutedEventArgs e) {
            Huanhexuanqusuju liu=(Huanhexuanqusuju) DataContext;
            // SelectedIndex indexes Hangji directly, which relies on biao listing the rows in
            // Hangji's order; CanExecute keeps the index from being -1 here.
            Huanhexuanquhang hang=liu.Hangji[biao.SelectedIndex];
            xuanquhuanhe=(int)hang.L;
            xuanquqingkuang=hang.Qingkuang;
            DialogResult=true;
        }
        private void xuanqu_CanExecute(object sender,CanExecuteRoutedEventArgs e) {
            e.CanExecute=biao.SelectedIndex>=0;
        }
        #endregion

        /// <summary>
        /// -1 and the empty string remain if the dialog closes without running the command.
        /// </summary>
        private int xuanquhuanhe=-1;
        internal int Xuanquhuanhe {
            get { return xuanquhuanhe; }
        }

        private string xuanquqingkuang="";
        public string Xuanquqingkuang {
            get { return xuanquqingkuang; }
        }

        private void ListBox_SelectionChanged(object sender,System.Windows.Controls.SelectionChangedEventArgs e) {
            Huanhexuanqusuju liu=(Huanhexuanqusuju) DataContext;
            ListBox wuquanju=(ListBox) sender;
            suoming.Text=((Wpfs.Xuanxiansuoming)wuquanju.SelectedItem).Suoming;
            // Index 0, 1 and 2 each call one loader; any other index only updates the description
            // text.
            if(wuquanju.SelectedIndex==0) {
                liu.Jiayiban();
            } else if(wuquanju.SelectedIndex==1) {
                liu.Jiakuennan();
            } else if(wuquanju.SelectedIndex==2) {
                liu.Jiaquanbu();
            }
        }

        /// <summary>
        /// A new 超高 changes the rows' cases, so the chosen filter is loaded again.
        /// </summary>
        private void caogaozi_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e) {
            if(xuanxiang.SelectedIndex>=0) {
                // The sender must be the filter ListBox because the handler casts it; the null
                // args are never read.
                ListBox_SelectionChanged(xuanxiang, null);
            }
        }

        private void guanbi_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Close();
        }

    }
}

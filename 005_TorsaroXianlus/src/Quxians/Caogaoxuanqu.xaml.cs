/*
 * Dialog that shows a table of candidate values for the user to pick from. The constructor
 * computes one Caogaojieguo per step of 5 up to 125 or 150, then picks a starting filter based on
 * which Quziqingkuang values occur. Changing the list selection rebuilds the shown collection
 * through Jiayiban, Jiakuennan or Jiaquanbu. Executing MXuanqu copies the chosen row's Caogao and
 * description into Xuanqucaogao and Xuanquqingkuang and sets DialogResult.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torsaro.Xianlus.Quxians;
using System.Collections.ObjectModel;

namespace Torsaro.Xianlus.Quxians {
    /// <summary>
    /// Caogaoxuanqu.xaml 的交互逻辑
    /// </summary>
    public partial class Caogaoxuanqu : Window {
        public static RoutedUICommand MXuanqu;
        private bool isyiban, iskuennan;
        /// <summary>
        /// 选取超高
        /// </summary>
        private int xuanqucaogao = -1;
        /// <summary>
        /// 选取情况
        /// </summary>
        private string xuanquqingkuang = "";
        private ObservableCollection<Caogaojieguo>
            hangji = new ObservableCollection<Caogaojieguo>();
        private Caogaojieguo[] jiegouzu;

        internal Caogaoxuanqu(Caogaojieguo suju, int xianbie) {
            InitializeComponent();
            CommandBindings.Add(new CommandBinding(MXuanqu, this.xuanqu_Executed, this.xuanqu_CanExecute));

            // xianbie 0 gives 125 / 5 = 25 candidates; any other value gives 150 / 5 = 30.
            int n = xianbie == 0 ? 125 : 150;//125 or 150
            n /= 5;
            this.jiegouzu = new Caogaojieguo[n];
            //只针对需要的超高在线路中出现的情况进计算
            for (int i = 1; i <= n; i++) {
                Caogaojieguo s = new Caogaojieguo();
                //通过车速差简单计算出一个超高
                s.Xuanqujisuan(5 * i, suju.Banjing, suju.Zuixiaosudu,
                    suju.Zuidasudu, suju.Pingjunsudu);

                // Entry i − 1 holds the result for 5·i, so the array runs 5, 10, 15 and so on in
                // order.
                this.jiegouzu[i - 1] = s;
                // The flags record whether any candidate has case 1 or case 2; a case-1 entry
                // never sets iskuennan, but later case-2 entries still do.
                if (!isyiban && s.Quziqingkuang == 1) {
                    isyiban = true;
                }
                else if (!iskuennan && s.Quziqingkuang == 2) {
                    iskuennan = true;
                }
            }

            // Picks the narrowest filter that is not empty; indices 0, 1 and 2 match the ones
            // handled in ListBox_SelectionChanged.
            if (isyiban) {
                xuanxiang.SelectedIndex = 0;//一般按钮选择第一
            }
            else if (iskuennan) {
                xuanxiang.SelectedIndex = 1;
            }
            else {
                xuanxiang.SelectedIndex = 2;
            }
            // hangji is the same collection the filter methods clear and refill, so the table
            // follows them without ItemsSource being reassigned.
            biao.ItemsSource = hangji;
        }

        /// <summary>
        /// Runs before the first instance is built, so MXuanqu already exists when the constructor
        /// binds it.
        /// </summary>
        static Caogaoxuanqu() {
            MXuanqu = new RoutedUICommand("选取", "MXuanqu", typeof(Caogaoxuanqu));
        }

        private void xuanqu_Executed(object sender, ExecutedRoutedEventArgs e) {
            // Indexes hangji with the table's selected index, which lines up because hangji is the
            // table's ItemsSource; CanExecute keeps the index from being -1.
            Caogaojieguo j =
                this.hangji[this.biao.SelectedIndex];
            // The cast to int drops any fractional part.
            this.xuanqucaogao = (int)j.Caogao;
            this.xuanquqingkuang = j.Quziqingkuangsuoming;
            // Setting DialogResult closes a window that was opened with ShowDialog.
            this.DialogResult = true;
        }

        private void xuanqu_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = this.biao.SelectedIndex >= 0;
        }

        /// <summary>
        /// 被选取的超高
        /// </summary>
        internal int Xuanqucaogao {
            get {
                return this.xuanqucaogao;
            }
        }
        /// <summary>
        /// 选择的曲线超高的情况
        /// </summary>
        public string Xuanquqingkuang {
            get {
                return xuanquqingkuang;
            }
        }
        private void Jiayiban() {
            hangji.Clear();
            foreach (Caogaojieguo a in jiegouzu) {
                if (a.Quziqingkuang == 1) {
                    hangji.Add(a);
                }
            }
        }
        private void Jiakuennan() {
            hangji.Clear();
            foreach (Caogaojieguo a in jiegouzu) {
                // Includes case 1 as well as case 2, and any case value below 1.
                if (a.Quziqingkuang <= 2) {
                    hangji.Add(a);
                }
            }
        }
        private void Jiaquanbu() {
            hangji.Clear();
            foreach (Caogaojieguo a in jiegouzu) {
                hangji.Add(a);
            }
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            ListBox l = (ListBox)sender;
            // Throws if the selected item is not a Wpfs.Xuanxiansuoming.
            suoming.Text = ((Wpfs.Xuanxiansuoming)l.SelectedItem).Suoming;
            if (l.SelectedIndex == 0) {
                this.Jiayiban();
            } else if (l.SelectedIndex == 1) {
                this.Jiakuennan();
            } else if (l.SelectedIndex == 2) {
                this.Jiaquanbu();
            }
        }        
    }
}

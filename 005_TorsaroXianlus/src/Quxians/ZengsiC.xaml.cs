/*
 * Edits and runs a curve versine calculation (曲线正矢计算) whose data is a Zengsi object held in
 * DataContext. Each user action arrives as a routed command or a binding update and is handed to a
 * Zengsi method. Changes are grouped on the Huanyuan recorder so that Undo and Redo can step over
 * them. The cached calculation state and the mode indices (Jisuansuoyin, Banfasuoyin) decide which
 * parameter rows and table columns are shown and which fields stay editable. Sezisuju must run
 * before any command or Setzuangtai, because it sets DataContext and creates the recorder. The
 * same controls are also copied onto A4 pages for printing, or exported.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Lys;
using Lys.Dayins;
using Lys.Jiekou;
using Wpfs;
using Wpfs.Cs;
using Wpfs.Excels;
using Wpfs.Huanyuans;
using Wpfs.W;

namespace Torsaro.Xianlus.Quxians
{
    /// <summary>
    /// 曲线正矢计算界面
    /// </summary>
    public partial class ZengsiC : UserControl, ILyxiangmu
    {
        /// <summary>
        /// MWuca is created in the static constructor and bound to the wuca handlers in the
        /// instance constructor.
        /// </summary>
        public static RoutedUICommand MWuca;
        public static RoutedUICommand MJiemian;

        /// <summary>
        /// These are short aliases for the three Visibility values. Hidden keeps an element's
        /// layout slot, while Collapsed gives the slot up.
        /// </summary>
        private const Visibility Kejian = Visibility.Visible;
        private const Visibility Yincang = Visibility.Hidden;
        private const Visibility Zhedie = Visibility.Collapsed;

        /// <summary>
        /// This is the change recorder behind Undo and Redo. Sezisuju creates a new one for each
        /// data object. Kaisibaocuen and Jiesubaocuen bracket the Zi/Bu entries that form one step.
        /// </summary>
        private Huanyuan huanyuan;
        /// <summary>
        /// This is the status holder shared with the Zengsi object through Setzuangtai. Most
        /// handlers copy suju.Suoming into it after a change.
        /// </summary>
        private Lys.Zuangtai zuangtai;
        /// <summary>
        /// This flag is raised by every handler that changes the data and is exposed through
        /// Issujugaibian. This class never clears it.
        /// </summary>
        private bool issujugaibian;
        private TabControl yeji;
        /// <summary>
        /// Edit mode starts as true. Almost every CanExecute handler requires it, so with bianji
        /// false the data can only be viewed, printed or unlocked.
        /// </summary>
        private bool bianji = true;
        /// <summary>
        /// This is a cached copy of suju.Jisuan. The start value of -1 matches none of the states
        /// 0, 1 and 4 that the code tests, so the first Jisuan assignment in Sezisuju normally
        /// differs and lays out the view.
        /// </summary>
        private int jisuan = -1;

        /// <summary>
        /// 打印时左右两栏的位置
        /// </summary>
        private struct Dayinlan
        {
            /// <summary>
            /// Dayin fills these fields: the x position and width of the label column (Zuo,
            /// Zuokuan) and of the value column (You, Youkuan).
            /// </summary>
            public double Zuo;
            public double Zuokuan;
            public double You;
            public double Youkuan;
        }

        /// <summary>
        /// Creates the error command with this control as its owner type, so the command exists
        /// before any instance binds it.
        /// </summary>
        static ZengsiC()
        {
            MWuca = new RoutedUICommand("曲线正矢误差", "MWuca", typeof(ZengsiC));
        }

        /// <summary>
        /// SourceUpdated is hooked before InitializeComponent. WPF raises it only for bindings with
        /// NotifyOnSourceUpdated set, and it reaches this control by bubbling from the edited
        /// element.
        /// </summary>
        internal ZengsiC()
        {
            SourceUpdated += Zengsijisuan_SourceUpdated;
            InitializeComponent();
            // Changing the mode, branch or method selection all leads to the same handler, which
            // re-reads Jisuan and rebuilds the layout.
            jisuanfangsi.SelectionChanged += jisuanfangsi_SelectionChanged;
            zixian.SelectionChanged += jisuanfangsi_SelectionChanged;
            aming.SelectionChanged += aming_SelectionChanged;
            banfa.SelectionChanged += jisuanfangsi_SelectionChanged;
            // Each of these six combo boxes switches its point's text box between pile position
            // and mileage through Bangdingdian.
            zht.SelectionChanged += zht_SelectionChanged;
            hyt.SelectionChanged += hyt_SelectionChanged;
            yht.SelectionChanged += yht_SelectionChanged;
            hzt.SelectionChanged += hzt_SelectionChanged;
            zyt.SelectionChanged += zyt_SelectionChanged;
            yzt.SelectionChanged += yzt_SelectionChanged;

            // Bindings added to the control serve commands routed from anywhere inside it.
            // Bindings added to biao only catch commands that start in, or route through, the
            // table.
            CommandBindings.Add(new CommandBinding(Xlyhs.Xlyh.MJisuan, jisuan_Executed, jisuan_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Print, dayin_Executed, zuce_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Dg.MCaruhang, biaocaruzengsihang_Executed, biaocaruzengsihang_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Zengsibiao.MCarufusihang, biaocarufusihang_Executed, biaocarufusihang_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Dg.MSancuhang, biaosancuhang_Executed, biaosancuhang_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Dg.MQingcu, biaoqingcu_Executed, biaoqingcu_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Zengsibiao.MSancufusihang, biaosancufusihang_Executed, biaosancufusihang_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Zengsibiao.MQingcufusihang, biaoqingcufusihang_Executed, biaoqingcufusihang_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Dg.MDayin, biaodayin_Executed, zuce_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Dg.MDaocuExcel, biaodaocuXml_Executed, zuce_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Dg.MDayinkongbiao, biaodayinkongbiao_Executed, zuce_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Dg.MLiexiangdeng, biaoLiexiangdeng_Executed, biaoLiexiangdeng_CanExecute));
            // Undo and Redo are bound here so that they replay this control's recorder rather than
            // a text box's own undo stack.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, Undo_Executed, Undo_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute));
            CommandBindings.Add(new CommandBinding(Xlyhs.Xlyh.MXiuzeng, xiuzeng_Executed, xiuzeng_CanExecute));
            CommandBindings.Add(new CommandBinding(MWuca, wuca_Executed, wuca_CanExecute));
            CommandBindings.Add(new CommandBinding(Zengsibiao.MSetyuanqu, setyuanqu_Executed, setyuanqu_CanExecute));
            CommandBindings.Add(new CommandBinding(Zengsibiao.MQuxiaoyuanqu, quxiaoyuanqu_Executed, quxiaoyuanqu_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, biaoZantie_Executed, biaoZantie_CanExecute));
            CommandBindings.Add(new CommandBinding(Xlyhs.Xlyh.MBianji, bianji_Executed, bianji_CanExecute));
            CommandBindings.Add(new CommandBinding(Xlyhs.Xlyh.MGaibianjimima, gaibianjimima_Executed, gaibianjimima_CanExecute));
        }

        /// <summary>
        /// Runs the calculation. Xinxi.Siyong() must pass first. The method then opens one recorder
        /// group, snapshots the values that Jisuaned will overwrite, calls Jisuaned, and records
        /// old/new pairs, so that one Undo reverts the whole calculation.
        /// </summary>
        private void jisuan_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (!Xlyhs.Xinxi.Siyong())
            {
                return;
            }
            Zengsi suju = (Zengsi)DataContext;
            // Mode 1 offers to rebuild the rows from the curve length. If the user declines, the
            // existing rows must hold enough versines, or the method stops before opening a group.
            if (suju.Jisuansuoyin == 1)
            {
                if (MessageBox.Show("是否清除计算表行, 安照曲线全长添加正矢后, 再进行计算", "计算计划正矢", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    huanyuan.Kaisibaocuen();
                    // Clearing is recorded through the recorder so the removed rows come back on
                    // Undo.
                    if (suju.Hangji.Count > 0)
                    {
                        huanyuan.Jiqingcu(suju.Hangji);
                        // Turning CanUserAddRows off and on again makes the DataGrid drop and
                        // re-add its new-item row after a bulk change. The same pair follows every
                        // row removal in this class.
                        biao.CanUserAddRows = false;
                        biao.CanUserAddRows = true;
                    }
                    // The row count is the number of chord points needed to cover L. For example,
                    // L=100 and Jiange=10 give 10.0 exactly, so 11 rows. L=105 gives 10.5,
                    // truncated to 10, so 12 rows, the extra row reaching past the end.
                    double duanshu = suju.L / suju.Jiange;
                    int hangshu = (int)duanshu;
                    hangshu = duanshu == hangshu ? hangshu + 1 : hangshu + 2;
                    // Rows are numbered consecutively from Qisibianhao. For example, a start of 5
                    // numbers three rows 5, 6 and 7.
                    int qisibianhaozhi = suju.Qisibianhao;
                    for (int i = 0; i < hangshu; i++)
                    {
                        Zengsihang hang = new Zengsihang();
                        hang.Bianhao = qisibianhaozhi + i;
                        huanyuan.Jicaru(suju.Hangji, i, hang, 0);
                    }
                }
                else
                {
                    if (!Zengsinengjisuan(suju))
                    {
                        MessageBox.Show("正矢数量少,造成曲线长度过短，满足不了两边缓和与最短圆曲的总和长，不能计算。");
                        return;
                    }
                    huanyuan.Kaisibaocuen();
                }
            }
            else
            {
                huanyuan.Kaisibaocuen();
            }

            // The old R, L1 and L2 are kept only in mode 3, and the old planned versines only in
            // mode 1. These are the values recorded as overwritten after Jisuaned.
            double yuanbanjing = 0d;
            double yuanhuanhe1 = 0d;
            double yuanhuanhe2 = 0d;
            if (suju.Jisuansuoyin == 3)
            {
                yuanbanjing = suju.R;
                yuanhuanhe1 = suju.L1;
                yuanhuanhe2 = suju.L2;
            }
            // The snapshot array is indexed in the same order that the second loop walks Hangji,
            // so entry i pairs with the same row.
            double[] yuanjihuazengsi = null;
            if (suju.Jisuansuoyin == 1)
            {
                yuanjihuazengsi = new double[suju.Hangji.Count];
                int i = 0;
                foreach (Zengsihang hang in suju.Hangji)
                {
                    yuanjihuazengsi[i] = hang.Jihuazengsi;
                    i++;
                }
            }

            // The state is read before Jisuaned changes it, so Bu can record the old state as the
            // undo value.
            int yuanjisuan = suju.Jisuan;
            suju.Jisuaned(true, true);
            huanyuan.Bu(suju, "Jisuan", suju.Jisuan, yuanjisuan);
            if (suju.Jisuansuoyin == 3)
            {
                huanyuan.Zi(suju, "R", suju.R, yuanbanjing);
                huanyuan.Zi(suju, "L1", suju.L1, yuanhuanhe1);
                huanyuan.Zi(suju, "L2", suju.L2, yuanhuanhe2);
            }
            if (suju.Jisuansuoyin == 1)
            {
                int i = 0;
                foreach (Zengsihang hang in suju.Hangji)
                {
                    huanyuan.Zi(hang, "Jihuazengsi", hang.Jihuazengsi, yuanjihuazengsi[i]);
                    i++;
                }
            }
            // In mode 2 with method 0, each row whose Banboliang is nonzero after the calculation
            // is recorded as changed from 0.
            if (suju.Jisuansuoyin == 2 && suju.Banfasuoyin == 0)
            {
                foreach (Zengsihang hang in suju.Hangji)
                {
                    if (hang.Banboliang != 0d)
                    {
                        huanyuan.Zi(hang, "Banboliang", hang.Banboliang, 0);
                    }
                }
            }
            // The group is closed before the cache is synced. The Jisuan setter then rebuilds the
            // layout only if the state changed.
            huanyuan.Jiesubaocuen();
            Jisuan = suju.Jisuan;
            issujugaibian = true;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        /// <summary>
        /// Allows calculating only in edit mode and while the state is not 1. Mode 1 also passes
        /// when L covers both transitions plus Quxian.ZuixiaoYL; any mode passes with enough
        /// versine rows. When the mode combo is at index 3, Xinxi.R() must hold as well.
        /// </summary>
        private void jisuan_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Zengsi suju = (Zengsi)DataContext;
            e.CanExecute = bianji && suju.Jisuan != 1
                && ((suju.Jisuansuoyin == 1 && suju.L >= suju.L1 + suju.L2 + Quxian.ZuixiaoYL) || Zengsinengjisuan(suju));
            if (e.CanExecute && jisuanfangsi.SelectedIndex == 3)
            {
                e.CanExecute = Xlyhs.Xinxi.R();
            }
        }

        /// <summary>
        /// 正矢数量是否足够两边缓和与最短圆曲的总长
        /// </summary>
        private bool Zengsinengjisuan(Zengsi suju)
        {
            // This is the number of rows needed to span both transitions and the shortest circular
            // curve, plus one, truncated. For example, a total length of 95 with Jiange 10 gives
            // 9.5+1, which truncates to 10 rows.
            int xuyaoshu = (int)((Quxian.ZuixiaoYL + suju.L1 + suju.L2) / suju.Jiange + 1d);
            int zengsishu = 0;
            // Only rows for which Iszengsi() is true are counted. The loop returns as soon as the
            // count reaches the requirement, and an empty or short table returns false.
            foreach (Zengsihang hang in suju.Hangji)
            {
                if (hang.Iszengsi())
                {
                    zengsishu++;
                    if (zengsishu == xuyaoshu)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Prints the parameter groups and tables as shown on screen. With quanbu false, collapsed
        /// groups print only their headers.
        /// </summary>
        private void dayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            A4dayin dayin = new A4dayin();
            Dayin(dayin, false);
            dayin.Dayin();
        }

        /// <summary>
        /// Each table handler below follows the same pattern. It passes the selected cells and the
        /// recorder to the Zengsi method, which records its own changes. It then raises the change
        /// flag, re-syncs the cached state (which may rebuild the layout) and refreshes the status
        /// text.
        /// </summary>
        private void biaocaruzengsihang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsi suju = (Zengsi)DataContext;
            suju.Hangjicaruzengsihang(biao.SelectedCells, huanyuan);
            issujugaibian = true;
            Jisuan = suju.Jisuan;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        /// <summary>
        /// When Xinxi.R() is false, e.CanExecute is left at its default of false.
        /// </summary>
        private void biaocaruzengsihang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Xlyhs.Xinxi.R())
            {
                e.CanExecute = bianji && ((Zengsi)Suju).Hangjikecaruzengsihang(biao.SelectedCells);
            }
        }

        private void biaocarufusihang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsi suju = (Zengsi)DataContext;
            suju.Hangjicarufusihang(biao.SelectedCells, huanyuan);
            issujugaibian = true;
            Jisuan = suju.Jisuan;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void biaocarufusihang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Xlyhs.Xinxi.R())
            {
                e.CanExecute = bianji && ((Zengsi)Suju).Hangjikecarufusihang(biao.SelectedCells);
            }
        }

        private void biaosancuhang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsi suju = (Zengsi)DataContext;
            suju.Hangjisancuhang(biao.SelectedCells, huanyuan);
            issujugaibian = true;
            Jisuan = suju.Jisuan;
            biao.CanUserAddRows = false;
            biao.CanUserAddRows = true;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void biaosancuhang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Xlyhs.Xinxi.R())
            {
                e.CanExecute = bianji && ((Zengsi)Suju).Hangjikesancuhang(biao.SelectedCells);
            }
        }

        private void biaosancufusihang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsi suju = (Zengsi)DataContext;
            suju.Hangjisancufusi(biao.SelectedCells, huanyuan);
            issujugaibian = true;
            Jisuan = suju.Jisuan;
            biao.CanUserAddRows = false;
            biao.CanUserAddRows = true;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        /// <summary>
        /// This check needs only edit mode and the model's answer for the current selection.
        /// </summary>
        private void biaosancufusihang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Zengsi suju = (Zengsi)DataContext;
            e.CanExecute = bianji && suju.Hangjikesancufusi(biao.SelectedCells);
        }

        private void biaoqingcufusihang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsi suju = (Zengsi)DataContext;
            suju.Hangjiqingcufusi(huanyuan);
            issujugaibian = true;
            Jisuan = suju.Jisuan;
            biao.CanUserAddRows = false;
            biao.CanUserAddRows = true;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void biaoqingcufusihang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Zengsi suju = (Zengsi)DataContext;
            e.CanExecute = bianji && suju.Hangjisiqingcufusi();
        }

        private void biaoqingcu_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Clearing the whole table asks for confirmation first. Declining changes nothing.
            if (MessageBox.Show("是否清除计算表数据", "清除", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                Zengsi suju = (Zengsi)DataContext;
                suju.Hangjiqingcu(huanyuan);
                issujugaibian = true;
                Jisuan = suju.Jisuan;
                biao.CanUserAddRows = false;
                biao.CanUserAddRows = true;
                zuangtai.Suomingzifu = suju.Suoming;
            }
        }

        private void biaoqingcu_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Needs edit mode, at least one item in the table, and Xinxi.R().
            e.CanExecute = bianji && biao.Items.Count > 0 && Xlyhs.Xinxi.R();
        }

        /// <summary>
        /// Prints both tables one after the other at the full printable width. For example, a page
        /// width of 794 with 50 on each side gives a width of 694, starting at x 50.
        /// </summary>
        private void biaodayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Xlyhs.Xinxi.Siyong("j");
            A4dayin dayin = new A4dayin();
            double zuo = dayin.Yebian.Left;
            double kuan = A4dayin.Yecicuen.Width - dayin.Yebian.Right - zuo;
            dayin.Jiabiao(biao, zuo, kuan, false);
            dayin.Jiabiao(biao1, zuo, kuan, false);
            dayin.Dayin();
        }

        /// <summary>
        /// Prints only an empty grid shaped like biao, with the same width calculation as a normal
        /// table print.
        /// </summary>
        private void biaodayinkongbiao_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            A4dayin dayin = new A4dayin();
            double zuo = dayin.Yebian.Left;
            double kuan = A4dayin.Yecicuen.Width - dayin.Yebian.Right - zuo;
            dayin.Jiakongbiao(biao, zuo, kuan, false, 18d);
            dayin.Dayin();
        }

        /// <summary>
        /// biao and biao1 are added to one export, with true passed only for the first table.
        /// </summary>
        private void biaodaocuXml_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DataGridXml daochu = new DataGridXml();
            daochu.Jiabiao(biao, true);
            daochu.Jiabiao(biao1, false);
            daochu.Sengcengwenjian("示例工作室", "曲线正矢计算");
        }

        /// <summary>
        /// This check is shared by print and export. It depends only on Xinxi.R() and ignores edit
        /// mode.
        /// </summary>
        private void zuce_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Xlyhs.Xinxi.R();
        }

        /// <summary>
        /// The status shows progress before Zengsi.Xiuzeng runs. Only a true result recomputes the
        /// derived values with Jisuanqita and marks the data as changed; otherwise the status
        /// reports a cancel.
        /// </summary>
        private void xiuzeng_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            zuangtai.Suomingzifu = "正在修正...";
            Xlyhs.Xinxi.Siyong("j");
            Zengsi suju = (Zengsi)DataContext;
            if (suju.Xiuzeng(huanyuan))
            {
                zuangtai.Suomingzifu = "修正成功";
                suju.Jisuanqita();
                issujugaibian = true;
                return;
            }
            zuangtai.Suomingzifu = "取消修正";
        }

        /// <summary>
        /// Correction needs a finished calculation (Jisuan 1) and one of three setups: mode 0 with
        /// order 0, mode 2 with method 1 and order 0, or mode 3 in any order.
        /// </summary>
        private void xiuzeng_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Zengsi suju = DataContext as Zengsi;
            e.CanExecute = bianji && Jisuan == 1 && Xlyhs.Xinxi.R()
                && ((suju.Jisuansuoyin == 0 && suju.Jisuansunxusuoyin == 0)
                    || (suju.Jisuansuoyin == 2 && suju.Banfasuoyin == 1 && suju.Jisuansunxusuoyin == 0)
                    || suju.Jisuansuoyin == 3);
        }

        private void wuca_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsi suju = (Zengsi)DataContext;
            suju.Wuca(huanyuan);
            issujugaibian = true;
            Jisuan = suju.Jisuan;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        /// <summary>
        /// The error command is offered only in mode 2 with method 0, the same setup in which
        /// Banboliang is tracked.
        /// </summary>
        private void wuca_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && ((Zengsi)DataContext).Jisuansuoyin == 2 && ((Zengsi)DataContext).Banfasuoyin == 0;
        }

        private void setyuanqu_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsi suju = (Zengsi)DataContext;
            suju.Hangjiyuanqu(biao.SelectedCells, huanyuan);
            issujugaibian = true;
            Jisuan = suju.Jisuan;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void setyuanqu_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Zengsi suju = (Zengsi)DataContext;
            e.CanExecute = bianji && suju.Hangjikeyuanqu(biao.SelectedCells);
        }

        private void quxiaoyuanqu_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsi suju = (Zengsi)DataContext;
            suju.Hangjiquxiaoyuanqu(huanyuan);
            issujugaibian = true;
            Jisuan = suju.Jisuan;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void quxiaoyuanqu_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Zengsi suju = (Zengsi)DataContext;
            e.CanExecute = bianji && suju.Hangjikequxiaoyuanqu();
        }

        /// <summary>
        /// Column fill needs edit mode and a table state that allows it.
        /// </summary>
        private void biaoLiexiangdeng_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && biao.CanLiexiangdeng;
        }

        /// <summary>
        /// Fills a column as one undo step. The model reacts by column the same way it does to a
        /// single cell edit through SourceUpdated.
        /// </summary>
        private void biaoLiexiangdeng_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsi suju = (Zengsi)DataContext;
            huanyuan.Kaisibaocuen();
            DataGridColumn lie = biao.Liexiandeng(huanyuan);
            int yuanjisuan = suju.Jisuan;
            // The column's path is read from its clipboard binding, which this code casts to
            // Binding.
            string lujing = ((Binding)lie.ClipboardContentBinding).Path.Path;
            // As with a single edit, a versine column recounts its total in the totals row.
            if (lujing == "Siliangzengsi")
            {
                suju.Tongjisiliangzengsi();
            }
            else if (lujing == "Jihuazengsi")
            {
                suju.Tongjijihuazengsi();
            }
            // A corrected versine or an adjusted value only recomputes its dependent values. Any
            // other column invalidates a calculation that was not already at state 0.
            if (lujing == "Xiuzeng")
            {
                suju.Jisuanqita();
            }
            else if (lujing == "Banboliang")
            {
                suju.Jisuanjianboqita();
            }
            else if (yuanjisuan != 0)
            {
                suju.Baocuejisuan0(huanyuan);
                // The cache and model are set to 0 before Bu, so Bu records 0 as the new state and
                // yuanjisuan as the old one.
                Jisuan = 0;
                huanyuan.Bu(suju, "Jisuan", suju.Jisuan, yuanjisuan);
            }
            huanyuan.Jiesubaocuen();
            issujugaibian = true;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && huanyuan.Ishoutui;
        }

        /// <summary>
        /// After stepping back, the state is re-read from the model because the restored state may
        /// differ, and the setter then rebuilds the layout.
        /// </summary>
        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Houtui();
            Jisuan = ((Zengsi)Suju).Jisuan;
            issujugaibian = true;
        }

        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && huanyuan.Isqianjin;
        }

        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Qianjin();
            Jisuan = ((Zengsi)Suju).Jisuan;
            issujugaibian = true;
        }

        private void biaoZantie_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && biao.CanZantie;
        }

        /// <summary>
        /// A paste can change many cells, so it is wrapped in one group to undo as a single step.
        /// </summary>
        private void biaoZantie_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Kaisibaocuen();
            biao.Zantie(huanyuan);
            huanyuan.Jiesubaocuen();
            issujugaibian = true;
        }

        /// <summary>
        /// Unlocking is offered only while editing is off, and only when Xinxi.R() holds.
        /// </summary>
        private void bianji_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !bianji && Xlyhs.Xinxi.R();
        }

        private void bianji_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The password dialog is given the stored Bianjizifu, and its Fuhe result becomes the
            // new edit mode.
            MimaF mima = new MimaF((DataContext as Zengsi).Bianjizifu);
            if (mima.ShowDialog() == true)
            {
                Bianji = mima.Fuhe;
            }
        }

        private void gaibianjimima_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && Xlyhs.Xinxi.R();
        }

        /// <summary>
        /// A new password can be set only while editing is on. Accepting the dialog stores Mima in
        /// the model and marks the data as changed.
        /// </summary>
        private void gaibianjimima_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MimaF mima = new MimaF();
            if (mima.ShowDialog() == true)
            {
                (DataContext as Zengsi).Bianjizifu = mima.Mima;
                issujugaibian = true;
            }
        }

        public Menu Menu
        {
            get { return (Menu)FindResource("zensimenu"); }
        }

        /// <summary>
        /// Changing edit mode enables or disables every input control and sets read-only on every
        /// text box and on biao.
        /// </summary>
        public bool Bianji
        {
            get { return bianji; }
            set
            {
                if (bianji != value)
                {
                    Control[] kaiguan = { jisuanfangsi, jisuansunxu, xianlu, banfa, zixian, jisuanbanjing, zuanxiang, jisuanquancang, jisuanzuangwei };
                    foreach (Control kongjian in kaiguan)
                    {
                        kongjian.IsEnabled = value;
                    }
                    TextBoxBase[] wenziji = { banjingfanwei, huanhe1fanwei, huanhe2fanwei, zixian1fanwei, zixian2fanwei, dianzixian1, dianzixian2, zixian1, zixian2, xianbie, quxianbianhao, jiange, qisibianhao, quxianbanjin, huanhe1, huanhe2, quancang, qz, zongdianliceng };
                    foreach (TextBoxBase wenzi in wenziji)
                    {
                        wenzi.IsReadOnly = !value;
                    }
                    biao.IsReadOnly = !value;
                    // Turning editing on unlocks everything, including fields that the current
                    // mode keeps read-only. Hangxiansi then reapplies those per-mode limits, so it
                    // must run after the loops.
                    if (value)
                    {
                        Hangxiansi();
                    }
                }
                // The field is updated only after Hangxiansi. Hangxiansi does not read bianji, so
                // the order does not affect it.
                bianji = value;
            }
        }

        /// <summary>
        /// The setter writes the value to both the cache and the model. It rebuilds the layout only
        /// on a real change, so assigning the same value is cheap.
        /// </summary>
        private int Jisuan
        {
            get { return jisuan; }
            set
            {
                if (jisuan != value)
                {
                    jisuan = ((Zengsi)DataContext).Jisuan = value;
                    Hangxiansi();
                }
            }
        }

        public ILuyingsuju Suju
        {
            get { return (ILuyingsuju)DataContext; }
        }

        public bool Issujugaibian
        {
            get { return issujugaibian; }
            set { issujugaibian = value; }
        }

        public TabControl Yeji
        {
            get { return yeji; }
            set { yeji = value; }
        }

        /// <summary>
        /// The page is split into two columns with a 3-unit gap at the centre. For example, a width
        /// of 794 with margins of 50 gives label x 50 with width 345.5, and value x 398.5 with
        /// width 345.5 up to 744.
        /// </summary>
        public void Dayin(A4dayin dayin, bool quanbu)
        {
            Dayinlan lan = new Dayinlan();
            lan.Zuo = dayin.Yebian.Left;
            double youbian = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            lan.Zuokuan = A4dayin.Yecicuen.Width / 2d - 1.5 - lan.Zuo;
            lan.You = A4dayin.Yecicuen.Width / 2d + 1.5;
            lan.Youkuan = youbian - lan.You;

            // Each group prints a header, then prints its rows only when quanbu is true or the
            // on-screen group is expanded.
            Jiazhedie(dayin, yizi, quanbu, lan.Zuo);
            if (quanbu || yizi.IsExpanded)
            {
                // Rows given null as the switch always print. Other rows print only while their
                // switch element is Visible, so hidden parameters are left off the page.
                Jiahang(dayin, lan, null, jisuanfangsiming, jisuanfangsit.Text, jisuanfangsib, jisuanfangsi.Text);
                Jiahang(dayin, lan, jisuansunxuming, jisuansunxuming, jisuansunxut.Text, jisuansunxub, jisuansunxu.Text);
                Jiahang(dayin, lan, xianluming, xianluming, xianlut.Text, xianlub, xianlu.Text);
                Jiahang(dayin, lan, banfaming, banfaming, banfat.Text, banfab, banfa.Text);
                Jiahang(dayin, lan, banjingfanweiming, banjingfanweiming, banjingfanweit.Text, banjingfanweib, banjingfanwei.Text);
                Jiahang(dayin, lan, huanhe1fanweiming, huanhe1fanweiming, huanhe1fanweit.Text, huanhe1fanweib, huanhe1fanwei.Text);
                Jiahang(dayin, lan, huanhe2fanweiming, huanhe2fanweiming, huanhe2fanweit.Text, huanhe2fanweib, huanhe2fanwei.Text);
                Jiahang(dayin, lan, zixianming, zixianming, zixiant.Text, zixianb, zixian.Text);
                Jiahang(dayin, lan, zixian1fanweiming, zixian1fanweiming, zixian1fanweit.Text, zixian1fanweib, zixian1fanwei.Text);
                Jiahang(dayin, lan, zixian2fanweiming, zixian2fanweiming, zixian2fanweit.Text, zixian2fanweib, zixian2fanwei.Text);
                Jiahang(dayin, lan, dianzixian1ming, dianzixian1ming, dianzixian1t.Text, dianzixian1b, dianzixian1.Text);
                Jiahang(dayin, lan, dianzixian2ming, dianzixian2ming, dianzixian2t.Text, dianzixian2b, dianzixian2.Text);
                Jiahang(dayin, lan, zixian1ming, zixian1ming, zixian1t.Text, zixian1b, zixian1.Text);
                Jiahang(dayin, lan, zixian2ming, zixian2ming, zixian2t.Text, zixian2b, zixian2.Text);
            }

            Jiazhedie(dayin, quxiangcansu, quanbu, lan.Zuo);
            if (quanbu || quxiangcansu.IsExpanded)
            {
                Jiahang(dayin, lan, null, xianbieming, xianbiet.Text, xianbieb, xianbie.Text);
                Jiahang(dayin, lan, null, quxianbianhaoming, quxianbianhaot.Text, quxianbianhaob, quxianbianhao.Text);
                Jiahang(dayin, lan, null, jiangeming, jianget.Text, jiangeb, jiange.Text);
                Jiahang(dayin, lan, null, qisibianhaoming, qisibianhaot.Text, qisibianhaob, qisibianhao.Text);
                Jiahang(dayin, lan, qidianlicengming, qidianlicengming, qidianlicengt.Text, qidianlicengb, qidianliceng.Text);
                Jiahang(dayin, lan, zongxinlicengming, zongxinlicengming, zongxinlicengt.Text, zongxinlicengb, zongxinliceng.Text);
                Jiahang(dayin, lan, zongdianlicengming, zongdianlicengming, zongdianlicengt.Text, zongdianlicengb, zongdianliceng.Text);
                Jiahang(dayin, lan, quxianbanjinming, quxianbanjinming, quxianbanjint.Text, quxianbanjinb, quxianbanjin.Text);
                Jiahang(dayin, lan, huanhe1ming, huanhe1ming, huanhe1t.Text, huanhe1b, huanhe1.Text);
                Jiahang(dayin, lan, huanhe2ming, huanhe2ming, huanhe2t.Text, huanhe2b, huanhe2.Text);
                Jiahang(dayin, lan, zengsiming, zengsiming, zengsit.Text, zengsib, zengsi.Text);
                Jiahang(dayin, lan, quancangming, quancangming, quancangt.Text, quancangb, quancang.Text);
                Jiahang(dayin, lan, yuanqucangming, yuanqucangming, yuanqucangt.Text, yuanqucangb, yuanqucang.Text);
                Jiahang(dayin, lan, t1ming, t1ming, t1t.Text, t1b, t1.Text);
                Jiahang(dayin, lan, t2ming, t2ming, t2t.Text, t2b, t2.Text);
                Jiahang(dayin, lan, zuanxiangming, zuanxiangming, zuanxiangt.Text, zuanxiangb, zuanxiang.Text);
                // For the angle row, the switch and the label text both come from the aming combo
                // box, so the printed label matches the chosen unit.
                Jiahang(dayin, lan, aming, amingb, aming.Text, ab, azhi.Text);
                Jiahang(dayin, lan, qzming, qzming, qzt.Text, qzb, qz.Text);
                Jiahang(dayin, lan, zhming, zhming, zht.Text, zhb, zh.Text);
                Jiahang(dayin, lan, hyming, hyming, hyt.Text, hyb, hy.Text);
                Jiahang(dayin, lan, yhming, yhming, yht.Text, yhb, yh.Text);
                Jiahang(dayin, lan, hzming, hzming, hzt.Text, hzb, hz.Text);
                Jiahang(dayin, lan, zyming, zyming, zyt.Text, zyb, zy.Text);
                Jiahang(dayin, lan, yzming, yzming, yzt.Text, yzb, yz.Text);
                Jiahang(dayin, lan, guifengyingxiangming, guifengyingxiangming, guifengyingxiangt.Text, guifengyingxiangb, guifengyingxiang.Text);
            }

            Jiazhedie(dayin, jisuanbiao, quanbu, lan.Zuo);
            if (quanbu || jisuanbiao.IsExpanded)
            {
                // Both tables span the full printable width. Then the height of zu is reserved and
                // its text is placed at the current dayin.Y.
                dayin.Jiabiao(biao, lan.Zuo, youbian - lan.Zuo, false);
                dayin.Jiabiao(biao1, lan.Zuo, youbian - lan.Zuo, false);
                dayin.Siyongkuai(zu.ActualHeight);
                dayin.Jiazifu(zu.Text, lan.Zuo, dayin.Y);
            }
        }

        /// <summary>
        /// 打印一个分组标题
        /// </summary>
        private static void Jiazhedie(A4dayin dayin, Expander yuan, bool quanbu, double zuo)
        {
            // A new Expander carries only the header and expanded state. The on-screen group stays
            // untouched, and a 22-unit block is reserved for the header.
            Expander zhedie = new Expander();
            zhedie.Header = yuan.Header;
            zhedie.IsExpanded = quanbu || yuan.IsExpanded;
            dayin.Siyongkuai(22d);
            dayin.Jiayuansu(zuo, dayin.Y, zhedie);
        }

        /// <summary>
        /// 打印一行名称和值, kaiguan 为 null 时总是打印
        /// </summary>
        private static void Jiahang(A4dayin dayin, Dayinlan lan, UIElement kaiguan, Border ming, string biaoti, Border zhib, string zhi)
        {
            // Hidden and Collapsed switches both skip the row.
            if (kaiguan != null && kaiguan.Visibility != Visibility.Visible)
            {
                return;
            }
            // Each row reserves the label border's height. The label and value cells then copy
            // their borders' heights and thicknesses so the page matches the screen.
            dayin.Siyongkuai(ming.ActualHeight);
            dayin.Jiage(biaoti, lan.Zuo, dayin.Y, lan.Zuokuan, ming.ActualHeight, ming.BorderThickness);
            dayin.Jiage(zhi, lan.You, dayin.Y, lan.Youkuan, zhib.ActualHeight, zhib.BorderThickness);
        }

        /// <summary>
        /// The control and the model share one status object. DataContext must already hold a
        /// Zengsi, so this call must come after Sezisuju.
        /// </summary>
        public void Setzuangtai(Lys.Zuangtai zuangtai)
        {
            this.zuangtai = ((Zengsi)DataContext).zuangtai = zuangtai;
        }

        public string Suoming
        {
            get { return ((Zengsi)DataContext).Suoming; }
        }

        /// <summary>
        /// DataContext is set first because the Jisuan setter and Hangxiansi both cast it.
        /// </summary>
        internal void Sezisuju(Zengsi suju)
        {
            DataContext = suju;
            // Each data object gets a new recorder, so undo history never crosses data objects.
            // Its callback refreshes the derived values after a replayed change.
            huanyuan = new Huanyuan(6, new Gengxinhuanyuan(huanyuan_Gengxinhuanyuan));
            Jisuan = suju.Jisuan;
            issujugaibian = true;
            // Editing starts on only when Bianjizifu equals the empty string; otherwise the Bianji
            // command must unlock it.
            Bianji = suju.Bianjizifu == "";
        }

        private static void Shezhi(Visibility kejian, params UIElement[] yuansuji)
        {
            foreach (UIElement yuansu in yuansuji)
            {
                yuansu.Visibility = kejian;
            }
        }

        /// <summary>
        /// 设置两个表第1列起的列显示, 以及第2列和第5列是否只读
        /// </summary>
        private void Liexiansi(bool lie2zhidu, bool lie5zhidu, params Visibility[] kejian)
        {
            for (int i = 0; i < kejian.Length; i++)
            {
                biao.Columns[i + 1].Visibility = kejian[i];
                biao1.Columns[i + 1].Visibility = kejian[i];
            }
            biao.Columns[2].IsReadOnly = lie2zhidu;
            biao.Columns[5].IsReadOnly = lie5zhidu;
        }

        private void Quanbulie(bool lie2zhidu, bool lie5zhidu)
        {
            // The loop is bounded by biao's column count, so biao1 must have at least as many
            // columns.
            for (int i = 0; i < biao.Columns.Count; i++)
            {
                biao.Columns[i].Visibility = Kejian;
                biao1.Columns[i].Visibility = Kejian;
            }
            biao.Columns[2].IsReadOnly = lie2zhidu;
            biao.Columns[5].IsReadOnly = lie5zhidu;
        }

        /// <summary>
        /// When the branch is off, all six cells collapse. When it is on, the range and point rows
        /// show, and the value row is collapsed at states 0 and 4, shown at state 1, and left as it
        /// is at any other state.
        /// </summary>
        private void Zixianxiansi(bool xiansi, int jisuanzhuangtai, Border fanweiming, Border fanweib, Border dianming, Border dianb, Border zhiming, Border zhib)
        {
            if (!xiansi)
            {
                Shezhi(Zhedie, fanweiming, fanweib, dianming, dianb, zhiming, zhib);
                return;
            }
            Shezhi(Kejian, fanweiming, fanweib, dianming, dianb);
            if (jisuanzhuangtai == 0 || jisuanzhuangtai == 4)
            {
                Shezhi(Zhedie, zhiming, zhib);
            }
            else if (jisuanzhuangtai == 1)
            {
                Shezhi(Kejian, zhiming, zhib);
            }
        }

        /// <summary>
        /// 按计算方式设置各参数行的显示
        /// </summary>
        private void Shezhihang(Visibility sunxu, Visibility xianluk, Visibility banfak, Visibility fanwei, Visibility zongxin, Visibility banjin, Visibility jieguo, Visibility guifeng, Visibility jisuanxiang, bool kejisuan)
        {
            Shezhi(sunxu, jisuansunxuming, jisuansunxub);
            Shezhi(xianluk, xianluming, xianlub);
            Shezhi(banfak, banfaming, banfab);
            Shezhi(fanwei, banjingfanweiming, banjingfanweib, huanhe1fanweiming, huanhe1fanweib, huanhe2fanweiming, huanhe2fanweib);
            Shezhi(zongxin, zongxinlicengming, zongxinlicengb);
            Shezhi(banjin, quxianbanjinming, quxianbanjinb, jisuanbanjing, huanhe1ming, huanhe1b, huanhe2ming, huanhe2b);
            // The two transition selection buttons stay collapsed in every mode.
            Shezhi(Zhedie, xuanqul1, xuanqul2);
            Shezhi(jieguo, qidianlicengming, qidianlicengb, zongdianlicengming, zongdianlicengb, zengsiming, zengsib,
                yuanqucangming, yuanqucangb, t1ming, t1b, t2ming, t2b, amingb, ab,
                zhming, zhb, hyming, hyb, yhming, yhb, hzming, hzb, zyming, zyb, yzming, yzb);
            Shezhi(guifeng, guifengyingxiangming, guifengyingxiangb);
            Shezhi(jisuanxiang, quancangming, quancangb, qzming, qzb);
            // While the buttons for length and position calculation show, the two text boxes get a
            // right margin of 55. Their read-only state here is later overwritten by
            // Shezhikebianji, which Hangxiansi calls last.
            Shezhi(kejisuan ? Kejian : Zhedie, jisuanquancang, jisuanzuangwei);
            Thickness bianju = kejisuan ? new Thickness(0d, 0d, 55d, 0d) : default(Thickness);
            quancang.Margin = bianju;
            qz.Margin = bianju;
            quancang.IsReadOnly = !kejisuan;
            qz.IsReadOnly = !kejisuan;
        }

        /// <summary>
        /// Each flag opens a group of inputs for editing. The radius and calculation buttons follow
        /// the same flags as their text boxes.
        /// </summary>
        private void Shezhikebianji(bool banjin, bool banjinanniu, bool huanhe, bool qzk, bool zongdian, bool quancangk)
        {
            quxianbanjin.IsReadOnly = !banjin;
            jisuanbanjing.IsEnabled = banjinanniu;
            huanhe1.IsReadOnly = !huanhe;
            huanhe2.IsReadOnly = !huanhe;
            qz.IsReadOnly = !qzk;
            jisuanzuangwei.IsEnabled = qzk;
            zongdianliceng.IsReadOnly = !zongdian;
            quancang.IsReadOnly = !quancangk;
            jisuanquancang.IsEnabled = quancangk;
        }

        /// <summary>
        /// The layout is applied in three passes: the branch rows (used in mode 3 only), then the
        /// table columns and parameter rows chosen by state and mode, and finally the editable
        /// fields chosen by mode. A state other than 0, 1 or 4 skips the middle pass and keeps the
        /// earlier layout.
        /// </summary>
        private void Hangxiansi()
        {
            Zengsi suju = (Zengsi)DataContext;
            if (suju.Jisuansuoyin == 3)
            {
                Shezhi(Kejian, zixianming, zixianb);
                // Zixiansuoyin 1 shows branch 1, 2 shows branch 2, 3 shows both, and 0 hides both.
                // Any other value leaves the branch rows unchanged.
                bool you1 = suju.Zixiansuoyin == 1 || suju.Zixiansuoyin == 3;
                bool you2 = suju.Zixiansuoyin == 2 || suju.Zixiansuoyin == 3;
                if (suju.Zixiansuoyin == 0 || you1 || you2)
                {
                    Zixianxiansi(you1, suju.Jisuan, zixian1fanweiming, zixian1fanweib, dianzixian1ming, dianzixian1b, zixian1ming, zixian1b);
                    Zixianxiansi(you2, suju.Jisuan, zixian2fanweiming, zixian2fanweib, dianzixian2ming, dianzixian2b, zixian2ming, zixian2b);
                }
            }
            else
            {
                Shezhi(Zhedie, zixianming, zixianb);
                Zixianxiansi(false, suju.Jisuan, zixian1fanweiming, zixian1fanweib, dianzixian1ming, dianzixian1b, zixian1ming, zixian1b);
                Zixianxiansi(false, suju.Jisuan, zixian2fanweiming, zixian2fanweib, dianzixian2ming, dianzixian2b, zixian2ming, zixian2b);
            }

            if (suju.Jisuan == 0 || suju.Jisuan == 4)
            {
                if (suju.Jisuansuoyin == 0)
                {
                    // For example, this call shows columns 1 and 9, hides columns 2 to 8, and
                    // makes columns 2 and 5 read-only.
                    Liexiansi(true, true, Kejian, Yincang, Yincang, Yincang, Yincang, Yincang, Yincang, Yincang, Kejian);
                    Shezhihang(Kejian, Kejian, Zhedie, Zhedie, Kejian, Kejian, Zhedie, Zhedie, Zhedie, false);
                }
                else if (suju.Jisuansuoyin == 1)
                {
                    Liexiansi(false, true, Yincang, Kejian, Yincang, Yincang, Yincang, Yincang, Yincang, Yincang, Yincang);
                    Shezhihang(Zhedie, Zhedie, Zhedie, Zhedie, Kejian, Kejian, Zhedie, Zhedie, Kejian, true);
                }
                else if (suju.Jisuansuoyin == 2)
                {
                    if (suju.Banfasuoyin == 1)
                    {
                        Liexiansi(false, true, Kejian, Kejian, Yincang, Yincang, Yincang, Yincang, Yincang, Yincang, Kejian);
                        Shezhihang(Kejian, Kejian, Kejian, Zhedie, Zhedie, Zhedie, Zhedie, Zhedie, Zhedie, false);
                    }
                    else if (suju.Banfasuoyin == 0)
                    {
                        // Method 0 shows more columns, and makes column 5 editable, at state 4
                        // than at state 0.
                        if (suju.Jisuan == 0)
                        {
                            Liexiansi(false, true, Kejian, Kejian, Yincang, Yincang, Yincang, Yincang, Yincang, Kejian, Kejian);
                        }
                        else if (suju.Jisuan == 4)
                        {
                            Liexiansi(false, false, Kejian, Kejian, Kejian, Yincang, Kejian, Kejian, Kejian, Kejian, Kejian);
                        }
                        Shezhihang(Zhedie, Kejian, Kejian, Zhedie, Zhedie, Zhedie, Zhedie, Zhedie, Zhedie, false);
                    }
                }
                else if (jisuanfangsi.SelectedIndex == 3)
                {
                    Liexiansi(true, true, Kejian, Yincang, Yincang, Yincang, Yincang, Yincang, Yincang, Yincang, Kejian);
                    Shezhihang(Zhedie, Kejian, Zhedie, Kejian, Kejian, Zhedie, Zhedie, Zhedie, Zhedie, false);
                }
            }
            else if (suju.Jisuan == 1)
            {
                if (suju.Jisuansuoyin == 0)
                {
                    Quanbulie(false, true);
                    Shezhihang(Kejian, Kejian, Zhedie, Zhedie, Kejian, Kejian, Kejian, Kejian, Kejian, false);
                }
                else if (suju.Jisuansuoyin == 1)
                {
                    Liexiansi(false, true, Yincang, Kejian, Yincang, Yincang, Yincang, Yincang, Yincang, Yincang, Yincang);
                    // In mode 1 after a calculation, the results show but the rail row is Hidden
                    // rather than collapsed, so it keeps its space.
                    Shezhihang(Zhedie, Zhedie, Zhedie, Zhedie, Kejian, Kejian, Kejian, Yincang, Kejian, true);
                }
                else if (suju.Jisuansuoyin == 2)
                {
                    if (suju.Banfasuoyin == 1)
                    {
                        Liexiansi(false, true, Kejian, Kejian, Kejian, Kejian, Kejian, Kejian, Kejian, Yincang, Kejian);
                        Shezhihang(Kejian, Kejian, Kejian, Zhedie, Zhedie, Zhedie, Zhedie, Zhedie, Zhedie, false);
                    }
                    else if (suju.Banfasuoyin == 0)
                    {
                        Liexiansi(false, false, Kejian, Kejian, Kejian, Yincang, Kejian, Kejian, Kejian, Kejian, Kejian);
                        Shezhihang(Zhedie, Kejian, Kejian, Zhedie, Zhedie, Zhedie, Zhedie, Zhedie, Zhedie, false);
                    }
                }
                else if (jisuanfangsi.SelectedIndex == 3)
                {
                    Quanbulie(true, true);
                    Shezhihang(Zhedie, Kejian, Zhedie, Kejian, Kejian, Kejian, Kejian, Kejian, Kejian, false);
                }
            }

            // This pass runs in every state. It sets read-only on the radius, transition,
            // position, end-mileage and length fields by mode; mode 2 locks them all.
            switch (suju.Jisuansuoyin)
            {
                case 0:
                    Shezhikebianji(true, true, true, false, true, false);
                    break;
                case 1:
                    Shezhikebianji(true, true, true, true, true, true);
                    break;
                case 2:
                    Shezhikebianji(false, false, false, false, false, false);
                    break;
                case 3:
                    Shezhikebianji(true, false, false, true, false, false);
                    break;
            }
        }

        /// <summary>
        /// This callback is given to the recorder in Sezisuju. It receives one change entry and a
        /// direction flag, which chooses Ming1 or Ming2 as the changed name, and then recomputes
        /// the values that depend on it.
        /// </summary>
        private void huanyuan_Gengxinhuanyuan(bool isqianjin, Huanyuanzi zi)
        {
            Zengsi suju = (Zengsi)DataContext;
            if (zi.Lei is Zengsi)
            {
                string ming = isqianjin ? (string)zi.Ming1 : (string)zi.Ming2;
                // A changed start number renumbers the rows through the model.
                if (ming == "Qisibianhao")
                {
                    suju.Qisibianhaogaibian();
                }
            }
            else if (zi.Lei is Zengsihang)
            {
                string ming = isqianjin ? (string)zi.Ming1 : (string)zi.Ming2;
                if (ming == "Siliangzengsi")
                {
                    suju.Tongjisiliangzengsi();
                }
                else if (ming == "Jihuazengsi")
                {
                    suju.Tongjijihuazengsi();
                }
                // A corrected versine refreshes the derived values. A changed Banboliang does so
                // only at state 1 or 4 with method 0, the same condition the edit handler uses.
                if (ming == "Xiuzeng")
                {
                    suju.Jisuanqita();
                }
                else if (ming == "Banboliang")
                {
                    if ((suju.Jisuan == 1 || suju.Jisuan == 4) && suju.Banfasuoyin == 0)
                    {
                        suju.Jisuanjianboqita();
                    }
                }
            }
            else if (ReferenceEquals(zi.Lei, suju.Hangji))
            {
                suju.Hangjipaixu();
                suju.Tongjijihuazengsi();
                suju.Tongjisiliangzengsi();
            }
            zuangtai.Suomingzifu = suju.Suoming;
        }

        /// <summary>
        /// Turns a binding edit into one undo step. Most edits then invalidate the calculation, but
        /// a few only refresh dependent values.
        /// </summary>
        private void Zengsijisuan_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // When the recorder reports that updates are off, the edit is neither recorded nor
            // allowed to change the state.
            if (!Huanyuan.Getgengxin())
            {
                return;
            }
            FrameworkElement mubiao = (FrameworkElement)e.TargetObject;
            BindingExpression bangding = mubiao.GetBindingExpression(e.Property);
            string lujing = bangding.ParentBinding.Path.Path;
            huanyuan.Kaisibaocuen();
            // The edited item and path are recorded before any dependent value is recomputed, so
            // the group holds the user's edit first.
            huanyuan.Zi(bangding.DataItem, lujing);
            Zengsi suju = (Zengsi)DataContext;
            issujugaibian = true;
            if (bangding.DataItem is Zengsihang)
            {
                if (lujing == "Siliangzengsi")
                {
                    suju.Tongjisiliangzengsi();
                }
                else if (lujing == "Jihuazengsi")
                {
                    suju.Tongjijihuazengsi();
                }
                // A versine correction on a computed result keeps state 1 and only refreshes the
                // derived values. At any other state it falls through and invalidates.
                if (lujing == "Xiuzeng" && suju.Jisuan == 1)
                {
                    suju.Jisuanqita();
                    huanyuan.Jiesubaocuen();
                    return;
                }
                // Banboliang keeps the state only in mode 2 with method 0 at state 1 or 4. Bu
                // records the unchanged state as both the old and the new value.
                if (lujing == "Banboliang" && (suju.Jisuan == 1 || suju.Jisuan == 4) && suju.Banfasuoyin == 0 && suju.Jisuansuoyin == 2)
                {
                    suju.Jisuanjianboqita();
                    huanyuan.Bu(suju, "Jisuan", suju.Jisuan, suju.Jisuan);
                    huanyuan.Jiesubaocuen();
                    return;
                }
            }
            else
            {
                // These paths only pick lines, numbering and display choices, so they are recorded
                // without invalidating the calculation.
                if (lujing == "Xian" || lujing == "Bianhao" || lujing == "Jiaosuoyin" || lujing == "ZHsuoyin" || lujing == "HYsuoyin"
                    || lujing == "YHsuoyin" || lujing == "HZsuoyin" || lujing == "ZYsuoyin" || lujing == "YZsuoyin" || lujing == "QZsuoyin")
                {
                    huanyuan.Jiesubaocuen();
                    return;
                }
                if (lujing == "Qisibianhao")
                {
                    suju.Qisibianhaogaibian();
                    huanyuan.Jiesubaocuen();
                    return;
                }
            }
            // Every other edit clears the results through the recorder and records the state
            // change to 0. The cache is reset only after the group closes.
            suju.Baocuejisuan0(huanyuan);
            huanyuan.Bu(suju, "Jisuan", 0, suju.Jisuan);
            huanyuan.Jiesubaocuen();
            Jisuan = 0;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void jisuanfangsi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The field is set directly, bypassing the setter, so nothing is written back to the
            // model. The layout is rebuilt even if the state is unchanged, because the selection
            // itself changed.
            jisuan = ((Zengsi)Suju).Jisuan;
            Hangxiansi();
        }

        private void jisuanbanjin_Click(object sender, RoutedEventArgs e)
        {
            // The radius window is presented in option 0 with a chord length of twice Jiange; for
            // example, Jiange 10 gives 20.
            QuxianbanjingzengsiW chuangkou = (QuxianbanjingzengsiW)Xiangmuji.Xiangmu(typeof(Quxianbanjingzengsi).AssemblyQualifiedName);
            Quxianbanjingzengsi canshu = chuangkou.Suju;
            canshu.Xuanxiangsuoyin = 0;
            Zengsi suju = (Zengsi)Suju;
            canshu.Xiancang = suju.Jiange * 2d;
            if (chuangkou.ShowDialog() == true)
            {
                double banjing = chuangkou.Suju.R;
                // An unchanged radius records nothing. A new radius is recorded with the old one,
                // the results are cleared and the state drops to 0, all in one group. The model is
                // assigned afterwards.
                if (suju.R != banjing)
                {
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(suju, "R", banjing, suju.R);
                    suju.Baocuejisuan0(huanyuan);
                    huanyuan.Bu(suju, "Jisuan", 0, suju.Jisuan);
                    huanyuan.Jiesubaocuen();
                    suju.R = banjing;
                    Jisuan = 0;
                    issujugaibian = true;
                }
            }
        }

        private void jisuanzuangwei_Click(object sender, RoutedEventArgs e)
        {
            QuxianzuangweiW chuangkou = (QuxianzuangweiW)Xiangmuji.Xiangmu(typeof(Quxianzuangwei).AssemblyQualifiedName);
            Zengsi suju = DataContext as Zengsi;
            chuangkou.Suju.Zi = suju.Qisibianhao;
            chuangkou.Suju.L = suju.L;
            chuangkou.Suju.L1 = suju.L1;
            chuangkou.Suju.L2 = suju.L2;
            chuangkou.Suju.Xiancang = suju.Jiange * 2d;
            if (chuangkou.ShowDialog() == true)
            {
                // The position is rounded to three decimals before it is compared. For example,
                // 123.45678 becomes 123.457, so a difference only in the dropped digits is not a
                // change.
                double zuangwei = Math.Round(chuangkou.Suju.QZ, 3);
                if (suju.QZ != zuangwei)
                {
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(suju, "QZ", zuangwei, suju.QZ);
                    suju.Baocuejisuan0(huanyuan);
                    huanyuan.Bu(suju, "Jisuan", 0, suju.Jisuan);
                    huanyuan.Jiesubaocuen();
                    suju.QZ = zuangwei;
                    Jisuan = 0;
                    issujugaibian = true;
                }
            }
        }

        private void jisuanquancang_Click(object sender, RoutedEventArgs e)
        {
            QuxianquancangW chuangkou = (QuxianquancangW)Xiangmuji.Xiangmu(typeof(Quxianquancang).AssemblyQualifiedName);
            Zengsi suju = (Zengsi)Suju;
            chuangkou.Suju.R = suju.R;
            chuangkou.Suju.L1 = suju.L1;
            chuangkou.Suju.L2 = suju.L2;
            chuangkou.Suju.A = suju.A;
            // The length window starts from the current R, L1, L2 and A. A new length follows the
            // same record-then-assign path as the radius.
            if (chuangkou.ShowDialog() == true)
            {
                double quanchang = chuangkou.Suju.L;
                if (suju.L != quanchang)
                {
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(suju, "L", quanchang, suju.L);
                    suju.Baocuejisuan0(huanyuan);
                    huanyuan.Bu(suju, "Jisuan", 0, suju.Jisuan);
                    huanyuan.Jiesubaocuen();
                    suju.L = quanchang;
                    Jisuan = 0;
                    issujugaibian = true;
                }
            }
        }

        private void aming_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The text box is rebound to A with a converter chosen by unit. Index 0 and index 1
            // each have their own converter, and any other index uses the third.
            Binding bangding = new Binding();
            bangding.Path = new PropertyPath("A");
            if (aming.SelectedIndex == 0)
            {
                bangding.Converter = new Jiaoduzuanhua();
            }
            else if (aming.SelectedIndex == 1)
            {
                bangding.Converter = new Doublezuanhua();
            }
            else
            {
                bangding.Converter = new Huzuanhua();
            }
            azhi.SetBinding(TextBox.TextProperty, bangding);
            Zengsi suju = (Zengsi)Suju;
            // A is rounded to four decimals after the unit changes, which also writes the rounded
            // value back to the model.
            suju.A = Math.Round(suju.A, 4);
        }

        private void xuanqul1_Click(object sender, RoutedEventArgs e)
        {
            HuanhexuanquW chuangkou = new HuanhexuanquW();
            // The window's result is not used.
            chuangkou.ShowDialog();
        }

        /// <summary>
        /// 按选择显示主点的桩位或里程
        /// </summary>
        private static void Bangdingdian(ComboBox xuanze, TextBox mubiao, string shuxing)
        {
            Binding bangding = new Binding();
            // Index 0 binds the property name plus "zw"; for example, "ZH" becomes "ZHzw". OneWay
            // keeps these display boxes from writing back to the model.
            bangding.Path = new PropertyPath(xuanze.SelectedIndex == 0 ? shuxing + "zw" : shuxing);
            bangding.Mode = BindingMode.OneWay;
            mubiao.SetBinding(TextBox.TextProperty, bangding);
        }

        /// <summary>
        /// Each point's handler passes its own combo box, text box and base property name.
        /// </summary>
        private void zht_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Bangdingdian(zht, zh, "ZH");
        }

        private void hyt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Bangdingdian(hyt, hy, "HY");
        }

        private void yht_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Bangdingdian(yht, yh, "YH");
        }

        private void hzt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Bangdingdian(hzt, hz, "HZ");
        }

        private void zyt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Bangdingdian(zyt, zy, "ZY");
        }

        private void yzt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Bangdingdian(yzt, yz, "YZ");
        }
    }
}

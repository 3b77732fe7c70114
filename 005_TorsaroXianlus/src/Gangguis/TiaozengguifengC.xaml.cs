/*
 * Code-behind for a WPF control that edits a Tiaozengguifeng data object through the grid biao and
 * a few bound fields, with menu and grid commands wired to the handlers below. Every editing path
 * (bound edits caught by SourceUpdated, paste, column fill, row insert, delete, clear, new rows)
 * works on the undo history huanyuan and ends in Gaibianhou or a data method. That step keeps the
 * state, recomputes the corrections, or drops Jisuan back to 0. Setsuju and Setzuangtai must run
 * before any command, because handlers cast DataContext, use huanyuan and write to zuangtai
 * without checks. Undo and redo resync the view through Huifanghou, and the lock bianji gates most
 * CanExecute handlers.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Lys;
using Lys.Dayins;
using Lys.Jiekou;
using Torsaro.Xianlus.Xlyhs;
using Wpfs.Cs;
using Wpfs.Excels;
using Wpfs.Huanyuans;
using Wpfs.W;

namespace Torsaro.Xianlus.Gangguis
{
    /// <summary>
    /// 调整轨缝: the view of Tiaozengguifeng. Columns 0 to 4 of biao are the measured inputs, 5 to
    /// 13 the calculated values, 14 to 17 the correction inputs and 18 to 23 the corrected
    /// results; columns 5 to 23 and the totals show only while Jisuan is 1.
    /// </summary>
    public partial class TiaozengguifengC : UserControl, ILyxiangmu
    {
        /// <summary>
        /// Undo history for the current data object, created in Setsuju; null before that, so no
        /// handler that touches it may run earlier.
        /// </summary>
        private Huanyuan huanyuan;
        /// <summary>
        /// Status bar handed in by Setzuangtai; handlers write to it without a null check.
        /// </summary>
        private Zuangtai zuangtai;
        /// <summary>
        /// Set true by every handler that changes data; outside code reads and clears it through
        /// Issujugaibian.
        /// </summary>
        private bool issujugaibian;
        /// <summary>
        /// Starts true, so the Bianji setter touches the controls only when a value of false first
        /// arrives.
        /// </summary>
        private bool bianji = true;
        /// <summary>
        /// Cached copy of the data's Jisuan, -1 until Setsuju; the CanExecute handlers read this
        /// copy through the Jisuan property.
        /// </summary>
        private int jisuan = -1;
        private TabControl yeji;

        internal TiaozengguifengC()
        {
            InitializeComponent();
            // SourceUpdated bubbles up from bound controls inside this control, for bindings that
            // set NotifyOnSourceUpdated, so one handler sees every such edit.
            SourceUpdated += TiaozengguifengC_SourceUpdated;
            #region 菜单命令
            // Bindings on the control serve commands raised anywhere inside it; those added to
            // biao below are found only when the command starts within the grid.
            CommandBindings.Add(new CommandBinding(Xlyh.MJisuan, jisuan_Executed, jisuan_CanExecute));
            CommandBindings.Add(new CommandBinding(Xlyh.MXiuzeng, xiuzeng_Executed, xiuzeng_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Print, dayin_Executed, zuce_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, Undo_Executed, Undo_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute));
            CommandBindings.Add(new CommandBinding(Xlyh.MBianji, bianji_Executed, bianji_CanExecute));
            CommandBindings.Add(new CommandBinding(Xlyh.MGaibianjimima, gaibianjimima_Executed, gaibianjimima_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Dg.MDayin, biaodayin_Executed, zuce_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Dg.MDaocuExcel, biaodaocuXml_Executed, zuce_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Dg.MDayinkongbiao, biaodayinkongbiao_Executed, zuce_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Dg.MLiexiangdeng, biaoLiexiangdeng_Executed, biaoLiexiangdeng_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Dg.MSancuhang, biaosancuhang_Executed, biaosancuhang_CanExecute));
            // Insert uses the delete handler's CanExecute, so it too needs editing, R() and a
            // selection.
            biao.CommandBindings.Add(new CommandBinding(Dg.MCaruhang, biaocaruhang_Executed, biaosancuhang_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(Dg.MQingcu, biaoqingcu_Executed, biaoqingcu_CanExecute));
            biao.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, biaoZantie_Executed, biaoZantie_CanExecute));
            #endregion
        }

        /// <summary>
        /// The commands of this item, for the shell's menu.
        /// </summary>
        public Menu Menu
        {
            // FindResource searches this control's resources upward and throws if the key is not
            // found.
            get { return (Menu)FindResource("tiaozengguifengmenu"); }
        }

        #region 命令操作

        private void jisuan_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // When Siyong() returns false the handler stops before committing the row or touching
            // the state.
            if (!Xlyhs.Xinxi.Siyong())
            {
                return;
            }
            // A row still being edited is committed first, so the calculation sees its values.
            biao.CommitEdit(DataGridEditingUnit.Row, true);
            zuangtai.Setsuoming("正在计算...");
            Tiaozengguifeng suju = (Tiaozengguifeng)DataContext;
            // Bu runs before the assignment below, so it still sees the old value; from state 0 it
            // records the pair 1 and 0.
            huanyuan.Kaisibaocuen();
            // Setting Jisuan to 1 runs the calculation, so the step records only the state.
            huanyuan.Bu(suju, "Jisuan", 1, suju.Jisuan);
            huanyuan.Jiesubaocuen();
            // Writes 1 to the data and the cached field, then shows columns 5 and up and the
            // totals.
            Jisuan = 1;
            issujugaibian = true;
            // The calculated columns raise no notifications, so the rows must be redrawn to show
            // the new values.
            Shuaxin();
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void jisuan_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Example: an empty table, a result already current (1), or a locked view each disable
            // the calculation.
            e.CanExecute = bianji && Jisuan == 0 && ((Tiaozengguifeng)DataContext).Hangji.Count > 0;
        }

        private void xiuzeng_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            zuangtai.Suomingzifu = "正在修正...";
            Xlyhs.Xinxi.Siyong("j");
            Tiaozengguifeng suju = (Tiaozengguifeng)DataContext;
            // The corrections depend only on the inputs and the calculated columns, so the step
            // changes nothing undo would have to restore.
            suju.Jisuanqitaed();
            issujugaibian = true;
            Shuaxin();
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void xiuzeng_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Corrections need a current result, so this is false in state 0.
            e.CanExecute = bianji && Jisuan == 1 && Xlyhs.Xinxi.R();
        }

        private void dayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Prints every section with quanbu false, so each section is printed only as far as
            // its on-screen expander is open.
            A4dayin dayin = new A4dayin();
            Dayin(dayin, false);
            dayin.Dayin();
        }

        private void biaodayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Xlyhs.Xinxi.Siyong("j");
            A4dayin dayin = new A4dayin();
            double zuo = dayin.Yebian.Left;
            double you = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            // The table spans from the left margin to the right one; for a page 210 wide with
            // margins of 20, it starts at 20 and is 170 wide.
            dayin.Jiabiao(biao, zuo, you - zuo, false);
            dayin.Dayin();
        }

        private void biaodayinkongbiao_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            A4dayin dayin = new A4dayin();
            double zuo = dayin.Yebian.Left;
            double you = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            dayin.Jiakongbiao(biao, zuo, you - zuo, false, 18d);
            dayin.Dayin();
        }

        private void biaodaocuXml_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DataGridXml dgx = new DataGridXml();
            dgx.Jiabiao(biao, true);
            dgx.Sengcengwenjian("绝对零度", "调整轨缝");
        }

        private void zuce_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Xlyhs.Xinxi.R();
        }

        private void biaoLiexiangdeng_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Filling a column needs the view unlocked and the grid reporting that the fill is
            // possible.
            e.CanExecute = bianji && biao.CanLiexiangdeng;
        }

        private void biaoLiexiangdeng_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Tiaozengguifeng suju = (Tiaozengguifeng)DataContext;
            huanyuan.Kaisibaocuen();
            // Liexiandeng records into huanyuan and returns the filled column; Lujing may give
            // null for it, and then Gaibianhou resets the state to 0.
            DataGridColumn lie = biao.Liexiandeng(huanyuan);
            Gaibianhou(true, Lujing(lie));
            huanyuan.Jiesubaocuen();
            issujugaibian = true;
            Shuaxin();
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void biaocaruhang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Tiaozengguifeng suju = (Tiaozengguifeng)DataContext;
            // The data method receives huanyuan and does its own recording; the state is then read
            // back from the data, because the insert may have changed it.
            suju.Hangjicaruhang(biao.SelectedCells, huanyuan);
            issujugaibian = true;
            Jisuan = suju.Jisuan;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void biaosancuhang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Tiaozengguifeng suju = (Tiaozengguifeng)DataContext;
            // Deleting records through huanyuan the same way, and Jisuan is read back afterwards.
            suju.Hangjisancuhang(biao.SelectedCells, huanyuan);
            issujugaibian = true;
            Jisuan = suju.Jisuan;
            // Toggling CanUserAddRows rebuilds the new-item placeholder row after the delete.
            biao.CanUserAddRows = false;
            biao.CanUserAddRows = true;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void biaosancuhang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // When locked or when R() is false, CanExecute keeps its default of false.
            if (bianji && Xlyhs.Xinxi.R())
            {
                e.CanExecute = biao.Isxuanze();
            }
        }

        private void biaoqingcu_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Only a Yes answer clears; any other answer leaves data and history untouched.
            if (MessageBox.Show("是否清除计算表数据", "清除", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                Tiaozengguifeng suju = (Tiaozengguifeng)DataContext;
                // Clearing is recorded by the data method, so it can be undone.
                suju.Hangjiqingcu(huanyuan);
                issujugaibian = true;
                Jisuan = suju.Jisuan;
                // Rebuilds the placeholder row, as after a delete.
                biao.CanUserAddRows = false;
                biao.CanUserAddRows = true;
                zuangtai.Suomingzifu = suju.Suoming;
            }
        }

        private void biaoqingcu_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && biao.Items.Count > 0 && Xlyhs.Xinxi.R();
        }

        private void biaoZantie_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && biao.CanZantie;
        }

        private void biaoZantie_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Tiaozengguifeng suju = (Tiaozengguifeng)DataContext;
            // The current column is captured here and names the property passed to the edit rule
            // once the paste is done.
            DataGridColumn lie = biao.CurrentCell.Column;
            huanyuan.Kaisibaocuen();
            biao.Zantie(huanyuan);
            // Pasted values bypass the bindings, so the edit rule is applied here.
            Gaibianhou(true, Lujing(lie));
            huanyuan.Jiesubaocuen();
            issujugaibian = true;
            Shuaxin();
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Undo and redo are blocked while the view is locked.
            e.CanExecute = bianji && huanyuan.Ishoutui;
        }

        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Houtui restores the data; Huifanghou then brings the cached state, the columns and
            // the corrections in line with it.
            huanyuan.Houtui();
            Huifanghou();
        }

        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && huanyuan.Isqianjin;
        }

        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Qianjin();
            Huifanghou();
        }

        private void bianji_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !bianji && Xlyhs.Xinxi.R();
        }

        private void bianji_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The dialog gets the stored password to check the typed one against.
            MimaF mimaF = new MimaF(((Tiaozengguifeng)DataContext).Bianjizifu);
            if (mimaF.ShowDialog() == true)
            {
                // Editing stays locked unless the password typed matches.
                Bianji = mimaF.Fuhe;
            }
        }

        private void gaibianjimima_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && Xlyhs.Xinxi.R();
        }

        private void gaibianjimima_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The dialog without an argument asks for a new password, stored on the data. An empty
            // one leaves the next Setsuju unlocked.
            MimaF mimaF = new MimaF();
            if (mimaF.ShowDialog() == true)
            {
                ((Tiaozengguifeng)DataContext).Bianjizifu = mimaF.Mima;
                issujugaibian = true;
            }
        }

        #endregion

        #region ILyxiangmu 成员

        /// <summary>
        /// 是否可编辑.
        /// </summary>
        public bool Bianji
        {
            get { return bianji; }
            set
            {
                if (bianji != value)
                {
                    // dusi is the read-only flag, the inverse of the new editable state: text
                    // fields and the grid turn read-only, and the two selectors are disabled.
                    bool dusi = !value;
                    weizi.IsReadOnly = dusi;
                    zijiaofangsi.IsEnabled = value;
                    guifengfangsi.IsEnabled = value;
                    guifeng.IsReadOnly = dusi;
                    biao.IsReadOnly = dusi;
                }
                // The field is written even when unchanged, but the controls are touched only on
                // an actual change.
                bianji = value;
            }
        }

        /// <summary>
        /// The state kept in step with the data's Jisuan; every change lays out the columns.
        /// </summary>
        private int Jisuan
        {
            get { return jisuan; }
            set
            {
                // Writes the data first and the field the same value, then lays out the columns on
                // every set, even when the value is unchanged.
                jisuan = ((Tiaozengguifeng)DataContext).Jisuan = value;
                Hangxiansi();
            }
        }

        /// <summary>
        /// 数据.
        /// </summary>
        public ILuyingsuju Suju
        {
            get { return (ILuyingsuju)DataContext; }
        }

        /// <summary>
        /// 数据是否改变.
        /// </summary>
        public bool Issujugaibian
        {
            get { return issujugaibian; }
            set { issujugaibian = value; }
        }

        /// <summary>
        /// 父页集合.
        /// </summary>
        public TabControl Yeji
        {
            get { return yeji; }
            set { yeji = value; }
        }

        /// <summary>
        /// 打印调整轨缝: the known values, the totals when shown, and the table.
        /// </summary>
        public void Dayin(A4dayin dayin, bool quanbu)
        {
            double zuo = dayin.Yebian.Left;
            double you = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            // Splits the page at its centre with a 3-unit gap: the label column ends 1.5 left of
            // the centre and the value column starts 1.5 right of it.
            double zhongjian = A4dayin.Yecicuen.Width / 2 - 1.5;
            double zhongjian2 = A4dayin.Yecicuen.Width / 2 + 1.5;
            double dzuo = zhongjian - zuo;
            // Example: width 210, margins 20 each: zuo 20, zhongjian 103.5, zhongjian2 106.5, dzuo
            // 83.5, dyou 83.5.
            double dyou = you - zhongjian2;

            // A new Expander carries the section header onto the page, open when the screen
            // section is open or quanbu asks for everything.
            Expander jsys1 = new Expander();
            jsys1.Header = yizi.Header;
            jsys1.IsExpanded = quanbu || yizi.IsExpanded;
            dayin.Siyongkuai(22);
            dayin.Jiayuansu(zuo, dayin.Y, jsys1);
            if (quanbu || yizi.IsExpanded)
            {
                Dayinhang(dayin, weizimb, weizim, weizib, weizi.Text, zuo, dzuo, zhongjian2, dyou);
                Dayinhang(dayin, zijiaofangsimb, zijiaofangsim, zijiaofangsib, zijiaofangsi.Text, zuo, dzuo, zhongjian2, dyou);
                Dayinhang(dayin, guifengfangsimb, guifengfangsim, guifengfangsib, guifengfangsi.Text, zuo, dzuo, zhongjian2, dyou);
                Dayinhang(dayin, guifengmb, guifengm, guifengb, guifeng.Text, zuo, dzuo, zhongjian2, dyou);
            }

            // The totals are printed only when visible, which Hangxiansi allows only in state 1.
            if (hejijiegou.Visibility == Visibility.Visible)
            {
                jsys1 = new Expander();
                jsys1.Header = hejijiegou.Header;
                jsys1.IsExpanded = quanbu || hejijiegou.IsExpanded;
                dayin.Siyongkuai(22);
                dayin.Jiayuansu(zuo, dayin.Y, jsys1);
                if (quanbu || hejijiegou.IsExpanded)
                {
                    Dayinhang(dayin, zuohemb, zuohem, zuoheb, zuohe.Text, zuo, dzuo, zhongjian2, dyou);
                    Dayinhang(dayin, youhemb, youhem, youheb, youhe.Text, zuo, dzuo, zhongjian2, dyou);
                    Dayinhang(dayin, zuojihemb, zuojihem, zuojiheb, zuojihe.Text, zuo, dzuo, zhongjian2, dyou);
                    Dayinhang(dayin, youjihemb, youjihem, youjiheb, youjihe.Text, zuo, dzuo, zhongjian2, dyou);
                    Dayinhang(dayin, zuocamb, zuocam, zuocab, zuoca.Text, zuo, dzuo, zhongjian2, dyou);
                    Dayinhang(dayin, youcamb, youcam, youcab, youca.Text, zuo, dzuo, zhongjian2, dyou);
                }
            }

            // The table section is always printed as a header, and the grid below it only when the
            // section is open or quanbu is true.
            jsys1 = new Expander();
            jsys1.Header = jisuanjiegou.Header;
            jsys1.IsExpanded = quanbu || jisuanjiegou.IsExpanded;
            dayin.Siyongkuai(22);
            dayin.Jiayuansu(zuo, dayin.Y, jsys1);
            if (quanbu || jisuanjiegou.IsExpanded)
            {
                dayin.Jiabiao(biao, zuo, you - zuo, true);
            }
        }

        /// <summary>
        /// 设置状态栏.
        /// </summary>
        public void Setzuangtai(Zuangtai zuangtai)
        {
            this.zuangtai = zuangtai;
        }

        /// <summary>
        /// 说明.
        /// </summary>
        public string Suoming
        {
            get { return ((Tiaozengguifeng)DataContext).Suoming; }
        }

        #endregion

        /// <summary>
        /// 设置数据: each data set gets its own undo history.
        /// </summary>
        internal void Setsuju(Tiaozengguifeng suju)
        {
            DataContext = suju;
            // DataContext first: the Jisuan setter and Hangxiansi read the data object.
            Jisuan = suju.Jisuan;
            // Replaces any earlier history, so undo never crosses into a previous data object.
            huanyuan = new Huanyuan(6, huanyuan_Gengxinhuanyuan);
            issujugaibian = true;
            // Editing is unlocked only when the stored password is empty; any other value locks
            // the view until the password dialog matches.
            Bianji = suju.Bianjizifu == "";
        }

        /// <summary>
        /// Columns 5 to 23 and the totals show only while the result is current.
        /// </summary>
        private void Hangxiansi()
        {
            Visibility xiansi = ((Tiaozengguifeng)DataContext).Jisuan == 1 ? Visibility.Visible : Visibility.Collapsed;
            // Columns are indexed from 5 to the end; with 24 columns that is 5 to 23, while 0 to 4
            // stay visible in every state.
            for (int i = 5; i < biao.Columns.Count; i++)
            {
                biao.Columns[i].Visibility = xiansi;
            }
            hejijiegou.Visibility = xiansi;
        }

        /// <summary>
        /// Re-sorts the row numbers when undo or redo replayed a row entry.
        /// </summary>
        private void huanyuan_Gengxinhuanyuan(bool isqianjin, Huanyuanzi zi)
        {
            Tiaozengguifeng suju = (Tiaozengguifeng)DataContext;
            // The object casts compare references, so only entries recorded on this data's own row
            // collection lead to re-sorting.
            if ((object)zi.Lei == (object)suju.Hangji)
            {
                suju.Hangjipaixu();
            }
            // Runs for each replayed entry, so the status bar follows every step of the replay.
            zuangtai.Suomingzifu = suju.Suoming;
        }

        /// <summary>
        /// After undo or redo: the state is taken from the data, and a current result gets its
        /// corrections again from the restored inputs.
        /// </summary>
        private void Huifanghou()
        {
            Tiaozengguifeng suju = (Tiaozengguifeng)DataContext;
            // The state is taken back first, so the corrections are rerun only when the restored
            // state is 1.
            Jisuan = suju.Jisuan;
            if (suju.Jisuan == 1)
            {
                suju.Jisuanqitaed();
            }
            issujugaibian = true;
            Shuaxin();
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void TiaozengguifengC_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // Only edits made through a setter are recorded; replays by undo are not.
            if (!Huanyuan.Getgengxin())
            {
                return;
            }
            // The element whose binding pushed the value; its binding path gives the property name
            // used for both the undo entry and the edit rule.
            FrameworkElement lei = (FrameworkElement)e.TargetObject;
            BindingExpression shuxing = lei.GetBindingExpression(e.Property);
            string name = shuxing.ParentBinding.Path.Path;
            huanyuan.Kaisibaocuen();
            // Records the edited property of the bound item, which is a row or the data object
            // itself.
            huanyuan.Zi(shuxing.DataItem, name);
            issujugaibian = true;
            // Example: Zuohuangui edited in a row while the state is 1 only reruns the
            // corrections; guifeng edited on the data object resets the state to 0.
            Gaibianhou(shuxing.DataItem is Tiaozengguifenghang, name);
            huanyuan.Jiesubaocuen();
            zuangtai.Suomingzifu = ((Tiaozengguifeng)DataContext).Suoming;
        }

        /// <summary>
        /// The edit rule, inside an open undo step: Weizi keeps the result; a correction input of a
        /// row while the result is current recomputes the corrections; any other edit returns to
        /// state 0, recording the corrections and the state it clears.
        /// </summary>
        private void Gaibianhou(bool ishang, string name)
        {
            Tiaozengguifeng suju = (Tiaozengguifeng)DataContext;
            // Weizi on the data object changes no calculated value, so the state and the result
            // stay.
            if (!ishang && name == "Weizi")
            {
                return;
            }
            if (ishang && suju.Jisuan == 1
                && (name == "Zuohuangui" || name == "Youhuangui" || name == "Zuoguifengxiuzeng" || name == "Youguifengxiuzeng"))
            {
                suju.Jisuanqitaed();
                return;
            }
            // The corrections are recorded before the state is cleared, and Bu runs before Jisuan
            // changes so the old value is kept. From state 0 it records 0 over 0.
            suju.Baocuejisuan0(huanyuan);
            huanyuan.Bu(suju, "Jisuan", 0, suju.Jisuan);
            Jisuan = 0;
        }

        /// <summary>
        /// The property a column is bound to; null for a column without a binding.
        /// </summary>
        private static string Lujing(DataGridColumn lie)
        {
            // Only a plain Binding gives a path; an unbound column or another binding type yields
            // null, which the edit rule treats as an ordinary edit.
            Binding b = lie == null ? null : lie.ClipboardContentBinding as Binding;
            return b == null ? null : b.Path.Path;
        }

        /// <summary>
        /// Redraws the rows: the calculated columns raise no change notification. Skipped while
        /// a row is being added or edited, when the grid does not allow a refresh.
        /// </summary>
        private void Shuaxin()
        {
            IEditableCollectionView shitu = biao.Items;
            // ItemCollection throws if Refresh is called while an add or edit is open, so the rows
            // are left as they are then.
            if (!shitu.IsAddingNew && !shitu.IsEditingItem)
            {
                biao.Items.Refresh();
            }
        }

        /// <summary>
        /// Prints one label and value row. The heights and borders come from the screen's Border
        /// elements, so the page follows the screen layout; ActualHeight is 0 for an element that
        /// was never laid out.
        /// </summary>
        private static void Dayinhang(A4dayin dayin, Border mingb, TextBlock ming, Border zhib, string zhi, double zuo, double dzuo, double zhongjian2, double dyou)
        {
            dayin.Siyongkuai(mingb.ActualHeight);
            dayin.Jiage(ming.Text, zuo, dayin.Y, dzuo, mingb.ActualHeight, mingb.BorderThickness);
            dayin.Jiage(zhi, zhongjian2, dayin.Y, dyou, zhib.ActualHeight, zhib.BorderThickness);
        }

        /// <summary>
        /// The grid raises this when it creates the item for its new row, before the user has
        /// filled it.
        /// </summary>
        private void Sujubiao_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            Tiaozengguifeng suju = (Tiaozengguifeng)DataContext;
            // The added row, the cleared corrections and the state are one undo step.
            suju.Hangjixinhang(huanyuan, (Tiaozengguifenghang)e.NewItem);
            issujugaibian = true;
            // A new row makes any result stale, so the state drops to 0 and the calculated columns
            // collapse.
            Jisuan = 0;
        }
    }
}

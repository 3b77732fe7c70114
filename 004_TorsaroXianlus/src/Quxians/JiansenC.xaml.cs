/*
 * Hosts the editing form for one Jiansen document: a grid (biao) of Jiansenhang rows plus
 * parameter fields. Hangxiansi works out which fields are visible and which are read-only from
 * Jisuanfangsisuoyin, Zixiansuoyin, Jisuan and the Bianji lock. Sezisuju attaches the document and
 * creates a fresh huanyuan history. After that, changes arrive through bound edits handled by
 * Zengsijisuan_SourceUpdated, through the grid and calculation commands, and through the two
 * calculation dialogs, and each change is recorded between huanyuan.Kaisibaocuen and Jiesubaocuen,
 * often together with a reset of the model's Jisuan to 0. The Jisuan property caches that state
 * and redraws the layout when it changes, so handlers that change Jisuan inside the model assign
 * it back through the property. Dayin prints the visible fields section by section, and the table
 * commands print or export biao.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Torsaro.Xianlus;
using Torsaro.Xianlus.Xlkss;
using Lys.Jiekou;
using Lys;
using Lys.Dayins;
using Wpfs;
using Wpfs.Cs;
using Wpfs.W;
using Huanyuans = Wpfs.Huanyuans;
using Excels = Wpfs.Excels;

namespace Torsaro.Xianlus.Quxians
{
    /// <summary>
    /// JiansenC.xaml 的交互逻辑
    /// </summary>
    public partial class JiansenC : UserControl, ILyxiangmu
    {
        /// <summary>
        /// History object shared by every edit path: created anew in Sezisuju for each attached
        /// document, wrapped around grouped changes with Kaisibaocuen and Jiesubaocuen, and stepped
        /// back and forward by the Undo and Redo commands through Houtui and Qianjin. Sezisuju must
        /// run before any command or edit handler fires, because every handler uses this field.
        /// </summary>
        Huanyuans.Huanyuan huanyuan;
        /// <summary>
        /// Status object handed in through Setzuangtai and shared with the model; after a change
        /// the handlers copy jiansen.Suoming into its Suomingzifu so the shown status text follows
        /// the document.
        /// </summary>
        Zuangtai zuangtai;
        /// <summary>
        /// Dirty flag for the host: set to true by each handler that changes the document and
        /// cleared in this class only through the Issujugaibian setter.
        /// </summary>
        private bool issujugaibian;

        public JiansenC()
        {
            // SourceUpdated is a routed event, so this one handler receives it from every binding
            // inside the control that sets NotifyOnSourceUpdated, including the angle column
            // binding and the a text box binding that are rebuilt in code further down.
            this.SourceUpdated += new EventHandler<DataTransferEventArgs>(Zengsijisuan_SourceUpdated);
            InitializeComponent();
            // jisuanfangsi and zixian exist only after InitializeComponent has built the markup,
            // so these handlers are attached here; both share one handler because either selection
            // changes which rows Hangxiansi shows.
            this.jisuanfangsi.SelectionChanged += new SelectionChangedEventHandler(jisuanfangsi_SelectionChanged);
            this.zixian.SelectionChanged += new SelectionChangedEventHandler(jisuanfangsi_SelectionChanged);

            // Form-wide commands are bound on this control, while the table commands are bound on
            // biao, so they are handled only when raised from biao or its children; print and
            // export share zuce_CanExecute as their gate.
            CommandBinding commandBinding;
            #region 基础命令
            commandBinding = new CommandBinding(Xlks.MJisuan, jisuan_Executed, jisuan_CanExecute);
            this.CommandBindings.Add(commandBinding);
            commandBinding = new CommandBinding(ApplicationCommands.Print, dayin_Executed, zuce_CanExecute);
            this.CommandBindings.Add(commandBinding);
            // Row insert and row delete both need editing on and a selection in biao, and both
            // hand huanyuan to the model so the row change goes through the same history object.
            commandBinding = new CommandBinding(Dg.MCaruhang, biaocaruhang_Executed, biaocaruzengsihang_CanExecute);
            this.biao.CommandBindings.Add(commandBinding);
            commandBinding = new CommandBinding(Dg.MSancuhang, biaosancuhang_Executed, biaosancuhang_CanExecute);
            this.biao.CommandBindings.Add(commandBinding);
            commandBinding = new CommandBinding(Dg.MQingcu, biaoqingcu_Executed, biaoqingcu_CanExecute);
            this.biao.CommandBindings.Add(commandBinding);
            commandBinding = new CommandBinding(Dg.MDayin, biaodayin_Executed, zuce_CanExecute);
            this.biao.CommandBindings.Add(commandBinding);
            commandBinding = new CommandBinding(Dg.MDaocuExcel, biaodaocuXml_Executed, zuce_CanExecute);
            this.biao.CommandBindings.Add(commandBinding);
            commandBinding = new CommandBinding(Dg.MDayinkongbiao, biaodayinkongbiao_Executed, zuce_CanExecute);
            this.biao.CommandBindings.Add(commandBinding);
            // Column fill runs through biao itself and resets Jisuan to 0 in the same history
            // step.
            commandBinding = new CommandBinding(Dg.MLiexiangdeng, biaoLiexiangdeng_Executed, biaoLiexiangdeng_CanExecute);
            this.biao.CommandBindings.Add(commandBinding);
            // Undo and Redo are the standard application commands; each steps huanyuan and then
            // resyncs the cached Jisuan from the model.
            commandBinding = new CommandBinding(ApplicationCommands.Undo, Undo_Executed, Undo_CanExecute);
            this.CommandBindings.Add(commandBinding);
            commandBinding = new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute);
            this.CommandBindings.Add(commandBinding);
            // MBianji unlocks editing and MGaibianjimima replaces Bianjizifu, both through a MimaF
            // dialog; each is only available in the opposite lock state.
            commandBinding = new CommandBinding(Xlks.MBianji, bianji_Executed, bianji_CanExecute);
            this.CommandBindings.Add(commandBinding);
            commandBinding = new CommandBinding(Xlks.MGaibianjimima, gaibianjimima_Executed, gaibianjimima_CanExecute);
            this.CommandBindings.Add(commandBinding);
            #endregion
        }

        /// <summary>
        /// Runs the model's calculation as one history step. Values the calculation can overwrite
        /// are captured first, jiansen.Jisuaned(true) computes, and each old and new pair is then
        /// recorded between Kaisibaocuen and Jiesubaocuen so a single Undo restores them all. Which
        /// values are captured depends on Jisuanfangsisuoyin: R, L1 and L2 for method 3, and each
        /// row's a for method 1.
        /// </summary>
        private void jisuan_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A false result from Xinxi.Siyong() ends the handler before anything is captured,
            // computed or recorded.
            if (!Xinxi.Siyong()) return;

            // The direct cast assumes DataContext is the Jiansen set by Sezisuju.
            Jiansen jiansen = (Jiansen)this.DataContext;
            // The step opens before the calculation; the Zi and Bu records are added after the
            // values have changed, each passing the new value first and the old value second.
            huanyuan.Kaisibaocuen();
            // Snapshots are taken only for the method whose values they hold; for other methods
            // these stay 0 and yuana stays null, and the matching replay blocks below are skipped
            // by the same index tests.
            double yuanR = 0, yuanL1 = 0, yuanL2 = 0;
            if (jiansen.Jisuanfangsisuoyin == 3)
            {
                yuanR = jiansen.R;
                yuanL1 = jiansen.L1;
                yuanL2 = jiansen.L2;
            }
            double[] yuana = null;
            if (jiansen.Jisuanfangsisuoyin == 1)
            {
                // One slot per row in Hangji order; the replay loop walks Hangji in the same
                // order, so the index i pairs each row with its own snapshot as long as the row
                // count is unchanged by the calculation.
                yuana = new double[jiansen.Hangji.Count];
                int i = 0;
                foreach (Jiansenhang hang in jiansen.Hangji)
                {
                    yuana[i] = hang.a; i++;
                }
            }
            // xinJisuan holds Jisuan as it was before Jisuaned runs; Bu receives it as the old
            // value.
            int xinJisuan;
            xinJisuan = jiansen.Jisuan;
            jiansen.Jisuaned(true);
            huanyuan.Bu(jiansen, "Jisuan", jiansen.Jisuan, xinJisuan);
            if (jiansen.Jisuanfangsisuoyin == 3)
            {
                // Recorded under the property names R, L1 and L2, with the value after the
                // calculation first and the snapshot second, the same new-then-old order used for
                // Jisuan above.
                huanyuan.Zi(jiansen, "R", jiansen.R, yuanR);
                huanyuan.Zi(jiansen, "L1", jiansen.L1, yuanL1);
                huanyuan.Zi(jiansen, "L2", jiansen.L2, yuanL2);
            }
            if (jiansen.Jisuanfangsisuoyin == 1)
            {
                int i = 0;
                foreach (Jiansenhang hang in jiansen.Hangji)
                {
                    // Recorded per row under the property name A, while the value read is the
                    // row's field a; i advances through yuana in step with the foreach over
                    // Hangji.
                    huanyuan.Zi(hang, "A", hang.a, yuana[i]);
                    i++;
                }
            }

            // Closing the step here makes Jisuan and every recorded value one unit for Undo and
            // Redo.
            huanyuan.Jiesubaocuen();

            // The Jisuan setter compares with the cached field: if the calculation changed the
            // state, the cache is updated and Hangxiansi re-lays out the form; if the value is
            // unchanged nothing is redrawn.
            this.Jisuan = jiansen.Jisuan;
            this.issujugaibian = true;
            this.zuangtai.Suomingzifu = jiansen.Suoming;
        }

        /// <summary>
        /// Enables calculation only when editing is on, the table has rows, Jisuan is not 1, and
        /// the liceng span between the first and last row is long enough for the chosen method.
        /// </summary>
        private void jisuan_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Jiansen jiansen = (Jiansen)this.DataContext;
            // Testing Count first keeps Hangji[0] and Hangji[Count - 1] below from being read on
            // an empty table.
            if (!this.bianji || jiansen.Hangji.Count == 0)
            { e.CanExecute = false; return; }
            // Jisuan 1 is the state in which Hangxiansi shows result columns 3 to 6; the command
            // stays disabled until an edit moves Jisuan away from 1.
            e.CanExecute = jiansen.Jisuan != 1;
            if (!e.CanExecute) return;

            // The span is scaled by 1000 and rounded to four places. For example, liceng 100.000
            // on the first row and 100.325 on the last gives 0.325 * 1000, which can come out as
            // 324.9999999999 in floating point; rounding turns it into 325 before the comparison.
            double yuL = Math.Round((jiansen.Hangji[jiansen.Hangji.Count - 1].liceng - jiansen.Hangji[0].liceng) * 1000, 4);
            // Outside method 3 the span must cover L1 + L2 plus Quxian.ZuixiaoYL: with L1 = 100,
            // L2 = 100 and a span of 325, the command is enabled when ZuixiaoYL is at most 125.
            // Method 3 only needs the span to reach ZuixiaoYL, and also needs Xinxi.R(). The
            // method is read from the jisuanfangsi combo box here, not from the model.
            if (this.jisuanfangsi.SelectedIndex != 3)
                e.CanExecute = yuL >= jiansen.L1 + jiansen.L2 + Quxian.ZuixiaoYL;
            else
                e.CanExecute = yuL >= Quxian.ZuixiaoYL && Xinxi.R();
        }

        /// <summary>
        /// Prints the whole form on a new A4dayin; passing false to Dayin prints only the sections
        /// whose on-screen Expander is open, and a collapsed section shows only its header.
        /// </summary>
        private void dayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            A4dayin dayin = new A4dayin();
            this.Dayin(dayin, false);
            dayin.Dayin();
        }

        /// <summary>
        /// Inserts rows at biao's selected cells through the model, which receives huanyuan;
        /// afterwards the cached Jisuan is resynced from the model, so Hangxiansi runs only if the
        /// insert changed it.
        /// </summary>
        private void biaocaruhang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Jiansen jiansen = (Jiansen)this.DataContext;
            jiansen.Hangjicaruhang(this.biao.SelectedCells, huanyuan);
            this.issujugaibian = true;

            this.Jisuan = jiansen.Jisuan;
            this.zuangtai.Suomingzifu = jiansen.Suoming;
        }
        /// <summary>
        /// CanExecute keeps its default false when Xinxi.R() fails; otherwise it needs editing on
        /// and a selection reported by biao.Isxuanze().
        /// </summary>
        private void biaocaruzengsihang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Xinxi.R()) e.CanExecute = this.bianji && this.biao.Isxuanze();
        }

        /// <summary>
        /// Deletes the rows under the selected cells through the model, then resyncs Jisuan and the
        /// status text the same way as the insert handler.
        /// </summary>
        private void biaosancuhang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Jiansen jiansen = (Jiansen)this.DataContext;
            jiansen.Hangjisancuhang(this.biao.SelectedCells, huanyuan);
            this.issujugaibian = true;
            this.Jisuan = jiansen.Jisuan;
            // Turning CanUserAddRows off and back on makes the DataGrid remove its blank new-item
            // row and add it again after the rows underneath it changed.
            this.biao.CanUserAddRows = false;
            this.biao.CanUserAddRows = true;
            this.zuangtai.Suomingzifu = jiansen.Suoming;
        }
        /// <summary>
        /// Same gate as the insert command: default false unless Xinxi.R() passes, then editing on
        /// plus a selection in biao.
        /// </summary>
        private void biaosancuhang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Xinxi.R()) e.CanExecute = this.bianji && this.biao.Isxuanze();
        }

        /// <summary>
        /// Clears all rows only after the Yes answer in the confirmation box; answering No leaves
        /// the document, Jisuan and the dirty flag as they were.
        /// </summary>
        private void biaoqingcu_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (MessageBox.Show("是否清除计算表数据", "清除", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                Jiansen jiansen = (Jiansen)this.DataContext;
                // Hangjiqingcu receives huanyuan, so clearing goes through the same history object
                // as the other table edits.
                jiansen.Hangjiqingcu(huanyuan);
                this.issujugaibian = true;

                this.Jisuan = jiansen.Jisuan;
                // Same CanUserAddRows off-and-on step as after deleting rows, so the grid rebuilds
                // its blank new-item row for the emptied table.
                this.biao.CanUserAddRows = false;
                this.biao.CanUserAddRows = true;
                this.zuangtai.Suomingzifu = jiansen.Suoming;
            }
        }

        /// <summary>
        /// Needs editing on, at least one item in biao and a passing Xinxi.R().
        /// </summary>
        private void biaoqingcu_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.bianji && this.biao.Items.Count > 0 && Xinxi.R();
        }

        /// <summary>
        /// Prints only the table across the printable width. The width is the page width minus both
        /// margins: with a 794-wide page and margins of 76, left is 76, right is 718 and the table
        /// gets 642.
        /// </summary>
        private void biaodayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Xinxi.Siyong("j");

            A4dayin dy = new A4dayin();
            double left = dy.Yebian.Left, right = A4dayin.Yecicuen.Width - dy.Yebian.Right;

            dy.Jiabiao(this.biao, left, right - left, false);
            dy.Dayin();
        }

        /// <summary>
        /// Prints biao as an empty table, with the same left and width calculation as
        /// biaodayin_Executed; the 18 is passed to Jiakongbiao as given.
        /// </summary>
        private void biaodayinkongbiao_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            A4dayin dy = new A4dayin();
            double left = dy.Yebian.Left, right = A4dayin.Yecicuen.Width - dy.Yebian.Right;

            dy.Jiakongbiao(this.biao, left, right - left, false, 18);
            dy.Dayin();
        }

        /// <summary>
        /// Exports biao through Excels.DataGridXml: Jiabiao loads the grid with true as its second
        /// argument, then Sengcengwenjian is called with two fixed strings.
        /// </summary>
        private void biaodaocuXml_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Excels.DataGridXml biaoExcel = new Excels.DataGridXml();
            biaoExcel.Jiabiao(this.biao, true);
            biaoExcel.Sengcengwenjian("示例工作室", "曲线正矢计算");
        }

        /// <summary>
        /// Shared CanExecute for printing and exporting: it depends only on Xinxi.R(), not on the
        /// editing lock, so a locked document can still be printed and exported.
        /// </summary>
        private void zuce_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Xinxi.R();
        }

        /// <summary>
        /// Column fill needs editing on and biao.CanLiexiangdeng.
        /// </summary>
        private void biaoLiexiangdeng_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.bianji && this.biao.CanLiexiangdeng;
        }
        /// <summary>
        /// Runs biao.Liexiandeng inside one history step and adds the reset of Jisuan to the same
        /// step, so one Undo reverts both together.
        /// </summary>
        private void biaoLiexiangdeng_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Jiansen jiansen = (Jiansen)this.DataContext;

            // The model's Jisuan is read before anything changes, so the reset can be recorded
            // with its old value.
            int jisuan = jiansen.Jisuan;
            // The step opens before Liexiandeng so the grid's changes and the Jisuan record below
            // end up in one unit.
            huanyuan.Kaisibaocuen();
            this.biao.Liexiandeng(huanyuan);
            // The setter writes 0 to the model only when the cache is not already 0; the test
            // below then compares the saved value with the model and adds Bu only when it really
            // moved, for example from 1 to 0.
            this.Jisuan = 0;
            if (jisuan != jiansen.Jisuan) huanyuan.Bu(jiansen, "Jisuan", jiansen.Jisuan, jisuan);
            huanyuan.Jiesubaocuen();

            this.issujugaibian = true;

            this.zuangtai.Suomingzifu = jiansen.Suoming;
        }

        /// <summary>
        /// Undo is offered only while editing is on and huanyuan reports a step to go back to.
        /// </summary>
        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.bianji && huanyuan.Ishoutui;
        }

        /// <summary>
        /// Houtui can restore an older Jisuan in the model; assigning it back through the setter
        /// brings the cache in line and re-runs Hangxiansi only when it differs.
        /// </summary>
        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Houtui();
            this.Jisuan = ((Jiansen)this.Suju).Jisuan;
            this.issujugaibian = true;
        }

        /// <summary>
        /// Redo is offered only while editing is on and huanyuan reports a step to go forward to.
        /// </summary>
        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.bianji && huanyuan.Isqianjin;
        }

        /// <summary>
        /// Same resync as Undo_Executed, after Qianjin has reapplied a step.
        /// </summary>
        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Qianjin();
            this.Jisuan = ((Jiansen)this.Suju).Jisuan;
            this.issujugaibian = true;
        }
        /// <summary>
        /// Unlocking is offered only while the form is locked and Xinxi.R() passes.
        /// </summary>
        private void bianji_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !this.bianji && Xinxi.R();
        }

        /// <summary>
        /// Opens MimaF with the document's Bianjizifu; when the dialog returns true, its Fuhe value
        /// goes through the Bianji setter, which unlocks the controls if Fuhe is true and leaves
        /// the form locked if it is false.
        /// </summary>
        private void bianji_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MimaF mimaf = new MimaF((this.DataContext as Jiansen).Bianjizifu);
            if (mimaf.ShowDialog() == true)
            {
                this.Bianji = mimaf.Fuhe;
            }
        }
        /// <summary>
        /// Replacing Bianjizifu is allowed only while editing is on and Xinxi.R() passes.
        /// </summary>
        private void gaibianjimima_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.bianji && Xinxi.R();
        }

        /// <summary>
        /// On a true dialog result, stores MimaF.Mima into the document's Bianjizifu and marks the
        /// document changed; no history step is recorded for it, so Undo does not revert it.
        /// </summary>
        private void gaibianjimima_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MimaF mimaf = new MimaF();
            if (mimaf.ShowDialog() == true)
            {
                (this.DataContext as Jiansen).Bianjizifu = mimaf.Mima;
                this.issujugaibian = true;
            }
        }

        /// <summary>
        /// Looks the menu up in the control's resources under the key jisuanmenu1 on each access;
        /// FindResource throws if the key cannot be found.
        /// </summary>
        public System.Windows.Controls.Menu Menu { get { return (Menu)this.FindResource("jisuanmenu1"); } }
        /// <summary>
        /// Starts true so a fresh control is editable; Sezisuju sets the real state from the
        /// document.
        /// </summary>
        private bool bianji = true;
        /// <summary>
        /// Locks or unlocks the form. On a change, each input is set from value: combo boxes and
        /// buttons through IsEnabled, text boxes and the grid through IsReadOnly, with keneng as
        /// the inverse of value.
        /// </summary>
        public bool Bianji
        {
            get { return this.bianji; }
            set
            {
                // Only a real change touches the controls; assigning the current value just stores
                // it again.
                if (this.bianji != value)
                {
                    bool keneng = !value;
                    this.jisuanfangsi.IsEnabled = value;
                    this.xianlu.IsEnabled = value;
                    this.banjingfanwei.IsReadOnly = keneng;
                    this.huanhe1fanwei.IsReadOnly = keneng;
                    this.huanhe2fanwei.IsReadOnly = keneng;
                    this.zixian.IsEnabled = value;
                    this.zixian1fanwei.IsReadOnly = keneng;
                    this.zixian2fanwei.IsReadOnly = keneng;
                    this.dianzixian1.IsReadOnly = keneng;
                    this.dianzixian2.IsReadOnly = keneng;
                    this.zixian1.IsReadOnly = keneng;
                    this.zixian2.IsReadOnly = keneng;
                    this.xianbie.IsReadOnly = keneng;
                    this.quxianbianhao.IsReadOnly = keneng;
                    this.jiange.IsReadOnly = keneng;
                    this.quxianbanjin.IsReadOnly = keneng;
                    this.jisuanbanjing.IsEnabled = value;
                    this.zuanxiang.IsEnabled = value;
                    this.huanhe1.IsReadOnly = keneng;
                    this.huanhe2.IsReadOnly = keneng;
                    this.quancang.IsReadOnly = keneng;
                    this.jisuanquancang.IsEnabled = value;
                    this.zongxinliceng.IsReadOnly = keneng;
                    this.zongdianliceng.IsReadOnly = keneng;
                    this.jiaofangsiming.IsEnabled = value;
                    this.biao.IsReadOnly = keneng;

                    // When unlocking, the field must be true before Hangxiansi runs, because its
                    // final block forces the method-dependent fields read-only while bianji is
                    // false. The block above made every field editable, and Hangxiansi puts back
                    // the per-method limits; method 3, for instance, keeps quxianbanjin, huanhe1
                    // and huanhe2 read-only. Locking needs no Hangxiansi call, because the block
                    // above already set all those fields read-only.
                    if (value)
                    {
                        this.bianji = value;
                        Hangxiansi();
                    }
                }
                this.bianji = value;
            }
        }

        /// <summary>
        /// Cached copy of the model's Jisuan. Starting at -1 makes the first assignment from
        /// Sezisuju differ for any document whose Jisuan is not -1, such as 0, so Hangxiansi runs
        /// for the first document too.
        /// </summary>
        int jisuan = -1;
        /// <summary>
        /// The setter writes the value to both the cache and the model and then re-lays out the
        /// form; an equal value does nothing, not even a write to the model. Handlers that change
        /// Jisuan inside the model assign it here afterwards to bring the cache and the layout in
        /// line.
        /// </summary>
        int Jisuan
        {
            get { return this.jisuan; }
            set
            {
                if (this.jisuan != value)
                {
                    this.jisuan = ((Jiansen)this.DataContext).Jisuan = value;
                    Hangxiansi();
                }
            }
        }
        /// <summary>
        /// ILuyingsuju view of the DataContext; the handlers cast it back to Jiansen.
        /// </summary>
        public ILuyingsuju Suju { get { return (ILuyingsuju)this.DataContext; } }
        /// <summary>
        /// Set to true by each editing handler in this class; the setter lets the host reset it.
        /// </summary>
        public bool Issujugaibian { get { return this.issujugaibian; } set { this.issujugaibian = value; } }
        /// <summary>
        /// Stored for the host; nothing in this class reads it.
        /// </summary>
        TabControl yeji;
        public TabControl Yeji { get { return this.yeji; } set { this.yeji = value; } }
        /// <summary>
        /// Lays out the form on an A4dayin in three sections that mirror the expanders yizi,
        /// quxiangcansu and jisuanbiao. Each section prints its header as an Expander, then, when
        /// quanbu is true or the on-screen expander is open, one line per visible field: Siyongkuai
        /// is given the row height, and two Jiage calls draw the caption cell and the value cell at
        /// dayin.Y. Rows whose container is not Visible are skipped, so the printout follows the
        /// layout Hangxiansi chose.
        /// </summary>
        public void Dayin(A4dayin dayin, bool quanbu)
        {
            double left = dayin.Yebian.Left, right = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            // The printable width is split at the page centre with a 3-unit gap. For a 794-wide
            // page with margins of 76: zhongjin is 395.5 and zhongjin2 is 398.5, so the captions
            // get daK = 319.5 and the values get xiaoK = 718 - 398.5 = 319.5.
            double zhongjin = A4dayin.Yecicuen.Width / 2 - 1.5, zhongjin2 = A4dayin.Yecicuen.Width / 2 + 1.5;
            double daK = zhongjin - left, xiaoK = right - zhongjin2;
            Expander zhan;
            #region 基础设置
            // A new Expander copies the screen section's header, and its IsExpanded matches what
            // will be printed, so the printed header agrees with the content below it.
            zhan = new Expander();
            zhan.Header = this.yizi.Header;
            zhan.IsExpanded = quanbu || this.yizi.IsExpanded;

            // Siyongkuai receives a fixed 22 for the header, while the field rows pass their
            // container's ActualHeight.
            dayin.Siyongkuai(22);
            dayin.Jiayuansu(left, dayin.Y, zhan);
            if (quanbu || this.yizi.IsExpanded)
            {
                dayin.Siyongkuai(this.jisuanfangsiming.ActualHeight);
                // The caption text comes from the element ending in t and takes the ming
                // container's height; the value text comes from the input itself and takes the b
                // container's height. The same pattern repeats for every row below.
                dayin.Jiage(this.jisuanfangsit.Text, left, dayin.Y, daK, this.jisuanfangsiming.ActualHeight, this.jisuanfangsiming.BorderThickness);
                dayin.Jiage(this.jisuanfangsi.Text, zhongjin2, dayin.Y, xiaoK, this.jisuanfangsib.ActualHeight, this.jisuanfangsib.BorderThickness);
                // Casting to int compares against Visibility.Visible, whose value is 0, so Hidden
                // and Collapsed rows are left off the page.
                if ((int)this.xianluming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.xianluming.ActualHeight);
                    dayin.Jiage(this.xianlut.Text, left, dayin.Y, daK, this.xianluming.ActualHeight, this.xianluming.BorderThickness);
                    dayin.Jiage(this.xianlu.Text, zhongjin2, dayin.Y, xiaoK, this.xianlub.ActualHeight, this.xianlub.BorderThickness);
                }
                if ((int)this.banjingfanweiming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.banjingfanweiming.ActualHeight);
                    dayin.Jiage(this.banjingfanweit.Text, left, dayin.Y, daK, this.banjingfanweiming.ActualHeight, this.banjingfanweiming.BorderThickness);
                    dayin.Jiage(this.banjingfanwei.Text, zhongjin2, dayin.Y, xiaoK, this.banjingfanweib.ActualHeight, this.banjingfanweib.BorderThickness);
                }
                if ((int)this.huanhe1fanweiming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.huanhe1fanweiming.ActualHeight);
                    dayin.Jiage(this.huanhe1fanweit.Text, left, dayin.Y, daK, this.huanhe1fanweiming.ActualHeight, this.huanhe1fanweiming.BorderThickness);
                    dayin.Jiage(this.huanhe1fanwei.Text, zhongjin2, dayin.Y, xiaoK, this.huanhe1fanweib.ActualHeight, this.huanhe1fanweib.BorderThickness);
                }
                if ((int)this.huanhe2fanweiming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.huanhe2fanweiming.ActualHeight);
                    dayin.Jiage(this.huanhe2fanweit.Text, left, dayin.Y, daK, this.huanhe2fanweiming.ActualHeight, this.huanhe2fanweiming.BorderThickness);
                    dayin.Jiage(this.huanhe2fanwei.Text, zhongjin2, dayin.Y, xiaoK, this.huanhe2fanweib.ActualHeight, this.huanhe2fanweib.BorderThickness);
                }
                if ((int)this.zixianming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.zixianming.ActualHeight);
                    dayin.Jiage(this.zixiant.Text, left, dayin.Y, daK, this.zixianming.ActualHeight, this.zixianming.BorderThickness);
                    dayin.Jiage(this.zixian.Text, zhongjin2, dayin.Y, xiaoK, this.zixianb.ActualHeight, this.zixianb.BorderThickness);
                }
                if ((int)this.zixian1fanweiming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.zixian1fanweiming.ActualHeight);
                    dayin.Jiage(this.zixian1fanweit.Text, left, dayin.Y, daK, this.zixian1fanweiming.ActualHeight, this.zixian1fanweiming.BorderThickness);
                    dayin.Jiage(this.zixian1fanwei.Text, zhongjin2, dayin.Y, xiaoK, this.zixian1fanweib.ActualHeight, this.zixian1fanweib.BorderThickness);
                }
                if ((int)this.zixian2fanweiming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.zixian2fanweiming.ActualHeight);
                    dayin.Jiage(this.zixian2fanweit.Text, left, dayin.Y, daK, this.zixian2fanweiming.ActualHeight, this.zixian2fanweiming.BorderThickness);
                    dayin.Jiage(this.zixian2fanwei.Text, zhongjin2, dayin.Y, xiaoK, this.zixian2fanweib.ActualHeight, this.zixian2fanweib.BorderThickness);
                }
                if ((int)this.dianzixian1ming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.dianzixian1ming.ActualHeight);
                    dayin.Jiage(this.dianzixian1t.Text, left, dayin.Y, daK, this.dianzixian1ming.ActualHeight, this.dianzixian1ming.BorderThickness);
                    dayin.Jiage(this.dianzixian1.Text, zhongjin2, dayin.Y, xiaoK, this.dianzixian1b.ActualHeight, this.dianzixian1b.BorderThickness);
                }
                if ((int)this.dianzixian2ming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.dianzixian2ming.ActualHeight);
                    dayin.Jiage(this.dianzixian2t.Text, left, dayin.Y, daK, this.dianzixian2ming.ActualHeight, this.dianzixian2ming.BorderThickness);
                    dayin.Jiage(this.dianzixian2.Text, zhongjin2, dayin.Y, xiaoK, this.dianzixian2b.ActualHeight, this.dianzixian2b.BorderThickness);
                }
                if ((int)this.zixian1ming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.zixian1ming.ActualHeight);
                    dayin.Jiage(this.zixian1t.Text, left, dayin.Y, daK, this.zixian1ming.ActualHeight, this.zixian1ming.BorderThickness);
                    dayin.Jiage(this.zixian1.Text, zhongjin2, dayin.Y, xiaoK, this.zixian1b.ActualHeight, this.zixian1b.BorderThickness);
                }
                if ((int)this.zixian2ming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.zixian2ming.ActualHeight);
                    dayin.Jiage(this.zixian2t.Text, left, dayin.Y, daK, this.zixian2ming.ActualHeight, this.zixian2ming.BorderThickness);
                    dayin.Jiage(this.zixian2.Text, zhongjin2, dayin.Y, xiaoK, this.zixian2b.ActualHeight, this.zixian2b.BorderThickness);
                }

            }
            #endregion
            #region 曲线参数
            // Parameter section: xianbie, quxianbianhao and jiange print unconditionally; the
            // other rows print only when Hangxiansi left them visible.
            zhan = new Expander();
            zhan.Header = this.quxiangcansu.Header;
            zhan.IsExpanded = quanbu || this.quxiangcansu.IsExpanded;
            dayin.Siyongkuai(22);
            dayin.Jiayuansu(left, dayin.Y, zhan);
            if (quanbu || this.quxiangcansu.IsExpanded)
            {
                dayin.Siyongkuai(this.xianbieming.ActualHeight);
                dayin.Jiage(this.xianbiet.Text, left, dayin.Y, daK, this.xianbieming.ActualHeight, this.xianbieming.BorderThickness);
                dayin.Jiage(this.xianbie.Text, zhongjin2, dayin.Y, xiaoK, this.xianbieb.ActualHeight, this.xianbieb.BorderThickness);

                dayin.Siyongkuai(this.quxianbianhaoming.ActualHeight);
                dayin.Jiage(this.quxianbianhaot.Text, left, dayin.Y, daK, this.quxianbianhaoming.ActualHeight, this.quxianbianhaoming.BorderThickness);
                dayin.Jiage(this.quxianbianhao.Text, zhongjin2, dayin.Y, xiaoK, this.quxianbianhaob.ActualHeight, this.quxianbianhaob.BorderThickness);

                dayin.Siyongkuai(this.jiangeming.ActualHeight);
                dayin.Jiage(this.jianget.Text, left, dayin.Y, daK, this.jiangeming.ActualHeight, this.jiangeming.BorderThickness);
                dayin.Jiage(this.jiange.Text, zhongjin2, dayin.Y, xiaoK, this.jiangeb.ActualHeight, this.jiangeb.BorderThickness);

                if ((int)this.qidianlicengming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.qidianlicengming.ActualHeight);
                    dayin.Jiage(this.qidianlicengt.Text, left, dayin.Y, daK, this.qidianlicengming.ActualHeight, this.qidianlicengming.BorderThickness);
                    dayin.Jiage(this.qidianliceng.Text, zhongjin2, dayin.Y, xiaoK, this.qidianlicengb.ActualHeight, this.qidianlicengb.BorderThickness);
                }
                if ((int)this.zongxinlicengming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.zongxinlicengming.ActualHeight);
                    dayin.Jiage(this.zongxinlicengt.Text, left, dayin.Y, daK, this.zongxinlicengming.ActualHeight, this.zongxinlicengming.BorderThickness);
                    dayin.Jiage(this.zongxinliceng.Text, zhongjin2, dayin.Y, xiaoK, this.zongxinlicengb.ActualHeight, this.zongxinlicengb.BorderThickness);
                }
                if ((int)this.zongdianlicengming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.zongdianlicengming.ActualHeight);
                    dayin.Jiage(this.zongdianlicengt.Text, left, dayin.Y, daK, this.zongdianlicengming.ActualHeight, this.zongdianlicengming.BorderThickness);
                    dayin.Jiage(this.zongdianliceng.Text, zhongjin2, dayin.Y, xiaoK, this.zongdianlicengb.ActualHeight, this.zongdianlicengb.BorderThickness);
                }
                if ((int)this.quxianbanjinming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.quxianbanjinming.ActualHeight);
                    dayin.Jiage(this.quxianbanjint.Text, left, dayin.Y, daK, this.quxianbanjinming.ActualHeight, this.quxianbanjinming.BorderThickness);
                    dayin.Jiage(this.quxianbanjin.Text, zhongjin2, dayin.Y, xiaoK, this.quxianbanjinb.ActualHeight, this.quxianbanjinb.BorderThickness);
                }
                if ((int)this.huanhe1ming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.huanhe1ming.ActualHeight);
                    dayin.Jiage(this.huanhe1t.Text, left, dayin.Y, daK, this.huanhe1ming.ActualHeight, this.huanhe1ming.BorderThickness);
                    dayin.Jiage(this.huanhe1.Text, zhongjin2, dayin.Y, xiaoK, this.huanhe1b.ActualHeight, this.huanhe1b.BorderThickness);
                }
                if ((int)this.huanhe2ming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.huanhe2ming.ActualHeight);
                    dayin.Jiage(this.huanhe2t.Text, left, dayin.Y, daK, this.huanhe2ming.ActualHeight, this.huanhe2ming.BorderThickness);
                    dayin.Jiage(this.huanhe2.Text, zhongjin2, dayin.Y, xiaoK, this.huanhe2b.ActualHeight, this.huanhe2b.BorderThickness);
                }
                if ((int)this.quancangming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.quancangming.ActualHeight);
                    dayin.Jiage(this.quancangt.Text, left, dayin.Y, daK, this.quancangming.ActualHeight, this.quancangming.BorderThickness);
                    dayin.Jiage(this.quancang.Text, zhongjin2, dayin.Y, xiaoK, this.quancangb.ActualHeight, this.quancangb.BorderThickness);
                }
                if ((int)this.yuanqucangming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.yuanqucangming.ActualHeight);
                    dayin.Jiage(this.yuanqucangt.Text, left, dayin.Y, daK, this.yuanqucangming.ActualHeight, this.yuanqucangming.BorderThickness);
                    dayin.Jiage(this.yuanqucang.Text, zhongjin2, dayin.Y, xiaoK, this.yuanqucangb.ActualHeight, this.yuanqucangb.BorderThickness);
                }
                if ((int)this.t1ming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.t1ming.ActualHeight);
                    dayin.Jiage(this.t1t.Text, left, dayin.Y, daK, this.t1ming.ActualHeight, this.t1ming.BorderThickness);
                    dayin.Jiage(this.t1.Text, zhongjin2, dayin.Y, xiaoK, this.t1b.ActualHeight, this.t1b.BorderThickness);
                }
                if ((int)this.t2ming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.t2ming.ActualHeight);
                    dayin.Jiage(this.t2t.Text, left, dayin.Y, daK, this.t2ming.ActualHeight, this.t2ming.BorderThickness);
                    dayin.Jiage(this.t2.Text, zhongjin2, dayin.Y, xiaoK, this.t2b.ActualHeight, this.t2b.BorderThickness);
                }
                if ((int)this.zuanxiangming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.zuanxiangming.ActualHeight);
                    dayin.Jiage(this.zuanxiangt.Text, left, dayin.Y, daK, this.zuanxiangming.ActualHeight, this.zuanxiangming.BorderThickness);
                    dayin.Jiage(this.zuanxiang.Text, zhongjin2, dayin.Y, xiaoK, this.zuanxiangb.ActualHeight, this.zuanxiangb.BorderThickness);
                }
                // This row tests amingb, takes its caption from aming and its value from the a
                // text box, whose text is formatted by the converter set in
                // Jiaoxingsisuoyin_SelectionChanged.
                if ((int)this.amingb.Visibility == 0)
                {
                    dayin.Siyongkuai(this.amingb.ActualHeight);
                    dayin.Jiage(this.aming.Text, left, dayin.Y, daK, this.amingb.ActualHeight, this.amingb.BorderThickness);
                    dayin.Jiage(this.a.Text, zhongjin2, dayin.Y, xiaoK, this.ab.ActualHeight, this.ab.BorderThickness);
                }
                if ((int)this.zhming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.zhming.ActualHeight);
                    dayin.Jiage(this.zht.Text, left, dayin.Y, daK, this.zhming.ActualHeight, this.zhming.BorderThickness);
                    dayin.Jiage(this.zh.Text, zhongjin2, dayin.Y, xiaoK, this.zhb.ActualHeight, this.zhb.BorderThickness);
                }
                if ((int)this.hyming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.hyming.ActualHeight);
                    dayin.Jiage(this.hyt.Text, left, dayin.Y, daK, this.hyming.ActualHeight, this.hyming.BorderThickness);
                    dayin.Jiage(this.hy.Text, zhongjin2, dayin.Y, xiaoK, this.hyb.ActualHeight, this.hyb.BorderThickness);
                }
                if ((int)this.yhming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.yhming.ActualHeight);
                    dayin.Jiage(this.yht.Text, left, dayin.Y, daK, this.yhming.ActualHeight, this.yhming.BorderThickness);
                    dayin.Jiage(this.yh.Text, zhongjin2, dayin.Y, xiaoK, this.yhb.ActualHeight, this.yhb.BorderThickness);
                }
                if ((int)this.hzming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.hzming.ActualHeight);
                    dayin.Jiage(this.hzt.Text, left, dayin.Y, daK, this.hzming.ActualHeight, this.hzming.BorderThickness);
                    dayin.Jiage(this.hz.Text, zhongjin2, dayin.Y, xiaoK, this.hzb.ActualHeight, this.hzb.BorderThickness);
                }
                if ((int)this.zyming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.zyming.ActualHeight);
                    dayin.Jiage(this.zyt.Text, left, dayin.Y, daK, this.zyming.ActualHeight, this.zyming.BorderThickness);
                    dayin.Jiage(this.zy.Text, zhongjin2, dayin.Y, xiaoK, this.zyb.ActualHeight, this.zyb.BorderThickness);
                }
                if ((int)this.yzming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.yzming.ActualHeight);
                    dayin.Jiage(this.yzt.Text, left, dayin.Y, daK, this.yzming.ActualHeight, this.yzming.BorderThickness);
                    dayin.Jiage(this.yz.Text, zhongjin2, dayin.Y, xiaoK, this.yzb.ActualHeight, this.yzb.BorderThickness);
                }
                if ((int)this.guifengyingxiangming.Visibility == 0)
                {
                    dayin.Siyongkuai(this.guifengyingxiangming.ActualHeight);
                    dayin.Jiage(this.guifengyingxiangt.Text, left, dayin.Y, daK, this.guifengyingxiangming.ActualHeight, this.guifengyingxiangming.BorderThickness);
                    dayin.Jiage(this.guifengyingxiang.Text, zhongjin2, dayin.Y, xiaoK, this.guifengyingxiangb.ActualHeight, this.guifengyingxiangb.BorderThickness);
                }

            }
            #endregion
            #region 计算表
            // Table section: a 22-high strip with the jiaoxingsi caption and the two option texts
            // side by side, then the grid itself.
            zhan = new Expander();
            zhan.Header = this.jisuanbiao.Header;
            zhan.IsExpanded = quanbu || this.jisuanbiao.IsExpanded;
            dayin.Siyongkuai(22);
            dayin.Jiayuansu(left, dayin.Y, zhan);
            if (quanbu || this.jisuanbiao.IsExpanded)
            {
                dayin.Siyongkuai(22);
                // The caption sits at Y + 2 and the option cells at Y + 1; each cell starts where
                // the previous element's ActualWidth ends, which copies the on-screen horizontal
                // arrangement.
                dayin.Jiazifu(this.jiaoxingsi.Text, left, dayin.Y + 2);
                dayin.Jiaxuanxiangge(this.jiaofangsiming.Text, left + this.jiaoxingsi.ActualWidth, dayin.Y + 1, this.jiaofangsiming.ActualWidth, this.jiaofangsiming.ActualHeight, this.jiaofangsiming.BorderThickness);
                dayin.Jiaxuanxiangge(this.jiaoming.Text, left + this.jiaoxingsi.ActualWidth + this.jiaofangsiming.ActualWidth, dayin.Y + 1, this.jiaoming.ActualWidth, this.jiaoming.ActualHeight, this.jiaoming.BorderThickness);

                // Same width rule as biaodayin_Executed: the table spans right - left.
                dayin.Jiabiao(this.biao, left, right - left, false);
            }
            #endregion
        }

        /// <summary>
        /// One status object is shared by this control and the model, so both write to the same
        /// Suomingzifu.
        /// </summary>
        public void Setzuangtai(Zuangtai zuangtai)
        {
            this.zuangtai = ((Jiansen)this.DataContext).zuangtai = zuangtai;
        }

        /// <summary>
        /// Status text is read directly from the model.
        /// </summary>
        public string Suoming { get { return ((Jiansen)this.DataContext).Suoming; } }

        /// <summary>
        /// Attaches a document. DataContext must be set first because every helper below casts it
        /// to Jiansen. A new huanyuan with huanyuan_Gengxinhuanyuan as its callback means no
        /// history carries over from a previous document. The two binding helpers rebuild the angle
        /// converters from the document's unit indexes, the Jisuan assignment syncs the cache and
        /// runs Hangxiansi, and Bianji applies the lock last.
        /// </summary>
        internal void Sezisuju(Jiansen suju)
        {
            this.DataContext = suju;
            huanyuan = new Huanyuans.Huanyuan(6, huanyuan_Gengxinhuanyuan);

            this.jiaodanwei_SelectionChanged();
            this.Jiaoxingsisuoyin_SelectionChanged();
            this.Jisuan = suju.Jisuan;
            this.issujugaibian = true;
            // Editing starts enabled only when Bianjizifu equals the empty string; any other value
            // locks the form until the MBianji command succeeds. If the control was locked before
            // and this document is not, the setter's Hangxiansi call lifts the read-only state
            // applied during the Jisuan assignment above.
            this.Bianji = suju.Bianjizifu == "";
        }
        /// <summary>
        /// Re-lays out the form from the model and the lock. Jisuanfangsisuoyin (0 to 3) decides
        /// which parameter rows exist, Zixiansuoyin (0 to 3) decides the zixian rows under method
        /// 3, and Jisuan switches between the input view (0 or 4) and the result view (1). Other
        /// Jisuan values leave the rows from the second block as they were but still get the
        /// read-only switch. The rows left visible here are also the ones Dayin prints.
        /// </summary>
        private void Hangxiansi()
        {
            Jiansen jiansen = (Jiansen)this.DataContext;
            // The zixian rows exist only under method 3. Zixiansuoyin 0 hides every set, 1 shows
            // set 1, 2 shows set 2 and 3 shows both; within a shown set, the zixian1 or zixian2
            // result row appears only when Jisuan is 1.
            if (jiansen.Jisuanfangsisuoyin == 3)
            {
                this.zixianming.Visibility = Visibility.Visible; this.zixianb.Visibility = Visibility.Visible;
                if (jiansen.Zixiansuoyin == 0)
                {
                    this.zixian1fanweiming.Visibility = Visibility.Collapsed; this.zixian1fanweib.Visibility = Visibility.Collapsed;
                    this.dianzixian1ming.Visibility = Visibility.Collapsed; this.dianzixian1b.Visibility = Visibility.Collapsed;
                    this.zixian1ming.Visibility = Visibility.Collapsed; this.zixian1b.Visibility = Visibility.Collapsed;
                    this.zixian2fanweiming.Visibility = Visibility.Collapsed; this.zixian2fanweib.Visibility = Visibility.Collapsed;
                    this.dianzixian2ming.Visibility = Visibility.Collapsed; this.dianzixian2b.Visibility = Visibility.Collapsed;
                    this.zixian2ming.Visibility = Visibility.Collapsed; this.zixian2b.Visibility = Visibility.Collapsed;
                }
                else if (jiansen.Zixiansuoyin == 1)
                {
                    this.zixian1fanweiming.Visibility = Visibility.Visible; this.zixian1fanweib.Visibility = Visibility.Visible;
                    this.dianzixian1ming.Visibility = Visibility.Visible; this.dianzixian1b.Visibility = Visibility.Visible;
                    // Jisuan values other than 0, 1 and 4 leave this result row as it was.
                    if (jiansen.Jisuan == 0 || jiansen.Jisuan == 4)
                    {
                        this.zixian1ming.Visibility = Visibility.Collapsed; this.zixian1b.Visibility = Visibility.Collapsed;
                    }
                    else if (jiansen.Jisuan == 1)
                    {
                        this.zixian1ming.Visibility = Visibility.Visible; this.zixian1b.Visibility = Visibility.Visible;
                    }
                    this.zixian2fanweiming.Visibility = Visibility.Collapsed; this.zixian2fanweib.Visibility = Visibility.Collapsed;
                    this.dianzixian2ming.Visibility = Visibility.Collapsed; this.dianzixian2b.Visibility = Visibility.Collapsed;
                    this.zixian2ming.Visibility = Visibility.Collapsed; this.zixian2b.Visibility = Visibility.Collapsed;
                }
                else if (jiansen.Zixiansuoyin == 2)
                {
                    this.zixian2fanweiming.Visibility = Visibility.Visible; this.zixian2fanweib.Visibility = Visibility.Visible;
                    this.dianzixian2ming.Visibility = Visibility.Visible; this.dianzixian2b.Visibility = Visibility.Visible;
                    if (jiansen.Jisuan == 0 || jiansen.Jisuan == 4)
                    {
                        this.zixian2ming.Visibility = Visibility.Collapsed; this.zixian2b.Visibility = Visibility.Collapsed;
                    }
                    else if (jiansen.Jisuan == 1)
                    {
                        this.zixian2ming.Visibility = Visibility.Visible; this.zixian2b.Visibility = Visibility.Visible;
                    }
                    this.zixian1fanweiming.Visibility = Visibility.Collapsed; this.zixian1fanweib.Visibility = Visibility.Collapsed;
                    this.dianzixian1ming.Visibility = Visibility.Collapsed; this.dianzixian1b.Visibility = Visibility.Collapsed;
                    this.zixian1ming.Visibility = Visibility.Collapsed; this.zixian1b.Visibility = Visibility.Collapsed;
                }
                else if (jiansen.Zixiansuoyin == 3)
                {
                    this.zixian1fanweiming.Visibility = Visibility.Visible; this.zixian1fanweib.Visibility = Visibility.Visible;
                    this.dianzixian1ming.Visibility = Visibility.Visible; this.dianzixian1b.Visibility = Visibility.Visible;
                    this.zixian2fanweiming.Visibility = Visibility.Visible; this.zixian2fanweib.Visibility = Visibility.Visible;
                    this.dianzixian2ming.Visibility = Visibility.Visible; this.dianzixian2b.Visibility = Visibility.Visible;
                    if (jiansen.Jisuan == 0 || jiansen.Jisuan == 4)
                    {
                        this.zixian1ming.Visibility = Visibility.Collapsed; this.zixian1b.Visibility = Visibility.Collapsed;
                        this.zixian2ming.Visibility = Visibility.Collapsed; this.zixian2b.Visibility = Visibility.Collapsed;
                    }
                    else if (jiansen.Jisuan == 1)
                    {
                        this.zixian1ming.Visibility = Visibility.Visible; this.zixian1b.Visibility = Visibility.Visible;
                        this.zixian2ming.Visibility = Visibility.Visible; this.zixian2b.Visibility = Visibility.Visible;
                    }
                }
            }
            else
            {
                this.zixianming.Visibility = Visibility.Collapsed; this.zixianb.Visibility = Visibility.Collapsed;
                this.zixian1fanweiming.Visibility = Visibility.Collapsed; this.zixian1fanweib.Visibility = Visibility.Collapsed;
                this.zixian2fanweiming.Visibility = Visibility.Collapsed; this.zixian2fanweib.Visibility = Visibility.Collapsed;
                this.dianzixian1ming.Visibility = Visibility.Collapsed; this.dianzixian1b.Visibility = Visibility.Collapsed;
                this.zixian1ming.Visibility = Visibility.Collapsed; this.zixian1b.Visibility = Visibility.Collapsed;
                this.dianzixian2ming.Visibility = Visibility.Collapsed; this.dianzixian2b.Visibility = Visibility.Collapsed;
                this.zixian2ming.Visibility = Visibility.Collapsed; this.zixian2b.Visibility = Visibility.Collapsed;
            }
            // Input view: result columns 3 to 6 are hidden; column 2, the angle column rebound by
            // jiaodanwei_SelectionChanged, is hidden only under method 1.
            if (jiansen.Jisuan == 0 || jiansen.Jisuan == 4)
            {
                if (jiansen.Jisuanfangsisuoyin == 1)
                    this.biao.Columns[2].Visibility = Visibility.Hidden;
                else this.biao.Columns[2].Visibility = Visibility.Visible;
                this.biao.Columns[3].Visibility = Visibility.Hidden;
                this.biao.Columns[4].Visibility = Visibility.Hidden;
                this.biao.Columns[5].Visibility = Visibility.Hidden;
                this.biao.Columns[6].Visibility = Visibility.Hidden;
                // Method 0 shows quxianbanjin with its jisuanbanjing button plus huanhe1 and
                // huanhe2, and hides zongxinliceng and sets it read-only, along with quancang and
                // every result row.
                if (jiansen.Jisuanfangsisuoyin == 0)
                {
                    this.xianluming.Visibility = Visibility.Collapsed; this.xianlub.Visibility = Visibility.Collapsed;
                    this.banjingfanweiming.Visibility = Visibility.Collapsed; this.banjingfanweib.Visibility = Visibility.Collapsed;
                    this.huanhe1fanweiming.Visibility = Visibility.Collapsed; this.huanhe1fanweib.Visibility = Visibility.Collapsed;
                    this.huanhe2fanweiming.Visibility = Visibility.Collapsed; this.huanhe2fanweib.Visibility = Visibility.Collapsed;
                    this.qidianlicengb.Visibility = Visibility.Collapsed; this.qidianlicengming.Visibility = Visibility.Collapsed;
                    this.zongxinlicengb.Visibility = Visibility.Collapsed; this.zongxinlicengming.Visibility = Visibility.Collapsed;
                    this.zongxinliceng.IsReadOnly = true;
                    this.zongdianlicengb.Visibility = Visibility.Collapsed; this.zongdianlicengming.Visibility = Visibility.Collapsed;
                    this.quxianbanjinming.Visibility = Visibility.Visible; this.quxianbanjinb.Visibility = Visibility.Visible;
                    this.jisuanbanjing.Visibility = Visibility.Visible;
                    this.huanhe1b.Visibility = Visibility.Visible; this.huanhe1ming.Visibility = Visibility.Visible;
                    this.xuanqul1.Visibility = Visibility.Collapsed;
                    this.huanhe2b.Visibility = Visibility.Visible; this.huanhe2ming.Visibility = Visibility.Visible;
                    this.xuanqul2.Visibility = Visibility.Collapsed;
                    this.quancangb.Visibility = Visibility.Collapsed;
                    this.quancang.Margin = new Thickness();
                    this.quancang.IsReadOnly = true;
                    this.quancangming.Visibility = Visibility.Collapsed;
                    this.jisuanquancang.Visibility = Visibility.Collapsed;
                    this.yuanqucangb.Visibility = Visibility.Collapsed; this.yuanqucangming.Visibility = Visibility.Collapsed;
                    this.t1ming.Visibility = Visibility.Collapsed; this.t1b.Visibility = Visibility.Collapsed;
                    this.t2ming.Visibility = Visibility.Collapsed; this.t2b.Visibility = Visibility.Collapsed;
                    this.ab.Visibility = Visibility.Collapsed; this.amingb.Visibility = Visibility.Collapsed;
                    this.zhb.Visibility = Visibility.Collapsed; this.zhming.Visibility = Visibility.Collapsed;
                    this.hyb.Visibility = Visibility.Collapsed; this.hyming.Visibility = Visibility.Collapsed;
                    this.yhb.Visibility = Visibility.Collapsed; this.yhming.Visibility = Visibility.Collapsed;
                    this.hzb.Visibility = Visibility.Collapsed; this.hzming.Visibility = Visibility.Collapsed;
                    this.zyb.Visibility = Visibility.Collapsed; this.zyming.Visibility = Visibility.Collapsed;
                    this.yzb.Visibility = Visibility.Collapsed; this.yzming.Visibility = Visibility.Collapsed;
                    this.guifengyingxiangb.Visibility = Visibility.Collapsed; this.guifengyingxiangming.Visibility = Visibility.Collapsed;
                }
                else if (jiansen.Jisuanfangsisuoyin == 1)
                {
                    this.xianluming.Visibility = Visibility.Collapsed; this.xianlub.Visibility = Visibility.Collapsed;
                    this.banjingfanweiming.Visibility = Visibility.Collapsed; this.banjingfanweib.Visibility = Visibility.Collapsed;
                    this.huanhe1fanweiming.Visibility = Visibility.Collapsed; this.huanhe1fanweib.Visibility = Visibility.Collapsed;
                    this.huanhe2fanweiming.Visibility = Visibility.Collapsed; this.huanhe2fanweib.Visibility = Visibility.Collapsed;
                    this.qidianlicengb.Visibility = Visibility.Collapsed; this.qidianlicengming.Visibility = Visibility.Collapsed;
                    this.zongxinlicengb.Visibility = Visibility.Visible; this.zongxinlicengming.Visibility = Visibility.Visible;
                    this.zongxinliceng.IsReadOnly = false;
                    this.zongdianlicengb.Visibility = Visibility.Collapsed; this.zongdianlicengming.Visibility = Visibility.Collapsed;
                    this.quxianbanjinming.Visibility = Visibility.Visible; this.quxianbanjinb.Visibility = Visibility.Visible;
                    this.jisuanbanjing.Visibility = Visibility.Visible;
                    this.huanhe1b.Visibility = Visibility.Visible; this.huanhe1ming.Visibility = Visibility.Visible;
                    this.xuanqul1.Visibility = Visibility.Collapsed;
                    this.huanhe2b.Visibility = Visibility.Visible; this.huanhe2ming.Visibility = Visibility.Visible;
                    this.xuanqul2.Visibility = Visibility.Collapsed;
                    this.quancangb.Visibility = Visibility.Visible; this.quancang.Margin = new Thickness(0, 0, 55, 0);
                    this.quancang.IsReadOnly = false;
                    this.quancangming.Visibility = Visibility.Visible;
                    this.jisuanquancang.Visibility = Visibility.Visible;
                    this.yuanqucangb.Visibility = Visibility.Collapsed; this.yuanqucangming.Visibility = Visibility.Collapsed;
                    this.t1ming.Visibility = Visibility.Collapsed; this.t1b.Visibility = Visibility.Collapsed;
                    this.t2ming.Visibility = Visibility.Collapsed; this.t2b.Visibility = Visibility.Collapsed;
                    this.ab.Visibility = Visibility.Collapsed; this.amingb.Visibility = Visibility.Collapsed;
                    this.zhb.Visibility = Visibility.Collapsed; this.zhming.Visibility = Visibility.Collapsed;
                    this.hyb.Visibility = Visibility.Collapsed; this.hyming.Visibility = Visibility.Collapsed;
                    this.yhb.Visibility = Visibility.Collapsed; this.yhming.Visibility = Visibility.Collapsed;
                    this.hzb.Visibility = Visibility.Collapsed; this.hzming.Visibility = Visibility.Collapsed;
                    this.zyb.Visibility = Visibility.Collapsed; this.zyming.Visibility = Visibility.Collapsed;
                    this.yzb.Visibility = Visibility.Collapsed; this.yzming.Visibility = Visibility.Collapsed;
                    this.guifengyingxiangb.Visibility = Visibility.Collapsed; this.guifengyingxiangming.Visibility = Visibility.Collapsed;
                }
                else if (jiansen.Jisuanfangsisuoyin == 2)
                {
                    this.xianluming.Visibility = Visibility.Collapsed; this.xianlub.Visibility = Visibility.Collapsed;
                    this.banjingfanweiming.Visibility = Visibility.Collapsed; this.banjingfanweib.Visibility = Visibility.Collapsed;
                    this.huanhe1fanweiming.Visibility = Visibility.Collapsed; this.huanhe1fanweib.Visibility = Visibility.Collapsed;
                    this.huanhe2fanweiming.Visibility = Visibility.Collapsed; this.huanhe2fanweib.Visibility = Visibility.Collapsed;
                    this.qidianlicengb.Visibility = Visibility.Collapsed; this.qidianlicengming.Visibility = Visibility.Collapsed;
                    this.zongxinlicengb.Visibility = Visibility.Visible; this.zongxinlicengming.Visibility = Visibility.Visible;
                    this.zongxinliceng.IsReadOnly = false;
                    this.zongdianlicengb.Visibility = Visibility.Collapsed; this.zongdianlicengming.Visibility = Visibility.Collapsed;
                    this.quxianbanjinming.Visibility = Visibility.Visible; this.quxianbanjinb.Visibility = Visibility.Visible;
                    this.jisuanbanjing.Visibility = Visibility.Visible;
                    this.huanhe1b.Visibility = Visibility.Visible; this.huanhe1ming.Visibility = Visibility.Visible;
                    this.xuanqul1.Visibility = Visibility.Collapsed;
                    this.huanhe2b.Visibility = Visibility.Visible; this.huanhe2ming.Visibility = Visibility.Visible;
                    this.xuanqul2.Visibility = Visibility.Collapsed;
                    this.quancangb.Visibility = Visibility.Collapsed; this.quancang.Margin = new Thickness();
                    this.quancang.IsReadOnly = true; this.quancangming.Visibility = Visibility.Collapsed;
                    this.jisuanquancang.Visibility = Visibility.Collapsed;
                    this.yuanqucangb.Visibility = Visibility.Collapsed; this.yuanqucangming.Visibility = Visibility.Collapsed;
                    this.t1ming.Visibility = Visibility.Collapsed; this.t1b.Visibility = Visibility.Collapsed;
                    this.t2ming.Visibility = Visibility.Collapsed; this.t2b.Visibility = Visibility.Collapsed;
                    this.ab.Visibility = Visibility.Collapsed; this.amingb.Visibility = Visibility.Collapsed;
                    this.zhb.Visibility = Visibility.Collapsed; this.zhming.Visibility = Visibility.Collapsed;
                    this.hyb.Visibility = Visibility.Collapsed; this.hyming.Visibility = Visibility.Collapsed;
                    this.yhb.Visibility = Visibility.Collapsed; this.yhming.Visibility = Visibility.Collapsed;
                    this.hzb.Visibility = Visibility.Collapsed; this.hzming.Visibility = Visibility.Collapsed;
                    this.zyb.Visibility = Visibility.Collapsed; this.zyming.Visibility = Visibility.Collapsed;
                    this.yzb.Visibility = Visibility.Collapsed; this.yzming.Visibility = Visibility.Collapsed;
                    this.guifengyingxiangb.Visibility = Visibility.Collapsed; this.guifengyingxiangming.Visibility = Visibility.Collapsed;
                }
                else if (jiansen.Jisuanfangsisuoyin == 3)
                {
                    this.xianluming.Visibility = Visibility.Visible; this.xianlub.Visibility = Visibility.Visible;
                    this.banjingfanweiming.Visibility = Visibility.Visible; this.banjingfanweib.Visibility = Visibility.Visible;
                    this.huanhe1fanweiming.Visibility = Visibility.Visible; this.huanhe1fanweib.Visibility = Visibility.Visible;
                    this.huanhe2fanweiming.Visibility = Visibility.Visible; this.huanhe2fanweib.Visibility = Visibility.Visible;
                    this.qidianlicengb.Visibility = Visibility.Collapsed; this.qidianlicengming.Visibility = Visibility.Collapsed;
                    this.zongxinlicengb.Visibility = Visibility.Collapsed; this.zongxinlicengming.Visibility = Visibility.Collapsed;
                    this.zongxinliceng.IsReadOnly = true;
                    this.zongdianlicengb.Visibility = Visibility.Collapsed; this.zongdianlicengming.Visibility = Visibility.Collapsed;
                    this.quxianbanjinming.Visibility = Visibility.Collapsed; this.quxianbanjinb.Visibility = Visibility.Collapsed;
                    this.jisuanbanjing.Visibility = Visibility.Collapsed;
                    this.huanhe1b.Visibility = Visibility.Collapsed; this.huanhe1ming.Visibility = Visibility.Collapsed;
                    this.xuanqul1.Visibility = Visibility.Collapsed;
                    this.huanhe2b.Visibility = Visibility.Collapsed; this.huanhe2ming.Visibility = Visibility.Collapsed;
                    this.xuanqul2.Visibility = Visibility.Collapsed;
                    this.quancangb.Visibility = Visibility.Collapsed; this.quancang.Margin = new Thickness();
                    this.quancang.IsReadOnly = true; this.quancangming.Visibility = Visibility.Collapsed;
                    this.jisuanquancang.Visibility = Visibility.Collapsed;
                    this.yuanqucangb.Visibility = Visibility.Collapsed; this.yuanqucangming.Visibility = Visibility.Collapsed;
                    this.t1ming.Visibility = Visibility.Collapsed; this.t1b.Visibility = Visibility.Collapsed;
                    this.t2ming.Visibility = Visibility.Collapsed; this.t2b.Visibility = Visibility.Collapsed;
                    this.ab.Visibility = Visibility.Collapsed; this.amingb.Visibility = Visibility.Collapsed;
                    this.zhb.Visibility = Visibility.Collapsed; this.zhming.Visibility = Visibility.Collapsed;
                    this.hyb.Visibility = Visibility.Collapsed; this.hyming.Visibility = Visibility.Collapsed;
                    this.yhb.Visibility = Visibility.Collapsed; this.yhming.Visibility = Visibility.Collapsed;
                    this.hzb.Visibility = Visibility.Collapsed; this.hzming.Visibility = Visibility.Collapsed;
                    this.zyb.Visibility = Visibility.Collapsed; this.zyming.Visibility = Visibility.Collapsed;
                    this.yzb.Visibility = Visibility.Collapsed; this.yzming.Visibility = Visibility.Collapsed;
                    this.guifengyingxiangb.Visibility = Visibility.Collapsed; this.guifengyingxiangming.Visibility = Visibility.Collapsed;
                }
            }
            else if (jiansen.Jisuan == 1)
            {
                this.biao.Columns[2].Visibility = Visibility.Visible;
                this.biao.Columns[3].Visibility = Visibility.Visible; this.biao.Columns[4].Visibility = Visibility.Visible;
                this.biao.Columns[5].Visibility = Visibility.Visible; this.biao.Columns[6].Visibility = Visibility.Visible;
                // In the result view, zongxinliceng is read-only under method 0 and editable under
                // methods 1 and 2, and jisuanquancang is shown for methods 1 and 2.
                if (jiansen.Jisuanfangsisuoyin == 0)
                {
                    this.xianluming.Visibility = Visibility.Collapsed; this.xianlub.Visibility = Visibility.Collapsed;
                    this.banjingfanweiming.Visibility = Visibility.Collapsed; this.banjingfanweib.Visibility = Visibility.Collapsed;
                    this.huanhe1fanweiming.Visibility = Visibility.Collapsed; this.huanhe1fanweib.Visibility = Visibility.Collapsed;
                    this.huanhe2fanweiming.Visibility = Visibility.Collapsed; this.huanhe2fanweib.Visibility = Visibility.Collapsed;
                    this.qidianlicengb.Visibility = Visibility.Visible; this.qidianlicengming.Visibility = Visibility.Visible;
                    this.zongxinlicengb.Visibility = Visibility.Visible; this.zongxinlicengming.Visibility = Visibility.Visible;
                    this.zongxinliceng.IsReadOnly = true;
                    this.zongdianlicengb.Visibility = Visibility.Visible; this.zongdianlicengming.Visibility = Visibility.Visible;
                    this.quxianbanjinming.Visibility = Visibility.Visible; this.quxianbanjinb.Visibility = Visibility.Visible;
                    this.jisuanbanjing.Visibility = Visibility.Visible;
                    this.huanhe1b.Visibility = Visibility.Visible; this.huanhe1ming.Visibility = Visibility.Visible;
                    this.xuanqul1.Visibility = Visibility.Collapsed;
                    this.huanhe2b.Visibility = Visibility.Visible; this.huanhe2ming.Visibility = Visibility.Visible;
                    this.xuanqul2.Visibility = Visibility.Collapsed;
                    this.quancangb.Visibility = Visibility.Visible; this.quancang.Margin = new Thickness();
                    this.quancang.IsReadOnly = true; this.quancangming.Visibility = Visibility.Visible;
                    this.jisuanquancang.Visibility = Visibility.Collapsed;
                    this.yuanqucangb.Visibility = Visibility.Visible; this.yuanqucangming.Visibility = Visibility.Visible;

                    this.t1ming.Visibility = Visibility.Visible; this.t1b.Visibility = Visibility.Visible;
                    this.t2ming.Visibility = Visibility.Visible; this.t2b.Visibility = Visibility.Visible;
                    this.ab.Visibility = Visibility.Visible; this.amingb.Visibility = Visibility.Visible;
                    this.zhb.Visibility = Visibility.Visible; this.zhming.Visibility = Visibility.Visible;
                    this.hyb.Visibility = Visibility.Visible; this.hyming.Visibility = Visibility.Visible;
                    this.yhb.Visibility = Visibility.Visible; this.yhming.Visibility = Visibility.Visible;
                    this.hzb.Visibility = Visibility.Visible; this.hzming.Visibility = Visibility.Visible;
                    this.zyb.Visibility = Visibility.Visible; this.zyming.Visibility = Visibility.Visible;
                    this.yzb.Visibility = Visibility.Visible; this.yzming.Visibility = Visibility.Visible;
                    this.guifengyingxiangb.Visibility = Visibility.Visible; this.guifengyingxiangming.Visibility = Visibility.Visible;
                }
                else if (jiansen.Jisuanfangsisuoyin == 1)
                {
                    this.xianluming.Visibility = Visibility.Collapsed; this.xianlub.Visibility = Visibility.Collapsed;
                    this.banjingfanweiming.Visibility = Visibility.Collapsed; this.banjingfanweib.Visibility = Visibility.Collapsed;
                    this.huanhe1fanweiming.Visibility = Visibility.Collapsed; this.huanhe1fanweib.Visibility = Visibility.Collapsed;
                    this.huanhe2fanweiming.Visibility = Visibility.Collapsed; this.huanhe2fanweib.Visibility = Visibility.Collapsed;
                    this.qidianlicengb.Visibility = Visibility.Visible; this.qidianlicengming.Visibility = Visibility.Visible;
                    this.zongxinlicengb.Visibility = Visibility.Visible; this.zongxinlicengming.Visibility = Visibility.Visible;
                    this.zongxinliceng.IsReadOnly = false;
                    this.zongdianlicengb.Visibility = Visibility.Visible; this.zongdianlicengming.Visibility = Visibility.Visible;
                    this.quxianbanjinming.Visibility = Visibility.Visible; this.quxianbanjinb.Visibility = Visibility.Visible;
                    this.jisuanbanjing.Visibility = Visibility.Visible;
                    this.huanhe1b.Visibility = Visibility.Visible; this.huanhe1ming.Visibility = Visibility.Visible;
                    this.xuanqul1.Visibility = Visibility.Collapsed;
                    this.huanhe2b.Visibility = Visibility.Visible; this.huanhe2ming.Visibility = Visibility.Visible;
                    this.xuanqul2.Visibility = Visibility.Collapsed;
                    this.quancangb.Visibility = Visibility.Visible; this.quancang.Margin = new Thickness(0, 0, 55, 0);
                    this.quancang.IsReadOnly = false; this.quancangming.Visibility = Visibility.Visible;
                    this.jisuanquancang.Visibility = Visibility.Visible;
                    this.yuanqucangb.Visibility = Visibility.Visible; this.yuanqucangming.Visibility = Visibility.Visible;

                    this.t1ming.Visibility = Visibility.Visible; this.t1b.Visibility = Visibility.Visible;
                    this.t2ming.Visibility = Visibility.Visible; this.t2b.Visibility = Visibility.Visible;
                    this.ab.Visibility = Visibility.Visible; this.amingb.Visibility = Visibility.Visible;
                    this.zhb.Visibility = Visibility.Visible; this.zhming.Visibility = Visibility.Visible;
                    this.hyb.Visibility = Visibility.Visible; this.hyming.Visibility = Visibility.Visible;
                    this.yhb.Visibility = Visibility.Visible; this.yhming.Visibility = Visibility.Visible;
                    this.hzb.Visibility = Visibility.Visible; this.hzming.Visibility = Visibility.Visible;
                    this.zyb.Visibility = Visibility.Visible; this.zyming.Visibility = Visibility.Visible;
                    this.yzb.Visibility = Visibility.Visible; this.yzming.Visibility = Visibility.Visible;
                    this.guifengyingxiangb.Visibility = Visibility.Visible; this.guifengyingxiangming.Visibility = Visibility.Visible;
                }
                else if (jiansen.Jisuanfangsisuoyin == 2)
                {
                    this.xianluming.Visibility = Visibility.Collapsed; this.xianlub.Visibility = Visibility.Collapsed;
                    this.banjingfanweiming.Visibility = Visibility.Collapsed; this.banjingfanweib.Visibility = Visibility.Collapsed;
                    this.huanhe1fanweiming.Visibility = Visibility.Collapsed; this.huanhe1fanweib.Visibility = Visibility.Collapsed;
                    this.huanhe2fanweiming.Visibility = Visibility.Collapsed; this.huanhe2fanweib.Visibility = Visibility.Collapsed;
                    this.qidianlicengb.Visibility = Visibility.Visible; this.qidianlicengming.Visibility = Visibility.Visible;
                    this.zongxinlicengb.Visibility = Visibility.Visible; this.zongxinlicengming.Visibility = Visibility.Visible;
                    this.zongdianlicengb.Visibility = Visibility.Visible; this.zongdianlicengming.Visibility = Visibility.Visible;
                    this.zongxinliceng.IsReadOnly = false;
                    this.quxianbanjinming.Visibility = Visibility.Visible; this.quxianbanjinb.Visibility = Visibility.Visible;
                    this.jisuanbanjing.Visibility = Visibility.Visible;
                    this.huanhe1b.Visibility = Visibility.Visible; this.huanhe1ming.Visibility = Visibility.Visible;
                    this.xuanqul1.Visibility = Visibility.Collapsed;
                    this.huanhe2b.Visibility = Visibility.Visible; this.huanhe2ming.Visibility = Visibility.Visible;
                    this.xuanqul2.Visibility = Visibility.Collapsed;
                    this.quancangb.Visibility = Visibility.Visible; this.quancang.Margin = new Thickness();
                    this.quancang.IsReadOnly = true; this.quancangming.Visibility = Visibility.Visible;
                    this.jisuanquancang.Visibility = Visibility.Visible;
                    this.yuanqucangb.Visibility = Visibility.Visible; this.yuanqucangming.Visibility = Visibility.Visible;

                    this.t1ming.Visibility = Visibility.Visible; this.t1b.Visibility = Visibility.Visible;
                    this.t2ming.Visibility = Visibility.Visible; this.t2b.Visibility = Visibility.Visible;
                    this.ab.Visibility = Visibility.Visible; this.amingb.Visibility = Visibility.Visible;
                    this.zhb.Visibility = Visibility.Visible; this.zhming.Visibility = Visibility.Visible;
                    this.hyb.Visibility = Visibility.Visible; this.hyming.Visibility = Visibility.Visible;
                    this.yhb.Visibility = Visibility.Visible; this.yhming.Visibility = Visibility.Visible;
                    this.hzb.Visibility = Visibility.Visible; this.hzming.Visibility = Visibility.Visible;
                    this.zyb.Visibility = Visibility.Visible; this.zyming.Visibility = Visibility.Visible;
                    this.yzb.Visibility = Visibility.Visible; this.yzming.Visibility = Visibility.Visible;
                    this.guifengyingxiangb.Visibility = Visibility.Visible; this.guifengyingxiangming.Visibility = Visibility.Visible;
                }
                else if (jisuanfangsi.SelectedIndex == 3)
                {
                    this.xianluming.Visibility = Visibility.Visible; this.xianlub.Visibility = Visibility.Visible;
                    this.banjingfanweiming.Visibility = Visibility.Visible; this.banjingfanweib.Visibility = Visibility.Visible;
                    this.huanhe1fanweiming.Visibility = Visibility.Visible; this.huanhe1fanweib.Visibility = Visibility.Visible;
                    this.huanhe2fanweiming.Visibility = Visibility.Visible; this.huanhe2fanweib.Visibility = Visibility.Visible;
                    this.qidianlicengb.Visibility = Visibility.Visible; this.qidianlicengming.Visibility = Visibility.Visible;
                    this.zongxinlicengb.Visibility = Visibility.Visible; this.zongxinlicengming.Visibility = Visibility.Visible;
                    this.zongxinliceng.IsReadOnly = true;
                    this.zongdianlicengb.Visibility = Visibility.Visible; this.zongdianlicengming.Visibility = Visibility.Visible;
                    this.quxianbanjinming.Visibility = Visibility.Visible; this.quxianbanjinb.Visibility = Visibility.Visible;
                    this.jisuanbanjing.Visibility = Visibility.Collapsed;
                    this.huanhe1b.Visibility = Visibility.Visible; this.huanhe1ming.Visibility = Visibility.Visible;
                    this.xuanqul1.Visibility = Visibility.Collapsed;
                    this.huanhe2b.Visibility = Visibility.Visible; this.huanhe2ming.Visibility = Visibility.Visible;
                    this.xuanqul2.Visibility = Visibility.Collapsed;
                    this.quancangb.Visibility = Visibility.Visible; this.quancang.Margin = new Thickness();
                    this.quancang.IsReadOnly = true; this.quancangming.Visibility = Visibility.Visible;
                    this.jisuanquancang.Visibility = Visibility.Collapsed;
                    this.yuanqucangb.Visibility = Visibility.Visible; this.yuanqucangming.Visibility = Visibility.Visible;

                    this.t1ming.Visibility = Visibility.Visible; this.t1b.Visibility = Visibility.Visible;
                    this.t2ming.Visibility = Visibility.Visible; this.t2b.Visibility = Visibility.Visible;
                    this.ab.Visibility = Visibility.Visible; this.amingb.Visibility = Visibility.Visible;
                    this.zhb.Visibility = Visibility.Visible; this.zhming.Visibility = Visibility.Visible;
                    this.hyb.Visibility = Visibility.Visible; this.hyming.Visibility = Visibility.Visible;
                    this.yhb.Visibility = Visibility.Visible; this.yhming.Visibility = Visibility.Visible;
                    this.hzb.Visibility = Visibility.Visible; this.hzming.Visibility = Visibility.Visible;
                    this.zyb.Visibility = Visibility.Visible; this.zyming.Visibility = Visibility.Visible;
                    this.yzb.Visibility = Visibility.Visible; this.yzming.Visibility = Visibility.Visible;
                    this.guifengyingxiangb.Visibility = Visibility.Visible; this.guifengyingxiangming.Visibility = Visibility.Visible;
                }
            }
            // Read-only state per method, applied after visibility. Method 0 lets quxianbanjin,
            // huanhe1 and huanhe2 be edited; method 1 also opens zongdianliceng and quancang with
            // its button; method 2 opens zongdianliceng but not quancang; method 3 opens none of
            // them.
            switch (jiansen.Jisuanfangsisuoyin)
            {
                case 0:
                    this.quxianbanjin.IsReadOnly = false; this.jisuanbanjing.IsEnabled = true;
                    this.huanhe1.IsReadOnly = false; this.huanhe2.IsReadOnly = false;
                    this.zongdianliceng.IsReadOnly = true;
                    this.quancang.IsReadOnly = true; this.jisuanquancang.IsEnabled = false;
                    break;
                case 1:
                    this.quxianbanjin.IsReadOnly = false; this.jisuanbanjing.IsEnabled = true;
                    this.huanhe1.IsReadOnly = false; this.huanhe2.IsReadOnly = false;
                    this.zongdianliceng.IsReadOnly = false;
                    this.quancang.IsReadOnly = false; this.jisuanquancang.IsEnabled = true;
                    break;
                case 2:
                    this.quxianbanjin.IsReadOnly = false; this.jisuanbanjing.IsEnabled = true;
                    this.huanhe1.IsReadOnly = false; this.huanhe2.IsReadOnly = false;
                    this.zongdianliceng.IsReadOnly = false;
                    this.quancang.IsReadOnly = true; this.jisuanquancang.IsEnabled = false;
                    break;
                case 3:
                    this.quxianbanjin.IsReadOnly = true; this.jisuanbanjing.IsEnabled = false;
                    this.huanhe1.IsReadOnly = true; this.huanhe2.IsReadOnly = true;
                    this.zongdianliceng.IsReadOnly = true;
                    this.quancang.IsReadOnly = true; this.jisuanquancang.IsEnabled = false;
                    break;
            }
            // While editing is locked, the fields above stay read-only whatever the method.
            if (!this.bianji)
            {
                this.quxianbanjin.IsReadOnly = true; this.jisuanbanjing.IsEnabled = false;
                this.huanhe1.IsReadOnly = true; this.huanhe2.IsReadOnly = true;
                this.zongxinliceng.IsReadOnly = true;
                this.zongdianliceng.IsReadOnly = true;
                this.quancang.IsReadOnly = true; this.jisuanquancang.IsEnabled = false;
            }
        }

        /// <summary>
        /// Replaces column 2's binding so that the row property A is shown through the converter
        /// chosen by Jiaosuoyin: 0 uses Jiaoduzuanhua, 1 Doublezuanhua5, and any other value
        /// Huzuanhua. A new Binding is built each time because WPF rejects changes to a Binding
        /// that is already in use. TwoWay and NotifyOnSourceUpdated make a cell edit write A back
        /// and raise SourceUpdated for Zengsijisuan_SourceUpdated.
        /// </summary>
        private void jiaodanwei_SelectionChanged()
        {
            Jiansen jiansen = (Jiansen)this.DataContext;
            Binding xiangguanz = new Binding();
            xiangguanz.Path = new PropertyPath("A");
            if (jiansen.Jiaosuoyin == 0) xiangguanz.Converter = new Jiaoduzuanhua();
            else if (jiansen.Jiaosuoyin == 1) xiangguanz.Converter = new Doublezuanhua5();
            else xiangguanz.Converter = new Huzuanhua();
            xiangguanz.NotifyOnSourceUpdated = true;
            xiangguanz.Mode = BindingMode.TwoWay;
            ((DataGridBoundColumn)this.biao.Columns[2]).Binding = xiangguanz;
        }

        /// <summary>
        /// Same rebuild for the a text box, keyed by Jiaoxingsisuoyin and using Doublezuanhua6 for
        /// index 1. No Mode is set, so TextBox.Text's default TwoWay applies; NotifyOnSourceUpdated
        /// routes its edits to Zengsijisuan_SourceUpdated.
        /// </summary>
        private void Jiaoxingsisuoyin_SelectionChanged()
        {
            Jiansen jiansen = (Jiansen)this.DataContext;
            Binding xiangguanz = new Binding();
            xiangguanz.Path = new PropertyPath("A");

            if (jiansen.Jiaoxingsisuoyin == 0) xiangguanz.Converter = new Jiaoduzuanhua();
            else if (jiansen.Jiaoxingsisuoyin == 1) xiangguanz.Converter = new Doublezuanhua6();
            else xiangguanz.Converter = new Huzuanhua();
            xiangguanz.NotifyOnSourceUpdated = true;
            this.a.SetBinding(TextBox.TextProperty, xiangguanz);
        }

        #region 窗体事件

        /// <summary>
        /// Callback given to huanyuan in Sezisuju. isqianjin selects which name on the record is
        /// read: Ming1 when true, Ming2 otherwise. When the record's Lei is a Jiansen and the name
        /// is Jiaosuoyin or Jiaoxingsisuoyin, the matching converter binding is rebuilt, because
        /// the converter lives in the binding rather than in the model. The status text is
        /// refreshed for every record.
        /// </summary>
        void huanyuan_Gengxinhuanyuan(Boolean isqianjin, Huanyuans.Huanyuanzi zi)
        {
            Jiansen jiansen = (Jiansen)this.DataContext;
            if (zi.Lei is Jiansen)
            {
                string ziming;
                if (isqianjin) ziming = (string)zi.Ming1;
                else ziming = (string)zi.Ming2;
                if (ziming == "Jiaosuoyin")
                {
                    this.jiaodanwei_SelectionChanged();
                }
                else if (ziming == "Jiaoxingsisuoyin")
                {
                    this.Jiaoxingsisuoyin_SelectionChanged();
                }
            }
            this.zuangtai.Suomingzifu = jiansen.Suoming;
        }

        /// <summary>
        /// Turns a bound edit into a history step, but only while the static Huanyuan.Getgengxin()
        /// returns true. The edited property's name comes from the binding path, the edit is
        /// recorded with Zi on the bound item, and the name then decides the follow-up; each branch
        /// closes the step opened here.
        /// </summary>
        private void Zengsijisuan_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            if (Huanyuans.Huanyuan.Getgengxin())
            {
                FrameworkElement yuan = (FrameworkElement)e.TargetObject;
                BindingExpression daibind = yuan.GetBindingExpression(e.Property);
                // For the angle column the path is A, which matches none of the named branches
                // below, so an angle edit falls to the final else and resets Jisuan.
                string ziming = daibind.ParentBinding.Path.Path;
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(daibind.DataItem, ziming);

                Jiansen jiansen = (Jiansen)this.DataContext;
                this.issujugaibian = true;
                // Xian and Bianhao edits record Jisuan with the same value as old and new, so the
                // calculation state stays as it is.
                if (ziming == "Xian" || ziming == "Bianhao")
                {
                    huanyuan.Bu(jiansen, "Jisuan", jiansen.Jisuan, jiansen.Jisuan);
                    huanyuan.Jiesubaocuen();
                }
                else if (ziming == "Jiaofangsisuoyin")
                {
                    jiansen.Jiaofangsisuoyingaibian(huanyuan);
                    huanyuan.Jiesubaocuen();
                    this.Jisuan = jiansen.Jisuan;
                    this.zuangtai.Suomingzifu = jiansen.Suoming;
                }
                else if (ziming == "Jiaosuoyin")
                {
                    this.jiaodanwei_SelectionChanged();
                    huanyuan.Jiesubaocuen();
                }
                else if (ziming == "Jiaoxingsisuoyin")
                {
                    this.Jiaoxingsisuoyin_SelectionChanged();
                    huanyuan.Jiesubaocuen();
                }
                else
                {
                    // Any other edit resets the calculation state. The reset to 0 is recorded
                    // first, with 0 as new and the current Jisuan as old, and is then applied
                    // through the setter so Hangxiansi switches back to the input view. For
                    // example, editing a bound field not named above while Jisuan is 1 records 1
                    // to 0 and hides result columns 3 to 6.
                    huanyuan.Bu(jiansen, "Jisuan", 0, jiansen.Jisuan);
                    huanyuan.Jiesubaocuen();
                    this.Jisuan = 0;
                    this.zuangtai.Suomingzifu = jiansen.Suoming;
                }
            }

        }

        /// <summary>
        /// Writes the cache field directly instead of going through Jisuan. The model is therefore
        /// not written, and Hangxiansi runs even when Jisuan is unchanged, which a new method or
        /// zixian choice needs because it changes the layout without touching Jisuan.
        /// </summary>
        private void jisuanfangsi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.jisuan = ((Jiansen)this.Suju).Jisuan;
            this.Hangxiansi();
        }

        /// <summary>
        /// Runs when biao creates a new row: the model initialises it with huanyuan, the document
        /// is marked changed, and Jisuan becomes 0, first in the model and then through the setter,
        /// which runs Hangxiansi if the cache was not already 0.
        /// </summary>
        private void Sujubiao_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            Jiansen jiansen = (Jiansen)this.DataContext;
            jiansen.Hangjixinhang(huanyuan, (Jiansenhang)e.NewItem);
            this.issujugaibian = true;
            this.Jisuan = jiansen.Jisuan = 0;
        }

        /// <summary>
        /// Obtains the dialog from Xiangmuji by the assembly-qualified name of Quxianbanjingzengsi
        /// and prepares its model: Xuanxiangsuoyin is set to 0 and Xiancang to twice Jiange, so a
        /// Jiange of 10 gives 20.
        /// </summary>
        private void jisuanbanjin_Click(object sender, RoutedEventArgs e)
        {
            QuxianbanjingzengsiW dlg = (QuxianbanjingzengsiW)Xiangmuji.Xiangmu(typeof(Quxianbanjingzengsi).AssemblyQualifiedName);
            Quxianbanjingzengsi zhuangtaifs = (Quxianbanjingzengsi)dlg.DataContext;
            zhuangtaifs.Xuanxiangsuoyin = 0;
            Jiansen jiansen = (Jiansen)this.Suju;
            zhuangtaifs.Xiancang = jiansen.Jiange * 2;
            // On a true result, only a changed R is applied: the new R and the reset of Jisuan to
            // 0 go into one history step before the values are assigned, so one Undo restores
            // both.
            if (dlg.ShowDialog() == true)
            {
                double x = zhuangtaifs.R;
                if (jiansen.R != x)
                {
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(jiansen, "R", x, jiansen.R);
                    huanyuan.Bu(jiansen, "Jisuan", 0, jiansen.Jisuan);
                    huanyuan.Jiesubaocuen();

                    // After the model is updated, this.Jisuan = 0 brings the cache and the layout
                    // back to the input view.
                    jiansen.R = x;
                    this.Jisuan = 0;
                    this.issujugaibian = true;
                }
            }
        }

        /// <summary>
        /// Same flow as jisuanbanjin_Click, but for L: the dialog's model is loaded with the
        /// document's R, L1, L2 and A, and on a true result a changed L is recorded with a reset of
        /// Jisuan to 0 and then assigned.
        /// </summary>
        private void jisuanquancang_Click(object sender, RoutedEventArgs e)
        {
            QuxianquancangW dlg = (QuxianquancangW)Xiangmuji.Xiangmu(typeof(Quxianquancang).AssemblyQualifiedName);
            Quxianquancang zhuangtaifs = (Quxianquancang)dlg.DataContext;
            zhuangtaifs.R = ((Jiansen)this.Suju).R; zhuangtaifs.L1 = ((Jiansen)this.Suju).L1;
            zhuangtaifs.L2 = ((Jiansen)this.Suju).L2; zhuangtaifs.A = ((Jiansen)this.Suju).A;
            if (dlg.ShowDialog() == true)
            {
                Jiansen jiansen = (Jiansen)this.Suju;
                double x = zhuangtaifs.L;
                if (jiansen.L != x)
                {
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(jiansen, "L", x, jiansen.L);
                    huanyuan.Bu(jiansen, "Jisuan", 0, jiansen.Jisuan);
                    huanyuan.Jiesubaocuen();

                    jiansen.L = x;
                    this.Jisuan = 0;
                    this.issujugaibian = true;
                }
            }
        }
        /// <summary>
        /// Shows HuanhexuanquW modally; its dialog result is not used.
        /// </summary>
        private void xuanqul1_Click(object sender, RoutedEventArgs e)
        {
            HuanhexuanquW huanhexuanquW = new HuanhexuanquW();
            huanhexuanquW.ShowDialog();
        }
        #endregion
    }
}

/*
 * A WPF user control that edits a curve's offset data (a Zengsiculi held as DataContext) through a
 * few parameter fields and a row grid named biao, and keeps undo/redo, a data-changed flag and a
 * status line in step with each edit. Every editing command first asks its CanExecute handler,
 * which combines the Bianji edit flag, Laiyuan and Xinxi.R(). It then calls a Zengsiculi method
 * with the shared Huanyuan, sets issujugaibian and copies Suoming into the status. Direct binding
 * edits reach Zengsijisuan_SourceUpdated, and undo or redo reaches huanyuan_Gengxinhuanyuan; both
 * choose the same recalculation by property name. Sezisuju must run, and Setzuangtai and Yeji must
 * be set, before any command is used.
 */
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Wpfs.Huanyuans;
using Torsaro.Xianlus.Xlyhs;

namespace Torsaro.Xianlus.Quxians
{
    /// <summary>
    /// Zengsiculic.xaml 的交互逻辑
    /// </summary>
    public partial class ZengsiculiC : System.Windows.Controls.UserControl, Lys.Jiekou.ILyxiangmu
    {
        /// <summary>
        /// Undo/redo store for this control, created anew by each Sezisuju call; every edit handler
        /// passes it into the Zengsiculi method that changes the data.
        /// </summary>
        private Wpfs.Huanyuans.Huanyuan huanyuan;
        /// <summary>
        /// Status target shared with the owner; handlers write the current Suoming into
        /// Suomingzifu, so Setzuangtai must run before the first edit.
        /// </summary>
        private Lys.Zuangtai zuangtai;
        /// <summary>
        /// Backing field for Bianji; it starts true, and the setter only touches the controls when
        /// the value actually changes.
        /// </summary>
        private bool bianji = true;
        /// <summary>
        /// Set to true by every handler that changes data or the edit password; only the
        /// Issujugaibian setter sets it back.
        /// </summary>
        private bool issujugaibian = false;
        /// <summary>
        /// Tab host supplied through Yeji; daocusuju_Executed adds its new tab here and hands the
        /// same host on to the new item.
        /// </summary>
        private System.Windows.Controls.TabControl yeji;

        /// <summary>
        /// 正矢曲线设计
        /// </summary>
        internal ZengsiculiC()
        {

            // Subscribed before InitializeComponent so that the handler is in place for bindings
            // that raise SourceUpdated, which WPF only does for bindings with
            // NotifyOnSourceUpdated set.
            SourceUpdated += Zengsijisuan_SourceUpdated;
            InitializeComponent();
            // cisu is a named XAML element, assigned only inside InitializeComponent, so this
            // subscription has to come after that call.
            cisu.SelectionChanged += jisuanfangsi_SelectionChanged;

            // Import and print are bound on the control itself, so they work wherever focus is
            // inside it.
            CommandBindings.Add(new CommandBinding(Xlyh.MDaocusuju, daocusuju_Executed));
            CommandBinding cb = new CommandBinding(
                ApplicationCommands.Print, dayin_Executed, zuce_CanExecute);
            CommandBindings.Add(cb);

            // The row, clear, print, export, column-fill and paste commands are bound on the grid,
            // so they are handled only when the command is routed through biao.
            cb = new CommandBinding(
                 Wpfs.Cs.Dg.MCaruhang, biaocaruzengsihang_Executed, biaocaruzengsihang_CanExecute);
            biao.CommandBindings.Add(cb);

            cb = new CommandBinding(
                 Zengsibiao.MCarufusihang, biaocarufusihang_Executed, biaocarufusihang_CanExecute);
            biao.CommandBindings.Add(cb);

            cb = new CommandBinding(
                 Wpfs.Cs.Dg.MSancuhang, biaosancuhang_Executed, biaosancuhang_CanExecute);
            biao.CommandBindings.Add(cb);

            cb = new CommandBinding(
                 Wpfs.Cs.Dg.MQingcu, biaoqingcu_Executed, biaoqingcu_CanExecute);
            biao.CommandBindings.Add(cb);

            cb = new CommandBinding(
                 Zengsibiao.MSancufusihang, biaosancufusihang_Executed, biaosancufusihang_CanExecute);
            biao.CommandBindings.Add(cb);

            cb = new CommandBinding(
               Zengsibiao.MQingcufusihang, biaoqingcufusihang_Executed, biaoqingcufusihang_CanExecute);
            biao.CommandBindings.Add(cb);

            cb = new CommandBinding(
               Wpfs.Cs.Dg.MDayin, biaodayin_Executed, zuce_CanExecute);
            biao.CommandBindings.Add(cb);

            cb = new CommandBinding(
               Wpfs.Cs.Dg.MDaocuExcel, biaodaocuXml_Executed, zuce_CanExecute);
            biao.CommandBindings.Add(cb);

            cb = new CommandBinding(
               Wpfs.Cs.Dg.MDayinkongbiao, biaodayinkongbiao_Executed, zuce_CanExecute);
            biao.CommandBindings.Add(cb);

            cb = new CommandBinding(
              Wpfs.Cs.Dg.MLiexiangdeng, biaoLiexiangdeng_Executed, biaoLiexiangdeng_CanExecute);
            biao.CommandBindings.Add(cb);

            // Undo and Redo are bound at control level so the parameter fields and the grid share
            // one history in huanyuan.
            cb = new CommandBinding(ApplicationCommands.Undo,
              Undo_Executed, Undo_CanExecute);
            this.CommandBindings.Add(cb);

            cb = new CommandBinding(ApplicationCommands.Redo,
              Redo_Executed, Redo_CanExecute);
            this.CommandBindings.Add(cb);


            cb = new CommandBinding(ApplicationCommands.Paste,
                biaoZantie_Executed, biaoZantie_CanExecute);
            biao.CommandBindings.Add(cb);

            this.CommandBindings.Add(new CommandBinding(
                         Xlyh.MBianji, bianji_Executed, bianji_CanExecute));

            this.CommandBindings.Add(new CommandBinding(
                         Xlyh.MGaibianjimima, gaibianjimima_Executed, gaibianjimima_CanExecute));
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void daocusuju_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Daorusuju builds a separate project item from the current data; it must be a
            // UserControl, because the two casts below assume it.
            Zengsiculi jisuansuju = (Zengsiculi)DataContext;
            Lys.Jiekou.ILyxiangmu xiangmu = jisuansuju.Daorusuju();
            // A new TabItem's Width and Height are NaN, so copying them leaves the imported
            // control auto-sized inside the tab.
            System.Windows.Controls.TabItem ti = new System.Windows.Controls.TabItem();
            ti.Header = "正矢数据处理";
            ((System.Windows.Controls.UserControl)xiangmu).Width = ti.Width;
            ((System.Windows.Controls.UserControl)xiangmu).Height = ti.Height;
            // The new item gets the same tab host and status object as this control, so it can
            // open tabs and report names in the same way.
            xiangmu.Yeji = this.yeji;
            xiangmu.Setzuangtai(this.zuangtai);
            ti.Content = xiangmu;
            // Selecting the new tab right after adding it brings the imported result to the front.
            yeji.Items.Add(ti);
            yeji.SelectedItem = ti;
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Lys.Dayins.A4dayin dayin = new Lys.Dayins.A4dayin();
            // quanbu is false, so sections whose Expander is collapsed on screen print only their
            // title (see Jiazhankaibiaoti).
            Dayin(dayin, false);
            dayin.Dayin();
        }
        /// <summary>
        /// 插整拨量计算表行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaocaruzengsihang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsiculi suju = (Zengsiculi)DataContext;
            // Each grid edit below follows the same order: the data method records into huanyuan,
            // then issujugaibian is set, then the status takes the new Suoming.
            suju.Hangjicaruzengsihang(biao.SelectedCells,huanyuan);
            issujugaibian = true;
            zuangtai.Suomingzifu = suju.Suoming;
        }
        /// <summary>
        /// 插计算表行判断
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaocaruzengsihang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // CanExecuteRoutedEventArgs.CanExecute starts false, so when Bianji is off or
            // Xinxi.R() is false the command stays disabled.
            if (Bianji && Xinxi.R())
            {
                // Row insertion also needs Laiyuan to be nonzero; Sezisuju turns editing off for
                // Laiyuan == 0 data.
                e.CanExecute = ((Zengsiculi)Suju).Laiyuan != 0 && ((Zengsiculi)Suju).Hangjikecaruzengsihang(biao.SelectedCells);
            }
        }

        /// <summary>
        /// 计算表插补量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaocarufusihang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsiculi suju = (Zengsiculi)DataContext;
            suju.Hangjicarufusihang(biao.SelectedCells,huanyuan);
            issujugaibian = true;
            zuangtai.Suomingzifu = suju.Suoming;
        }
        /// <summary>
        /// 插计算表行判断
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaocarufusihang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Xinxi.R())
            {
                // Same result as the whole-row insert test, with Bianji moved inside the Xinxi.R()
                // guard; short-circuiting stops before the selection check once any earlier term
                // is false.
                e.CanExecute = Bianji && ((Zengsiculi)Suju).Laiyuan != 0 && ((Zengsiculi)Suju).Hangjikecarufusihang(biao.SelectedCells);
            }
        }
        /// <summary>
        /// 删除计算表行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaosancuhang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsiculi suju = (Zengsiculi)DataContext;
            suju.Hangjisancuhang(biao.SelectedCells, huanyuan);
            issujugaibian = true;
            // Setting CanUserAddRows off and back on makes the grid drop and recreate its new-item
            // placeholder row after rows were removed from the items.
            biao.CanUserAddRows = false;
            biao.CanUserAddRows = true;
            zuangtai.Suomingzifu = suju.Suoming;
        }
        /// <summary>
        /// 删除计算表行判断
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaosancuhang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Xinxi.R())
            {
                // Deletion needs edit mode, nonzero Laiyuan and Hangjikesancuhang's approval of
                // the current cell selection.
                e.CanExecute = Bianji && ((Zengsiculi)Suju).Laiyuan != 0 && ((Zengsiculi)Suju).Hangjikesancuhang(biao.SelectedCells);
            }
        }
        /// <summary>
        /// 清除计算表行插补量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaosancufusihang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsiculi suju = (Zengsiculi)DataContext;
            suju.Hangjisancufusi(biao.SelectedCells, huanyuan);
            issujugaibian = true;
            biao.CanUserAddRows = false;
            biao.CanUserAddRows = true;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        /// <summary>
        /// 清除计算表插补量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaosancufusihang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Zengsiculi suju = (Zengsiculi)DataContext;
            // Enabled from Bianji, a nonzero Laiyuan and Hangjikesancufisi alone; Xinxi.R() takes
            // no part in this test.
            e.CanExecute = Bianji && ((Zengsiculi)Suju).Laiyuan != 0 && suju.Hangjikesancufisi(biao.SelectedCells);
        }

        /// <summary>
        /// 计算表全部补量插计算表量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaoqingcufusihang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsiculi suju = (Zengsiculi)DataContext;
            // Acts on the whole table rather than on biao.SelectedCells, so no selection is
            // passed.
            suju.Hangjiqingcufusi(huanyuan);
            issujugaibian = true;
            biao.CanUserAddRows = false;
            biao.CanUserAddRows = true;
            zuangtai.Suomingzifu = suju.Suoming;
        }
        /// <summary>
        /// 计算表全部补量插计算表量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaoqingcufusihang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Zengsiculi suju = (Zengsiculi)DataContext;
            // The enabling test here is Hangjisiqingcufisi, which takes no selection, matching the
            // whole-table action above.
            e.CanExecute = Bianji && ((Zengsiculi)Suju).Laiyuan != 0 && suju.Hangjisiqingcufisi();
        }

        /// <summary>
        /// 计算表清除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaoqingcu_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Only a Yes answer clears the data; No leaves both the data and issujugaibian
            // untouched.
            if (MessageBox.Show("是否清除计算表数据", "清除", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                Zengsiculi suju = (Zengsiculi)DataContext;
                suju.Hangjiqingcu(huanyuan);
                issujugaibian = true;
                biao.CanUserAddRows = false;
                biao.CanUserAddRows = true;
                zuangtai.Suomingzifu = suju.Suoming;
            }
        }
        /// <summary>
        /// 计算表清除判断
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaoqingcu_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {

            // An empty grid (Items.Count of 0) disables clearing, and Xinxi.R() is called only
            // after every cheaper test has passed.
            e.CanExecute = Bianji && ((Zengsiculi)Suju).Laiyuan != 0 && biao.Items.Count > 0 && Xinxi.R();
        }

        /// <summary>
        /// 计算表打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaodayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Xinxi.Siyong("j");
            Lys.Dayins.A4dayin dayin = new Lys.Dayins.A4dayin();
            // zuo is the left margin and you the x of the right margin edge, so you - zuo is the
            // printable width the table is stretched to.
            double zuo = dayin.Yebian.Left;
            double you = Lys.Dayins.A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            dayin.Jiabiao(biao, zuo, you - zuo, false);
            dayin.Dayin();
        }

        /// <summary>
        /// 计算表打印空表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaodayinkongbiao_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Lys.Dayins.A4dayin dayin = new Lys.Dayins.A4dayin();
            double zuo = dayin.Yebian.Left;
            double you = Lys.Dayins.A4dayin.Yecicuen.Width - dayin.Yebian.Right;

            // Prints the grid's layout without its data, using the same printable width as
            // biaodayin_Executed.
            dayin.Jiakongbiao(biao, zuo, you - zuo,false,18);
            dayin.Dayin();
        }

        /// <summary>
        /// 到处到Xml
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaodaocuXml_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Wpfs.Excels.DataGridXml Gonggongzhuangshili = new Wpfs.Excels.DataGridXml();
            // Writes the grid's columns and rows into the Xml workbook, then Sengcengwenjian
            // produces the file.
            Gonggongzhuangshili.Jiabiao(biao, true);
            Gonggongzhuangshili.Sengcengwenjian("示例作者", "曲线正矢计算");
        }

        /// <summary>
        /// 布尔变量带入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zuce_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Shared by print, table print, empty-table print and export; they are enabled exactly
            // when Xinxi.R() returns true, regardless of Bianji.
            e.CanExecute =  Xinxi.R();
        }

        /// <summary>
        /// 列表布尔变量带入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaoLiexiangdeng_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Column fill needs edit mode and biao.CanLiexiangdeng, which depends on the grid's
            // own selection state.
            e.CanExecute = Bianji && biao.CanLiexiangdeng;
        }

        /// <summary>
        /// 列相等
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaoLiexiangdeng_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsiculi sujuu = (Zengsiculi)DataContext;
            // The column fill and the recalculation that follows are bracketed by one
            // Kaisibaocuen/Jiesubaocuen pair, like the other multi-step edits.
            huanyuan.Kaisibaocuen();
            System.Windows.Controls.DataGridColumn lie = biao.Liexiandeng(huanyuan);
            // The column's ClipboardContentBinding must be a Binding. Any other BindingBase fails
            // the cast, and a null binding throws on .Path. As with a single edit, every column but
            // the computed Siliangzengsi triggers Zigaibian.
            if (((System.Windows.Data.Binding)(lie.ClipboardContentBinding)).Path.Path != "Siliangzengsi")
            {
                sujuu.Zigaibian();
            }
            huanyuan.Jiesubaocuen();
            issujugaibian = true;
            zuangtai.Suomingzifu = sujuu.Suoming;
        }

        /// <summary>
        /// 撤销可用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Undo is offered only in edit mode and only while huanyuan has a step to go back to.
            e.CanExecute = Bianji && huanyuan.Ishoutui;
        }
        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Houtui replays the stored change; the recalculation is done in
            // huanyuan_Gengxinhuanyuan with isqianjin false.
            huanyuan.Houtui();
            issujugaibian = true;
        }
        /// <summary>
        /// 重做可用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Bianji && huanyuan.Isqianjin;
        }
        /// <summary>
        /// 重做
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Qianjin reapplies a step, and the callback then reads Ming1 instead of Ming2.
            huanyuan.Qianjin();
            issujugaibian = true;
        }



        /// <summary>
        /// 粘贴可用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaoZantie_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Paste needs edit mode and biao.CanZantie, which is worked out by the grid.
            e.CanExecute = Bianji && biao.CanZantie;
        }
        /// <summary>
        /// 粘贴
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void biaoZantie_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Zengsiculi sujuu = (Zengsiculi)DataContext;
            huanyuan.Kaisibaocuen();
            biao.Zantie(huanyuan);
            // Pasted cells may touch any column, so the full recalculation Zigaibian runs
            // unconditionally, inside the same bracket as the paste.
            sujuu.Zigaibian();
            huanyuan.Jiesubaocuen();
            issujugaibian = true;
        }

        private void bianji_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Unlocking is offered only while editing is off and Laiyuan is not -1, so data with
            // Laiyuan of -1 can never be switched to edit mode here.
            e.CanExecute = !Bianji && ((Zengsiculi)DataContext).Laiyuan != -1 && Xinxi.R();
        }

        private void bianji_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The password dialog is given the stored Bianjizifu; its Fuhe result becomes the new
            // edit state only when the dialog returns true.
            Wpfs.W.MimaF mima = new Wpfs.W.MimaF((DataContext as Zengsiculi).Bianjizifu);
            if (mima.ShowDialog() == true)
            {
                Bianji = mima.Fuhe;
            }
        }

        private void gaibianjimima_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Changing the password needs edit mode already on, the same Laiyuan != -1 rule and
            // Xinxi.R().
            e.CanExecute = Bianji && ((Zengsiculi)DataContext).Laiyuan != -1 && Xinxi.R();
        }

        private void gaibianjimima_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Built without a stored password, this dialog collects a new one; a confirmed value
            // replaces Bianjizifu and marks the data as changed.
            Wpfs.W.MimaF mima = new Wpfs.W.MimaF();
            if (mima.ShowDialog() == true)
            {
                (DataContext as Zengsiculi).Bianjizifu = mima.Mima;
                issujugaibian = true;
            }
        }
        #region 接口实现
        public System.Windows.Controls.Menu Menu
        {
            get
            {
                // FindResource throws when the key is not found, so the control's resources must
                // define zensiculimenu.
                return (System.Windows.Controls.Menu)FindResource("zensiculimenu");
            }
        }

        /// <summary>
        /// 编辑状态
        /// </summary>
        public bool Bianji
        {
            get
            {
                return bianji;
            }
            set
            {
                // Controls follow the flag: cisu is enabled and jiange, qisibianhao and biao are
                // writable exactly when Bianji is true.
                if (bianji != value)
                {
                    bool zhi2 = !value;
                    cisu.IsEnabled = value;
                    jiange.IsReadOnly = zhi2;
                    qisibianhao.IsReadOnly = zhi2;
                    biao.IsReadOnly = zhi2;
                }
                // The field is written even when unchanged, which does nothing and keeps the
                // setter simple.
                bianji = value;
            }
        }


        public Lys.Jiekou.ILuyingsuju Suju
        {
            get
            {
                // Reads DataContext, so it is null until Sezisuju has run; the CanExecute handlers
                // that cast it and read Laiyuan rely on data being set first.
                return (Lys.Jiekou.ILuyingsuju)this.DataContext;
            }
        }

        /// <summary>
        /// The owner can read this to see if anything changed and clear it through the setter.
        /// </summary>
        public bool Issujugaibian
        {
            get
            {
                return issujugaibian;
            }
            set
            {
                issujugaibian = value;
            }
        }

        /// <summary>
        /// Must be assigned before the import command runs, because daocusuju_Executed adds to this
        /// TabControl without a null test.
        /// </summary>
        public System.Windows.Controls.TabControl Yeji
        {
            get
            {
                return yeji;
            }
            set
            {
                yeji = value;
            }
        }
        /// <summary>
        /// 打印预览
        /// </summary>
        /// <param name="dayin"></param>
        /// <param name="quanbu"></param>
        public void Dayin(Lys.Dayins.A4dayin dayin, bool quanbu)
        {
            double zuo = dayin.Yebian.Left;
            double you = Lys.Dayins.A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            // The page is split into two columns 3 units apart around its centre: with a page
            // width of 800 and margins of 50, zuo is 50, you is 750, zhongz is 398.5, zhongy is
            // 401.5, and both zuocu and youcu are 348.5.
            double zhongz = Lys.Dayins.A4dayin.Yecicuen.Width / 2 - 1.5;
            double zhongy = Lys.Dayins.A4dayin.Yecicuen.Width / 2 + 1.5;
            double zuocu = zhongz - zuo;
            double youcu = you - zhongy;

            // Each section prints its title, and its rows only when the section is expanded or
            // quanbu asks for everything.
            if (Jiazhankaibiaoti(dayin, yizi, quanbu, zuo))
            {
                Jiacansuhang(dayin, jisuanfangsiming, jisuanfangsit, jisuanfangsib, cisu.Text, zuo, zuocu, zhongy, youcu);
            }

            if (Jiazhankaibiaoti(dayin, quxiangcansu, quanbu, zuo))
            {
                Jiacansuhang(dayin, jiangeming, jianget, jiangeb, jiange.Text, zuo, zuocu, zhongy, youcu);
                Jiacansuhang(dayin, qisibianhaoming, qisibianhaot, qisibianhaob, qisibianhao.Text, zuo, zuocu, zhongy, youcu);
                Jiacansuhang(dayin, siliangming, siliangt, siliangb, siliang.Text, zuo, zuocu, zhongy, youcu);
                Jiacansuhang(dayin, jihuaming, jihuat, jihuab, jihua.Text, zuo, zuocu, zhongy, youcu);
            }

            // The table uses the full printable width rather than the two-column split used for
            // parameters.
            if (Jiazhankaibiaoti(dayin, jisuanbiao, quanbu, zuo))
            {
                dayin.Jiabiao(biao, zuo, you - zuo, false);
            }
        }

        /// <summary>
        /// 打印分组标题，返回该组是否展开
        /// </summary>
        private bool Jiazhankaibiaoti(Lys.Dayins.A4dayin dayin, System.Windows.Controls.Expander yuan, bool quanbu, double zuo)
        {
            // A fresh Expander is printed instead of the on-screen one, so the live control is not
            // moved out of its place in the visual tree.
            System.Windows.Controls.Expander biaoti = new System.Windows.Controls.Expander();
            biaoti.Header = yuan.Header;
            biaoti.IsExpanded = quanbu || yuan.IsExpanded;
            dayin.Siyongkuai(22);
            dayin.Jiayuansu(zuo, dayin.Y, biaoti);
            // Returns the same value used for IsExpanded, so the printed arrow matches whether the
            // section's content follows.
            return quanbu || yuan.IsExpanded;
        }

        /// <summary>
        /// 打印一行参数（名称与数值）
        /// </summary>
        private void Jiacansuhang(Lys.Dayins.A4dayin dayin, System.Windows.Controls.Border ming, System.Windows.Controls.TextBlock mingwenzi, System.Windows.Controls.Border zhikuang, string zhi, double zuo, double zuocu, double zhongy, double youcu)
        {
            // The on-screen heights and border thicknesses are reused, so printed cells match the
            // form; name and value share dayin.Y and sit in one row.
            dayin.Siyongkuai(ming.ActualHeight);
            dayin.Jiage(mingwenzi.Text, zuo, dayin.Y, zuocu, ming.ActualHeight, ming.BorderThickness);
            dayin.Jiage(zhi, zhongy, dayin.Y, youcu, zhikuang.ActualHeight, zhikuang.BorderThickness);
        }
        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="zuangtai"></param>
        public void Setzuangtai(Lys.Zuangtai zuangtai)
        {
            // Only stores the reference; every later status write goes through this object.
            this.zuangtai = zuangtai;
        }
        /// <summary>
        /// 显示名
        /// </summary>
        public string Suoming
        {
            get
            {
                return ((Zengsiculi)DataContext).Suoming;
            }
        }

        #endregion

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="suju"></param>
        internal void Sezisuju(Zengsiculi suju)
        {
            // Zigaibian runs before the data becomes the DataContext, so the bound controls show
            // values that have already been recalculated.
            suju.Zigaibian();
            // Data with Laiyuan == 0 starts read-only, and its table commands also stay off
            // because they require a nonzero Laiyuan.
            if (suju.Laiyuan == 0)
            {
                Bianji = false;
            }
            this.DataContext = suju;
            // A new history is created per data set, so undo cannot step back into a previously
            // loaded object; its callback is huanyuan_Gengxinhuanyuan.
            huanyuan = new Wpfs.Huanyuans.Huanyuan(6, huanyuan_Gengxinhuanyuan);
            // Needs the new DataContext, so it must come after the assignment above.
            Hangxiansi();
            issujugaibian = true;
            // This last assignment decides the starting edit state: on only when Bianjizifu equals
            // the empty string, otherwise bianji_Executed's password dialog has to unlock it.
            Bianji = suju.Bianjizifu == "";
        }

        private void Hangxiansi()
        {
            Zengsiculi suju = (Zengsiculi)DataContext;
            // Columns 3 and 4 follow Cisu: for d both are hidden, for F only column 3 shows, and
            // for any other value both show; the grid needs at least five columns.
            if (suju.Cisu == Cisu.d)
            {
                biao.Columns[3].Visibility = System.Windows.Visibility.Collapsed;
                biao.Columns[4].Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (suju.Cisu == Cisu.F)
            {
                biao.Columns[3].Visibility = System.Windows.Visibility.Visible;
                biao.Columns[4].Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                biao.Columns[3].Visibility = System.Windows.Visibility.Visible;
                biao.Columns[4].Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Called by huanyuan after an undo or redo step, with isqianjin telling which of the
        /// step's two stored property names applies.
        /// </summary>
        private void huanyuan_Gengxinhuanyuan(bool isqianjin,Wpfs.Huanyuans.Huanyuanzi zi)
        {
            Zengsiculi suju = (Zengsiculi)DataContext;
            // Changes on the parent object repeat the choice made in Zengsijisuan_SourceUpdated:
            // Cisu reruns Zigaibian and Qisibianhao reruns Qisibianhaogaibian.
            if (zi.Lei is Zengsiculi)
            {
                string tiaojian;
                if (isqianjin)
                {
                    tiaojian = (string)zi.Ming1;
                }
                else
                {
                    tiaojian = (string)zi.Ming2;
                }
                if (tiaojian == "Cisu")
                {
                    suju.Zigaibian();
                }
                if (tiaojian == "Qisibianhao")
                {
                    suju.Qisibianhaogaibian();
                }
            }
            else if (zi.Lei is Zengsiculihang)
            {
                string tiaojian;
                if (isqianjin)
                {
                    tiaojian = (string)zi.Ming1;
                }
                else
                {
                    tiaojian = (string)zi.Ming2;
                }
                // On a row, every property except the computed Siliangzengsi reruns the full
                // calculation, as in a direct edit.
                if (tiaojian!= "Siliangzengsi")
                {
                    suju.Zigaibian();
                }
            }
            else if ((object)zi.Lei == (object)suju.Hangji)
            {
                // A step whose target is the row collection itself is followed by re-sorting the
                // rows.
                suju.Hangjipaixu();
            }
            // Unlike the early returns in Zengsijisuan_SourceUpdated, every undo or redo ends by
            // refreshing the status text.
            zuangtai.Suomingzifu = suju.Suoming;
        }
        private void Zengsijisuan_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // Recording happens only when Huanyuan.Getgengxin() returns true; otherwise the update
            // passes without an undo record or recalculation.
            if (Wpfs.Huanyuans.Huanyuan.Getgengxin())
            {
                // TargetObject is cast to FrameworkElement, so a binding on a target of another
                // type would throw here.
                var element = (FrameworkElement)e.TargetObject;
                BindingExpression i = element.GetBindingExpression(e.Property);
                // The binding's path name is the property key used both for the undo record and
                // for choosing the recalculation below.
                string a = i.ParentBinding.Path.Path;
                // Every exit after this line calls Jiesubaocuen, so each Kaisibaocuen here is
                // always closed.
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(i.DataItem, a);

                Zengsiculi suju = (Zengsiculi)DataContext;
                issujugaibian = true;
                // Row edits other than Siliangzengsi and parent edits of Cisu or Qisibianhao
                // return early, which leaves zuangtai.Suomingzifu as it was.
                if (i.DataItem is Zengsiculihang)
                {
                    if (a != "Siliangzengsi")
                    {
                        suju.Zigaibian();
                        huanyuan.Jiesubaocuen();
                        return;
                    }
                }
                else
                {
                    if (a == "Cisu")
                    {
                        suju.Zigaibian();
                        huanyuan.Jiesubaocuen();
                        return;
                    }
                    if (a == "Qisibianhao")
                    {
                        suju.Qisibianhaogaibian();
                        huanyuan.Jiesubaocuen();
                        return;
                    }
                }
                // Reached by row Siliangzengsi edits and by parent properties other than Cisu and
                // Qisibianhao, which need no recalculation.
                huanyuan.Jiesubaocuen();
                zuangtai.Suomingzifu = suju.Suoming;
            }
        }

        private void jisuanfangsi_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Hangxiansi();
        }

        /// <summary>
        /// Runs when the grid creates a row from its placeholder; NewItem must be a Zengsiculihang,
        /// and Hangjixinhang receives huanyuan along with it.
        /// </summary>
        private void Sujubiao_InitializingNewItem(object sender, System.Windows.Controls.InitializingNewItemEventArgs e)
        {
            Zengsiculi suju = (Zengsiculi)DataContext;
            suju.Hangjixinhang(huanyuan,(Zengsiculihang)e.NewItem);
            issujugaibian = true;
        }
    }
}

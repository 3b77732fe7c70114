/*
 * Shows one Caogao object (the DataContext) for editing, with its inputs, a result section and a
 * row table named biao, and supports undo and printing. Setzuangtai and Setsuju must run before
 * any command handler runs, because the handlers write status text to zuangtai and record steps in
 * the huanyuan history that Setsuju creates. Handlers that record undo steps open a group with
 * Kaisibaocuen, record with Zi or Bu, and close it with Jiesubaocuen, so one user action undoes as
 * one step. The Jisuan property ties the data's Jisuan value to the visibility of the result
 * panels. The bianji flag gates most commands and sets the read-only state of the input controls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using System.IO;
using Torsaro.Xianlus.Xlyhs;
using Wpfs.Cs;
using Lys;
using Lys.Dayins;
using Wpfs.Huanyuans;
using Wpfs.W;
using Wpfs.Excels;

namespace Torsaro.Xianlus.Quxians {
    public partial class CaogaoC : UserControl, Lys.Jiekou.ILyxiangmu {
        /// <summary>
        /// Static, so every CaogaoC shares this one command object. Each instance handles it
        /// through the binding added in its own constructor, which runs caogaoxuanqu_Executed only
        /// while caogaoxuanqu_CanExecute allows it.
        /// </summary>
        public static RoutedUICommand MCaogaoxuanqu = new RoutedUICommand("超高选取", "MCaogaoxuanqu", typeof(CaogaoC));

        /// <summary>
        /// Starts true. Change it through Bianji, not directly, so that the input controls' enabled
        /// and read-only states follow it.
        /// </summary>
        private bool bianji = true;
        /// <summary>
        /// Created anew in each Setsuju call and null before the first one, so every handler that
        /// touches it needs Setsuju to have run.
        /// </summary>
        private Huanyuan huanyuan;
        /// <summary>
        /// Set only by Setzuangtai. Handlers write the data's Suoming text to it after each change.
        /// </summary>
        private Zuangtai zuangtai;
        /// <summary>
        /// Set to true by every data-changing handler and by Setsuju. Only the Issujugaibian setter
        /// clears it.
        /// </summary>
        private bool issujugaibian;
        /// <summary>
        /// -1 matches neither 0 nor 1, so the first assignment from Setsuju always runs the
        /// visibility branch of the Jisuan setter.
        /// </summary>
        private int jisuan = -1;

        // 初始化
        internal CaogaoC() {

            InitializeComponent();
            // SourceUpdated bubbles up from bound child elements, and WPF raises it only for
            // bindings marked NotifyOnSourceUpdated. The handler turns those edits into undo
            // steps.
            SourceUpdated += CaogaoC_SourceUpdated;

            // Shows or hides table column 5 whenever the calculation-mode selection changes.
            jisuanfangsi.SelectionChanged += jisuanfangsi_SelectionChanged;
            // *************** 菜单 *****************
            // 计算
            CommandBindings.Add(new CommandBinding(Xlyh.MJisuan, jisuan_Executed, jisuan_CanExecute));
            // 打印
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Print, dayin_Excuted, zuce_CanExecute));

            // 计算表
            CommandBinding b;
            // 删除行
            b = new CommandBinding(Dg.MSancuhang, biaosancuhang_Excuted, biaosancuhang_CanExecute);
            // These bindings sit on the grid, not on the control. They apply only when the command
            // routes through biao, that is, when its target is the grid or something inside it.
            biao.CommandBindings.Add(b);
            // 插入行
            b = new CommandBinding(Dg.MCaruhang, biaocaruhang_Excuted, biaosancuhang_CanExecute);
            // Inserting reuses the delete row's CanExecute, so both need an editable state,
            // Xinxi.R() and a selection in the grid.
            biao.CommandBindings.Add(b);
            // 清除
            b = new CommandBinding(Dg.MQingcu, biaoqingcu_Excuted, biaoqingcu_CanExecute);
            biao.CommandBindings.Add(b);
            // 打印
            b = new CommandBinding(Dg.MDayin, biaodayin_Executed, zuce_CanExecute);
            biao.CommandBindings.Add(b);
            // 导出
            b = new CommandBinding(Dg.MDaocuExcel, biaodaocuXml_Excuted, zuce_CanExecute);
            biao.CommandBindings.Add(b);
            // 打印空表，用于满足频域混响计算
            b = new CommandBinding(Dg.MDayinkongbiao, biaodayinkongbiao_Excuted, zuce_CanExecute);
            biao.CommandBindings.Add(b);

            // ****自定义命令
            // 曲线选取
            CommandBindings.Add(new CommandBinding(MCaogaoxuanqu, caogaoxuanqu_Executed, caogaoxuanqu_CanExecute));
            // 计算表列向等
            b = new CommandBinding(Dg.MLiexiangdeng, biaoLiexiangdeng_Executed, biaoLiexiangdeng_CanExecute);
            // Like the other grid bindings, column fill applies only while focus is inside biao.
            biao.CommandBindings.Add(b);


            // Undo and Redo are bound on the whole control and act on the huanyuan history.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, Undo_Executed, Undo_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute));

            // Paste is bound on the grid, so it goes through biao.Zantie and is recorded as one
            // undo group.
            b = new CommandBinding(ApplicationCommands.Paste, biaoZantie_Executed, biaoZantie_CanExecute);
            biao.CommandBindings.Add(b);

            // 编辑
            CommandBindings.Add(new CommandBinding(Xlyh.MBianji, bianji_Executed, bianji_CanExecute));
            // 修改编辑密码
            CommandBindings.Add(new CommandBinding(Xlyh.MGaibianjimima, gaibianjimima_Executed, gaibianjimima_CanExecute));
        }

        // ----------------------------------- 命令
        // ---------------菜单
        // 计算
        private void jisuan_Executed(object sender, ExecutedRoutedEventArgs e) {
            // When Xinxi.Siyong() returns false the handler returns before any undo group is
            // opened or any state is touched.
            if (!Xinxi.Siyong()) {
                return;
            }
            
            // This temporary status text is replaced by cg.Suoming at the end of the handler.
            zuangtai.Setsuoming("正在计算...");
            Caogao cg = (Caogao)this.DataContext;
            huanyuan.Kaisibaocuen();
            // Records Jisuan moving from its current value (0, given the CanExecute check) to 1.
            // The record is made before the assignment below, so undo restores the old value.
            huanyuan.Bu(cg, "Jisuan", 1, cg.Jisuan);
            huanyuan.Jiesubaocuen();
            // The setter shows the result panels and writes 1 through to cg.Jisuan.
            Jisuan = 1;
            issujugaibian = true;
            zuangtai.Suomingzifu = cg.Suoming;
        }
        private void jisuan_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            Caogao hj = (Caogao)this.DataContext;
            // Enabled only while editable, not yet calculated (Jisuan == 0) and Canjisuan() is
            // true. After a calculation it stays disabled until an edit resets Jisuan to 0.
            e.CanExecute = bianji && hj.Jisuan == 0 && hj.Canjisuan();
        }

        // 打印
        private void dayin_Excuted(object sender, ExecutedRoutedEventArgs e) {
            // Passing false prints each section expanded or collapsed as it is on screen.
            A4dayin d = new A4dayin();
            Dayin(d, false);
            d.Dayin();
        }

        // ---------------计算表
        private void biaocaruhang_Excuted(object sender, ExecutedRoutedEventArgs e) {
            Caogao hj = (Caogao)this.DataContext;
            // The huanyuan history is passed in, so Hangjicaruhang records its own step. Jisuan is
            // then read back from hj because the insert may have changed it there.
            hj.Hangjicaruhang(biao.SelectedCells, huanyuan);
            issujugaibian = true;
            // Assigning through the setter keeps the result panels in line with the data's Jisuan.
            Jisuan = hj.Jisuan;
            zuangtai.Suomingzifu = hj.Suoming;
        }
        // 删除行
        private void biaosancuhang_Excuted(object sender, ExecutedRoutedEventArgs e) {
            Caogao hj = (Caogao)this.DataContext;
            hj.Hangjisancuhang(biao.SelectedCells, huanyuan);
            issujugaibian = true;
            Jisuan = hj.Jisuan;
            // Turning CanUserAddRows off and back on makes the grid drop and re-add its blank
            // new-item row after rows were removed.
            biao.CanUserAddRows = false;
            biao.CanUserAddRows = true;
            zuangtai.Suomingzifu = hj.Suoming;
        }
        private void biaosancuhang_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // CanExecute keeps its default false unless editing is on and Xinxi.R() is true. Only
            // then does the grid's selection decide.
            if (bianji) {
                if (Xinxi.R()) {
                    e.CanExecute = biao.Isxuanze();
                }
            }
        }
        // 清除表
        private void biaoqingcu_Excuted(object sender, ExecutedRoutedEventArgs e) {
            // Any answer other than Yes leaves the data, the history and the dirty flag untouched.
            if (MessageBox.Show("是否清除计算表数据", "清除", MessageBoxButton.YesNo) == MessageBoxResult.Yes) {
                Caogao hj = (Caogao)this.DataContext;
                hj.Hangjiqingcu(huanyuan);
                issujugaibian = true;
                Jisuan = hj.Jisuan;
                biao.CanUserAddRows = false;
                biao.CanUserAddRows = true;
                zuangtai.Suomingzifu = hj.Suoming;
            }
        }
        private void biaoqingcu_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Needs editing on, at least one item in the grid and Xinxi.R().
            e.CanExecute = bianji && biao.Items.Count > 0 && Xinxi.R();
        }

        // 打印计算表
        private void biaodayin_Executed(object sender, ExecutedRoutedEventArgs e) {
            Torsaro.Xianlus.Xlyhs.Xinxi.Siyong("j");
            A4dayin d = new A4dayin();
            // ds is the left margin and dy is the right edge of the printable area, so dy - ds is
            // the table width. For example, a width of 794 with margins of 50 gives ds = 50, dy =
            // 744 and a width of 694.
            double ds = d.Yebian.Left;
            double dy = A4dayin.Yecicuen.Width - d.Yebian.Right;
            // Prints only the grid, not the input or result sections that Dayin adds.
            d.Jiabiao(biao, ds, dy - ds, false);
            d.Dayin();
        }

        // 打印空表，用于满足频域混响时间的表
        private void biaodayinkongbiao_Excuted(Object sender, ExecutedRoutedEventArgs e) {
            // Uses the same horizontal bounds as biaodayin_Executed, but prints through
            // Jiakongbiao.
            A4dayin d = new A4dayin();
            double ds = d.Yebian.Left;
            double dy = A4dayin.Yecicuen.Width - d.Yebian.Right;
            d.Jiakongbiao(biao, ds, dy - ds, false, 18);
            d.Dayin();
        }

        // 导出为excel
        private void biaodaocuXml_Excuted(object sender, ExecutedRoutedEventArgs e) {
            // Exports the grid's contents through DataGridXml. Unlike printing, this writes a
            // file.
            DataGridXml gx = new DataGridXml();
            gx.Jiabiao(biao, true);
            gx.Sengcengwenjian("绝对零度", "超高计算");
        }

        // 打印
        private void zuce_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Shared by both print commands, the blank-table print and export. All of them depend
            // only on Xinxi.R().
            e.CanExecute = Xinxi.R();
        }

        // 曲线选取
        private void caogaoxuanqu_Executed(object sender, ExecutedRoutedEventArgs e) {
            Caogao ls = (Caogao)this.DataContext;
            // The dialog starts from the current results and Xianbiesuoyin. Its choices are read
            // back only if it returns true.
            Caogaoxuanqu csxq = new Caogaoxuanqu(ls.Jieguo, ls.Xianbiesuoyin);

            bool? b = csxq.ShowDialog();
            if (b == true) {
                // Changes are recorded only when at least one of the two values differs, so
                // confirming without changes adds no empty undo step.
                if (ls.Caogaoxuanqu != csxq.Xuanqucaogao || ls.Caogaozuangtai != csxq.Xuanquqingkuang) {
                    huanyuan.Kaisibaocuen();
                    // Zi receives the new value, then the old one. It is called before the
                    // assignment below, while ls still holds the old value.
                    huanyuan.Zi(ls, "Caogaoxuanqu", csxq.Xuanqucaogao, ls.Caogaoxuanqu);
                    huanyuan.Zi(ls, "Caogaozuangtai", csxq.Xuanquqingkuang, ls.Caogaozuangtai);
                    huanyuan.Jiesubaocuen();
                    ls.Caogaoxuanqu = csxq.Xuanqucaogao;
                    ls.Caogaozuangtai = csxq.Xuanquqingkuang;
                    issujugaibian = true;
                    zuangtai.Suomingzifu = ls.Suoming;
                }
            }
            
        }
        private void caogaoxuanqu_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Available only after a calculation (Jisuan == 1), which is also when the selection
            // panel is visible.
            e.CanExecute = bianji && Jisuan == 1;
        }
        
        private void biaoLiexiangdeng_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = bianji && biao.CanLiexiangdeng;
        }
        // 列向等
        private void biaoLiexiangdeng_Executed(object sender, ExecutedRoutedEventArgs e) {
            Caogao hj = (Caogao)this.DataContext;
            // js is captured before the fill because the Jisuan assignment below overwrites
            // hj.Jisuan.
            int js = hj.Jisuan;
            huanyuan.Kaisibaocuen();
            // The grid applies the fill and records its own cell changes in the open group.
            biao.Liexiandeng(huanyuan);
            Jisuan = 0;
            // Adds a Jisuan entry only if the value changed. For example, js = 1 becomes 0 and is
            // recorded as 1 to 0; js = 0 adds nothing.
            if (js != hj.Jisuan) {
                huanyuan.Bu(hj, "Jisuan", hj.Jisuan, js);
            }
            huanyuan.Jiesubaocuen();
            issujugaibian = true;
            zuangtai.Suomingzifu = hj.Suoming;
        }

        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Undo needs editing on and at least one step that can be undone.
            e.CanExecute = bianji && huanyuan.Ishoutui;
        }
        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e) {
            // Undo can restore an earlier Jisuan on the data. Reading it back through the setter
            // makes the panels match it again.
            huanyuan.Houtui();
            Jisuan = (Suju as Caogao).Jisuan;
            issujugaibian = true;
        }
        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = bianji && huanyuan.Isqianjin;
        }
        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e) {
            // Mirrors Undo_Executed: after redoing, Jisuan is re-read so the panels follow the
            // data.
            huanyuan.Qianjin();
            Jisuan = (Suju as Caogao).Jisuan;
            issujugaibian = true;
        }

        private void biaoZantie_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = bianji && biao.CanZantie;
        }
        private void biaoZantie_Executed(object sender, ExecutedRoutedEventArgs e) {
            Caogao hj = (Caogao)this.DataContext;
            huanyuan.Kaisibaocuen();
            // The whole paste is grouped, so one undo removes every pasted cell.
            biao.Zantie(huanyuan);
            huanyuan.Jiesubaocuen();
            issujugaibian = true;
        }

        // 编辑
        private void bianji_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Edit is offered only while the control is read-only, so it can unlock the control
            // but never lock it.
            e.CanExecute = !bianji && Torsaro.Xianlus.Xlyhs.Xinxi.R();
        }
        private void bianji_Executed(object sender, ExecutedRoutedEventArgs e) {
            // The dialog gets the stored Bianjizifu string. Bianji takes the dialog's Fuhe result
            // only when the dialog returns true.
            MimaF mm = new MimaF((this.DataContext as Caogao).Bianjizifu);
            bool? h = mm.ShowDialog();
            if (h == true) {
                Bianji = mm.Fuhe;
            }
        }
        // 修改密码
        private void gaibianjimima_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = bianji && Torsaro.Xianlus.Xlyhs.Xinxi.R();
        }
        private void gaibianjimima_Executed(object sender, ExecutedRoutedEventArgs e) {
            // Opened without the stored string. The new Mima value is saved on the data and marks
            // it dirty, but no undo step is recorded.
            MimaF mm = new MimaF();
            bool? h = mm.ShowDialog();
            if (h == true) {
                (this.DataContext as Caogao).Bianjizifu = mm.Mima;
                issujugaibian = true;
            }
        }
        // ----------- 菜单 --------------
        public Menu Menu {
            // FindResource throws if "jisuanmenu1" cannot be found in the resource lookup chain.
            get { return (Menu)this.FindResource("jisuanmenu1"); }
        }

        public bool Bianji {
            get { return bianji; }
            set {
                // Controls are updated only on a real change, while the field is assigned either
                // way. Because bianji starts true, the first Bianji = true leaves the controls in
                // their markup state.
                if (bianji != value) {
                    bool zhi = !value;
                    jisuanfangsi.IsEnabled = value;
                    danfu.IsEnabled = value;
                    xianbie.IsReadOnly = zhi;
                    bianhao.IsReadOnly = zhi;
                    banjing.IsReadOnly = zhi;
                    sudu.IsReadOnly = zhi;
                    xuanqu.IsEnabled = value;
                    // Makes the whole table read-only too, so grid edits also follow bianji.
                    biao.IsReadOnly = zhi;
                }
                bianji = value;
            }
        }

        private int Jisuan {
            get { return jisuan; }
            set {
                // Same-value assignments do nothing, so the panels and the data are touched only
                // on a change.
                if (value != jisuan) {
                    // Only 1 shows the result panels; 0, -1 or any other value collapses them.
                    if (value == 1) {
                        jisuanjiegou.Visibility = System.Windows.Visibility.Visible;
                        caogaoxuanquming.Visibility = System.Windows.Visibility.Visible;
                        caogaoxuanqub.Visibility = System.Windows.Visibility.Visible;
                        manzu.Visibility = System.Windows.Visibility.Visible;
                        xuanqu.Visibility = System.Windows.Visibility.Visible;
                    } else {
                        jisuanjiegou.Visibility = System.Windows.Visibility.Collapsed;
                        caogaoxuanquming.Visibility = System.Windows.Visibility.Collapsed;
                        caogaoxuanqub.Visibility = System.Windows.Visibility.Collapsed;
                        manzu.Visibility = System.Windows.Visibility.Collapsed;
                        xuanqu.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    // The chained assignment updates the field and the data object's Jisuan
                    // together, so the two stay equal.
                    jisuan = (Suju as Caogao).Jisuan = value;
                }
            }
        }

        // ---- UIElement -------------
        public Lys.Jiekou.ILuyingsuju Suju {
            // Returns the DataContext cast to the interface, so it is null until Setsuju assigns
            // one.
            get { return (Lys.Jiekou.ILuyingsuju)this.DataContext; }
        }
        public bool Issujugaibian {
            // Lets the host read the dirty flag and clear it. Nothing in this control resets it to
            // false.
            get { return issujugaibian; }
            set { issujugaibian = value; }
        }

        // ---------------Yeji --------------
        private TabControl yeji;
        /// <summary>
        /// Stored and returned as given; nothing in this control reads it.
        /// </summary>
        public TabControl Yeji {
            get { return yeji; }
            set { yeji = value; }
        }
        /// <summary>
        /// Prints three expander-headed sections in order: inputs, results (only when they are
        /// visible on screen) and the table. quanbu = true forces every section to print expanded.
        /// </summary>
        public void Dayin(A4dayin dayin, bool quanbu) {
            Caogao cg = (Caogao)this.DataContext;
            double ds = dayin.Yebian.Left;
            double dy = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            // Splits the printable width into two columns with a 3-unit gap at the centre. With a
            // width of 794 and margins of 50: yx = 395.5, yy = 398.5, and kuan = kuan2 = 345.5.
            double yx = A4dayin.Yecicuen.Width / 2 - 1.5;
            double yy = A4dayin.Yecicuen.Width / 2 + 1.5;
            double kuan = yx - ds;
            double kuan2 = dy - yy;
            // 已知 -------------------
            Expander yz = new Expander();
            // A fresh Expander copies only the on-screen header and the expanded state; it is a
            // print copy, not the live control.
            yz.Header = yizi.Header;
            yz.IsExpanded = quanbu || yizi.IsExpanded;
            // Each block is preceded by Siyongkuai with its height, and dayin.Y is read afterwards
            // to place it. The 22 here is the header height used for every section.
            dayin.Siyongkuai(22);
            dayin.Jiayuansu(ds, dayin.Y, yz);
            if (quanbu || yizi.IsExpanded) {
                // Each input row prints the label in the left column (ds, kuan) and the value in
                // the right column (yy, kuan2), using the on-screen row height and border.
                dayin.Siyongkuai(jisuanfangsiming.ActualHeight);
                dayin.Jiage(jisuanfangsit.Text, ds, dayin.Y, kuan, jisuanfangsiming.ActualHeight, jisuanfangsiming.BorderThickness);
                dayin.Jiage(jisuanfangsi.Text, yy, dayin.Y, kuan2, jisuanfangsib.ActualHeight, jisuanfangsib.BorderThickness);

                dayin.Siyongkuai(danfuming.ActualHeight);
                dayin.Jiage(danfut.Text, ds, dayin.Y, kuan, danfuming.ActualHeight, danfuming.BorderThickness);
                dayin.Jiage(danfu.Text, yy, dayin.Y, kuan2, danfub.ActualHeight, danfub.BorderThickness);

                dayin.Siyongkuai(xianbieming.ActualHeight);
                dayin.Jiage(xianbiet.Text, ds, dayin.Y, kuan, xianbieming.ActualHeight, xianbieming.BorderThickness);
                dayin.Jiage(xianbie.Text, yy, dayin.Y, kuan2, xianbieb.ActualHeight, xianbieb.BorderThickness);

                dayin.Siyongkuai(bianhaoming.ActualHeight);
                dayin.Jiage(bianhaot.Text, ds, dayin.Y, kuan, bianhaoming.ActualHeight, bianhaoming.BorderThickness);
                dayin.Jiage(bianhao.Text, yy, dayin.Y, kuan2, bianhaob.ActualHeight, bianhaob.BorderThickness);

                dayin.Siyongkuai(banjingming.ActualHeight);
                dayin.Jiage(banjingt.Text, ds, dayin.Y, kuan, banjingming.ActualHeight, banjingming.BorderThickness);
                dayin.Jiage(banjing.Text, yy, dayin.Y, kuan2, banjingb.ActualHeight, banjingb.BorderThickness);

                dayin.Siyongkuai(suduming.ActualHeight);
                dayin.Jiage(sudut.Text, ds, dayin.Y, kuan, suduming.ActualHeight, suduming.BorderThickness);
                dayin.Jiage(sudu.Text, yy, dayin.Y, kuan2, sudub.ActualHeight, sudub.BorderThickness);

                dayin.Siyongkuai(caogaoxuanquming.ActualHeight);
                dayin.Jiage(caogaoxuanqut.Text, ds, dayin.Y, kuan, caogaoxuanquming.ActualHeight, caogaoxuanquming.BorderThickness);
                dayin.Jiage(caogaoxuanqu.Text, yy, dayin.Y, kuan2, caogaoxuanqub.ActualHeight, caogaoxuanqub.BorderThickness);
            }
            // This visibility follows Jisuan, so results are printed only when Jisuan is 1.
            if (jisuanjiegou.Visibility == Visibility.Visible) {
                yz = new Expander();
                yz.Header = jisuanjiegou.Header;
                yz.IsExpanded = quanbu || jisuanjiegou.IsExpanded;
                dayin.Siyongkuai(22);
                dayin.Jiayuansu(ds, dayin.Y, yz);
                if (quanbu || jisuanjiegou.IsExpanded) {
                    // Formula rows are indented 20 units from the left margin.
                    double bz = ds + 20;
                    // 计算
                    dayin.Siyongkuai(t1.ActualHeight);
                    dayin.Jiazifu(t1.Text, ds, dayin.Y + 2);
                    // Each formula row is a 29-high grid with three Auto columns and one star
                    // column. Text blocks without Grid.SetColumn sit together in column 0 and are
                    // positioned by the margins and alignment copied from the screen.
                    Grid ex = new Grid();
                    ex.Height = 29;
                    ColumnDefinition cd = new ColumnDefinition();
                    cd.Width = new GridLength(0, GridUnitType.Auto);
                    ex.ColumnDefinitions.Add(cd);
                    cd = new ColumnDefinition();
                    cd.Width = new GridLength(0, GridUnitType.Auto);
                    ex.ColumnDefinitions.Add(cd);
                    cd = new ColumnDefinition();
                    cd.Width = new GridLength(0, GridUnitType.Auto);
                    ex.ColumnDefinitions.Add(cd);
                    cd = new ColumnDefinition();
                    cd.Width = new GridLength(380, GridUnitType.Star);
                    ex.ColumnDefinitions.Add(cd);
                    dayin.Siyongkuai(29);
                    // The formula grid goes into the page at the indented position before its
                    // children are added.
                    dayin.Jiayuansu(bz, dayin.Y, ex);
                    TextBlock tb = new TextBlock();
                    tb.Text = t2_1.Text;
                    tb.VerticalAlignment = t2_1.VerticalAlignment;
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t2_2.Text;
                    tb.VerticalAlignment = t2_2.VerticalAlignment;
                    tb.HorizontalAlignment = t2_2.HorizontalAlignment;
                    tb.Margin = t2_2.Margin;
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t2_3.Text;
                    tb.VerticalAlignment = t2_3.VerticalAlignment;
                    tb.HorizontalAlignment = t2_3.HorizontalAlignment;
                    tb.Margin = t2_3.Margin;
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t2_4.Text;
                    tb.FontSize = t2_4.FontSize;
                    tb.VerticalAlignment = t2_4.VerticalAlignment;
                    tb.HorizontalAlignment = t2_4.HorizontalAlignment;
                    tb.Margin = t2_4.Margin;
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    // The speed value goes into column 1 with "²" appended, next to the copied
                    // radius text.
                    tb.Text = cg.Jieguo.Pingjunsudu + "²";
                    tb.VerticalAlignment = t2_5.VerticalAlignment;
                    tb.HorizontalAlignment = t2_5.HorizontalAlignment;
                    tb.Margin = t2_5.Margin;
                    Grid.SetColumn(tb, 1);
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = cg.Jieguo.Banjing.ToString();
                    tb.VerticalAlignment = t2_6.VerticalAlignment;
                    tb.HorizontalAlignment = t2_6.HorizontalAlignment;
                    tb.Margin = t2_6.Margin;
                    Grid.SetColumn(tb, 1);
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t2_7.Text;
                    tb.VerticalAlignment = t2_7.VerticalAlignment;
                    tb.HorizontalAlignment = t2_7.HorizontalAlignment;
                    tb.Margin = t2_7.Margin;
                    Grid.SetColumn(tb, 1);
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    // The computed result goes into column 2, after the expression.
                    tb.Text = " = " + cg.Jieguo.Jisuancaogao + "mm";
                    tb.VerticalAlignment = t2_8.VerticalAlignment;
                    tb.HorizontalAlignment = t2_8.HorizontalAlignment;
                    tb.Margin = t2_8.Margin;
                    Grid.SetColumn(tb, 2);
                    ex.Children.Add(tb);
                    dayin.Siyongkuai(t3.ActualHeight);
                    // Joins the on-screen text with the Caogao result into one printed line.
                    dayin.Jiazifu(t3.Text + cg.Jieguo.Caogao + "mm进行验算", ds, dayin.Y + 2);
                    dayin.Siyongkuai(t4.ActualHeight);
                    dayin.Jiazifu(t4.Text, ds, dayin.Y + 2);
                    ex = new Grid();
                    ex.Height = 29;
                    cd = new ColumnDefinition();
                    cd.Width = new GridLength(0, GridUnitType.Auto);
                    ex.ColumnDefinitions.Add(cd);
                    cd = new ColumnDefinition();
                    cd.Width = new GridLength(0, GridUnitType.Auto);
                    ex.ColumnDefinitions.Add(cd);
                    cd = new ColumnDefinition();
                    cd.Width = new GridLength(0, GridUnitType.Auto);
                    ex.ColumnDefinitions.Add(cd);
                    cd = new ColumnDefinition();
                    cd.Width = new GridLength(380, GridUnitType.Star);
                    ex.ColumnDefinitions.Add(cd);
                    dayin.Siyongkuai(29);
                    dayin.Jiayuansu(bz, dayin.Y, ex);
                    tb = new TextBlock();
                    tb.Text = t5_1.Text;
                    tb.VerticalAlignment = t5_1.VerticalAlignment;
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t5_2.Text;
                    tb.VerticalAlignment = t5_2.VerticalAlignment;
                    tb.HorizontalAlignment = t5_2.HorizontalAlignment;
                    tb.Margin = t5_2.Margin;
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t5_3.Text;
                    tb.VerticalAlignment = t5_3.VerticalAlignment;
                    tb.HorizontalAlignment = t5_3.HorizontalAlignment;
                    tb.Margin = t5_3.Margin;
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t5_4.Text;
                    tb.FontSize = t5_4.FontSize;
                    tb.VerticalAlignment = t5_4.VerticalAlignment;
                    tb.HorizontalAlignment = t5_4.HorizontalAlignment;
                    tb.Margin = t5_4.Margin;
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    // Same layout as the first formula, but with Zuidasudu and, in column 2, the
                    // difference against Caogao.
                    tb.Text = cg.Jieguo.Zuidasudu + "²";
                    tb.Height = t5_5.ActualHeight;
                    tb.VerticalAlignment = t5_5.VerticalAlignment;
                    tb.HorizontalAlignment = t5_5.HorizontalAlignment;
                    tb.Margin = t5_5.Margin;
                    Grid.SetColumn(tb, 1);
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = cg.Jieguo.Banjing.ToString();
                    tb.VerticalAlignment = t5_6.VerticalAlignment;
                    tb.HorizontalAlignment = t5_6.HorizontalAlignment;
                    tb.Margin = t5_6.Margin;
                    Grid.SetColumn(tb, 1);
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t5_7.Text;
                    tb.VerticalAlignment = t5_7.VerticalAlignment;
                    tb.HorizontalAlignment = t5_7.HorizontalAlignment;
                    tb.Margin = t5_7.Margin;
                    Grid.SetColumn(tb, 1);
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    // Prints the subtraction and Qiancaogaojieguo together as one text in column
                    // 2.
                    tb.Text = " - " + cg.Jieguo.Caogao + " = " + cg.Jieguo.Qiancaogaojieguo;
                    tb.VerticalAlignment = t5_8.VerticalAlignment;
                    tb.HorizontalAlignment = t5_8.HorizontalAlignment;
                    tb.Margin = t5_8.Margin;
                    Grid.SetColumn(tb, 2);
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t5_9.Text;
                    tb.FontSize = t5_9.FontSize;
                    tb.VerticalAlignment = t5_9.VerticalAlignment;
                    tb.HorizontalAlignment = t5_9.HorizontalAlignment;
                    tb.Margin = t5_9.Margin;
                    ex.Children.Add(tb);
                    dayin.Siyongkuai(t6.ActualHeight);
                    dayin.Jiazifu(t6.Text, ds, dayin.Y + 2);

                    ex = new Grid();
                    ex.Height = 29;
                    cd = new ColumnDefinition();
                    cd.Width = new GridLength(0, GridUnitType.Auto);
                    ex.ColumnDefinitions.Add(cd);
                    cd = new ColumnDefinition();
                    cd.Width = new GridLength(0, GridUnitType.Auto);
                    ex.ColumnDefinitions.Add(cd);
                    cd = new ColumnDefinition();
                    cd.Width = new GridLength(0, GridUnitType.Auto);
                    ex.ColumnDefinitions.Add(cd);
                    cd = new ColumnDefinition();
                    cd.Width = new GridLength(380, GridUnitType.Star);
                    ex.ColumnDefinitions.Add(cd);
                    dayin.Siyongkuai(29);
                    dayin.Jiayuansu(bz, dayin.Y, ex);
                    tb = new TextBlock();
                    // The first cell combines t7_1's text, the Caogao value and the literal suffix
                    // into one string.
                    tb.Text = t7_1.Text + cg.Jieguo.Caogao + " - 11.8×";
                    tb.VerticalAlignment = t7_1.VerticalAlignment;
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t7_2.Text;
                    tb.VerticalAlignment = t7_2.VerticalAlignment;
                    tb.HorizontalAlignment = t7_2.HorizontalAlignment;
                    tb.Margin = t7_2.Margin;
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t7_3.Text;
                    tb.VerticalAlignment = t7_3.VerticalAlignment;
                    tb.HorizontalAlignment = t7_3.HorizontalAlignment;
                    tb.Margin = t7_3.Margin;
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t7_4.Text;
                    tb.FontSize = t7_4.FontSize;
                    tb.VerticalAlignment = t7_4.VerticalAlignment;
                    tb.HorizontalAlignment = t7_4.HorizontalAlignment;
                    tb.Margin = t7_4.Margin;
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    // Same layout again, with Zuixiaosudu in column 1 and Guocaogaojieguo appended
                    // in column 2.
                    tb.Text = cg.Jieguo.Zuixiaosudu + "²";
                    tb.VerticalAlignment = t7_5.VerticalAlignment;
                    tb.HorizontalAlignment = t7_5.HorizontalAlignment;
                    tb.Margin = t7_5.Margin;
                    Grid.SetColumn(tb, 1);
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = cg.Jieguo.Banjing.ToString();
                    tb.VerticalAlignment = t7_6.VerticalAlignment;
                    tb.HorizontalAlignment = t7_6.HorizontalAlignment;
                    tb.Margin = t7_6.Margin;
                    Grid.SetColumn(tb, 1);
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t7_7.Text;
                    tb.Height = t7_7.ActualHeight;
                    tb.VerticalAlignment = t7_7.VerticalAlignment;
                    tb.HorizontalAlignment = t7_7.HorizontalAlignment;
                    tb.Margin = t7_7.Margin;
                    Grid.SetColumn(tb, 1);
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t7_8.Text + cg.Jieguo.Guocaogaojieguo;
                    tb.VerticalAlignment = t7_8.VerticalAlignment;
                    tb.HorizontalAlignment = t7_8.HorizontalAlignment;
                    tb.Margin = t7_8.Margin;
                    Grid.SetColumn(tb, 2);
                    ex.Children.Add(tb);
                    tb = new TextBlock();
                    tb.Text = t7_9.Text;
                    tb.FontSize = t7_9.FontSize;
                    tb.VerticalAlignment = t7_9.VerticalAlignment;
                    tb.HorizontalAlignment = t7_9.HorizontalAlignment;
                    tb.Margin = t7_9.Margin;
                    ex.Children.Add(tb);
                    dayin.Siyongkuai(t8.ActualHeight);
                    dayin.Jiazifu(t8.Text, ds, dayin.Y + 2);
                }
            }
            // 计算表
            yz = new Expander();
            // The table section is always printed, whatever Jisuan is. Only its body depends on
            // expansion.
            yz.Header = jisuanbiao.Header;
            yz.IsExpanded = quanbu || jisuanbiao.IsExpanded;
            dayin.Siyongkuai(22);
            dayin.Jiayuansu(ds, dayin.Y, yz);
            if (quanbu || jisuanbiao.IsExpanded) {
                // The table spans the full printable width (dy - ds).
                dayin.Jiabiao(biao, ds, dy - ds, true);
            }
        }

        public void Setzuangtai(Zuangtai zuangtai) {
            // Must be called before any handler writes Suomingzifu.
            this.zuangtai = zuangtai;
        }
        public string Suoming {
            // Read straight from the current data object, so it reflects the latest change.
            get { return (DataContext as Caogao).Suoming; }
        }
        internal void Setsuju(Caogao suju) {
            // DataContext is set first because the Jisuan setter and the callback below cast it. A
            // new Huanyuan per data object discards any earlier history.
            DataContext = suju;
            huanyuan = new Huanyuan(6, huanyuan_Gengxinhuanyuan);
            // Because jisuan starts at -1, the first call always updates the panels, and later
            // calls do so whenever the loaded value differs.
            Jisuan = suju.Jisuan;
            issujugaibian = true;
            // Editing starts on only when Bianjizifu equals ""; otherwise the control opens
            // read-only until bianji_Executed unlocks it.
            Bianji = suju.Bianjizifu == "";
        }
        private void huanyuan_Gengxinhuanyuan(bool isqianjin, Huanyuanzi zi) {
            Caogao cg = (Caogao)this.DataContext;
            // When the restored step belongs to the row list (Lei equals cg.Hangji), the rows are
            // re-sorted so their order matches again.
            if (zi.Lei == cg.Hangji) {
                cg.Hangjipaixu();
            }
            zuangtai.Suomingzifu = cg.Suoming;

        }
        private void jisuanfangsi_SelectionChanged(Object sender, RoutedEventArgs e) {
            Caogao cg = (Caogao)DataContext;
            // The index is read from the data object, and only index 0 shows column 5.
            Visibility visbility= (Visibility)(cg.Jisuanfangsisuoyin == 0 ? Visibility.Visible : Visibility.Collapsed);
            biao.Columns[5].Visibility = visbility;
        }
        private void Sujubiao_InitializingNewItem(object sender, InitializingNewItemEventArgs e) {
            Caogao cg = (Caogao)DataContext;
            // The new row is registered through the data object with the history. Adding a row
            // then resets Jisuan to 0 on the data and on screen.
            cg.Hangjixinhang(huanyuan, (Caogaohang)e.NewItem);
            issujugaibian = true;
            Jisuan = cg.Jisuan = 0;
        }
        private void CaogaoC_SourceUpdated(object sender, DataTransferEventArgs e) {
            // While Huanyuan.Getgengxin() returns false, binding updates are ignored: nothing is
            // recorded and the flag stays as it is.
            if (Huanyuan.Getgengxin()) {
                FrameworkElement targetElement = (FrameworkElement)e.TargetObject;
                BindingExpression BE = (BindingExpression)targetElement.GetBindingExpression(e.Property);
                Caogao cg = (Caogao)this.DataContext;
                // The binding path gives the changed property's name; for example, editing the
                // Bianhao field yields "Bianhao".
                string lm = BE.ParentBinding.Path.Path;
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(BE.DataItem, lm);
                issujugaibian = true;
                // Xian and Bianhao edits on the Caogao itself are recorded but keep the current
                // Jisuan. Edits to rows or to other properties fall through and reset it.
                if (BE.DataItem is Caogao) {
                    if (lm == "Xian" || lm == "Bianhao") {
                        huanyuan.Jiesubaocuen();
                        return;
                    }
                }
                // The reset to 0 goes into the same group as the edit, so one undo restores both
                // the value and the earlier Jisuan.
                huanyuan.Bu(cg, "Jisuan", 0, cg.Jisuan);
                // Captured before Jisuan = 0. If that assignment changes Caogaozuangtai, the
                // record below holds both the new value and this earlier one.
                String zuangtaisuoming = cg.Caogaozuangtai;
                Jisuan = 0;
                huanyuan.Zi(cg, "Caogaozuangtai", cg.Caogaozuangtai, zuangtaisuoming);
                huanyuan.Jiesubaocuen();
                zuangtai.Suomingzifu = cg.Suoming;

            }
        }
    }
}

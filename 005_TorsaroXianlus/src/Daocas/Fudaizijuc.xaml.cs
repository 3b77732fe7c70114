/*
 * Code-behind for a WPF user control that edits one Fudaiziju object held as its DataContext,
 * prints it, and records changes in a Huanyuan undo/redo history. Setsuju must run before any
 * command or edit handler, because it sets DataContext, creates huanyuan, builds the converter
 * bindings for a and ca, and sets the read-only state; Setzuangtai supplies the status object that
 * the handlers write to. Most binding edits, the three dialog handlers and the pad picker each
 * record one history group and reset the Jisuan state to 0, while the MJisuan command records a
 * change and sets it to 1. This class changes the state through the private Jisuan property, which
 * writes it into the data and re-runs Hangxiansi to show or collapse the result rows; Dayin prints
 * only visible rows, so the printout follows the screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Media.Effects;

using Torsaro.Xianlus.Quxians;
using Torsaro.Xianlus.Xlyhs;
using Wpfs.Cs;
using Wpfs.Huanyuans;
using Wpfs.Excels;
using Wpfs;
using Wpfs.W;
using Lys;
using Lys.Jiekou;
using Lys.Dayins;

namespace Torsaro.Xianlus.Daocas {    
    public partial class FudaizijuC
                 : UserControl, ILyxiangmu  {
        /// <summary>
        /// Created in Setsuju; every handler that records history dereferences it, so Setsuju must
        /// have run first.
        /// </summary>
        private Huanyuan huanyuan;
        /// <summary>
        /// Status target supplied by Setzuangtai; jisuan_Executed, the history callback and
        /// SourceUpdated write to it without a null check.
        /// </summary>
        private Zuangtai zuangtai;
        /// <summary>
        /// Starts true, so the first Bianji = true from Setsuju does not enter the setter's toggle
        /// block and the controls keep their markup state.
        /// </summary>
        private bool bianji = true;
        /// <summary>
        /// Set to true on every recorded change; the public Issujugaibian property lets the host
        /// read and clear it.
        /// </summary>
        private bool issujugaibian;
        private TabControl yeji;
        /// <summary>
        /// Starts at -1, which differs from any real state, so the first assignment in Setsuju
        /// always passes the change check in the Jisuan setter and runs Hangxiansi.
        /// </summary>
        private int jisuan = -1;

        internal FudaizijuC() {
            InitializeComponent();
            // SourceUpdated is a bubbling routed event, so this one handler on the control
            // receives updates from every child binding that sets NotifyOnSourceUpdated, such as
            // the ca binding built in caming_SelectionChanged.
            SourceUpdated += 
              new EventHandler<DataTransferEventArgs>(
                     SuoduanguipeiziC_SourceUpdated);
            CommandBindings.Add(
                         new CommandBinding(Xlyh.MJisuan, 
                                            jisuan_Executed, 
                                            jisuan_CanExecute));
            // The print, grid-print, export and empty-grid commands share zuce_CanExecute, so all
            // of them depend on Xinxi.R().
            CommandBinding bd;
            bd = new CommandBinding(ApplicationCommands.Print,
                                  dayin_Executed,
                                  zuce_CanExecute);
            CommandBindings.Add(bd);
            bd = new CommandBinding(Dg.MDayin,
                                  biaodayin_Executed,
                                  zuce_CanExecute);
            // These three bindings are added to the grid biao rather than to the control, so they
            // handle the commands only when they are routed through the grid.
            biao.CommandBindings.Add(bd);
            bd = new CommandBinding(Dg.MDaocuExcel,
                                  biaodaocuXml_Executed,
                                  zuce_CanExecute);
            biao.CommandBindings.Add(bd);
            bd = new CommandBinding(Dg.MDayinkongbiao,
                                  biaodayinkongbiao_Executed,
                                  zuce_CanExecute);
            biao.CommandBindings.Add(bd);

            // Undo and Redo are routed to huanyuan; their CanExecute also requires bianji, so a
            // locked form cannot step through history.
            bd = new CommandBinding(ApplicationCommands.Undo,
                                    Undo_Executed,
                                    Undo_CanExecute);
            CommandBindings.Add(bd);
            bd = new CommandBinding(ApplicationCommands.Redo,
                                    Redo_Executed,
                                    Redo_CanExecute);
            CommandBindings.Add(bd);

            CommandBindings.Add(
                         new CommandBinding(Xlyh.MBianji, 
                                            bianji_Executed, 
                                            bianji_CanExecute));
            CommandBindings.Add(
                         new CommandBinding(Xlyh.MGaibianjimima, 
                                            gaibianjimima_Executed, 
                                            gaibianjimima_CanExecute));
        }
        private void jisuan_Executed(object sender, 
                                     ExecutedRoutedEventArgs e) {
            // Stops silently when Xinxi.Siyong() returns false, before any status text or history
            // is written.
            if(!Xinxi.Siyong()) {return;}
            zuangtai.Setsuoming("正在计算...");
            // The Bu call below receives suju.Jisuan before this.Jisuan = 1 runs, so the value
            // from before the change is what goes into the history group.
            Fudaiziju suju = (Fudaiziju)DataContext;

            huanyuan.Kaisibaocuen();
            huanyuan.Bu(suju, "Jisuan", 1, suju.Jisuan);
            huanyuan.Jiesubaocuen();
            // Assigning through the property writes 1 into the data and runs Hangxiansi, which
            // shows the result section when Jisuansuoyin is 0.
            this.Jisuan = 1;
            issujugaibian = true;

            // Refresh makes the grid re-read its rows after the state change.
            biao.Items.Refresh();

            zuangtai.Suomingzifu = suju.Suoming;
        }
        private void jisuan_CanExecute(object sender, 
                                       CanExecuteRoutedEventArgs e) {
            // Enabled only while editable and only in state 0; with the initial -1 it stays
            // disabled until Setsuju has loaded data.
            e.CanExecute = bianji && this.Jisuan == 0;
        }   
        private void dayin_Executed(object sender, ExecutedRoutedEventArgs e) {
            // Prints the whole form with quanbu false, so each section keeps the expanded or
            // collapsed state it has on screen.
            A4dayin dayin = new A4dayin();
            Dayin(dayin, false);
            dayin.Dayin();
        }
        private void biaodayin_Executed(object sender, 
                                        ExecutedRoutedEventArgs e) {
            // Builds a page containing only the grid, spanning from the left margin to the right
            // margin.
            Xinxi.Siyong("j");
            A4dayin dayin = new A4dayin();
            // zuo is the left margin; you is the x position of the right margin, so you - zuo is
            // the printable width.
            double zuo = dayin.Yebian.Left;
            double you = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            dayin.Jiabiao(biao, zuo, you - zuo, false);
            dayin.Dayin();
        }
        private void biaodayinkongbiao_Executed(object sender, 
                                                ExecutedRoutedEventArgs e) {
            A4dayin dayin = new A4dayin();
            double zuo = dayin.Yebian.Left;
            double you = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            // Same layout as biaodayin_Executed but prints the grid as an empty table; the last
            // argument is passed through to Jiakongbiao unchanged.
            dayin.Jiakongbiao(biao, zuo, you - zuo, false, 18);
            dayin.Dayin();
        }
        private void biaodaocuXml_Executed(object sender, 
                                        ExecutedRoutedEventArgs e) {
            // Exports the grid through DataGridXml; the two strings passed to Sengcengwenjian go
            // into the generated file.
            DataGridXml dgdc = new DataGridXml();
            dgdc.Jiabiao(biao, true);
            dgdc.Sengcengwenjian("绝对零度", "缩短轨配置");
        }
        private void zuce_CanExecute(object sender, 
                                                CanExecuteRoutedEventArgs e) {
            e.CanExecute = Xinxi.R();
        }
        private void Undo_CanExecute(object sender, 
                                                CanExecuteRoutedEventArgs e) {
            // Also requires huanyuan.Ishoutui, so the command stays disabled while there is
            // nothing to undo.
            e.CanExecute = bianji && this.huanyuan.Ishoutui;
        }
        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e) {
            // After the history moves back, the field is resynced from the data so the state check
            // and Hangxiansi follow the restored value; if the step restored Jisuan, the setter
            // sees a difference and refreshes visibility.
            huanyuan.Houtui();
            this.Jisuan = ((Fudaiziju)this.Suju).Jisuan;
            issujugaibian = true;
        }
        private void Redo_CanExecute(object sender, 
                                                CanExecuteRoutedEventArgs e) {
            e.CanExecute = bianji && this.huanyuan.Isqianjin;
        }
        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e) {
            // Mirror of Undo_Executed: after moving forward, the restored Jisuan is pulled back
            // into the field.
            huanyuan.Qianjin();
            this.Jisuan = ((Fudaiziju)this.Suju).Jisuan;
            issujugaibian = true;
        }
        private void bianji_CanExecute(object sender, 
                                                CanExecuteRoutedEventArgs e) {
            // Offered only while the form is locked, so this command is the way back into edit
            // mode.
            e.CanExecute = !bianji && Xinxi.R();
        }
        private void bianji_Executed(object sender, ExecutedRoutedEventArgs e) {
            // The dialog is built from the stored Bianjizifu; on OK, Bianji takes the dialog's
            // Fuhe, so a failed check can set the form read-only again.
            MimaF shurukuang = 
              new MimaF((DataContext as Fudaiziju).Bianjizifu);
            bool? dr = shurukuang.ShowDialog();
            if(dr==true) {
                this.Bianji = shurukuang.Fuhe;
            }
        }
        private void gaibianjimima_CanExecute(object sender, 
                                       CanExecuteRoutedEventArgs e) {
            // The stored string can be replaced only while the form is editable.
            e.CanExecute = bianji && Xinxi.R();
        }
        private void gaibianjimima_Executed(object sender, 
                                            ExecutedRoutedEventArgs e) {
            // On OK the new Mima is stored in the data and the change flag is raised; this change
            // does not go through huanyuan, so Undo does not revert it.
            MimaF shurukuang = new MimaF();
            bool? dr = shurukuang.ShowDialog();
            if(dr==true) {
                (this.DataContext as Fudaiziju).Bianjizifu = shurukuang.Mima;
                issujugaibian = true;
            }
        }
        public Menu Menu {
            get {
                // FindResource throws if no resource with this key is in scope, so the menu
                // resource must be reachable from this control.
                return (Menu)FindResource("jisuanmenu0");
            }
        }
        public bool Bianji {
            get {
                return this.bianji;
            }
            set {
                // The controls are toggled only when the value changes, but the field is assigned
                // on every call.
                if(bianji != value) {
                    // jin is the inverse of value: text boxes take IsReadOnly = jin, while buttons
                    // and the other controls take IsEnabled = value.
                    bool jin = !value;
                    this.jisuanfansi.IsEnabled = value;
                    this.e.IsReadOnly = jin;
                    this.de.IsReadOnly = jin;
                    this.n.IsReadOnly = jin;
                    this.ca.IsReadOnly = jin;
                    this.houcang.IsReadOnly = jin;
                    this.banjingfanwei.IsReadOnly = jin;
                    this.cadaoca.IsEnabled = value;
                    this.zixian.IsEnabled = value;
                    this.zixian1fanwei.IsReadOnly = jin;
                    this.xianbie.IsReadOnly = jin;
                    this.quxianbianhao.IsReadOnly = jin;
                    this.quxianbanjin.IsReadOnly = jin;
                    this.jisuanbanjing.IsEnabled = value;
                    this.zuanxiang.IsEnabled = value;
                    this.zongxinliceng.IsReadOnly = jin;
                }
                this.bianji = value;
            }
        }
        /// <summary>
        /// Gateway for the state: the setter writes the field and Fudaiziju.Jisuan together and
        /// runs Hangxiansi, but only when the value differs from the field.
        /// </summary>
        private int Jisuan {
            get {
                return this.jisuan;
            }
            set {
                if(this.jisuan != value) {
                    // The chained assignment stores the same value in the data and the field; it
                    // requires DataContext to already be a Fudaiziju.
                    this.jisuan = ((Fudaiziju)this.DataContext).Jisuan = value;
                    Hangxiansi();
                }
            }
        }
        public ILuyingsuju Suju {
            get {return (ILuyingsuju)DataContext;}
        }
        public bool Issujugaibian {
            get { return issujugaibian;}
            set { issujugaibian = value;}
        }
        public TabControl Yeji {
            get {return this.yeji;}
            set {yeji = value;}
        }
        /// <summary>
        /// Draws the form onto a page in two columns, with labels on the left and values on the
        /// right; quanbu true prints every section expanded, while hidden rows are still left out.
        /// </summary>
        public void Dayin(A4dayin dayin, bool quanbu) {
            double zuo = dayin.Yebian.Left;
            double you = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            {
                // The two columns meet at the page centre with a gap of 3 (1.5 on each side). For
                // example, with a width of 800 and margins of 50: zuo 50, you 750, left column 50
                // to 398.5 (width 348.5), right column 401.5 to 750 (width 348.5).
                double zhongjianzuo = A4dayin.Yecicuen.Width/2 - 1.5;
                double zhongjianyou = A4dayin.Yecicuen.Width/2 + 1.5;//双列数据间距

                double lie0zuo = zuo;
                double lie0you = zhongjianzuo;
                double lie0kuan=lie0you - lie0zuo;
                double lie1zuo = zhongjianyou;
                double lie1you = you;
                double lie1kuan=lie1you - lie1zuo;

                {
                    Expander z1 = new Expander();
                    z1.Header=  yizi.Header;
                    z1.IsExpanded = (quanbu||(bool)yizi.IsExpanded);
                    dayin.Siyongkuai(22);
                    dayin.Jiayuansu(zuo,dayin.Y,z1);
                    // Rows are printed only if the section is expanded on screen or quanbu is
                    // true.
                    if(quanbu || (bool)yizi.IsExpanded) {
                        // Each optional row is printed only when its label border is visible, so
                        // rows that Hangxiansi collapsed do not appear on paper.
                        if(jsfsmb.Visibility == Visibility.Visible) {
                            // For each row, Siyongkuai receives the label border's height, and
                            // then both Jiage calls read the same dayin.Y, so the label and value
                            // cells share a top edge; each cell uses its own border's height and
                            // thickness.
                            dayin.Siyongkuai(jsfsmb.ActualHeight);
                            dayin.Jiage(jsfsm.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        jsfsmb.ActualHeight,
                                        jsfsmb.BorderThickness);
                            dayin.Jiage(jisuanfansi.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        jsfsb.ActualHeight,
                                        jsfsb.BorderThickness);
                        }
                        dayin.Siyongkuai(emb.ActualHeight);
                        dayin.Jiage(em.Text,
                                    lie0zuo,
                                    dayin.Y,
                                    lie0kuan,
                                    emb.ActualHeight,
                                    emb.BorderThickness);
                        dayin.Jiage(e.Text,
                                    lie1zuo,
                                    dayin.Y,
                                    lie1kuan,
                                    eb.ActualHeight,
                                    eb.BorderThickness);

                        dayin.Siyongkuai(demb.ActualHeight);
                        dayin.Jiage(dem.Text,
                                    lie0zuo,
                                    dayin.Y,
                                    lie0kuan,
                                    demb.ActualHeight,
                                    demb.BorderThickness);
                        dayin.Jiage(de.Text,
                                    lie1zuo,
                                    dayin.Y,
                                    lie1kuan,
                                    deb.ActualHeight,
                                    deb.BorderThickness);

                        dayin.Siyongkuai(nmb.ActualHeight);
                        dayin.Jiage(nm.Text,
                                    lie0zuo,
                                    dayin.Y,
                                    lie0kuan,
                                    nmb.ActualHeight,
                                    nmb.BorderThickness);
                        dayin.Jiage(n.Text,
                                    lie1zuo,
                                    dayin.Y,
                                    lie1kuan,
                                    nb.ActualHeight,
                                    nb.BorderThickness);

                        dayin.Siyongkuai(camingb.ActualHeight);
                        dayin.Jiage(caming.Text,
                                    lie0zuo,
                                    dayin.Y,
                                    lie0kuan,
                                    camingb.ActualHeight,
                                    camingb.BorderThickness);
                        dayin.Jiage(ca.Text,
                                    lie1zuo,
                                    dayin.Y,
                                    lie1kuan,
                                    cab.ActualHeight,
                                    cab.BorderThickness);

                        dayin.Siyongkuai(houcangmb.ActualHeight);
                        dayin.Jiage(houcangm.Text,
                                    lie0zuo,
                                    dayin.Y,
                                    lie0kuan,
                                    houcangmb.ActualHeight,
                                    houcangmb.BorderThickness);
                        dayin.Jiage(houcang.Text,
                                    lie1zuo,
                                    dayin.Y,
                                    lie1kuan,
                                    houcangb.ActualHeight,
                                    houcangb.BorderThickness);

                        // The remaining optional rows in this section follow the same rule: each
                        // pair is printed only when its label border is visible.
                        if(banjingfanweiming.Visibility == Visibility.Visible) {
                            dayin.Siyongkuai(banjingfanweiming.ActualHeight);
                            dayin.Jiage(banjingfanweit.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        banjingfanweiming.ActualHeight,
                                        banjingfanweiming.BorderThickness);
                            dayin.Jiage(banjingfanwei.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        banjingfanweib.ActualHeight,
                                        banjingfanweib.BorderThickness);
                        }
                        if(zixianming.Visibility == Visibility.Visible) {
                            dayin.Siyongkuai(zixianming.ActualHeight);
                            dayin.Jiage(zixiant.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        zixianming.ActualHeight,
                                        zixianming.BorderThickness);
                            dayin.Jiage(zixian.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        zixianb.ActualHeight,
                                        zixianb.BorderThickness);
                        }
                        if(zixian1fanweiming.Visibility == Visibility.Visible) {
                            dayin.Siyongkuai(zixian1fanweiming.ActualHeight);
                            dayin.Jiage(zixian1fanweit.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        zixian1fanweiming.ActualHeight,
                                        zixian1fanweiming.BorderThickness);
                            dayin.Jiage(zixian1fanwei.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        zixian1fanweib.ActualHeight,
                                        zixian1fanweib.BorderThickness);
                        }
                    }
                    // The whole jisuan1 section, header included, is skipped unless it is visible;
                    // Hangxiansi shows it only in state 1 with Jisuansuoyin 0.
                    if(jisuan1.Visibility == Visibility.Visible) {
                        z1=new Expander();
                        z1.Header=  jisuan1.Header;
                        z1.IsExpanded
                          = (quanbu || (bool)jisuan1.IsExpanded);
                        dayin.Siyongkuai(22);
                        dayin.Jiayuansu(zuo,dayin.Y,z1);
                        if(quanbu || (bool)jisuan1.IsExpanded) {
                            dayin.Siyongkuai(c0mb.ActualHeight);
                            dayin.Jiage(c0m.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        c0mb.ActualHeight,
                                        c0mb.BorderThickness);
                            dayin.Jiage(c0.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        c0b.ActualHeight,
                                        c0b.BorderThickness);

                            dayin.Siyongkuai(c1mb.ActualHeight);
                            dayin.Jiage(c1m.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        c1mb.ActualHeight,
                                        c1mb.BorderThickness);
                            dayin.Jiage(c1.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        c1b.ActualHeight,
                                        c1b.BorderThickness);

                            dayin.Siyongkuai(g0mb.ActualHeight);
                            dayin.Jiage(g0m.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        g0mb.ActualHeight,
                                        g0mb.BorderThickness);
                            dayin.Jiage(g0.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        g0b.ActualHeight,
                                        g0b.BorderThickness);

                            dayin.Siyongkuai(g1mb.ActualHeight);
                            dayin.Jiage(g1m.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        g1mb.ActualHeight,
                                        g1mb.BorderThickness);
                            dayin.Jiage(g1.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        g1b.ActualHeight,
                                        g1b.BorderThickness);

                            dayin.Siyongkuai(bc0mb.ActualHeight);
                            dayin.Jiage(bc0m.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        bc0mb.ActualHeight,
                                        bc0mb.BorderThickness);
                            dayin.Jiage(bc0.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        bc0b.ActualHeight,
                                        bc0b.BorderThickness);

                            dayin.Siyongkuai(smb.ActualHeight);
                            dayin.Jiage(sm.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        smb.ActualHeight,
                                        smb.BorderThickness);
                            dayin.Jiage(s.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        sb.ActualHeight,
                                        sb.BorderThickness);
                        }
                    }
                    // The fdcs section is always printed; its rows from zongxinliceng onward are
                    // the ones that Hangxiansi shows or collapses.
                    z1=new Expander();
                    z1.Header= fdcs.Header;
                    z1.IsExpanded = (quanbu || (bool)fdcs.IsExpanded);
                    dayin.Siyongkuai(22);
                    dayin.Jiayuansu(zuo,dayin.Y,z1);
                    if(quanbu || (bool)fdcs.IsExpanded) {
                        dayin.Siyongkuai(xianbieming.ActualHeight);
                        dayin.Jiage(xianbiet.Text,
                                    lie0zuo,
                                    dayin.Y,
                                    lie0kuan,
                                    xianbieming.ActualHeight,
                                    xianbieming.BorderThickness);
                        dayin.Jiage(xianbie.Text,
                                    lie1zuo,
                                    dayin.Y,
                                    lie1kuan,
                                    xianbieb.ActualHeight,
                                    xianbieb.BorderThickness);

                        dayin.Siyongkuai(quxianbianhaoming.ActualHeight);
                        dayin.Jiage(quxianbianhaot.Text,
                                    lie0zuo,
                                    dayin.Y,
                                    lie0kuan,
                                    quxianbianhaoming.ActualHeight,
                                    quxianbianhaoming.BorderThickness);
                        dayin.Jiage(quxianbianhao.Text,
                                    lie1zuo,
                                    dayin.Y,
                                    lie1kuan,
                                    quxianbianhaob.ActualHeight,
                                    quxianbianhaob.BorderThickness);

                        if(zongxinlicengming.Visibility == Visibility.Visible) {
                            dayin.Siyongkuai(zongxinlicengming.ActualHeight);
                            dayin.Jiage(zongxinlicengt.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        zongxinlicengming.ActualHeight,
                                        zongxinlicengming.BorderThickness);
                            dayin.Jiage(zongxinliceng.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        zongxinlicengb.ActualHeight,
                                        zongxinlicengb.BorderThickness);
                        }
                        if(quxianbanjinming.Visibility == Visibility.Visible) {
                            dayin.Siyongkuai(quxianbanjinming.ActualHeight);
                            dayin.Jiage(quxianbanjint.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        quxianbanjinming.ActualHeight,
                                        quxianbanjinming.BorderThickness);
                            dayin.Jiage(quxianbanjin.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        quxianbanjinb.ActualHeight,
                                        quxianbanjinb.BorderThickness);
                        }
                        if(quancangming.Visibility == Visibility.Visible) {
                            dayin.Siyongkuai(quancangming.ActualHeight);
                            dayin.Jiage(quancangt.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        quancangming.ActualHeight,
                                        quancangming.BorderThickness);
                            dayin.Jiage(quancang.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        quancangb.ActualHeight,
                                        quancangb.BorderThickness);
                        }
                        if(t1ming.Visibility == Visibility.Visible) {
                            dayin.Siyongkuai(t1ming.ActualHeight);
                            dayin.Jiage(t1t.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        t1ming.ActualHeight,
                                        t1ming.BorderThickness);
                            dayin.Jiage(t1.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        t1b.ActualHeight,
                                        t1b.BorderThickness);
                        }
                        if(t2ming.Visibility == Visibility.Visible) {
                            dayin.Siyongkuai(t2ming.ActualHeight);
                            dayin.Jiage(t2t.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        t2ming.ActualHeight,
                                        t2ming.BorderThickness);
                            dayin.Jiage(t2.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        t2b.ActualHeight,
                                        t2b.BorderThickness);
                        }
                        if(zuanxiangming.Visibility == Visibility.Visible) {
                            dayin.Siyongkuai(zuanxiangming.ActualHeight);
                            dayin.Jiage(zuanxiangt.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        zuanxiangming.ActualHeight,
                                        zuanxiangming.BorderThickness);
                            dayin.Jiage(zuanxiang.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        zuanxiangb.ActualHeight,
                                        zuanxiangb.BorderThickness);
                        }
                        if(amingb.Visibility == Visibility.Visible) {
                            dayin.Siyongkuai(amingb.ActualHeight);
                            dayin.Jiage(aming.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        amingb.ActualHeight,
                                        amingb.BorderThickness);
                            dayin.Jiage(a.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        ab.ActualHeight,
                                        ab.BorderThickness);
                        }
                        if(zyming.Visibility == Visibility.Visible) {
                            dayin.Siyongkuai(zyming.ActualHeight);
                            dayin.Jiage(zyt.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        zyming.ActualHeight,
                                        zyming.BorderThickness);
                            dayin.Jiage(zy.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        zyb.ActualHeight,
                                        zyb.BorderThickness);
                        }
                        if(yzming.Visibility == Visibility.Visible) {
                            dayin.Siyongkuai(yzming.ActualHeight);
                            dayin.Jiage(yzt.Text,
                                        lie0zuo,
                                        dayin.Y,
                                        lie0kuan,
                                        yzming.ActualHeight,
                                        yzming.BorderThickness);
                            dayin.Jiage(yz.Text,
                                        lie1zuo,
                                        dayin.Y,
                                        lie1kuan,
                                        yzb.ActualHeight,
                                        yzb.BorderThickness);
                        }
                    }
                    // The last section prints the grid across the full width between the margins
                    // rather than in one column.
                    z1=new Expander();
                    z1.Header = jisuanbiao.Header;
                    z1.IsExpanded = (quanbu || (bool)jisuanbiao.IsExpanded);
                    dayin.Siyongkuai(22);
                    dayin.Jiayuansu(zuo,dayin.Y,z1);
                    if(quanbu || (bool)jisuanbiao.IsExpanded) {
                        dayin.Jiabiao(biao,zuo,you - zuo, false);
                    }
                }
            }
        }
        /// <summary>
        /// Must be called before any command that writes status text, because those handlers use
        /// zuangtai without a null check.
        /// </summary>
        public void Setzuangtai(Zuangtai zuangtai) {
            this.zuangtai = zuangtai;
        }
        public string Suoming {
            get {
                return(this.DataContext as Fudaiziju).Suoming;
            }
        }
        //计算绝对磨耗钢轨横坐标
        private void Baocuejisuan0(Huanyuan hy) {
            Fudaiziju suju = (Fudaiziju)this.DataContext;
            if(suju.Jisuan==1) {
                huanyuan.Jiqingcubaocuen(suju.Hangji);
            }
        }
        /// <summary>
        /// Shows or collapses the result rows from the data. States 0 and 4 with Jisuansuoyin 0
        /// collapse them, and state 1 with Jisuansuoyin 0 shows them; any other combination, such
        /// as state 2 or a nonzero Jisuansuoyin, leaves the current visibility as it is.
        /// </summary>
        private void Hangxiansi() {
            Fudaiziju suju = (Fudaiziju)this.DataContext;
            if( suju.Jisuan == 0
                || suju.Jisuan == 4) {
                if(suju.Jisuansuoyin==0) {
                    // The label border and the value border of each row are switched together,
                    // because Dayin tests the label border to decide whether to print the row.
                    jisuan1.Visibility = Visibility.Collapsed;
                    this.quancangming.Visibility = Visibility.Collapsed;
                    this.quancangb.Visibility = Visibility.Collapsed;
                    this.zongxinlicengming.Visibility = Visibility.Collapsed;
                    this.zongxinlicengb.Visibility = Visibility.Collapsed;
                    this.t1ming.Visibility = Visibility.Collapsed;
                    this.t1b.Visibility = Visibility.Collapsed;
                    this.t2ming.Visibility = Visibility.Collapsed;
                    this.t2b.Visibility = Visibility.Collapsed;
                    this.amingb.Visibility = Visibility.Collapsed;
                    this.ab.Visibility = Visibility.Collapsed;
                    this.zyming.Visibility = Visibility.Collapsed;
                    this.zyb.Visibility = Visibility.Collapsed;
                    this.yzming.Visibility = Visibility.Collapsed;
                    this.yzb.Visibility = Visibility.Collapsed;
                }
            }
            if( suju.Jisuan == 1
                && suju.Jisuansuoyin==0) {
                jisuan1.Visibility = Visibility.Visible;

                this.zongxinlicengming.Visibility = Visibility.Visible;
                this.zongxinlicengb.Visibility = Visibility.Visible;
                this.quancangming.Visibility = Visibility.Visible;
                this.quancangb.Visibility = Visibility.Visible;

                this.t1ming.Visibility = Visibility.Visible;
                this.t1b.Visibility = Visibility.Visible;
                this.t2ming.Visibility = Visibility.Visible;
                this.t2b.Visibility = Visibility.Visible;
                this.amingb.Visibility = Visibility.Visible;
                this.ab.Visibility = Visibility.Visible;
                this.zyming.Visibility = Visibility.Visible;
                this.zyb.Visibility = Visibility.Visible;
                this.yzming.Visibility = Visibility.Visible;
                this.yzb.Visibility = Visibility.Visible;
            }
        }
        internal void Setsuju(Fudaiziju suju) {
            // DataContext has to come first, because the Jisuan setter, Hangxiansi and the two
            // binding builders all cast it to Fudaiziju.
            this.DataContext = suju;
            // With the field at -1 on first load, this runs Hangxiansi for the loaded state; it
            // runs before huanyuan exists, which works because the setter does not touch history.
            Jisuan = suju.Jisuan;

            // The history is created fresh for each loaded object, so undo never reaches changes
            // made to a previous one.
            huanyuan = new Huanyuan(6,
                new Gengxinhuanyuan(huanyuan_Gengxinhuanyuan));

            aming_SelectionChanged();
            caming_SelectionChanged();
            Hangxiansi();
            // The form is editable only when Bianjizifu equals the empty string; otherwise it
            // opens locked until the MBianji command succeeds.
            this.Bianji = suju.Bianjizifu=="";
            issujugaibian = true;
            
        }
        /// <summary>
        /// Rebinds a to A with a converter chosen by Jiaosuoyin: 0, 1 and 2 each pick a different
        /// converter, and any other value leaves the binding without one. A new Binding is built
        /// because a binding cannot be changed once it is in use.
        /// </summary>
        private void aming_SelectionChanged() {
            Fudaiziju suju = (Fudaiziju)this.DataContext;
            Binding bd = new Binding();
            bd.Path = new PropertyPath("A");
            if(suju.Jiaosuoyin==0) {
                bd.Path = new PropertyPath("A");
                bd.Converter=new Jiaoduzuanhua();
            }
            else if(suju.Jiaosuoyin==1) {
                bd.Path = new PropertyPath("A");
                bd.Converter=new Doublezuanhua6();
            }
            else if(suju.Jiaosuoyin==2) {
                bd.Path = new PropertyPath("A");
                bd.Converter=new Huzuanhua();
            }
            // No NotifyOnSourceUpdated here, so edits typed into a do not raise SourceUpdated and
            // are not recorded.
            a.SetBinding(TextBox.TextProperty, bd);
        }
        /// <summary>
        /// Same converter choice as aming_SelectionChanged, keyed on Cajiaosuoyin and bound to Ca.
        /// </summary>
        private void caming_SelectionChanged() {
            Fudaiziju suju = (Fudaiziju)this.DataContext;
            Binding bd = new Binding();
            bd.Path = new PropertyPath("Ca");
            if(suju.Cajiaosuoyin==0) {
                bd.Path = new PropertyPath("Ca");
                bd.Converter=new Jiaoduzuanhua();
            }
            else if(suju.Cajiaosuoyin==1) {
                bd.Path = new PropertyPath("Ca");
                bd.Converter=new Doublezuanhua6();
            }
            else if(suju.Cajiaosuoyin==2) {
                bd.Path = new PropertyPath("Ca");
                bd.Converter=new Huzuanhua();
            }
            // TwoWay with NotifyOnSourceUpdated makes each edit of ca raise SourceUpdated, which
            // records it and resets the state to 0.
            bd.Mode = BindingMode.TwoWay;
            bd.NotifyOnSourceUpdated = true;
            ca.SetBinding(TextBox.TextProperty, bd);//textbox 的值设置到查出垫板厚
        }
        /// <summary>
        /// Callback from huanyuan when a step is applied: moving forward reads the name from Ming1,
        /// moving back reads it from Ming2. If that name is one of the two unit indexes, the
        /// matching binding is rebuilt so its converter fits the restored index.
        /// </summary>
        private void huanyuan_Gengxinhuanyuan(bool isqianjin, Huanyuanzi zi) {
            Fudaiziju suju = (Fudaiziju)this.DataContext;
            string id = "";
            if(isqianjin) {
                // A name that is not a string leaves id empty, so no binding is rebuilt, but the
                // status text is still refreshed.
                if(zi.Ming1 is string) {
                    id = (string)zi.Ming1;
                }
            }
            else {
                if(zi.Ming2 is string) {
                    id = (string)zi.Ming2;
                }
            }
            if(id=="Jiaosuoyin") {
                aming_SelectionChanged();
            }else if(id=="Cajiaosuoyin") {
                caming_SelectionChanged();
            }
            zuangtai.Suomingzifu = suju.Suoming; 
        }
        private void SuoduanguipeiziC_SourceUpdated(object sender, 
                                                DataTransferEventArgs e) {
            // Nothing is recorded unless the static Huanyuan.Getgengxin() returns true.
            if(Huanyuan.Getgengxin()) {
                FrameworkElement ft = (FrameworkElement)e.TargetObject;
                BindingExpression be1 = ft.GetBindingExpression(e.Property);
                // The edited property's name is taken from the binding path, for example Ca for
                // the ca text box, and recorded on the bound object.
                string ziming = be1.ParentBinding.Path.Path;
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(be1.DataItem, ziming);
                Fudaiziju suju = (Fudaiziju)this.DataContext;
                this.issujugaibian = true;

                // A change to a unit index on the main object only rebuilds its binding and closes
                // the group; the computed state is kept.
                if(be1.DataItem is Fudaiziju) {
                    if(ziming == "Jiaosuoyin") {
                        aming_SelectionChanged();
                        huanyuan.Jiesubaocuen();
                        zuangtai.Suomingzifu = suju.Suoming;
                        return;
                    }else if(ziming == "Cajiaosuoyin") {
                        caming_SelectionChanged();
                        huanyuan.Jiesubaocuen();
                        zuangtai.Suomingzifu = suju.Suoming;
                        return;
                    }
                }
                else if(be1.DataItem is Fudaizijuhang) {
                    huanyuan.Jiesubaocuen();
                    return;
                }
                // Any other property falls through to here: rows are saved when the state is 1,
                // the state reset is recorded while suju.Jisuan still holds the old value, and
                // only then is the field set to 0.
                Baocuejisuan0(huanyuan);
                huanyuan.Bu(suju, "Jisuan", 0, suju.Jisuan);
                huanyuan.Jiesubaocuen();
                this.Jisuan = 0;
                zuangtai.Suomingzifu = suju.Suoming; 
            }
        }
        private void jisuanbanjin_Click(object sender, 
                                       RoutedEventArgs e) {
            // The dialog is looked up by the assembly-qualified name of its data type; its data is
            // primed with option 0 and Xiancang set to twice Jiange, for example Jiange 1.5 gives
            // 3.
            QuxianbanjingzengsiW xyjsc 
              = 
          (QuxianbanjingzengsiW)Xiangmuji.Xiangmu(
           typeof(Quxianbanjingzengsi).AssemblyQualifiedName);//获取程序集中类型的合格名称
            Quxianbanjingzengsi qxsj = (Quxianbanjingzengsi)xyjsc.Suju;
            qxsj.Xuanxiangsuoyin=0;
            Fudaiziju suju = (Fudaiziju)this.Suju;
            qxsj.Xiancang= ((Quxiancansu)suju).Jiange*2;
            bool? dr = xyjsc.ShowDialog();
            if(dr==true) {
                double z = ((Quxian)xyjsc.Suju).R;
                // When the new R equals the current one, nothing is recorded and the state is
                // kept, so confirming the dialog without a change does not discard a result.
                if(((Quxian)suju).R != z) {
                    // Both the R change and the state reset go into one group, so a single Undo
                    // restores both.
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(
                                suju, 
                                "R", 
                                z, 
                                ((Quxian)suju).R);
                    huanyuan.Bu(
                                suju, 
                                "Jisuan", 
                                0, 
                                suju.Jisuan);
                    huanyuan.Jiesubaocuen();

                    ((Quxian)suju).R = z;
                    this.Jisuan = 0;
                    issujugaibian = true;
                }
            }
        }
        //计算全磨耗量
        private void jisuanquancang_Click(object sender, 
                                       RoutedEventArgs e) {
            // The dialog's data starts from a copy of R, L1, L2 and A from the current object;
            // only the resulting L is read back.
            var jisuanquancangw = new QuxianquancangW();
            ((Quxian)jisuanquancangw.Suju).R
                = ((Quxian)(Fudaiziju)this.Suju).R;//从基本情报中复制
            ((Quxian)jisuanquancangw.Suju).L1
                = ((Quxian)(Fudaiziju)this.Suju).L1;//从基本情报中复制
            ((Quxian)jisuanquancangw.Suju).L2
                = ((Quxian)(Fudaiziju)this.Suju).L2;//从基本情报中复制
            jisuanquancangw.Suju.A 
                = ((Quxiancansu)(Fudaiziju)this.Suju).A;//从基本情报中复制
            bool? dr = jisuanquancangw.ShowDialog();
            if(dr==true) {
                Fudaiziju suju = (Fudaiziju)this.Suju;
                double z = ((Quxian)jisuanquancangw.Suju).L;
                // As with the radius, an unchanged L records nothing and keeps the state.
                if(((Quxian)suju).L != z) {
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(
                                suju, 
                                "L", 
                                z, 
                                ((Quxian)suju).L);
                    huanyuan.Bu(
                                suju, 
                                "Jisuan", 
                                0, 
                                suju.Jisuan);
                    huanyuan.Jiesubaocuen();
                    ((Quxian)suju).L = z;
                    this.Jisuan = 0;
                    issujugaibian = true;
                }
            }
        }
    //查垫板库
    private void cadaoca_Click(object sender, 
                                   RoutedEventArgs e) {
        Fudaiziju suju = this.DataContext as Fudaiziju;
        // Caxuan builds the picker for the current Cajiaosuoyin; after OK, the chosen entry is
        // read from the static Daocacicuen.Xuanze.
        Window caxuan = Daocacicuen.Caxuan(suju.Cajiaosuoyin);
        bool? dr = caxuan.ShowDialog();
        if(dr == true) {
            Daocacicuen daocac = Daocacicuen.Xuanze as Daocacicuen;
            // N, Ca and B are each recorded before they are assigned, so every Zi call receives
            // the old value; all three plus the state reset form one group. Unlike the dialog
            // handlers, this runs even when the picked values equal the current ones.
            huanyuan.Kaisibaocuen();
            int w = daocac.Xinghao;
            huanyuan.Zi(
                        suju, 
                        "N", 
                        w, 
                        suju.N);
            suju.N = w;
            double zecajiao = daocac.Zecajiao;
            huanyuan.Zi(suju, 
                        "Ca", 
                        zecajiao, 
                        suju.Ca);
            suju.Ca = zecajiao;
            // Houcang is divided by 1000 before it is stored in B; for example, 20 becomes 0.02.
            double hd = daocac.Houcang/1000d;
            huanyuan.Zi(
                        suju, 
                        "B", 
                        hd, 
                        suju.B);
            suju.B=hd;
            huanyuan.Bu(
                        suju, 
                        "Jisuan", 
                        0, 
                        suju.Jisuan);
            huanyuan.Jiesubaocuen();
            this.Jisuan = 0;
            issujugaibian = true;
        }
    }
    }
}

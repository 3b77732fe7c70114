/*
 * Drives a WPF control that edits one Suoduanguipeizi model, which Setsuju must attach before any
 * handler runs, since nearly every handler casts DataContext to that type and uses the huanyuan
 * object Setsuju creates. Edits arrive from bound fields through SourceUpdated, from grid commands
 * on biao, and from the jisuanguifeng dialog. Each edit brackets its recorded changes between
 * huanyuan.Kaisibaocuen and Jiesubaocuen, sets issujugaibian, and usually resets Jisuan to 0.
 * Jisuan mirrors the model and shows or hides the result labels, Bianji toggles read-only state
 * and gates editing commands, and Dayin lays the form out for A4 printing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Torsaro.Xianlus.Xlyhs;
using Torsaro.Xianlus.Gangguis;
using Wpfs.W;
using Wpfs.Cs;
using Lys;
using Lys.Dayins;
using Wpfs.Huanyuans;
using Lys.Jiekou;
using Wpfs.Excels;

namespace Torsaro.Xianlus.Quxians
{
    /// <summary>
    /// suoduanguipeizi.xaml 的交互逻辑
    /// </summary>
    public partial class SuoduanguipeiziC : UserControl, ILyxiangmu
    {
        /// <summary>
        /// Created anew in Setsuju for each model; its Houtui and Qianjin back the Undo and Redo
        /// commands, and changes are recorded into it through Zi and Bu.
        /// </summary>
        private Huanyuan huanyuan;
        private Zuangtai zuangtai;
        /// <summary>
        /// Set true by every editing path and by Setsuju; in this class only the Issujugaibian
        /// setter can clear it.
        /// </summary>
        private bool issujugaibian;
        /// <summary>
        /// Starts true, so the Bianji setter changes the controls' read-only state only when a
        /// different value is later assigned.
        /// </summary>
        private bool bianji = true;
        /// <summary>
        /// Cleared while Setsuoduanguicangzu rebuilds the model's data, so
        /// SuoduanguipeiziC_SourceUpdated does not record updates raised during that rebuild.
        /// </summary>
        private bool isgengxin = true;
        /// <summary>
        /// Stays -1 until Setsuju copies the model's value. Any value other than 0 disables the
        /// calculate command, and only values above 0 show the result labels.
        /// </summary>
        private int jisuan = -1;
        private TabControl yeji;

        internal SuoduanguipeiziC()
        {
            this.InitializeComponent();
            this.SourceUpdated += this.SuoduanguipeiziC_SourceUpdated;
            // Bindings added to this serve the whole control; those added to biao.CommandBindings
            // handle only commands routed through the grid, so Paste, grid printing, export and
            // Liexiangdeng apply only when the grid is the command target.
            this.CommandBindings.Add(new CommandBinding(Xlyh.MJisuan, this.jisuan_Executed, this.jisuan_CanExecute));
            CommandBinding bindingDayin = new CommandBinding(ApplicationCommands.Print, this.dayin_Executed, this.zuce_CanExecute);
            this.CommandBindings.Add(bindingDayin);
            bindingDayin = new CommandBinding(Dg.MDayin, this.biaodayin_Executed, this.zuce_CanExecute);
            biao.CommandBindings.Add(bindingDayin);
            bindingDayin = new CommandBinding(Dg.MDaocuExcel, this.biaodaocuXml_Executed, this.zuce_CanExecute);
            biao.CommandBindings.Add(bindingDayin);
            bindingDayin = new CommandBinding(Dg.MDayinkongbiao, this.biaodayinkongbiao_Executed, this.zuce_CanExecute);
            biao.CommandBindings.Add(bindingDayin);
            bindingDayin = new CommandBinding(Dg.MLiexiangdeng, this.biaoLiexiangdeng_Executed, this.biaoLiexiangdeng_CanExecute);
            biao.CommandBindings.Add(bindingDayin);
            bindingDayin = new CommandBinding(ApplicationCommands.Undo, this.Undo_Executed, this.Undo_CanExecute);
            this.CommandBindings.Add(bindingDayin);
            bindingDayin = new CommandBinding(ApplicationCommands.Redo, this.Redo_Executed, this.Redo_CanExecute);
            this.CommandBindings.Add(bindingDayin);
            bindingDayin = new CommandBinding(ApplicationCommands.Paste, this.biaoZantie_Executed, this.biaoZantie_CanExecute);
            biao.CommandBindings.Add(bindingDayin);
            this.CommandBindings.Add(new CommandBinding(Xlyh.MBianji, this.bianji_Executed, this.bianji_CanExecute));
            this.CommandBindings.Add(new CommandBinding(Xlyh.MGaibianjimima, this.gaibianjimima_Executed, this.gaibianjimima_CanExecute));
        }

        private void jisuan_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Nothing happens unless Xinxi.Siyong() returns true.
            if (Xinxi.Siyong())
            {
                this.zuangtai.Setsuoming("正在计算...");
                Suoduanguipeizi sp = (Suoduanguipeizi)this.DataContext;
                this.huanyuan.Kaisibaocuen();
                // Records Jisuan going from its current value to 1 (new value first, then old, the
                // same order jisuanguifeng_Click uses with Zi) before the Jisuan setter writes 1
                // into the model and shows the result labels.
                this.huanyuan.Bu(sp, "Jisuan", 1, sp.Jisuan);
                this.huanyuan.Jiesubaocuen();
                this.Jisuan = 1;
                this.issujugaibian = true;
                // Makes the grid re-read every row after the model change.
                this.biao.Items.Refresh();
                this.zuangtai.Suomingzifu = sp.Suoming;
            }
        }

        private void jisuan_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Disabled before Setsuju (Jisuan -1), once results exist (Jisuan 1), and in read-only
            // mode.
            e.CanExecute = this.bianji && this.Jisuan == 0;
        }

        private void dayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            A4dayin dayin = new A4dayin();
            // quanbu false prints only the sections that are expanded on screen; collapsed ones
            // print just their header.
            this.Dayin(dayin, false);
            dayin.Dayin();
        }

        private void biaodayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Xinxi.Siyong("j");
            A4dayin dayin = new A4dayin();
            double l = dayin.Yebian.Left;
            // The table spans from the left margin l to r, the page width less the right margin.
            // With a width of 210 and margins of 20, it starts at 20 and is 170 wide.
            double r = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            dayin.Jiabiao( this.biao, l, r - l, false);
            dayin.Dayin();
        }

        private void biaodayinkongbiao_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            A4dayin dayin = new A4dayin();
            double l = dayin.Yebian.Left;
            double r = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            dayin.Jiakongbiao( this.biao, l, r - l, false, 18);
            dayin.Dayin();
        }

        private void biaodaocuXml_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DataGridXml x = new DataGridXml();
            x.Jiabiao( this.biao, true);
            x.Sengcengwenjian( "绝对零度", "缩短轨配置");
        }

        private void zuce_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Every print and export command shares this check, so all of them are disabled
            // whenever Xinxi.R() is false.
            e.CanExecute = Xinxi.R();
        }

        private void biaoLiexiangdeng_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.bianji && this.biao.CanLiexiangdeng;
        }

        private void biaoLiexiangdeng_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Suoduanguipeizi sp = (Suoduanguipeizi)this.DataContext;
            this.huanyuan.Kaisibaocuen();
            // Liexiandeng applies the column operation and returns the affected column; that
            // column's binding path decides what follows.
            DataGridColumn liexiang = this.biao.Liexiandeng(this.huanyuan);
            string lieming = ((Binding)liexiang.ClipboardContentBinding).Path.Path;
            // Edits to the Neiguigongca or Waiguigongca columns are recomputed in place with
            // Jisuansijicuoca and keep Jisuan. Any other column invalidates the results, so a
            // reset of Jisuan to 0 is recorded and applied.
            if (lieming == "Neiguigongca" || lieming == "Waiguigongca")
            {
                sp.Jisuansijicuoca();
            }
            else
            {
                this.huanyuan.Bu(sp, "Jisuan", 0, sp.Jisuan);
                this.Jisuan = 0;
            }
            this.huanyuan.Jiesubaocuen();
            this.issujugaibian = true;
            this.zuangtai.Suomingzifu = sp.Suoming;
        }

        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.bianji && this.huanyuan.Ishoutui;
        }

        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.huanyuan.Houtui();
            // After Houtui restores the model, Jisuan is read back from it so the result labels
            // match the restored value rather than the control's cached one.
            this.Jisuan = ((Suoduanguipeizi)this.Suju).Jisuan;
            this.issujugaibian = true;
        }

        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.bianji && this.huanyuan.Isqianjin;
        }

        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.huanyuan.Qianjin();
            // Same resynchronisation as Undo_Executed, after Qianjin.
            this.Jisuan = ((Suoduanguipeizi)this.Suju).Jisuan;
            this.issujugaibian = true;
        }

        private void biaoZantie_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.bianji && this.biao.CanZantie;
        }

        private void biaoZantie_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Suoduanguipeizi sp = (Suoduanguipeizi)this.DataContext;
            this.huanyuan.Kaisibaocuen();
            this.biao.Zantie(this.huanyuan);
            // Pasted rows are recomputed inside the same bracket, and Jisuan is left unchanged.
            sp.Jisuansijicuoca();
            this.huanyuan.Jiesubaocuen();
            this.issujugaibian = true;
        }

        private void bianji_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Offered only while the control is read-only, as the way to unlock editing.
            e.CanExecute = !this.bianji && Xinxi.R();
        }

        private void bianji_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The dialog receives the model's Bianjizifu. Only when it returns true does its Fuhe
            // become the new Bianji value, so cancelling leaves the mode as it was.
            MimaF f = new MimaF(((Suoduanguipeizi)this.DataContext).Bianjizifu);
            if ((bool)f.ShowDialog() == true)
            {
                this.Bianji = f.Fuhe;
            }
        }

        private void gaibianjimima_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.bianji && Xinxi.R();
        }

        private void gaibianjimima_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Built without an argument. On acceptance its Mima replaces the model's Bianjizifu
            // and marks the data changed; this change is not recorded through huanyuan.
            MimaF f = new MimaF();
            if ((bool)f.ShowDialog() == true)
            {
                ((Suoduanguipeizi)this.DataContext).Bianjizifu = f.Mima;
                this.issujugaibian = true;
            }
        }

        public Menu Menu
        {
            get
            {
                // Looked up by resource key on each access; FindResource throws if the key is
                // missing.
                return (Menu)this.FindResource("suoduanpeizimenu");
            }
        }

        public bool Bianji
        {
            get
            {
                return this.bianji;
            }
            set
            {
                // The controls are toggled only on a real change, but the field is stored in every
                // case.
                if (this.bianji != value)
                {
                    bool yn = !value;
                    this.xianbie.IsReadOnly = yn;
                    this.bianhao.IsReadOnly = yn;
                    this.banjing.IsReadOnly = yn;
                    this.yuanqucang.IsReadOnly = yn;
                    this.he1.IsReadOnly = yn;
                    this.he2.IsReadOnly = yn;
                    this.guifeng.IsReadOnly = yn;
                    // Buttons and suoduan take IsEnabled, so they get value itself, while the text
                    // fields and the grid take IsReadOnly, so they get its negation yn.
                    this.jisuanguifeng.IsEnabled = value; 
                    this.yicang.IsReadOnly = yn;
                    this.suoduan.IsEnabled = value;
                    this.biao.IsReadOnly = yn;
                }
                this.bianji = value;
            }
        }

        private int Jisuan
        {
            get
            {
                return this.jisuan;
            }
            set
            {
                // Result labels show only for positive values, so 0 and -1 both collapse them.
                if (value > 0)
                {
                    this.dabiao.Visibility = Visibility.Visible;
                    this.caiyong.Visibility = Visibility.Visible;
                }
                else
                {
                    this.dabiao.Visibility = Visibility.Collapsed;
                    this.caiyong.Visibility = Visibility.Collapsed;
                }
                // Also writes the model, so DataContext must already hold a Suoduanguipeizi;
                // Setsuju assigns DataContext before setting this.
                this.jisuan = ((Suoduanguipeizi)this.DataContext).Jisuan = value;
            }
        }
        /// <summary>
        /// The same object as DataContext, exposed through the ILuyingsuju interface.
        /// </summary>
        public ILuyingsuju Suju
        {
            get
            {
                return (ILuyingsuju)this.DataContext;
            }
        }
        
        public bool Issujugaibian
        {
            get
            {
                return this.issujugaibian;
            }
            set
            {
                this.issujugaibian = value;
            }
        }

        public TabControl Yeji
        {
            get
            {
                return this.yeji;
            }
            set
            {
                yeji = value;
            }
        }

        public void Dayin(A4dayin dayin, bool quanbu)
        {
            double l = dayin.Yebian.Left;
            double r = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            // The layout has two columns: captions run from l to ll and values from rr to r, with
            // a 3-unit gap centred on the page. With a width of 210 and margins of 20, ll is 103.5
            // and rr is 106.5, and both columns are 83.5 wide.
            double ll = A4dayin.Yecicuen.Width / 2 - 1.5;
            double rr = A4dayin.Yecicuen.Width / 2 + 1.5;
            double zo = ll - l;
            double yo = r - rr;
            // A fresh Expander copies yizi's header for printing, and quanbu forces it open.
            Expander exp = new Expander();
            exp.Header = this.yizi.Header;
            exp.IsExpanded = quanbu || this.yizi.IsExpanded;
            // Before drawing at dayin.Y, each row first calls Siyongkuai with the height it needs;
            // header rows use 22.
            dayin.Siyongkuai( 22);
            dayin.Jiayuansu(l, dayin.Y, exp);
            if (quanbu || this.yizi.IsExpanded)
            {
                dayin.Siyongkuai(this.xianbieming.ActualHeight);
                // Each field prints as two cells on one row: the caption on the left with the
                // caption border's height and thickness, and the value on the right with the value
                // border's.
                dayin.Jiage(this.xianbiet.Text, l, dayin.Y, zo, this.xianbieming.ActualHeight, this.xianbieming.BorderThickness);
                dayin.Jiage(this.xianbie.Text, rr, dayin.Y, yo, this.xianbieb.ActualHeight, this.xianbieb.BorderThickness);
                dayin.Siyongkuai(this.bianhaoming.ActualHeight);
                dayin.Jiage(this.bianhaot.Text, l, dayin.Y, zo, this.bianhaoming.ActualHeight, this.bianhaoming.BorderThickness);
                dayin.Jiage(this.bianhao.Text, rr, dayin.Y, yo, this.bianhaob.ActualHeight, this.bianhaob.BorderThickness);
                dayin.Siyongkuai(this.banjingming.ActualHeight);
                dayin.Jiage(this.banjingt.Text, l, dayin.Y, zo, this.banjingming.ActualHeight, this.banjingming.BorderThickness);
                dayin.Jiage(this.banjing.Text, rr, dayin.Y, yo, this.banjingb.ActualHeight, this.banjingb.BorderThickness);
                dayin.Siyongkuai(this.yuanqucangming.ActualHeight);
                dayin.Jiage(this.yuanqucangt.Text, l, dayin.Y, zo, this.yuanqucangming.ActualHeight, this.yuanqucangming.BorderThickness);
                dayin.Jiage(this.yuanqucang.Text, rr, dayin.Y, yo, this.yuanqucangb.ActualHeight, this.yuanqucangb.BorderThickness);
                dayin.Siyongkuai(this.he1ming.ActualHeight);
                dayin.Jiage(this.he1t.Text, l, dayin.Y, zo, this.he1ming.ActualHeight, this.he1ming.BorderThickness);
                dayin.Jiage(this.he1.Text, rr, dayin.Y, yo, this.he1b.ActualHeight, this.he1b.BorderThickness);
                dayin.Siyongkuai(this.he2ming.ActualHeight);
                dayin.Jiage(this.he2t.Text, l, dayin.Y, zo, this.he2ming.ActualHeight, this.he2ming.BorderThickness);
                dayin.Jiage(this.he2.Text, rr, dayin.Y, yo, this.he2b.ActualHeight, this.he2b.BorderThickness);
                dayin.Siyongkuai(this.suoduanming.ActualHeight);
                dayin.Jiage(this.suoduant.Text, l, dayin.Y, zo, this.suoduanming.ActualHeight, this.suoduanming.BorderThickness);
                dayin.Jiage(this.suoduan.Text, rr, dayin.Y, yo, this.suoduanb.ActualHeight, this.suoduanb.BorderThickness);
                dayin.Siyongkuai(this.yicangming.ActualHeight);
                dayin.Jiage(this.yicangt.Text, l, dayin.Y, zo, this.yicangming.ActualHeight, this.yicangming.BorderThickness);
                dayin.Jiage(this.yicang.Text, rr, dayin.Y, yo, this.yicangb.ActualHeight, this.yicangb.BorderThickness);
                dayin.Siyongkuai(this.guifengming.ActualHeight);
                dayin.Jiage(this.guifengt.Text, l, dayin.Y, zo, this.guifengming.ActualHeight, this.guifengming.BorderThickness);
                dayin.Jiage(this.guifeng.Text, rr, dayin.Y, yo, this.guifengb.ActualHeight, this.guifengb.BorderThickness);
            }
            // The calculation section prints only if it is visible on screen.
            if (this.jisuanjiegou.Visibility == Visibility.Visible)
            {
                exp = new Expander();
                exp.Header = this.jisuanjiegou.Header;
                exp.IsExpanded = quanbu || this.jisuanjiegou.IsExpanded;
                dayin.Siyongkuai( 22);
                dayin.Jiayuansu(l, dayin.Y, exp);
                if (quanbu || this.jisuanjiegou.IsExpanded)
                {
                    Suoduanguipeizi sp = (Suoduanguipeizi)this.DataContext;
                    // The two result lines, drawn 2 below the row top, appear only when results
                    // exist, matching the on-screen caiyong and dabiao labels.
                    if(this.Jisuan > 0)
                    {
                        dayin.Siyongkuai(this.caiyong.ActualHeight);
                        dayin.Jiazifu("采用" + sp.Biaozuencang + "m缩短轨" + sp.Gensu + "根", l, dayin.Y + 2);
                        dayin.Siyongkuai(this.dabiao.ActualHeight);
                        dayin.Jiazifu(this.dabiao.Text, l, dayin.Y + 2);
                    }
                    // Unlike biaodayin_Executed, which passes false as the last flag, this passes
                    // true.
                    dayin.Jiabiao(this.biao, l, r - l, true);
                }
            }

        }

        /// <summary>
        /// Must run before any edit, because the handlers write status text through zuangtai.
        /// </summary>
        public void Setzuangtai(Zuangtai zuangtai)
        {
            this.zuangtai = zuangtai;
        }

        public string Suoming
        {
            get
            {
                return ((Suoduanguipeizi)this.DataContext).Suoming;
            }
        }

        /// <summary>
        /// Called just before Jisuan is reset to 0. When the model still holds results (Jisuan 1),
        /// sp.Hangji is first passed to huanyuan.Jiqingcubaocuen.
        /// </summary>
        private void Baocuejisuan0(Huanyuan hy)
        {
            Suoduanguipeizi sp = (Suoduanguipeizi)this.DataContext;
            if(sp.Jisuan == 1)
            {
                this.huanyuan.Jiqingcubaocuen(sp.Hangji);
            }
        }

        internal void Setsuju(Suoduanguipeizi suju)
        {
            this.DataContext = suju;
            this.Jisuan = suju.Jisuan;
            // Each model gets a new huanyuan, built with 6 and huanyuan_Gengxinhuanyuan as its
            // callback.
            this.huanyuan = new Wpfs.Huanyuans.Huanyuan(6, this.huanyuan_Gengxinhuanyuan);
            this.issujugaibian = true;
            // Bianji is set last, from the model's Bianjizifu, once huanyuan exists.
            this.Bianji = suju.Bianjizifu == "";
        }

        /// <summary>
        /// isqianjin chooses which recorded name is checked: Ming1 when true, Ming2 otherwise. For
        /// "R" the set is rebuilt with isgengxin cleared, and row entries rerun Jisuansijicuoca
        /// instead. Every branch ends by refreshing the status text.
        /// </summary>
        private void huanyuan_Gengxinhuanyuan(bool isqianjin, Wpfs.Huanyuans.Huanyuanzi zi)
        {
            Suoduanguipeizi sp = (Suoduanguipeizi)this.DataContext ;
            if (zi.Lei is Suoduanguipeizi)
            {
                string lei;
                if (isqianjin)
                {
                    lei = (string)zi.Ming1;
                }
                else
                {
                    lei = (string)zi.Ming2;
                }
                if (lei == "R")
                {
                    this.isgengxin = false;
                    sp.Setsuoduanguicangzu();
                    this.isgengxin = true;
                }
            }
            else if (zi.Lei is Suoduanguipeizihang)
            {
                sp.Jisuansijicuoca();
                this.zuangtai.Suomingzifu = sp.Suoming;
                return;
            }
            this.zuangtai.Suomingzifu = sp.Suoming;
        }

        private void SuoduanguipeiziC_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // When either guard is false, the binding update is not recorded.
            if (this.isgengxin && Huanyuan.Getgengxin())
            {
                FrameworkElement target = (FrameworkElement)e.TargetObject;
                BindingExpression he = target.GetBindingExpression(e.Property);
                // The binding path names the changed property, and Zi records it together with the
                // bound item.
                string path = he.ParentBinding.Path.Path;
                this.huanyuan.Kaisibaocuen();
                this.huanyuan.Zi(he.DataItem, path);
                Suoduanguipeizi sp = (Suoduanguipeizi)this.DataContext;
                this.issujugaibian = true;
                if (he.DataItem is Suoduanguipeizi)
                {
                    // Changing R rebuilds the set through Setsuoduanguicangzu and resets
                    // Suoduancangsuoyin to 0, after Zi records 0 as new and suo as old. R then
                    // falls through to the Jisuan reset below.
                    if (path == "R")
                    {
                        this.isgengxin = false;
                        int suo = sp.Suoduancangsuoyin;
                        sp.Setsuoduanguicangzu();
                        this.isgengxin = true;
                        this.huanyuan.Zi(sp, "Suoduancangsuoyin", 0, suo);
                        sp.Suoduancangsuoyin = 0;
                    }
                    // Xian and Bianhao leave the results valid: Bu records Jisuan with equal new
                    // and old values, and the method returns before the reset and the status
                    // update.
                    if (path == "Xian" || path == "Bianhao")
                    {
                        this.huanyuan.Bu(sp, "Jisuan", sp.Jisuan, sp.Jisuan);
                        this.huanyuan.Jiesubaocuen();
                        return;
                    }
                }
                else if (he.DataItem is Suoduanguipeizihang)
                {
                    // Row edits are recomputed with Jisuansijicuoca and, like Xian and Bianhao,
                    // keep Jisuan.
                    sp.Jisuansijicuoca();
                    this.huanyuan.Bu(sp, "Jisuan", sp.Jisuan, sp.Jisuan);
                    this.huanyuan.Jiesubaocuen();
                    return;
                }
                // Any other model property invalidates the results: Baocuejisuan0 runs, the reset
                // to 0 is recorded, the bracket closes, and then the setter hides the result
                // labels.
                this.Baocuejisuan0(this.huanyuan);
                this.huanyuan.Bu(sp, "Jisuan", 0, sp.Jisuan);
                this.huanyuan.Jiesubaocuen();
                this.Jisuan = 0;

                this.zuangtai.Suomingzifu = sp.Suoming;
            }
        }

        private void jisuanguifeng_Click(object sender, RoutedEventArgs e)
        {
            // Gets the dialog from Lys.Xiangmuji by the assembly-qualified name of Guifengsezi and
            // casts it to GuifengseziW.
            GuifengseziW w = (GuifengseziW)Lys.Xiangmuji.Xiangmu(typeof(Guifengsezi).AssemblyQualifiedName);
            Suoduanguipeizi sp = (Suoduanguipeizi)this.DataContext;
            // Proceeds only when the dialog is accepted and its Yuliuguifeng differs from
            // sp.Guifeng.
            if ((bool)w.ShowDialog() == true && w.Suju.Yuliuguifeng != sp.Guifeng)
            {
                double guifeng = (double)w.Suju.Yuliuguifeng;
                if (guifeng != sp.Guifeng)
                {
                    this.huanyuan.Kaisibaocuen();
                    // sp.Guifeng still holds the old value when Zi runs, so the record gets both
                    // new and old; the model is assigned only afterwards.
                    this.huanyuan.Zi(sp, "Guifeng", guifeng, sp.Guifeng);
                    this.Baocuejisuan0(this.huanyuan);
                    this.huanyuan.Bu(sp, "Jisuan", 0, sp.Jisuan);
                    this.huanyuan.Jiesubaocuen();
                    // Assigned directly to the model rather than through a binding, so
                    // SourceUpdated does not fire, and this method records the change itself.
                    sp.Guifeng = guifeng;
                    this.Jisuan = 0;
                    this.issujugaibian = true;
                }
            }
        }
    }
}

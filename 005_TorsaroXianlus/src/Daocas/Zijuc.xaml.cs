/*
 * Implements a WPF editor view for one Ziju record: input boxes bound to its properties, a result
 * table biao, undo and redo through a Huanyuan history, A4dayin printing and an export of the
 * table. Setsuju must run first, since it sets the DataContext and creates the history that the
 * undo, compute and SourceUpdated handlers use. Setzuangtai must also have been called before any
 * edit or undo, because those paths write status text to it. Binding updates that raise
 * SourceUpdated are recorded in the history and, except for Weizi, drop the Jisuan state to 0 so
 * compute can run again in edit mode. Fudaizengsi at the end is a Zengsi subclass with fixed
 * settings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using Microsoft.Win32;
using Wpfs;
using Wpfs.Excels;
using Wpfs.Huanyuans;
using Wpfs.Cs;
using Wpfs.W;
using Lys.Dayins;
using Lys.Jiekou;
using Lys;
using Torsaro.Xianlus.Quxians;
using Torsaro.Xianlus.Xlyhs;
using Torsaro.Xianlus.Daocas;

namespace Torsaro.Xianlus.Daocas
{
	public partial class ZijuC : UserControl, ILyxiangmu
    {
        /// <summary>
        /// Undo/redo history, created anew by Setsuju for each record loaded.
        /// </summary>
        private Huanyuan huanyuan;

        /// <summary>
        /// Status object from Setzuangtai; the edit, compute and history callbacks write the
        /// record's Suoming text into it.
        /// </summary>
        private Zuangtai zuangtai;

        /// <summary>
        /// This class only ever sets this to true, on load, edit, compute, undo, redo and
        /// edit-string change; clearing it is left to whoever uses Issujugaibian.
        /// </summary>
        private bool issujugaibian;

        private TabControl yeji;

        /// <summary>
        /// The Bianji setter toggles controls only when the value differs from this field, so it
        /// must mirror the current state of the inputs.
        /// </summary>
        private bool bianji = true;

        /// <summary>
        /// Gate for SuoduanguipeiziC_SourceUpdated; while false, binding updates are neither
        /// recorded nor reset Jisuan.
        /// </summary>
        private bool isgengxin = true;

        /// <summary>
        /// Local copy of Ziju.Jisuan: -1 before any record is loaded, 0 after inputs change
        /// (compute allowed), 1 after the compute command.
        /// </summary>
        private int jisuan = -1;

        internal ZijuC()
        {
            this.InitializeComponent();
            // SourceUpdated bubbles up from every binding inside this control that has
            // NotifyOnSourceUpdated set, so this single handler sees all such edits.
            this.SourceUpdated += this.SuoduanguipeiziC_SourceUpdated;
            // Changing aming's selection swaps the binding path and converter of the a box.
            aming.SelectionChanged += this.aming_SelectionChanged;
            // Compute, print, undo, redo, edit and edit-string commands are bound on the control
            // itself, so they resolve while focus is anywhere inside it.
            this.CommandBindings.Add
                (new CommandBinding(Xlyh.MJisuan, this.jisuan_Executed, this.jisuan_CanExecute));
            CommandBinding zuce = new CommandBinding
                (ApplicationCommands.Print, this.dayin_Executed, this.zuce_CanExecute);
            this.CommandBindings.Add(zuce);
            zuce = new CommandBinding
                (Dg.MDayin, this.biaodayin_Executed, this.zuce_CanExecute);
            // The table print, export and empty-table commands are bound on biao, so they resolve
            // only when routed from the table.
            this.biao.CommandBindings.Add(zuce);
            zuce = new CommandBinding
                (Dg.MDaocuExcel, this.biaodaocuXml_Executed, this.zuce_CanExecute);
            this.biao.CommandBindings.Add(zuce);
            zuce = new CommandBinding(Dg.MDayinkongbiao, this.biaodayinkongbiao_Executed, 
                this.zuce_CanExecute);
            this.biao.CommandBindings.Add(zuce);
            zuce = new CommandBinding
                (ApplicationCommands.Undo, this.Undo_Executed, this.Undo_CanExecute);
            this.CommandBindings.Add(zuce);
            zuce = new CommandBinding
                (ApplicationCommands.Redo, this.Redo_Executed, this.Redo_CanExecute);
            this.CommandBindings.Add(zuce);
            this.CommandBindings.Add(new CommandBinding
                (Xlyh.MBianji, this.bianji_Executed, this.bianji_CanExecute));
            this.CommandBindings.Add(new CommandBinding(Xlyh.MGaibianjimima, 
                this.gaibianjimima_Executed, this.gaibianjimima_CanExecute));
	    }
        
        #region 无绑定

        /// <summary>
        /// 计算菜单
        /// </summary>
        public Menu Menu
        {
            get
            {
                // FindResource searches this control's and its ancestors' resources and throws if
                // the key is not found.
                return (Menu)this.FindResource("jisuanmenu0");
            }
        }

        /// <summary>
        /// 编辑方式
        /// </summary>
        public bool Bianji
        {
            get
            {
                return this.bianji;
            }
            set
            {
                // When the value actually changes, the text boxes turn read-only and aming and
                // cadaoca are disabled, since those two change data without typing.
                if ( this.bianji != value )
                {
                    bool zhi = ! value ;
                    this.weizi.IsReadOnly = zhi ;
                    this.cl.IsReadOnly = zhi;
                    this.u.IsReadOnly = zhi;
                    this.h.IsReadOnly = zhi;
                    this.k.IsReadOnly = zhi;
                    this.s.IsReadOnly = zhi;
                    this.l0.IsReadOnly = zhi;
                    this.a.IsReadOnly = zhi;
                    this.aming.IsEnabled = value;
                    this.r.IsReadOnly = zhi;
                    this.cadaoca.IsEnabled = value;
                }
                this.bianji = value;
            }
        }

        /// <summary>
        /// 是否已计算
        /// </summary>
        private int Jisuan
        {
            get
            {
                return jisuan;
            }
            set
            {
                // Writes both the local copy and the bound Ziju so CanExecute checks and the
                // stored record stay in step; DataContext must already be a Ziju.
                jisuan = ((Ziju)DataContext).Jisuan = value;
            }
        }

        /// <summary>
        /// 数据
        /// </summary>
        public ILuyingsuju Suju
        {
            get
            {
                return (ILuyingsuju)DataContext;
            }
        }

        /// <summary>
        /// 数据是否改变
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
        /// 页基
        /// </summary>
        public TabControl Yeji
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
        /// Lays the input section out as two columns, label left and value right, with a 3-unit gap
        /// centred on the page. Example: Width 210 with margins 20 gives zuo 20, you 190, columns
        /// 20 to 103.5 and 106.5 to 190, each 83.5 wide. quanbu forces collapsed sections to print
        /// expanded.
        /// </summary>
        public void Dayin( Lys.Dayins.A4dayin dayin, bool quanbu )
        {
            double zuo = dayin.Yebian.Left;
            double you = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            double zhongzuo = A4dayin.Yecicuen.Width / 2 - 1.5;
            double zhongyou = A4dayin.Yecicuen.Width / 2 + 1.5;
            double zuowidth = zhongzuo - zuo;
            double youwidth = you - zhongyou;
            Expander yz = new Expander();
            yz.Header = this.yizi.Header;
            yz.IsExpanded = quanbu || this.yizi.IsExpanded ;
            // Each row first passes its height to Siyongkuai and is then drawn at dayin.Y; 22 is
            // the height reserved for the copied expander header.
            dayin.Siyongkuai (22);
            dayin.Jiayuansu (zuo, dayin.Y, yz);
            // Rows use the on-screen ActualHeight and border of their controls, so the control
            // must have been laid out or those heights are zero.
            if ( quanbu || this.yizi.IsExpanded )
            {
                dayin.Siyongkuai (this.weizimb.ActualHeight);
                dayin.Jiage(this.weizim.Text, zuo, dayin.Y, zuowidth, this.weizimb.ActualHeight, this.weizimb.BorderThickness);
                dayin.Jiage(this.weizi.Text, zhongyou, dayin.Y, youwidth, this.weizib.ActualHeight, this.weizib.BorderThickness);
                dayin.Siyongkuai (this.clming.ActualHeight);
                dayin.Jiage(this.clt.Text, zuo, dayin.Y, zuowidth, this.clming.ActualHeight, this.clming.BorderThickness);
                dayin.Jiage(this.cl.Text, zhongyou, dayin.Y, youwidth, this.clb.ActualHeight, this.clb.BorderThickness);
                dayin.Siyongkuai (this.l0ming.ActualHeight);
                dayin.Jiage(this.l0t.Text, zuo, dayin.Y, zuowidth, this.l0ming.ActualHeight, this.l0ming.BorderThickness);
                dayin.Jiage(this.l0.Text, zhongyou, dayin.Y, youwidth, this.l0b.ActualHeight, this.l0b.BorderThickness);
                dayin.Siyongkuai (this.uming.ActualHeight);
                dayin.Jiage(this.ut.Text, zuo, dayin.Y, zuowidth, this.uming.ActualHeight, this.uming.BorderThickness);
                dayin.Jiage(this.u.Text, zhongyou, dayin.Y, youwidth, this.ub.ActualHeight, this.ub.BorderThickness);
                dayin.Siyongkuai (this.hming.ActualHeight);
                dayin.Jiage(this.ht.Text, zuo, dayin.Y, zuowidth, this.hming.ActualHeight, this.hming.BorderThickness);
                dayin.Jiage(this.h.Text, zhongyou, dayin.Y, youwidth, this.hb.ActualHeight, this.hb.BorderThickness);
                dayin.Siyongkuai (this.kming.ActualHeight);
                dayin.Jiage(this.kt.Text, zuo, dayin.Y, zuowidth, this.kming.ActualHeight, this.kming.BorderThickness);
                dayin.Jiage(this.k.Text, zhongyou, dayin.Y, youwidth, this.kb.ActualHeight, this.kb.BorderThickness);
                dayin.Siyongkuai (this.sming.ActualHeight);
                dayin.Jiage(this.st.Text, zuo, dayin.Y, zuowidth, this.sming.ActualHeight, this.sming.BorderThickness);
                dayin.Jiage(this.s.Text, zhongyou, dayin.Y, youwidth, this.sb.ActualHeight, this.sb.BorderThickness);
                dayin.Siyongkuai (this.amingb.ActualHeight);
                dayin.Jiage(this.aming.Text, zuo, dayin.Y, zuowidth, this.amingb.ActualHeight, this.amingb.BorderThickness);
                dayin.Jiage(this.a.Text, zhongyou, dayin.Y, youwidth, this.ab.ActualHeight, this.ab.BorderThickness);
                dayin.Siyongkuai (this.rming.ActualHeight);
                dayin.Jiage(this.rt.Text, zuo, dayin.Y, zuowidth, this.rming.ActualHeight, this.rming.BorderThickness);
                dayin.Jiage(this.r.Text, zhongyou, dayin.Y, youwidth, this.rb.ActualHeight, this.rb.BorderThickness);
            }
            // The result table is printed only while its section is visible on screen, spanning
            // the full width between the margins.
            if ( this.jisuanjiegou.Visibility == Visibility.Visible )
            {
                Expander jg = new Expander();
                jg.Header = this.jisuanjiegou.Header;
                jg.IsExpanded = quanbu || this.jisuanjiegou.IsExpanded;
                dayin.Siyongkuai (22);
                dayin.Jiayuansu (zuo, dayin.Y, jg);
                if (quanbu || this.jisuanjiegou.IsExpanded)
                {
                    dayin.Jiabiao(this.biao, zuo, you - zuo, true);
                }
            }
        }

        /// <summary>
        /// 设置状态
        /// </summary>
        public void Setzuangtai(Zuangtai zuangtai)
        {
            this.zuangtai = zuangtai;
        }

        /// <summary>
        /// 索引
        /// </summary>
        public string Suoming
        {
            get
            {
                return (this.DataContext as Ziju).Suoming;
            }
        }

        #endregion

        /// <summary>
        /// 保存计算
        /// </summary>
        private void Baocuejisuan0(Huanyuan hy)
        {
            Ziju zj = this.DataContext as Ziju;
            // Only in the computed state (1) is Hangji passed to Jiqingcubaocuen; in states 0 and
            // -1 nothing is stored. The caller has already opened a history group.
            if (zj.Jisuan == 1)
            {
                this.huanyuan.Jiqingcubaocuen(zj.Hangji);
            }
        }

        internal void Setsuju(Ziju suju)
        {
            // DataContext must be set before Jisuan, whose setter writes through to DataContext as
            // a Ziju.
            this.DataContext = suju;
            this.Jisuan = suju.Jisuan;
            // A fresh history per record means undo never reaches changes made to a previously
            // loaded record.
            this.huanyuan = new Huanyuan(6, huanyuan_Gengxinhuanyuan);
            this.issujugaibian = true;
            // Edit mode follows the record's stored edit string; the Bianji setter then sets the
            // read-only state of the inputs to match.
            this.Bianji = suju.Bianjizifu == "";
        }

        /// <summary>
        /// Callback from the history after a step; it only refreshes the status text from Suoming.
        /// </summary>
        private void huanyuan_Gengxinhuanyuan(bool isqianjin, Huanyuanzi zi)
        {
            Ziju zj = this.DataContext as Ziju;
            this.zuangtai.Suomingzifu = zj.Suoming; //索状态
        }

        private void SuoduanguipeiziC_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            if (this.isgengxin)
            {
                if (Huanyuan.Getgengxin())
                {
                    FrameworkElement fy = e.TargetObject as FrameworkElement;
                    BindingExpression be = fy.GetBindingExpression(e.Property);
                    // The binding path, such as Weizi, names the changed property, and the history
                    // records it against the bound item.
                    string bdm = be.ParentBinding.Path.Path;
                    // Opens the grouping that Jiesubaocuen closes on both branches below.
                    this.huanyuan.Kaisibaocuen();
                    this.huanyuan.Zi(be.DataItem, bdm);
                    Ziju suju = this.DataContext as Ziju;
                    this.issujugaibian = true;
                    // A Weizi change only updates the status. Any other edit invalidates the
                    // result: the computed rows are stored, Jisuan's change to 0 is recorded with
                    // its old value, then the state is set to 0. Example: editing R while Jisuan
                    // is 1 stores Hangji, records 1 to 0 and re-enables compute.
                    if (be.DataItem is Ziju && bdm == "Weizi")
                    {
                        this.huanyuan.Jiesubaocuen();
                        this.zuangtai.Setsuoming(suju.Suoming);
                    }
                    else
                    {
                        this.Baocuejisuan0(this.huanyuan);
                        this.huanyuan.Bu(suju, "Jisuan", 0, suju.Jisuan);
                        this.huanyuan.Jiesubaocuen();
                        this.Jisuan = 0;
                        this.zuangtai.Suomingzifu = suju.Suoming;
                    }
                }
            }
        }

        #region 计算菜单

        /// <summary>
        /// 计算命令的响应程序 
        /// </summary>
        private void jisuan_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Returns without any change when Xinxi.Siyong() is false.
            if ( !Xinxi.Siyong() )
            {
                return;
            }
            this.zuangtai.Setsuoming("正在计算...");
            Ziju zj = this.DataContext as Ziju;
            this.huanyuan.Kaisibaocuen();
            // Recording the old value before setting 1 lets undo restore the earlier state;
            // Undo_Executed then re-reads Jisuan from the data.
            this.huanyuan.Bu(zj, "Jisuan", 1, zj.Jisuan);
            this.huanyuan.Jiesubaocuen();
            this.Jisuan = 1;
            this.issujugaibian = true;
            // Refresh makes biao re-read its items so the rows show the new state.
            this.biao.Items.Refresh();
            this.zuangtai.Suomingzifu = zj.Suoming;  //索状态
        }

        /// <summary>
        /// 计算命令的CanExeecute程序
        /// </summary>
        private void jisuan_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Compute needs edit mode and state 0; a control with no record yet (-1) or a computed
            // record (1) keeps it disabled.
            e.CanExecute = this.bianji && this.Jisuan == 0;
        }

        /// <summary>
        /// 打印
        /// </summary>
        private void dayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            A4dayin dayin = new A4dayin();
            this.Dayin(dayin, false);
            dayin.Dayin();
        }

        /// <summary>
        /// 表打印
        /// </summary>
        private void biaodayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The result of this Xinxi.Siyong call is not checked; printing goes ahead either way.
            Xinxi.Siyong("j");
            A4dayin dayin = new A4dayin();
            double zuo = dayin.Yebian.Left;
            double you = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            dayin.Jiabiao(this.biao, zuo, you - zuo, false);
            dayin.Dayin();
        }

        private void biaodayinkongbiao_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            A4dayin dayin = new A4dayin();
            double zuo = dayin.Yebian.Left;
            double you = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            dayin.Jiakongbiao(this.biao, zuo, you - zuo, false, 18);
            dayin.Dayin();
        }

        /// <summary>
        /// 表导出
        /// </summary>
        private void biaodaocuXml_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DataGridXml dx = new DataGridXml();
            dx.Jiabiao(this.biao, true);
            dx.Sengcengwenjian("绝对零度", "缩短轨配置");
        }

        /// <summary>
        /// 登记命令的CanExeecute程序
        /// </summary>
        private void zuce_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Print and export availability depends only on Xinxi.R(), not on edit mode.
            e.CanExecute = Xinxi.R();
        }

        /// <summary>
        /// 撤销的CanExecute
        /// </summary>
        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Undo is blocked outside edit mode even when the history has steps.
            e.CanExecute = this.bianji && this.huanyuan.Ishoutui;
        }

        /// <summary>
        /// 撤销
        /// </summary>
        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.huanyuan.Houtui();
            // The history step can restore Ziju.Jisuan, so the local copy is re-read from the
            // data; the setter writes the same value back.
            this.Jisuan = (this.Suju as Ziju).Jisuan;
            this.issujugaibian = true;
        }

        /// <summary>
        /// 重做的CanExecute
        /// </summary>
        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.bianji && this.huanyuan.Isqianjin;
        }

        /// <summary>
        /// 重做
        /// </summary>
        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.huanyuan.Qianjin();
            this.Jisuan = (this.Suju as Ziju).Jisuan;
            this.issujugaibian = true;
        }

        /// <summary>
        /// 编辑方式的CanExecute
        /// </summary>
        private void bianji_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Offered only while not editing; the dialog is the sole way back into edit mode.
            e.CanExecute = !this.bianji && Xinxi.R();
        }

        /// <summary>
        /// 编辑
        /// </summary>
        private void bianji_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The dialog receives the stored edit string; on OK, edit mode becomes whatever Fuhe
            // reports, so a false result leaves editing off.
            MimaF m = new MimaF((this.DataContext as Ziju).Bianjizifu);
            bool? y = m.ShowDialog();
            if (y == true)
            {
                this.Bianji = m.Fuhe;
            }
        }

        /// <summary>
        /// 改变编辑密码的CanExecute
        /// </summary>
        private void gaibianjimima_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The edit string can only be changed while in edit mode.
            e.CanExecute = this.bianji && Xinxi.R();
        }

        /// <summary>
        /// 改变编辑密码
        /// </summary>
        private void gaibianjimima_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MimaF m = new MimaF();
            bool? y = m.ShowDialog();
            if (y == true)
            {
                (this.DataContext as Ziju).Bianjizifu = m.Mima;
                // The new string is assigned directly, not through the history, so undo does not
                // revert it; only the changed flag is set.
                this.issujugaibian = true;
            }
        }

        #endregion

        /// <summary>
        /// Indexes 0, 1 and 2 each bind the a box to A with a different converter; any other index,
        /// including -1 when nothing is selected, binds it to N instead.
        /// </summary>
        private void aming_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Binding bd = new Binding();
            bd.Path = new PropertyPath("A");
            if (this.aming.SelectedIndex == 0)
            {
                bd.Path.Path = "A";
                bd.Converter = new Jiaoduzuanhua();
            }
            else if (this.aming.SelectedIndex == 1)
            {
                bd.Path.Path = "A";
                bd.Converter = new Doublezuanhua6();
            }
            else if (this.aming.SelectedIndex == 2)
            {
                bd.Path.Path = "A";
                bd.Converter = new Huzuanhua();
            }
            else
            {
                bd.Path.Path = "N";
                bd.Converter = new Doublezuanhua1();
            }
            // TwoWay with NotifyOnSourceUpdated lets typing in a reach
            // SuoduanguipeiziC_SourceUpdated; without it those edits would skip the history and
            // leave Jisuan unchanged.
            bd.Mode = BindingMode.TwoWay;
            bd.NotifyOnSourceUpdated = true;
            // SetBinding replaces the previous binding on a, so the box at once shows the value
            // through the new converter.
            this.a.SetBinding(TextBox.TextProperty, bd);
        }

        private void cadaoca_Click(object sender, RoutedEventArgs e)
        {
            Ziju zj = this.DataContext as Ziju;
            Window c;
            // Jiaodusuoyin 3 opens the chooser without an index; any other value is passed to it.
            if (zj.Jiaodusuoyin == 3)
            {
                c = Daocacicuen.Caxuan();
            }
            else
            {
                c = Daocacicuen.Caxuan(zj.Jiaodusuoyin);
            }
            bool? qx = c.ShowDialog();
            if (qx == true)
            {
                // The choice is read from the static Xuanze after the dialog closes with OK.
                Daocacicuen daocaci = Daocacicuen.Xuanze as Daocacicuen;
                this.huanyuan.Kaisibaocuen();
                // Assigning properties in code does not raise SourceUpdated, so each change is
                // recorded by hand with new and old values before the assignment.
                int xinghao = daocaci.Xinghao;
                this.huanyuan.Zi(zj, "N", xinghao, zj.N);
                zj.N = xinghao;
                double zecajiao = daocaci.Zecajiao;
                this.huanyuan.Zi(zj, "A", zecajiao, zj.A);
                zj.A = zecajiao;
                double jiancang = daocaci.Jiancang;
                this.huanyuan.Zi(zj, "L0", jiancang, zj.L0);
                zj.L0 = jiancang;
                // Banjing is divided by 1000 before it is stored; for example 400 becomes 0.4 in
                // R.
                double banjing = (double)daocaci.Banjing / 1000;
                this.huanyuan.Zi(zj, "R", banjing, zj.R);
                zj.R = banjing;
                // As with typed edits, the new values invalidate the result: the change of Jisuan
                // to 0 is recorded and applied in the same group.
                this.huanyuan.Bu(zj, "Jisuan", 0, zj.Jisuan);
                this.huanyuan.Jiesubaocuen();
                this.Jisuan = 0;
                this.issujugaibian = true;
            }
        }
    }

    #region 辅助类

    /// <summary>
    /// 扶壁增速
    /// </summary>
    internal class Fudaizengsi : Zengsi
    {
        /// <summary>
        /// All settings are fixed here; the class adds no members of its own beyond this
        /// constructor.
        /// </summary>
        internal Fudaizengsi()
        {
            this.jiange = 5;
            this.jisuansuoyin = 3;
            this.zixiansuoyin = 1;
            this.huanhe1fanwei = new FanweiD(0);
            this.huanhe2fanwei = new FanweiD(0);
            this.zixian1fanwei = new FanweiD(7.5, 1000);
        }
    }

    #endregion
}

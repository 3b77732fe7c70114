/*
 * Hosts an editor for a Cahoucazenziju data object: three text fields plus a row table (biao),
 * with commands to calculate, edit rows, paste, clear, undo and redo, print, export, and lock
 * editing behind a password. Setzuangtai and Setsuju must both run before any command is handled,
 * because the handlers use zuangtai and the huanyuan built in Setsuju without null checks. Edits
 * are recorded in huanyuan, usually grouped between Kaisibaocuen and Jiesubaocuen. Several edits
 * reset the calculation state to 0 through the Jisuan property, which writes both the field and
 * the data and refreshes table columns 2 and 3. Every change sets issujugaibian, which the owner
 * reads through Issujugaibian.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using Lys.Dayins;
using Torsaro.Xianlus.Xlyhs;
using Wpfs.Huanyuans;
using Window = System.Windows.Window;
using Lys.Jiekou;
using Wpfs.Excels;

namespace Torsaro.Xianlus.Daocas
{
    /// <summary>
    /// CahoucazenzijuC.xaml 的交互逻辑
    /// </summary>
    public partial class CahoucazenzijuC : UserControl, ILyxiangmu
    {
        /// <summary>
        /// Created in Setsuju and drives Undo/Redo; each Setsuju replaces it, so history never
        /// spans two data objects.
        /// </summary>
        private Wpfs.Huanyuans.Huanyuan huanyuan;
        private Lys.Zuangtai zuangtai;
        /// <summary>
        /// Set to true by each edit handler and by Setsuju; only the owner clears it through
        /// Issujugaibian.
        /// </summary>
        private bool issujugaibian;
        /// <summary>
        /// Starts true so that the first Bianji assignment to true leaves the controls' read-only
        /// state as loaded.
        /// </summary>
        private bool bianji=true;
        /// <summary>
        /// Mirror of the data's Jisuan; -1 only until Setsuju runs. The code treats 0 as
        /// "calculation allowed" and sets 1 after calculating.
        /// </summary>
        private int jisuan=-1;

        internal CahoucazenzijuC()
        {
            InitializeComponent();
            // SourceUpdated only fires for bindings with NotifyOnSourceUpdated set, so only those
            // edits are recorded by the handler below.
            this.SourceUpdated += new EventHandler<DataTransferEventArgs>(SuoduanguipeiziC_SourceUpdated);
            #region 菜单命令
            // Bindings added to this control handle commands raised anywhere inside it; those
            // added to biao only catch commands routed from within the table.
            this.CommandBindings.Add(new CommandBinding(Xlyh.MJisuan,
              jisuan_Executed, jisuan_CanExecute));
            CommandBinding dayin = new CommandBinding(ApplicationCommands.Print,
                dayin_Executed, zuce_CanExecute);
            this.CommandBindings.Add(dayin);
            CommandBinding biaodayin = new CommandBinding(Wpfs.Cs.Dg.MDayin,
                biaodayin_Executed, zuce_CanExecute);
            biao.CommandBindings.Add(biaodayin);
            CommandBinding biaodaocuXml = new CommandBinding(Wpfs.Cs.Dg.MDaocuExcel,
                biaodaocuXml_Executed, zuce_CanExecute);
            biao.CommandBindings.Add(biaodaocuXml);
            CommandBinding biaodayinkongbiao = new CommandBinding(Wpfs.Cs.Dg.MDayinkongbiao,
                biaodayinkongbiao_Executed, zuce_CanExecute);
            biao.CommandBindings.Add(biaodayinkongbiao);
            CommandBinding biaoliexiandeng = new CommandBinding(Wpfs.Cs.Dg.MLiexiangdeng,
                biaoLiexiangdeng_Executed, biaoLiexiangdeng_CanExecute);
            biao.CommandBindings.Add(biaoliexiandeng);
            CommandBinding biaosancuhang = new CommandBinding(Wpfs.Cs.Dg.MSancuhang,
                biaosancuhang_Excuted, biaosancuhang_CanExecute);
            biao.CommandBindings.Add(biaosancuhang);
            CommandBinding biaocaruhang = new CommandBinding(Wpfs.Cs.Dg.MCaruhang,
                biaocaruhang_Excuted,biaosancuhang_CanExecute);
            biao.CommandBindings.Add(biaocaruhang);
            CommandBinding biaoqingcu = new CommandBinding(Wpfs.Cs.Dg.MQingcu,
               biaoqingcu_Executed, biaoqingcu_CanExecute);
            biao.CommandBindings.Add(biaoqingcu);
            CommandBinding undo = new CommandBinding(ApplicationCommands.Undo,
                Undo_Executed, Undo_CanExecute);
            this.CommandBindings.Add(undo);
            CommandBinding redo = new CommandBinding(ApplicationCommands.Redo,
                Redo_Executed, Redo_CanExecute);
            this.CommandBindings.Add(redo);
            CommandBinding zantie = new CommandBinding(ApplicationCommands.Paste,
             biaoZantie_Executed, biaoZantie_CanExecute);
            biao.CommandBindings.Add(zantie);
            CommandBinding bianji = new CommandBinding(Xlyh.MBianji,
                 bianji_Executed, bianji_CanExecute);
            this.CommandBindings.Add(bianji);
            CommandBinding gaibianjimima = new CommandBinding(Xlyh.MGaibianjimima,
            gaibianjimima_Executed, gaibianjimima_CanExecute);
            this.CommandBindings.Add(gaibianjimima);
            #endregion
        }
        #region 命令操作

        private void jisuan_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Nothing happens, not even the status text, when Xinxi.Siyong() returns false.
            if (!Xinxi.Siyong())
            {
                return;
            }
            zuangtai.Setsuoming("正在计算...");
            Cahoucazenziju suju=(Cahoucazenziju)DataContext;
            huanyuan.Kaisibaocuen();
            // Bu takes the object, property name, new value and old value, so undoing this step
            // puts back the prior Jisuan.
            huanyuan.Bu(suju,"Jisuan",1,suju.Jisuan);
            huanyuan.Jiesubaocuen();
            // Setting 1 makes jisuan_CanExecute false until some edit sets Jisuan back to 0, and
            // shows columns 2 and 3.
            Jisuan = 1;
            issujugaibian = true;
            zuangtai.Suomingzifu = suju.Suoming;
        }
        private void jisuan_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Allowed only while editable, uncalculated (0) and with at least one row in Hangji.
            e.CanExecute = bianji && Jisuan == 0 && ((Cahoucazenziju)DataContext).Hangji.Count > 0;
        }
        private void biaoLiexiangdeng_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && biao.CanLiexiangdeng;
        }

        private void biaoLiexiangdeng_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Cahoucazenziju suju = (Cahoucazenziju)DataContext;
            huanyuan.Kaisibaocuen();
            // The table operation is recorded into the same undo group as the Jisuan reset below,
            // so one Undo reverts both.
            biao.Liexiandeng(huanyuan);
            // The old value is captured before Jisuan is cleared so that the undo step can restore
            // it.
            int yuanjisuan = suju.Jisuan;
            Jisuan = 0;
            huanyuan.Bu(suju,"Jisuan",suju.Jisuan,yuanjisuan);
            huanyuan.Jiesubaocuen();
            issujugaibian = true;
            zuangtai.Suomingzifu = suju.Suoming;
        }
        private void biaocaruhang_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            Cahoucazenziju suju = (Cahoucazenziju)DataContext;
            // The data object records its own undo steps; the control then copies back whatever
            // Jisuan the data chose.
            suju.Hangjicaruhang(biao.SelectedCells, huanyuan);
            issujugaibian = true;
            Jisuan = suju.Jisuan;
            zuangtai.Suomingzifu = suju.Suoming;
        }
        private void biaosancuhang_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            Cahoucazenziju suju = (Cahoucazenziju)DataContext;
            suju.Hangjisancuhang(biao.SelectedCells,huanyuan);
            issujugaibian = true;
            Jisuan = suju.Jisuan;
            // Toggling CanUserAddRows off and on makes the grid rebuild its new-item placeholder
            // row after the rows change.
            biao.CanUserAddRows = false;
            biao.CanUserAddRows = true;
            zuangtai.Suomingzifu = suju.Suoming;

        }
        private void biaosancuhang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // CanExecute is only assigned inside this branch; otherwise it keeps its default of
            // false.
            if (bianji && Xinxi.R())
            {
                e.CanExecute = biao.Isxuanze();
            }
        }
        private void biaoqingcu_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The rows are only cleared if the user answers Yes.
            if (MessageBox.Show("是否清除计算表数据", "清除", MessageBoxButton.YesNo)
                == MessageBoxResult.Yes)
            {
                Cahoucazenziju suju = (Cahoucazenziju)DataContext;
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
            e.CanExecute = bianji && biao.Items.Count > 0 && Xinxi.R();
        }
        private void dayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Dayin with quanbu false prints only the sections that are expanded on screen.
            A4dayin dayin = new A4dayin();
            Dayin(dayin, false);
            dayin.Dayin();
        }
        private void biaodayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Xinxi.Siyong("j");

            A4dayin dayin = new A4dayin();
            double zuo = dayin.Yebian.Left;
            // you is the x position of the right margin, so the table width is you - zuo; for a
            // page width of 210 and margins of 20, zuo = 20, you = 190, width = 170.
            double you = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            dayin.Jiabiao(biao, zuo, you - zuo, false);
            dayin.Dayin();
        }

        private void biaodayinkongbiao_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            A4dayin dayin = new A4dayin();
            double zuo = dayin.Yebian.Left;
            double you = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            // Prints the table layout without its data, using the same page margins as
            // biaodayin_Executed.
            dayin.Jiakongbiao(biao, zuo, you - zuo, false, 18d);
            dayin.Dayin();
        }

        private void biaodaocuXml_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DataGridXml dgx = new DataGridXml();
            dgx.Jiabiao(biao,true);
            dgx.Sengcengwenjian("示例单位", "缩短轨配置");
        }
        private void zuce_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Xinxi.R();
        }

        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && huanyuan.Ishoutui;
        }

        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Houtui();
            // The undone step may have restored a different Jisuan, so the control re-reads it;
            // the setter also refreshes the columns.
            Jisuan = ((Cahoucazenziju)Suju).Jisuan;
            issujugaibian = true;
        }

        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && huanyuan.Isqianjin;
        }

        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Qianjin();
            Jisuan = ((Cahoucazenziju)Suju).Jisuan;
            issujugaibian = true;
        }
        #endregion
        public System.Windows.Controls.Menu Menu
        {
            // FindResource throws if "jisuanmenu1" is not found in the resources.
            get { return (System.Windows.Controls.Menu)this.FindResource("jisuanmenu1"); }
        }

        #region ILyxiangmu 成员
        /// <summary>
        /// 是否可编辑
        /// </summary>
        public bool Bianji
        {
            get
            {
                return bianji;
            }
            set
            {
                // The four inputs are only touched when the value actually changes; the field is
                // assigned either way.
                if (bianji != value)
                {
                    bool dusi = !value;
                    weizi.IsReadOnly = dusi;
                    n.IsReadOnly = dusi;
                    zcb.IsReadOnly = dusi;
                    biao.IsReadOnly = dusi;
                }
                bianji = value;
            }
        }
        private void biaoZantie_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && biao.CanZantie;
        }

        private void biaoZantie_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Cahoucazenziju suju = (Cahoucazenziju)DataContext;
            huanyuan.Kaisibaocuen();
            // Paste is recorded as one undo group but, unlike other row edits, leaves Jisuan
            // unchanged.
            biao.Zantie(huanyuan);
            huanyuan.Jiesubaocuen();
            issujugaibian = true;
        }

        private void bianji_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !bianji && Xinxi.R();
        }

        private void bianji_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The dialog is given the stored Bianjizifu; a confirmed dialog whose Fuhe is false
            // leaves editing off.
            Wpfs.W.MimaF mimaF = new Wpfs.W.MimaF((this.DataContext as Cahoucazenziju).Bianjizifu);
            if (mimaF.ShowDialog() == true)
            {
                Bianji = mimaF.Fuhe;
            }
        }

        private void gaibianjimima_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && Xinxi.R();
        }

        private void gaibianjimima_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Wpfs.W.MimaF mimaF = new Wpfs.W.MimaF();
            if (mimaF.ShowDialog() == true)
            {
                (this.DataContext as Cahoucazenziju).Bianjizifu = mimaF.Mima;
                issujugaibian = true;
            }
        }
        private int Jisuan
        {
            get { return jisuan; }
            set {
                // Chained assignment keeps the field and the data's Jisuan identical; the column
                // refresh depends on the data's value.
                jisuan = ((Cahoucazenziju)DataContext).Jisuan = value;
                Hangxiansi();
            }
        }
        /// <summary>
        /// 素据
        /// </summary>
        public ILuyingsuju Suju
        {
            get { return (ILuyingsuju)DataContext; }
        }
        /// <summary>
        /// 素据是否改变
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
        private TabControl yeji;
        /// <summary>
        /// 屏幕面板，加入最外层面板上，供打印用，
        /// </summary>
        public TabControl Yeji
        {
            get { return yeji; }
            set { yeji = value; }
        }

        /// <summary>
        /// 打印，程序末直接打印，早给面板加上内容
        /// </summary>
        /// <param name="dayin">用于打印的面版</param>
        public void Dayin(A4dayin dayin, bool quanbu)
        {
            double zuo = dayin.Yebian.Left;
            double you = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            // Splits the page at its midline with a 3-unit gap: labels go from zuo to zhongjian,
            // values from zhongjian2 to you. With width 210 and margins 20, zhongjian = 103.5,
            // zhongjian2 = 106.5 and both columns are 83.5 wide.
            double zhongjian = A4dayin.Yecicuen.Width / 2 - 1.5;
            double zhongjian2 = A4dayin.Yecicuen.Width / 2 + 1.5;
            double dzuo = zhongjian - zuo;
            double dyou = you - zhongjian2;

            #region 移子
            Expander jsys1 = new Expander();
            jsys1.Header = yizi.Header;
            // The printed Expander header copies the on-screen section and is shown expanded when
            // quanbu is set.
            jsys1.IsExpanded = quanbu || yizi.IsExpanded;
            dayin.Siyongkuai(22);
            dayin.Jiayuansu(zuo, dayin.Y, jsys1);
            if (quanbu || yizi.IsExpanded)
            {
                // Each Siyongkuai call comes before the row placed at dayin.Y, and it uses the
                // on-screen label border's height so the printed rows match the screen.
                dayin.Siyongkuai(weizimb.ActualHeight);
                dayin.Jiage(weizim.Text, zuo, dayin.Y, dzuo, weizimb.ActualHeight, weizimb.BorderThickness);
                dayin.Jiage(weizi.Text, zhongjian2, dayin.Y, dyou, weizib.ActualHeight, weizib.BorderThickness);
                dayin.Siyongkuai(nmb.ActualHeight);
                dayin.Jiage(nm.Text, zuo, dayin.Y, dzuo, nmb.ActualHeight, nmb.BorderThickness);
                dayin.Jiage(n.Text, zhongjian2, dayin.Y, dyou, nb.ActualHeight, nb.BorderThickness);
                dayin.Siyongkuai(zcbmb.ActualHeight);
                dayin.Jiage(zcbm.Text, zuo, dayin.Y, dzuo, zcbmb.ActualHeight, zcbmb.BorderThickness);
                dayin.Jiage(zcb.Text, zhongjian2, dayin.Y, dyou, zcbb.ActualHeight, zcbb.BorderThickness);
            }
            #endregion

            #region 计算程序
            // The table section is printed only while jisuanjiegou is visible on screen, even when
            // quanbu is true.
            if (jisuanjiegou.Visibility == Visibility.Visible)
            {
                #region 加载计算
                jsys1 = new Expander();
                jsys1.Header = jisuanjiegou.Header;
                jsys1.IsExpanded = quanbu || jisuanjiegou.IsExpanded;
                dayin.Siyongkuai(22);
                dayin.Jiayuansu(zuo, dayin.Y, jsys1);
                #endregion
                if (quanbu || jisuanjiegou.IsExpanded)
                {
                    Cahoucazenziju suju = (Cahoucazenziju)DataContext;
                    dayin.Jiabiao(biao, zuo, you - zuo, true);
                }
            }
            #endregion
        }


        /// <summary>
        /// 另放置保存进度及进度的状态栏，供保存后设置状态栏
        /// </summary>
        public void Setzuangtai(Lys.Zuangtai zuangtai)
        {
            // Must be called before any command runs; the handlers write status text through this
            // reference.
            this.zuangtai = zuangtai;
        }

        public string Suoming
        {
            get { return ((Cahoucazenziju)DataContext).Suoming; }
        }

    
        #endregion

        private void Hangxiansi()
        {
            Cahoucazenziju suju = (Cahoucazenziju)DataContext;
            // Columns 2 and 3 are hidden when Jisuan is 0 or 4 and shown for any other value,
            // including 1 after calculating.
            if (suju.Jisuan == 4 || suju.Jisuan == 0)
            {
                biao.Columns[2].Visibility = Visibility.Collapsed;
                biao.Columns[3].Visibility = Visibility.Collapsed;
            }
            else
            {
                biao.Columns[2].Visibility = Visibility.Visible;
                biao.Columns[3].Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 设置按断轨配置计算素据
        /// </summary>
        /// <param name="suju"></param>
        internal void Setsuju(Cahoucazenziju suju)
        {
            // DataContext must be set first because the Jisuan setter and Hangxiansi cast it.
            DataContext = suju;
            Jisuan = suju.Jisuan;
            Hangxiansi();
            huanyuan = new Huanyuan(6, huanyuan_Gengxinhuanyuan);
            issujugaibian = true;
            // Editing starts enabled only when Bianjizifu equals ""; otherwise bianji_Executed
            // must succeed first.
            Bianji = suju.Bianjizifu == "";
        }
        private void huanyuan_Gengxinhuanyuan(bool isqianjin, Wpfs.Huanyuans.Huanyuanzi zi)
        {
            Cahoucazenziju suju = (Cahoucazenziju)DataContext;
            // Casting to object forces a reference comparison, so the rows are re-sorted only when
            // the undone or redone step belongs to the Hangji collection itself.
            if ((object)zi.Lei == (object)suju.Hangji)
            {
                suju.Hangjipaixu();
            }
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void SuoduanguipeiziC_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // Huanyuan.Getgengxin() gates recording, so updates that arrive while it returns false
            // are not added to the history.
            if (Huanyuan.Getgengxin())
            {
                FrameworkElement lei =(FrameworkElement) e.TargetObject;
                BindingExpression shuxing = lei.GetBindingExpression(e.Property);
                // The binding path names the changed property; together with DataItem it
                // identifies what Zi records.
                String name = shuxing.ParentBinding.Path.Path;
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(shuxing.DataItem, name);
                Cahoucazenziju suju = (Cahoucazenziju)DataContext;
                issujugaibian = true;
                // A Weizi edit on the root data closes the group without clearing Jisuan, so it
                // keeps the calculated result; any other edit falls through and resets Jisuan to
                // 0.
                if (shuxing.DataItem is Cahoucazenziju && name == "Weizi")
                {
                    huanyuan.Jiesubaocuen();
                    zuangtai.Setsuoming(suju.Suoming);
                    return;
                }
                huanyuan.Bu(suju,"Jisuan",0,suju.Jisuan);
                huanyuan.Jiesubaocuen();
                Jisuan = 0;
                zuangtai.Suomingzifu = suju.Suoming;
            }
        }

        private void Sujubiao_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            Cahoucazenziju suju = (Cahoucazenziju)DataContext;
            // A row added through the grid's placeholder is passed to the data with huanyuan so
            // that adding it can be undone, and the calculation is marked as stale.
            suju.Hangjixinhang(huanyuan, (Cahoucazenzijuhang)e.NewItem);
            issujugaibian = true;
            Jisuan=suju.Jisuan = 0;
        }
    }
}

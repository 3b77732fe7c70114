/*
 * A WPF user control that edits one Daocagenghuan object through bindings, records each change in
 * a Huanyuan history for undo and redo, and tracks a Jisuan state that marks whether results are
 * current. Setsuju must run first: it sets the DataContext, builds the history and applies the
 * lock and visibility state. Setzuangtai must supply the status bar before any command fires.
 * Binding edits arrive through SourceUpdated, which records them and, for most properties, resets
 * Jisuan to 0; the calculate command sets it to 1. Hangxiansi shows or hides sections from Jisuan
 * and Jisuansuoyin, and Dayin copies the visible sections into a two-column A4 printout.
 */
using Lys;
using Lys.Jiekou;
using Microsoft.Win32;
using System;
using System.Xml.Serialization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using Wpfs;
using Wpfs.W;
using Wpfs.Cs;
using Wpfs.Huanyuans;
using Torsaro.Xianlus.Xlyhs;
using Lys.Dayins;

namespace Torsaro.Xianlus.Daocas
{
    /// <summary>
    /// 道岔更换计算
    /// </summary>
    public partial class DaocagenghuanC : UserControl, ILyxiangmu
    {
        /// <summary>
        /// Undo/redo history for the bound data. Each Setsuju call replaces it with a fresh
        /// instance, and every handler that touches it assumes Setsuju has already run.
        /// </summary>
        Huanyuan huanyuan;
        /// <summary>
        /// Status bar supplied through Setzuangtai. The command handlers and the history callback
        /// write to it without a null check, so it must be set before they run.
        /// </summary>
        Zuangtai zuangtai;
        /// <summary>
        /// Unsaved-change flag, set by edits, calculation, undo, redo, password change and loading.
        /// Nothing in this control sets it false; only the Issujugaibian setter can clear it.
        /// </summary>
        bool issujugaibian;

        internal DaocagenghuanC()
        {
            InitializeComponent();
            // SourceUpdated is a bubbling routed event, so this one handler receives every binding
            // in the control that pushes a value with NotifyOnSourceUpdated set.
            this.SourceUpdated += new EventHandler<DataTransferEventArgs>(SuoduanguipeiziC_SourceUpdated);

            // Each command pairs an Executed handler with a CanExecute handler. Most CanExecute
            // checks read the bianji lock, so a locked document offers only print and unlock.
            this.CommandBindings.Add(
    new CommandBinding(Xlyh.MJisuan, jisuan_Executed, jisuan_CanExecute));

            CommandBinding cb = new CommandBinding(ApplicationCommands.Print, dayin_Executed, zuce_CanExecute);
            this.CommandBindings.Add(cb);

            cb = new CommandBinding(ApplicationCommands.Undo, Undo_Executed, Undo_CanExecute);
            this.CommandBindings.Add(cb);
            cb = new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute);
            this.CommandBindings.Add(cb);

            this.CommandBindings.Add(
new CommandBinding(Xlyh.MBianji, bianji_Executed, bianji_CanExecute));
            this.CommandBindings.Add(
  new CommandBinding(Xlyh.MGaibianjimima, gaibianjimima_Executed, gaibianjimima_CanExecute));
        }

        /// <summary>
        /// Marks the results as calculated. The change of Jisuan from its current value to 1 is
        /// recorded in the history, then the setter writes 1 to the data and shows the result
        /// sections. Nothing happens when Xinxi.Siyong() returns false.
        /// </summary>
        private void jisuan_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (!Xinxi.Siyong()) { return; }
            zuangtai.Setsuoming("正在计算...");

            Daocagenghuan suju = (Daocagenghuan)this.DataContext;
            huanyuan.Kaisibaocuen();
            // suju.Jisuan is read here as the old value, before the Jisuan setter below overwrites
            // it, so this call must stay ahead of that assignment.
            huanyuan.Bu(suju, "Jisuan", 1, suju.Jisuan);
            huanyuan.Jiesubaocuen();

            // The assignment goes through the property so that Hangxiansi runs. The setter does
            // nothing if jisuan already equals 1.
            Jisuan = 1; issujugaibian = true;
            zuangtai.Suomingzifu = suju.Suoming;
        }

        private void jisuan_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Calculation is offered only while unlocked and while Jisuan is 0. After a
            // calculation Jisuan is 1, and the command stays disabled until an edit resets it.
            e.CanExecute = bianji && Jisuan == 0;
        }

        public System.Windows.Controls.Menu Menu
        {
            get
            {
                // FindResource throws if the key jisuanmenu cannot be found in the control's
                // resources.
                return (System.Windows.Controls.Menu)this.FindResource("jisuanmenu");
            }
        }

        private void dayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            A4dayin dy = new A4dayin();
            // With quanbu false, each section prints expanded or collapsed as it currently appears
            // on screen.
            Dayin(dy, false);
            dy.Dayin();
        }

        private void zuce_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Print depends only on Xinxi.R() and not on the edit lock, so a locked document can
            // still be printed.
            e.CanExecute = Xinxi.R();
        }

        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Undo needs the document unlocked and a step available in the history.
            e.CanExecute = bianji && huanyuan.Ishoutui;
        }

        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Houtui();
            // Undo may have restored an earlier Jisuan in the data, so the value is re-read from
            // there. The setter compares it with the cached field and refreshes visibility when
            // they differ.
            Jisuan = ((Daocagenghuan)Suju).Jisuan; issujugaibian = true;
        }

        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = bianji && huanyuan.Isqianjin;
        }

        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Qianjin();
            // This is the same re-sync as after undo, done after replaying a step forward.
            Jisuan = ((Daocagenghuan)Suju).Jisuan; issujugaibian = true;
        }

        private void bianji_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Unlock is offered only while the document is locked.
            e.CanExecute = !bianji && Xinxi.R();
        }

        private void bianji_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The dialog is given the stored Bianjizifu. When it returns true, its Fuhe result
            // decides whether the controls become editable.
            MimaF mimaF = new MimaF((this.DataContext as Daocagenghuan).Bianjizifu);
            bool? b = mimaF.ShowDialog();
            if (b == true && b.HasValue)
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
            // This asks for a new password and writes it to Bianjizifu without a history entry,
            // but the document is still marked changed.
            MimaF mimaF = new MimaF();
            bool? b = mimaF.ShowDialog();
            if (b == true && b.HasValue)
            {
                (this.DataContext as Daocagenghuan).Bianjizifu = mimaF.Mima;
                issujugaibian = true;
            }
        }

        /// <summary>
        /// Starts true, so the first assignment of false actually reaches the controls; the setter
        /// only touches them when the value changes.
        /// </summary>
        bool bianji = true;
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
                if (bianji != value)
                {
                    // When locking, the selector and the two picker buttons are disabled and the
                    // text boxes become read-only; unlocking reverses every one of these.
                    bool zhib = !value;
                    jisuanfangsi.IsEnabled = value;
                    weizi.IsReadOnly = zhib;
                    e.IsReadOnly = zhib;
                    daocahao.IsReadOnly = zhib;
                    qiancang.IsReadOnly = zhib;
                    houcang.IsReadOnly = zhib;
                    xincadaoca.IsEnabled = value;
                    ca.IsReadOnly = zhib;
                    yuandaocahao.IsReadOnly = zhib;
                    yuanqiancang.IsReadOnly = zhib;
                    yuanhoucang.IsReadOnly = zhib;
                    jiucadaoca.IsEnabled = value;
                    r.IsReadOnly = zhib;
                }
                bianji = value;
            }
        }

        /// <summary>
        /// Cached copy of the data's Jisuan. 0 means stale, 1 means calculated, and 4 is also
        /// handled by Hangxiansi. The initial -1 matches none of these, so the first Setsuju
        /// assignment normally counts as a change.
        /// </summary>
        int jisuan = -1;
        int Jisuan
        {
            get { return jisuan; }
            set
            {
                // The value is written to both the cache and the data, then visibility is
                // refreshed. Assigning the cached value again does nothing, so code that needs a
                // refresh anyway calls Hangxiansi directly.
                if (jisuan != value)
                {
                    jisuan = ((Daocagenghuan)this.DataContext).Jisuan = value;
                    Hangxiansi();
                }
            }
        }

        /// <summary>
        /// 子类中添加此属性
        /// </summary>
        public ILuyingsuju Suju
        {
            get
            {
                // This returns the same object the other members cast to Daocagenghuan, exposed
                // through the ILuyingsuju interface.
                return (ILuyingsuju)this.DataContext;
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
                // The host uses this setter to clear the flag.
                issujugaibian = value;
            }
        }

        TabControl yeji;
        /// <summary>
        /// 左边页卡
        /// </summary>
        public TabControl Yeji
        {
            get { return yeji; }
            set { yeji = value; }
        }

        /// <summary>
        /// 打印 
        /// </summary>
        public void Dayin(A4dayin dayin, bool quanbu)
        {

            // The printable width is split into two columns around a 3-unit gap at the page
            // centre: labels go left and values right. Example: page width 800 with 50 margins
            // gives zuo2 50, you22 750, zhongxian 398.5, zhongyou 401.5, and kuan2 = kuan32 =
            // 348.5.
            double zuo2 = dayin.Yebian.Left;
            double you22 = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            double zhongxian = A4dayin.Yecicuen.Width / 2 - 1.5;
            double zhongyou = A4dayin.Yecicuen.Width / 2 + 1.5;
            double kuan2 = zhongxian - zuo2;
            double kuan32 = you22 - zhongyou;

            // Each section prints as a new Expander carrying the on-screen header. quanbu forces
            // every printed section open; otherwise the on-screen expanded state is copied.
            Expander ex = new Expander();
            ex.Header = yizi.Header;
            ex.IsExpanded = quanbu || yizi.IsExpanded;
            
            // Siyongkuai gets the height about to be used before dayin.Y is read, so each element
            // is placed at the position it leaves. 22 is the height given to every section header.
            dayin.Siyongkuai(22);
            dayin.Jiayuansu(zuo2, dayin.Y, ex);
            if (quanbu || yizi.IsExpanded)
            {
                // Each row reserves the label border's height. The label text fills the left
                // column, and the value control's text fills the right column with the value
                // border's own height and thickness.
                dayin.Siyongkuai(jisuanfangsimb.ActualHeight);
                dayin.Jiage(jisuanfangsim.Text, zuo2, dayin.Y, kuan2, jisuanfangsimb.ActualHeight, jisuanfangsimb.BorderThickness);
                dayin.Jiage(jisuanfangsi.Text, zhongyou, dayin.Y, kuan32, jisuanfangsib.ActualHeight, jisuanfangsib.BorderThickness);
                dayin.Siyongkuai(weizimb.ActualHeight);
                dayin.Jiage(weizim.Text, zuo2, dayin.Y, kuan2, weizimb.ActualHeight, weizimb.BorderThickness);
                dayin.Jiage(weizi.Text, zhongyou, dayin.Y, kuan32, weizib.ActualHeight, weizib.BorderThickness);
                dayin.Siyongkuai(emb.ActualHeight);
                dayin.Jiage(em.Text, zuo2, dayin.Y, kuan2, emb.ActualHeight, emb.BorderThickness);
                dayin.Jiage(e.Text, zhongyou, dayin.Y, kuan32, eb.ActualHeight, eb.BorderThickness);


            }



            // gc prints whenever Dayin runs, like yizi. The later sections print only while
            // visible, which Hangxiansi controls for yc and jisuan1 and for the optional rows
            // inside fd.
            ex = new Expander();
            ex.Header = gc.Header;
            ex.IsExpanded = quanbu || gc.IsExpanded;
            dayin.Siyongkuai(22);
            dayin.Jiayuansu(zuo2, dayin.Y, ex);
            if (quanbu || gc.IsExpanded)
            {
                dayin.Siyongkuai(demb.ActualHeight);
                dayin.Jiage(dem.Text, zuo2, dayin.Y, kuan2, demb.ActualHeight, demb.BorderThickness);
                dayin.Jiage(daocahao.Text, zhongyou, dayin.Y, kuan32, deb.ActualHeight, deb.BorderThickness);
                dayin.Siyongkuai(nmb.ActualHeight);
                dayin.Jiage(nm.Text, zuo2, dayin.Y, kuan2, nmb.ActualHeight, nmb.BorderThickness);
                dayin.Jiage(qiancang.Text, zhongyou, dayin.Y, kuan32, nb.ActualHeight, nb.BorderThickness);
                dayin.Siyongkuai(houcangmb.ActualHeight);
                dayin.Jiage(houcangm.Text, zuo2, dayin.Y, kuan2, houcangmb.ActualHeight, houcangmb.BorderThickness);
                dayin.Jiage(houcang.Text, zhongyou, dayin.Y, kuan32, houcangb.ActualHeight, houcangb.BorderThickness);


            }



            if (yc.Visibility == Visibility.Visible)
            {
                ex = new Expander();
                ex.Header = yc.Header;
                ex.IsExpanded = quanbu || yc.IsExpanded;
                dayin.Siyongkuai(22);
                dayin.Jiayuansu(zuo2, dayin.Y, ex);
                if (quanbu || yc.IsExpanded)
                {
                    // Each row inside yc is checked for visibility separately, so collapsed rows
                    // leave no gap in the printout.
                    if (banjingfanweiming.Visibility == Visibility.Visible)
                    {
                        dayin.Siyongkuai(banjingfanweiming.ActualHeight);
                        dayin.Jiage(banjingfanweit.Text, zuo2, dayin.Y, kuan2, banjingfanweiming.ActualHeight, banjingfanweiming.BorderThickness);
                        dayin.Jiage(yuandaocahao.Text, zhongyou, dayin.Y, kuan32, banjingfanweib.ActualHeight, banjingfanweib.BorderThickness);
                    }
                    if (zixianming.Visibility == Visibility.Visible)
                    {
                        dayin.Siyongkuai(zixianming.ActualHeight);
                        dayin.Jiage(zixiant.Text, zuo2, dayin.Y, kuan2, zixianming.ActualHeight, zixianming.BorderThickness);
                        dayin.Jiage(yuanqiancang.Text, zhongyou, dayin.Y, kuan32, zixianb.ActualHeight, zixianb.BorderThickness);
                    }
                    if (zixian1fanweiming.Visibility == Visibility.Visible)
                    {
                        dayin.Siyongkuai(zixian1fanweiming.ActualHeight);
                        dayin.Jiage(zixian1fanweit.Text, zuo2, dayin.Y, kuan2, zixian1fanweiming.ActualHeight, zixian1fanweiming.BorderThickness);
                        dayin.Jiage(yuanhoucang.Text, zhongyou, dayin.Y, kuan32, zixian1fanweib.ActualHeight, zixian1fanweib.BorderThickness);
                    }
                }


            }

            if (jisuan1.Visibility == Visibility.Visible)
            {
                ex = new Expander();
                ex.Header = jisuan1.Header;
                ex.IsExpanded = quanbu || jisuan1.IsExpanded;
                dayin.Siyongkuai(22);
                dayin.Jiayuansu(zuo2, dayin.Y, ex);
                if (quanbu || jisuan1.IsExpanded)
                {
                    dayin.Siyongkuai(c0mb.ActualHeight);
                    dayin.Jiage(c0m.Text, zuo2, dayin.Y, kuan2, c0mb.ActualHeight, c0mb.BorderThickness);
                    dayin.Jiage(c0.Text, zhongyou, dayin.Y, kuan32, c0b.ActualHeight, c0b.BorderThickness);

                    // Only c1 is optional; c0, g0 and g1 always print once this section is open.
                    if (c1mb.Visibility == Visibility.Visible)
                    {
                        dayin.Siyongkuai(c1mb.ActualHeight);
                        dayin.Jiage(c1m.Text, zuo2, dayin.Y, kuan2, c1mb.ActualHeight, c1mb.BorderThickness);
                        dayin.Jiage(c1.Text, zhongyou, dayin.Y, kuan32, c1b.ActualHeight, c1b.BorderThickness);

                    }

                    dayin.Siyongkuai(g0mb.ActualHeight);
                    dayin.Jiage(g0m.Text, zuo2, dayin.Y, kuan2, g0mb.ActualHeight, g0mb.BorderThickness);
                    dayin.Jiage(g0.Text, zhongyou, dayin.Y, kuan32, g0b.ActualHeight, g0b.BorderThickness);
                    dayin.Siyongkuai(g1mb.ActualHeight);
                    dayin.Jiage(g1m.Text, zuo2, dayin.Y, kuan2, g1mb.ActualHeight, g1mb.BorderThickness);
                    dayin.Jiage(g1.Text, zhongyou, dayin.Y, kuan32, g1b.ActualHeight, g1b.BorderThickness);
                }


            }


            if (fd.Visibility == Visibility.Visible)
            {
                ex = new Expander();
                ex.Header = fd.Header;
                ex.IsExpanded = quanbu || fd.IsExpanded;
                dayin.Siyongkuai(22);
                dayin.Jiayuansu(zuo2, dayin.Y, ex);
                if (quanbu || fd.IsExpanded)
                {
                    // The r row is unconditional. The qs, k, ks, kx, ss and xx rows print only
                    // after Hangxiansi has made them visible, which happens when Jisuan is 1.
                    dayin.Siyongkuai(rmb.ActualHeight);
                    dayin.Jiage(rm.Text, zuo2, dayin.Y, kuan2, rmb.ActualHeight, rmb.BorderThickness);
                    dayin.Jiage(r.Text, zhongyou, dayin.Y, kuan32, rb.ActualHeight, rb.BorderThickness);
                    if (qsmb.Visibility == Visibility.Visible)
                    {
                        dayin.Siyongkuai(qsmb.ActualHeight);
                        dayin.Jiage(qsm.Text, zuo2, dayin.Y, kuan2, qsmb.ActualHeight, qsmb.BorderThickness);
                        dayin.Jiage(qs.Text, zhongyou, dayin.Y, kuan32, qsb.ActualHeight, qsb.BorderThickness);

                    }
                    if (kmb.Visibility == Visibility.Visible)
                    {
                        dayin.Siyongkuai(kmb.ActualHeight);
                        dayin.Jiage(km.Text, zuo2, dayin.Y, kuan2, kmb.ActualHeight, kmb.BorderThickness);
                        dayin.Jiage(k.Text, zhongyou, dayin.Y, kuan32, kb.ActualHeight, kb.BorderThickness);

                    }
                    if (ksmb.Visibility == Visibility.Visible)
                    {
                        dayin.Siyongkuai(ksmb.ActualHeight);
                        dayin.Jiage(ksm.Text, zuo2, dayin.Y, kuan2, ksmb.ActualHeight, ksmb.BorderThickness);
                        dayin.Jiage(ks.Text, zhongyou, dayin.Y, kuan32, ksb.ActualHeight, ksb.BorderThickness);

                    }
                    if (kxmb.Visibility == Visibility.Visible)
                    {
                        dayin.Siyongkuai(kxmb.ActualHeight);
                        dayin.Jiage(kxm.Text, zuo2, dayin.Y, kuan2, kxmb.ActualHeight, kxmb.BorderThickness);
                        dayin.Jiage(kx.Text, zhongyou, dayin.Y, kuan32, kxb.ActualHeight, kxb.BorderThickness);

                    }
                    if (ssmb.Visibility == Visibility.Visible)
                    {
                        dayin.Siyongkuai(ssmb.ActualHeight);
                        dayin.Jiage(ssm.Text, zuo2, dayin.Y, kuan2, ssmb.ActualHeight, ssmb.BorderThickness);
                        dayin.Jiage(ss.Text, zhongyou, dayin.Y, kuan32, ssb.ActualHeight, ssb.BorderThickness);

                    }
                    if (xxmb.Visibility == Visibility.Visible)
                    {
                        dayin.Siyongkuai(xxmb.ActualHeight);
                        dayin.Jiage(xxm.Text, zuo2, dayin.Y, kuan2, xxmb.ActualHeight, xxmb.BorderThickness);
                        dayin.Jiage(xx.Text, zhongyou, dayin.Y, kuan32, xxb.ActualHeight, xxb.BorderThickness);

                    }
                }


            }

            if (jc.Visibility == Visibility.Visible)
            {
                ex = new Expander();
                ex.Header = jc.Header;
                ex.IsExpanded = quanbu || jc.IsExpanded;
                dayin.Siyongkuai(22);
                dayin.Jiayuansu(zuo2, dayin.Y, ex);
                if (quanbu || jc.IsExpanded)
                {
                    // Both jc rows print unconditionally once the section is open.
                    dayin.Siyongkuai(j0mb.ActualHeight);
                    dayin.Jiage(j0m.Text, zuo2, dayin.Y, kuan2, j0mb.ActualHeight, j0mb.BorderThickness);
                    dayin.Jiage(j0.Text, zhongyou, dayin.Y, kuan32, j0b.ActualHeight, rb.BorderThickness);
                    dayin.Siyongkuai(j1mb.ActualHeight);
                    dayin.Jiage(j1m.Text, zuo2, dayin.Y, kuan2, j1mb.ActualHeight, j1mb.BorderThickness);
                    dayin.Jiage(j1.Text, zhongyou, dayin.Y, kuan32, j1b.ActualHeight, j1b.BorderThickness);
                }
            }

        }

        /// <summary>
        /// 设置状态表
        /// </summary>
        public void Setzuangtai(Zuangtai zuangtai)
        {
            // Must be called before any command, edit or history callback runs, since all of them
            // write to zuangtai.
            this.zuangtai = zuangtai;
        }

        /// <summary>
        /// 文件条说明
        /// </summary>
        public string Suoming
        {
            get
            {
                // Read from the data on each call, so the status text reflects the latest edits.
                return ((Daocagenghuan)this.DataContext).Suoming;
            }
        }




        /// <summary>
        /// 隐藏显示
        /// </summary>
        private void Hangxiansi()
        {
            Daocagenghuan daocagenghuan = (Daocagenghuan)this.DataContext;
            // For Jisuan 0 or 4, yc is shown only when Jisuansuoyin is 0, while jisuan1 and every
            // optional result row are hidden. Any Jisuan other than 0, 1 or 4 (such as -1) leaves
            // visibility untouched.
            if (daocagenghuan.Jisuan == 0 || daocagenghuan.Jisuan == 4)
            {
                if (daocagenghuan.Jisuansuoyin == 0)
                {
                    yc.Visibility = Visibility.Visible;
                }
                else
                {
                    yc.Visibility = Visibility.Collapsed;
                }

                jisuan1.Visibility = Visibility.Collapsed;

                kmb.Visibility = Visibility.Collapsed;
                kb.Visibility = Visibility.Collapsed;
                qsmb.Visibility = Visibility.Collapsed;
                qsb.Visibility = Visibility.Collapsed;
                ksmb.Visibility = Visibility.Collapsed;
                ksb.Visibility = Visibility.Collapsed;
                kxmb.Visibility = Visibility.Collapsed;
                kxb.Visibility = Visibility.Collapsed;
                ssmb.Visibility = Visibility.Collapsed;
                ssb.Visibility = Visibility.Collapsed;
                xxmb.Visibility = Visibility.Collapsed;
                xxb.Visibility = Visibility.Collapsed;
                return;
            }
            // For Jisuan 1, yc and jisuan1 follow Jisuansuoyin together and all result rows
            // appear. Example: calculated with Jisuansuoyin 1, yc and jisuan1 collapse while the
            // rows in fd become visible.
            if (daocagenghuan.Jisuan == 1)
            {
                if (daocagenghuan.Jisuansuoyin == 0)
                {
                    yc.Visibility = Visibility.Visible;
                    jisuan1.Visibility = Visibility.Visible;
                }
                else
                {
                    yc.Visibility = Visibility.Collapsed;
                    jisuan1.Visibility = Visibility.Collapsed;
                }

                kmb.Visibility = Visibility.Visible;
                kb.Visibility = Visibility.Visible;
                qsmb.Visibility = Visibility.Visible;
                qsb.Visibility = Visibility.Visible;
                ksmb.Visibility = Visibility.Visible;
                ksb.Visibility = Visibility.Visible;
                kxmb.Visibility = Visibility.Visible;
                kxb.Visibility = Visibility.Visible;
                ssmb.Visibility = Visibility.Visible;
                ssb.Visibility = Visibility.Visible;
                xxmb.Visibility = Visibility.Visible;
                xxb.Visibility = Visibility.Visible;
                return;
            }
        }







        /// <summary>
        /// 设置suju
        /// </summary>
        /// <param name="suju"></param>
        internal void Setsuju(Daocagenghuan suju)
        {
            // DataContext has to be assigned first, because the Jisuan setter,
            // cajiaosuoyin_SelectionChanged and Hangxiansi all read it.
            this.DataContext = suju;

            // If the cached jisuan already equals suju.Jisuan this does nothing, which is why
            // Hangxiansi is called again below.
            Jisuan = suju.Jisuan;

            // Each loaded object gets a fresh history, so undo only covers steps recorded against
            // this object. huanyuan_Gengxinhuanyuan is registered as its callback.
            huanyuan = new Huanyuan(6, huanyuan_Gengxinhuanyuan);

            // Builds the ca binding for the loaded Cajiaosuoyin before any edit can reach that
            // text box.
            cajiaosuoyin_SelectionChanged();

            Hangxiansi();

            // Loading counts as a change until the host clears Issujugaibian.
            issujugaibian = true;

            // The document opens unlocked only when Bianjizifu is an empty string. Otherwise it
            // stays locked until the unlock command succeeds.
            this.Bianji = (suju.Bianjizifu == "");
        }


        /// <summary>
        /// 岔角索引 选择改变
        /// </summary>
        private void cajiaosuoyin_SelectionChanged()
        {
            // Replaces the ca text box's binding so that Ca is shown through the converter for the
            // current Cajiaosuoyin. Index 0 uses Jiaoduzuanhua, 1 uses Doublezuanhua6, 2 uses
            // Huzuanhua, and any other index binds with no converter.
            Daocagenghuan suju = (Daocagenghuan)this.DataContext;
            Binding bd = new Binding();
            bd.Path = new PropertyPath("Ca");
            if (suju.Cajiaosuoyin == 0)
            {
                bd.Path.Path = "Ca";
                bd.Converter = new Jiaoduzuanhua();
            }
            else if (suju.Cajiaosuoyin == 1)
            {
                bd.Path.Path = "Ca";
                bd.Converter = new Doublezuanhua6();
            }
            else if (suju.Cajiaosuoyin == 2)
            {
                bd.Path.Path = "Ca";
                bd.Converter = new Huzuanhua();
            }
            // The binding is two-way with NotifyOnSourceUpdated, so typing in ca still raises
            // SourceUpdated and gets recorded. SetBinding discards the previous binding on
            // TextProperty.
            bd.Mode = BindingMode.TwoWay;
            bd.NotifyOnSourceUpdated = true;
            ca.SetBinding(TextBox.TextProperty, bd);
        }

        private void huanyuan_Gengxinhuanyuan(bool isqianjin, Huanyuanzi zi)
        {
            // isqianjin picks the stored name that identifies the replayed property: Ming1 going
            // forward, Ming2 going back. Cajiaosuoyin rebuilds the ca binding so the converter
            // matches the restored index, and the status text is refreshed every time.
            Daocagenghuan suju = (Daocagenghuan)this.DataContext;
            string shux;
            if (isqianjin) shux = (string)zi.Ming1; else shux = (string)zi.Ming2;

            if (shux == "Cajiaosuoyin") cajiaosuoyin_SelectionChanged();
            zuangtai.Suomingzifu = suju.Suoming;
        }


        /// <summary>
        /// 数据更新
        /// </summary>
        private void SuoduanguipeiziC_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // When the static Huanyuan.Getgengxin() returns false, the update is neither recorded
            // nor marked as a change.
            if (!Huanyuan.Getgengxin()) return;

            FrameworkElement fel = (FrameworkElement)e.TargetObject;
            BindingExpression bdex = fel.GetBindingExpression(e.Property);
            // The property name is the path of the binding that pushed the value, for example Ca
            // from the ca text box.
            string shuxingming = bdex.ParentBinding.Path.Path;

            // The edit and any Jisuan reset below fall inside one Kaisibaocuen/Jiesubaocuen
            // bracket, and every return path closes it with Jiesubaocuen.
            huanyuan.Kaisibaocuen();
            huanyuan.Zi(bdex.DataItem, shuxingming);

            Daocagenghuan daocagenghuan = (Daocagenghuan)this.DataContext;

            issujugaibian = true;

            // A Weizi edit leaves Jisuan as it is, so results stay visible.
            if (shuxingming == "Weizi")
            {
                huanyuan.Jiesubaocuen();
                zuangtai.Setsuoming(daocagenghuan.Suoming);
                return;
            }


            // A Cajiaosuoyin edit rebuilds the ca binding and also leaves Jisuan untouched.
            if (shuxingming == "Cajiaosuoyin")
            {
                cajiaosuoyin_SelectionChanged();
                huanyuan.Jiesubaocuen();
                zuangtai.Suomingzifu = daocagenghuan.Suoming;
                return;
            }
            // Any other edit marks the results stale. The change to 0 is recorded while the data
            // still holds the old Jisuan, then the setter hides the result rows and re-enables
            // calculation.
            huanyuan.Bu(daocagenghuan, "Jisuan", 0, daocagenghuan.Jisuan);

            huanyuan.Jiesubaocuen();
            Jisuan = 0;
            zuangtai.Suomingzifu = daocagenghuan.Suoming;

        }

        private void jisuanfangsi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Hangxiansi reads Jisuansuoyin and Jisuan from the data, so visibility is recomputed
            // whenever jisuanfangsi's selection changes.
            Hangxiansi();
        }

        private void jiucadaoca_Click(object sender, RoutedEventArgs e)
        {
            // The picker comes from Daocacicuen.Caxuan for the current Cajiaosuoyin. When it
            // returns true, the chosen entry in Daocacicuen.Xuanze is copied into Yn, Yq and Yh
            // within one history bracket, and Jisuan is reset to 0.
            Daocagenghuan daocagenghuan = this.DataContext as Daocagenghuan;

            System.Windows.Window cicuen = Daocacicuen.Caxuan(daocagenghuan.Cajiaosuoyin);
            bool? b = cicuen.ShowDialog();
            if (b == true && b.HasValue)
            {
                Torsaro.Xianlus.Daocas.Daocacicuen daocacicuen = Daocacicuen.Xuanze as Torsaro.Xianlus.Daocas.Daocacicuen;

                huanyuan.Kaisibaocuen();

                // Each Zi call receives the new value and the still-unchanged old value, so Zi
                // must come before the assignment. Assigning in code raises no SourceUpdated, so
                // these calls are the only record of the change.
                int n = daocacicuen.Xinghao;
                huanyuan.Zi(daocagenghuan, "Yn", n, daocagenghuan.Yn);
                daocagenghuan.Yn = n;
                // Qiancang and Houcang are divided by 1000; for example 16592 becomes 16.592.
                double d = daocacicuen.Qiancang / 1000d;
                huanyuan.Zi(daocagenghuan, "Yq", d, daocagenghuan.Yq);
                daocagenghuan.Yq = d;
                d = daocacicuen.Houcang / 1000d;
                huanyuan.Zi(daocagenghuan, "Yh", d, daocagenghuan.Yh);
                daocagenghuan.Yh = d;

                huanyuan.Bu(daocagenghuan, "Jisuan", 0, daocagenghuan.Jisuan);
                huanyuan.Jiesubaocuen();
                Jisuan = 0; issujugaibian = true;
            }
        }

        private void xincadaoca_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as jiucadaoca_Click, writing Gn, Gq and Gh instead, plus Ca.
            Daocagenghuan daocagenghuan = this.DataContext as Daocagenghuan;

            System.Windows.Window cicuen = Daocacicuen.Caxuan(daocagenghuan.Cajiaosuoyin);
            bool? b = cicuen.ShowDialog();
            if (b == true && b.HasValue)
            {
                Torsaro.Xianlus.Daocas.Daocacicuen daocacicuen = Daocacicuen.Xuanze as Torsaro.Xianlus.Daocas.Daocacicuen;
                huanyuan.Kaisibaocuen();

                int n = daocacicuen.Xinghao;
                huanyuan.Zi(daocagenghuan, "Gn", n, daocagenghuan.Gn);
                daocagenghuan.Gn = n;
                double d = daocacicuen.Qiancang / 1000d;
                huanyuan.Zi(daocagenghuan, "Gq", d, daocagenghuan.Gq);
                daocagenghuan.Gq = d;
                d = daocacicuen.Houcang / 1000d;
                huanyuan.Zi(daocagenghuan, "Gh", d, daocagenghuan.Gh);
                daocagenghuan.Gh = d;
                // Zecajiao goes into Ca without the 1000 divisor used for the lengths, and the ca
                // text box then shows it through the converter for the current Cajiaosuoyin.
                d = daocacicuen.Zecajiao;
                huanyuan.Zi(daocagenghuan, "Ca", d, daocagenghuan.Ca);
                daocagenghuan.Ca = d;
                huanyuan.Bu(daocagenghuan, "Jisuan", 0, daocagenghuan.Jisuan);
                huanyuan.Jiesubaocuen();
                Jisuan = 0; issujugaibian = true;
            }
        }
    }
}

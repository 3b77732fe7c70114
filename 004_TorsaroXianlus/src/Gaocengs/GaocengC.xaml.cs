/*
 * Hosts a table-based calculation view for a Gaoceng data object and wires its commands: printing,
 * Excel export, empty-table printing, row editing, and undo/redo. Sezisuju supplies the data. It
 * sets the DataContext and creates a fresh undo history, so it has to run before any edit or
 * undo/redo query. Setzuangtai should also run early, because the status object is written to
 * after most edits and after undo/redo. Bound edits bubble up as SourceUpdated events. Each one is
 * recorded in the history, marks the data as changed, and refreshes the status text from the
 * data's Suoming.
 */
using Lys;
using Lys.Jiekou;
using Lys.Dayins;
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Wpfs.Cs;
using Wpfs.Excels;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Windows.Interop;
using System.IO.Ports;
using System.Windows.Data;
using Torsaro.Xianlus.Xlkss;
using Huanyuans = Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Gaocengs
{
    public partial class GaocengC : System.Windows.Controls.UserControl, ILyxiangmu
    {
        public GaocengC()
        {
            // SourceUpdated is a routed event that bubbles up from descendant elements. Only
            // bindings that set NotifyOnSourceUpdated raise it, and those edits anywhere inside
            // the control arrive here.
            this.SourceUpdated += new EventHandler<DataTransferEventArgs>(Zengsijisuan_SourceUpdated);
            InitializeComponent();

            // 命令
            this.CommandBindings.Add(new CommandBinding(Xlks.MJisuan, jisuan_Executed, jisuan_CanExecute));

            // The whole-control print, table print, Excel export and empty-table print commands
            // all share zuce_CanExecute, so Xinxi.R() enables or disables all four together.
            CommandBinding bd = new CommandBinding(ApplicationCommands.Print, dayin_Executed, zuce_CanExecute);
            this.CommandBindings.Add(bd);

            // These table commands are bound on biao rather than on the control, so they are found
            // only when the command is routed from biao or an element inside it.
            bd = new CommandBinding(Dg.MCaruhang, biaocaruhang_Executed, biaocaruzengsihang_CanExecute);
            this.biao.CommandBindings.Add(bd);
            bd = new CommandBinding(Dg.MSancuhang, biaosancuhang_Executed, biaosancuhang_CanExecute);
            this.biao.CommandBindings.Add(bd);
            bd = new CommandBinding(Dg.MQingcu, biaoqingcu_Executed, biaoqingcu_CanExecute);
            this.biao.CommandBindings.Add(bd);
            bd = new CommandBinding(Dg.MDayin, biaodayin_Executed, zuce_CanExecute);
            this.biao.CommandBindings.Add(bd);
            bd = new CommandBinding(Dg.MDaocuExcel, biaodaocuXml_Executed, zuce_CanExecute);
            this.biao.CommandBindings.Add(bd);
            bd = new CommandBinding(Dg.MDayinkongbiao, biaodayinkongbiao_Executed, zuce_CanExecute);
            this.biao.CommandBindings.Add(bd);
            bd = new CommandBinding(Dg.MLiexiangdeng, biaoLiexiangdeng_Executed, biaoLiexiangdeng_CanExecute);
            this.biao.CommandBindings.Add(bd);
            // Undo and Redo read huanyuan in their CanExecute handlers, so they depend on Sezisuju
            // having created it.
            bd = new CommandBinding(ApplicationCommands.Undo, Undo_Executed, Undo_CanExecute);
            this.CommandBindings.Add(bd);
            bd = new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute);
            this.CommandBindings.Add(bd);
        }
        /// <summary>
        /// This undo/redo history stays null until Sezisuju runs, and each later Sezisuju call
        /// replaces it with a new one.
        /// </summary>
        Huanyuans.Huanyuan huanyuan;
        private Zuangtai zuangtai;

        private void jisuan_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // When Xinxi.Siyong() returns false, the command stops before it touches the data.
            if (!Xinxi.Siyong()) { return; }

            Gaoceng suju = (Gaoceng)this.DataContext;
        }
        private void jisuan_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }
        private void dayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A new A4 page is created, Dayin adds this control's content without the all-content
            // option, and then the page is printed.
            A4dayin p = new A4dayin();
            Dayin(p, false);
            p.Dayin();
        }
        private void biaocaruhang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }
        private void biaocaruzengsihang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }
        private void biaosancuhang_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }
        private void biaosancuhang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }
        private void biaoqingcu_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }
        private void biaoqingcu_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Clearing is offered only when the table has at least one row and Xinxi.R() also
            // passes.
            e.CanExecute = biao.Items.Count > 0 && Xinxi.R();
        }
        private void biaodayin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Xinxi.Siyong("j");
            A4dayin dayin = new A4dayin();
            // The table's usable band runs from the left margin to the page width minus the right
            // margin. For example, a width of 210 with margins of 20 and 15 gives xz = 20 and xy =
            // 195, so a width of 175 is passed to Jiabiao.
            double xz = dayin.Yebian.Left;
            double xy = A4dayin.Yecicuen.Width - dayin.Yebian.Right;

            double zong = 0;
            foreach (DataGridColumn col in biao.Columns) { if (col.Visibility == Visibility.Visible) { zong += col.ActualWidth; } }
            double bi = (xy - xz) / zong;

            dayin.Jiabiao(biao, xz, xy - xz, false);
            dayin.Dayin();
        }
        private void biaodayinkongbiao_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            A4dayin dayin = new A4dayin();
            double xz = dayin.Yebian.Left;
            double xy = A4dayin.Yecicuen.Width - dayin.Yebian.Right;

            // This prints an empty version of the table using the same horizontal band as the
            // table print.
            dayin.Jiakongbiao(biao, xz, xy - xz, false, 18);
            dayin.Dayin();
        }
        private void biaodaocuXml_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DataGridXml xml = new DataGridXml();
            // The table content has to be loaded into the exporter before Sengcengwenjian writes
            // the file.
            xml.Jiabiao(biao, true);
            xml.Sengcengwenjian("示例工作室", "曲线正矢计算");
        }
        private void zuce_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Xinxi.R();
        }
        private void biaoLiexiangdeng_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = biao.CanLiexiangdeng;
        }
        private void biaoLiexiangdeng_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }
        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Undo is available only while the history reports it can step back; Redo below uses
            // the matching forward flag.
            e.CanExecute = huanyuan.Ishoutui;
        }
        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        { }
        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = huanyuan.Isqianjin;
        }
        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        { }

        #region 属性
        public Menu Menu
        {
            // The menu is looked up by resource key on every access, and FindResource throws if
            // the key cannot be resolved.
            get { return (Menu)this.FindResource("jisuanmenu1"); }
        }
        private int jisuan = -1;
        /// <summary>
        /// 0:计算-1:无
        /// </summary>
        private int Jisuan
        {
            get { return jisuan; }
            set
            {
                if(jisuan != value)
                {
                    Hangxiansi();
                }
            }
        }
        /// <summary>
        /// The DataContext is cast on each read, so a DataContext of another type throws
        /// InvalidCastException.
        /// </summary>
        public ILuyingsuju Suju
        {
            get { return (ILuyingsuju)this.DataContext; }
        }
        /// <summary>
        /// This flag is set by Sezisuju, by every recorded edit, and when the table starts a new
        /// row. This file clears it only through the public setter.
        /// </summary>
        private bool issujugaibian;
        public bool Issujugaibian
        {
            get { return issujugaibian; }
            set { issujugaibian = value; }
        }
        private TabControl yeji;
        public TabControl Yeji
        {
            get { return yeji; }
            set { yeji = value; }
        }
        public void Dayin(A4dayin dayin, bool quanbu)
        {
            double xz = dayin.Yebian.Left;
            double xy = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
            double xz1 = A4dayin.Yecicuen.Width / 2.0 - 1.5, xy1 = A4dayin.Yecicuen.Width / 2.0 + 1.5;
        }
        public void Setzuangtai(Zuangtai zuangtai)
        {
            this.zuangtai = zuangtai;
        }
        public string Suoming
        {
            // The same Suoming text is copied into the status object after edits and after
            // undo/redo.
            get { return ((Gaoceng)this.DataContext).Suoming; }
        }
        internal void Sezisuju(Gaoceng suju)
        {
            // The DataContext is assigned first, then a new history is built around the undo/redo
            // callback, which drops any history from earlier data.
            this.DataContext = suju;
            huanyuan = new Huanyuans.Huanyuan(6, huanyuan_Gengxinhuanyuan);
            this.issujugaibian = true;
        }
        #endregion
        #region 方法
        private void Hangxiansi()
        {
        }
        #endregion

        #region
        void huanyuan_Gengxinhuanyuan(bool isqianjin, Huanyuans.Huanyuanzi zi)
        {
            Gaoceng suju = (Gaoceng)this.DataContext;
            // isqianjin selects which recorded name drives the step: Ming1 when moving forward,
            // Ming2 when stepping back.
            string leib = isqianjin ? (string)zi.Ming1 : (string)zi.Ming2;
            switch (leib)
            {
                case "Jiaosuoyin": case "Jiaoxingsisuoyin":
                    break;
                default:
                    break;
            }
            // Every undo/redo step ends by refreshing the status text, so zuangtai must have been
            // set before then.
            zuangtai.Suomingzifu = suju.Suoming;
        }
        /// <summary>
        /// 数据
        /// </summary>
        private void Zengsijisuan_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // When this static gate returns false, the update is neither recorded nor marks the
            // data as changed.
            if (Huanyuans.Huanyuan.Getgengxin())
            {
                FrameworkElement element = (FrameworkElement)e.TargetObject;
                BindingExpression bindingExpression = element.GetBindingExpression(e.Property);
                // The binding's path text serves as the property name; for example, an element
                // bound to "Xian" yields proName "Xian".
                var proName = bindingExpression.ParentBinding.Path.Path;
                // Kaisibaocuen opens a history record, Zi adds the edited item and property, and
                // every switch branch closes the record with Jiesubaocuen, keeping each open
                // paired with a close.
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(bindingExpression.DataItem, proName);
                Gaoceng suju = (Gaoceng)this.DataContext;
                issujugaibian = true;
                switch (proName)
                {
                    // Xian and Bianhao edits only close the record. Jiaofangsisuoyin also
                    // refreshes the status text. Any property not listed also sets Jisuan to 0 and
                    // refreshes the status text.
                    case "Xian": case "Bianhao":
                        huanyuan.Jiesubaocuen();
                        break;
                    case "Jiaofangsisuoyin":
                        huanyuan.Jiesubaocuen();
                        zuangtai.Suomingzifu = suju.Suoming;
                        break;
                    case "Jiaosuoyin":
                        huanyuan.Jiesubaocuen();
                        break;
                    case "Jiaoxingsisuoyin":
                        huanyuan.Jiesubaocuen();
                        break;
                    default:
                        huanyuan.Jiesubaocuen();
                        // The Jisuan setter calls Hangxiansi only when the value differs from the
                        // stored field.
                        Jisuan = 0;
                        zuangtai.Suomingzifu = suju.Suoming;
                        break;
                }
            }
        }
        /// <summary>
        /// 重新计算
        /// </summary>
        private void jisuanfangsi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the calculation-mode selection goes straight to Hangxiansi, with no history
            // record.
            Hangxiansi();
        }
        private void Sujubiao_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            Gaoceng suju = (Gaoceng)this.DataContext;
            // Starting a new table row counts as a data change even before any cell is edited.
            this.issujugaibian = true;

        }
        #endregion
    }
}

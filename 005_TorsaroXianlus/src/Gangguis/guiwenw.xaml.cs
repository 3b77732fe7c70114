/*
 * Window code for a rail-temperature calculation that binds to one Guiwen object held in a static
 * field, so every window opened in the process edits the same data. Cusi wires the print, undo and
 * redo commands and the SourceUpdated handler. Setsuju then resets the data's Isjisuan flag and
 * creates a new Huanyuan history for this window. Edits pushed from bound controls become undo
 * steps in Guiwenjisuan_SourceUpdated, while the calculate button records the change of Isjisuan
 * through Suxingfuzi. Printing builds a separate Grid from the current values and hands it to
 * A4dayin; the close and copy buttons read the data straight from DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Gangguis{
    /// <summary>
    /// GuiwenW.xaml 的交互逻辑
    /// </summary>
    public partial class GuiwenW : Window
    {
        #region 私有字段
        /// <summary>
        /// 0 gives the fixed highest/lowest temperature labels in printed output; 1 gives the
        /// numbered labels that the second constructor also puts on screen.
        /// </summary>
        private int leixing;
        /// <summary>
        /// Created per window in Setsuju, so undo history does not carry over between windows even
        /// though the data does.
        /// </summary>
        private Huanyuan huanyuan;
        #endregion

        #region 公有函数
        /// <summary>
        /// 构造函数
        /// </summary>
        internal GuiwenW()
        {
            Cusi();
            leixing = 0;
        }
        private void Cusi()
        {
            // Must run first, because the later steps and the second constructor use the named
            // controls.
            InitializeComponent();
            // SourceUpdated reaches this handler only for bindings that have NotifyOnSourceUpdated
            // set.
            this.SourceUpdated += new EventHandler<DataTransferEventArgs>(Guiwenjisuan_SourceUpdated);
            CommandBinding print = new CommandBinding(ApplicationCommands.Print);
            print.Executed += new ExecutedRoutedEventHandler(this.mdayin);
            this.CommandBindings.Add(print);
            CommandBinding 后退 = new CommandBinding(ApplicationCommands.Undo, new ExecutedRoutedEventHandler(this.Undo_Executed), new CanExecuteRoutedEventHandler(this.Undo_CanExecute));
            this.CommandBindings.Add(后退);
            CommandBinding 前进 = new CommandBinding(ApplicationCommands.Redo, new ExecutedRoutedEventHandler(this.Redo_Executed), new CanExecuteRoutedEventHandler(this.Redo_CanExecute));
            this.CommandBindings.Add(前进);
            // Passes the shared static instance, so values typed in an earlier window are still
            // there; only Isjisuan is reset.
            this.Setsuju(suju);
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        internal GuiwenW(int leixing)
        {
            this.Cusi();
            // Switches the two input labels to the numbered form, which matches what mdayin prints
            // when leixing is 1.
            this.leixing = 1;
            this.gaoguiwen.Text = "轨温0(℃)";
            this.diguiwen.Text = "轨温1(℃)";
        }
        #endregion

        #region 事件
        private void mdayin(object sender, ExecutedRoutedEventArgs e)
        {
            // The grid is registered with the printer before its rows and children are added;
            // Dayin at the end prints whatever was added by then.
            var cideyin = new Lys.Dayins.A4dayin();
            var g = new Grid();
            cideyin.Jiayuansu(80, 80, g);
            g.Width = this.ActualWidth;
            RowDefinition re = new RowDefinition();
            re.Height = new GridLength(68.0);
            g.RowDefinitions.Add(re);
            re = new RowDefinition();
            re.Height = new GridLength(66.0);
            g.RowDefinitions.Add(re);
            GroupBox gb = new GroupBox();
            gb.Header = "已知";
            gb.Margin = new Thickness(3);
            g.Children.Add(gb);
            var gg = new Grid();
            gb.Content = gg;
            gg.RowDefinitions.Add(new RowDefinition());
            gg.RowDefinitions.Add(new RowDefinition());
            ColumnDefinition cd = new ColumnDefinition();
            cd.Width = new GridLength(80);
            gg.ColumnDefinitions.Add(cd);
            gg.ColumnDefinitions.Add(new ColumnDefinition());
            TextBlock am = new TextBlock();
            // The label text follows leixing, so the printout uses the same wording as the window
            // that produced it.
            if (this.leixing == 0)
            {
                am.Text = "最高轨温(℃)";
            }
            else
            {
                am.Text = "轨温0(℃)";
            }
            am.VerticalAlignment = VerticalAlignment.Center;
            gg.Children.Add(am);
            am = new TextBlock();
            if (this.leixing == 0)
            {
                am.Text = "最低轨温(℃)";
            }
            else
            {
                am.Text = "轨温1(℃)";
            }
            am.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(am, 2);
            gg.Children.Add(am);
            TextBox tb = new TextBox();
            // The known values come from Suju, while the computed values further down are copied
            // from the on-screen result text.
            tb.Text = Suju.Zuigaoguiwen.ToString();
            tb.Height = 20;
            tb.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(tb, 1);
            gg.Children.Add(tb);
            tb = new TextBox();
            tb.Text = Suju.Zuidiguiwen.ToString();
            tb.Height = 20;
            tb.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(tb, 1);
            Grid.SetRow(tb, 1);
            gg.Children.Add(tb);
            gb = new GroupBox();
            gb.Header = "计算";
            gb.Margin = new Thickness(3);
            Grid.SetRow(gb, 1);
            g.Children.Add(gb);
            gg = new Grid();
            gb.Content = gg;
            cd = new ColumnDefinition();
            cd.Width = new GridLength(80);
            gg.RowDefinitions.Add(new RowDefinition());
            gg.RowDefinitions.Add(new RowDefinition());
            gg.ColumnDefinitions.Add(cd);
            gg.ColumnDefinitions.Add(new ColumnDefinition());
            am = new TextBlock();
            am.Text = "中间轨温(℃)";
            am.VerticalAlignment = VerticalAlignment.Center;
            gg.Children.Add(am);
            // The value cell stays blank when the on-screen text is null or empty, so printing
            // before a calculation shows only the labels.
            if (zongjianguiwenzi.Text != "" && zongjianguiwenzi.Text != null)
            {
                am = new TextBlock();
                am.Text = zongjianguiwenzi.Text;
                am.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(am, 1);
                gg.Children.Add(am);
            }
            am = new TextBlock();
            am.Text = "轨温变化(℃)";
            am.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(am, 1);
            gg.Children.Add(am);
            if (guiwencazi.Text != "" && guiwencazi.Text != null)
            {
                am = new TextBlock();
                am.Text = guiwencazi.Text;
                am.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(am, 1);
                Grid.SetRow(am, 1);
                gg.Children.Add(am);
            }
            cideyin.Dayin();
        }
        /// <summary>
        /// 指示操作是否可以执行
        /// </summary>
        /// <param name="sender">事件的触发者</param>
        /// <param name="e">触发的参数</param>
        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // WPF's command system polls this to enable or disable Undo; Redo_CanExecute does the
            // same with Isqianjin.
            e.CanExecute = huanyuan.Ishoutui;
        }
        /// <summary>
        /// 执行后退
        /// </summary>
        /// <param name="sender">事件的触发者</param>
        /// <param name="e">触发的参数</param>
        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Houtui();
        }
        /// <summary>
        /// 指示操作是否可以执行
        /// </summary>
        /// <param name="sender">事件的触发者</param>
        /// <param name="e">触发的参数</param>
        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = huanyuan.Isqianjin;
        }
        /// <summary>
        /// 执行前进
        /// </summary>
        /// <param name="sender">事件的触发者</param>
        /// <param name="e">触发的参数</param>
        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Qianjin();
        }
        #endregion

        /// <summary>
        /// Created once per process and shared by every GuiwenW.
        /// </summary>
        private static Guiwen suju = new Guiwen();
        /// <summary>
        /// 数据
        /// </summary>
        public Guiwen Suju
        {
            get
            {
                // Throws InvalidCastException if DataContext holds anything other than a Guiwen,
                // and returns null when DataContext is null.
                return (Guiwen)this.DataContext;
            }
        }

        private void Setsuju(Guiwen suju)
        {
            // The shared object may still hold a result from an earlier window, so each new window
            // starts uncomputed.
            suju.Isjisuan = false;
            this.DataContext = suju;
            this.huanyuan = new Huanyuan(5, null);
        }
        /// <summary>
        /// 计算
        /// </summary> 
        /// <param name="sender">事件的触发者</param>
        /// <param name="e">触发的参数</param>
        private void jisuan_Click(object sender, RoutedEventArgs e)
        {
            huanyuan.Kaisibaocuen();
            // The current Isjisuan is read before the call and passed as the old value, with true
            // as the new one. This handler never assigns Suju.Isjisuan itself, so the change
            // reaches the data only through Suxingfuzi. Kaisibaocuen and Jiesubaocuen bracket it
            // as one step.
            huanyuan.Suxingfuzi(Suju, "Isjisuan", true, Suju.Isjisuan);
            huanyuan.Jiesubaocuen();
        }

        private void Guiwenjisuan_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // Huanyuan.Getgengxin gates recording, so updates it reports as not to be recorded add
            // no undo step.
            if (Huanyuan.Getgengxin())
            {
                FrameworkElement changedElement = (FrameworkElement)e.TargetObject;
                BindingExpression bindingExpression = changedElement.GetBindingExpression(e.Property);
                huanyuan.Kaisibaocuen();
                // The bound object and the binding path string identify which property changed,
                // for the undo step.
                huanyuan.Zi(bindingExpression.DataItem, bindingExpression.ParentBinding.Path.Path);
                huanyuan.Jiesubaocuen();
            }
        }

        private void guanbi_Click(object sender, RoutedEventArgs e)
        {
            var suju = this.DataContext as Guiwen;
            // DialogResult can be set only on a window opened with ShowDialog; setting it to true
            // also closes the window.
            if (suju.Isjisuan)
            {
                DialogResult = true;
            }
            else
            {
                DialogResult = null;
                // The explicit Close ends the window on this path.
                this.Close();
            }
        }

        private void zongjianguiwen_Click(object sender, RoutedEventArgs e)
        {
            var suju = this.DataContext as Guiwen;
            // Copies the data property's value rather than the text shown on screen; Guiwenca
            // below works the same way.
            Clipboard.SetText(suju.Zongjianguiwen.ToString());
        }

        private void guiwenca_Click(object sender, RoutedEventArgs e)
        {
            var suju = this.DataContext as Guiwen;
            Clipboard.SetText(suju.Guiwenca.ToString());
        }
    }
}

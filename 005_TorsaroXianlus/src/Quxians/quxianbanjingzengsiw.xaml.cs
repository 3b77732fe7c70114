/*
 * Window code for a curve calculation with two modes chosen by Xuanxiangsuoyin: mode 0 takes
 * Zengsi as input and shows the radius R, and mode 1 does the reverse, with chord length Xiancang
 * used in both. It binds to one Quxianbanjingzengsi held in a static field, so all windows share
 * the data, while each window builds its own Huanyuan undo history in Setsuju. Any recorded input
 * edit clears the result on the data and in the window and becomes an undo step. The calculate
 * button sets the data's Isjisuan and records that flip as its own step. The private Isjisuan
 * property drives only the display, and undo and redo resync it from the data.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Quxians{
    /// <summary>
    /// QuxianbanjingzengsiW.xaml 的交互逻辑
    /// </summary>
    public partial class QuxianbanjingzengsiW : Window
    {
        #region 私有字段
        /// <summary>
        /// 还原
        /// </summary>
        private Huanyuan huanyuan;
        /// <summary>
        /// 是否进行了计算
        /// </summary>
        private bool isjisuan;
        /// <summary>
        /// 数据
        /// </summary>
        private static Quxianbanjingzengsi suju = new Quxianbanjingzengsi();
        #endregion

        #region 公有函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public QuxianbanjingzengsiW()
        {
            // Must run before the handlers and Setsuju, which use the named controls.
            InitializeComponent();
            this.SourceUpdated += new EventHandler<DataTransferEventArgs>(QuxianbanjingzengsiW_SourceUpdated);
            CommandBinding cb = new CommandBinding(ApplicationCommands.Print);
            cb.Executed += new ExecutedRoutedEventHandler(this.mdayin);
            this.CommandBindings.Add(cb);
            cb = new CommandBinding(ApplicationCommands.Undo, new ExecutedRoutedEventHandler(this.Undo_Executed), new CanExecuteRoutedEventHandler(this.Undo_CanExecute));
            this.CommandBindings.Add(cb);
            cb = new CommandBinding(ApplicationCommands.Redo, new ExecutedRoutedEventHandler(this.Redo_Executed), new CanExecuteRoutedEventHandler(this.Redo_CanExecute));
            this.CommandBindings.Add(cb);
            // Passes the static instance shared by every window of this type, so earlier inputs
            // persist; only Isjisuan is reset.
            this.Setsuju(suju);
        }
        #endregion

        #region 事件
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender">事件的触发者</param>
        /// <param name="e">触发的参数</param>
        private void mdayin(object sender, ExecutedRoutedEventArgs e)
        {
            var cideyin = new Lys.Dayins.A4dayin();
            var g = new Grid();
            cideyin.Jiayuansu(80, 80, g);
            // Uses the window's current width, so the printed layout follows the on-screen size.
            g.Width = this.ActualWidth;
            RowDefinition re = new RowDefinition();
            re.Height = new GridLength(91.0);
            g.RowDefinitions.Add(re);
            re = new RowDefinition();
            re.Height = new GridLength(45.0);
            g.RowDefinitions.Add(re);
            GroupBox gb = new GroupBox();
            gb.Header = "已知";
            gb.Margin = new Thickness(3);
            g.Children.Add(gb);
            var gg = new Grid();
            gb.Content = gg;
            gg.RowDefinitions.Add(new RowDefinition());
            gg.RowDefinitions.Add(new RowDefinition());
            gg.RowDefinitions.Add(new RowDefinition());
            ColumnDefinition cd = new ColumnDefinition();
            cd.Width = new GridLength(80);
            gg.ColumnDefinitions.Add(cd);
            gg.ColumnDefinitions.Add(new ColumnDefinition());
            TextBlock am = new TextBlock();
            am.Text = "选项";
            am.VerticalAlignment = VerticalAlignment.Center;
            gg.Children.Add(am);
            TextBox tb;
            ComboBox cb = new ComboBox();
            ComboBoxItem cbi = new ComboBoxItem();
            cbi.Content = "计算半径";
            cb.Items.Add(cbi);
            cbi = new ComboBoxItem();
            cbi.Content = "计算正矢";
            cb.Items.Add(cbi);
            // The printed combo box shows the chosen mode; its items are added in the order of
            // indexes 0 and 1.
            cb.SelectedIndex = Suju.Xuanxiangsuoyin;
            cb.Height = 20;
            cb.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(cb, 1);
            gg.Children.Add(cb);
            // Mode 0 prints the Zengsi input in row 1 and mode 1 prints R there; any other index
            // leaves row 1 empty.
            if (Suju.Xuanxiangsuoyin == 0)
            {
                am = new TextBlock();
                am.Text = "曲线正矢(mm)";
                am.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetRow(am, 1);
                gg.Children.Add(am);
                tb = new TextBox();
                tb.Text = Suju.Zengsi.ToString();
                tb.Height = 20;
                tb.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(tb, 1);
                Grid.SetRow(tb, 1);
                gg.Children.Add(tb);
            }
            else if (Suju.Xuanxiangsuoyin == 1)
            {
                am = new TextBlock();
                am.Text = "曲线半径(m)";
                am.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetRow(am, 1);
                gg.Children.Add(am);
                tb = new TextBox();
                // R is read through a cast to Quxian, as in the Isjisuan setter and zi_Click.
                tb.Text = ((Quxian)this.Suju).R.ToString();
                tb.Height = 20;
                tb.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(tb, 1);
                Grid.SetRow(tb, 1);
                gg.Children.Add(tb);
            }
            am = new TextBlock();
            am.Text = "弦长(m)";
            am.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(am, 2);
            gg.Children.Add(am);
            tb = new TextBox();
            // The chord length is printed in both modes.
            tb.Text = Suju.Xiancang.ToString();
            tb.Height = 20;
            tb.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(tb, 1);
            Grid.SetRow(tb, 2);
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
            gg.ColumnDefinitions.Add(cd);
            gg.ColumnDefinitions.Add(new ColumnDefinition());
            // The result section prints only the value the mode computes, copied from the
            // on-screen text and only when that text is neither null nor empty.
            if (Suju.Xuanxiangsuoyin == 0)
            {
                am = new TextBlock();
                am.Text = "曲线半径(m)";
                am.VerticalAlignment = VerticalAlignment.Center;
                gg.Children.Add(am);
                if (quxianbanjingzi.Text != "" && quxianbanjingzi.Text != null)
                {
                    am = new TextBlock();
                    am.Text = quxianbanjingzi.Text;
                    am.VerticalAlignment = VerticalAlignment.Center;
                    Grid.SetColumn(am, 1);
                    gg.Children.Add(am);
                }
            }
            else if (Suju.Xuanxiangsuoyin == 1)
            {
                am = new TextBlock();
                am.Text = "曲线正矢(mm)";
                am.VerticalAlignment = VerticalAlignment.Center;
                gg.Children.Add(am);
                if (quxianzengsizi.Text != "" && quxianzengsizi.Text != null)
                {
                    am = new TextBlock();
                    am.Text = quxianzengsizi.Text;
                    am.VerticalAlignment = VerticalAlignment.Center;
                    Grid.SetColumn(am, 1);
                    gg.Children.Add(am);
                }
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
            // After the history restores a value, the result boxes and calculate button are
            // resynced from the data's flag; without this the display would keep its state from
            // before the undo.
            Isjisuan = Suju.Isjisuan;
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
            // Same resync as after undo.
            Isjisuan = Suju.Isjisuan;
        }
        /// <summary>
        /// 是否进行了计算
        /// </summary>
        private bool Isjisuan
        {
            get
            {
                return isjisuan;
            }
            set
            {
                // True fills both result boxes from the data whatever the mode, and disables the
                // calculate button until an input changes; false blanks both boxes and re-enables
                // it. ComboBox_SelectionChanged decides which box is visible.
                if (value)
                {
                    quxianbanjingzi.Text = ((Quxian)Suju).R.ToString();
                    quxianzengsizi.Text = Suju.Zengsi.ToString();
                    jisuan.IsEnabled = false;
                }
                else
                {
                    quxianbanjingzi.Text = null;
                    quxianzengsizi.Text = null;
                    jisuan.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// 数据
        /// </summary>
        internal Quxianbanjingzengsi Suju
        {
            get
            {
                // Throws InvalidCastException if DataContext is not a Quxianbanjingzengsi, and
                // returns null when DataContext is null.
                return (Quxianbanjingzengsi)this.DataContext;
            }
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="suju">数据</param>
        private void Setsuju(Quxianbanjingzengsi suju)
        {
            // Clears any result left in the shared object by an earlier window, so each window
            // opens uncomputed.
            suju.Isjisuan = false;
            this.DataContext = suju;
            // A new history for each window; undo steps from earlier windows are not kept.
            this.huanyuan = new Huanyuan(5, null);
        }
        /// <summary>
        /// 数据源更新
        /// </summary>
        /// <param name="sender">事件的触发者</param>
        /// <param name="e">触发的参数</param>
        private void QuxianbanjingzengsiW_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // When Huanyuan.Getgengxin returns false, the update is neither recorded nor allowed
            // to clear the result.
            if (Huanyuan.Getgengxin())
            {
                FrameworkElement changedElement = (FrameworkElement)e.TargetObject;
                BindingExpression bindingExpression = changedElement.GetBindingExpression(e.Property);
                // Any edited input invalidates the old result, on the data and in the window.
                Suju.Isjisuan = false;
                Isjisuan = false;
                huanyuan.Kaisibaocuen();
                // The binding path names the changed property on the bound object for the undo
                // step.
                huanyuan.Zi(bindingExpression.DataItem, bindingExpression.ParentBinding.Path.Path);
                huanyuan.Jiesubaocuen();
            }
        }
        /// <summary>
        /// 计算
        /// </summary> 
        /// <param name="sender">事件的触发者</param>
        /// <param name="e">触发的参数</param>
        private void jisuan_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set and then read back; the step is recorded and the results shown only
            // if the data kept it true.
            Suju.Isjisuan = true;
            if (Suju.Isjisuan)
            {
                // Records the change to Isjisuan as one undo step with old value false and new
                // value true; undo and redo only show the restored state.
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(Suju, "Isjisuan", true, false);
                huanyuan.Jiesubaocuen();
                Isjisuan = true;
            }
            else
            {
                // Both result boxes show a fixed message, no undo step is recorded and the
                // calculate button stays enabled.
                quxianzengsizi.Text = "不满足要求";
                quxianbanjingzi.Text = "不满足要求";
            }
        }
        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender">事件的触发者</param>
        /// <param name="e">触发的参数</param>
        private void guanbi_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult needs a window opened with ShowDialog; true also closes it and
            // reports a computed result to the caller.
            if (Suju.Isjisuan)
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
        /// <summary>
        /// 选项选择改变
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">事件的参数</param>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reads the mode from the data, not from the event arguments: index 0 shows only
            // quxianbanjingzi, index 1 only quxianzengsizi, and any other index leaves both as
            // they were.
            if (Suju.Xuanxiangsuoyin == 0)
            {
                this.quxianbanjingzi.Visibility = Visibility.Visible;
                this.quxianzengsizi.Visibility = Visibility.Collapsed;
            }
            else if (Suju.Xuanxiangsuoyin == 1)
            {
                this.quxianbanjingzi.Visibility = Visibility.Collapsed;
                this.quxianzengsizi.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 复制计算结果
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">事件的参数</param>
        private void zi_Click(object sender, RoutedEventArgs e)
        {
            var suju = this.DataContext as Quxianbanjingzengsi;
            string shuchu;
            // Copies R for mode 0 and Zengsi for any other index, taken from the data even if no
            // calculation has run.
            if (suju.Xuanxiangsuoyin == 0)
            {
                shuchu = ((Quxian)suju).R.ToString();
            }
            else
            {
                shuchu = suju.Zengsi.ToString();
            }
            Clipboard.SetText(shuchu);
        }
        #endregion
    }
}

/*
 * Dialog for a Yuliuguifeng data object, with inputs for rail temperatures, rail section, joint
 * and ballast resistance and standard rail length, and computed temperature changes, forces and
 * gap values. The constructor registers print, undo and redo command bindings and a SourceUpdated
 * handler, then binds the window to a static object shared by every instance, so values carry over
 * between openings. Edits made through bindings are recorded into a per-window Huanyuan in
 * _SourceUpdated. The picker buttons open selection dialogs and record the old and new values
 * before assigning them, and the compute button records Isjisuan the same way. The remaining
 * handlers print a snapshot of the values or copy single results to the clipboard.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Wufeng
{
    public partial class YuliuguifengW : Window
    {
        /// <summary>
        /// Created once and reused by each new window, so inputs and results survive closing the
        /// dialog.
        /// </summary>
        internal static Yuliuguifeng suju = new Yuliuguifeng();
        /// <summary>
        /// Undo history for this window; it is replaced on every Setsuju call, which drops whatever
        /// was recorded for the previous data object.
        /// </summary>
        Huanyuan huanyuan;
        internal YuliuguifengW()
        {
            InitializeComponent();
            // SourceUpdated is a routed event that bubbles up from bound elements, but only
            // bindings with NotifyOnSourceUpdated set raise it; edits through other bindings reach
            // the data without being recorded here.
            SourceUpdated += new EventHandler<DataTransferEventArgs>(_SourceUpdated);
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Print, mdayin));
            // WPF requeries the CanExecute handlers, so the Undo and Redo commands enable and
            // disable themselves as huanyuan reports available steps.
            this.CommandBindings.Add(new CommandBinding(
            ApplicationCommands.Undo,
            Undo_Executed,
            Undo_CanExecute));
            this.CommandBindings.Add(new CommandBinding(
            ApplicationCommands.Redo,
            Redo_Executed,
            Redo_CanExecute));
            // Binds the shared object and creates huanyuan, which every undo, redo and recording
            // handler below depends on.
            Setsuju(suju);
        }
        /// <summary>
        /// Builds a separate, unbound layout from the current values and prints it, so the output
        /// is a snapshot taken when the command runs and later edits do not change it.
        /// </summary>
        void mdayin(object sender, ExecutedRoutedEventArgs e)
        {
            Lys.Dayins.A4dayin dayin = new Lys.Dayins.A4dayin();
            Grid xianshi = new Grid();
            // The grid is passed to the printer object before it is filled; the children added
            // below still belong to this same grid, which Dayin prints at the end.
            dayin.Jiayuansu(80, 80, xianshi);
            // Matches the window's current rendered width, so the printed layout width depends on
            // how wide the window is at print time.
            xianshi.Width = ActualWidth;
            RowDefinition row = new RowDefinition();
            // Two fixed-height rows: 205 for the seven-row inputs group and 230 for the eight-row
            // results group.
            row.Height = new GridLength(205);
            xianshi.RowDefinitions.Add(row);
            row = new RowDefinition();
            row.Height = new GridLength(230);
            xianshi.RowDefinitions.Add(row);
            GroupBox yijiao = new GroupBox();
            yijiao.Header = "已知";
            yijiao.Margin = new Thickness(3);
            xianshi.Children.Add(yijiao);
            Grid yujiao = new Grid();
            yijiao.Content = yujiao;
            // Seven equal rows, one per input; column 0 is a 120-wide label column and column 1
            // holds the value.
            for (int i = 0; i < 7; i++)
                yujiao.RowDefinitions.Add(new RowDefinition());
            ColumnDefinition col = new ColumnDefinition();
            col.Width = new GridLength(120);
            yujiao.ColumnDefinitions.Add(col);
            yujiao.ColumnDefinitions.Add(new ColumnDefinition());
            TextBlock yijiaoz = new TextBlock();
            yijiaoz.Text = "最高轨温Tmax(℃)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = "最低轨温Tmin(℃)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(yijiaoz, 1);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = "锁定轨温tsf(℃)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(yijiaoz, 2);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = "钢轨断面F(cm²)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(yijiaoz, 3);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = "接头阻力Rj(KN)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(yijiaoz, 4);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = "道床阻力P(KN)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(yijiaoz, 5);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = "标准轨长L0(m)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(yijiaoz, 6);
            yujiao.Children.Add(yijiaoz);
            // Inputs are printed in TextBoxes that hold each value's ToString() text, so they use
            // current-culture formatting.
            TextBox yb = new TextBox();
            yb.Text = Suju.Zuigaoguiwen.ToString();
            yb.Height = 20;
            yb.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(yb, 1);
            yujiao.Children.Add(yb);
            yb = new TextBox();
            yb.Text = Suju.Zuidiguiwen.ToString();
            yb.Height = 20;
            yb.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(yb, 1);
            Grid.SetRow(yb, 1);
            yujiao.Children.Add(yb);
            yb = new TextBox();
            yb.Text = Suju.Suodingguiwen.ToString();
            yb.Height = 20;
            yb.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(yb, 1);
            Grid.SetRow(yb, 2);
            yujiao.Children.Add(yb);
            yb = new TextBox();
            yb.Text = Suju.Gangguiduanmian.ToString();
            yb.Height = 20;
            yb.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(yb, 1);
            Grid.SetRow(yb, 3);
            yujiao.Children.Add(yb);
            yb = new TextBox();
            yb.Text = Suju.Jietouzuli.ToString();
            yb.Height = 20;
            yb.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(yb, 1);
            Grid.SetRow(yb, 4);
            yujiao.Children.Add(yb);
            yb = new TextBox();
            yb.Text = Suju.Daocuangzuli.ToString();
            yb.Height = 20;
            yb.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(yb, 1);
            Grid.SetRow(yb, 5);
            yujiao.Children.Add(yb);
            yb = new TextBox();
            yb.Text = Suju.Biaozuenguicang.ToString();
            yb.Height = 20;
            yb.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(yb, 1);
            Grid.SetRow(yb, 6);
            yujiao.Children.Add(yb);
            yijiao = new GroupBox();
            yijiao.Header = "计算";
            yijiao.Margin = new Thickness(3);
            Grid.SetRow(yijiao, 1);
            xianshi.Children.Add(yijiao);
            yujiao = new Grid();
            yijiao.Content = yujiao;
            col = new ColumnDefinition();
            col.Width = new GridLength(120);
            // Eight rows for the computed values, with labels and values as TextBlocks in the same
            // two-column layout.
            for (int i = 0; i < 8; i++)
                yujiao.RowDefinitions.Add(new RowDefinition());
            yujiao.ColumnDefinitions.Add(col);
            yujiao.ColumnDefinitions.Add(new ColumnDefinition());
            yijiaoz = new TextBlock();
            yijiaoz.Text = "升温max△t升(℃)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = Suju.Sengwen.ToString();
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(yijiaoz, 1);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = "降温max△t降(℃)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(yijiaoz, 1);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = Suju.Jiangwen.ToString();
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(yijiaoz, 1);
            Grid.SetRow(yijiaoz, 1);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = "压力maxPt压(KN)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(yijiaoz, 2);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = Suju.Yali.ToString();
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(yijiaoz, 1);
            Grid.SetRow(yijiaoz, 2);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = "拉力maxPt拉(KN)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(yijiaoz, 3);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = Suju.Lali.ToString();
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(yijiaoz, 1);
            Grid.SetRow(yijiaoz, 3);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = "长轨轨缝范围(mm)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(yijiaoz, 4);
            yujiao.Children.Add(yijiaoz);
            // The range value can be null; then only the label is printed and the value cell stays
            // empty.
            if (Suju.Cangfanwei != null)
            {
                yijiaoz = new TextBlock();
                yijiaoz.Text = Suju.Cangfanwei.ToString();
                yijiaoz.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(yijiaoz, 1);
                Grid.SetRow(yijiaoz, 4);
                yujiao.Children.Add(yijiaoz);
            }
            yijiaoz = new TextBlock();
            yijiaoz.Text = "标轨轨缝范围(mm)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(yijiaoz, 5);
            yujiao.Children.Add(yijiaoz);
            if (Suju.Biaofanwei != null)
            {
                yijiaoz = new TextBlock();
                yijiaoz.Text = Suju.Biaofanwei.ToString();
                yijiaoz.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(yijiaoz, 1);
                Grid.SetRow(yijiaoz, 5);
                yujiao.Children.Add(yijiaoz);
            }
            yijiaoz = new TextBlock();
            yijiaoz.Text = "长轨轨缝△1(mm)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(yijiaoz, 6);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = Suju.Cangfeng.ToString();
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(yijiaoz, 1);
            Grid.SetRow(yijiaoz, 6);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = "标轨轨缝△2(mm)";
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(yijiaoz, 7);
            yujiao.Children.Add(yijiaoz);
            yijiaoz = new TextBlock();
            yijiaoz.Text = Suju.Biaofeng.ToString();
            yijiaoz.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(yijiaoz, 1);
            Grid.SetRow(yijiaoz, 7);
            yujiao.Children.Add(yijiaoz);
            dayin.Dayin();
        }
        void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Reflects huanyuan.Ishoutui; because WPF requeries this, Undo greys out while it is
            // false, and Redo_CanExecute does the same with Isqianjin.
            e.CanExecute = huanyuan.Ishoutui;
        }
        void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Houtui();
        }
        void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = huanyuan.Isqianjin;
        }
        void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Qianjin();
        }
        public Yuliuguifeng Suju
        {
            // Casts the DataContext, so it is null when no context is set and throws
            // InvalidCastException if the context is another type.
            get { return (Yuliuguifeng)DataContext; }
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="suju">数据</param>
        internal void Setsuju(Yuliuguifeng suju)
        {
            // Becomes the source for every binding in the window that inherits the DataContext.
            DataContext = suju;
            // Each data object gets a fresh history, so undo never reaches values of an object
            // bound earlier.
            huanyuan = new Huanyuan(5);
        }
        /// <summary>
        /// 数据源更新的回调事件
        /// </summary>
        /// <param name="sender">调用这</param>
        /// <param name="e">参数</param>
        void _SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // Records only when the static Huanyuan.Getgengxin check passes; otherwise the edit
            // stays in the data with no history entry.
            if (Huanyuan.Getgengxin())
            {
                FrameworkElement fe = (FrameworkElement)e.TargetObject;
                // The binding expression gives the source object and the property path, which Zi
                // receives so the change is tied to that object and property.
                BindingExpression expression = fe.GetBindingExpression(e.Property);
                // Kaisibaocuen and Jiesubaocuen bracket each recording; every handler in this
                // window uses the same pair around its Zi calls.
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(expression.DataItem, expression.ParentBinding.Path.Path);
                huanyuan.Jiesubaocuen();
            }
        }
        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="sender">事件调用者</param>
        /// <param name="e">参数</param>
        private void jisuan_Click(object sender, RoutedEventArgs e)
        {
            // Recorded before assigning, so Suju.Isjisuan is still the old value when passed as
            // the last argument, and true is the new value.
            huanyuan.Kaisibaocuen();
            huanyuan.Zi(Suju, "Isjisuan", true, Suju.Isjisuan);
            huanyuan.Jiesubaocuen();
            Suju.Isjisuan = true;
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender">事件调用者</param>
        /// <param name="e">事件参数</param>
        private void guanbi_Click(object sender, RoutedEventArgs e)
        {
            // With a computed result the window ends with DialogResult true, which closes a window
            // shown through ShowDialog; otherwise it closes with a null DialogResult, so the
            // caller does not get true.
            if (Suju.Isjisuan)
                DialogResult = true;
            else
            {
                DialogResult = null;
                Close();
            }
        }

        private void guiwenbianhua_Click(object sender, RoutedEventArgs e)
        {
            // Caxuan returns the selection dialog; the chosen item is read afterwards from the
            // static Diquguiwen.Xuanze, not from the dialog.
            Window wudong = Gangguis.Diquguiwen.Caxuan();
            bool? daoz = wudong.ShowDialog();
            if (daoz == true && daoz != null)
            {
                var rr = Gangguis.Diquguiwen.Xuanze as Gangguis.Diquguiwen;
                // Nothing is recorded when the chosen temperatures equal the current ones, so a
                // choice that changes nothing adds no history entry.
                if (suju.Zuidiguiwen != rr.Zuidiguiwen || suju.Zuigaoguiwen != rr.Zuigaoguiwen)
                {
                    // Both temperatures go into one bracket, and only the ones that differ are
                    // recorded; the old values are read before either assignment below.
                    huanyuan.Kaisibaocuen();
                    if (suju.Zuigaoguiwen != rr.Zuigaoguiwen)
                        huanyuan.Zi(suju, "Zuigaoguiwen", rr.Zuigaoguiwen, suju.Zuigaoguiwen);
                    if (suju.Zuidiguiwen != rr.Zuidiguiwen)
                        huanyuan.Zi(suju, "Zuidiguiwen", rr.Zuidiguiwen, suju.Zuidiguiwen);
                    huanyuan.Jiesubaocuen();
                    Suju.Zuigaoguiwen = rr.Zuigaoguiwen;
                    Suju.Zuidiguiwen = rr.Zuidiguiwen;
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Window wudong = Gangguis.Gangguicicuen.Caxuan();
            bool? daoz = wudong.ShowDialog();
            if (daoz == true && daoz != null)
            {
                // Xuanze is cast through object to Gangguicicuen, and its Mianji supplies the new
                // section area.
                var rr = ((Gangguis.Gangguicicuen)(object)Gangguis.Gangguicicuen.Xuanze);
                double duanmis = rr.Mianji;
                // As in the other picker handlers, the old value is compared and recorded before
                // assigning, and an equal area leaves the history untouched.
                if (suju.Gangguiduanmian != duanmis)
                {
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(suju, "Gangguiduanmian", duanmis, suju.Gangguiduanmian);
                    huanyuan.Jiesubaocuen();
                    suju.Gangguiduanmian = duanmis;
                }
            }
        }

        private void jietou_Click(object sender, RoutedEventArgs e)
        {
            Window wudong = Gangguis.Jietouzuli.Caxuan();
            bool? daoz = wudong.ShowDialog();
            if (daoz == true && daoz != null)
            {
                // Unboxing requires the stored selection to be exactly a double; any other boxed
                // type throws InvalidCastException.
                double rr = (double)(Gangguis.Jietouzuli.Xuanze);
                if (rr != suju.Jietouzuli)
                {
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(suju, "Jietouzuli", rr, suju.Jietouzuli);
                    huanyuan.Jiesubaocuen();
                    suju.Jietouzuli = rr;
                }
            }
        }

        private void daocuangzuli_Click(object sender, RoutedEventArgs e)
        {
            Window wudong = Daocuangs.Daocuangzuli.Caxuan();
            bool? daoz = wudong.ShowDialog();
            if (daoz == true && daoz != null)
            {
                // Same unboxing as jietou_Click, here from Daocuangs.Daocuangzuli.Xuanze.
                double rr = (double)(Daocuangs.Daocuangzuli.Xuanze);
                if (rr != suju.Daocuangzuli)
                {
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(suju, "Daocuangzuli", rr, suju.Daocuangzuli);
                    huanyuan.Jiesubaocuen();
                    suju.Daocuangzuli = rr;
                }
            }
        }

        private void sengwen_Click(object sender, RoutedEventArgs e)
        {
            // Copies the result's current-culture ToString() text; the DataContext lookup reads
            // the same object as Suju.
            Clipboard.SetText((DataContext as Yuliuguifeng).Sengwen.ToString());
        }

        private void jiangwen_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText((DataContext as Yuliuguifeng).Jiangwen.ToString());
        }

        private void yali_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText((DataContext as Yuliuguifeng).Yali.ToString());
        }

        private void lali_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText((DataContext as Yuliuguifeng).Lali.ToString());
        }

        private void cangfanwei_Click(object sender, RoutedEventArgs e)
        {
            // The range value may be null; then nothing is copied and the clipboard keeps its
            // previous content.
            if ((DataContext as Yuliuguifeng).Cangfanwei != null)
                Clipboard.SetText((DataContext as Yuliuguifeng).Cangfanwei.ToString());
        }

        private void biaofanwei_Click(object sender, RoutedEventArgs e)
        {
            if ((DataContext as Yuliuguifeng).Biaofanwei != null)
                Clipboard.SetText((DataContext as Yuliuguifeng).Biaofanwei.ToString());
        }

        private void cangfeng_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText((DataContext as Yuliuguifeng).Cangfeng.ToString());
        }

        private void biaofeng_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText((DataContext as Yuliuguifeng).Biaofeng.ToString());
        }
    }
}

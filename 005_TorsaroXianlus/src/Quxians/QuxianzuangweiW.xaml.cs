/*
 * A WPF window that edits a Quxianzuangwei object through data binding, computes seven results
 * (ZH, ZY, HY, QZ, YH, YZ, HZ) from it, and shows them in one of two modes chosen by the fangsi
 * combo box. Some changes are recorded in a Huanyuan history between Kaisibaocuen and Jiesubaocuen
 * calls, and the Undo and Redo commands replay that history: binding edits (when
 * Huanyuan.Getgengxin allows it), the jisuan button and the 计算全长 button. The Isjisuan property is
 * the main switch between a computed state and an edited state: in the computed state results are
 * filled and jisuan is disabled, and in the edited state results are cleared. It keeps its own
 * field equal to Suju.Isjisuan. The window also copies single results to the clipboard and prints
 * a snapshot of inputs and results. It closes with DialogResult true only when a computation is
 * current.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Lys.Dayins;
using Wpfs.Huanyuans;
using Microsoft.Win32;

namespace Torsaro.Xianlus.Quxians
{
    /// <summary>
    /// QuxianzuangweiW.xaml 的交互逻辑
    /// </summary>
    public partial class QuxianzuangweiW : Window
    {
        /// <summary>
        /// Undo/redo history for this window; it is assigned in Setsuju, so it stays null until the
        /// constructor's final call, and the command handlers that read it depend on that call
        /// having run.
        /// </summary>
        Huanyuan huanyuan;
        /// <summary>
        /// Static, so one Quxianzuangwei instance is shared by every QuxianzuangweiW created in the
        /// process. Inputs entered in one window are still there the next time the window is
        /// constructed, while Setsuju resets its Isjisuan flag.
        /// </summary>
        private static Quxianzuangwei suju = new Quxianzuangwei();
        /// <summary>
        /// Backing field for Isjisuan; the setter writes the same value to Suju.Isjisuan, and
        /// guanbi_Click reads this field to choose the dialog result.
        /// </summary>
        private bool isjisuan;
        internal QuxianzuangweiW()
        {
            // Must run first because it creates fangsi and the other named controls that the
            // following lines and all handlers use.
            InitializeComponent();
            SourceUpdated += QuxianzuangweiW_SourceUpdated;
            fangsi.SelectionChanged += fangsi_SelectionChanged;

            // Print is bound to mdayin without a CanExecute handler; Undo and Redo ask huanyuan
            // whether a step back or forward exists.
            CommandBinding aa = new CommandBinding(ApplicationCommands.Print);
            aa.Executed += mdayin;
            CommandBindings.Add(aa);
            CommandBinding bb = new CommandBinding(ApplicationCommands.Undo, Undo_Executed, Undo_CanExecute);
            CommandBindings.Add(bb);
            CommandBinding cc = new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute);
            CommandBindings.Add(cc);
            // Called last, so handlers and command bindings are in place before DataContext is
            // assigned and the history object is created.
            Setsuju(suju);
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mdayin(object sender, ExecutedRoutedEventArgs e)
        {
            // Builds a fresh visual tree instead of reusing the window's controls, because a WPF
            // element can have only one parent. The tree is a static snapshot of the current texts
            // and Suju values, registered with A4dayin before its rows are filled. It has rows of
            // 135 and 155, and its width follows the window's ActualWidth.
            A4dayin dayin = new A4dayin();
            Grid buju = new Grid();
            dayin.Jiayuansu(80, 80, buju);
            buju.Width = ActualWidth;
            RowDefinition q = new RowDefinition();
            q.Height = new GridLength(135);
            buju.RowDefinitions.Add(q);
            q = new RowDefinition();
            q.Height = new GridLength(155);
            buju.RowDefinitions.Add(q);
            // First group: six rows with an 80-pixel label column. Row 0 shows the mode label and
            // a one-item combo box holding the current fangsi text.
            GroupBox anniu = new GroupBox(); ;
            anniu.Header = "已知";
            anniu.Margin=new Thickness(3);
            buju.Children.Add(anniu);
            Grid g2 = new Grid();
            anniu.Content = g2;
            g2.RowDefinitions.Add(new RowDefinition());
            g2.RowDefinitions.Add(new RowDefinition());
            g2.RowDefinitions.Add(new RowDefinition());
            g2.RowDefinitions.Add(new RowDefinition());
            g2.RowDefinitions.Add(new RowDefinition());
            g2.RowDefinitions.Add(new RowDefinition());
            ColumnDefinition r2 = new ColumnDefinition();
            r2.Width = new GridLength(80);
            g2.ColumnDefinitions.Add(r2);
            g2.ColumnDefinitions.Add(new ColumnDefinition());

            TextBlock jiben = new TextBlock();
            jiben.Text = fangsim.Text;
            jiben.VerticalAlignment = VerticalAlignment.Center;
            g2.Children.Add(jiben);

            ComboBox bianji2 = new ComboBox();
            bianji2.Padding=fangsi.Padding;
            bianji2.Items.Add(fangsi.Text);
            bianji2.SelectedIndex = 0;
            bianji2.Height = 20;
            bianji2.VerticalAlignment = VerticalAlignment.Center;
            g2.Children.Add(bianji2);
            Grid.SetColumn(bianji2, 1);

            TextBox bianji1 = new TextBox();
            bianji1.Text =Suju.Zi.ToString();
            bianji1.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(bianji1, 1);
            Grid.SetColumn(bianji1, 1);
            g2.Children.Add(bianji1);
            // Row 1 has no TextBlock label. Instead, a combo box in column 0 mirrors zim's text,
            // padding and border, beside the Zi value in column 1.
            bianji2 = new ComboBox();
            bianji2.Padding = zim.Padding;
            bianji2.BorderThickness = zim.BorderThickness;
            bianji2.Items.Add(zim.Text);
            bianji2.SelectedIndex = 0;
            bianji2.Height = 20;
            bianji2.VerticalAlignment = VerticalAlignment.Center;
            g2.Children.Add(bianji2);
            Grid.SetRow(bianji2, 1);

            jiben = new TextBlock();
            jiben.Text = "缓和1(m)";
            jiben.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(jiben, 2);
            g2.Children.Add(jiben);
            bianji1 = new TextBox();
            bianji1.Text = Suju.L1.ToString();
            bianji1.Height = 20;
            bianji1.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(bianji1, 1);
            Grid.SetRow(bianji1, 2);
            g2.Children.Add(bianji1);

            jiben = new TextBlock();
            jiben.Text = "缓和2(m)";
            jiben.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(jiben, 3);
            g2.Children.Add(jiben);
            bianji1 = new TextBox();
            bianji1.Text = Suju.L2.ToString();
            bianji1.Height = 20;
            bianji1.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(bianji1, 1);
            Grid.SetRow(bianji1, 3);
            g2.Children.Add(bianji1);

            jiben = new TextBlock();
            jiben.Text = "全长(m)";
            jiben.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(jiben, 4);
            g2.Children.Add(jiben);
            bianji1 = new TextBox();
            // The right margin of 55 leaves room for the button added next in the same cell, which
            // is 55 wide and right-aligned.
            bianji1.Margin = new Thickness(0, 0, 55, 0);
            bianji1.Text = Suju.L.ToString();
            bianji1.Height = 20;
            bianji1.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(bianji1, 1);
            Grid.SetRow(bianji1, 4);
            g2.Children.Add(bianji1);

            Button y = new Button();
            y.Width = 55;
            y.Content = "计算全长";
            y.HorizontalAlignment = HorizontalAlignment.Right;
            Grid.SetRow(y, 4);
            Grid.SetColumn(y, 1);
            g2.Children.Add(y);
            jiben = new TextBlock();
            jiben.Text = "弦长(m)";
            jiben.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(jiben, 5);
            g2.Children.Add(jiben);
            bianji1 = new TextBox();
            bianji1.Text = Suju.Xiancang.ToString();
            bianji1.Height = 20;
            bianji1.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(bianji1, 1);
            Grid.SetRow(bianji1, 5);
            g2.Children.Add(bianji1);

            // Second group: seven rows, one per result, in the same order as the window's result
            // labels. Their label texts therefore reflect the mode currently chosen in fangsi.
            anniu = new GroupBox(); ;
            anniu.Header = "计算";
            anniu.Margin = new Thickness(3);
            Grid.SetRow(anniu, 1);
            buju.Children.Add(anniu);
            g2 = new Grid();
            anniu.Content = g2;
            g2.RowDefinitions.Add(new RowDefinition());
            g2.RowDefinitions.Add(new RowDefinition());
            g2.RowDefinitions.Add(new RowDefinition());
            g2.RowDefinitions.Add(new RowDefinition());
            g2.RowDefinitions.Add(new RowDefinition());
            g2.RowDefinitions.Add(new RowDefinition());
            g2.RowDefinitions.Add(new RowDefinition());
            r2 = new ColumnDefinition();
            r2.Width = new GridLength(80);
            g2.ColumnDefinitions.Add(r2);
            g2.ColumnDefinitions.Add(new ColumnDefinition());

            jiben = new TextBlock();
            jiben.Text = zhm.Text;
            jiben.VerticalAlignment = VerticalAlignment.Center;
            g2.Children.Add(jiben);
            // A value cell is added only when the window's result text is non-empty. After an edit
            // clears the results, the printout lists labels only; after the guard in jisuan_Click
            // fails, 无法取值 is printed.
            if ((zhzi.Text != "") && (zhzi.Text != null))
            {
                jiben = new TextBlock();
                jiben.Text = zhzi.Text;
                jiben.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(jiben, 1);
                g2.Children.Add(jiben);
            }
            jiben = new TextBlock();
            jiben.Text = zym.Text;
            jiben.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(jiben, 1);
            g2.Children.Add(jiben);
            if ((zyzi.Text != "") && (zyzi.Text != null))
            {
                jiben = new TextBlock();
                jiben.Text = zyzi.Text;
                jiben.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(jiben, 1);
                Grid.SetRow(jiben, 1);
                g2.Children.Add(jiben);
            }

            jiben = new TextBlock();
            jiben.Text = hym.Text;
            jiben.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(jiben, 2);
            g2.Children.Add(jiben);
            if ((hyzi.Text != "") && (hyzi.Text != null))
            {
                jiben = new TextBlock();
                jiben.Text = hyzi.Text;
                jiben.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(jiben, 1);
                Grid.SetRow(jiben, 2);
                g2.Children.Add(jiben);
            }

            jiben = new TextBlock();
            jiben.Text = qzm.Text;
            jiben.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(jiben, 3);
            g2.Children.Add(jiben);
            if ((qzzi.Text != "") && (qzzi.Text != null))
            {
                jiben = new TextBlock();
                jiben.Text = qzzi.Text;
                jiben.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(jiben, 1);
                Grid.SetRow(jiben, 3);
                g2.Children.Add(jiben);
            }

            jiben = new TextBlock();
            jiben.Text = yhm.Text;
            jiben.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(jiben, 4);
            g2.Children.Add(jiben);
            if ((yhzi.Text != "") && (yhzi.Text != null))
            {
                jiben = new TextBlock();
                jiben.Text = yhzi.Text;
                jiben.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(jiben, 1);
                Grid.SetRow(jiben, 4);
                g2.Children.Add(jiben);
            }

            jiben = new TextBlock();
            jiben.Text = yzm.Text;
            jiben.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(jiben, 5);
            g2.Children.Add(jiben);
            if ((yzzi.Text != "") && (yzzi.Text != null))
            {
                jiben = new TextBlock();
                jiben.Text = yzzi.Text;
                jiben.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(jiben, 1);
                Grid.SetRow(jiben, 5);
                g2.Children.Add(jiben);
            }

            jiben = new TextBlock();
            jiben.Text = hzm.Text;
            jiben.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(jiben, 6);
            g2.Children.Add(jiben);
            if ((hzzi.Text != "") && (hzzi.Text != null))
            {
                jiben = new TextBlock();
                jiben.Text = hzzi.Text;
                jiben.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(jiben, 1);
                Grid.SetRow(jiben, 6);
                g2.Children.Add(jiben);
            }

            // Printing happens after both groups are filled. Nothing in the layout is bound, so
            // later edits do not change what was handed to A4dayin.
            dayin.Dayin();
        }

        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = huanyuan.Ishoutui;
        }

        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Houtui();
            // Undo_Executed re-reads Suju.Isjisuan after Houtui, because jisuan_Click records that
            // property in the history. True refills the results and false clears them.
            Isjisuan = Suju.Isjisuan;
        }

        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = huanyuan.Isqianjin;
        }

        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Qianjin();
            // Same re-synchronization as after undo, for the step taken forward.
            Isjisuan = Suju.Isjisuan;
        }
        /// <summary>
        /// 计算
        /// </summary>
        private bool Isjisuan
        {
            get { return isjisuan; }
            set
            {
                // When true, results are formatted from Suju by mode. Index 0 uses the *zw values
                // and QZ rounded to 3 decimals, e.g. 1234.56789 shows as 1234.568. Any other index
                // uses ZH, ZY, HY, Zongxinliceng, YH, YZ and HZ rounded to 6 decimals, e.g.
                // 0.1234567 shows as 0.123457.
                if (value) //如果正在计算
                {
                    if (fangsi.SelectedIndex == 0)
                    {
                        zhzi.Text = Math.Round(Suju.ZHzw,3).ToString();
                        zyzi.Text = Math.Round(Suju.ZYzw ,3).ToString();
                        hyzi.Text = Math.Round(Suju.HYzw,3).ToString();
                        qzzi.Text = Math.Round(Suju.QZ,3).ToString();
                        yhzi.Text = Math.Round(Suju.YHzw, 3).ToString();
                        yzzi.Text = Math.Round(Suju.YZzw, 3).ToString();
                        hzzi.Text = Math.Round(Suju.HZzw, 3).ToString();
                    }
                    else
                    {
                        zhzi.Text = Math.Round(Suju.ZH, 6).ToString();
                        zyzi.Text = Math.Round(Suju.ZY, 6).ToString();
                        hyzi.Text = Math.Round(Suju.HY, 6).ToString();
                        qzzi.Text = Math.Round(Suju.Zongxinliceng, 6).ToString();
                        yhzi.Text = Math.Round(Suju.YH, 6).ToString();
                        yzzi.Text = Math.Round(Suju.YZ, 6).ToString();
                        hzzi.Text = Math.Round(Suju.HZ, 6).ToString();
                    }
                    // Disabling jisuan while results are shown prevents a second computation from
                    // being recorded until an edit or a history step sets Isjisuan back to false.
                    jisuan.IsEnabled = false;
                }
                else
                {
                    // Null rather than an empty string still makes mdayin skip these cells, since
                    // its checks test both.
                    zhzi.Text = null;
                    zyzi.Text = null;
                    hyzi.Text = null;
                    qzzi.Text = null;
                    yhzi.Text = null;
                    yzzi.Text = null;
                    hzzi.Text = null;
                    jisuan.IsEnabled = true;
                }
                // The field and Suju.Isjisuan are assigned together after the display update, so
                // code reading either one afterwards sees the same state.
                isjisuan = Suju.Isjisuan= value;
            }
        }


        /// <summary>曲线桩位数据</summary>
        internal Quxianzuangwei Suju
        {
            // Casts the current DataContext; after Setsuju this is the static suju object.
            get { return (Quxianzuangwei)DataContext; }
        }
        private void Setsuju(Quxianzuangwei suju)
        {
            // The shared object may still report a computed state from an earlier window.
            // Resetting it here matches the new field's default of false, and this window gets its
            // own new Huanyuan.
            suju.Isjisuan = false;
            DataContext = suju;
            huanyuan = new Huanyuan(5, null);
        }

        /// <summary>如果数据发生了变化</summary>        
        private void QuxianzuangweiW_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // SourceUpdated reaches the window from bindings that have NotifyOnSourceUpdated set.
            // When Huanyuan.Getgengxin() is true, the changed property is found from the binding
            // expression's data item and path and recorded. Results are then cleared because they
            // no longer match the inputs. The cast assumes the binding target is a
            // FrameworkElement.
            if (Huanyuan.Getgengxin())
            {
                FrameworkElement uiPerpertyOwner = (FrameworkElement)e.TargetObject;
                BindingExpression bexpr = uiPerpertyOwner.GetBindingExpression(e.Property);
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(bexpr.DataItem, bexpr.ParentBinding.Path.Path);
                huanyuan.Jiesubaocuen();
                Isjisuan = false;
            }
        }
        /// <summary>计算</summary>
        private void jisuan_Click(object sender, RoutedEventArgs e)
        {
            // Guard: total length L must be at least L1 + L2 + Quxian.ZuixiaoYL. For example, with
            // L1 = 50 and L2 = 40, L = 95 is rejected whenever ZuixiaoYL is above 5. Every result
            // then shows 无法取值, and nothing is recorded or marked as computed.
            Quxianzuangwei suju = (Quxianzuangwei)DataContext;
            if (suju.L < (suju.L1 + suju.L2 + Quxian.ZuixiaoYL))
            {
                string tishi="无法取值";
                zhzi.Text = tishi;
                zyzi.Text = tishi;
                hyzi.Text = tishi;
                qzzi.Text = tishi;
                yhzi.Text = tishi;
                yzzi.Text = tishi;
                hzzi.Text = tishi;
                return;
            }
            // The Isjisuan change is recorded, with the values true and false, before the setter
            // runs. This lets Undo_Executed and Redo_Executed read back whatever value the history
            // restores.
            huanyuan.Kaisibaocuen();
            huanyuan.Suxingfuzi(Suju, "Isjisuan", true, false);   
            huanyuan.Jiesubaocuen();
            Isjisuan = true;
        }
        /// <summary>计算全长</summary>
        private void jisuanquancang_Click(object sender, RoutedEventArgs e)
        {
            // The length dialog is fetched from Lys.Xiangmuji.Xiangmu by the assembly-qualified
            // name of Quxianquancang and cast to QuxianquancangW. It is given this window's L1 and
            // L2 before it is shown.
            QuxianquancangW xg = (QuxianquancangW)Lys.Xiangmuji.Xiangmu(typeof(Quxianquancang).AssemblyQualifiedName);
            xg.Suju.L1 = Suju.L1;
            xg.Suju.L2 = Suju.L2;
            // L changes only when the dialog returns true with a different value, so cancelling or
            // an equal length leaves both history and results alone.
            if (xg.ShowDialog() == true)
                if (Suju.L != xg.Suju.L)
                {
                    huanyuan.Kaisibaocuen();
                    // The history entry (new value, then old) is written before Suju.L is
                    // assigned. Assigning the source directly does not raise SourceUpdated, so no
                    // second entry is recorded.
                    huanyuan.Zi(Suju,"L", xg.Suju.L,Suju.L);
                    huanyuan.Jiesubaocuen();
                    Suju.L = xg.Suju.L;
                    Isjisuan = false;
                }
        }
        /// <summary>关闭还原计算</summary>
        private void guanbi_Click(object sender, RoutedEventArgs e)
        {
            // A current computation closes the dialog with true. Otherwise DialogResult is set to
            // null and the window is closed, so the caller of ShowDialog gets null.
            if(isjisuan)
                DialogResult=true;
            else
            {
                DialogResult = null;
                Close();
            }
        }
        /// <summary>fangsi选择变化</summary>
        private void fangsi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the row labels change here. The mode's binding records the change, and
            // QuxianzuangweiW_SourceUpdated clears the results shown in the previous mode.
            if (fangsi.SelectedIndex == 0)
            {
                // Index 0 gives short labels and any other index adds 里程(km), matching the two
                // formats the Isjisuan setter fills. mdayin copies these label texts into the
                // printout.
                zhm.Text = "ZH";
                zym.Text = "ZY";
                hym.Text = "HY";
                qzm.Text = "QZ";
                yhm.Text = "YH";
                hzm.Text = "HZ";
                yzm.Text = "YZ";
            }
            else
            {
                zhm.Text = "ZH里程(km)";
                zym.Text = "ZY里程(km)";
                hym.Text = "HY里程(km)";
                qzm.Text = "中心里程(km)";
                yhm.Text = "YH里程(km)";
                hzm.Text = "HZ里程(km)";
                yzm.Text = "YZ里程(km)";
            }
        }
        /// <summary>获取ZH值</summary>
        private void zh_Click(object sender, RoutedEventArgs e)
        {
            // Copies from Suju rather than from the text box, using the same rounding as the
            // Isjisuan setter: 3 decimals for index 0, 6 otherwise. The clipboard therefore
            // matches the shown value, and it still receives Suju's current value when the display
            // is cleared. ToString uses the current culture's decimal separator.
            if (fangsi.SelectedIndex == 0)
            {
                double yy = Math.Round(Suju.ZHzw,3);
                Clipboard.SetText(yy.ToString());
            }
            else
            {
                Clipboard.SetText(Math.Round(Suju.ZH,6).ToString());
            }
        }
        /// <summary>获取ZY值</summary>
        private void zy_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as zh_Click, using ZYzw for index 0 and ZY otherwise.
            if (fangsi.SelectedIndex == 0)
            {
                double yy = Math.Round(Suju.ZYzw, 3);
                Clipboard.SetText(yy.ToString());
            }
            else
            {
                Clipboard.SetText(Math.Round(Suju.ZY, 6).ToString());
            }
        }
        /// <summary>获取HY值</summary>
        private void hy_Click(object sender, RoutedEventArgs e)
        {
            if (fangsi.SelectedIndex == 0)
            {
                double yy = Math.Round(Suju.HYzw, 3);
                Clipboard.SetText(yy.ToString());
            }
            else
            {
                Clipboard.SetText(Math.Round(Suju.HY, 6).ToString());
            }
        }
        /// <summary>获取QZ值</summary>
        private void qz_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the others, index 0 copies Suju.QZ and any other index copies Zongxinliceng,
            // matching the qzzi display.
            if (fangsi.SelectedIndex == 0)
            {
                double yy = Math.Round(Suju.QZ, 3);
                Clipboard.SetText(yy.ToString());
            }
            else
            {
                Clipboard.SetText(Math.Round(Suju.Zongxinliceng, 6).ToString());
            }
        }
        /// <summary>获取YH值</summary>
        private void yh_Click(object sender, RoutedEventArgs e)
        {
            if (fangsi.SelectedIndex == 0)
            {
                double yy = Math.Round(Suju.YHzw, 3);
                Clipboard.SetText(yy.ToString());
            }
            else
            {
                Clipboard.SetText(Math.Round(Suju.YH, 6).ToString());
            }
        }
        /// <summary>获取YZ值</summary>
        private void yz_Click(object sender, RoutedEventArgs e)
        {
            if (fangsi.SelectedIndex == 0)
            {
                double yy = Math.Round(Suju.YZzw, 3);
                Clipboard.SetText(yy.ToString());
            }
            else
            {
                Clipboard.SetText(Math.Round(Suju.YZ, 6).ToString());
            }
        }
        /// <summary>获取HZ值</summary>
        private void hz_Click(object sender, RoutedEventArgs e)
        {
            // For the copied value to equal the shown one, the property pair and rounding here
            // must match the hzzi lines in the Isjisuan setter.
            if (fangsi.SelectedIndex == 0)
            {
                double yy = Math.Round(Suju.HZzw, 3);
                Clipboard.SetText(yy.ToString());
            }
            else
            {
                Clipboard.SetText(Math.Round(Suju.HZ, 6).ToString());
            }
        }
    }
}

/*
 * Dialog window for a rail-gap calculation bound to one shared Guifengsezi instance. Edits made
 * through bindings, and temperatures picked from two helper dialogs, are recorded as undo steps in
 * a Huanyuan history. Any such change hides the shown result. The Calculate button sets Isjisuan
 * on the data and records that as its own step. Undo and Redo restore the data and then re-sync
 * the result box from it. Print builds a separate WPF layout from the current values, and the
 * close button returns true only when a calculation is in effect.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Wpfs.Huanyuans;
using Lys.Dayins;
using Wpfs.Cs;
using Lys;

namespace Torsaro.Xianlus.Gangguis
{
    /// <summary>
    /// GuifengseziW.xaml 的交互逻辑
    /// </summary>
    public partial class GuifengseziW:Window
    {
        Huanyuan huanyuan;
        /// <summary>
        /// Static, so every GuifengseziW shares this one instance, and entered values remain
        /// between openings of the window.
        /// </summary>
        private static Guifengsezi suju=new Guifengsezi();
        bool isjisuan;
        internal GuifengseziW()
        {
            InitializeComponent();

            // WPF raises this routed event only for bindings that set NotifyOnSourceUpdated; it is
            // how user edits reach the undo history.
            SourceUpdated += new System.EventHandler<System.Windows.Data.DataTransferEventArgs>(GuifengseziW_SourceUpdated);
            CommandBinding commandBinding = new CommandBinding(ApplicationCommands.Print);
            commandBinding.Executed += new ExecutedRoutedEventHandler(mdayin);
            CommandBindings.Add(commandBinding);
            commandBinding = new CommandBinding(ApplicationCommands.Undo,
            new ExecutedRoutedEventHandler(Undo_Executed),
            new CanExecuteRoutedEventHandler(Undo_CanExecute));
            CommandBindings.Add(commandBinding);
            commandBinding = new CommandBinding(ApplicationCommands.Redo,
            new ExecutedRoutedEventHandler(Redo_Executed),
            new CanExecuteRoutedEventHandler(Redo_CanExecute));
            CommandBindings.Add(commandBinding);
            // Runs after the commands are bound. It resets the calculated flag and gives the
            // window a fresh history.
            Setsuju(suju);
        }
        private void mdayin(object sender, ExecutedRoutedEventArgs e)
        {
            // The printed page is a new visual tree, not the window itself. It has a 135-px "已知"
            // block and a 41-px "计算" block, and is placed with Jiayuansu(80, 80, grid) before
            // Dayin prints it.
            A4dayin a4 = new A4dayin();
            Grid grid = new Grid();
            a4.Jiayuansu(80,80,grid);
            // The printed grid takes the window's current rendered width.
            grid.Width = ActualWidth;
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(135) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(41) });
            GroupBox gbmain = new GroupBox() { Header = "已知", Margin = new Thickness(3) };
            grid.Children.Add(gbmain);
            Grid grid1 = new Grid();
            gbmain.Content = grid1;
            grid1.RowDefinitions.Add(new RowDefinition());
            grid1.RowDefinitions.Add(new RowDefinition());
            grid1.RowDefinitions.Add(new RowDefinition());
            grid1.RowDefinitions.Add(new RowDefinition());
            grid1.RowDefinitions.Add(new RowDefinition());
            grid1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(120) });
            grid1.ColumnDefinitions.Add(new ColumnDefinition());
            TextBlock text1 = new TextBlock() { Text = "膨胀系数α(mm/m.℃)", VerticalAlignment = VerticalAlignment.Center };
            grid1.Children.Add(text1);
            text1 = new TextBlock() { Text = "构造轨缝ag(mm)", VerticalAlignment = VerticalAlignment.Center };
            grid1.Children.Add(text1);
            Grid.SetRow(text1, 1);
            text1 = new TextBlock() { Text = "钢轨长度L(m)", VerticalAlignment = VerticalAlignment.Center };
            grid1.Children.Add(text1);
            Grid.SetRow(text1, 2);
            text1 = new TextBlock() { Text = "当时轨温tc(℃)", VerticalAlignment = VerticalAlignment.Center };
            grid1.Children.Add(text1);
            Grid.SetRow(text1, 3);
            text1 = new TextBlock() { Text = "中间轨温tc(℃)", VerticalAlignment = VerticalAlignment.Center };
            grid1.Children.Add(text1);
            Grid.SetRow(text1, 4);
            // The first two value rows are fixed texts, not read from Suju.
            text1 = new TextBlock() { Text = "0.0118", VerticalAlignment = VerticalAlignment.Center };
            grid1.Children.Add(text1);
            Grid.SetColumn(text1, 1);
            text1 = new TextBlock() { Text = "18", VerticalAlignment = VerticalAlignment.Center };
            grid1.Children.Add(text1);
            Grid.SetColumn(text1, 1);
            Grid.SetRow(text1, 1);
            // The boxes receive ToString snapshots of the values at print time and are not bound.
            TextBox txt = new TextBox()
            {
                Text =Suju.Gangguicangdu.ToString(),
                Height=20,
                VerticalAlignment = VerticalAlignment.Center
            };
            grid1.Children.Add(txt);
            Grid.SetColumn(txt, 1);
            Grid.SetRow(txt, 2);
            txt = new TextBox()
            {
                Text = Suju.Dangsiguiwen.ToString(),
                Height = 20,
                VerticalAlignment = VerticalAlignment.Center
            };
            grid1.Children.Add(txt);
            Grid.SetColumn(txt, 1);
            Grid.SetRow(txt, 3);
            txt = new TextBox()
            {
                Text = Suju.Zongjianguiwen.ToString(),
                Height = 20,
                VerticalAlignment = VerticalAlignment.Center
            };
            grid1.Children.Add(txt);
            Grid.SetColumn(txt, 1);
            Grid.SetRow(txt, 4);
            gbmain = new GroupBox() { Header = "计算", Margin = new Thickness(3) };
            grid.Children.Add(gbmain);
            Grid.SetRow(gbmain, 1);
            grid1 = new Grid();
            gbmain.Content = grid1;
            grid1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(120) });
            grid1.ColumnDefinitions.Add(new ColumnDefinition());
            text1 = new TextBlock() { Text = "预留轨缝a0(mm)", VerticalAlignment = VerticalAlignment.Center };
            grid1.Children.Add(text1);
            // The result value is printed only when the result box currently shows text.
            if (yuliuguifengzi.Text != "" && yuliuguifengzi.Text != null)
            {
                text1 = new TextBlock() { Text = yuliuguifengzi.Text, VerticalAlignment = VerticalAlignment.Center };
                grid1.Children.Add(text1);
                Grid.SetColumn(text1, 1);
            }
            a4.Dayin();
        }
        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Undo is enabled according to the history's Ishoutui flag, and Redo according to
            // Isqianjin.
            e.CanExecute = huanyuan.Ishoutui;
        }
        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Houtui();
            // After the history restores values, the result box is re-synced from Suju.Isjisuan so
            // it matches the restored state.
            Isjisuan = Suju.Isjisuan;
        }
        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = huanyuan.Isqianjin;
        }
        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Qianjin();
            Isjisuan = Suju.Isjisuan;
        }
        internal void Setsuju(Guifengsezi suju)
        {
            // The data is put back into the edit state, and a new Huanyuan replaces any earlier
            // history whenever this runs.
            suju.Isjisuan = false;
            DataContext = suju;
            huanyuan = new Huanyuan(5, null);            
        }
        public Guifengsezi Suju { get { return suju; } }
        /// <summary>
        /// 计算中间轨温
        /// </summary>
        private void jisuanzongjianguiwen_Click(object sender, RoutedEventArgs e)
        {
            // The temperature dialog is obtained from Lys.Xiangmuji by the assembly-qualified name
            // of Guiwen and cast to GuiwenW.
            GuiwenW guiwen = (GuiwenW)Lys.Xiangmuji.Xiangmu(typeof(Guiwen).AssemblyQualifiedName);
            bool? isdialog = guiwen.ShowDialog();

            // Only an OK result (true) is applied; Cancel or closing the dialog changes nothing.
            if (isdialog.HasValue && isdialog.Value)
            {
                double? d = guiwen.Suju.Zongjianguiwen;
                // An equal value records no undo step and leaves the result visible.
                if (d.Value != Suju.Zongjianguiwen)
                {
                    // The step is recorded with the new and old values passed explicitly. The
                    // property is then set, and the shown result is cleared because it no longer
                    // matches the inputs.
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(Suju, "Zongjianguiwen", guiwen.Suju.Zongjianguiwen, Suju.Zongjianguiwen);
                    huanyuan.Jiesubaocuen();
                    Suju.Zongjianguiwen =d.Value;
                    Isjisuan = false;
                }
            }
        }
        private void jisuan_Click(object sender, RoutedEventArgs e)
        {
            // The flag is read back after being set, so the else branch is taken only if the
            // assignment does not leave Suju.Isjisuan true. In that case "不满足要求" is shown.
            Suju.Isjisuan=true;
            if (Suju.Isjisuan)
            {
                // The calculation is one undo step; undo and redo only show the restored state.
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(Suju, "Isjisuan", true, false);
                huanyuan.Jiesubaocuen();
                Isjisuan = true;
            }
            else
                yuliuguifengzi.Text = "不满足要求";
        }
        bool Isjisuan
        {
            get { return isjisuan; }
            set
            {
                // The branch follows Suju.Isjisuan, not the incoming value.
                if (Suju.Isjisuan)
                {
                    yuliuguifengzi.Text = Suju.Yuliuguifeng.ToString();
                }
                else
                    yuliuguifengzi.Text = null;
                // The field is stored after the text is updated; only the setter's side effect on
                // the result box matters to callers here.
                isjisuan = value;
            }
        }
        private void GuifengseziW_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            // Huanyuan.Getgengxin decides whether this transfer is recorded; when it is false the
            // edit leaves no undo step.
            if (Huanyuan.Getgengxin())
            {
                // The target is cast to FrameworkElement, and the binding's path string names the
                // property recorded on the bound data item.
                FrameworkElement fe = (FrameworkElement)e.TargetObject;
                BindingExpression be = fe.GetBindingExpression(e.Property);
                string propertypath = be.ParentBinding.Path.Path;
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(be.DataItem, propertypath);
                huanyuan.Jiesubaocuen();
                // Any recorded edit hides the previous result until Calculate is pressed again.
                Isjisuan = false;
            }
        }

        private void TextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            textbox.SelectAll();
        }

        private void guanbi_Click(object sender, RoutedEventArgs e)
        {
            // With a calculation in effect the dialog closes with true.
            if (Suju.Isjisuan)
                DialogResult = true;
            else
            {
                // A null DialogResult does not close the window, hence the explicit Close.
                DialogResult = null;
                Close();
            }
        }
        /// <summary>
        /// 从地区选取中间轨温
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Diquguiwen.Caxuan supplies the picker window, and Diquguiwen.Xuanze holds the
            // selection after an OK result.
            Window diquguiwen = Diquguiwen.Caxuan();
            bool? isdialog = diquguiwen.ShowDialog();
            if (isdialog.HasValue && isdialog.Value)
            {
                Diquguiwen guiwen = Diquguiwen.Xuanze as Diquguiwen;
                // Same pattern as jisuanzongjianguiwen_Click: skip equal values, record old and
                // new, assign, then hide the result.
                if (suju.Zongjianguiwen != guiwen.Zongjianguiwen)
                {
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(suju, "Zongjianguiwen", guiwen.Zongjianguiwen, suju.Zongjianguiwen);
                    huanyuan.Jiesubaocuen();
                    Suju.Zongjianguiwen = guiwen.Zongjianguiwen;
                    Isjisuan = false;
                }
            }
        }

        private void guifeng_Click(object sender, RoutedEventArgs e)
        {
            // Copies the current Yuliuguifeng of the bound data as text, whether or not a
            // calculation has been run.
            Clipboard.SetText((DataContext as Guifengsezi).Yuliuguifeng.ToString());
        }
    }
}

/*
 * Edits a shared Wenduli object through data binding and keeps an undo and redo history of those
 * edits in a Huanyuan object. Binding edits are recorded in _SourceUpdated. Edits made from code
 * (the compute button, the rail temperature dialog and the section list) are recorded with their
 * new and old values before the property is assigned. Printing builds a separate grid of the known
 * and computed values for A4dayin. The close button reports through DialogResult whether a
 * computation was requested.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Lys.Dayins;
using Torsaro.Xianlus.Gangguis;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Wufeng
{
    /// <summary>
    /// WenduliW.xaml 的交互逻辑
    /// </summary>
    public partial class WenduliW : Window
    {
        /// <summary>
        /// Because this field is static, every window made by the constructor starts bound to the
        /// same Wenduli object and sees values left by earlier windows.
        /// </summary>
        internal static Wenduli suju = new Wenduli();
        private Huanyuan huanyuan;

        internal WenduliW()
        {
            InitializeComponent();
            // SourceUpdated is a routed event, so this one handler receives it from bound elements
            // anywhere inside the window.
            SourceUpdated += _SourceUpdated;
            jiemian.SelectionChanged += jiemian_SelectionChanged;
            jiemian.ItemsSource = Ganggui.Cicuenzu;
            CommandBinding r = new CommandBinding(ApplicationCommands.Print);
            r.Executed += mdayin;
            CommandBindings.Add(r);
            // Whether Undo and Redo are enabled comes straight from the history object, so WPF
            // disables each command when there is nothing to step back or forward to.
            r = new CommandBinding(ApplicationCommands.Undo, Undo_Executed, Undo_CanExecute);
            CommandBindings.Add(r);
            r = new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute);
            CommandBindings.Add(r);
            // This call runs last because it sets DataContext and creates the history that the
            // Undo, Redo and edit handlers all use.
            Setsuju(suju);
        }

        private void mdayin(object sender, ExecutedRoutedEventArgs e)
        {
            A4dayin a4 = new A4dayin();
            // The print layout is a fresh grid sized to the window's current ActualWidth. It has
            // an 80-unit row for the known inputs and a 70-unit row for the results.
            Grid grid1 = new Grid();
            a4.Jiayuansu(80, 80, grid1);
            grid1.Width = ActualWidth;
            RowDefinition r = new RowDefinition();
            r.Height = new GridLength(80);
            grid1.RowDefinitions.Add(r);
            r = new RowDefinition();
            r.Height = new GridLength(70);
            grid1.RowDefinitions.Add(r);
            GroupBox c = new GroupBox();
            c.Header = "已知";
            c.Margin = new Thickness(3);
            grid1.Children.Add(c);
            // Each group holds a two-row grid with a fixed 120-unit label column and a value
            // column that fills the rest.
            Grid grid = new Grid();
            c.Content = grid;
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            ColumnDefinition r1 = new ColumnDefinition();
            r1.Width = new GridLength(120);
            grid.ColumnDefinitions.Add(r1);
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            TextBlock l = new TextBlock();
            l.Text = "轨温变化幅度Δt(℃)";
            l.VerticalAlignment = VerticalAlignment.Center;
            grid.Children.Add(l);
            l = new TextBlock();
            l.Text = "钢轨断面F(cm²)";
            l.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(l, 2);
            grid.Children.Add(l);
            TextBox t = new TextBox();
            // Input values are read from the data object, while the results below are copied from
            // the window's text boxes as they are shown.
            t.Text = Suju.Wenduca.ToString();
            t.Height = 20;
            t.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(t, 1);
            grid.Children.Add(t);
            t = new TextBox();
            t.Text = Suju.Gangguiduanmian.ToString();
            t.Height = 20;
            t.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(t, 1);
            Grid.SetRow(t, 1);
            grid.Children.Add(t);
            c = new GroupBox();
            c.Header = "计算";
            c.Margin = new Thickness(3);
            Grid.SetRow(c, 1);
            grid1.Children.Add(c);
            grid = new Grid();
            c.Content = grid;
            r1 = new ColumnDefinition();
            r1.Width = new GridLength(120);
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            grid.ColumnDefinitions.Add(r1);
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            l = new TextBlock();
            l.Text = "温度力Pt(KN)";
            l.VerticalAlignment = VerticalAlignment.Center;
            grid.Children.Add(l);
            // A result gets a value cell only when its on-screen box is non-empty, so a result
            // that was never computed prints as a bare label.
            if (wenduli.Text != "" && wenduli.Text != null)
            {
                l = new TextBlock();
                l.Text = wenduli.Text;
                l.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(l, 1);
                grid.Children.Add(l);
            }
            l = new TextBlock();
            l.Text = "温度应力δt(KN)";
            l.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(l, 1);
            grid.Children.Add(l);
            if (wenduyingli.Text != "" && wenduyingli.Text != null)
            {
                l = new TextBlock();
                l.Text = wenduyingli.Text;
                l.VerticalAlignment = VerticalAlignment.Center;
                Grid.SetColumn(l, 1);
                Grid.SetRow(l, 1);
                grid.Children.Add(l);
            }
            a4.Dayin();
        }

        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = huanyuan.Ishoutui;
        }

        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Houtui();
        }

        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = huanyuan.Isqianjin;
        }

        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Qianjin();
        }

        public Wenduli Suju
        {
            get { return (Wenduli)DataContext; }
        }

        internal void Setsuju(Wenduli suju)
        {
            DataContext = suju;
            // A new Huanyuan is made on every call, so undo and redo steps recorded against an
            // earlier data object are dropped.
            huanyuan = new Huanyuan(5, null);
        }
        private void _SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // The change is recorded only when Huanyuan.Getgengxin returns true. The binding's
            // DataItem and path name identify which property changed, stored as one step between
            // Kaisibaocuen and Jiesubaocuen.
            if (Huanyuan.Getgengxin())
            {
                FrameworkElement fe = (FrameworkElement)e.TargetObject;
                BindingExpression be = fe.GetBindingExpression(e.Property);
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(be.DataItem, be.ParentBinding.Path.Path);
                huanyuan.Jiesubaocuen();
            }
        }

        private void jisuan_Click(object sender, RoutedEventArgs e)
        {
            // The step is recorded before Isjisuan is set, so the old value passed to Zi is still
            // the current one. For example, false is stored as the old value and true as the new.
            huanyuan.Kaisibaocuen();
            huanyuan.Zi(Suju, "Isjisuan", true, Suju.Isjisuan);
            huanyuan.Jiesubaocuen();
            Suju.Isjisuan = true;
        }

        private void guanbi_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true ends a ShowDialog call with a true result. Otherwise
            // the window closes with a null result, so the caller can tell that no computation was
            // requested.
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
            GuiwenW guiwenw = new GuiwenW(1);
            if (guiwenw.ShowDialog() == true)
            {
                // The rail temperature difference from the dialog opened with argument 1 becomes
                // Wenduca. The previous Wenduca is recorded before it is overwritten.
                double r = (double)guiwenw.Suju.Guiwenca.Value;
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(Suju, "Wenduca", r, Suju.Wenduca);
                huanyuan.Jiesubaocuen();
                Suju.Wenduca = r;
            }
        }

        private void jiemian_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, which would break the lookup. The
            // index matches Ganggui.Cicuenzu because that list is the ItemsSource.
            if (jiemian.SelectedIndex >= 0)
            {
                double r = Ganggui.Cicuenzu[jiemian.SelectedIndex].Mianji;
                // Picking a section whose area equals the current one records no undo step and
                // changes nothing.
                if (r != Suju.Gangguiduanmian)
                {
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(Suju, "Gangguiduanmian", r, Suju.Gangguiduanmian);
                    huanyuan.Jiesubaocuen();
                    Suju.Gangguiduanmian = r;
                }
            }
        }
    }
}

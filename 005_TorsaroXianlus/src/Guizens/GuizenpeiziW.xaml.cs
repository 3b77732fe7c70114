/*
 * Runs a WPF dialog that edits one Guizenpeizi object, held in a static field so that every
 * opening of the window reuses the same values. The constructor wires the print, undo and redo
 * commands, then Setsuju sets the object as DataContext, fills the qianmigensu list from either a
 * computed array or Guizen.Wufenjianjuzu depending on Ispotongxianlu, and subscribes the input
 * handlers. Those handlers rebuild the list whenever an input changes, and reselect the count
 * remembered in xuanzegensu. Each bound edit that raises SourceUpdated, and each calculation
 * click, is recorded in a Huanyuan instance between Kaisibaocuen and Jiesubaocuen so that it can
 * be undone. Printing copies the current control texts onto a newly built grid that is handed to
 * A4dayin.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;

namespace Torsaro.Xianlus.Guizens
{
    /// <summary>
    /// GuizenpeiziW.xaml 的交互逻辑
    /// </summary>
    public partial class GuizenpeiziW : Window
    {
        /// <summary>
        /// Static, so all windows of this type share one data object. Setsuju resets Isjisuan to
        /// false on each opening, while the other values, including the cached Guizenjianjuzu,
        /// carry over from the last opening.
        /// </summary>
        static Guizenpeizi suju = new Guizenpeizi();
        /// <summary>
        /// Set only by jisuan_Click and read by guanbi_Click to decide whether the caller gets a
        /// true dialog result.
        /// </summary>
        private Boolean isjisuan = false;
        /// <summary>
        /// Undo/redo recorder created at the end of Setsuju; the command handlers and the
        /// SourceUpdated handler use it, so they depend on Setsuju having run.
        /// </summary>
        private Wpfs.Huanyuans.Huanyuan huanyuan;
        /// <summary>
        /// Meiqianmigensu of the last chosen list entry, kept apart from the index so it survives
        /// list replacement; for example, remembering 1680 lets a rebuilt list 1600, 1680, 1760
        /// reselect index 1.
        /// </summary>
        int xuanzegensu;

        internal GuizenpeiziW()
        {
            this.InitializeComponent();
            // SourceUpdated only reaches this window for bindings that set NotifyOnSourceUpdated,
            // so only those edits become undo steps.
            this.SourceUpdated += new EventHandler<DataTransferEventArgs>(GuizenpeiziW_SourceUpdated);
            {
                // No CanExecute handler is given, so WPF treats Print as always available while
                // this binding handles it.
                var commandbinding = new CommandBinding(ApplicationCommands.Print);
                commandbinding.Executed += mdayin;
                this.CommandBindings.Add(commandbinding);
            }
            {
                // Undo and Redo availability follows Huanyuan's Ishoutui and Isqianjin flags.
                var commandbinding = new CommandBinding(ApplicationCommands.Undo, Undo_Executed, Undo_CanExecute);
                this.CommandBindings.Add(commandbinding);
            }
            {
                var commandbinding = new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute);
                this.CommandBindings.Add(commandbinding);
            }

            // Must run after InitializeComponent because Setsuju touches named controls such as
            // qianmigensu and putong.
            Setsuju(suju);
        }

        /// <summary>
        /// Builds a separate layout that mirrors the dialog and prints it; values are copied as
        /// plain text at this moment, not bound, so later edits don't change a printout already
        /// made.
        /// </summary>
        private void mdayin(object sender, ExecutedRoutedEventArgs e)
        {
            Lys.Dayins.A4dayin a4 = new Lys.Dayins.A4dayin();
            Grid grid = new Grid();
            // The grid is handed to A4dayin before it is filled; a4.Dayin is called only at the
            // end, after all three group boxes are attached.
            a4.Jiayuansu(80, 80, grid);
            // Uses the dialog's current rendered width.
            grid.Width = this.ActualWidth;
            {
                // Three fixed-height rows hold the three group boxes: 131 for the five-line inputs
                // box, 45 for the options box and 107 for the four-line results box.
                var rowdefinition = new RowDefinition();
                rowdefinition.Height = new GridLength(131);
                grid.RowDefinitions.Add(rowdefinition);
            }
            {
                var rowdefinition = new RowDefinition();
                rowdefinition.Height = new GridLength(45);
                grid.RowDefinitions.Add(rowdefinition);
            }
            {
                var rowdefinition = new RowDefinition();
                rowdefinition.Height = new GridLength(107);
                grid.RowDefinitions.Add(rowdefinition);
            }
            {
                var groupbox = new GroupBox();
                groupbox.Header = "已知";
                groupbox.Margin = new Thickness(3);
                grid.Children.Add(groupbox);
                {
                    // Five rows match the five labelled inputs; column 0 is fixed at 120 for
                    // labels and column 1 takes the rest.
                    var grid0 = new Grid();
                    groupbox.Content = grid0;
                    grid0.RowDefinitions.Add(new RowDefinition());
                    grid0.RowDefinitions.Add(new RowDefinition());
                    grid0.RowDefinitions.Add(new RowDefinition());
                    grid0.RowDefinitions.Add(new RowDefinition());
                    grid0.RowDefinitions.Add(new RowDefinition());
                    {
                        var columndefinition = new ColumnDefinition();
                        columndefinition.Width = new GridLength(120);
                        grid0.ColumnDefinitions.Add(columndefinition);
                    }
                    grid0.ColumnDefinitions.Add(new ColumnDefinition());
                    {
                        var textblock = new TextBlock();
                        textblock.Text = "钢轨类型(kg)";
                        textblock.VerticalAlignment = VerticalAlignment.Center;
                        grid0.Children.Add(textblock);
                    }
                    {
                        var textblock = new TextBlock();
                        textblock.Text = "钢轨长度(m)";
                        textblock.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetRow(textblock, 1);
                        grid0.Children.Add(textblock);
                    }
                    {
                        var textblock = new TextBlock();
                        textblock.Text = "轨枕类型";
                        textblock.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetRow(textblock, 2);
                        grid0.Children.Add(textblock);
                    }
                    {
                        var textblock = new TextBlock();
                        textblock.Text = "每千米根数(根)";
                        textblock.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetRow(textblock, 3);
                        grid0.Children.Add(textblock);
                    }
                    {
                        var textblock = new TextBlock();
                        textblock.Text = "实际钢轨长度(m)";
                        textblock.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetRow(textblock, 4);
                        grid0.Children.Add(textblock);
                    }
                    {
                        // Each input is reproduced as a single-item ComboBox holding the on-screen
                        // combo's current Text, with that item selected so it shows as a closed
                        // combo.
                        var combobox = new ComboBox();
                        {
                            var cbitem = new ComboBoxItem();
                            cbitem.Content = gangguileixing.Text;
                            combobox.Items.Add(cbitem);
                        }
                        combobox.SelectedIndex = 0;
                        combobox.Height = 20;
                        combobox.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetColumn(combobox, 1);
                        grid0.Children.Add(combobox);
                    }
                    {
                        var combobox = new ComboBox();
                        {
                            var cbitem = new ComboBoxItem();
                            cbitem.Content = gangguicang.Text;
                            combobox.Items.Add(cbitem);
                        }
                        combobox.SelectedIndex = 0;
                        combobox.Height = 20;
                        combobox.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetColumn(combobox, 1);
                        Grid.SetRow(combobox, 1);
                        grid0.Children.Add(combobox);
                    }
                    {
                        var combobox = new ComboBox();
                        {
                            var cbitem = new ComboBoxItem();
                            cbitem.Content = guizenleixing.Text;
                            combobox.Items.Add(cbitem);
                        }
                        combobox.SelectedIndex = 0;
                        combobox.Height = 20;
                        combobox.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetColumn(combobox, 1);
                        Grid.SetRow(combobox, 2);
                        grid0.Children.Add(combobox);
                    }
                    {
                        var combobox = new ComboBox();
                        {
                            var cbitem = new ComboBoxItem();
                            cbitem.Content = qianmigensu.Text;
                            combobox.Items.Add(cbitem);
                        }
                        combobox.SelectedIndex = 0;
                        combobox.Height = 20;
                        combobox.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetColumn(combobox, 1);
                        Grid.SetRow(combobox, 3);
                        grid0.Children.Add(combobox);
                    }
                    {
                        // The last input is taken from the data object's Sijigangguicang rather
                        // than from a control.
                        var textbox = new TextBox();
                        textbox.Text = Suju.Sijigangguicang.ToString();
                        textbox.Height = 20;
                        textbox.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetColumn(textbox, 1);
                        Grid.SetRow(textbox, 4);
                        grid0.Children.Add(textbox);
                    }
                }
            }
            {
                var groupbox = new GroupBox();
                groupbox.Header = "选项";
                groupbox.Margin = new Thickness(3);
                grid.Children.Add(groupbox);
                Grid.SetRow(groupbox, 1);
                {
                    var grid0 = new Grid();
                    groupbox.Content = grid0;
                    {
                        var columndefinition = new ColumnDefinition();
                        columndefinition.Width = new GridLength(120);
                        grid0.ColumnDefinitions.Add(columndefinition);
                    }
                    grid0.ColumnDefinitions.Add(new ColumnDefinition());
                    {
                        // Both radio buttons share one panel, so WPF groups them; exactly one
                        // starts checked because they take Ispotongxianlu and its negation.
                        var radiobutton = new RadioButton();
                        radiobutton.Content = "普通线路";
                        radiobutton.IsChecked = Suju.Ispotongxianlu;
                        radiobutton.VerticalAlignment = VerticalAlignment.Center;
                        grid0.Children.Add(radiobutton);
                    }
                    {
                        var radiobutton = new RadioButton();
                        radiobutton.Content = "无缝线路";
                        radiobutton.IsChecked = !Suju.Ispotongxianlu;
                        radiobutton.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetColumn(radiobutton, 1);
                        grid0.Children.Add(radiobutton);
                    }
                }
            }
            {
                var groupbox = new GroupBox();
                groupbox.Header = "计算";
                groupbox.Margin = new Thickness(3);
                grid.Children.Add(groupbox);
                Grid.SetRow(groupbox, 2);
                {
                    var grid0 = new Grid();
                    groupbox.Content = grid0;
                    {
                        var columndefinition = new ColumnDefinition();
                        columndefinition.Width = new GridLength(120);
                        grid0.ColumnDefinitions.Add(columndefinition);
                    }
                    grid0.ColumnDefinitions.Add(new ColumnDefinition());
                    // Four rows: the count, then the a, b and c values.
                    grid0.RowDefinitions.Add(new RowDefinition());
                    grid0.RowDefinitions.Add(new RowDefinition());
                    grid0.RowDefinitions.Add(new RowDefinition());
                    grid0.RowDefinitions.Add(new RowDefinition());
                    {
                        var textblock = new TextBlock();
                        textblock.Text = "轨枕根数(根)";
                        textblock.VerticalAlignment = VerticalAlignment.Center;
                        grid0.Children.Add(textblock);
                    }
                    {
                        var textblock = new TextBlock();
                        textblock.Text = "a值(mm)";
                        textblock.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetRow(textblock, 1);
                        grid0.Children.Add(textblock);
                    }
                    {
                        var textblock = new TextBlock();
                        textblock.Text = "b值(mm)";
                        textblock.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetRow(textblock, 2);
                        grid0.Children.Add(textblock);
                    }
                    {
                        var textblock = new TextBlock();
                        textblock.Text = "c值(mm)";
                        textblock.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetRow(textblock, 3);
                        grid0.Children.Add(textblock);
                    }
                    // Each result cell is added only when its guarding text is neither empty nor
                    // null, and is left blank otherwise; the count cell in row 0 uses the same azi
                    // check as the a cell, so it appears exactly when a has text.
                    if (azi.Text != "" && azi.Text != null)
                    {
                        var textblock = new TextBlock();
                        textblock.Text = guizengensu.Text;
                        textblock.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetColumn(textblock, 1);
                        grid0.Children.Add(textblock);
                    }
                    if (azi.Text != "" && azi.Text != null)
                    {
                        var textblock = new TextBlock();
                        textblock.Text = azi.Text;
                        textblock.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetColumn(textblock, 1);
                        Grid.SetRow(textblock, 1);
                        grid0.Children.Add(textblock);
                    }
                    if (bzi.Text != ""&&bzi.Text!=null)
                    {
                        var textblock = new TextBlock();
                        textblock.Text = bzi.Text;
                        textblock.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetColumn(textblock, 1);
                        Grid.SetRow(textblock, 2);
                        grid0.Children.Add(textblock);
                    }
                    if (czi.Text != "" && czi.Text != null)
                    {
                        var textblock = new TextBlock();
                        textblock.Text = czi.Text;
                        textblock.VerticalAlignment = VerticalAlignment.Center;
                        Grid.SetColumn(textblock, 1);
                        Grid.SetRow(textblock, 3);
                        grid0.Children.Add(textblock);
                    }
                }
            }
            a4.Dayin();
        }
        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = huanyuan.Ishoutui;
        }

        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Houtui and Qianjin step through the recorded history; the CanExecute handlers keep
            // WPF from invoking them when the matching flag is false.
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

        /// <summary>
        /// Reads back whatever DataContext holds; a non-null DataContext of another type makes the
        /// cast throw.
        /// </summary>
        internal Guizenpeizi Suju
        {
            get { return (Guizenpeizi)this.DataContext; }
        }

        /// <summary>
        /// DataContext is set before the list source so that bindings see this object, and the
        /// input handlers are subscribed last, so the assignments made here don't run
        /// gangguileixing_SelectionChange.
        /// </summary>
        private void Setsuju(Guizenpeizi suju)
        {
            // A new opening starts uncalculated even though the shared object keeps its other
            // values.
            suju.Isjisuan = false;
            this.DataContext = suju;

            if (suju.Ispotongxianlu)
            {
                // The computed list is cached on the shared object and built only when it is
                // absent; gangguileixing_SelectionChange replaces it later.
                if (suju.Guizenjianjuzu == null)
                {
                    // Inputs are the rail-type combo's Text, the Gangguicangsuoyin index cast to
                    // Gangguis.Gangguicangleixing, and Guizensuoyin.
                    suju.Guizenjianjuzu = Guizen.Getjianjuzu(gangguileixing.Text, (Gangguis.Gangguicangleixing)suju.Gangguicangsuoyin, suju.Guizensuoyin);
                }
                qianmigensu.ItemsSource = suju.Guizenjianjuzu;
                // Qianmigensusuoyin must already be a valid index into the chosen list; that
                // entry's count seeds xuanzegensu.
                xuanzegensu = ((Wufenguizenjianju)suju.Guizenjianjuzu[suju.Qianmigensusuoyin]).Meiqianmigensu;
            }
            else
            {
                // In the other mode the list is the fixed Guizen.Wufenjianjuzu array, whose
                // entries are read without a cast.
                qianmigensu.ItemsSource = Guizen.Wufenjianjuzu;
                xuanzegensu = Guizen.Wufenjianjuzu[suju.Qianmigensusuoyin].Meiqianmigensu;
            }
            // One handler serves the three combos and both putong transitions, so any of these
            // changes rebuilds the count list.
            gangguileixing.SelectionChanged += new SelectionChangedEventHandler(gangguileixing_SelectionChange);
            guizenleixing.SelectionChanged += new SelectionChangedEventHandler(gangguileixing_SelectionChange);
            gangguicang.SelectionChanged += new SelectionChangedEventHandler(gangguileixing_SelectionChange);
            putong.Checked += new RoutedEventHandler(gangguileixing_SelectionChange);
            putong.Unchecked += new RoutedEventHandler(gangguileixing_SelectionChange);
            // A new recorder is made for each opening, so undo history doesn't carry over between
            // openings even though the data object does.
            huanyuan = new Wpfs.Huanyuans.Huanyuan(5, null);
        }

        /// <summary>
        /// Records setting Isjisuan to true as one undoable step: the object, the property name,
        /// true and the current value go to Suxingfuzi between Kaisibaocuen and Jiesubaocuen.
        /// </summary>
        private void jisuan_Click(object sender, RoutedEventArgs e)
        {
            huanyuan.Kaisibaocuen();
            huanyuan.Suxingfuzi(Suju, "Isjisuan", true, Suju.Isjisuan);
            huanyuan.Jiesubaocuen();
            // This local flag is outside the undo step, so undoing the calculation still lets
            // guanbi_Click return true.
            isjisuan = true;
        }

        /// <summary>
        /// After any calculation the caller gets DialogResult true; otherwise the result is set to
        /// null and the window is closed explicitly.
        /// </summary>
        private void guanbi_Click(object sender, RoutedEventArgs e)
        {
            if (isjisuan)
            {
                this.DialogResult = true;
            }
            else
            {
                this.DialogResult = null;
                this.Close();
            }
        }

        private void gangguileixing_SelectionChange(object sender, RoutedEventArgs e)
        {
            // The index is reset to -1 before the item source is replaced. Otherwise the bound
            // SelectedIndex could point past the end of a shorter new list while ItemsSource
            // changes. The count chosen now is remembered first, so the rebuilt list selects it
            // again where it is offered.
            if (Suju.Qianmigensusuoyin != -1)
            {
                // Reads the count of the still-selected entry, cast to Wufenguizenjianju in both
                // modes, before the index is cleared.
                xuanzegensu = ((Wufenguizenjianju)qianmigensu.SelectedItem).Meiqianmigensu;
                Suju.Qianmigensusuoyin = -1;
            }
            Guizenpeizi suju = this.Suju;

            Int32 xr, x, xn;
            if (suju.Ispotongxianlu)
            {
                // The rail type here comes from the selected ComboBoxItem's Content cast to
                // String, not from Text, so that combo's items must be ComboBoxItems holding
                // strings; the new array is stored on the data object and shown at once.
                qianmigensu.ItemsSource = Suju.Guizenjianjuzu = Guizen.Getjianjuzu((String)((ComboBoxItem)gangguileixing.SelectedItem).Content, (Gangguis.Gangguicangleixing)suju.Gangguicangsuoyin, suju.Guizensuoyin);
                // Linear search for the remembered count; the first match wins and index 0 is the
                // fallback. With counts 1600, 1680, 1760 and 1840 remembered, nothing matches, xr
                // stays 0 and xuanzegensu keeps 1840, so a later rebuild that offers 1840
                // reselects it.
                xr = 0;
                for (x = 0; x < Suju.Guizenjianjuzu.Length; x++)
                {
                    xn = ((Wufenguizenjianju)Suju.Guizenjianjuzu[x]).Meiqianmigensu;
                    if (xn == xuanzegensu)
                    {
                        xr = x;
                        break;
                    }
                }
                if (Suju.Qianmigensusuoyin != xr)
                {
                    Suju.Qianmigensusuoyin = xr;
                }
            }
            else
            {
                // This mode always uses the fixed Guizen.Wufenjianjuzu list, so switching modes
                // swaps the source and reselects by count, not by position.
                qianmigensu.ItemsSource = Guizen.Wufenjianjuzu;
                xr = 0;
                for (x = 0; x < Guizen.Wufenjianjuzu.Length; x++)
                {
                    xn = Guizen.Wufenjianjuzu[x].Meiqianmigensu;
                    if (xn == xuanzegensu)
                    {
                        xr = x;
                        break;
                    }
                }
                if (Suju.Qianmigensusuoyin != xr)
                {
                    Suju.Qianmigensusuoyin = xr;
                    // The remembered count follows the new selection. When the search falls
                    // back to index 0, later rebuilds start from that count.
                    xuanzegensu = Guizen.Wufenjianjuzu[xr].Meiqianmigensu;
                }
            }
        }

        /// <summary>
        /// Turns one source update into one undo step keyed by the bound object (DataItem) and the
        /// binding's property path. The cast requires the target to be a FrameworkElement, and the
        /// step is recorded only while the static Huanyuan.Getgengxin() returns true.
        /// </summary>
        private void GuizenpeiziW_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            if (Wpfs.Huanyuans.Huanyuan.Getgengxin())
            {
                var suixin = (FrameworkElement)e.TargetObject;
                var bindingExpression = suixin.GetBindingExpression(e.Property);
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(bindingExpression.DataItem, bindingExpression.ParentBinding.Path.Path);
                huanyuan.Jiesubaocuen();
            }
        }

        /// <summary>
        /// Opens GuizenjianjuW modally; nothing is read back from it, and this window waits until
        /// it closes.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            GuizenjianjuW chuangkou = new GuizenjianjuW();
            chuangkou.ShowDialog();
        }

        /// <summary>
        /// Each copy button puts the current value's ToString text on the clipboard; the as-cast
        /// gives null for any other DataContext type, so these handlers expect a Guizenpeizi there.
        /// </summary>
        private void gensu_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText((this.DataContext as Guizenpeizi).Gensu.ToString());
        }

        private void a_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText((this.DataContext as Guizenpeizi).A.ToString());
        }

        private void b_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText((this.DataContext as Guizenpeizi).B.ToString());
        }

        private void c_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText((this.DataContext as Guizenpeizi).C.ToString());
        }
    }
}

/*
 * Runs a curve window whose data is a single Quxianquancang shared by every instance of the
 * window. Edits pushed through bindings raise SourceUpdated; the window records each one as a
 * Huanyuan undo step and resets the computed state. The compute button asks the data to compute,
 * then shows L or a failure text. Print lays the inputs and the result out on an A4dayin page.
 * Zengsihang is a serializable row class whose public setters report to the recorder.
 * Suoduanguipeizitiaozeng keeps plain numeric fields plus one derived difference.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using Wpfs;
using Wpfs.Cs;
using Lys.Dayins;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Quxians
{
    /// <summary>
    /// QuxianquancangW.xaml 的交互逻辑
    /// </summary>
    public partial class QuxianquancangW : Window
    {
        /// <summary>
        /// Static, so every window instance binds to this one object and its values carry over
        /// between openings. Setsuju sets its Isjisuan back to false each time.
        /// </summary>
        private static Quxianquancang suju = new Quxianquancang();

        /// <summary>
        /// Undo and redo history for this window. Setsuju creates a new instance for each window.
        /// </summary>
        private Huanyuan huanyuan;

        public QuxianquancangW()
        {
            InitializeComponent();
            // SourceUpdated only fires for bindings that have NotifyOnSourceUpdated set. The angle
            // binding built in zuanjiaom_SelectionChanged sets it, so edits in that box reach the
            // recording handler.
            SourceUpdated += new EventHandler<DataTransferEventArgs>(QuxianquancangW_SourceUpdated);
            zuanjiaom.SelectionChanged += new SelectionChangedEventHandler(zuanjiaom_SelectionChanged);

            CommandBinding bingding = new CommandBinding(ApplicationCommands.Print);
            // Print runs mdayin, which builds a printout from the current data and the on-screen
            // texts.
            bingding.Executed += new ExecutedRoutedEventHandler(mdayin);
            CommandBindings.Add(bingding);

            // Undo and Redo are enabled from huanyuan's Ishoutui and Isqianjin each time WPF
            // queries CanExecute.
            bingding = new CommandBinding(ApplicationCommands.Undo, Undo_Executed,Undo_CanExecute);
            CommandBindings.Add(bingding);

            bingding = new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute);
            CommandBindings.Add(bingding);

            // Setsuju also creates huanyuan, which the CanExecute handlers above read.
            Setsuju(suju);
        }

        private void mdayin(object sender, ExecutedRoutedEventArgs e)
        {
            // Builds a separate print layout instead of printing the window. The grid is handed to
            // yin.Jiayuansu first and filled in afterwards, so the filling relies on the same
            // object reference.
            A4dayin yin = new A4dayin();
            Grid bugewg = new Grid();
            yin.Jiayuansu(80, 80, bugewg);
            bugewg.Width = ActualWidth;
            RowDefinition hang = new RowDefinition();
            hang.Height = new GridLength(115);
            // Two rows, 115 high for the known inputs and 45 for the result.
            bugewg.RowDefinitions.Add(hang);
            hang = new RowDefinition();
            hang.Height = new GridLength(45);
            bugewg.RowDefinitions.Add(hang);

            GroupBox shuru = new GroupBox();
            shuru.Header = "已知";
            shuru.Margin = new Thickness(3);
            bugewg.Children.Add(shuru);
            Grid shuruwg = new Grid();
            shuru.Content = shuruwg;
            shuruwg.RowDefinitions.Add(new RowDefinition());
            shuruwg.RowDefinitions.Add(new RowDefinition());
            shuruwg.RowDefinitions.Add(new RowDefinition());
            shuruwg.RowDefinitions.Add(new RowDefinition());
            ColumnDefinition lie = new ColumnDefinition();
            lie.Width = new GridLength(90);
            shuruwg.ColumnDefinitions.Add(lie);
            shuruwg.ColumnDefinitions.Add(new ColumnDefinition());

            TextBlock mingzi = new TextBlock();
            mingzi.Text = "缓和1(m)";
            mingzi.VerticalAlignment = VerticalAlignment.Center;
            shuruwg.Children.Add(mingzi);
            TextBox shuru1 = new TextBox();
            // L1 and L2 are read through the Quxian view of the data, not from text boxes on the
            // window.
            shuru1.Text = ((Quxian)Suju).L1.ToString();
            shuru1.Height = 20;
            shuru1.VerticalAlignment = VerticalAlignment.Center;
            shuru1.SetValue(Grid.ColumnProperty, 1);
            shuruwg.Children.Add(shuru1);

            mingzi = new TextBlock();
            mingzi.Text = "缓和2(m)";
            mingzi.VerticalAlignment = VerticalAlignment.Center;
            mingzi.SetValue(Grid.RowProperty, 1);
            shuruwg.Children.Add(mingzi);
            shuru1 = new TextBox();
            shuru1.Text = ((Quxian)Suju).L2.ToString();
            shuru1.Height = 20;
            shuru1.VerticalAlignment = VerticalAlignment.Center;
            shuru1.SetValue(Grid.ColumnProperty, 1);
            shuru1.SetValue(Grid.RowProperty, 1);
            shuruwg.Children.Add(shuru1);

            // A one-item combo box repeats the angle unit currently chosen in zuanjiaom, with the
            // angle text from zuanjiaozi beside it, so the printout shows the same unit as the
            // screen.
            ComboBox cb = new ComboBox();
            cb.Items.Add(zuanjiaom.Text);
            cb.BorderThickness = zuanjiaom.BorderThickness;
            cb.SelectedIndex = 0;
            cb.Padding = zuanjiaom.Padding;
            cb.Height = 20;
            cb.VerticalAlignment = VerticalAlignment.Center;
            cb.SetValue(Grid.RowProperty, 2);
            shuruwg.Children.Add(cb);
            shuru1 = new TextBox();
            shuru1.Text = zuanjiaozi.Text;
            shuru1.Height = 20;
            shuru1.VerticalAlignment = VerticalAlignment.Center;
            shuru1.SetValue(Grid.ColumnProperty, 1);
            shuru1.SetValue(Grid.RowProperty, 2);
            shuruwg.Children.Add(shuru1);

            mingzi = new TextBlock();
            // The radius label and value are copied exactly as shown on screen.
            mingzi.Text = banjingm.Text;
            mingzi.VerticalAlignment = VerticalAlignment.Center;
            mingzi.SetValue(Grid.RowProperty, 3);
            shuruwg.Children.Add(mingzi);
            shuru1 = new TextBox();
            shuru1.Text = banjingzi.Text;
            shuru1.Height = 20;
            shuru1.VerticalAlignment = VerticalAlignment.Center;
            shuru1.SetValue(Grid.ColumnProperty, 1);
            shuru1.SetValue(Grid.RowProperty, 3);
            shuruwg.Children.Add(shuru1);

            GroupBox jisbu = new GroupBox();
            jisbu.Header = "计算";
            jisbu.Margin = new Thickness(3);
            jisbu.SetValue(Grid.RowProperty, 1);
            bugewg.Children.Add(jisbu);
            Grid jiswg = new Grid();
            jisbu.Content = jiswg;
            jiswg.RowDefinitions.Add(new RowDefinition());
            lie = new ColumnDefinition();
            lie.Width = new GridLength(90);
            jiswg.ColumnDefinitions.Add(lie);
            jiswg.ColumnDefinitions.Add(new ColumnDefinition());

            mingzi = new TextBlock();
            mingzi.Text = quancangm.Text;
            mingzi.VerticalAlignment = VerticalAlignment.Center;
            jiswg.Children.Add(mingzi);
            // The result value is added only when quancangzi has text, which is set after a
            // successful compute. Otherwise only the label is printed.
            if (quancangzi.Text != "" && quancangzi.Text != null)
            {
                mingzi = new TextBlock();
                mingzi.Text = quancangzi.Text;
                mingzi.VerticalAlignment = VerticalAlignment.Center;
                mingzi.SetValue(Grid.ColumnProperty, 1);
                jiswg.Children.Add(mingzi);
            }

            yin.Dayin();
        }

        private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = huanyuan.Ishoutui;
        }

        private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Houtui();
            // After the recorder restores values, the window state is synced from the data, so the
            // result text and compute button match the restored Isjisuan.
            Isjisuan = Suju.Isjisuan;
        }

        private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = huanyuan.Isqianjin;
        }

        private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            huanyuan.Qianjin();
            // The same sync as after undo.
            Isjisuan = Suju.Isjisuan;
        }

        private bool isjisuan;
        private bool Isjisuan
        {
            get
            {
                return isjisuan;
            }
            set
            {
                // The passed value is only stored; the display follows Suju.Isjisuan. When
                // computed, it shows L and disables the compute button; otherwise it clears the
                // result and enables the button.
                if (Suju.Isjisuan)
                {
                    quancangzi.Text = ((Quxian)Suju).L.ToString();
                    jisuan.IsEnabled = false;
                }
                else
                {
                    quancangzi.Text = null;
                    jisuan.IsEnabled = true;
                }
                isjisuan = value;
            }
        }
        internal Quxianquancang Suju
        {
            get
            {
                // Throws InvalidCastException if DataContext holds some other type.
                return (Quxianquancang)DataContext;
            }
        }

        private void Setsuju(Quxianquancang suju)
        {
            // Every opening starts in the not-computed state, even if the shared data was computed
            // in an earlier window.
            suju.Isjisuan = false;
            DataContext = suju;
            huanyuan = new Huanyuan(5, null);
        }

        private void QuxianquancangW_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // Huanyuan.Getgengxin is checked first. When it returns false, the update is not
            // recorded and the computed state is kept.
            if (Huanyuan.Getgengxin())
            {
                var m = (FrameworkElement)e.TargetObject;
                // The binding path of the edited target property names the data property to
                // record, for example A for the angle box.
                var bd = m.GetBindingExpression(e.Property);
                huanyuan.Kaisibaocuen();
                var ss = Suju;
                // The change is passed to Zi between Kaisibaocuen and Jiesubaocuen, the same
                // save-block pattern jisuan_Click uses.
                huanyuan.Zi(ss, bd.ParentBinding.Path.Path);
                huanyuan.Jiesubaocuen();
                // Any recorded edit invalidates an earlier result: the data flag is cleared, and
                // the window clears the result text and enables the compute button again.
                ss.Isjisuan = false;
                Isjisuan = false;
            }
        }

        private void jisuan_Click(object sender, RoutedEventArgs e)
        {
            // The data may refuse the flag, so it is read back straight away to tell success from
            // failure.
            Suju.Isjisuan = true;
            if (Suju.Isjisuan)
            {
                // Recording the flag inside its own save block lets undo return the data to
                // the computed state as one step; undo and redo only show the restored state.
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(Suju, "Isjisuan", true, false);
                huanyuan.Jiesubaocuen();
                Isjisuan = true;
            }
            else
            {
                // On failure, the result box shows 不满足要求 and nothing is recorded.
                quancangzi.Text = "不满足要求";
            }
        }

        private void guanbi_Click(object sender, RoutedEventArgs e)
        {
            // When computed, setting DialogResult to true closes the dialog with that result.
            // Otherwise the window closes with a null result.
            if (Suju.Isjisuan)
            {
                DialogResult = true;
            }
            else
            {
                DialogResult = null;
                Close();
            }
        }

        private void zuanjiaom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Rebinds the angle box to A with the converter for the chosen unit: index 0 uses
            // Jiaoduzuanhua, 1 uses Doublezuanhua6, and any other index, -1 included, uses
            // Huzuanhua.
            Binding bd = new Binding();
            bd.Path = new PropertyPath("A");
            // Needed so that edits in this box raise SourceUpdated and become undo steps.
            bd.NotifyOnSourceUpdated = true;

            if (zuanjiaom.SelectedIndex == 0)
            {
                bd.Converter = new Wpfs.Jiaoduzuanhua();
            }
            else if (zuanjiaom.SelectedIndex == 1)
            {
                bd.Converter = new Wpfs.Doublezuanhua6();
            }
            else
            {
                bd.Converter = new Wpfs.Huzuanhua();
            }
            zuanjiaozi.SetBinding(TextBox.TextProperty, bd);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Copies the current L to the clipboard as text, whether or not it has been computed.
            Clipboard.SetText(((Quxian)(this.DataContext as Quxianquancang)).L.ToString());
        }
    }

    /// <summary>
    /// 描述曲线夹直线全长元素
    /// </summary>
    class Zengsihang : Wpfs.Suxinggengxin, Lys.Xuliehuas.IXuliehua
    {
        /// <summary>
        /// Iszengsi is true only when this value has no fractional part.
        /// </summary>
        protected double bianhao;
        /// <summary>
        /// 里程
        /// </summary>
        internal double banboliang;
        /// <summary>
        /// 夹直线理论增减(mm)
        /// </summary>
        internal double siliangzengsi;
        /// <summary>
        /// 夹直线计划增减(mm)
        /// </summary>
        internal double jihuazengsi;
        /// <summary>
        /// 曲线波后增减
        /// </summary>
        internal double bohouzengsi;
        /// <summary>
        /// 道岔里程
        /// </summary>
        internal double daoleiji;
        /// <summary>
        /// 曲线里程
        /// </summary>
        internal double caleiji;
        /// <summary>
        /// 修正值
        /// </summary>
        private double xiuzeng;

        /// <summary>
        /// The default range is -40 to 40. Get and Fanxulie both rely on each instance owning its
        /// own Fanwei.
        /// </summary>
        protected Fanwei xianzi = new Fanwei(-40, 40);

        protected string jisi = "";

        public Zengsihang()
        {
        }

        public double Bianhao
        {
            get
            {
                return bianhao;
            }
            set
            {
                // The double.MinValue check rejects only that one value and NaN, since any
                // comparison with NaN is false. Bianhao changes are not passed to Huanyuan.
                if (bianhao != value &&
                    value > double.MinValue)
                {
                    bianhao = value;
                    Ongengxin("Bianhao");
                }
            }
        }

        /// <summary>
        /// 设计里程
        /// </summary>
        public double Banboliang
        {
            get
            {
                return banboliang;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (banboliang != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, banboliang);
                    banboliang = value;
                    Ongengxin("Banboliang");
                    // Boliang is derived from this field, so its notification is raised here too.
                    Ongengxin("Boliang");
                }
            }
        }

        public double Boliang
        {
            get
            {
                // Twice Banboliang, so 1.5 gives 3.
                return banboliang * 2;
            }
        }

        public Fanwei Xianzi
        {
            get
            {
                return xianzi;
            }
            set
            {
                Huanyuan.Bugengxin();
                // A null range is ignored, but Bugengxin has still been called.
                if (value != null)
                {
                    Huanyuan.Gengxin(value, xianzi);
                    xianzi = value;
                    Ongengxin("Xianzi");
                }
            }
        }

        public string Jisi
        {
            get
            {
                return jisi;
            }
            internal set
            {
                if (jisi != value)
                {
                    jisi = value;
                    Ongengxin("Jisi");
                }
            }
        }

        /// <summary>
        /// 夹直线理论增减(mm)
        /// </summary>
        public double Siliangzengsi
        {
            get
            {
                return siliangzengsi;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (siliangzengsi != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, siliangzengsi);
                    siliangzengsi = value;
                    Ongengxin("Siliangzengsi");
                    // Ca depends on this value, so its notification follows.
                    Ongengxin("Ca");
                }
            }
        }

        /// <summary>
        /// 夹直线计划增减(mm)
        /// </summary>
        public double Jihuazengsi
        {
            get
            {
                return jihuazengsi;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (jihuazengsi != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, jihuazengsi);
                    jihuazengsi = value;
                    Ongengxin("Jihuazengsi");
                    Ongengxin("Ca");
                }
            }
        }

        /// <summary>
        /// 曲线波后增减
        /// </summary>
        public double Bohouzengsi
        {
            get
            {
                return bohouzengsi;
            }
            internal set
            {
                // Internal and not passed to Huanyuan, so values set here are not undo steps.
                if (bohouzengsi != value && value > double.MinValue)
                {
                    bohouzengsi = value;
                    Ongengxin("Bohouzengsi");
                }
            }
        }

        public double Ca
        {
            get
            {
                // Theoretical minus planned: 12 - 5 gives 7.
                return siliangzengsi - jihuazengsi;
            }
        }

        /// <summary>
        /// 差累计: the running sum of Ca and Xiuzeng that Zengsi's shifts as a whole give.
        /// </summary>
        public double Caleiji
        {
            get
            {
                return caleiji;
            }
            internal set
            {
                // Internal like Bohouzengsi, and likewise not recorded.
                if (caleiji != value && value > double.MinValue)
                {
                    caleiji = value;
                    Ongengxin("Caleiji");
                }
            }
        }

        /// <summary>
        /// 修正值
        /// </summary>
        public double Xiuzeng
        {
            get
            {
                return xiuzeng;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (xiuzeng != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, xiuzeng);
                    xiuzeng = value;
                    Ongengxin("Xiuzeng");
                }
            }
        }

        public object Get()
        {
            // MemberwiseClone shares the Xianzi range object, so the copy gets its own range and
            // Da and Xiao are copied into it.
            var x = (Zengsihang)this.MemberwiseClone();
            x.xianzi = new Fanwei(-40, 40);
            x.Xianzi.Da = this.Xianzi.Da;
            x.Xianzi.Xiao = this.Xianzi.Xiao;

            return x;
        }

        internal bool Iszengsi()
        {
            // The cast truncates toward zero, so 3 gives true and 3.5 or -2.5 gives false.
            return bianhao - (int)bianhao == 0;
        }

        public void Xulie(Lys.Xuliehuas.Writer w)
        {
            // Fanxulie reads these back in the same order. daoleiji is saved and restored here
            // even though no property exposes it.
            w.Write(bianhao);
            w.Write(banboliang);
            w.Write(jisi);
            xianzi.Xulie(w);
            w.Write(daoleiji);
            w.Write(siliangzengsi);
            w.Write(jihuazengsi);
            w.Write(caleiji);
            w.Write(xiuzeng);
            w.Write(bohouzengsi);
        }

        public void Fanxulie(Lys.Xuliehuas.Reader r)
        {
            bianhao = r.ReadDouble();
            banboliang = r.ReadDouble();
            jisi = r.ReadString();
            // The range is read into the existing Fanwei object rather than a new one.
            xianzi.Fanxulie(r);
            daoleiji = r.ReadDouble();
            siliangzengsi = r.ReadDouble();
            jihuazengsi = r.ReadDouble();
            caleiji = r.ReadDouble();
            xiuzeng = r.ReadDouble();
            bohouzengsi = r.ReadDouble();
        }
    }

    /// <summary>
    /// Plain holder: internal fields only, with no checks, recorder calls or notifications.
    /// </summary>
    class Suoduanguipeizitiaozeng
    {
        /// <summary>
        /// 测矢矩
        /// </summary>
        internal double cuokai;
        /// <summary>
        /// 内股轨缩量
        /// </summary>
        internal double neiguigongca;
        /// <summary>
        /// 外股轨缩量
        /// </summary>
        internal double waiguigongca;
        /// <summary>
        /// 轨缩差累计计算值
        /// </summary>
        internal double gongcacaleiji;
        /// <summary>
        /// 测矢矩计划计算值
        /// </summary>
        internal double sijicuokai;

        public double Gongcaca
        {
            get
            {
                // Inner minus outer: 8 and 3 give 5.
                return neiguigongca - waiguigongca;
            }
        }
    }

}

/*
 * Builds a multi-page WPF FixedDocument for printing. A cursor stacks content blocks from the
 * leading margin and moves to a fresh page when a block would cross the trailing margin. Callers
 * reserve a block with Siyongkuai, read Y for its start, then add elements at absolute coordinates
 * to the current page's Canvas through the Jia methods. Dayin then prints the whole document. The
 * table methods repeat this per row, turning a DataGrid into Grid rows and Line rules so that
 * Jiabiao rows break across pages. The current page, canvas, cursor and fresh-page flag are shared
 * by all methods, and Iszongxiang chooses whether space is counted along the height or the width.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Xps;
using Lys.Jiekou;
using System.Printing;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Shapes;

namespace Lys.Dayins
{
    public class A4dayin
    {
        /// <summary>
        /// Page extent in WPF device-independent units (1/96 inch), so 800 by 1056 is about 8.33 by
        /// 11 inches. The overflow test and Weisiyongzi both measure against it.
        /// </summary>
        public static readonly Size Yecicuen = new Size(800, 1056);
        private FixedDocument doc;
        /// <summary>
        /// Current page and the Canvas on it. Xinye replaces both, so elements added afterwards
        /// never reach earlier pages.
        /// </summary>
        private FixedPage ye;
        private PageContent yekongzi;
        private Canvas bu;
        /// <summary>
        /// Start of the block most recently reserved by Siyongkuai, exposed as Y. Callers place
        /// that block's elements at this offset.
        /// </summary>
        private double y;
        /// <summary>
        /// End of the reserved space on the current page, where the next block would start.
        /// Overflow checks and Weisiyongzi use this value, not y.
        /// </summary>
        private double siyongy;
        /// <summary>
        /// True until the first block is reserved on the current page. While it is true, y already
        /// equals the leading margin and setting Yebian can still move it.
        /// </summary>
        private bool isxinye;
        /// <summary>
        /// True when blocks stack along the page height with the Top/Bottom margins. False makes
        /// the space accounting use the width and the Left/Right margins.
        /// </summary>
        private bool iszongxiang;

        /// <summary>
        /// Default margin of 60 units on every side, used until Yebian is assigned.
        /// </summary>
        private static readonly Thickness Quesengyebianju = new Thickness(60);
        /// <summary>
        /// Inner padding for the text that Jiage draws.
        /// </summary>
        private static readonly Thickness Quesengzikuaikongbian = new Thickness(2);
        /// <summary>
        /// Border colour for the cells drawn by Jiage.
        /// </summary>
        private static readonly Brush Quesengbiaoxianghuabi = new SolidColorBrush(Color.FromRgb(227, 233, 239));

        /// <summary>
        /// Read this only after Siyongkuai, because that call may have started a new page and reset
        /// it.
        /// </summary>
        public double Y { get { return y; } }
        public bool Isxinye { get { return isxinye; } }
        /// <summary>
        /// Space left between the end of reserved space and the trailing margin. Example, portrait
        /// on a fresh page with margins of 60: 1056 - (60 + 60) = 936.
        /// </summary>
        public double Weisiyongzi
        {
            get
            {
                if (iszongxiang)
                {
                    return Yecicuen.Height - (siyongy + Yebian.Bottom);
                }
                else
                {
                    return Yecicuen.Width - (siyongy + Yebian.Right);
                }
            }
        }
        public Thickness Yebian
        {
            get => yebian;
            // On a fresh page the cursor moves to the new leading margin at once. Once content
            // exists, the new value only affects the next page and the overflow test.
            set
            {
                if (isxinye)
                {
                    if (iszongxiang)
                        y = siyongy = value.Top;
                    else
                        y = siyongy = value.Left;
                }
                yebian = value;
            }
        }
        private Thickness yebian;

        public bool Iszongxiang
        {
            get => iszongxiang;
            set
            {
                if (iszongxiang != value)
                {
                    // Xinye runs while the old flag is still set, so it resets the cursor along
                    // the old axis; the lines after it redo the reset for the new axis. Any change
                    // always starts a new page.
                    Xinye();
                    iszongxiang = value;
                    if (iszongxiang)
                        y = siyongy = yebian.Top;
                    else
                        y = siyongy = yebian.Left;
                }
            }
        }

        /// <summary>
        /// Starts with one empty page and its Canvas already in the document, the cursor at the
        /// default top margin, and portrait flow.
        /// </summary>
        public A4dayin()
        {
            // Taken from the constant directly, because yebian is only assigned further down.
            y = siyongy = Quesengyebianju.Top;
            isxinye = true;
            yebian = Quesengyebianju;
            iszongxiang = true;

            doc = new FixedDocument();
            ye = new FixedPage();
            yekongzi = new PageContent();
            ((IAddChild)yekongzi).AddChild(ye);
            doc.Pages.Add(yekongzi);

            bu = new Canvas();
            ye.Children.Add(bu);
        }

        /// <summary>
        /// Sends the document, with all pages built so far, to a printer.
        /// </summary>
        public void Dayin()
        {
            try
            {
                PrintDocumentImageableArea printable = null;
                // This overload shows the system print dialog and returns null when the user
                // cancels. In that case nothing is written.
                XpsDocumentWriter xw = PrintQueue.CreateXpsDocumentWriter(ref printable);
                if (xw != null)
                {
                    xw.Write(doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reports whether offset gao, measured from the page's leading edge, would pass the
        /// trailing margin. Example: 1000 + 60 &gt; 1056 is true.
        /// </summary>
        public bool Yecaocu(double gao)
        {
            if (iszongxiang)
            {
                return gao + Yebian.Bottom > Yecicuen.Height;
            }
            else
            {
                return gao + Yebian.Right > Yecicuen.Width;
            }
        }

        /// <summary>
        /// Appends a new page with its own Canvas and makes it current. The cursor returns to the
        /// leading margin of the current axis and isxinye is set again.
        /// </summary>
        public void Xinye()
        {
            ye = new FixedPage();
            yekongzi = new PageContent();
            ((IAddChild)yekongzi).AddChild(ye);
            doc.Pages.Add(yekongzi);

            bu = new Canvas();
            ye.Children.Add(bu);
            if (iszongxiang)
            {
                y = siyongy = Yebian.Top;
            }
            else
            {
                y = siyongy = Yebian.Left;
            }
            isxinye = true;
        }

        /// <summary>
        /// Reserves kuaigao along the flow axis and leaves Y at the block's start. Trace with
        /// margins of 60: on a fresh page, a block of 30 keeps y at 60 and makes siyongy 90. A next
        /// block of 20 gives y 90 and siyongy 110. At siyongy 1000, a block of 30 fails because
        /// 1030 + 60 &gt; 1056, so a new page gives y 60 and siyongy 90.
        /// </summary>
        public void Siyongkuai(double kuaigao)
        {
            if (Yecaocu(siyongy + kuaigao))
            {
                Xinye();
            }
            else if (!isxinye)
            {
                // On a fresh page y already sits at the margin. Only later blocks move it forward
                // to the previous end of reserved space.
                y = siyongy;
            }
            siyongy += kuaigao;
            isxinye = false;
        }
        /// <summary>
        /// Puts an element on the current page's Canvas at absolute coordinates. It reserves no
        /// space, so flowing content must call Siyongkuai first. The y parameter hides the field of
        /// the same name.
        /// </summary>
        public void Jiayuansu(double x, double y, UIElement yuansu)
        {
            Canvas.SetLeft(yuansu, x);
            Canvas.SetTop(yuansu, y);
            bu.Children.Add(yuansu);
        }
        /// <summary>
        /// Draws a DataGrid as one Grid per row: an optional header, then one row per item. Each
        /// row is reserved with Siyongkuai, so rows flow onto new pages. x is the left edge and
        /// dayinbiaokuan is the printed width. Only visible columns are drawn, sized from their
        /// DesiredValue.
        /// </summary>
        public void Jiabiao(DataGrid biao, double x, double dayinbiaokuan, bool iskuanzan)
        {
            //计算宽度比例系数
            double biaokuanduxishu = dayinbiaokuan / biao.Width;
            // biao.Width must be an explicit number, because its WPF default is NaN. Unless
            // iskuanzan is set, the factor is capped at 1, so absolute columns shrink but never
            // grow. Example: a print width of 600 on an 800-wide grid gives 0.75.
            if (!iskuanzan)//如果不宽展
            {
                if (biaokuanduxishu > 1)
                {
                    biaokuanduxishu = 1;
                }
            }
            //获取绝对宽度列总和和支持宽度比例的列总和
            double juedui = 0;
            // juedui sums the scaled absolute widths. zhongxin sums the desired pixel widths of
            // all other visible columns.
            double zhongxin = 0;
            foreach (DataGridColumn lie in biao.Columns)
            {
                if (lie.Visibility == Visibility.Visible)
                {
                    if (lie.Width.IsAbsolute)
                    {
                        juedui += lie.Width.DesiredValue * biaokuanduxishu;
                    }
                    else
                    {
                        zhongxin += lie.Width.DesiredValue;
                    }
                }
            }
            //计算绝对宽度比例系数
            double juedubili = (dayinbiaokuan - juedui) / zhongxin;
            // juedubili stretches the non-absolute columns over the width that is left. Example:
            // print width 600 and factor 0.75; absolute columns of 200 and 100 take 225, and other
            // columns desiring 250 get (600 - 225) / 250 = 1.5. If there are no such columns,
            // zhongxin is 0 and the quotient is never used.
            Grid biaotou = null;
            ColumnDefinition lied = null;
            TextBlock neirong = null;
            //画标头
            bool isdiyihang = true;
            // The header row is drawn only when the grid shows column headers.
            if (biao.HeadersVisibility == DataGridHeadersVisibility.All || biao.HeadersVisibility == DataGridHeadersVisibility.Column)
            {
                #region 标头特殊情况处理

                biaotou = new Grid();
                RowDefinition hangd = new RowDefinition();
                hangd.Height = new GridLength(0, GridUnitType.Auto);
                biaotou.RowDefinitions.Add(hangd);
                //为前面的DataGrid新增空的列模板
                int nj = 0;
                foreach (DataGridColumn lie in biao.Columns)
                {
                    if (lie.Visibility == Visibility.Visible)
                    {
                        lied = new ColumnDefinition();
                        if (lie.Width.IsAbsolute)
                        {
                            lied.Width = new GridLength(lie.Width.DesiredValue * biaokuanduxishu);
                        }
                        else
                        {
                            lied.Width = new GridLength(lie.Width.DesiredValue * juedubili);
                        }
                        biaotou.ColumnDefinitions.Add(lied);
                        neirong = new TextBlock();
                        // The header is cast to string, so a header of any other type throws
                        // InvalidCastException. A null header prints no text.
                        neirong.Text = (string)lie.Header;
                        neirong.TextWrapping = TextWrapping.Wrap;
                        neirong.Padding = new Thickness(2);
                        Grid.SetColumn(neirong, nj);
                        biaotou.Children.Add(neirong);
                        nj++;
                    }
                }
                //完成
                biaotou.Arrange(new Rect());
                // ActualHeight is only filled in by layout, hence the Arrange call just before.
                // Space is reserved before the row is placed because Siyongkuai may start a new
                // page and move Y, and this row's elements are then placed at the new Y.
                Siyongkuai(biaotou.ActualHeight);
                Jiayuansu(x, Y, biaotou);

                // Vertical rules: one at the left edge, then one after each column at the running
                // total of ActualWidth. All span the row height and are positioned relative to the
                // row's corner.
                double jianliu = 0;
                Line fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.VerticalGridLinesBrush;
                fen.X1 = fen.X2 = jianliu;
                fen.Y2 = biaotou.ActualHeight;
                Jiayuansu(x, Y, fen);
                foreach (ColumnDefinition lied1 in biaotou.ColumnDefinitions)
                {
                    fen = new Line();
                    fen.StrokeThickness = 1;
                    fen.Stroke = biao.VerticalGridLinesBrush;
                    jianliu += lied1.ActualWidth;
                    fen.X1 = fen.X2 = jianliu;
                    fen.Y2 = biaotou.ActualHeight;
                    Jiayuansu(x, Y, fen);
                }
                // Top and bottom rules for the header. Body rows then skip their top rule, because
                // this bottom line already serves.
                fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.HorizontalGridLinesBrush;
                fen.X2 = jianliu;
                Jiayuansu(x, Y, fen);
                fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.HorizontalGridLinesBrush;
                fen.X2 = jianliu;
                fen.Y1 = fen.Y2 = biaotou.ActualHeight;
                Jiayuansu(x, Y, fen);
                #endregion
                isdiyihang = false;
            }
            //画内容
            foreach (object shuju in biao.Items)
            {
                // One Grid per item, built with the same column widths as the header so that the
                // rules line up.
                biaotou = new Grid();
                RowDefinition hangd = new RowDefinition();
                hangd.Height = new GridLength(0, GridUnitType.Auto);
                biaotou.RowDefinitions.Add(hangd);
                //为前面的DataGrid新增空的列模板
                int nj = 0;
                foreach (DataGridColumn lie in biao.Columns)
                {
                    if (lie.Visibility == Visibility.Visible)
                    {
                        lied = new ColumnDefinition();
                        if (lie.Width.IsAbsolute)
                        {
                            lied.Width = new GridLength(lie.Width.DesiredValue * biaokuanduxishu);
                        }
                        else
                        {
                            lied.Width = new GridLength(lie.Width.DesiredValue * juedubili);
                        }
                        biaotou.ColumnDefinitions.Add(lied);
                        object neirongs = null;
                        // GetCellContent returns the cell's element only while its row is
                        // generated. For a bound column the element's TextBlock.Text is read, and
                        // for a combo-box column its ComboBox.Text. Other column types give null
                        // and print empty.
                        FrameworkElement danyuan = lie.GetCellContent(shuju);
                        if (danyuan != null)
                        {
                            if (lie is DataGridBoundColumn)
                            {
                                neirongs = danyuan.GetValue(TextBlock.TextProperty);
                            }
                            else if (lie is DataGridComboBoxColumn)
                            {
                                neirongs = danyuan.GetValue(ComboBox.TextProperty);
                            }
                        }
                        else
                        {
                            // For rows without generated cells, the text is rebuilt from the
                            // column's binding. It stays empty if no binding is found.
                            neirongs = "";
                            Binding bind = null;
                            if (lie is DataGridBoundColumn)
                            {
                                // The cast needs a plain Binding; any other BindingBase kind
                                // throws InvalidCastException.
                                bind = (Binding)(lie as DataGridBoundColumn).Binding;
                            }
                            if (lie is DataGridTemplateColumn)
                            {
                                // For a template column, a fresh copy of the cell template is
                                // loaded. If the root's type has a public TextProperty field that
                                // carries a binding on that root, that binding is used.
                                DependencyObject kuang = (lie as DataGridTemplateColumn).CellTemplate.LoadContent();
                                FrameworkElement element = kuang as FrameworkElement;
                                FieldInfo keshushu = element.GetType().GetField("TextProperty");
                                if (keshushu != null && keshushu.GetValue(null) != null && element.GetBindingExpression(
                                    (DependencyProperty)keshushu.GetValue(null)) != null)
                                {
                                    bind = element.GetBindingExpression((DependencyProperty)keshushu.GetValue(null)).ParentBinding;
                                }
                            }
                            if (bind != null)
                            {
                                object co = null;
                                // Only a path that is a single property name of the item's type
                                // resolves through GetProperty. A dotted or indexed path finds
                                // nothing and leaves the text empty.
                                if (bind.Path.Path != "")
                                {
                                    PropertyInfo shuxing = shuju.GetType().GetProperty(bind.Path.Path);
                                    if (shuxing != null)
                                    {
                                        co = shuxing.GetValue(shuju, null);
                                        neirongs = co == null ? "" : co.ToString();
                                    }
                                }
                                // With a converter, non-empty property text passes the raw value
                                // co to Convert. Empty text passes the whole item instead; this
                                // covers an empty path, a missing property, or a value that prints
                                // empty. The result is cast, so it must be a string or null.
                                if (bind.Converter != null)
                                {
                                    if ((string)neirongs != "")
                                    {
                                        neirongs = (string)bind.Converter.Convert(co, typeof(string),
                                            bind.ConverterParameter, bind.ConverterCulture);
                                    }
                                    else
                                    {
                                        neirongs = (string)bind.Converter.Convert(shuju, typeof(string),
                                            bind.ConverterParameter, bind.ConverterCulture);
                                    }
                                }
                            }
                        }
                        TextBlock text = new TextBlock();
                        // A null value prints as empty text.
                        text.Text = neirongs == null ? "" : neirongs.ToString();
                        text.TextWrapping = TextWrapping.Wrap;
                        text.Padding = new Thickness(2);
                        Grid.SetColumn(text, nj);
                        biaotou.Children.Add(text);
                        nj++;
                    }
                }
                //完成
                biaotou.Arrange(new Rect());
                Siyongkuai(biaotou.ActualHeight);
                Jiayuansu(x, Y, biaotou);

                double jianliu = 0;
                Line fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.VerticalGridLinesBrush;
                fen.X1 = fen.X2 = jianliu;
                fen.Y2 = biaotou.ActualHeight;
                Jiayuansu(x, Y, fen);
                foreach (ColumnDefinition lied1 in biaotou.ColumnDefinitions)
                {
                    fen = new Line();
                    fen.StrokeThickness = 1;
                    fen.Stroke = biao.VerticalGridLinesBrush;
                    jianliu += lied1.ActualWidth;
                    fen.X1 = fen.X2 = jianliu;
                    fen.Y2 = biaotou.ActualHeight;
                    Jiayuansu(x, Y, fen);
                }
                // The first body row draws a top rule only when no header was drawn. Every row
                // draws its bottom rule, and the next row shares that line as its top.
                if (isdiyihang)
                {
                    fen = new Line();
                    fen.StrokeThickness = 1;
                    fen.Stroke = biao.HorizontalGridLinesBrush;
                    fen.X2 = jianliu;
                    Jiayuansu(x, Y, fen);
                    isdiyihang = false;
                }
                fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.HorizontalGridLinesBrush;
                fen.X2 = jianliu;
                fen.Y1 = fen.Y2 = biaotou.ActualHeight;
                Jiayuansu(x, Y, fen);
            }
        }
        /// <summary>
        /// Draws a header like Jiabiao, then empty ruled rows of height hanggao until the current
        /// page has no room for another. Unlike Jiabiao, it uses every column, hidden ones too, and
        /// sizes by Width.Value, so star columns share the remaining width by their star weights.
        /// </summary>
        public void Jiakongbiao(DataGrid biao, double x, double dayinbiaokuan, bool iskuanzan, double hanggao)
        {
            //计算宽度比例系数
            double biaokuanduxishu = dayinbiaokuan / biao.Width;
            if (!iskuanzan)//如果不宽展
            {
                if (biaokuanduxishu > 1)
                {
                    biaokuanduxishu = 1;
                }
            }
            //获取绝对宽度列总和和支持宽度比例的列总和
            double juedui = 0;
            double zhongxin = 0;
            foreach (DataGridColumn lie in biao.Columns)
            {
                if (lie.Width.IsAbsolute)
                {
                    juedui += lie.Width.Value * biaokuanduxishu;
                }
                else
                {
                    zhongxin += lie.Width.Value;
                }
            }
            //计算绝对宽度比例系数
            double juedubili = (dayinbiaokuan - juedui) / zhongxin;
            Grid biaotou = null;
            ColumnDefinition lied = null;
            TextBlock neirong = null;
            //画标头
            bool isdiyihang = true;
            if (biao.HeadersVisibility == DataGridHeadersVisibility.All || biao.HeadersVisibility == DataGridHeadersVisibility.Column)
            {
                #region 标头特殊情况处理

                biaotou = new Grid();
                RowDefinition hangd = new RowDefinition();
                hangd.Height = new GridLength(0, GridUnitType.Auto);
                biaotou.RowDefinitions.Add(hangd);
                //为前面的DataGrid新增空的列模板
                int nj = 0;
                foreach (DataGridColumn lie in biao.Columns)
                {
                    lied = new ColumnDefinition();
                    if (lie.Width.IsAbsolute)
                    {
                        lied.Width = new GridLength(lie.Width.Value * biaokuanduxishu);
                    }
                    else
                    {
                        lied.Width = new GridLength(lie.Width.Value * juedubili);
                    }
                    biaotou.ColumnDefinitions.Add(lied);
                    neirong = new TextBlock();
                    neirong.Text = (string)lie.Header;
                    neirong.TextWrapping = TextWrapping.Wrap;
                    neirong.Padding = new Thickness(2);
                    Grid.SetColumn(neirong, nj);
                    biaotou.Children.Add(neirong);
                    nj++;
                }
                //完成
                biaotou.Arrange(new Rect());
                Siyongkuai(biaotou.ActualHeight);
                Jiayuansu(x, Y, biaotou);

                double jianliu = 0;
                Line fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.VerticalGridLinesBrush;
                fen.X1 = fen.X2 = jianliu;
                fen.Y2 = biaotou.ActualHeight;
                Jiayuansu(x, Y, fen);
                foreach (ColumnDefinition lied1 in biaotou.ColumnDefinitions)
                {
                    fen = new Line();
                    fen.StrokeThickness = 1;
                    fen.Stroke = biao.VerticalGridLinesBrush;
                    jianliu += lied1.ActualWidth;
                    fen.X1 = fen.X2 = jianliu;
                    fen.Y2 = biaotou.ActualHeight;
                    Jiayuansu(x, Y, fen);
                }
                fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.HorizontalGridLinesBrush;
                fen.X2 = jianliu;
                Jiayuansu(x, Y, fen);
                fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.HorizontalGridLinesBrush;
                fen.X2 = jianliu;
                fen.Y1 = fen.Y2 = biaotou.ActualHeight;
                Jiayuansu(x, Y, fen);
                #endregion
                isdiyihang = false;
            }
            // Because Weisiyongzi must exceed hanggao, each row fits, Siyongkuai never starts a
            // new page here, and the rows fill only the current page. hanggao must be positive,
            // otherwise the space never shrinks and the loop does not end. Example: with 936 left
            // and hanggao 30, this draws 31 rows and leaves 6.
            while (Weisiyongzi > hanggao)
            {
                biaotou = new Grid();
                // A fixed Height replaces the auto-sized row used for items. The row has no
                // children, only rules.
                biaotou.Height = hanggao;
                //为前面的DataGrid新增空的列模板
                int nj = 0;
                foreach (DataGridColumn lie in biao.Columns)
                {
                    lied = new ColumnDefinition();
                    if (lie.Width.IsAbsolute)
                    {
                        lied.Width = new GridLength(lie.Width.Value * biaokuanduxishu);
                    }
                    else
                    {
                        lied.Width = new GridLength(lie.Width.Value * juedubili);
                    }
                    biaotou.ColumnDefinitions.Add(lied);
                    nj++;
                }
                //完成
                biaotou.Arrange(new Rect());
                Siyongkuai(biaotou.ActualHeight);
                Jiayuansu(x, Y, biaotou);

                double jianliu = 0;
                Line fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.VerticalGridLinesBrush;
                fen.X1 = fen.X2 = jianliu;
                fen.Y2 = biaotou.ActualHeight;
                Jiayuansu(x, Y, fen);
                foreach (ColumnDefinition lied1 in biaotou.ColumnDefinitions)
                {
                    fen = new Line();
                    fen.StrokeThickness = 1;
                    fen.Stroke = biao.VerticalGridLinesBrush;
                    jianliu += lied1.ActualWidth;
                    fen.X1 = fen.X2 = jianliu;
                    fen.Y2 = biaotou.ActualHeight;
                    Jiayuansu(x, Y, fen);
                }
                if (isdiyihang)
                {
                    fen = new Line();
                    fen.StrokeThickness = 1;
                    fen.Stroke = biao.HorizontalGridLinesBrush;
                    fen.X2 = jianliu;
                    Jiayuansu(x, Y, fen);
                    isdiyihang = false;
                }
                fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.HorizontalGridLinesBrush;
                fen.X2 = jianliu;
                fen.Y1 = fen.Y2 = biaotou.ActualHeight;
                Jiayuansu(x, Y, fen);
            }
        }
        /// <summary>
        /// Works like the five-argument overload but stops early so that at least yuliugao stays
        /// free below the blank rows. biaokuanduxishu is applied uncapped here, so a print width
        /// above biao.Width widens the absolute columns.
        /// </summary>
        public void Jiakongbiao(DataGrid biao, double x, double dayinbiaokuan, bool iskuanzan, double hanggao, double yuliugao)
        {
            //计算宽度比例系数
            double biaokuanduxishu = dayinbiaokuan / biao.Width;
            //获取绝对宽度列总和和支持宽度比例的列总和
            double juedui = 0;
            double zhongxin = 0;
            foreach (DataGridColumn lie in biao.Columns)
            {
                if (lie.Width.IsAbsolute)
                {
                    juedui += lie.Width.Value * biaokuanduxishu;
                }
                else
                {
                    zhongxin += lie.Width.Value;
                }
            }
            //计算绝对宽度比例系数
            double juedubili = (dayinbiaokuan - juedui) / zhongxin;
            Grid biaotou = null;
            ColumnDefinition lied = null;
            TextBlock neirong = null;
            //画标头
            bool isdiyihang = true;
            if (biao.HeadersVisibility == DataGridHeadersVisibility.All || biao.HeadersVisibility == DataGridHeadersVisibility.Column)
            {
                #region 标头特殊情况处理

                biaotou = new Grid();
                RowDefinition hangd = new RowDefinition();
                hangd.Height = new GridLength(0, GridUnitType.Auto);
                biaotou.RowDefinitions.Add(hangd);
                //为前面的DataGrid新增空的列模板
                int nj = 0;
                foreach (DataGridColumn lie in biao.Columns)
                {
                    lied = new ColumnDefinition();
                    if (lie.Width.IsAbsolute)
                    {
                        lied.Width = new GridLength(lie.Width.Value * biaokuanduxishu);
                    }
                    else
                    {
                        lied.Width = new GridLength(lie.Width.Value * juedubili);
                    }
                    biaotou.ColumnDefinitions.Add(lied);
                    neirong = new TextBlock();
                    neirong.Text = (string)lie.Header;
                    neirong.TextWrapping = TextWrapping.Wrap;
                    neirong.Padding = new Thickness(2);
                    Grid.SetColumn(neirong, nj);
                    biaotou.Children.Add(neirong);
                    nj++;
                }
                //完成
                biaotou.Arrange(new Rect());
                Siyongkuai(biaotou.ActualHeight);
                Jiayuansu(x, Y, biaotou);

                double jianliu = 0;
                Line fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.VerticalGridLinesBrush;
                fen.X1 = fen.X2 = jianliu;
                fen.Y2 = biaotou.ActualHeight;
                Jiayuansu(x, Y, fen);
                foreach (ColumnDefinition lied1 in biaotou.ColumnDefinitions)
                {
                    fen = new Line();
                    fen.StrokeThickness = 1;
                    fen.Stroke = biao.VerticalGridLinesBrush;
                    jianliu += lied1.ActualWidth;
                    fen.X1 = fen.X2 = jianliu;
                    fen.Y2 = biaotou.ActualHeight;
                    Jiayuansu(x, Y, fen);
                }
                fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.HorizontalGridLinesBrush;
                fen.X2 = jianliu;
                Jiayuansu(x, Y, fen);
                fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.HorizontalGridLinesBrush;
                fen.X2 = jianliu;
                fen.Y1 = fen.Y2 = biaotou.ActualHeight;
                Jiayuansu(x, Y, fen);
                #endregion
                isdiyihang = false;
            }
            // Example: with 936 left, yuliugao 100 and hanggao 30, rows continue while more than
            // 130 remain. That gives 27 rows and leaves 126.
            while (Weisiyongzi > yuliugao + hanggao)
            {
                biaotou = new Grid();
                biaotou.Height = hanggao;
                //为前面的DataGrid新增空的列模板
                int nj = 0;
                foreach (DataGridColumn lie in biao.Columns)
                {
                    lied = new ColumnDefinition();
                    if (lie.Width.IsAbsolute)
                    {
                        lied.Width = new GridLength(lie.Width.Value * biaokuanduxishu);
                    }
                    else
                    {
                        lied.Width = new GridLength(lie.Width.Value * juedubili);
                    }
                    biaotou.ColumnDefinitions.Add(lied);
                    nj++;
                }
                //完成
                biaotou.Arrange(new Rect());
                Siyongkuai(biaotou.ActualHeight);
                Jiayuansu(x, Y, biaotou);

                double jianliu = 0;
                Line fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.VerticalGridLinesBrush;
                fen.X1 = fen.X2 = jianliu;
                fen.Y2 = biaotou.ActualHeight;
                Jiayuansu(x, Y, fen);
                foreach (ColumnDefinition lied1 in biaotou.ColumnDefinitions)
                {
                    fen = new Line();
                    fen.StrokeThickness = 1;
                    fen.Stroke = biao.VerticalGridLinesBrush;
                    jianliu += lied1.ActualWidth;
                    fen.X1 = fen.X2 = jianliu;
                    fen.Y2 = biaotou.ActualHeight;
                    Jiayuansu(x, Y, fen);
                }
                if (isdiyihang)
                {
                    fen = new Line();
                    fen.StrokeThickness = 1;
                    fen.Stroke = biao.HorizontalGridLinesBrush;
                    fen.X2 = jianliu;
                    Jiayuansu(x, Y, fen);
                    isdiyihang = false;
                }
                fen = new Line();
                fen.StrokeThickness = 1;
                fen.Stroke = biao.HorizontalGridLinesBrush;
                fen.X2 = jianliu;
                fen.Y1 = fen.Y2 = biaotou.ActualHeight;
                Jiayuansu(x, Y, fen);
            }
        }
        /// <summary>
        /// Draws one bordered cell of size kuan by gao at absolute coordinates, with the text
        /// vertically centred. bianju sets each side's border width, so a side set to 0 draws no
        /// line there.
        /// </summary>
        public void Jiage(string neirong, double x, double y, double kuan, double gao, Thickness bianju)
        {
            TextBlock wenzi = new TextBlock();
            wenzi.Text = neirong;
            wenzi.VerticalAlignment = VerticalAlignment.Center;
            wenzi.Padding = Quesengzikuaikongbian;
            Border bian = new Border();
            bian.BorderThickness = bianju;
            bian.BorderBrush = Quesengbiaoxianghuabi;
            bian.Width = kuan;
            bian.Height = gao;
            bian.Child = wenzi;
            Jiayuansu(x, y, bian);
        }
        /// <summary>
        /// RenderTransform applies after layout, around the top-left corner by default. Rotating or
        /// scaling therefore leaves the Canvas position and the kuan by gao layout box unchanged.
        /// </summary>
        public void Jiage(string neirong, double x, double y, double kuan, double gao, Thickness bianju, TransformGroup g)
        {
            TextBlock wenzi = new TextBlock();
            wenzi.Text = neirong;
            wenzi.VerticalAlignment = VerticalAlignment.Center;
            wenzi.Padding = Quesengzikuaikongbian;
            Border bian = new Border();
            bian.BorderThickness = bianju;
            bian.BorderBrush = Quesengbiaoxianghuabi;
            bian.Width = kuan;
            bian.Height = gao;
            bian.Child = wenzi;
            bian.RenderTransform= g;
            Jiayuansu(x, y, bian);
        }
        /// <summary>
        /// Prints a ComboBox holding a single item, selected so that its text shows in the box.
        /// </summary>
        public void Jiaxuanxiangge(string neirong, double x, double y, double kuan, double gao, Thickness bianju)
        {
            ComboBox xuanxiang = new ComboBox();
            ComboBoxItem xuan = new ComboBoxItem();
            xuan.Content = neirong;
            xuanxiang.Items.Add(xuan);
            xuanxiang.SelectedIndex = 0;
            xuanxiang.Width = kuan;
            xuanxiang.Height = gao;
            xuanxiang.BorderThickness = bianju;
            Jiayuansu(x, y, xuanxiang);
        }
        /// <summary>
        /// Plain text at absolute coordinates in the default font. The overloads below add a font
        /// size and a render transform.
        /// </summary>
        public void Jiazifu(string neirong, double x, double y)
        {
            TextBlock wenzi = new TextBlock();
            wenzi.Text = neirong;
            Jiayuansu(x, y, wenzi);
        }
        public void Jiazifu(string neirong, double x, double y, double zihao)
        {
            TextBlock wenzi = new TextBlock();
            wenzi.Text = neirong;
            wenzi.FontSize = zihao;
            Jiayuansu(x, y, wenzi);
        }
        public void Jiazifu(string neirong, double x, double y, double zihao, TransformGroup g)
        {
            TextBlock wenzi = new TextBlock();
            wenzi.Text = neirong;
            wenzi.FontSize = zihao;
            wenzi.RenderTransform = g;
            Jiayuansu(x, y, wenzi);
        }
        /// <summary>
        /// Places a Button of the given size with any object as its content.
        /// </summary>
        public void Jiaanniu(object neirong, double x, double y, double kuan, double gao)
        {
            Button anniu = new Button();
            anniu.Width = kuan;
            anniu.Height = gao;
            anniu.Content = neirong;
            Jiayuansu(x, y, anniu);
        }
    }
}

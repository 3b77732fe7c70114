/*
 * Extends the WPF DataGrid with paste, column fill and selection clearing, writing values into the
 * bound row items through reflection. Each operation reads the path of a column's
 * ClipboardContentBinding, looks up the CLR property of that name on the row item's type, and sets
 * it row by row. The methods that take a Huanyuan pass each written value to its Zi method,
 * together with the item, the property name and the old value. The static routed commands live
 * here for menus and key bindings, and CanZantie and CanLiexiangdeng tell whether paste or column
 * fill can run.
 */
using Lys;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using Wpfs.Cs;
using System.Reflection;
using Wpfs.Huanyuans;

namespace Wpfs.Cs
{
    public class Dg : DataGrid
    {
        /// <summary>
        /// These are shared by all grids and created once in the static constructor, where
        /// MSancuhang, MCaruhang and MQingcu are the three that get keyboard gestures.
        /// </summary>
        public static RoutedUICommand MSancuhang;
        public static RoutedUICommand MCaruhang;
        public static RoutedUICommand MQingcu;
        public static RoutedUICommand MDayin;
        public static RoutedUICommand MDayinkongbiao;
        public static RoutedUICommand MDaocuExcel;
        public static RoutedUICommand MLiexiangdeng;
        /// <summary>
        /// This is the text the new-item placeholder row gives from ToString. Rows with this text
        /// are skipped when values are copied, and a paste ends at such a row.
        /// </summary>
        public static readonly string weibangdinghangzi = "{NewItemPlaceholder}";

        public static string Weibangdinghangzi => weibangdinghangzi;

        static Dg()
        {
            var gestures = new InputGestureCollection();
            gestures.Add(new KeyGesture(Key.L, ModifierKeys.Control));                                    // Ctrl + L 
            MSancuhang = new RoutedUICommand("删除行", "MSancuhang", typeof(Dg), gestures);
            gestures = new InputGestureCollection();
            gestures.Add(new KeyGesture(Key.L, ModifierKeys.Alt | ModifierKeys.Control));                                  // Ctrl + Alt + L
            MCaruhang = new RoutedUICommand("插入行", "MCaruhang", typeof(Dg), gestures);
            gestures = new InputGestureCollection();
            gestures.Add(new KeyGesture(Key.C, ModifierKeys.Alt));                                    // Alt + C
            MQingcu = new RoutedUICommand("清除", "MQingcu", typeof(Dg), gestures);
            // The remaining four commands have no key gesture of their own.
            MDayin = new RoutedUICommand("打印表", "MDayin", typeof(Dg));
            MDayinkongbiao = new RoutedUICommand("打印空表", "MDayinkongbiao", typeof(Dg));
            MDaocuExcel = new RoutedUICommand("导出Xml", "MDaocuExcel", typeof(Dg));
            MLiexiangdeng = new RoutedUICommand("列相等", "Liexiangdeng", typeof(Dg));
        }
        public Dg()
        {
            this.LostFocus += Dg_LostFocus;
        }
        /// <summary>
        /// Returns true as soon as the enumeration yields one selected cell, so it tells whether
        /// anything is selected without counting.
        /// </summary>
        public bool Isxuanze()
        {
            if (SelectedCells != null)
            {
                foreach (DataGridCellInfo item in SelectedCells)
                {
                    return true;
                }
            }
            return false;
        }

   

        /// <summary>
        /// Pastes clipboard lines down the current column, one line per row, starting at the
        /// current item. The CSV branch runs when CSV data is present and uses only the first
        /// tab-separated field of each line; otherwise each whole line is the value. In both
        /// branches the text comes from Clipboard.GetText, Windows line ends become '\r' before the
        /// split, and the loop stops at the end of the items, the end of the lines or the new-item
        /// placeholder row.
        /// </summary>
        public void Zantie(Huanyuan huanyuan)
        {
            IDataObject data = Clipboard.GetDataObject();
            var g = data.GetFormats();
            if (data.GetDataPresent(DataFormats.CommaSeparatedValue))
            {
                DataGridCellInfo cell = this.CurrentCell;
                var clipboarUiElement = cell.Column;
                string vssClipBoard = Clipboard.GetText();
                // Example: "1\t2\r\n3\t4\r\n" becomes "1\t2\r3\t4\r" and splits into "1\t2",
                // "3\t4" and a trailing empty string.
                vssClipBoard = vssClipBoard.Replace("\r\n", "\r");
                char[] rowdim = { '\r' };
                string[] rows = vssClipBoard.Split(rowdim);
                var items = this.Items;
                Binding columnbind = (Binding)clipboarUiElement.ClipboardContentBinding;
                var indif = items.IndexOf(this.CurrentItem);
                var item = cell.Item;
                var type = item.GetType();
                // The property is looked up once on the current cell's item type and then used for
                // every pasted row.
                var property = type.GetProperty(columnbind.Path.Path);
                if (property == null) { return; }
                // The last split piece is never pasted here, which drops the empty string left by
                // a trailing line break; for the example above, "1" and "3" go to two items.
                var rowlenght = rows.Length - 1;
                for (int i = 0; indif + i < items.Count; i++)
                {
                    if (i >= rowlenght) { return; }
                    object obj = rows[i];
                    string[] row = ((string)obj).Split('\t');
                    item = items[indif + i];
                    if (item.ToString() == weibangdinghangzi) { return; }
                    obj = row[0];
                    // One conversion path is chosen. A combo box column maps the pasted display
                    // text to the Bianma of the first Xuanxiangbianma whose Xiang equals it, and
                    // keeps the text when none matches. A binding with a converter uses
                    // ConvertBack. Anything else goes through Tosuzi.
                    if (clipboarUiElement is DataGridComboBoxColumn)
                    {
                        DataGridComboBoxColumn column = (DataGridComboBoxColumn)clipboarUiElement;
                        var items1 = column.ItemsSource;
                        foreach (var item1 in items1)
                        {
                            Xuanxiangbianma xiang = item1 as Xuanxiangbianma;
                            if (xiang.Xiang == (string)obj)
                            {
                                obj = xiang.Bianma;
                                break;
                            }
                        }
                    }
                    else if (columnbind.Converter != null)
                    {

                        obj = columnbind.Converter.ConvertBack(obj, typeof(object), columnbind.ConverterParameter, columnbind.ConverterCulture);
                    }
                    else
                    {


                        obj = Tosuzi(property.PropertyType.Name, obj);

                        // A null from Tosuzi skips only this row, and the next line still goes to
                        // the next item.
                        if (obj == null) { continue; }
                    }
       
                    // The old value is read before the write so that it can be handed to
                    // huanyuan.Zi along with the new one.
                    var wvs = property.GetValue(item, null);
                    // Any exception from SetValue or Zi is swallowed, and the loop moves on to the
                    // next row.
                    try {
                        property.SetValue(item, obj, null);
                        huanyuan.Zi(item, property.Name, obj, wvs);
                    }
                    catch { }
                }
            }
            else if (data.GetDataPresent(DataFormats.Text))
            {
                DataGridCellInfo cell = this.CurrentCell;
                var clipboarUiElement = cell.Column;
                string vssClipBoard = Clipboard.GetText();
                vssClipBoard = vssClipBoard.Replace("\r\n", "\r");
                char[] rowdim = { '\r' };
                string[] rows = vssClipBoard.Split(rowdim);
                var items = this.Items;
                Binding columnbind = (Binding)clipboarUiElement.ClipboardContentBinding;
                var indif = items.IndexOf(this.CurrentItem);
                var item = cell.Item;
                var type = item.GetType();
                var property = type.GetProperty(columnbind.Path.Path);
                // As in the CSV branch, a missing property ends the paste before any row is
                // touched.
                if (property == null) { return; }
                // Unlike the CSV branch, every split piece is used here, so a trailing line break
                // gives a final empty string; for a String or numeric property Tosuzi turns it
                // into null, and that row is skipped.
                for (int i = 0; indif + i < items.Count; i++)
                {
                    if (i >= rows.Length) { return; }
                    object obj1 = items[indif + i];
                    if (obj1.ToString() == weibangdinghangzi) { return; }
                    // The whole line, tabs included, is the value here.
                    object obj = rows[i];
                 
                    if (clipboarUiElement is DataGridComboBoxColumn)
                    {
                        DataGridComboBoxColumn column = (DataGridComboBoxColumn)clipboarUiElement;
                        var items1 = column.ItemsSource;
                        foreach (var item1 in items1)
                        {
                            Xuanxiangbianma xiang = item1 as Xuanxiangbianma;
                            if (xiang.Xiang == (string)obj)
                            {
                                obj = xiang.Bianma;
                                break;
                            }
                        }
                    }
                    else if (columnbind.Converter != null)
                    {

                        obj = columnbind.Converter.ConvertBack(obj, typeof(object), columnbind.ConverterParameter, columnbind.ConverterCulture);
                    }
                    else
                    {
                        obj = Tosuzi(property.PropertyType.Name, obj);
                        if (obj == null) { continue; }
                    }
                    var wvs = property.GetValue(obj1, null);
                    try
                    {
                        property.SetValue(obj1, obj, null);
                        huanyuan.Zi(obj1, property.Name, obj, wvs);
                    }
                    catch { }

                }

            }
        }
        /// <summary>
        /// The lookup matches on the type's short name, so nullable or other numeric types return
        /// null and are not pasted. Text goes into a String property as it is, except an empty
        /// line, which is skipped as a number that fails conversion is.
        /// </summary>
        private object Tosuzi(string pripertyType,object suzi)
        {
            if (pripertyType == "String")
            {
                return (string)suzi == "" ? null : suzi;
            }
            if(pripertyType=="Double")
            {
                try { return Convert.ToDouble(suzi); } catch { return null; }
            }
            if(pripertyType=="Int32")
            {
                try { return Convert.ToInt32(suzi); } catch { return null; }
            }
            if (pripertyType == "Int64")
            {
                try { return Convert.ToInt64(suzi); } catch { return null; }
            }
            if (pripertyType == "Single")
            {
                try { return Convert.ToSingle(suzi); } catch { return null; }
            }
            if (pripertyType == "Int16")
            {
                // Out-of-range text fails the same way: "40000" for an Int16 property throws
                // OverflowException and gives null.
                try { return Convert.ToInt16(suzi); } catch { return null; }
            }
            return null;
        }
        /// <summary>
        /// Paste is offered only when there is a current cell whose column is not read-only; with
        /// no current cell the column is null and the answer is false.
        /// </summary>
        public bool CanZantie
        {
            get
            {
                if (this.Items != null)
                {
                    var cell = CurrentCell;
                    if (cell.Column != null && !cell.Column.IsReadOnly)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Column fill needs at least two selected cells, and only the first selected cell's column
        /// is checked for being editable.
        /// </summary>
        public bool CanLiexiangdeng
        {
            get
            {
                if (SelectedCells.Count > 1)
                {
                    if (!SelectedCells[0].Column.IsReadOnly) return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 选择的列对齐
        /// </summary>
        public DataGridColumn Liexiandeng()
        {
            var cell = SelectedCells[0];
            var column = cell.Column;
            var data = cell.Item;
            Binding dingd = (Binding)column.ClipboardContentBinding;
            PropertyInfo property = data.GetType().GetProperty(dingd.Path.Path);
            object obj = property.GetValue(data, null);
            foreach (DataGridCellInfo cell1 in SelectedCells)
            {
                if (cell1.Column == column && cell1.Item.ToString() != weibangdinghangzi)
                {
                    property.SetValue(cell1.Item, obj, null);
                }
            }
            return column;
        }
        /// <summary>
        /// 选择的列对齐
        /// </summary>
        public DataGridColumn Liexiandeng(Huanyuan huanyuan)
        {
            var cell = SelectedCells[0];
            var column = cell.Column;
            var data = cell.Item;
            Binding dingd = (Binding)column.ClipboardContentBinding;
            PropertyInfo property = data.GetType().GetProperty(dingd.Path.Path);
            object obj = property.GetValue(data,null);
            int shuliang = 0;
            foreach (DataGridCellInfo cell1 in SelectedCells)
            {
                if (cell1.Column == column && cell1.Item.ToString() != weibangdinghangzi)
                {
                    huanyuan.Zi(cell1.Item, property.Name, obj, property.GetValue(cell1.Item, null));
                    property.SetValue(cell1.Item, obj, null);
                    shuliang++;
                }
            }
            return column;
        }
 

        /// <summary>
        /// 使DataGrid失去焦点的时候取消显示选框的选择项
        /// </summary>
        void Dg_LostFocus(object sender, RoutedEventArgs e)
        {
            // The selection is kept while the pointer is over the grid, and is cleared only when
            // focus leaves with the pointer outside.
            if (this.IsMouseOver)
            {
                return;
            }
            this.UnselectAllCells();
        }
    }
}

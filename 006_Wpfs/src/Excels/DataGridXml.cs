/*
 * Builds a SpreadsheetML workbook from WPF DataGrids. Each Jiabiao call takes a snapshot of one
 * grid's visible columns as rows of strings, kept in biaoji. Sengcengwenjian later writes every
 * stored snapshot as a worksheet, in the order the tables were added. A cell's text comes from the
 * realised cell element when there is one, otherwise from the column binding's property, read by
 * reflection. Because the snapshots are strings, later edits to a grid do not change them.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;

namespace Wpfs.Excels
{
    /// <summary>
    /// Collects tables and writes them as one Excel 2003 SpreadsheetML (.xml) file, a worksheet a
    /// table.
    /// </summary>
    public class DataGridXml
    {
        /// <summary>
        /// SpreadsheetML namespace; every workbook element and ss attribute below is written in it.
        /// </summary>
        private const string Ss = "urn:schemas-microsoft-com:office:spreadsheet";
        /// <summary>
        /// One entry per added table, each a list of rows, each row an array of cell texts in
        /// visible column order.
        /// </summary>
        private readonly List<List<string[]>> biaoji = new List<List<string[]>>();

        public DataGridXml()
        {
        }

        /// <summary>
        /// Adds the visible columns of the table, with a header row when biaotou is true.
        /// </summary>
        public void Jiabiao(DataGrid biao, bool biaotou)
        {
            List<DataGridColumn> lieji = new List<DataGridColumn>();
            foreach (DataGridColumn lie in biao.Columns)
            {
                // Collapsed and Hidden columns are both skipped, so the header row and the data
                // rows have the same width.
                if (lie.Visibility == Visibility.Visible)
                {
                    lieji.Add(lie);
                }
            }
            List<string[]> hangji = new List<string[]>();
            if (biaotou)
            {
                hangji.Add(lieji.ConvertAll(l => l.Header == null ? "" : l.Header.ToString()).ToArray());
            }
            foreach (object shuju in biao.Items)
            {
                // The blank new-item placeholder that a grid shows when it allows adding rows is
                // not data and is skipped.
                if (shuju == CollectionView.NewItemPlaceholder)
                {
                    continue;
                }
                hangji.Add(lieji.ConvertAll(l => Danyuan(l, shuju)).ToArray());
            }
            biaoji.Add(hangji);
        }

        /// <summary>
        /// The cell's text: the realised cell's text, else the bound property through the
        /// column's converter.
        /// </summary>
        private static string Danyuan(DataGridColumn lie, object shuju)
        {
            // GetCellContent gives an element only for rows that have been generated, so rows not
            // realised fall through to the binding path below.
            FrameworkElement danyuan = lie.GetCellContent(shuju);
            if (danyuan is TextBlock)
            {
                return ((TextBlock)danyuan).Text;
            }
            if (danyuan is ComboBox)
            {
                return ((ComboBox)danyuan).Text;
            }
            Binding bind = lie is DataGridBoundColumn ? (lie as DataGridBoundColumn).Binding as Binding : null;
            if (bind == null || bind.Path == null)
            {
                return "";
            }
            // Only a plain property name on the item resolves; a dotted path finds no property and
            // gives an empty cell.
            PropertyInfo shuxing = shuju.GetType().GetProperty(bind.Path.Path);
            object zhi = shuxing == null ? null : shuxing.GetValue(shuju, null);
            // The converter runs only on non-null values; for example, a Doublezuanhua1 converter
            // turns 2.36 into "2.4".
            if (bind.Converter != null && zhi != null)
            {
                zhi = bind.Converter.Convert(zhi, typeof(string), bind.ConverterParameter, bind.ConverterCulture);
            }
            return zhi == null ? "" : zhi.ToString();
        }

        /// <summary>
        /// Asks for a path and writes the file with the author and title given.
        /// </summary>
        public void Sengcengwenjian(string zuozhe, string biaoti)
        {
            Microsoft.Win32.SaveFileDialog d = new Microsoft.Win32.SaveFileDialog();
            d.Filter = "Excel 2003 XML|*.xml";
            d.FileName = biaoti;
            // Cancelling the dialog writes nothing and keeps the collected tables.
            if (d.ShowDialog() != true)
            {
                return;
            }
            XmlWriterSettings sz = new XmlWriterSettings { Indent = true };
            using (XmlWriter x = XmlWriter.Create(d.FileName, sz))
            {
                // The mso-application processing instruction marks the .xml file as an Excel
                // workbook.
                x.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                x.WriteStartElement("Workbook", Ss);
                // Declares the ss prefix on the root so the namespaced attributes below are
                // written as ss:Name and ss:Type.
                x.WriteAttributeString("xmlns", "ss", null, Ss);
                x.WriteStartElement("DocumentProperties", "urn:schemas-microsoft-com:office:office");
                x.WriteElementString("Author", "urn:schemas-microsoft-com:office:office", zuozhe);
                x.WriteElementString("Title", "urn:schemas-microsoft-com:office:office", biaoti);
                x.WriteEndElement();
                for (int i = 0; i < biaoji.Count; i++)
                {
                    x.WriteStartElement("Worksheet", Ss);
                    // Sheets are named after the title plus a 1-based number: the title "Report"
                    // gives Report1, Report2 and so on.
                    x.WriteAttributeString("Name", Ss, biaoti + (i + 1));
                    x.WriteStartElement("Table", Ss);
                    foreach (string[] hang in biaoji[i])
                    {
                        x.WriteStartElement("Row", Ss);
                        foreach (string danyuan in hang)
                        {
                            x.WriteStartElement("Cell", Ss);
                            x.WriteStartElement("Data", Ss);
                            double sz1;
                            // Text that parses as a double under the current culture is typed
                            // Number, and anything else is typed String; empty cells and header
                            // text such as "Name" stay String.
                            x.WriteAttributeString("Type", Ss, double.TryParse(danyuan, out sz1) ? "Number" : "String");
                            x.WriteString(danyuan);
                            x.WriteEndElement();
                            x.WriteEndElement();
                        }
                        x.WriteEndElement();
                    }
                    x.WriteEndElement();
                    x.WriteEndElement();
                }
                x.WriteEndElement();
            }
        }
    }
}

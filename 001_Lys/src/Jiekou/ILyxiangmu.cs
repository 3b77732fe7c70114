using Lys.Dayins;
using System.Windows.Controls;

namespace Lys.Jiekou
{
    /// <summary>
    /// A project item with data, pages and printing.
    /// </summary>
    public interface ILyxiangmu
    {
        ILuyingsuju Suju { get; }
        /// <summary>
        /// Set when the data has changed since it was last saved.
        /// </summary>
        bool Issujugaibian { get; set; }
        /// <summary>
        /// The tab control that holds this item's pages.
        /// </summary>
        TabControl Yeji { get; set; }
        void Setzuangtai(Zuangtai zuangtai);
        string Suoming { get; }
        /// <summary>
        /// Prints into the shared A4 layout. quanbu asks for all pages instead of the current one.
        /// </summary>
        void Dayin(A4dayin dayin, bool quanbu);
        /// <summary>
        /// The item's commands, shown by the shell while the item is selected.
        /// </summary>
        Menu Menu { get; }
    }
}

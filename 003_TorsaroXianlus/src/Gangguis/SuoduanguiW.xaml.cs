/*
 * Shows two data grids, and in selection mode records the row the user picks. That row is stored
 * in the shared Suoduangui.selectedValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torsaro.Xianlus.Gangguis
{
    /// <summary>
    /// SuoduanguiW.xaml 的交互逻辑
    /// </summary>
    public partial class SuoduanguiW : Window
    {
        public SuoduanguiW()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The selection-mode constructor first clears the shared value, so a row picked in an
        /// earlier window cannot be taken as this window's result.
        /// </summary>
        internal SuoduanguiW( bool xuanze )
        {
            InitializeComponent( );
            isxuanze = xuanze;
            if ( isxuanze )
            {
                Suoduangui.selectedValue = null;
                // Both grids feed one handler, which takes the row picked in whichever grid fired
                // the event.
                biao.SelectionChanged += new SelectionChangedEventHandler( biao_SelectionChanged );
                biao1.SelectionChanged += new SelectionChangedEventHandler( biao_SelectionChanged );
            }
        }
        /// <summary>
        /// The dialog result is true only in selection mode with a row picked. The parameterless
        /// constructor never sets isxuanze, so a window built with it always reports false.
        /// </summary>
        private void Button_Click( object sender , RoutedEventArgs e )
        {
            if ( Suoduangui.selectedValue == null || !isxuanze )
                DialogResult = false;
            else
                DialogResult = true;
            Close( );
        }
        private void biao_SelectionChanged( object sender , SelectionChangedEventArgs e )
        {
            DataGrid dg = ( DataGrid )sender;
            // SelectedIndex is -1 when a grid's selection is cleared. Returning here keeps the
            // last row picked instead of resetting the shared value to null.
            if ( dg.SelectedIndex < 0 )
                return;
            Suoduangui.selectedValue = dg.SelectedItem;
        }
        private bool isxuanze;
    }
}

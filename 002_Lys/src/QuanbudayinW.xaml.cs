/*
 * A modal dialog that shows three check boxes and reports each one's state through a read-only
 * flag. The confirm button sets DialogResult to true, which closes the window and makes ShowDialog
 * return true.
 */
using System.Windows;

namespace Lys
{

    public partial class QuanbudayinW : Window
    {

        internal QuanbudayinW()
        {
            this.InitializeComponent();
        }

        internal bool Dandu
        {
            get
            {
                // IsChecked is a nullable bool, so comparing it to true turns both unchecked and
                // indeterminate (null) into false.
                return (this.danduc.IsChecked == true);
            }
        }

        internal bool Suojian
        {
            get
            {
                return (this.suojianc.IsChecked == true);
            }
        }

        internal bool Xiangmuming
        {
            get
            {
                return (this.xiangmuming.IsChecked == true);
            }
        }

        private void Queding_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}

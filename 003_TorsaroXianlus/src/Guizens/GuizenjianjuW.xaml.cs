/*
 * Code-behind for a window whose only logic, besides loading its XAML, is a button click handler
 * that closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torsaro.Xianlus.Guizens
{
    /// <summary>
    /// GuizenjianjuW.xaml 的交互逻辑
    /// </summary>
    public partial class GuizenjianjuW : Window
    {
        public GuizenjianjuW()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

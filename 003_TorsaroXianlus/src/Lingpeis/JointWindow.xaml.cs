/*
 * Shows exactly one of three panels (FastenerPanel, tantiao or cakoujian), chosen by which of two
 * radio buttons is checked, and closes when the button is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torsaro.Xianlus.Lingpeis
{
    /// <summary>
    /// JointWindow.xaml 的交互逻辑
    /// </summary>
    public partial class JointWindow : Window
    {
        public JointWindow()
        {
            InitializeComponent();
            // Checked and Unchecked both go to the same handler, so the panels are re-evaluated on
            // every toggle of either button.
            FastenerRadio.Checked += this.RadioButton_Checked;
            FastenerRadio.Unchecked += this.RadioButton_Checked;
            tantiaoR.Checked += this.RadioButton_Checked;
            tantiaoR.Unchecked += this.RadioButton_Checked;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so comparing it with true treats null as unchecked.
            // FastenerRadio takes priority over tantiaoR, and cakoujian shows whenever neither is
            // checked. Hidden keeps each panel's layout space, unlike Collapsed.
            if (FastenerRadio.IsChecked == true)
            {
                FastenerPanel.Visibility = Visibility.Visible;
                tantiao.Visibility = Visibility.Hidden;
                cakoujian.Visibility = Visibility.Hidden;

            }
            else
            {
                if (tantiaoR.IsChecked == true)
                {
                    FastenerPanel.Visibility = Visibility.Hidden;
                    tantiao.Visibility = Visibility.Visible;
                    cakoujian.Visibility = Visibility.Hidden;

                }
                else
                {
                    FastenerPanel.Visibility = Visibility.Hidden;
                    tantiao.Visibility = Visibility.Hidden;
                    cakoujian.Visibility = Visibility.Visible;

                }
            }
        }
    }
}

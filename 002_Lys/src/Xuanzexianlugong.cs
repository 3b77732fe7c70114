/*
 * Shows a Lyji collection in a dialog and closes it with DialogResult true on confirm. Xuanze
 * holds two shared static fields that this file only declares.
 */
namespace Lys
{
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Controls;

	static class Xuanze
    {
        internal static string jiexuan = "";
        internal static int xiangxuan = 0;
    }
    /// <summary>
    /// Xuanzexianlugong.xaml 的交互逻辑
    /// </summary>
    public partial class XuanzexianlugongW : Window
    {
        internal XuanzexianlugongW(Lyji sujuji)
        {
            this.InitializeComponent();
            biao.ItemsSource = sujuji;
        }
        private void quding_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult throws InvalidOperationException unless the window was opened
            // with ShowDialog.
            this.DialogResult = true;
            this.Close();
        }
    }
}

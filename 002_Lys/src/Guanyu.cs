/*
 * Shows a window whose label text depends on Xinxi's registration flag, displays Xinxi's request
 * code, and lists IXiangmusili items filtered by the tree selection. The full item set is loaded
 * once in the constructor by Cengxuji.Jiedianjiaming and kept in xiangmuji. xiangmusiliji holds
 * the visible subset and is the list's ItemsSource, so clearing and refilling it redraws the list.
 * Picking a tree node rebuilds that subset, and picking a list item shows its Suoming text.
 */
namespace Lys
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Collections.ObjectModel;
    using Lys.Jiekou;

    /// <summary>
    /// Guanyu.xaml 的交互逻辑
    /// </summary>
    public partial class Guanyu : Window
    {
        private Collection<IXiangmusili> xiangmuji;
        private ObservableCollection<IXiangmusili> xiangmusiliji = new ObservableCollection<IXiangmusili>();
        public Guanyu()
        {
            this.InitializeComponent();
            // First access to Xinxi runs its static constructor, which may throw before the window
            // finishes building.
            if (Xinxi.R())
            {
                zucebiaoji.Content = "已注册";
            }
            else
            {
                zucebiaoji.Content = "注册";
            }
            senqingma.Text = Xinxi.Senqingma();
            // The list is bound before it is filled, so each later Add shows up in the view.
            xiangmubiao.ItemsSource = xiangmusiliji;
            xiangmuji = Cengxuji.Jiedianjiaming(jiedian);
            foreach (TreeViewItem t in jiedian.Items)
                t.IsExpanded = true;
            foreach (IXiangmusili x in xiangmuji) xiangmusiliji.Add(x);
            // Selecting index 0 raises xiangmubiao_SelectionChanged, which fills suoming for the
            // first item.
            xiangmubiao.SelectedIndex = 0;
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.xiangmusiliji.Clear();
            TreeViewItem t = jiedian.SelectedItem as TreeViewItem;
            string lujing = (string)t.Header;
            // Walks up to the root and joins headers with backslashes, so node "B" under "A" gives
            // "A\B"; every header must be a string or the cast throws.
            while ((t.Parent) is TreeViewItem)
            {
                t = (t.Parent) as TreeViewItem;
                lujing = (string)t.Header + "\\" + lujing;
            }
            foreach (IXiangmusili x in xiangmuji)
                if (x.Lujing.Contains(lujing)) xiangmusiliji.Add(x);
        }

        private void xiangmubiao_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            IXiangmusili x = (IXiangmusili)((ListView)sender).SelectedItem;
            // SelectedItem becomes null when the tree handler clears the list, which is why the
            // text is emptied.
            if (x != null)
            {
                suoming.Text = x.Suoming;
            }
            else
                suoming.Text = "";
        }

        private void zucebiaoji_Click(object sender, RoutedEventArgs e)
        {
            // Opens a fixed web address through the shell's default handler.
            Process.Start(new ProcessStartInfo("http://www.sharebank.net.cn/soft/soft_view.php?id=50622") { UseShellExecute = true });
        }
    }
}

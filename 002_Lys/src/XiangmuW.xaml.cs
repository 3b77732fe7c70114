/*
 * A dialog for picking one item from the Cengxuji catalogue and giving it a name. On construction,
 * the catalogue's backslash-separated Lujing paths are merged into a tree of nodes. The list view
 * is bound to a static observable collection that lives on across dialog instances. Three filters
 * refill that shared collection from the full catalogue: selecting a tree node (substring match on
 * Lujing), clicking a group label (Fenlei equal to the label's tag) and typing in the search box
 * (substring match on Ming). Picking a list entry sets the selection and fills the name box. The
 * confirm command is enabled only when there is a selection and a non-empty name.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lys
{
    using Jiekou;

    public partial class XiangmuW : Window
    {
        /// <summary>
        /// Confirm command, bound in the constructor to quedingzixing for executing and to
        /// quedingtingzi for enabling.
        /// </summary>
        public static RoutedUICommand MQueding = new RoutedUICommand("确定", "MQueding", typeof(XiangmuW));


        /// <summary>
        /// Static, so the last picked function group survives across dialog instances; clicking the
        /// same group again in a new dialog does not refill the list. It starts at -1, which no
        /// group's tag (0-3) has, so the first click on any group filters.
        /// </summary>
        private static int zuoyongsu = -1;

        /// <summary>
        /// The filtered list shown by xiangmubiao. It is static and filled only once, so a reopened
        /// dialog shows whatever the last filter left in it, not the full catalogue.
        /// </summary>
        private static ObservableCollection<IXiangmusili> xiangmusiliji;

        /// <summary>
        /// The full catalogue, taken from Cengxuji.Jiedianjiaming. Every filter reads from it and
        /// writes into xiangmusiliji.
        /// </summary>
        private Collection<IXiangmusili> xiangmuji;

        /// <summary>
        /// The current pick. The selection handler returns early on a null item, so clearing the
        /// list during filtering keeps the last non-null pick here.
        /// </summary>
        private IXiangmusili xuanxiang;

        internal XiangmuW()
        {
            this.InitializeComponent();

            this.CommandBindings.Add(new CommandBinding(MQueding, quedingzixing, quedingtingzi));
            // Builds the tree nodes from the catalogue paths. Existing headers are reused rather
            // than duplicated.
            this.xiangmuji = Cengxuji.Jiedianjiaming(this.jiedian);

            // Only the top-level nodes are expanded; deeper nodes stay collapsed.
            foreach (TreeViewItem item in this.jiedian.Items)
            {
                item.IsExpanded = true;
            }
            // The shared list is filled only for the first dialog opened. Later instances keep its
            // existing, possibly filtered, contents.
            if (xiangmusiliji == null)
            {
                xiangmusiliji = new ObservableCollection<IXiangmusili>();
                foreach (IXiangmusili a in this.xiangmuji)
                {
                    xiangmusiliji.Add(a);
                }
            }
            this.xiangmubiao.ItemsSource = XiangmuW.xiangmusiliji;
            // Restores the list position from Xuanze.xiangxuan. When this selects an entry,
            // SelectionChanged seeds xuanxiang and the name box.
            this.xiangmubiao.SelectedIndex = Xuanze.xiangxuan;
        }

        private void quedingzixing(object sender, ExecutedRoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void quedingtingzi(object sender, CanExecuteRoutedEventArgs e)
        {
            // Confirm is allowed only with a selected item and a non-empty name.
            e.CanExecute = this.xuanxiang != null && !string.IsNullOrEmpty(this.xiangmuming.Text);
        }

        internal IXiangmusili Xuanxiang
        {
            get
            {
                return this.xuanxiang;
            }
        }

        internal string Ming
        {
            get
            {
                return this.xiangmuming.Text;
            }
        }


        /// <summary>
        /// Rebuilds the selected node's full path by walking up through its TreeViewItem parents.
        /// It then keeps the catalogue items whose Lujing contains that path.
        /// </summary>
        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            XiangmuW.xiangmusiliji.Clear();
            // Reset so that the next group click refilters, even if it is the same group as
            // before.
            XiangmuW.zuoyongsu = -1;
            TreeViewItem tvi = this.jiedian.SelectedItem as TreeViewItem;
            string xz = (string)tvi.Header;
            // For node C under B under A, xz ends as A\B\C. Because Contains is used, a path
            // X\A\B\C also matches.
            while (tvi.Parent is TreeViewItem)
            {
                tvi = tvi.Parent as TreeViewItem;
                xz = (string)tvi.Header + "\\" + xz;
            }

            foreach (IXiangmusili u in this.xiangmuji)
            {
                if (u.Lujing.Contains(xz))
                {
                    XiangmuW.xiangmusiliji.Add(u);
                }
            }

            // Selecting the first match fires SelectionChanged, which updates the description and
            // possibly the name.
            this.xiangmubiao.SelectedIndex = 0;
        }

        private void xiangmubiao_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null whenever a filter clears the list.
            IXiangmusili s = (IXiangmusili)((ListView)sender).SelectedItem;
            if (s == null)
            {
                this.suoming.Text = "";
                return;
            }
            // Overwrite the name box only if nothing was picked yet, the box is empty, or it still
            // shows the previous item's Ming. Example: pick A and the box shows A; pick B and it
            // shows B. If the user had typed "x", picking B leaves "x".
            if (this.xuanxiang == null || this.xiangmuming.Text == this.xuanxiang.Ming
                || string.IsNullOrEmpty(this.xiangmuming.Text))
            {
                xuanxiang = s;
                this.xiangmuming.Text = this.xuanxiang.Ming;
            }
            else
            {
                this.xuanxiang = s;
            } 
            this.suoming.Text = this.xuanxiang.Suoming;
        }

        private void xiangmu_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock tb = sender as TextBlock;
            // The Tag comes in as a string and is parsed as the group number; a non-numeric tag
            // throws FormatException.
            int fenzu = int.Parse((string)tb.Tag);

            // Clicking the group already applied does nothing and keeps the current list.
            if (XiangmuW.zuoyongsu != fenzu)
            {
                zuoyongsu = fenzu;
                XiangmuW.xiangmusiliji.Clear();

                foreach (IXiangmusili u in this.xiangmuji)
                {
                    if (u.Fenlei == zuoyongsu)
                    {
                        XiangmuW.xiangmusiliji.Add(u);
                    }
                }
            }

        }

        private void fenlei_Click(object sender, RoutedEventArgs e)
        {
            // The button caption doubles as the state. It is compared with one fixed caption to
            // pick the direction of the switch, then swapped on each click.
            if (this.fenlei.Content.Equals("部位"))
            {
                this.jiedian.Visibility = Visibility.Hidden;
                this.zuoyong.Visibility = Visibility.Visible;
                this.fenlei.Content = "作用";
            }
            else
            {
                this.jiedian.Visibility = Visibility.Visible;
                this.zuoyong.Visibility = Visibility.Hidden;
                this.fenlei.Content = "部位";
            }
        }

        private void quanbu_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the search text fires sousuo_TextChanged. Contains with an empty string
            // matches every item, so the full catalogue is restored.
            this.sousuo.Text = "";
        }

        private void sousuo_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            XiangmuW.xiangmusiliji.Clear();
            // Reset so that a later group click refilters.
            XiangmuW.zuoyongsu = -1;
            foreach (IXiangmusili u in this.xiangmuji)
            {
                if (u.Ming.Contains(this.sousuo.Text))
                {
                    XiangmuW.xiangmusiliji.Add(u);
                }
            }
        }
    }

    /// <summary>
    /// Holds a static catalogue of items, gathered once from four providers.
    /// </summary>
    internal sealed class Cengxuji
    {

        private static Collection<IXiangmusili> xiangmuji;

        /// <summary>
        /// The providers load in a fixed order. Each one is wrapped so that an exception from one
        /// provider leaves the others' items in the collection.
        /// </summary>
        static Cengxuji()
        {
            Cengxuji.xiangmuji = new Collection<IXiangmusili>();

            Jiaxlyhsili(Cengxuji.xiangmuji);
            Jiaxlkssili(Cengxuji.xiangmuji);
            Jiaxlxjsili(Cengxuji.xiangmuji);
            Jiaxlsili(Cengxuji.xiangmuji);
        }

        /// <summary>
        /// Returns the Ming of the first item whose Leiming equals leixing, or null when none
        /// matches. Xulie treats null as an entry that cannot be selected.
        /// </summary>
        public static string Ming(string leixing)
        {
            foreach (IXiangmusili u in Cengxuji.xiangmuji)
            {
                if (u.Leiming == leixing)
                {
                    return u.Ming;
                }
            }
            return null;
        }

        /// <summary>
        /// The empty catch swallows any exception raised while calling this provider, including one
        /// raised on entering jiaxlyhsili, because that method is the one that references the
        /// provider type.
        /// </summary>
        private static void Jiaxlyhsili(Collection<IXiangmusili> xiangmusiliji)
        {
            try
            {
                jiaxlyhsili(xiangmusiliji);
            }
            catch { }
        }

        private static void Jiaxlkssili(Collection<IXiangmusili> xiangmusiliji)
        {
            try
            {
                jiaxlkssili(xiangmusiliji);
            }
            catch { }
        }

        private static void Jiaxlxjsili(Collection<IXiangmusili> xiangmusiliji)
        {
            try
            {
                jiaxlxjsili(xiangmusiliji);
            }
            catch { }
        }

        private static void Jiaxlsili(Collection<IXiangmusili> xiangmusiliji)
        {
            try
            {
                jiaxlsili(xiangmusiliji);
            }
            catch { }
        }

        /// <summary>
        /// Merges each item's Lujing into the given tree, one node per path segment. It returns the
        /// shared static collection itself.
        /// </summary>
        internal static Collection<IXiangmusili> Jiedianjiaming(TreeView jiedian)
        {
            foreach (IXiangmusili u in Cengxuji.xiangmuji)
            {
                // For example, A\B and A\C produce one A node with children B and C.
                string[] zifuzu = u.Lujing.Split('\\');
                Jiansuoming(jiedian.Items, zifuzu, 0);
            }
            return Cengxuji.xiangmuji;
        }

        /// <summary>
        /// Recursive step: finds or creates the child whose header equals segment suoyin, then
        /// descends until the last segment is placed.
        /// </summary>
        private static void Jiansuoming(ItemCollection su, string[] zifuzu, int suoyin)
        {
            bool bn = false;
            string n = zifuzu[suoyin];
            TreeViewItem tz = null;

            // The loop does not break, so if headers are duplicated the last matching node is
            // used.
            foreach (TreeViewItem i in su)
            {
                if ((string)i.Header == n)
                {
                    bn = true;
                    tz = i;
                }
            }
            if (!bn)
            {
                tz = new TreeViewItem();
                // The segment text is used as the node header.
                tz.Header = n;
                su.Add(tz);
            }
            if (suoyin + 1 < zifuzu.Length)
            {
                Jiansuoming(tz.Items, zifuzu, suoyin + 1);
            }
        }

        /// <summary>
        /// Reads the three provider names, each inside its own try so that one failure does not
        /// stop the rest. The values are discarded; the reads only make the provider types load and
        /// initialize.
        /// </summary>
        internal static void Jiansuocengxuming()
        {
            try
            {
                string x = Cengxuji.Jisuanming;
            }
            catch { }
            try
            {
                string x = Cengxuji.Kanseming;
            }
            catch { }
            try
            {
                string x = Cengxuji.Xunjianming;
            }
            catch { }
        }

        private static void jiaxlyhsili(Collection<IXiangmusili> xiangmusiliji)
        {
            Torsaro.Xianlus.Xlyhs.Xlyh.Cengxuxiangmu.Getsiliji(xiangmusiliji);
        }

        private static void jiaxlkssili(Collection<IXiangmusili> xiangmusiliji)
        {
            Torsaro.Xianlus.Xlkss.Xlks.Cengxuxiangmu.Getsiliji(xiangmusiliji);
        }

        private static void jiaxlxjsili(Collection<IXiangmusili> xiangmusiliji)
        {
            Torsaro.Xianlus.Xlxjs.Xlxj.Cengxuxiangmu.Getsiliji(xiangmusiliji);
        }

        private static void jiaxlsili(Collection<IXiangmusili> xiangmusiliji)
        {
            Torsaro.Xianlus.Xls.Xl.Cengxuxiangmu.Getsiliji(xiangmusiliji);
        }

        private static string Xunjianming
        {
            get
            {
                return Torsaro.Xianlus.Xlxjs.Xlxj.Cengxuxiangmu.Ming;
            }

        }

        private static string Jisuanming
        {
            get
            {
                return Torsaro.Xianlus.Xlyhs.Xlyh.Cengxuxiangmu.Ming;
            }

        }
        private static string Kanseming
        {
            get
            {
                return Torsaro.Xianlus.Xlkss.Xlks.Cengxuxiangmu.Ming;
            }

        }
    }
}

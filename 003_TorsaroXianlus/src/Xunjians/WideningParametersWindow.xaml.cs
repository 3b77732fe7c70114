/*
 * Edits a copy of an EnhancementSet in a dialog. The constructor keeps the original and binds a
 * copy from Get as the DataContext. CurrentParameters returns that edited copy, and the reset
 * button swaps in a fresh copy of the original. When a binding writes Sudu, Xian, R or Biaozuen
 * back to the data, RefreshCore is called on the copy.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;

namespace Torsaro.Xianlus.Xunjians
{
    /// <summary>
    /// WideningParametersWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WideningParametersWindow : System.Windows.Window
    {
        public WideningParametersWindow( EnhancementSet @set )
        {
            InitializeComponent();
            this.SourceUpdated += this.QuxianzuangweiW_SourceUpdated;
            this.@set = @set;
            // The window binds to a copy, so edits never touch the object the caller passed in.
            // The caller reads the result from CurrentParameters.
            Setsuju( (EnhancementSet)@set.Get() );
        }

        public EnhancementSet CurrentParameters
        {
            get
            {
                return (EnhancementSet)this.DataContext;
            }
        }
        private void Setsuju( EnhancementSet suju )
        {
            this.DataContext = suju;
        }
        /// <summary>
        /// WPF raises SourceUpdated only for bindings with NotifyOnSourceUpdated set, and it
        /// identifies the changed value by the binding's path string. Renaming a bound property
        /// therefore silently stops the refresh.
        /// </summary>
        private void QuxianzuangweiW_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            FrameworkElement fme = (FrameworkElement)e.TargetObject;
            BindingExpression exp = fme.GetBindingExpression(e.Property);
            string ppath = exp.ParentBinding.Path.Path;

            if (ppath == "Sudu"
                || ppath == "Xian"
                || ppath == "R" )
            {
                ( (EnhancementSet)this.DataContext ).RefreshCore( );
            }
            else if ( ppath == "Biaozuen" )
            {
                ( (EnhancementSet)this.DataContext ).RefreshCore( );
            }
        }
        #region 事件处理函数
        private void guanbi_Click( object sender, RoutedEventArgs e )
        {
            this.DialogResult = false;
            this.Close();
        }
        private void huanyuan_Click( object sender, RoutedEventArgs e )
        {
            // Discards all edits by binding a new copy of the original; the original itself is
            // never changed.
            this.Setsuju( (EnhancementSet)@set.Get() );
        }
        private void queding_Click( object sender, RoutedEventArgs e )
        {
            // Setting DialogResult on a window shown with ShowDialog closes it, so no Close call
            // is needed here.
            this.DialogResult = true;
        }
        #endregion

        private EnhancementSet @set;
    }
}

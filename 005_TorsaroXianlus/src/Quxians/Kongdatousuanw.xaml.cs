/*
 * Window for computing 空头 and 搭头 from curve radius, new and old rail head widths, gap, spacing and
 * rail group length, all held in one Kongdatou shared by every window. Edits arriving through
 * bindings, and values set by helper dialogs for the gap and the two head widths, are recorded in
 * a Huanyuan history that the Undo and Redo commands walk. The calculate button marks the data as
 * calculated, and only then does closing return true to the caller. Print builds a separate grid
 * of the inputs and the shown results and hands it to an A4 print helper.
 */
using System;
using System.IO;
using System.Windows.Input;
using Wpfs.Cs;
using Wpfs.Huanyuans;
using Torsaro.Xianlus.Gangguis;
using Lys;

namespace Torsaro.Xianlus.Quxians {
    /// <summary>
    /// KongdatouW.xaml 的交互逻辑
    /// </summary>
    public partial class KongdatouW : System.Windows.Window {

        /// <summary>
        /// One Kongdatou is shared by every KongdatouW, so values entered in one window are still
        /// there when the next one opens; Setsuju clears only Isjisuan and starts a fresh undo
        /// history.
        /// </summary>
        private static Kongdatou suju=new Kongdatou();
        /// <summary>
        /// Null until Setsuju runs, so Setsuju must stay in the constructor before any Undo or Redo
        /// CanExecute query reaches this field.
        /// </summary>
        private Huanyuan huanyuan;

        internal KongdatouW() {
            InitializeComponent();
            // SourceUpdated bubbles up from bound controls, so this one window handler records
            // edits from every binding that raises it.
            this.SourceUpdated+=new EventHandler<System.Windows.Data.DataTransferEventArgs>(KongdatouW_SourceUpdated);
            // Print, Undo and Redo are standard application commands, so any menu item, button or
            // key gesture using them reaches these handlers.
            CommandBinding btulc=new CommandBinding(System.Windows.Input.ApplicationCommands.Print);
            btulc.Executed+=new ExecutedRoutedEventHandler(mdayin);
            this.CommandBindings.Add(btulc);
            btulc=new CommandBinding(System.Windows.Input.ApplicationCommands.Undo,
                Undo_Executed,Undo_CanExecute);
            this.CommandBindings.Add(btulc);
            btulc=new CommandBinding(System.Windows.Input.ApplicationCommands.Redo,
                Redo_Executed,Redo_CanExecute);
            this.CommandBindings.Add(btulc);
            Setsuju(suju);

        }
        #region 命令
        /// <summary>
        /// Builds a print-only layout instead of printing the window itself: a Grid holding an
        /// input group and a result group, filled from Suju and from the result text boxes at the
        /// moment of printing.
        /// </summary>
        private void mdayin(object sender,ExecutedRoutedEventArgs e) {
            Lys.Dayins.A4dayin dys=new Lys.Dayins.A4dayin();
            System.Windows.Controls.Grid liu=new System.Windows.Controls.Grid();
            dys.Jiayuansu(80,80,liu);
            liu.Width=this.ActualWidth;
            System.Windows.Controls.RowDefinition hang=new System.Windows.Controls.RowDefinition();
            hang.Height=new System.Windows.GridLength(153);
            liu.RowDefinitions.Add(hang);
            hang=new System.Windows.Controls.RowDefinition();
            hang.Height=new System.Windows.GridLength(65);
            liu.RowDefinitions.Add(hang);
            System.Windows.Controls.GroupBox zu=new System.Windows.Controls.GroupBox();
            zu.Header="已知";
            zu.Margin=new System.Windows.Thickness(3);
            liu.Children.Add(zu);
            System.Windows.Controls.Grid zu1=new System.Windows.Controls.Grid();
            zu.Content=zu1;
            // Six equal rows, one per known input, beside a label column 90 wide, with the value
            // column taking the rest.
            zu1.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
            zu1.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
            zu1.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
            zu1.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
            zu1.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
            zu1.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
            System.Windows.Controls.ColumnDefinition lei=new System.Windows.Controls.ColumnDefinition();
            lei.Width=new System.Windows.GridLength(90);
            zu1.ColumnDefinitions.Add(lei);
            zu1.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
            System.Windows.Controls.TextBlock kuai=new System.Windows.Controls.TextBlock();
            kuai.Text="曲线半径(m)";
            kuai.VerticalAlignment=System.Windows.VerticalAlignment.Center;
            zu1.Children.Add(kuai);
            kuai=new System.Windows.Controls.TextBlock();
            kuai.Text="新轨头宽(mm)";
            kuai.VerticalAlignment=System.Windows.VerticalAlignment.Center;
            System.Windows.Controls.Grid.SetRow(kuai,1);
            zu1.Children.Add(kuai);
            kuai=new System.Windows.Controls.TextBlock();
            kuai.Text="旧轨头宽(mm)";
            kuai.VerticalAlignment=System.Windows.VerticalAlignment.Center;
            System.Windows.Controls.Grid.SetRow(kuai,2);
            zu1.Children.Add(kuai);
            kuai=new System.Windows.Controls.TextBlock();
            kuai.Text="轨缝(mm)";
            kuai.VerticalAlignment=System.Windows.VerticalAlignment.Center;
            System.Windows.Controls.Grid.SetRow(kuai,3);
            zu1.Children.Add(kuai);
            kuai=new System.Windows.Controls.TextBlock();
            kuai.Text="新旧轨间距(mm)";
            kuai.VerticalAlignment=System.Windows.VerticalAlignment.Center;
            System.Windows.Controls.Grid.SetRow(kuai,4);
            zu1.Children.Add(kuai);
            kuai=new System.Windows.Controls.TextBlock();
            kuai.Text="轨组长(m)";
            kuai.VerticalAlignment=System.Windows.VerticalAlignment.Center;
            System.Windows.Controls.Grid.SetRow(kuai,5);
            zu1.Children.Add(kuai);
            System.Windows.Controls.TextBox kuai1=new System.Windows.Controls.TextBox();
            // The text boxes are added in a different order from the labels, but each SetRow
            // places it beside its label: radius row 0, new and old head width rows 1 and 2, gap
            // 3, spacing 4, group length 5. Values are written with ToString, so they print in the
            // current culture's number format.
            kuai1.Text=Suju.Quxianbanjing.ToString();
            kuai1.Height=20;
            kuai1.VerticalAlignment=System.Windows.VerticalAlignment.Center;
            System.Windows.Controls.Grid.SetColumn(kuai1,1);
            zu1.Children.Add(kuai1);
            kuai1=new System.Windows.Controls.TextBox();
            kuai1.Text=Suju.Guifeng.ToString();
            kuai1.Height=20;
            kuai1.VerticalAlignment=System.Windows.VerticalAlignment.Center;
            System.Windows.Controls.Grid.SetColumn(kuai1,1);
            System.Windows.Controls.Grid.SetRow(kuai1,3);
            zu1.Children.Add(kuai1);
            kuai1=new System.Windows.Controls.TextBox();
            kuai1.Text=Suju.Xinjiuguijiange.ToString();
            kuai1.Height=20;
            kuai1.VerticalAlignment=System.Windows.VerticalAlignment.Center;
            System.Windows.Controls.Grid.SetColumn(kuai1,1);
            System.Windows.Controls.Grid.SetRow(kuai1,4);
            zu1.Children.Add(kuai1);
            kuai1=new System.Windows.Controls.TextBox();
            kuai1.Text=Suju.Guizucang.ToString();
            kuai1.Height=20;
            kuai1.VerticalAlignment=System.Windows.VerticalAlignment.Center;
            System.Windows.Controls.Grid.SetColumn(kuai1,1);
            System.Windows.Controls.Grid.SetRow(kuai1,5);
            zu1.Children.Add(kuai1);
            kuai1=new System.Windows.Controls.TextBox();
            kuai1.Text=Suju.Xinguitoukuan.ToString();
            kuai1.Height=20;
            kuai1.VerticalAlignment=System.Windows.VerticalAlignment.Center;
            System.Windows.Controls.Grid.SetColumn(kuai1,1);
            System.Windows.Controls.Grid.SetRow(kuai1,1);
            zu1.Children.Add(kuai1);
            kuai1=new System.Windows.Controls.TextBox();
            kuai1.Text=Suju.Jiuguitoukuan.ToString();
            kuai1.Height=20;
            kuai1.VerticalAlignment=System.Windows.VerticalAlignment.Center;
            System.Windows.Controls.Grid.SetColumn(kuai1,1);
            System.Windows.Controls.Grid.SetRow(kuai1,2);
            zu1.Children.Add(kuai1);
            // Second group: the two result labels with their values in the column beside them.
            zu=new System.Windows.Controls.GroupBox();
            zu.Header="计算";
            zu.Margin=new System.Windows.Thickness(3);
            System.Windows.Controls.Grid.SetRow(zu,2);
            liu.Children.Add(zu);
            zu1=new System.Windows.Controls.Grid();
            zu.Content=zu1;
            lei=new System.Windows.Controls.ColumnDefinition();
            lei.Width=new System.Windows.GridLength(90);
            zu1.ColumnDefinitions.Add(lei);
            zu1.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
            zu1.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
            zu1.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
            kuai=new System.Windows.Controls.TextBlock();
            kuai.Text="空头(mm)";
            kuai.VerticalAlignment=System.Windows.VerticalAlignment.Center;
            zu1.Children.Add(kuai);
            kuai=new System.Windows.Controls.TextBlock();
            kuai.Text="搭头(mm)";
            kuai.VerticalAlignment=System.Windows.VerticalAlignment.Center;
            System.Windows.Controls.Grid.SetRow(kuai,1);
            zu1.Children.Add(kuai);
            // A value cell is added only when the on-screen box has text, so printing before
            // calculating leaves the result labels with no values.
            if(kongtouzi.Text!="" && kongtouzi.Text!=null) {
                kuai=new System.Windows.Controls.TextBlock();
                kuai.Text=kongtouzi.Text;
                kuai.VerticalAlignment=System.Windows.VerticalAlignment.Center;
                System.Windows.Controls.Grid.SetColumn(kuai,1);
                zu1.Children.Add(kuai);
            }
            if(datouzi.Text!="" && datouzi.Text!=null) {
                kuai=new System.Windows.Controls.TextBlock();
                kuai.Text=datouzi.Text;
                kuai.VerticalAlignment=System.Windows.VerticalAlignment.Center;
                System.Windows.Controls.Grid.SetColumn(kuai,1);
                System.Windows.Controls.Grid.SetRow(kuai,1);
                zu1.Children.Add(kuai);
            }
            dys.Dayin();
        }
        /// <summary>
        /// Undo is enabled only while the history reports a step to go back to; Redo likewise uses
        /// Isqianjin.
        /// </summary>
        private void Undo_CanExecute(object sender,CanExecuteRoutedEventArgs e) {
            e.CanExecute=huanyuan.Ishoutui;
        }
        private void Undo_Executed(object sender,ExecutedRoutedEventArgs e) {
            huanyuan.Houtui();
        }
        private void Redo_CanExecute(object sender,CanExecuteRoutedEventArgs e) {
            e.CanExecute=huanyuan.Isqianjin;
        }
        private void Redo_Executed(object sender,ExecutedRoutedEventArgs e) {
            huanyuan.Qianjin();
        }
        #endregion
        internal Kongdatou Suju {
            get {
                return (Kongdatou) DataContext;
            }
        }
        /// <summary>
        /// Clearing Isjisuan makes a reopened window start uncalculated even though the shared data
        /// keeps its inputs; a new Huanyuan means undo never reaches edits from an earlier window.
        /// </summary>
        private void Setsuju(Kongdatou suju) {
            suju.Isjisuan=false;
            this.DataContext=suju;
            huanyuan=new Huanyuan(5,null);
        }
        private void jisuanguifeng_Click(object sender,System.Windows.RoutedEventArgs e) {
            // The gap dialog is fetched from Lys.Xiangmuji by the assembly-qualified name of
            // Guifengsezi and cast to GuifengseziW.
            GuifengseziW lianjie=(GuifengseziW)Lys.Xiangmuji.Xiangmu(typeof(Guifengsezi).AssemblyQualifiedName);
            if(lianjie.ShowDialog()==true) {
                double yuanshi=lianjie.Suju.Yuliuguifeng.Value;
                // The change is recorded before the assignment, so Suju.Guifeng still holds the
                // old value passed to Zi; Kaisibaocuen and Jiesubaocuen bracket it as one undo
                // step. A value set from code does not go through a binding's target-to-source
                // transfer, so SourceUpdated would not record it.
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(Suju,"Guifeng",yuanshi,Suju.Guifeng);
                huanyuan.Jiesubaocuen();
                Suju.Guifeng=yuanshi;
            }
        }
        private void jisuan_Click(object sender,System.Windows.RoutedEventArgs e) {
            huanyuan.Kaisibaocuen();
            // Records the change of Isjisuan to true as one undoable step; unlike the other
            // handlers, no assignment follows in this method.
            huanyuan.Suxingfuzi(Suju,"Isjisuan",true,Suju.Isjisuan);
            huanyuan.Jiesubaocuen();
        }
        private void guanbi_Click(object sender,System.Windows.RoutedEventArgs e) {
            // True closes the dialog and tells the caller a result exists; without a calculation
            // the result stays null and the window is closed explicitly, so ShowDialog returns
            // null rather than true.
            if(Suju.Isjisuan) {
                DialogResult=true;
            } else {
                DialogResult=null;
                Close();
            }
        }
        private void KongdatouW_SourceUpdated(object sender,System.Windows.Data.DataTransferEventArgs e) {
            // Edits are recorded only when Huanyuan.Getgengxin() returns true. The changed
            // property is found through the binding on the control that raised the event: its
            // DataItem is the source object, its Path the property name, and Zi receives just
            // these two without explicit old and new values.
            if(Huanyuan.Getgengxin()) {
                System.Windows.FrameworkElement fanweijiejiemian=(System.Windows.FrameworkElement)e.TargetObject;
                System.Windows.Data.BindingExpression bangding=fanweijiejiemian.GetBindingExpression(e.Property);
                huanyuan.Kaisibaocuen();
                huanyuan.Zi(bangding.DataItem,bangding.ParentBinding.Path.Path);
                huanyuan.Jiesubaocuen();
            }
        }

        /// <summary>
        /// Picks a rail from the Gangguicicuen chooser and reads Toukuan from the static Xuanze
        /// selection. It uses the static suju, the same object as Suju as long as DataContext is
        /// the one Setsuju assigned.
        /// </summary>
        private void Button_Click(object sender,System.Windows.RoutedEventArgs e) {
            System.Windows.Window suo=Gangguicicuen.Caxuan();
            if(suo.ShowDialog()==true) {
                double daxin=((Gangguicicuen) Gangguicicuen.Xuanze).Toukuan;
                // Only a differing width is recorded and assigned, so choosing the same rail again
                // adds no undo step.
                if(suju.Xinguitoukuan!=daxin) {
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(suju,"Xinguitoukuan",daxin,suju.Xinguitoukuan);
                    huanyuan.Jiesubaocuen();
                    suju.Xinguitoukuan=daxin;
                }
            }
        }

        /// <summary>
        /// Same pattern as Button_Click, applied to the old rail's head width.
        /// </summary>
        private void Button_Click_1(object sender,System.Windows.RoutedEventArgs e) {
            System.Windows.Window suo=Gangguicicuen.Caxuan();
            if(suo.ShowDialog()==true) {
                double jiuyue=((Gangguicicuen) Gangguicicuen.Xuanze).Toukuan;
                if(suju.Jiuguitoukuan!=jiuyue) {
                    huanyuan.Kaisibaocuen();
                    huanyuan.Zi(suju,"Jiuguitoukuan",jiuyue,suju.Jiuguitoukuan);
                    huanyuan.Jiesubaocuen();
                    suju.Jiuguitoukuan=jiuyue;
                }
            }
        }

        private void kongtou_Click(object sender,System.Windows.RoutedEventArgs e) {
            // Copies Kongtou as text formatted by ToString in the current culture; the next
            // handler does the same for Datou.
            System.Windows.Clipboard.SetText((this.DataContext as Kongdatou).Kongtou.ToString());
        }

        private void datou_Click(object sender,System.Windows.RoutedEventArgs e) {
            System.Windows.Clipboard.SetText((this.DataContext as Kongdatou).Datou.ToString());
        }
    }
}

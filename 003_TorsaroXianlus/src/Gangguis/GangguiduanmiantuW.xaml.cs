/*
 * Shows the cross-section image of one rail type and lets the user step between the 43, 50, 60 and
 * 75 types with two buttons. The constructor stores the type in guixing and calls Biaotitu.
 * Biaotitu loads the image, sets the window title, and sets each button's caption and enabled
 * state. Each click handler moves guixing one step along 43-50-60-75 and calls Biaotitu again, so
 * guixing is the only state the handlers share.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Torsaro.Xianlus.Gangguis
{
    /// <summary>
    /// GangguicicuentuW.xaml 的交互逻辑
    /// </summary>
    public partial class GangguiduanmiantuW : Window
    {
        public GangguiduanmiantuW(int guixing)
        {
            InitializeComponent();
            this.guixing = guixing;
            Biaotitu(guixing);
        }
        private void Biaotitu( int guixing )
        {
            // A value other than the four listed matches no case. The title, the image and the
            // captions then keep whatever they showed before, though the enabled flags below are
            // still computed.
            switch ( guixing )
            {
                case 43:
                    Biaotitu(guixing, "P43.png");
                    this.sangyizang.Content = "无";
                    this.xianyizang.Content = "P50";
                    break;
                case 50:
                    Biaotitu(guixing, "P50.png");
                    this.sangyizang.Content = "P43";
                    this.xianyizang.Content = "P60";
                    break;
                case 60:
                    Biaotitu(guixing, "P60.png");
                    this.sangyizang.Content = "P50";
                    this.xianyizang.Content = "P75";
                    break;
                case 75:
                    Biaotitu( guixing, "P75.png" );
                    this.sangyizang.Content = "P60";
                    this.xianyizang.Content = "无";
                    break;
            }
            // The end buttons are disabled here: the lower-type button at 43 and the higher-type
            // button at 75. A click handler therefore reaches its default branch only when guixing
            // is outside the list.
            if ( guixing > 43 )
                this.sangyizang.IsEnabled = true;
            else
                this.sangyizang.IsEnabled = false;
            if ( guixing < 75 )
                this.xianyizang.IsEnabled = true;
            else
                this.xianyizang.IsEnabled = false;
        }
        private void Biaotitu( int guixing , string duanmian )
        {
            // For guixing 60 the title becomes "P60" followed by duanmianzi.
            this.Title = "P" + guixing.ToString( )+duanmianzi;
            // The relative URI joins the resource folder tulujing with a file name such as
            // "P50.png", and that file must exist under that path. A new BitmapImage is created on
            // each call and replaces the previous one.
            duanmiantu = new System.Windows.Media.Imaging.BitmapImage(
                new Uri( tulujing + duanmian, UriKind.Relative )
                );
            this.image.Source = duanmiantu;
        }

        /// <summary>
        /// 下一级钢轨
        /// </summary>
        private void sangyizang_Click( object sender , RoutedEventArgs e )
        {
            // Steps one type down, 75 to 60 to 50 to 43. At 43 or any unlisted value the handler
            // returns without redrawing.
            switch ( guixing )
            {
                case 75:
                    guixing = 60;
                    break;
                case 60:
                    guixing = 50;
                    break;
                case 50:
                    guixing = 43;
                    break;
                default:
                    return;// 什么也不做
            }
            Biaotitu( guixing );
        }
        /// <summary>
        /// 上一级钢轨
        /// </summary>
        private void xianyizang_Click( object sender , RoutedEventArgs e )
        {
            // Steps one type up, 43 to 50 to 60 to 75. At 75 the default branch leaves the window
            // unchanged.
            switch ( guixing )
            {
                case 43:
                    guixing = 50;
                    break;
                case 50:
                    guixing = 60;
                    break;
                case 60:
                    guixing = 75;
                    break;
                default:
                    return;// 什么也不做
            }
            Biaotitu( guixing );
        }

        private int guixing;
        private static readonly string duanmianzi = "钢轨断面图";
        private static readonly string tulujing = "/Xianlu;component/钢轨/钢轨断面/";
        private System.Windows.Media.Imaging.BitmapImage duanmiantu;
    }
}

using System.Windows;
using System.Windows.Controls;

namespace Wpfs.W
{
    /// <summary>
    /// Edit password dialog. MimaF() asks for a new password (Mima); MimaF(mima) checks the typed
    /// one against mima (Fuhe). OK closes with DialogResult true.
    /// </summary>
    public class MimaF : Window
    {
        private readonly string mima;
        private readonly PasswordBox shuru = new PasswordBox();

        public MimaF() : this(null)
        {
        }

        public MimaF(string mima)
        {
            this.mima = mima;
            Title = mima == null ? "设置密码" : "输入密码";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            shuru.Width = 200;
            shuru.Margin = new Thickness(8);
            Button queding = new Button { Content = "确定", IsDefault = true, Width = 70, Margin = new Thickness(8) };
            queding.Click += delegate { DialogResult = true; };
            Button quxiao = new Button { Content = "取消", IsCancel = true, Width = 70, Margin = new Thickness(8) };
            StackPanel anniu = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            anniu.Children.Add(queding);
            anniu.Children.Add(quxiao);
            StackPanel ban = new StackPanel();
            ban.Children.Add(new TextBlock { Text = Title, Margin = new Thickness(8, 8, 8, 0) });
            ban.Children.Add(shuru);
            ban.Children.Add(anniu);
            Content = ban;
            Loaded += delegate { shuru.Focus(); };
        }

        /// <summary>
        /// The password typed.
        /// </summary>
        public string Mima
        {
            get { return shuru.Password; }
        }

        /// <summary>
        /// True when the typed password equals the stored one.
        /// </summary>
        public bool Fuhe
        {
            get { return shuru.Password == (mima ?? ""); }
        }
    }
}

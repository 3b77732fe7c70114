/*
 * The static constructor creates three routed UI commands once for the whole program, and only
 * MJisuan gets a key gesture, Alt+D.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Wpfs.Cs;
using Lys;

namespace Torsaro.Xianlus.Xlkss
{
	public static partial class Xlks
	{
		#region 自定义计算。

		public static RoutedUICommand MJisuan;
		public static RoutedUICommand MBianji;
		public static RoutedUICommand MGaibianjimima;

		static Xlks()
		{
			InputGestureCollection q = new InputGestureCollection();
			q.Add(new KeyGesture(Key.D, ModifierKeys.Alt));
			// The underscore in the text marks D as the menu access key, matching the Alt+D
			// gesture.
			MJisuan = new RoutedUICommand("计算(_D)", "MJisuan", typeof(object), q);
			MBianji = new RoutedUICommand("编辑权限", "MBianji", typeof(object));
			MGaibianjimima = new RoutedUICommand("设置编辑密码", "MGaibianjimima", typeof(object));
		}
		#endregion
	}
}

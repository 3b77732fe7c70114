/*
 * Picker dialog that, on the button click, stores Ganggui.Regions at biao's selected index in the
 * static Diquguiwen.selection and returns true, but only when built with xuanze true; otherwise it
 * stores null and returns false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Lys.Jiekou;

namespace Torsaro.Xianlus.Gangguis
{
	public partial class DiquguiwenW : Window
	{
		public DiquguiwenW ()
		{
			this.InitializeComponent ();
		}
	
		bool isxuanze;
		
		internal DiquguiwenW (bool xuanze)
		{
			this.InitializeComponent ();
			this.isxuanze=xuanze;
		}
		
		void Button_Click (System.Object sender, System.Windows.RoutedEventArgs e)
		{
			if (biao.SelectedIndex < 0) {
				Diquguiwen.selection = null;
				this.DialogResult = false;
			} else {
				if (isxuanze) {
					Diquguiwen.selection = Ganggui.Regions [biao.SelectedIndex];
					this.DialogResult = true;
				} else {
					Diquguiwen.selection = null;
					this.DialogResult = false;
				}
			}
			Close ();
		}
	}
}

/*
 * Dialog whose grid biao is read by index into Daoca.Specs. On the button click, the chosen spec
 * goes to the static Daocacicuen.selectedItem, but only when the window was built with xuanze
 * true. The jiaoming list picks the converter that formats Zecajiao in grid column 3.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Wpfs;

namespace Torsaro.Xianlus.Daocas
{
	public partial class DaocacicuenW : Window
	{
		public DaocacicuenW ()
		{
			this.InitializeComponent ();
		}
	
		/// <summary>
		/// Stays false with the parameterless constructor, so the button then always stores null
		/// and returns false.
		/// </summary>
		bool isxuanze;
		
		internal DaocacicuenW (bool xuanze)
		{
			this.InitializeComponent ();
			this.isxuanze=xuanze;
		}
		
		internal DaocacicuenW (int zecajiaoxuanze,bool xuanze)
		{
			this.InitializeComponent ();
			this.isxuanze=xuanze;
			// Runs after InitializeComponent so jiaoming exists; an index change raises
			// jiaoming_SelectionChanged, which rebinds column 3.
			this.jiaoming.SelectedIndex=zecajiaoxuanze;
		}
		
		void Button_Click (System.Object sender, System.Windows.RoutedEventArgs e)
		{
			if (biao.SelectedIndex < 0) {
				Daocacicuen.selectedItem = null;
				this.DialogResult = false;
			} else {
				if (isxuanze) {
					Daocacicuen.selectedItem = Daoca.Specs [biao.SelectedIndex];
					this.DialogResult = true;
				} else {
					Daocacicuen.selectedItem = null;
					this.DialogResult = false;
				}
			}
			Close ();
		}
		
		void jiaoming_SelectionChanged (System.Object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			System.Windows.Data.Binding bd = new System.Windows.Data.Binding ();
			bd.Path = new System.Windows.PropertyPath ("Zecajiao");
			// Index 0 and 1 each get their own converter; any other index, including -1 with
			// nothing selected, uses Huzuanhua.
			if (jiaoming.SelectedIndex == 0)
				bd.Converter = new Wpfs.Jiaoduzuanhua ();
			else if (jiaoming.SelectedIndex == 1)
				bd.Converter = new Wpfs.Doublezuanhua5 ();
			else
				bd.Converter = new Wpfs.Huzuanhua ();
			((DataGridTextColumn)biao.Columns [3]).Binding = bd;
		}
	}
}

/*
 * Edits and prints one Mohaopeigui record held in DataContext. The record is shown in a detail
 * panel, a main grid biao and a second grid biao1, with routed commands for computing, selection
 * steps, printing, Excel export, undo and redo. Setsuju must run first, because it sets
 * DataContext and creates the Huanyuan history that many handlers use. Each data change is placed
 * between huanyuan.Kaisibaocuen and Jiesubaocuen and sets issujugaibian. The private Jisuan
 * property is then synced from the model, which reshapes the grid columns through Hangxiansi and
 * updates the status text on zuangtai. Which commands are enabled depends on that state and on the
 * flags bianji and xuanliao.
 */
using Lys;
using Lys.Dayins;
using Lys.Jiekou;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.TextFormatting;
using System.Windows.Shapes;
using Torsaro.Xianlus.Xlyhs;
using Wpfs;
using Wpfs.Cs;
using Wpfs.Excels;
using Wpfs.Huanyuans;
using Wpfs.W;

namespace Torsaro.Xianlus.Gangguis
{
	//
	//摘要:
	//     磨耗配轨.
	public partial class MohaopeiguiC : UserControl, ILyxiangmu, IComponentConnector
	{
		/// <summary>
		/// These static commands are bound in the constructor to handlers of this control, so they
		/// act only when routing reaches this control or one of its grids.
		/// </summary>
		public static RoutedUICommand MQiangzi = new RoutedUICommand("强制", "MQiangzi", typeof(MohaopeiguiC));

		public static RoutedUICommand MJiesu = new RoutedUICommand("结束", "MJiesu", typeof(MohaopeiguiC));

		public static RoutedUICommand MXuanliao = new RoutedUICommand("选料权限", "MXuanliao", typeof(MohaopeiguiC));

		public static RoutedUICommand MGaixuanliaomima = new RoutedUICommand("设置选料密码", "MGaixuanliaomima", typeof(MohaopeiguiC));

		/// <summary>
		/// Unlike the other four, MFanxiang names Dg as its owner type; it is bound on biao only,
		/// so it works only while routing passes through that grid.
		/// </summary>
		public static RoutedUICommand MFanxiang = new RoutedUICommand("实错反向", "MFanxiang", typeof(Dg));

		/// <summary>
		/// Whether the detail fields and biao's first five columns are editable. It starts true, so
		/// the Bianji setter touches controls only when a record first turns it false.
		/// </summary>
		private bool bianji = true;

		/// <summary>
		/// Whether the selection inputs are editable: biao column 11, column 5 in state 4, and the
		/// biao1 side panel. It also starts true.
		/// </summary>
		private bool xuanliao = true;

		/// <summary>
		/// Undo history for the current record. It is created in Setsuju with argument 6 and passed
		/// to the model through Cusihuanyuan, and it is null until then.
		/// </summary>
		private Huanyuan huanyuan;

		/// <summary>
		/// View copy of the model's Jisuan state. It starts at -1, so a first Setsuju with a model
		/// state of 0 or more differs and runs Hangxiansi. States read here: 0 lets computing
		/// start, 1 is set after computing, 3 enables Qiangzi, 4 enables Xiuzeng, Jiesu and editing
		/// of column 5, and 5 or more hides jisuanbiao1.
		/// </summary>
		private int jisuan = -1;

		/// <summary>
		/// Status target set by Setzuangtai; it receives the model's Suoming text after changes.
		/// </summary>
		private Zuangtai zuangtai;

		/// <summary>
		/// Changed-data flag. The paths here only ever set it to true; nothing in this control sets
		/// it back to false.
		/// </summary>
		private bool issujugaibian;

		/// <summary>
		/// Parent tab control; it is only stored and returned here.
		/// </summary>
		private TabControl yeji;

		//
		//摘要:
		//     选料, 后导入, 编辑磨耗配轨.
		internal MohaopeiguiC()
		{
			// InitializeComponent must run first, because the bindings below use biao and biao1,
			// which it creates.
			InitializeComponent();
			// Handles binding write-backs that raise SourceUpdated, so direct edits in fields and
			// cells go into the undo history and can reset the state.
			SourceUpdated += MohaopeiguiC_SourceUpdated;
			// Bindings added to the control work wherever the routed command reaches it. Bindings
			// added to biao or biao1 fire only when routing passes through that grid, so the same
			// Dg command, such as MSancuhang or MDayin, acts on the grid being used.
			CommandBindings.Add(new CommandBinding(Xlyh.MJisuan, jisuan_Executed, jisuan_CanExecute));
			CommandBinding commandBinding = new CommandBinding(ApplicationCommands.Print, dayin_Executed, zuce_CanExecute);
			CommandBindings.Add(commandBinding);
			commandBinding = new CommandBinding(Dg.MSancuhang, biaosancuhang_Executed, biaosancuhang_CanExecute);
			biao.CommandBindings.Add(commandBinding);
			commandBinding = new CommandBinding(Dg.MSancuhang, biao1sancuhang_Executed, biao1sancuhang_CanExecute);
			biao1.CommandBindings.Add(commandBinding);
			commandBinding = new CommandBinding(Dg.MCaruhang, biaocaruhang_Executed, biaosancuhang_CanExecute);
			biao.CommandBindings.Add(commandBinding);
			commandBinding = new CommandBinding(MFanxiang, fanxiang_Executed, fanxiang_CanExecute);
			biao.CommandBindings.Add(commandBinding);
			commandBinding = new CommandBinding(Dg.MDayin, biaodayin_Executed, zuce_CanExecute);
			biao.CommandBindings.Add(commandBinding);
			commandBinding = new CommandBinding(Dg.MDayin, biao1dayin_Executed, zuce_CanExecute);
			biao1.CommandBindings.Add(commandBinding);
			commandBinding = new CommandBinding(Dg.MDaocuExcel, biao_DaocuExcel, zuce_CanExecute);
			biao.CommandBindings.Add(commandBinding);
			biao1.CommandBindings.Add(new CommandBinding(Dg.MDaocuExcel, biao1_DaocuExcel, zuce_CanExecute));
			commandBinding = new CommandBinding(Dg.MDayinkongbiao, biao_Dayinkongbiao, zuce_CanExecute);
			biao.CommandBindings.Add(commandBinding);
			commandBinding = new CommandBinding(Dg.MDayinkongbiao, biao_Dayinkongbiao1, zuce_CanExecute);
			biao1.CommandBindings.Add(commandBinding);
			commandBinding = new CommandBinding(Dg.MLiexiangdeng, biaoLiexiangdeng_Executed, biaoLiexiangdeng_CanExecute);
			biao.CommandBindings.Add(commandBinding);
			commandBinding = new CommandBinding(ApplicationCommands.Undo, Undo_Executed, Undo_CanExecute);
			CommandBindings.Add(commandBinding);
			commandBinding = new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute);
			CommandBindings.Add(commandBinding);
			// Paste is bound only on biao, so pasting into biao1 is not handled by this control.
			commandBinding = new CommandBinding(ApplicationCommands.Paste, biaoZantie_Executed, biaoZantie_CanExecute);
			biao.CommandBindings.Add(commandBinding);
			// The last eight bindings tie the password, analysis and selection-step commands to
			// this control. Their CanExecute handlers read bianji, xuanliao and the model's Jisuan
			// state.
			CommandBindings.Add(new CommandBinding(Xlyh.MBianji, bianji_Executed, bianji_CanExecute));
			CommandBindings.Add(new CommandBinding(Xlyh.MGaibianjimima, gaibianjimima_Executed, gaibianjimima_CanExecute));
			CommandBindings.Add(new CommandBinding(Xlyh.MFenxi, fenxi_Executed, fenxi_CanExecute));
			CommandBindings.Add(new CommandBinding(Xlyh.MXiuzeng, xiuzeng_Executed, xiuzeng_CanExecute));
			CommandBindings.Add(new CommandBinding(MQiangzi, qiangzi_Executed, qiangzi_CanExecute));
			CommandBindings.Add(new CommandBinding(MJiesu, jiesu_Executed, jiesu_CanExecute));
			CommandBindings.Add(new CommandBinding(MXuanliao, xuanliao_Executed, xuanliao_CanExecute));
			CommandBindings.Add(new CommandBinding(MGaixuanliaomima, gaixuanliaomima_Executed, gaixuanliaomima_CanExecute));
		}

		//
		//摘要:
		//     编辑右键菜单用的磨耗资料菜单.
		public Menu Menu
		{
			get
			{
				// The menu is looked up in the resources on every get under the key
				// mohaopeizimenu; FindResource throws if no resource has that key.
				return (Menu)FindResource("mohaopeizimenu");
			}
		}

		//
		//摘要:
		//     是否可编辑.
		//
		//返回结果:
		//     如果可编辑, 则为 true.
		public bool Bianji
		{
			get
			{
				return bianji;
			}
			set
			{
				// Controls are touched only on a real change. Text fields and biao columns 0 to 4
				// take IsReadOnly as the negated value, while the combo boxes and the two buttons
				// take IsEnabled with the value itself. The field is written in either case.
				if (bianji != value)
				{
					bool isReadOnly = !value;
					jisuanfangsi.IsEnabled = value;
					weizi.IsReadOnly = isReadOnly;
					guifeng.IsReadOnly = isReadOnly;
					jisuanguifeng.IsEnabled = value;
					jisuanguifenhe.IsEnabled = value;
					xuanquguiwen.IsReadOnly = isReadOnly;
					gangguifanwei.IsReadOnly = isReadOnly;
					leijifanwei.IsReadOnly = isReadOnly;
					sangqiyi.IsReadOnly = isReadOnly;
					sangziyi.IsReadOnly = isReadOnly;
					cuimo.IsEnabled = value;
					qicuimo.IsReadOnly = isReadOnly;
					zicuimo.IsReadOnly = isReadOnly;
					cuimofanwei.IsReadOnly = isReadOnly;
					cemo.IsEnabled = value;
					qicemo.IsReadOnly = isReadOnly;
					zicemo.IsReadOnly = isReadOnly;
					cemofanwei.IsReadOnly = isReadOnly;
					suoduanliang.IsReadOnly = isReadOnly;
					biao.Columns[0].IsReadOnly = isReadOnly;
					biao.Columns[1].IsReadOnly = isReadOnly;
					biao.Columns[2].IsReadOnly = isReadOnly;
					biao.Columns[3].IsReadOnly = isReadOnly;
					biao.Columns[4].IsReadOnly = isReadOnly;
				}
				bianji = value;
			}
		}

		//
		//摘要:
		//     是否可以选料.
		//
		//返回结果:
		//     如果可以选料则为 true.
		public bool Xuanliao
		{
			get
			{
				return xuanliao;
			}
			set
			{
				// Same pattern as Bianji, applied to the selection inputs.
				if (xuanliao != value)
				{
					bool isReadOnly = !value;
					// Column 5 is editable only in state 4; in any other state it stays read-only
					// even when selecting is allowed. Example: with jisuan 3 and value true,
					// column 5 stays read-only. This matches the rule Hangxiansi applies.
					if (jisuan == 4)
					{
						biao.Columns[5].IsReadOnly = isReadOnly;
					}
					else
					{
						biao.Columns[5].IsReadOnly = true;
					}
					biao.Columns[11].IsReadOnly = isReadOnly;
					guicang1.IsReadOnly = isReadOnly;
					zicuimo1.IsReadOnly = isReadOnly;
					zicemo1.IsReadOnly = isReadOnly;
					guding1.IsEnabled = value;
					zisuoyin.IsEnabled = value;
					biaoji1.IsReadOnly = isReadOnly;
					beizu1.IsReadOnly = isReadOnly;
					jiaru.IsEnabled = value;
				}
				xuanliao = value;
			}
		}

		//
		//摘要:
		//     计算.
		private int Jisuan
		{
			get
			{
				return jisuan;
			}
			set
			{
				// An equal value does nothing: the model is not written and Hangxiansi does not
				// run. Callers often pass mohaopeigui.Jisuan after the model has changed its own
				// state. The comparison is against the field, so that still triggers a refresh.
				// Example: field 1, model reset to 0 by Baocuejisuan0; Jisuan = 0 then writes 0
				// back, reruns Hangxiansi and updates the status.
				if (jisuan != value)
				{
					Mohaopeigui mohaopeigui = DataContext as Mohaopeigui;
					// Model and field are written together so the two stay equal.
					jisuan = (mohaopeigui.Jisuan = value);
					Hangxiansi();
					// zuangtai can still be null here, for example when Setsuju runs before
					// Setzuangtai.
					if (zuangtai != null)
					{
						zuangtai.Suomingzifu = mohaopeigui.Suoming;
					}
				}
			}
		}

		//
		//摘要:
		//     数据.
		public ILuyingsuju Suju
		{
			get
			{
				// Direct cast: a DataContext that does not implement ILuyingsuju throws here.
				return (ILuyingsuju)DataContext;
			}
		}

		//
		//摘要:
		//     数据是否改变.
		public bool Issujugaibian
		{
			get
			{
				return issujugaibian;
			}
			set
			{
				issujugaibian = value;
			}
		}

		//
		//摘要:
		//     父页集合.
		public TabControl Yeji
		{
			get
			{
				return yeji;
			}
			set
			{
				yeji = value;
			}
		}

		//
		//摘要:
		//     打印磨耗配轨.
		//
		//参数:
		//   dayin:
		//     打印机.
		//
		//   quanbu:
		//     是否全部打印.
		public void Dayin(A4dayin dayin, bool quanbu)
		{
			// num is the left margin edge and num2 the right one. The printable area is split at
			// the page centre with a gap of 3 units: num3 ends the left column and num4 starts the
			// right one. Example: with a page width of 210 and margins of 20, num is 20, num2 is
			// 190, num3 is 103.5 and num4 is 106.5, so width and width2 are both 83.5.
			double num = dayin.Yebian.Left;
			double num2 = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
			double num3 = A4dayin.Yecicuen.Width / 2.0 - 1.5;
			double num4 = A4dayin.Yecicuen.Width / 2.0 + 1.5;
			double width = num3 - num;
			double width2 = num2 - num4;
			// Each section prints as an Expander header. It is expanded when printing everything
			// or when the section is expanded on screen, and only then are its content rows
			// printed.
			Expander expander = new Expander();
			expander.Header = yizi.Header;
			expander.IsExpanded = quanbu || yizi.IsExpanded;
			// Siyongkuai is called with a row's height before that row is drawn. Each row's label
			// then goes in the left column and its value in the right column, both at the same
			// dayin.Y.
			dayin.Siyongkuai(22.0);
			dayin.Jiayuansu(num, dayin.Y, expander);
			if (quanbu || yizi.IsExpanded)
			{
				dayin.Siyongkuai(weizimb.ActualHeight);
				dayin.Jiage(weizim.Text, num, dayin.Y, width, weizimb.ActualHeight, weizimb.BorderThickness);
				dayin.Jiage(weizi.Text, num4, dayin.Y, width2, weizib.ActualHeight, weizib.BorderThickness);
				dayin.Siyongkuai(jisuanfangsiming.ActualHeight);
				dayin.Jiage(jisuanfangsit.Text, num, dayin.Y, width, jisuanfangsiming.ActualHeight, jisuanfangsiming.BorderThickness);
				dayin.Jiage(jisuanfangsi.Text, num4, dayin.Y, width2, jisuanfangsib.ActualHeight, jisuanfangsib.BorderThickness);
				dayin.Siyongkuai(guifengming.ActualHeight);
				dayin.Jiage(guifengt.Text, num, dayin.Y, width, guifengming.ActualHeight, guifengming.BorderThickness);
				dayin.Jiage(guifeng.Text, num4, dayin.Y, width2, guifengb.ActualHeight, guifengb.BorderThickness);
				dayin.Siyongkuai(xuanquguiwenming.ActualHeight);
				dayin.Jiage(xuanquguiwent.Text, num, dayin.Y, width, xuanquguiwenming.ActualHeight, xuanquguiwenming.BorderThickness);
				dayin.Jiage(xuanquguiwen.Text, num4, dayin.Y, width2, xuanquguiwenb.ActualHeight, xuanquguiwenb.BorderThickness);
				// Optional rows print only when their value control is Visible. Hidden and
				// Collapsed controls are both skipped, so the printout follows what the screen
				// shows.
				if (gangguifanwei.Visibility == Visibility.Visible)
				{
					dayin.Siyongkuai(gangguifanweiming.ActualHeight);
					dayin.Jiage(gangguifanweit.Text, num, dayin.Y, width, gangguifanweiming.ActualHeight, gangguifanweiming.BorderThickness);
					dayin.Jiage(gangguifanwei.Text, num4, dayin.Y, width2, gangguifanweib.ActualHeight, gangguifanweib.BorderThickness);
				}
				if (leijifanwei.Visibility == Visibility.Visible)
				{
					dayin.Siyongkuai(leijifanweiming.ActualHeight);
					dayin.Jiage(leijifanweit.Text, num, dayin.Y, width, leijifanweiming.ActualHeight, leijifanweiming.BorderThickness);
					dayin.Jiage(leijifanwei.Text, num4, dayin.Y, width2, leijifanweib.ActualHeight, leijifanweib.BorderThickness);
				}
				if (sangqiyi.Visibility == Visibility.Visible)
				{
					dayin.Siyongkuai(sangqiyiming.ActualHeight);
					dayin.Jiage(sangqiyit.Text, num, dayin.Y, width, sangqiyiming.ActualHeight, sangqiyiming.BorderThickness);
					dayin.Jiage(sangqiyi.Text, num4, dayin.Y, width2, sangqiyib.ActualHeight, sangqiyib.BorderThickness);
				}
				if (sangziyi.Visibility == Visibility.Visible)
				{
					dayin.Siyongkuai(sangziyiming.ActualHeight);
					dayin.Jiage(sangziyit.Text, num, dayin.Y, width, sangziyiming.ActualHeight, sangziyiming.BorderThickness);
					dayin.Jiage(sangziyi.Text, num4, dayin.Y, width2, sangziyib.ActualHeight, sangziyib.BorderThickness);
				}
				dayin.Siyongkuai(cuimoming.ActualHeight);
				dayin.Jiage(cuimot.Text, num, dayin.Y, width, cuimoming.ActualHeight, cuimoming.BorderThickness);
				dayin.Jiage(cuimo.Text, num4, dayin.Y, width2, cuimob.ActualHeight, cuimob.BorderThickness);
				if (qicuimo.Visibility == Visibility.Visible)
				{
					dayin.Siyongkuai(qicuimoming.ActualHeight);
					dayin.Jiage(qicuimot.Text, num, dayin.Y, width, qicuimoming.ActualHeight, qicuimoming.BorderThickness);
					dayin.Jiage(qicuimo.Text, num4, dayin.Y, width2, qicuimob.ActualHeight, qicuimob.BorderThickness);
				}
				if (zicuimo.Visibility == Visibility.Visible)
				{
					dayin.Siyongkuai(zicuimoming.ActualHeight);
					dayin.Jiage(zicuimot.Text, num, dayin.Y, width, zicuimoming.ActualHeight, zicuimoming.BorderThickness);
					dayin.Jiage(zicuimo.Text, num4, dayin.Y, width2, zicuimob.ActualHeight, zicuimob.BorderThickness);
				}
				if (cuimofanwei.Visibility == Visibility.Visible)
				{
					dayin.Siyongkuai(cuimofanweiming.ActualHeight);
					dayin.Jiage(cuimofanweit.Text, num, dayin.Y, width, cuimofanweiming.ActualHeight, cuimofanweiming.BorderThickness);
					dayin.Jiage(cuimofanwei.Text, num4, dayin.Y, width2, cuimofanweib.ActualHeight, cuimofanweib.BorderThickness);
				}
				dayin.Siyongkuai(cemoming.ActualHeight);
				dayin.Jiage(cemot.Text, num, dayin.Y, width, cemoming.ActualHeight, cemoming.BorderThickness);
				dayin.Jiage(cemo.Text, num4, dayin.Y, width2, cemob.ActualHeight, cemob.BorderThickness);
				if (qicemo.Visibility == Visibility.Visible)
				{
					dayin.Siyongkuai(qicemoming.ActualHeight);
					dayin.Jiage(qicemot.Text, num, dayin.Y, width, qicemoming.ActualHeight, qicemoming.BorderThickness);
					dayin.Jiage(qicemo.Text, num4, dayin.Y, width2, qicemob.ActualHeight, qicemob.BorderThickness);
				}
				if (zicemo.Visibility == Visibility.Visible)
				{
					dayin.Siyongkuai(zicemoming.ActualHeight);
					dayin.Jiage(zicemot.Text, num, dayin.Y, width, zicemoming.ActualHeight, zicemoming.BorderThickness);
					dayin.Jiage(zicemo.Text, num4, dayin.Y, width2, zicemob.ActualHeight, zicemob.BorderThickness);
				}
				if (cemofanwei.Visibility == Visibility.Visible)
				{
					dayin.Siyongkuai(cemofanweiming.ActualHeight);
					dayin.Jiage(cemofanweit.Text, num, dayin.Y, width, cemofanweiming.ActualHeight, cemofanweiming.BorderThickness);
					dayin.Jiage(cemofanwei.Text, num4, dayin.Y, width2, cemofanweib.ActualHeight, cemofanweib.BorderThickness);
				}
				if (suoduanliang.Visibility == Visibility.Visible)
				{
					dayin.Siyongkuai(suoduanliangming.ActualHeight);
					dayin.Jiage(suoduanliangt.Text, num, dayin.Y, width, suoduanliangming.ActualHeight, suoduanliangming.BorderThickness);
					dayin.Jiage(suoduanliang.Text, num4, dayin.Y, width2, suoduanliangb.ActualHeight, suoduanliangb.BorderThickness);
				}
			}
			expander = new Expander();
			expander.Header = peigui.Text;
			expander.IsExpanded = quanbu || jisuanbiao.IsExpanded;
			dayin.Siyongkuai(22.0);
			dayin.Jiayuansu(num, dayin.Y, expander);
			// The summary lines below read the counts straight from this as-cast model.
			Mohaopeigui mohaopeigui = DataContext as Mohaopeigui;
			// The summary line starts 80 units right of the margin and 3 units below the header's
			// Y. Each label is followed 28 units later by its value, and the next label comes 35
			// units after that; the last gap is 40. Measured from num: labels at 80, 143, 206,
			// 269, 332 and 395, values at 108, 171, 234, 297, 360 and 435.
			double num5 = num + 80.0;
			double num6 = dayin.Y + 3.0;
			dayin.Jiazifu(wc1.Text, num5, num6);
			num5 += 28.0;
			dayin.Jiazifu(mohaopeigui.Wanceng.ToString(), num5, num6);
			num5 += 35.0;
			dayin.Jiazifu(tx1.Text, num5, num6);
			num5 += 28.0;
			dayin.Jiazifu(mohaopeigui.Tiaoxuan.ToString(), num5, num6);
			num5 += 35.0;
			dayin.Jiazifu(xz1.Text, num5, num6);
			num5 += 28.0;
			dayin.Jiazifu(mohaopeigui.Xuanzong.ToString(), num5, num6);
			num5 += 35.0;
			dayin.Jiazifu(gd1.Text, num5, num6);
			num5 += 28.0;
			dayin.Jiazifu(mohaopeigui.Guding.ToString(), num5, num6);
			num5 += 35.0;
			dayin.Jiazifu(qz1.Text, num5, num6);
			num5 += 28.0;
			dayin.Jiazifu(mohaopeigui.Qiangzi.ToString(), num5, num6);
			num5 += 35.0;
			dayin.Jiazifu(zcc.Text, num5, num6);
			num5 += 40.0;
			dayin.Jiazifu(mohaopeigui.Zongcuoca.ToString(), num5, num6);
			if (quanbu || jisuanbiao.IsExpanded)
			{
				// The grid prints across the full width between the margins, num2 - num.
				dayin.Jiabiao(biao, num, num2 - num, iskuanzan: false);
			}
			// The second section uses the same summary layout but ends with Weixuan instead of
			// Zongcuoca, so its last label is at 395 and its value at 423. It prints biao1 when
			// jisuanbiao1 is expanded or when everything is printed.
			expander = new Expander();
			expander.Header = xuanliaobiao.Text;
			expander.IsExpanded = quanbu || jisuanbiao1.IsExpanded;
			dayin.Siyongkuai(22.0);
			dayin.Jiayuansu(num, dayin.Y, expander);
			num5 = num + 80.0;
			num6 = dayin.Y + 3.0;
			dayin.Jiazifu(wc1.Text, num5, num6);
			num5 += 28.0;
			dayin.Jiazifu(mohaopeigui.Wanceng.ToString(), num5, num6);
			num5 += 35.0;
			dayin.Jiazifu(tx1.Text, num5, num6);
			num5 += 28.0;
			dayin.Jiazifu(mohaopeigui.Tiaoxuan.ToString(), num5, num6);
			num5 += 35.0;
			dayin.Jiazifu(xz1.Text, num5, num6);
			num5 += 28.0;
			dayin.Jiazifu(mohaopeigui.Xuanzong.ToString(), num5, num6);
			num5 += 35.0;
			dayin.Jiazifu(gd1.Text, num5, num6);
			num5 += 28.0;
			dayin.Jiazifu(mohaopeigui.Guding.ToString(), num5, num6);
			num5 += 35.0;
			dayin.Jiazifu(qz1.Text, num5, num6);
			num5 += 28.0;
			dayin.Jiazifu(mohaopeigui.Qiangzi.ToString(), num5, num6);
			num5 += 35.0;
			dayin.Jiazifu(wx1.Text, num5, num6);
			num5 += 28.0;
			dayin.Jiazifu(mohaopeigui.Weixuan.ToString(), num5, num6);
			if (quanbu || jisuanbiao1.IsExpanded)
			{
				dayin.Jiabiao(biao1, num, num2 - num, iskuanzan: false);
			}
		}

		//
		//摘要:
		//     设置状态.
		//
		//参数:
		//   zuangtai:
		//     状态.
		public void Setzuangtai(Zuangtai zuangtai)
		{
			// Only the reference is stored. The Jisuan setter and the handlers that show Suoming
			// use it.
			this.zuangtai = zuangtai;
		}

		//
		//摘要:
		//     锁名.
		public string Suoming
		{
			get
			{
				// Direct cast of DataContext; the text is read from the model on each get.
				return ((Mohaopeigui)DataContext).Suoming;
			}
		}

		//
		//摘要:
		//     设置数据.
		//
		//参数:
		//   suju:
		//     数据.
		internal void Setsuju(Mohaopeigui suju)
		{
			// Order matters. DataContext comes before Jisuan, because the setter and Hangxiansi
			// read the model from it. huanyuan must exist before any edit handler runs. Jisuan
			// comes before Xuanliao, because that setter checks jisuan == 4 for column 5.
			DataContext = suju;
			// A new history is created for each record, so undo steps kept for a previously shown
			// record are no longer reachable from this control.
			huanyuan = new Huanyuan(6);
			suju.Cusihuanyuan(huanyuan);
			Jisuan = suju.Jisuan;
			// The record counts as changed as soon as it is loaded.
			issujugaibian = true;
			// An empty Bianjizifu leaves editing open, and any other text locks it until the
			// unlock command succeeds. Example: an empty string gives Bianji true, which equals
			// the initial field, so no control is touched.
			Bianji = suju.Bianjizifu == "";
			Xuanliao = suju.Xuanliaozifu == "";
		}

		//
		//摘要:
		//     按计算状态和计算方式设置表的列显示.
		private void Hangxiansi()
		{
			// Columns follow the state. With Jisuan above 0, columns 5 to 13 are shown, except
			// that column 8 needs Cuimo 1 and column 9 needs Cemo 1. With 0 or below, columns 5 to
			// 13 are all collapsed. Columns 3 and 4 follow Jisuanfangsi == 1 in both cases.
			// Example: Jisuan 4, Jisuanfangsi 2, Cuimo 1 and Cemo 0 show columns 5 to 8 and 10 to
			// 13.
			Mohaopeigui mohaopeigui = DataContext as Mohaopeigui;
			if (mohaopeigui.Jisuan > 0)
			{
				if (mohaopeigui.Jisuanfangsi == 1)
				{
					biao.Columns[3].Visibility = Visibility.Visible;
					biao.Columns[4].Visibility = Visibility.Visible;
				}
				else
				{
					biao.Columns[3].Visibility = Visibility.Collapsed;
					biao.Columns[4].Visibility = Visibility.Collapsed;
				}
				biao.Columns[5].Visibility = Visibility.Visible;
				// This applies the same column 5 rule as the Xuanliao setter again, because the
				// state can change without xuanliao changing.
				if (mohaopeigui.Jisuan == 4 && xuanliao)
				{
					biao.Columns[5].IsReadOnly = false;
				}
				else
				{
					biao.Columns[5].IsReadOnly = true;
				}
				biao.Columns[6].Visibility = Visibility.Visible;
				biao.Columns[7].Visibility = Visibility.Visible;
				if (mohaopeigui.Cuimo == 1)
				{
					biao.Columns[8].Visibility = Visibility.Visible;
				}
				else
				{
					biao.Columns[8].Visibility = Visibility.Collapsed;
				}
				if (mohaopeigui.Cemo == 1)
				{
					biao.Columns[9].Visibility = Visibility.Visible;
				}
				else
				{
					biao.Columns[9].Visibility = Visibility.Collapsed;
				}
				biao.Columns[10].Visibility = Visibility.Visible;
				biao.Columns[11].Visibility = Visibility.Visible;
				biao.Columns[12].Visibility = Visibility.Visible;
				biao.Columns[13].Visibility = Visibility.Visible;
			}
			else
			{
				if (mohaopeigui.Jisuanfangsi == 1)
				{
					biao.Columns[3].Visibility = Visibility.Visible;
					biao.Columns[4].Visibility = Visibility.Visible;
				}
				else
				{
					biao.Columns[3].Visibility = Visibility.Collapsed;
					biao.Columns[4].Visibility = Visibility.Collapsed;
				}
				biao.Columns[5].Visibility = Visibility.Collapsed;
				biao.Columns[6].Visibility = Visibility.Collapsed;
				biao.Columns[7].Visibility = Visibility.Collapsed;
				biao.Columns[8].Visibility = Visibility.Collapsed;
				biao.Columns[9].Visibility = Visibility.Collapsed;
				biao.Columns[10].Visibility = Visibility.Collapsed;
				biao.Columns[11].Visibility = Visibility.Collapsed;
				biao.Columns[12].Visibility = Visibility.Collapsed;
				biao.Columns[13].Visibility = Visibility.Collapsed;
			}
			// The section jisuanbiao1 is shown for any state below 5, including -1 and 0.
			if (mohaopeigui.Jisuan < 5)
			{
				jisuanbiao1.Visibility = Visibility.Visible;
			}
			else
			{
				jisuanbiao1.Visibility = Visibility.Collapsed;
			}
		}

		private void MohaopeiguiC_SourceUpdated(object sender, DataTransferEventArgs e)
		{
			// Huanyuan.Getgengxin is a static switch. When it returns false, the write-back is not
			// recorded and the state is left as it is.
			if (!Huanyuan.Getgengxin())
			{
				return;
			}
			FrameworkElement frameworkElement = (FrameworkElement)e.TargetObject;
			// The binding path of the changed property is used both for the undo entry and to
			// decide whether the computed state stays.
			BindingExpression bindingExpression = frameworkElement.GetBindingExpression(e.Property);
			string path = bindingExpression.ParentBinding.Path.Path;
			// The change is recorded with huanyuan.Zi after Kaisibaocuen. Every return below first
			// calls Jiesubaocuen, so the bracket is always closed.
			huanyuan.Kaisibaocuen();
			huanyuan.Zi(bindingExpression.DataItem, path);
			Mohaopeigui mohaopeigui = (Mohaopeigui)DataContext;
			issujugaibian = true;
			// Selection marks keep the state: Xuanze on a row, and the listed Zi-prefixed
			// properties on the record. In state 4, a new Xinguifeng value on a row calls
			// Xiuzenged and also keeps the state.
			if (bindingExpression.DataItem is Mohaopeiguihang)
			{
				if (path == "Xuanze")
				{
					huanyuan.Jiesubaocuen();
					issujugaibian = true;
					return;
				}
				if (jisuan == 4 && path == "Xinguifeng")
				{
					((Mohaopeigui)DataContext).Xiuzenged();
					huanyuan.Jiesubaocuen();
					issujugaibian = true;
					return;
				}
			}
			else if (bindingExpression.DataItem is Mohaopeigui && (path == "Zicang" || path == "Zibiaoji" || path == "Zibeizu" || path == "Zicuimo1" || path == "Zicemo1" || path == "Zixuanze" || path == "Zisuoyin"))
			{
				huanyuan.Jiesubaocuen();
				issujugaibian = true;
				return;
			}
			// Any other edit resets the result. Baocuejisuan0 runs inside the same bracket, and
			// Jisuan = 0 collapses columns 5 to 13 through Hangxiansi. Example: editing a row in
			// state 1 drops the state to 0, and jisuan_CanExecute then allows computing again if
			// Hangji has at least two rows.
			mohaopeigui.Baocuejisuan0();
			huanyuan.Jiesubaocuen();
			Jisuan = 0;
			issujugaibian = true;
			zuangtai.Suomingzifu = mohaopeigui.Suoming;
		}

		private void jisuanguifeng_Click(object sender, RoutedEventArgs e)
		{
			// The dialog is fetched from Xiangmuji by Guifengsezi's assembly-qualified name and
			// cast to GuifengseziW. Only a true dialog result continues.
			GuifengseziW guifengseziW = (GuifengseziW)Xiangmuji.Xiangmu(typeof(Guifengsezi).AssemblyQualifiedName);
			bool? dialogResult = guifengseziW.ShowDialog();
			if (dialogResult.GetValueOrDefault() && dialogResult.HasValue)
			{
				Mohaopeigui mohaopeigui = (Mohaopeigui)DataContext;
				double guifeng = mohaopeigui.Guifeng;
				double? yuliuguifeng = guifengseziW.Suju.Yuliuguifeng;
				// The dialog returns true only with a result, so the value is not null here. The
				// data is left alone when it equals the current one.
				if (guifeng == yuliuguifeng)
				{
					return;
				}
				double value = guifengseziW.Suju.Yuliuguifeng.Value;
				if (mohaopeigui.Guifeng != value)
				{
					// The new and old Guifeng values go to Suxingfuzi inside the bracket before
					// the property is set. Then Baocuejisuan0 runs and the view state is synced
					// from the model.
					huanyuan.Kaisibaocuen();
					huanyuan.Suxingfuzi(mohaopeigui, "Guifeng", value, mohaopeigui.Guifeng);
					mohaopeigui.Guifeng = value;
					mohaopeigui.Baocuejisuan0();
					Jisuan = mohaopeigui.Jisuan;
					issujugaibian = true;
					huanyuan.Jiesubaocuen();
				}
			}
		}

		private void jisuanguifenghe_Click(object sender, RoutedEventArgs e)
		{
			// Guifeng is set to Guifenghepingjun's result rounded to one decimal; for example,
			// 12.34 becomes 12.3 and 12.36 becomes 12.4. Unlike jisuanguifeng_Click, the value
			// goes only through Suxingfuzi, and there is no equality check, so Baocuejisuan0 runs
			// every time.
			huanyuan.Kaisibaocuen();
			Mohaopeigui mohaopeigui = DataContext as Mohaopeigui;
			double num = Math.Round(mohaopeigui.Guifenghepingjun(), 1);
			huanyuan.Suxingfuzi(mohaopeigui, "Guifeng", num, mohaopeigui.Guifeng);
			mohaopeigui.Baocuejisuan0();
			Jisuan = mohaopeigui.Jisuan;
			huanyuan.Jiesubaocuen();
			issujugaibian = true;
		}

		private void Sujubiao_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
		{
			// Runs when the grid creates an item for a new row. Hangjixinhang receives huanyuan
			// and the new row, and the state drops to 0 in both the model and the view.
			Mohaopeigui obj = (Mohaopeigui)DataContext;
			obj.Hangjixinhang(huanyuan, (Mohaopeiguihang)e.NewItem);
			issujugaibian = true;
			Jisuan = (obj.Jisuan = 0);
		}

		private void jiaru_Click(object sender, RoutedEventArgs e)
		{
			// Jiaruhang runs inside one bracket. The Jisuan state is not synced on this path.
			huanyuan.Kaisibaocuen();
			Mohaopeigui mohaopeigui = DataContext as Mohaopeigui;
			mohaopeigui.Jiaruhang();
			issujugaibian = true;
			huanyuan.Jiesubaocuen();
		}

		private void zixuanze_Checked(object sender, RoutedEventArgs e)
		{
			// A true IsChecked reloads the list from Zisuoyinji and selects its first entry. False
			// or null hides the list with Hidden, which keeps its layout space.
			bool? isChecked = ((CheckBox)sender).IsChecked;
			if (isChecked.GetValueOrDefault() && isChecked.HasValue)
			{
				zisuoyin.Visibility = Visibility.Visible;
				Mohaopeigui mohaopeigui = DataContext as Mohaopeigui;
				zisuoyin.ItemsSource = mohaopeigui.Zisuoyinji();
				zisuoyin.SelectedIndex = 0;
			}
			else
			{
				zisuoyin.Visibility = Visibility.Hidden;
			}
		}

		private void cuimo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Index 0 of cuimo hides every input tied to it: in the detail panel, biao1 column 1
			// and the side panel. Any other index shows them. cemo_SelectionChanged does the same
			// with column 2.
			if (cuimo.SelectedIndex == 0)
			{
				qicuimoming.Visibility = Visibility.Collapsed;
				qicuimob.Visibility = Visibility.Collapsed;
				zicuimoming.Visibility = Visibility.Collapsed;
				zicuimob.Visibility = Visibility.Collapsed;
				cuimofanweiming.Visibility = Visibility.Collapsed;
				cuimofanweib.Visibility = Visibility.Collapsed;
				biao1.Columns[1].Visibility = Visibility.Collapsed;
				zicuimofanwei1.Visibility = Visibility.Collapsed;
				zicuimo1.Visibility = Visibility.Collapsed;
			}
			else
			{
				qicuimoming.Visibility = Visibility.Visible;
				qicuimob.Visibility = Visibility.Visible;
				zicuimoming.Visibility = Visibility.Visible;
				zicuimob.Visibility = Visibility.Visible;
				cuimofanweiming.Visibility = Visibility.Visible;
				cuimofanweib.Visibility = Visibility.Visible;
				biao1.Columns[1].Visibility = Visibility.Visible;
				zicuimofanwei1.Visibility = Visibility.Visible;
				zicuimo1.Visibility = Visibility.Visible;
			}
		}

		private void cemo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (cemo.SelectedIndex == 0)
			{
				qicemoming.Visibility = Visibility.Collapsed;
				qicemob.Visibility = Visibility.Collapsed;
				zicemoming.Visibility = Visibility.Collapsed;
				zicemob.Visibility = Visibility.Collapsed;
				cemofanweiming.Visibility = Visibility.Collapsed;
				cemofanweib.Visibility = Visibility.Collapsed;
				biao1.Columns[2].Visibility = Visibility.Collapsed;
				zicemofanwei1.Visibility = Visibility.Collapsed;
				zicemo1.Visibility = Visibility.Collapsed;
			}
			else
			{
				qicemoming.Visibility = Visibility.Visible;
				qicemob.Visibility = Visibility.Visible;
				zicemoming.Visibility = Visibility.Visible;
				zicemob.Visibility = Visibility.Visible;
				cemofanweiming.Visibility = Visibility.Visible;
				cemofanweib.Visibility = Visibility.Visible;
				biao1.Columns[2].Visibility = Visibility.Visible;
				zicemofanwei1.Visibility = Visibility.Visible;
				zicemo1.Visibility = Visibility.Visible;
			}
		}

		private void jisuan_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Runs only when Xinxi.Siyong() returns true. Jisuaned and the Suxingfuzi entry that
			// moves Jisuan to 1 share one bracket. Items.Refresh then redraws the rows with their
			// computed values.
			if (Xinxi.Siyong())
			{
				zuangtai.Setsuoming("正在计算...");
				Mohaopeigui mohaopeigui = (Mohaopeigui)DataContext;
				huanyuan.Kaisibaocuen();
				mohaopeigui.Jisuaned();
				huanyuan.Suxingfuzi(mohaopeigui, "Jisuan", 1, mohaopeigui.Jisuan);
				huanyuan.Jiesubaocuen();
				Jisuan = 1;
				issujugaibian = true;
				biao.Items.Refresh();
				zuangtai.Suomingzifu = mohaopeigui.Suoming;
			}
		}

		private void jisuan_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			Mohaopeigui mohaopeigui = (Mohaopeigui)DataContext;
			// Computing needs state 0 and more than one entry in Hangji. A record in state 1, or
			// one with a single row, leaves the command disabled.
			e.CanExecute = (mohaopeigui.Jisuan == 0 && mohaopeigui.Hangji.Count > 1);
		}

		private void dayin_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			A4dayin a4dayin = new A4dayin();
			// With quanbu false, collapsed sections print only their header and summary line.
			Dayin(a4dayin, quanbu: false);
			a4dayin.Dayin();
		}

		private void biaocaruhang_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Mohaopeigui mohaopeigui = (Mohaopeigui)DataContext;
			// The selected cells and huanyuan go to Hangjicaruhang. Jisuan is then read back,
			// because the model may have changed its own state.
			mohaopeigui.Hangjicaruhang(biao.SelectedCells, huanyuan);
			issujugaibian = true;
			Jisuan = mohaopeigui.Jisuan;
			zuangtai.Suomingzifu = mohaopeigui.Suoming;
		}

		private void biaosancuhang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// When Xinxi.R() is false, CanExecute keeps its default of false.
			if (Xinxi.R())
			{
				e.CanExecute = (bianji && ((Mohaopeigui)DataContext).Canhangjisancu(biao.SelectedCells));
			}
		}

		private void fanxiang_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Mohaopeigui mohaopeigui = (Mohaopeigui)DataContext;
			mohaopeigui.Fanxiang(biao.SelectedCells, huanyuan);
			issujugaibian = true;
			Jisuan = mohaopeigui.Jisuan;
			zuangtai.Suomingzifu = mohaopeigui.Suoming;
		}

		private void fanxiang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (Xinxi.R())
			{
				// Reversing needs editing, Jisuanfangsi 1 (the mode that shows columns 3 and 4)
				// and a selection in biao.
				e.CanExecute = (bianji && ((Mohaopeigui)DataContext).Jisuanfangsi == 1 && biao.Isxuanze());
			}
		}

		private void biaosancuhang_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Mohaopeigui mohaopeigui = (Mohaopeigui)DataContext;
			mohaopeigui.Hangjisancuhang(biao.SelectedCells, huanyuan);
			issujugaibian = true;
			Jisuan = mohaopeigui.Jisuan;
			// Setting CanUserAddRows off and back on makes the grid drop and re-create its
			// new-item placeholder row after rows were removed.
			biao.CanUserAddRows = false;
			biao.CanUserAddRows = true;
			zuangtai.Suomingzifu = mohaopeigui.Suoming;
		}

		private void biao1sancuhang_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Mohaopeigui mohaopeigui = (Mohaopeigui)DataContext;
			mohaopeigui.Xuanliaojisancuhang(biao1.SelectedCells, huanyuan);
			issujugaibian = true;
			Jisuan = mohaopeigui.Jisuan;
			biao.CanUserAddRows = false;
			biao.CanUserAddRows = true;
			zuangtai.Suomingzifu = mohaopeigui.Suoming;
		}

		private void biao1sancuhang_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Deleting from biao1 depends on xuanliao, not on bianji.
			if (Xinxi.R())
			{
				e.CanExecute = (xuanliao && biao1.Isxuanze());
			}
		}

		private void biaodayin_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Xinxi.Siyong("j");
			A4dayin a4dayin = new A4dayin();
			double num = a4dayin.Yebian.Left;
			double num2 = A4dayin.Yecicuen.Width - a4dayin.Yebian.Right;
			// Only biao is printed, across the full width between the margins, with no section
			// headers or summary lines.
			a4dayin.Jiabiao(biao, num, num2 - num, iskuanzan: false);
			a4dayin.Dayin();
		}

		private void biao1dayin_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Xinxi.Siyong("j");
			A4dayin a4dayin = new A4dayin();
			double num = a4dayin.Yebian.Left;
			double num2 = A4dayin.Yecicuen.Width - a4dayin.Yebian.Right;
			a4dayin.Jiabiao(biao1, num, num2 - num, iskuanzan: false);
			a4dayin.Dayin();
		}

		private void biao_DaocuExcel(object sender, ExecutedRoutedEventArgs e)
		{
			DataGridXml dataGridXml = new DataGridXml();
			// The grid is added with Jiabiao, then written by Sengcengwenjian with the two fixed
			// strings shown. biao1_DaocuExcel differs only in the grid.
			dataGridXml.Jiabiao(biao, true);
			dataGridXml.Sengcengwenjian("绝对零度", "磨耗配轨");
		}

		private void biao1_DaocuExcel(object sender, ExecutedRoutedEventArgs e)
		{
			DataGridXml dataGridXml = new DataGridXml();
			dataGridXml.Jiabiao(biao1, true);
			dataGridXml.Sengcengwenjian("绝对零度", "磨耗配轨");
		}

		private void biao_Dayinkongbiao(object sender, ExecutedRoutedEventArgs e)
		{
			A4dayin a4dayin = new A4dayin();
			double num = a4dayin.Yebian.Left;
			double num2 = A4dayin.Yecicuen.Width - a4dayin.Yebian.Right;
			// Same page width as biaodayin_Executed, but it goes through Jiakongbiao with the
			// extra value 18.0.
			a4dayin.Jiakongbiao(biao, num, num2 - num, iskuanzan: false, 18.0);
			a4dayin.Dayin();
		}

		private void biao_Dayinkongbiao1(object sender, ExecutedRoutedEventArgs e)
		{
			A4dayin a4dayin = new A4dayin();
			double num = a4dayin.Yebian.Left;
			double num2 = A4dayin.Yecicuen.Width - a4dayin.Yebian.Right;
			a4dayin.Jiakongbiao(biao1, num, num2 - num, iskuanzan: false, 18.0);
			a4dayin.Dayin();
		}

		private void zuce_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Shared gate for Print, grid printing and export: each of them depends on Xinxi.R()
			// alone.
			e.CanExecute = Xinxi.R();
		}

		private void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Undo and Redo are enabled by huanyuan's Ishoutui and Isqianjin.
			e.CanExecute = huanyuan.Ishoutui;
		}

		private void Undo_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// After stepping back, the model may hold a different state, so Jisuan is read back.
			// The setter reruns Hangxiansi if that state differs from the field. Suju is cast
			// through object to reach Mohaopeigui.
			huanyuan.Houtui();
			Jisuan = ((Mohaopeigui)(object)Suju).Jisuan;
			issujugaibian = true;
		}

		private void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = huanyuan.Isqianjin;
		}

		private void Redo_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			huanyuan.Qianjin();
			Jisuan = ((Mohaopeigui)(object)Suju).Jisuan;
			issujugaibian = true;
		}

		private void biaoLiexiangdeng_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (bianji && biao.CanLiexiangdeng);
		}

		private void biaoLiexiangdeng_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Mohaopeigui mohaopeigui = (Mohaopeigui)DataContext;
			huanyuan.Kaisibaocuen();
			// Liexiandeng works on biao inside the bracket and returns the column, whose path
			// comes from its ClipboardContentBinding. As in MohaopeiguiC_SourceUpdated, a
			// Xinguifeng column in state 4 calls Xiuzenged. Here, though, other columns do not
			// reset the state.
			DataGridColumn dataGridColumn = biao.Liexiandeng(huanyuan);
			string path = ((Binding)dataGridColumn.ClipboardContentBinding).Path.Path;
			if (jisuan == 4 && path == "Xinguifeng")
			{
				mohaopeigui.Xiuzenged();
			}
			huanyuan.Jiesubaocuen();
			issujugaibian = true;
			zuangtai.Suomingzifu = mohaopeigui.Suoming;
		}

		private void biaoZantie_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (bianji && biao.CanZantie);
		}

		private void biaoZantie_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Mohaopeigui mohaopeigui = (Mohaopeigui)DataContext;
			// Zantie pastes into biao inside one bracket, and the Jisuan state is left as it is.
			huanyuan.Kaisibaocuen();
			biao.Zantie(huanyuan);
			huanyuan.Jiesubaocuen();
			issujugaibian = true;
		}

		private void bianji_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Unlocking is offered only while editing is locked. bianji_Executed shows MimaF with
			// the stored Bianjizifu and, on a true result, applies Fuhe, so a false Fuhe keeps the
			// lock.
			e.CanExecute = (!bianji && Xinxi.R());
		}

		private void bianji_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			MimaF mimaF = new MimaF(((Mohaopeigui)DataContext).Bianjizifu);
			bool? dialogResult = mimaF.ShowDialog();
			if (dialogResult.GetValueOrDefault() && dialogResult.HasValue)
			{
				Bianji = mimaF.Fuhe;
			}
		}

		private void gaibianjimima_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Setting a password is offered only while editing is open. The new Mima is stored on
			// the model without changing Bianji, so the lock applies at the next Setsuju when the
			// stored text is not empty.
			e.CanExecute = (bianji && Xinxi.R());
		}

		private void gaibianjimima_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			MimaF mimaF = new MimaF();
			bool? dialogResult = mimaF.ShowDialog();
			if (dialogResult.GetValueOrDefault() && dialogResult.HasValue)
			{
				((Mohaopeigui)DataContext).Bianjizifu = mimaF.Mima;
				issujugaibian = true;
			}
		}

		private void xuanliao_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Same unlock pattern for selecting, using Xuanliaozifu. Here only GetValueOrDefault
			// is checked, which gives the same result as the two-part test used elsewhere.
			e.CanExecute = (!xuanliao && Xinxi.R());
		}

		private void xuanliao_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			MimaF mimaF = new MimaF(((Mohaopeigui)DataContext).Xuanliaozifu);
			if (mimaF.ShowDialog().GetValueOrDefault())
			{
				Xuanliao = mimaF.Fuhe;
			}
		}

		private void gaixuanliaomima_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (xuanliao && Xinxi.R());
		}

		private void gaixuanliaomima_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Same steps as gaibianjimima_Executed, but storing Xuanliaozifu.
			MimaF mimaF = new MimaF();
			bool? dialogResult = mimaF.ShowDialog();
			if (dialogResult.GetValueOrDefault() && dialogResult.HasValue)
			{
				((Mohaopeigui)DataContext).Xuanliaozifu = mimaF.Mima;
				issujugaibian = true;
			}
		}

		private void fenxi_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Analysis needs xuanliao and the model's Canfenxi; it does not check Xinxi.R().
			e.CanExecute = (xuanliao && (DataContext as Mohaopeigui).Canfenxi());
		}

		private void fenxi_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Fenxiing runs inside one bracket and the state is then read back, so the columns
			// follow whatever state the analysis leaves.
			Mohaopeigui mohaopeigui = DataContext as Mohaopeigui;
			huanyuan.Kaisibaocuen();
			mohaopeigui.Fenxiing();
			huanyuan.Jiesubaocuen();
			issujugaibian = true;
			Jisuan = mohaopeigui.Jisuan;
		}

		private void xiuzeng_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Xiuzeng, like Jiesu, needs state 4. After Xiuzenging, the view's Jisuan is not
			// synced.
			e.CanExecute = (xuanliao && Xinxi.R() && (DataContext as Mohaopeigui).Jisuan == 4);
		}

		private void xiuzeng_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Mohaopeigui mohaopeigui = DataContext as Mohaopeigui;
			huanyuan.Kaisibaocuen();
			mohaopeigui.Xiuzenging();
			huanyuan.Jiesubaocuen();
			issujugaibian = true;
		}

		private void qiangzi_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Qiangzi needs state 3. Its handler syncs the state afterwards, so the columns can
			// change.
			e.CanExecute = (xuanliao && Xinxi.R() && (DataContext as Mohaopeigui).Jisuan == 3);
		}

		private void qiangzi_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Mohaopeigui mohaopeigui = DataContext as Mohaopeigui;
			huanyuan.Kaisibaocuen();
			mohaopeigui.Qiangziing();
			huanyuan.Jiesubaocuen();
			issujugaibian = true;
			Jisuan = mohaopeigui.Jisuan;
		}

		private void jiesu_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (xuanliao && Xinxi.R() && (DataContext as Mohaopeigui).Jisuan == 4);
		}

		private void jiesu_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// A Yes/No box asks first; No leaves the record as it is.
			if (MessageBox.Show("清除选料集?", "结束", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
			{
				Mohaopeigui mohaopeigui = DataContext as Mohaopeigui;
				huanyuan.Kaisibaocuen();
				mohaopeigui.Jiesuing();
				huanyuan.Jiesubaocuen();
				issujugaibian = true;
				Jisuan = mohaopeigui.Jisuan;
			}
		}

		private void jisuanfangsi_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// A change of computing mode only reruns Hangxiansi, which shows or hides columns 3
			// and 4; the state is not reset.
			Hangxiansi();
		}
	}
}

/*
 * Main window of a document workspace. Its tab items each hold an ILyxiangmu, and the whole set is
 * read from and written to one .lyjl file through the Xuliehua/Xulie serializers. Routed commands
 * registered in the static constructor are bound to handlers in the instance constructor. The
 * handlers share state: isxiangmucuenzai, isgaibian, weidakai, lujingwenjian and the open stream
 * wenjianliu. Guanbixiangmu is the single gate that prompts for saving and resets that state, so
 * new, open and window closing all go through it first. Baocuen and Dakai are the two ends of the
 * file round trip.
 */
namespace Lys
{
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Wpfs.Yicangs;
using Lys;
using Lys.Xuliehuas;
using Lys.Dayins;
using Lys.Jiekou;
using Microsoft.Win32;

using System.CodeDom.Compiler;
using System.Windows.Markup;

/// <summary>
/// 主界面类
/// </summary>
public partial class Lyw : Window, INotifyPropertyChanged
{
		#region Fields

	/// <summary>
	/// Custom routed commands shared by every Lyw instance; they are created once in the static
	/// constructor before any instance binds them.
	/// </summary>
	public static RoutedUICommand MTuicu;
	public static RoutedUICommand MTianjiaxinxiang;
	public static RoutedUICommand MFuzixiangmu;
	public static RoutedUICommand MSancuxiangmu;
	public static RoutedUICommand MTianjiaxianyou;
	public static RoutedUICommand MDakaixuanze;
	public static RoutedUICommand MQuanbudayin;
	public static RoutedUICommand MMoveRight;
	public static RoutedUICommand MMoveLeft;
	public static RoutedUICommand MGuanyu;

	/// <summary>
	/// Created lazily by the Yeguanbimingling getter and then reused.
	/// </summary>
	private RelayCommand yeguanbimingling;
	private System.Timers.Timer zongduan = new System.Timers.Timer();
	/// <summary>
	/// True when the opened file had entries that were not loaded; it adds the bufen suffix to the
	/// title and makes saving warn that those entries would be lost.
	/// </summary>
	bool weidakai = false;
	static string bufen = "(部分)";
	private PropertyChangedEventHandler propertyChanged;
	/// <summary>
	/// Static, so the zoom factor is shared by all windows of this type, not stored per instance.
	/// </summary>
	private static double scale = 1;
	/// <summary>
	/// Stream for the current file, opened by Dakai and kept until the next save, open or close
	/// replaces or releases it.
	/// </summary>
	private Stream wenjianliu;

	/// <summary>
	/// Set once a workspace exists; Save, Save As and Close are enabled only while it is true, and
	/// Guanbixiangmu does nothing without it.
	/// </summary>
	private bool isxiangmucuenzai = false;
	/// <summary>
	/// Null until the workspace has been saved or opened, which is what makes a plain Save show the
	/// file dialog.
	/// </summary>
	private string lujingwenjian;
	private string xiangmuming;
	/// <summary>
	/// Workspace-level change flag for reordering, renaming, adding and removing items;
	/// Guanbixiangmu also folds in each item's own Issujugaibian.
	/// </summary>
	private bool isgaibian = false;

	Zuangtai zuangtai;

	#endregion Fields

	#region Constructors
#pragma warning disable 0414
	/// <summary>
	/// 构造函数
	/// </summary>
	public Lyw()
	{
		this.InitializeComponent();

		// Must follow InitializeComponent, since b and p are only assigned there.
		this.zuangtai = new Zuangtai(b, p, this);

		CommandBinding xinjianlingcuenConmmand = new CommandBinding(ApplicationCommands.New);
		xinjianlingcuenConmmand.Executed += xinjian_Executed;
		this.CommandBindings.Add(xinjianlingcuenConmmand);

		CommandBinding dakaiquanbulingcuenConmmand = new CommandBinding(ApplicationCommands.Open);
		dakaiquanbulingcuenConmmand.Executed += dakaiquanbu_Executed;
		this.CommandBindings.Add(dakaiquanbulingcuenConmmand);

		CommandBinding baocuenlingcuenConmmand = new CommandBinding(ApplicationCommands.Save);
		baocuenlingcuenConmmand.Executed += baocuen_Executed;
		baocuenlingcuenConmmand.CanExecute += baocuen_CanExecute;
		this.CommandBindings.Add(baocuenlingcuenConmmand);

		// Save and Save As share baocuen_CanExecute, so both are enabled only while a workspace
		// exists.
		CommandBinding lingcuenlingcuenConmmand = new CommandBinding(ApplicationCommands.SaveAs);
		lingcuenlingcuenConmmand.Executed += lingcuen_Executed;
		lingcuenlingcuenConmmand.CanExecute += baocuen_CanExecute;
		this.CommandBindings.Add(lingcuenlingcuenConmmand);

		CommandBinding guanbilingcuenConmmand = new CommandBinding(ApplicationCommands.Close);
		guanbilingcuenConmmand.Executed += guanbi_Executed;
		guanbilingcuenConmmand.CanExecute += guanbi_CanExecute;
		this.CommandBindings.Add(guanbilingcuenConmmand);

		CommandBinding xiangguanConmmand = new CommandBinding(ApplicationCommands.Help);
		xiangguanConmmand.Executed += bangzu_Executed;
		this.CommandBindings.Add(xiangguanConmmand);

		this.CommandBindings.Add(new CommandBinding(MTuicu, tuicuzixing));
		// The three add commands share tianjiaxinxiangtingzi, so they are enabled only once at
		// least one item is present, meaning after New or Open has started a workspace.
		this.CommandBindings.Add(new CommandBinding(MTianjiaxinxiang, tianjiaxinxiangzixing, tianjiaxinxiangtingzi));
		this.CommandBindings.Add(new CommandBinding(MFuzixiangmu, tianjiafuzixiangzixing, tianjiaxinxiangtingzi));
		this.CommandBindings.Add(new CommandBinding(MTianjiaxianyou, tianjiaxianyouzixing, tianjiaxinxiangtingzi));
		this.CommandBindings.Add(new CommandBinding(MDakaixuanze, dakaixuanze_Executed));
		this.CommandBindings.Add(new CommandBinding(MQuanbudayin, dayin_Executed, dayin_CanExecute));
		this.CommandBindings.Add(new CommandBinding(MMoveRight, moveright_Executed, moveright_CanExecute));
		this.CommandBindings.Add(new CommandBinding(MMoveLeft, moveleft_Executed, moveleft_CanExecute));
		this.CommandBindings.Add(new CommandBinding(MGuanyu, guanyu_Executed));

		// The window is its own data context, so bindings inside it resolve against ItemVisi,
		// Scale and Scalezi and hear their change notifications.
		this.DataContext = this;
	}
#pragma warning restore 0414
	private void NewMethod()
	{
		Canvas caogaohua = this.FindResource("caogaojisuan") as Canvas;
		double width = caogaohua.ActualWidth;
		double height = caogaohua.ActualHeight;
		RenderTargetBitmap renderBitmap = new RenderTargetBitmap(30, 30, 96, 96, PixelFormats.Default);
		renderBitmap.Render(caogaohua);
		PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
		pngEncoder.Frames.Add(BitmapFrame.Create(renderBitmap));
		var stream = new MemoryStream();
		pngEncoder.Save(stream);
		BitmapImage bitImg = new BitmapImage();
		bitImg.BeginInit();
		bitImg.StreamSource = stream;
		bitImg.EndInit();
		stream = null;
	}

	#endregion Constructors

	#region Properties

	/// <summary>
	/// 关闭页面命令
	/// </summary>
	public ICommand Yeguanbimingling
	{
		get
		{
			// The RelayCommand is built on first access and returned on every later call, so all
			// bindings share one instance.
			if (this.yeguanbimingling == null)
			{
				this.yeguanbimingling = new RelayCommand(parm => this.CloseTab_Execute(parm), parm => this.CloseTab_CanExecute(parm));
			}

			return this.yeguanbimingling;
		}
	}

	private bool Weidakai
	{
		get
		{
			return weidakai;
		}
	}

	#endregion Properties

	#region Methods

	/// <summary>
	/// Runs once before any instance constructor, so the command fields are non-null by the time
	/// CommandBindings are built.
	/// </summary>
	static Lyw()
	{
		InputGestureCollection tuicukuaijiejian = new InputGestureCollection();
		// Only the exit command gets a keyboard gesture (Alt+F4); the others have none.
		tuicukuaijiejian.Add(new KeyGesture(Key.F4, ModifierKeys.Alt));
		MTuicu = new RoutedUICommand("退出", "MTuicu", typeof(Lyw), tuicukuaijiejian);
		MTianjiaxinxiang = new RoutedUICommand("添加新建项目", "MTianjiaxinxiang", typeof(Lyw));
		MFuzixiangmu = new RoutedUICommand("复制项目", "MTianjiazixiang", typeof(Lyw));
		MSancuxiangmu = new RoutedUICommand("删除项目", "MSancuxiangmu", typeof(Lyw));
		MTianjiaxianyou = new RoutedUICommand("添加现有项目", "MTianjiaxianyou", typeof(Lyw));
		MDakaixuanze = new RoutedUICommand("选择", "MDakaixuanze", typeof(Lyw));
		MQuanbudayin = new RoutedUICommand("全部打印", "MQuanbudayin", typeof(Lyw));
		MMoveRight = new RoutedUICommand("移动右", "MMoveRight", typeof(Lyw));
		MMoveLeft = new RoutedUICommand("移动左", "MMoveLeft", typeof(Lyw));
		MGuanyu = new RoutedUICommand("关于", "MGuanyu", typeof(Lyw));
	}

	#region 命令处理
	/// <summary>
	/// 关于命令
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void guanyu_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		Guanyu guanyu = new Guanyu();
		guanyu.ShowDialog();
	}

	#region 视图仓移动命令
	/// <summary>
	/// 仓视图向右移动命令
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void moveright_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		// Moves the selected item one place right by removing it and reinserting it at index+1.
		// For example, with [a,b,c] and b selected, the list becomes [a,c] and then [a,c,b]. The
		// item is selected again because removing it drops the selection.
		int gaibianxiang = ye.Items.IndexOf(ye.SelectedItem);
		object gaibian = ye.SelectedItem;
		ye.Items.RemoveAt(gaibianxiang);
		ye.Items.Insert(gaibianxiang + 1, gaibian);
		ye.SelectedItem = gaibian;
		isgaibian = true;
	}

	private void moveright_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		// With no tab selected SelectedIndex is -1, so the command stays disabled.
		e.CanExecute = (ye.Items.Count > 0) && (ye.SelectedIndex >= 0) && (ye.SelectedIndex < ye.Items.Count - 1);
	}

	/// <summary>
	/// 视图视图向左移动命令
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void moveleft_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		// Same as moving right but reinserts at index-1; moveleft_CanExecute keeps the index above
		// 0, so the insert position is never negative.
		int gaibianxiang = ye.Items.IndexOf(ye.SelectedItem);
		object gaibian = ye.SelectedItem;
		ye.Items.RemoveAt(gaibianxiang);
		ye.Items.Insert(gaibianxiang - 1, gaibian);
		ye.SelectedItem = gaibian;
		isgaibian = true;
	}

	private void moveleft_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = (ye.Items.Count > 0) && (ye.SelectedIndex > 0);
	}
	#endregion//视图仓移动结束从命令

	/// <summary>
	/// 全选打印命令
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void dayin_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		// Any exception from Xinxi.Siyong is replaced by a Pohuaiyicang exception, so the print
		// dialog never opens in that case.
		try
		{
			Xinxi.Siyong();
		}
		catch (Exception)
		{
			throw new Wpfs.Yicangs.Pohuaiyicang();
		}
		QuanbudayinW dayinfenyi = new QuanbudayinW();
		if (dayinfenyi.ShowDialog() == true)
		{
			Xinxi.Siyong("sdf");
			// Remembers the current selection so it can be restored after each item has been
			// selected in turn for printing.
			int xiangmu = ye.SelectedIndex;
			int paixu = 0;
			A4dayin dayinzhi = new A4dayin();
			foreach (TabItem x in ye.Items)
			{
				if (dayinfenyi.Xiangmuming)
				{
					dayinzhi.Siyongkuai(22);
					dayinzhi.Jiazifu((string)x.Header, dayinzhi.Yebian.Left, dayinzhi.Y);
				}
				// Each item is selected and the layout forced before it prints, so its content has
				// been laid out when Dayin runs.
				ye.SelectedIndex = paixu;
				ye.UpdateLayout();
				ILyxiangmu lyx = (ILyxiangmu)x.Content;
				lyx.Dayin(dayinzhi, !dayinfenyi.Suojian);
				paixu++;
				// With Dandu set, a new page starts between items but not after the last one; for
				// three items, pages break after the first and second only. Otherwise
				// Siyongkuai(30) is called between items.
				if (dayinfenyi.Dandu && paixu < ye.Items.Count)
				{
					dayinzhi.Xinye();
				}
				else
				{
					dayinzhi.Siyongkuai(30);
				}
			}
			ye.SelectedIndex = xiangmu;
			dayinzhi.Dayin();
		}
	}

	private void dayin_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		// Needs at least one item and a true result from Xinxi.R().
		e.CanExecute = ye.Items.Count > 0 && Xinxi.R();
	}

	/// <summary>
	/// 新建命令处理
	/// </summary>
	/// <param name="sender">发送者</param>
	/// <param name="e">事件实例</param>
	private void xinjian_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		XiangmuW xm_shuru = new XiangmuW();
		bool? dialogResult = xm_shuru.ShowDialog();
		if (dialogResult == true)
		{
			// Xiangmu returns either an ILyxiangmu, which becomes the first tab of a new
			// workspace, or a window that is only shown modally and changes nothing here.
			object yey = Xiangmuji.Xiangmu(xm_shuru.Xuanxiang.Leiming);
			if (yey is ILyxiangmu)
			{
				// The current workspace is closed first; if the user cancels its save prompt,
				// nothing is created.
				if (Guanbixiangmu())
				{
					ILyxiangmu yeyXing = (ILyxiangmu)yey;
					yeyXing.Setzuangtai(this.zuangtai);
					if (yeyXing != null)
					{
						isgaibian = true;
						TabItem z = new TabItem();
						z.Header = xm_shuru.Ming;
						((UserControl)yeyXing).Width = z.Width;
						((UserControl)yeyXing).Height = z.Height;
						yeyXing.Yeji = ye;
						this.xiangmuming = xm_shuru.Ming;
						this.Title = xm_shuru.Ming + " - 路影";
						z.Content = yeyXing;
						ye.Items.Add(z);
						propertyChanged(this, new PropertyChangedEventArgs("ItemVisi"));
						ye.SelectedItem = z;
						isxiangmucuenzai = true;
					}
				}
			}
			else
			{
				Window yey_ = (Window)yey;
				yey_.ShowDialog();
			}
		}
	}

	/// <summary>
	/// 打开全部命令处理
	/// </summary>
	/// <param name="sender">发送者</param>
	/// <param name="e">事件实例</param>
	private void dakaiquanbu_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		this.Dakai(true, true);
	}

	private void dakaixuanze_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		this.Dakai(false, true);
	}

	/// <summary>
	/// 保存命令处理
	/// </summary>
	/// <param name="sender">发送者</param>
	/// <param name="e">事件实例</param>
	private void baocuen_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		// A plain Save shows the file dialog only while no path is known yet.
		this.Baocuen(this.lujingwenjian == null);
	}

	/// <summary>
	/// 保存命令是否可执行
	/// </summary>
	/// <param name="sender">发送者</param>
	/// <param name="e">命令是否可执行实例</param>
	private void baocuen_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = this.isxiangmucuenzai;
	}

	/// <summary>
	/// 另存为命令处理
	/// </summary>
	/// <param name="sender">发送者</param>
	/// <param name="e">事件实例</param>
	private void lingcuen_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		this.Baocuen(true);
	}

	/// <summary>
	/// 关闭命令处理
	/// </summary>
	/// <param name="sender">发送者</param>
	/// <param name="e">事件实例</param>
	private void guanbi_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		this.Guanbixiangmu();
	}

	/// <summary>
	/// 关闭命令是否可执行
	/// </summary>
	/// <param name="sender">发送者</param>
	/// <param name="e">命令是否可执行实例</param>
	private void guanbi_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = this.isxiangmucuenzai;
	}

	/// <summary>
	/// 帮助命令处理
	/// </summary>
	/// <param name="sender">发送者</param>
	/// <param name="e">事件实例</param>
	private void bangzu_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		// The help file is named by a relative path, so it is resolved against the process's
		// current directory.
		System.Windows.Forms.Help.ShowHelp(null, "路影帮助.chm");
	}

	/// <summary>
	/// 退出命令处理
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void tuicuzixing(object sender, ExecutedRoutedEventArgs e)
	{
		this.Close();
	}

	/// <summary>
	/// 添加新项目命令处理
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void tianjiaxinxiangzixing(object sender, ExecutedRoutedEventArgs e)
	{
		XiangmuW xm_shuru = new XiangmuW();
		bool? dialogResult = xm_shuru.ShowDialog();
		if (dialogResult == true)
		{
			object yey = Xiangmuji.Xiangmu(xm_shuru.Xuanxiang.Leiming);
			if (yey is ILyxiangmu)
			{
				// Unlike New, this adds to the current workspace without closing it, changing the
				// title or selecting the new item.
				ILyxiangmu yeyXing = (ILyxiangmu)yey;
				yeyXing.Setzuangtai(this.zuangtai);
				if (yeyXing != null)
				{
					isgaibian = true;
					TabItem z = new TabItem();
					z.Header = xm_shuru.Ming;
					((UserControl)yeyXing).Width = z.Width;
					((UserControl)yeyXing).Height = z.Height;
					yeyXing.Yeji = ye;
					z.Content = yeyXing;
					ye.Items.Add(z);
					propertyChanged(this, new PropertyChangedEventArgs("ItemVisi"));
				}
			}
			else
			{
				Window yey_ = (Window)yey;
				yey_.ShowDialog();
			}
		}
	}

	private void tianjiaxinxiangtingzi(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = ye.Items.Count > 0;
	}

	/// <summary>
	/// 复制项目命令
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void tianjiafuzixiangzixing(object sender, ExecutedRoutedEventArgs e)
	{
		// The copy is made from the selected item's Suju via Get, and a fresh ILyxiangmu is built
		// from it; the header is the original's prefixed with a copy marker.
		ILyxiangmu yeyXing = (ILyxiangmu)((TabItem)ye.Items[ye.SelectedIndex]).Content;
		if (yeyXing != null)
		{
			isgaibian = true;
			ILuyingsuju suju = (ILuyingsuju)yeyXing.Suju.Get();
			ILyxiangmu yey = suju.Getluyingxiangmu();
			yey.Setzuangtai(this.zuangtai);
			TabItem z = new TabItem();
			z.Header = "复制 " + ((TabItem)ye.Items[ye.SelectedIndex]).Header;
			((UserControl)yey).Width = z.Width;
			((UserControl)yey).Height = z.Height;
			yey.Yeji = ye;
			z.Content = yey;
			ye.Items.Add(z);
			propertyChanged(this, new PropertyChangedEventArgs("ItemVisi"));
		}
	}

	/// <summary>
	/// 添加现有项目命令
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void tianjiaxianyouzixing(object sender, ExecutedRoutedEventArgs e)
	{
		// Selective mode that appends to the current workspace: Guanbixiangmu is skipped, so
		// existing items stay.
		this.Dakai(false, false); /*打开并导入当前*/
	}
	#endregion

	#region INotifyPropertyChanged 成员

	public event PropertyChangedEventHandler PropertyChanged
	{
		add
		{
			PropertyChangedEventHandler current = this.propertyChanged;
			PropertyChangedEventHandler previous;
			do
			{
				previous = current;
				PropertyChangedEventHandler combined = (PropertyChangedEventHandler)global::System.Delegate.Combine(previous, value);
				// Lock-free subscribe: the combined delegate is swapped in only if the field still
				// holds the value it was built from, and the loop retries when another thread
				// changed it in between.
				current = global::System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, combined, previous);
			} while (current != previous);
		}
		remove
		{
			PropertyChangedEventHandler current = this.propertyChanged;
			PropertyChangedEventHandler previous;
			do
			{
				previous = current;
				PropertyChangedEventHandler combined = (PropertyChangedEventHandler)global::System.Delegate.Remove(previous, value);
				current = global::System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, combined, previous);
			} while (current != previous);
		}
	}

	public Visibility ItemVisi
	{
		get
		{
			// Collapsed when there are no items; callers raise the ItemVisi notification after
			// each add, remove or clear so bindings re-read it.
			if (ye.Items.Count <= 0)
			{
				return Visibility.Collapsed;
			}
			return Visibility.Visible;
		}
	}
	#endregion
	public double Scale
	{
		get
		{
			return Lyw.scale;
		}
		set
		{
			// Both Scale and Scalezi are announced, since Scalezi is derived from the same static
			// value.
			Lyw.scale = value;
			this.propertyChanged(this, new PropertyChangedEventArgs("Scale"));
			this.propertyChanged(this, new PropertyChangedEventArgs("Scalezi"));
		}
	}

	public double Scalezi
	{
		get
		{
			// Percentage form of the zoom, for example 0.7 gives 70 and 1.5 gives 150.
			return System.Math.Round(Lyw.scale * 100);
		}
	}

	private bool Baocuen(bool xiansiduihua)
	{
		// The save dialog runs when asked for or when there is no path yet. Choosing a file clears
		// weidakai, since the new file will only contain what is loaded, so the partial-data
		// prompt below cannot appear on this path.
		if (xiansiduihua || this.lujingwenjian == null)
		{
			System.Windows.Forms.SaveFileDialog lingcuen = new System.Windows.Forms.SaveFileDialog();
			lingcuen.Filter = "路影文件|*.lyjl";
			lingcuen.FileName = System.IO.Path.GetFileNameWithoutExtension(xiangmuming);
			if (lingcuen.ShowDialog() != System.Windows.Forms.DialogResult.OK)
			{
				return false;
			}
			this.weidakai = false;
			this.lujingwenjian = lingcuen.FileName;
			xiangmuming = System.IO.Path.GetFileName(this.lujingwenjian);
			this.Title = this.xiangmuming + " - 路影";
		}
		// Reached with weidakai still set only when saving back to the path of a partly opened
		// file, where writing would drop the entries that were never loaded.
		if (this.Weidakai)
		{
			MessageBoxResult c = System.Windows.MessageBox.Show(xiangmuming + "有未打开的项目，直接保存会丢失数据。是否另为保存", "另存为", MessageBoxButton.YesNoCancel);
			if (c == MessageBoxResult.Yes)
			{
				// Yes reruns the save with the dialog forced; that branch clears weidakai, so the
				// nested call skips this prompt.
				Baocuen(true);
				return true;
			}
			else if (c == MessageBoxResult.No)
			{
				this.weidakai = false;
			}
			else if (c == MessageBoxResult.Cancel)
			{
				return false;
			}
		}
		Lyji x = new Lyji();
		ILyxiangmu yx = null;
		// Every item is packed with its header and Suju into a Lyji, and its own change flag is
		// cleared because its data is now in the file.
		foreach (TabItem item in ye.Items)
		{
			yx = (ILyxiangmu)item.Content;
			x.Add(new Ly((string)item.Header, yx.Suju));
			yx.Issujugaibian = false;
		}
		// The selected index is stored so Dakai can restore the selection.
		x.Xuanze = ye.SelectedIndex;
		// The held stream is closed before File.Open with FileMode.Create, since it may still hold
		// the same file open from Dakai.
		if (this.wenjianliu != null)
		{
			this.wenjianliu.Close();
		}
		this.wenjianliu = File.Open(this.lujingwenjian, FileMode.Create);
		Writer yzw = new Writer(this.wenjianliu);
		Xuliehua.Xulie(yzw, x);
		yzw.Close();
		this.isgaibian = false;
		if (!this.weidakai)
		{
			this.Title = this.xiangmuming + " - 路影";
		}
		else
		{
			this.Title = this.xiangmuming + bufen + " - 路影";
		}
		zuangtai.Suomingzifu = "已保存";
		return true;
	}

	/// <summary>
	/// 打开命令处理
	/// 实现：打开Lyjl文件，但支持“打开全部”和“打开选择”
	/// </summary>
	/// <param name="quanbu">是否全部</param>
	/// <param name="xinxiang">是否新打开</param>
	private void Dakai(bool quanbu, bool xinxiang)
	{
		// The file is chosen before anything is closed. When xinxiang is set, Guanbixiangmu then
		// runs, and a cancel there aborts the open.
		System.Windows.Forms.OpenFileDialog kaishi = new System.Windows.Forms.OpenFileDialog();
		kaishi.Multiselect = false;
		kaishi.Filter = "路影文件|*.lyjl";
		if (kaishi.ShowDialog() == System.Windows.Forms.DialogResult.OK)
		{
			if (xinxiang)
			{
				if (!Guanbixiangmu())
				{
					return;
				}
			}
			Dakai(kaishi.FileName, quanbu, xinxiang);
		}
	}

	/// <summary>
	/// 实现打开Lyjl文件
	/// </summary>
	/// <param name="lujingwenjian">带路径的文件名</param>
	/// <param name="quanbu">是否打开全部</param>
	/// <param name="xinxiang">是否新打开</param>
	public void Dakai(string lujingwenjian, bool quanbu, bool xinxiang)
	{
		// Public entry point that takes a path directly. A missing file only shows a message and
		// leaves the current items untouched.
		if (!File.Exists(lujingwenjian))
		{
			System.Windows.MessageBox.Show(lujingwenjian + " 文件不存在!", "打开", MessageBoxButton.OK, MessageBoxImage.Information);
			return;
		}
		Lyji wg = null;
		
		// The stream stays open on success and becomes wenjianliu; every other return closes it.
		Stream wj = File.OpenRead(lujingwenjian);
		try
		{
			Cengxuji.Jiansuocengxuming();
			Reader xw = new Reader(wj);
			if (quanbu)
			{
				wg = (Lyji)Xuliehua.Fanxulie(xw);
				if (wg == null)
				{
					wj.Close();
					return;
				}
			}
			else
			{
				// In selective mode weidakai is filled from the reader before the choice dialog,
				// and put back to the workspace's own value if the user cancels.
				bool yuanweidakai = this.weidakai;
				wg = Xulie.ToXuanzelyji(xw, out weidakai);
				if (wg == null)
				{
					wj.Close();
					return;
				}
				XuanzexianlugongW sjxxX = new XuanzexianlugongW(wg);
				bool? dialogResult = sjxxX.ShowDialog();
				if (dialogResult == true)
				{
					Xulie.Xuanze(xw, wg);
					this.isgaibian = true;
				}
				else
				{
					wj.Close();
					this.weidakai = yuanweidakai;
					return;
				}
			}
		}
		catch
		{
			// Any exception while reading closes the stream, reports an unsupported format and
			// returns before any item is added.
			wj.Close();
			System.Windows.MessageBox.Show("不支持\"" + lujingwenjian + "\"文件格式!", "打开", MessageBoxButton.OK, MessageBoxImage.Information);
			return;
		}
		ILyxiangmu yei = null;
		// Null entries or entries without Suju are skipped and mark the workspace as partly
		// opened. Loaded items start with Issujugaibian cleared so they are not counted as
		// changed.
		foreach (Ly item in wg)
		{
			if (item == null || item.Suju == null)
			{
				this.weidakai = true;
			}
			else
			{
				yei = item.Suju.Getluyingxiangmu();
				yei.Issujugaibian = false;
				yei.Setzuangtai(zuangtai);
				yei.Yeji = ye;
				TabItem z = new TabItem();
				z.Header = item.Ming;
				((UserControl)yei).Width = z.Width;
				((UserControl)yei).Height = z.Height;
				z.Content = yei;
				ye.Items.Add(z);
				propertyChanged(this, new PropertyChangedEventArgs("ItemVisi"));
			}
		}
		// A stored selection below zero, such as -1 from a save made with nothing selected, opens
		// on the first item instead.
		ye.SelectedIndex = wg.Xuanze < 0 ? 0 : wg.Xuanze;
		this.isxiangmucuenzai = true;
		this.xiangmuming = System.IO.Path.GetFileName(lujingwenjian);
		if (!weidakai)
		{
			this.Title = this.xiangmuming + " - 路影";
		}
		else
		{
			this.Title = this.xiangmuming + bufen + " - 路影";
		}
		this.lujingwenjian = lujingwenjian;
		if (this.wenjianliu != null)
		{
			this.wenjianliu.Close();
		}
		this.wenjianliu = wj;
	}

	/// <summary>
	/// Returns false only when the user cancels a prompt or the save dialog; true means the
	/// workspace, if any, is gone and all state is reset.
	/// </summary>
	private bool Guanbixiangmu()
	{
		if (isxiangmucuenzai)
		{
			ILyxiangmu yei ;
			// The per-item scan is needed only when the workspace flag is still clear, and it
			// stops at the first changed item.
			if (!this.isgaibian)
			{
				foreach (TabItem item in ye.Items)
				{
					yei = (ILyxiangmu)item.Content;
					if (yei.Issujugaibian)
					{
						this.isgaibian = true;
						break;
					}
				}
			}
			if (this.isgaibian)
			{
				// For a partly opened workspace, Yes saves under a new name through the dialog, No
				// clears weidakai and discards the changes, and Cancel keeps everything.
				if (this.Weidakai)
				{
					MessageBoxResult a = System.Windows.MessageBox.Show(xiangmuming + "有未打开的项目，直接保存会丢失数据。是否另为保存", "另存为", MessageBoxButton.YesNoCancel);
					if (a == MessageBoxResult.Yes)
					{
						if (!Baocuen(true))
						{
							return false;
						}
					}
					else if (a == MessageBoxResult.No)
					{
						this.weidakai = false;
					}
					else if (a == MessageBoxResult.Cancel)
					{
						return false;
					}
				}
				else
				{
					// Yes saves, showing the dialog only if there is no path yet; a cancelled
					// dialog keeps the workspace open. No discards the changes.
					MessageBoxResult jieguo = System.Windows.MessageBox.Show(xiangmuming + " 未保存\n是否保存?", "保存", MessageBoxButton.YesNoCancel);
					if (jieguo == MessageBoxResult.Yes)
					{
						if (!Baocuen(this.lujingwenjian == null))
						{
							return false;
						}
					}
					else if (jieguo == MessageBoxResult.Cancel)
					{
						return false;
					}
				}
			}
			//保存结束
			foreach (TabItem item in ye.Items)
			{
				yei = (ILyxiangmu)item.Content;
				if (yei.Issujugaibian)
				{
					yei.Setzuangtai(null);
				}
			}
			ye.Items.Clear();
			propertyChanged(this, new PropertyChangedEventArgs("ItemVisi"));
			this.Title = "路影";
			this.isxiangmucuenzai = false;
			this.lujingwenjian = null;
			this.isgaibian = false;
			this.weidakai = false;
			if (this.wenjianliu != null)
			{
				this.wenjianliu.Close();
				this.wenjianliu = null;
			}
		}
		return true;
	}

	#region 窗体事件处理

	#region 窗体生命周期

	/// <summary>
	/// 窗体关闭前事件
	/// </summary>
	/// <param name="sender">发送者</param>
	/// <param name="e">事件实例</param>
	private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		// Closing the window goes through the same save prompt, and a cancel there keeps the
		// window open.
		e.Cancel = !this.Guanbixiangmu();
	}

	#endregion 窗体生命周期

	#region 标签页事件

	/// <summary>
	/// 项目名鼠标双击打开事件
	/// </summary>
	/// <param name="sender">发送者</param>
	/// <param name="e">事件实例</param>
	private void xiangmuming_MouseDoubleClick(object sender, RoutedEventArgs e)
	{
		// Double-clicking makes the name box focusable with an I-beam cursor so it can be edited;
		// xiangmuming_LostFocus turns this off again.
		TextBox xiangmuming = (TextBox)sender;
		xiangmuming.Focusable = true;
		xiangmuming.Cursor = System.Windows.Input.Cursors.IBeam;
		isgaibian = true;
	}

	/// <summary>
	/// 项目名鼠标失去焦点事件
	/// </summary>
	/// <param name="sender">发送者</param>
	/// <param name="e">事件实例</param>
	private void xiangmuming_LostFocus(object sender, RoutedEventArgs e)
	{
		TextBox xiangmuming = (TextBox)sender;
		xiangmuming.Focusable = false;
		xiangmuming.SelectAll();
		xiangmuming.Cursor = System.Windows.Input.Cursors.Arrow;
	}

	/// <summary>
	/// 项目名文本框文本已更改事件
	/// </summary>
	/// <param name="sender">发送者</param>
	/// <param name="e">事件实例</param>
	private void xiangmuming_TextChanged(object sender, RoutedEventArgs e)
	{
		// Any text change marks the workspace changed, including changes not made by the user.
		isgaibian = true;
	}

	/// <summary>
	/// 上下文菜单打开时事件
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void ContextMenu_Opened(object sender, RoutedEventArgs e)
	{
		try
		{
			// Same check as printing: an exception from Xinxi.Siyong is rethrown as Pohuaiyicang.
			Xinxi.Siyong();
		}
		catch (Exception)
		{
			throw new Wpfs.Yicangs.Pohuaiyicang();
		}
	}

	#endregion 标签页事件

	#region 自定义标题栏事件

	private void biaotilan_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
	{
	}

	/// <summary>
	/// 最大化按钮点击事件
	/// </summary>
	/// <param name="sender">发送者</param>
	/// <param name="e">事件实例</param>
	private void zuidahua_Click(object sender, RoutedEventArgs e)
	{
	}

	/// <summary>
	/// 关闭按钮事件
	/// </summary>
	/// <param name="sender">发送者</param>
	/// <param name="e">事件实例</param>
	private void guanbi_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
	#endregion 自定义标题栏事件

	#region 功能区事件处理
	private void ye_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
	{
		// No selection occurs when the items are cleared or the last one is removed; b and
		// xiangmucaidan are emptied then.
		if (ye.SelectedItem == null)
		{
			this.b.Text = null;
			this.xiangmucaidan.Content = null;
		}
		else
		{
			this.b.Text = ((ILyxiangmu)((TabItem)ye.SelectedItem).Content).Suoming;
			// The selected item's commands; they act on the item that has the keyboard focus.
			this.xiangmucaidan.Content = ((ILyxiangmu)((TabItem)ye.SelectedItem).Content).Menu;
		}
	}


	private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
	{
		// Maps the five zoom entries to factors 0.5, 0.7, 1, 1.5 and 2; any other index leaves
		// Scale unchanged.
		switch (((ComboBox )sender).SelectedIndex )
		{
			case 0:
				Scale = 0.5;
				break;
			case 1:
				Scale = 0.7;
				break;
			case 2:
				Scale = 1;
				break;
			case 3:
				Scale = 1.5;
				break;
			case 4:
				Scale = 2;
				break;

		}
	}


	private void baocuenx_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// Index 0 binds the button to Save; any other index binds it to Save As.
		if (this.baocuenx.SelectedIndex == 0)
		{
			this.baocuen.Command = ApplicationCommands.Save;
		}
		else
		{
			this.baocuen.Command = ApplicationCommands.SaveAs;
		}
	}

	private void dakaix_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// Index 0 opens the whole file; any other index opens it in selective mode through
		// MDakaixuanze.
		if (this.dakaix.SelectedIndex == 0)
		{
			this.dakai.Command = ApplicationCommands.Open;
		}
		else
		{
			this.dakai.Command = MDakaixuanze;
		}
	}

	private void guanyux_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// Index 0 shows the about window; any other index shows help.
		if (this.guanyux.SelectedIndex == 0)
		{
			this.guanyu.Command = MGuanyu;
		}
		else
		{
			this.guanyu.Command = ApplicationCommands.Help;
		}
	}
	#endregion 功能区事件

	#endregion 窗体事件处理

	#endregion Methods

		#region Methods

	/// <summary>
	/// 关闭页面命令处理
	/// </summary>
	/// <param name="parm">命令窗口</param>
	private void CloseTab_Execute(object parm)
	{
		// Removing the last tab releases the open file stream; the workspace and its path stay, so
		// closing still asks to save.
		TabItem closeTabItem = parm as TabItem;
		// Anything other than a TabItem is ignored, and removal needs a Yes answer.
		if (closeTabItem != null)
		{
			string xinming = (string)closeTabItem.Header;
			if (MessageBox.Show("是否删除\"" + xinming + "\"项?", "删除项", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
			{
				ye.Items.Remove(closeTabItem);
				propertyChanged(this, new PropertyChangedEventArgs("ItemVisi"));
				// After the last item is removed the title goes back to its default, but
				// isxiangmucuenzai and lujingwenjian keep their values.
				if (ye.Items.Count <= 0)
				{
					this.Title = "路影";
					if (wenjianliu != null)
					{
						wenjianliu.Close();
						wenjianliu = null;
					}
				}
				isgaibian = true;
			}
		}
	}

	/// <summary>
	/// 关闭页面命令是否可执行
	/// </summary>
	/// <param name="parm">命令窗口</param>
	/// <returns>
	/// 命令窗口API不为空返回TRUE
	/// 否则返回FALSE</returns>
	private bool CloseTab_CanExecute(object parm)
	{
		// Only enabled TabItems can be closed through this command.
		TabItem closeTabItem = parm as TabItem;
		if (closeTabItem != null && closeTabItem.IsEnabled)
		{
			return true;
		}
		return false;
	}

	#endregion Methods
}
}

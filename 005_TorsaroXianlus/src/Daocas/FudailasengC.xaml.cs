/*
 * A WPF user control edits a Fudailaseng record: bound inputs, a calculation mode, a results table
 * and print/export commands. Setsuju must run before commands or edits: it sets DataContext, syncs
 * the mode and creates the undo buffer. Setzuangtai must also run first, because calculation and
 * edits write to the status object. Each user edit is caught by SourceUpdated and recorded in
 * huanyuan as one undo group with the mode reset to 0, which re-enables the calculate command;
 * calculating sets mode 1 and reveals the jisuan1 section.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using Torsaro.Xianlus.Xlyhs;
using Torsaro.Xianlus.Quxians;
using Wpfs.W;
using Wpfs.Cs;
using Wpfs.Huanyuans;
using Wpfs.Excels;
using Lys;
using Lys.Jiekou;
using Lys.Dayins;

namespace Torsaro.Xianlus.Daocas {
	// 分岔缩短轨配置（新建）窗口类
	public partial class FudailasengC : UserControl, ILyxiangmu {


		// 变量
		#region 变量

		// 缓冲管理
		Huanyuan huanyuan;

		// 变更标志
		bool bianji = true;

		/// <summary>
		/// Status object supplied through Setzuangtai; it stays null until then, so calculation and
		/// edit handlers need it set first.
		/// </summary>
		Zuangtai zuangtai;

		// 数据是否更改
		bool issujugaibian;

		// 计算模式。-1为未知，0不计算
		int jisuan = -1;

		#endregion


		// 构造方法
		#region 构造方法
		/// <summary>
		/// 构造方法
		/// </summary>
		internal FudailasengC() {
			// Bindings below are attached once here, but most handlers also need huanyuan and
			// DataContext, which only exist after Setsuju.
			InitializeComponent();

			// 更改订阅
			SourceUpdated += SuoduanguipeiziC_SourceUpdated;

			// 快捷键
			CommandBindings.Add(new CommandBinding(Xlyh.MJisuan, jisuan_Executed, jisuan_CanExecute));
			// The print command covers the whole control, while the table's own print, export and
			// blank-print commands are bound on biao, so they work where biao receives the
			// command.
			CommandBinding mingli = new CommandBinding(ApplicationCommands.Print, dayin_Executed, zuce_CanExecute);
			CommandBindings.Add(mingli);
			mingli = new CommandBinding(Wpfs.Cs.Dg.MDayin, biaodayin_Executed, zuce_CanExecute);
			biao.CommandBindings.Add(mingli);
			mingli = new CommandBinding(Wpfs.Cs.Dg.MDaocuExcel, biaodaocuXml_Executed, zuce_CanExecute);
			biao.CommandBindings.Add(mingli);
			mingli = new CommandBinding(Wpfs.Cs.Dg.MDayinkongbiao, biaodayinkongbiao_Executed, zuce_CanExecute);
			biao.CommandBindings.Add(mingli);

			mingli = new CommandBinding(ApplicationCommands.Undo, Undo_Executed, Undo_CanExecute);
			CommandBindings.Add(mingli);
			mingli = new CommandBinding(ApplicationCommands.Redo, Redo_Executed, Redo_CanExecute);
			CommandBindings.Add(mingli);

			CommandBindings.Add(new CommandBinding(Xlyh.MBianji, bianji_Executed, bianji_CanExecute));

			CommandBindings.Add(new CommandBinding(Xlyh.MGaibianjimima, gaibianjimima_Executed, gaibianjimima_CanExecute));



		}

		#endregion


		// 命令
		#region 命令

		// jisuan_Executed方法
		void jisuan_Executed(object sender, ExecutedRoutedEventArgs e) {

			// Calculation stops when Xinxi.Siyong() returns false; nothing is recorded or changed.
			if (!Xinxi.Siyong()) return;

			zuangtai.Setsuoming("正在计算...");
			Fudailaseng suju = (Fudailaseng)DataContext;

			// 记录原状态
			huanyuan.Kaisibaocuen();
			// The old mode is stored before Jisuan is set below, so undo can restore it. Bu takes
			// the new value (1) and then the current one.
			huanyuan.Bu(suju, "Jisuan", 1, suju.Jisuan);
			huanyuan.Jiesubaocuen();

			// Going through the property writes the mode into the data and runs Hangxiansi, which
			// shows the jisuan1 section for mode 1.
			Jisuan = 1;
			issujugaibian = true;
			biao.Items.Refresh();

			zuangtai.Suomingzifu = suju.Suoming;
		}


		// jisuan_CanExecute方法
		void jisuan_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			// Calculation is offered only while editing is on and the mode is 0, which edits and
			// the click handlers set. Example: after the radius changes the mode is 0, so the
			// command is enabled; after running it the mode is 1 and it greys out.
			e.CanExecute = bianji && Jisuan == 0;
		}


		// dayin_Executed方法
		void dayin_Executed(object sender, ExecutedRoutedEventArgs e) {
			A4dayin dy = new A4dayin();
			Dayin(dy, false);
			dy.Dayin();
		}

		// biaodayin_Executed方法
		void biaodayin_Executed(object sender, ExecutedRoutedEventArgs e) {
			Xinxi.Siyong("j");
			A4dayin dy = new A4dayin();
			// The table spans the printable width: from the left margin to the page width minus
			// the right margin.
			double zuo = dy.Yebian.Left, you = A4dayin.Yecicuen.Width - dy.Yebian.Right;
			dy.Jiabiao(biao, zuo, you - zuo, false);
			dy.Dayin();
		}


		// biaodayinkongbiao_Executed方法
		void biaodayinkongbiao_Executed(object sender, ExecutedRoutedEventArgs e) {
			A4dayin dy = new A4dayin();
			double zuo = dy.Yebian.Left, you = A4dayin.Yecicuen.Width - dy.Yebian.Right;
			dy.Jiakongbiao(biao, zuo, you - zuo, false, 18d);
			dy.Dayin();
		}


		// biaodaocuXml_Executed方法
		void biaodaocuXml_Executed(object sender, ExecutedRoutedEventArgs e) {
			DataGridXml exdc = new DataGridXml();
			exdc.Jiabiao(biao, true);
			exdc.Sengcengwenjian("绝对零度", "缩短轨配置");
		}


		// zuce_CanExecute方法
		void zuce_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			// Printing and export share this check and depend only on Xinxi.R(), not on edit mode.
			e.CanExecute = Xinxi.R();
		}


		// Undo_CanExecute方法
		void Undo_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = bianji && huanyuan.Ishoutui;
		}

		// Undo_Executed方法
		void Undo_Executed(object sender, ExecutedRoutedEventArgs e) {
			huanyuan.Houtui();
			// huanyuan has already restored the data, so the cached mode is re-read from it; the
			// setter then refreshes jisuan1 visibility.
			Jisuan = ((Fudailaseng)Suju).Jisuan;
			issujugaibian = true;
		}


		// Redo_CanExecute方法
		void Redo_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = bianji && huanyuan.Isqianjin;
		}

		// Redo_Executed方法
		void Redo_Executed(object sender, ExecutedRoutedEventArgs e) {
			huanyuan.Qianjin();
			Jisuan = ((Fudailaseng)Suju).Jisuan;
			issujugaibian = true;
		}


		// bianji_CanExecute方法
		void bianji_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			// Offered only while editing is off; once it is on, the password-change command takes
			// over.
			e.CanExecute = !bianji && Xinxi.R();
		}


		// bianji_Executed方法
		void bianji_Executed(object sender, ExecutedRoutedEventArgs e) {
			Fudailaseng suju = DataContext as Fudailaseng;

			// 输入密码
			MimaF mimaf = new MimaF(suju.Bianjizifu);
			if (mimaf.ShowDialog() == true) {
				// Edit mode is switched to whatever the dialog reports in Fuhe, so it can stay off
				// even after the dialog is confirmed.
				Bianji = mimaf.Fuhe;
			}
		}


		// gaibianjimima_CanExecute方法
		void gaibianjimima_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = bianji && Xinxi.R();
		}


		// gaibianjimima_Executed方法
		void gaibianjimima_Executed(object sender, ExecutedRoutedEventArgs e) {
			// 输入密码
			MimaF mimaf = new MimaF();
			if (mimaf.ShowDialog() == true) {
				(DataContext as Fudailaseng).Bianjizifu = mimaf.Mima;
				issujugaibian = true;
			}
		}

		#endregion


		// 方法
		#region 方法

		public Menu Menu => (Menu)FindResource("jisuanmenu0");

		/// <summary>
		/// 编辑
		/// </summary>
		public bool Bianji {
			// Editing starts as true, and the setter changes read-only flags only on a real
			// change. If the first value set is true, the inputs keep the read-only state the
			// markup gives them.
			get { return bianji; }
			set {
				if (bianji != value) {
					bool kedu = !value;
					weizi.IsReadOnly = kedu;
					cesengcang.IsReadOnly = kedu;
					zongxin.IsReadOnly = kedu;
					banjing.IsReadOnly = kedu;
					n.IsReadOnly = kedu;
					xiancang.IsReadOnly = kedu;
				}
				bianji = value;
			}
		}


		/// <summary>
		/// 计算公式。-1为未知，0不计算
		/// </summary>
		int Jisuan {
			get { return jisuan; }
			set {
				if (jisuan != value) {
					// One assignment updates both the cached field and the data's Jisuan. Equal
					// values are skipped, so Hangxiansi runs only on a change.
					jisuan = ((Fudailaseng)DataContext).Jisuan = value;
					Hangxiansi();
				}
			}
		}


		// 文档
		#region 文档

		/// <summary>
		/// 数据
		/// </summary>
		public ILuyingsuju Suju => (ILuyingsuju)DataContext;

		/// <summary>
		/// 数据是否更改
		/// </summary>
		public bool Issujugaibian {
			// The flag is set on every recorded change and on loading. Other code may clear it
			// through the setter.
			get { return issujugaibian; }
			set { issujugaibian = value; }
		}

		#endregion


		// 页计
		#region 页计

		/// <summary>
		/// 选项卡
		/// </summary>
		public TabControl Yeji { get; set; }


		/// <summary>
		/// 打印
		/// A4dayin dayin：打印
		/// bool quanbu：全部展开。True为全部展开计算过程
		/// </summary>
		public void Dayin(A4dayin dayin, bool quanbu) {
			// 图绝距
			double zuo = dayin.Yebian.Left, you = A4dayin.Yecicuen.Width - dayin.Yebian.Right;
			// Two columns are laid out with a 3-unit gap around the page centre. Example: width
			// 600, margins 50 give zuo 50, you 550, cen 298.5, cen1 301.5, so each column is 248.5
			// wide.
			double cen = A4dayin.Yecicuen.Width / 2 - 1.5;
			double cen1 = A4dayin.Yecicuen.Width / 2 + 1.5;
			// 尺寸、宽度
			double zuos = cen - zuo, yous = you - cen1;

			// 已知
			Expander yizi1 = new Expander();
			yizi1.Header = yizi.Header;
			yizi1.IsExpanded = quanbu || yizi.IsExpanded;
			// Room is requested for the section header before it is placed at dayin.Y; each row
			// below does the same with the label's border height.
			dayin.Siyongkuai(22);
			dayin.Jiayuansu(zuo, dayin.Y, yizi1);
			if (quanbu || yizi.IsExpanded) {
				dayin.Siyongkuai(weizimb.ActualHeight);
				// Each row prints the label on the left and the value on the right. The row height
				// comes from the label border, while the right cell uses its own border's height.
				dayin.Jiage(weizim.Text, zuo, dayin.Y, zuos, weizimb.ActualHeight, weizimb.BorderThickness);
				dayin.Jiage(weizi.Text, cen1, dayin.Y, yous, weizib.ActualHeight, weizib.BorderThickness);
				dayin.Siyongkuai(emb.ActualHeight);
				dayin.Jiage(em.Text, zuo, dayin.Y, zuos, emb.ActualHeight, emb.BorderThickness);
				dayin.Jiage(cesengcang.Text, cen1, dayin.Y, yous, eb.ActualHeight, eb.BorderThickness);
				dayin.Siyongkuai(jlmb.ActualHeight);
				dayin.Jiage(jlm.Text, zuo, dayin.Y, zuos, jlmb.ActualHeight, jlmb.BorderThickness);
				dayin.Jiage(zongxin.Text, cen1, dayin.Y, yous, jlb.ActualHeight, jlb.BorderThickness);
				dayin.Siyongkuai(demb.ActualHeight);
				dayin.Jiage(dem.Text, zuo, dayin.Y, zuos, demb.ActualHeight, demb.BorderThickness);
				dayin.Jiage(banjing.Text, cen1, dayin.Y, yous, deb.ActualHeight, deb.BorderThickness);
				dayin.Siyongkuai(nmb.ActualHeight);
				dayin.Jiage(nm.Text, zuo, dayin.Y, zuos, nmb.ActualHeight, nmb.BorderThickness);
				dayin.Jiage(n.Text, cen1, dayin.Y, yous, nb.ActualHeight, nb.BorderThickness);
				dayin.Siyongkuai(houcangmb.ActualHeight);
				dayin.Jiage(houcangm.Text, zuo, dayin.Y, zuos, houcangmb.ActualHeight, houcangmb.BorderThickness);
				dayin.Jiage(xiancang.Text, cen1, dayin.Y, yous, houcangb.ActualHeight, houcangb.BorderThickness);
			}

			// 计算1
			if (jisuan1.Visibility == Visibility.Visible) {
				Expander jsg1 = new Expander();
				jsg1.Header = jisuan1.Header;
				jsg1.IsExpanded = quanbu || jisuan1.IsExpanded;
				dayin.Siyongkuai(22);
				dayin.Jiayuansu(zuo, dayin.Y, jsg1);
				if (quanbu || jisuan1.IsExpanded) {
					dayin.Siyongkuai(c0mb.ActualHeight);
					dayin.Jiage(c0m.Text, zuo, dayin.Y, zuos, c0mb.ActualHeight, c0mb.BorderThickness);
					dayin.Jiage(c0.Text, cen1, dayin.Y, yous, c0b.ActualHeight, c0b.BorderThickness);
					dayin.Siyongkuai(tmb.ActualHeight);
					dayin.Jiage(tm.Text, zuo, dayin.Y, zuos, tmb.ActualHeight, tmb.BorderThickness);
					dayin.Jiage(t.Text, cen1, dayin.Y, yous, tb.ActualHeight, tb.BorderThickness);
				}
			}

			// 计算表
			Expander jsg = new Expander();
			jsg.Header = jisuanbiao.Header;
			jsg.IsExpanded = quanbu || jisuanbiao.IsExpanded;
			dayin.Siyongkuai(22);
			dayin.Jiayuansu(zuo, dayin.Y, jsg);

			// With quanbu true, every section prints expanded whatever its state on screen.
			if (quanbu || jisuanbiao.IsExpanded) {
				dayin.Jiabiao(biao, zuo, you - zuo, false);
			}
		}

		#endregion


		/// <summary>
		/// 设置状态
		/// </summary>
		public void Setzuangtai(Zuangtai zuangtai) {
			this.zuangtai = zuangtai;
		}


		/// <summary>
		/// 缩略字符
		/// </summary>
		public string Suoming => ((Fudailaseng)(DataContext)).Suoming;


		// 内部方法
		#region 内部方法

		// Hangxiansi方法
		void Hangxiansi() {
			Fudailaseng suju = (Fudailaseng)DataContext;
			// Modes 0 and 4 hide the section and mode 1 shows it. Any other value, including -1,
			// leaves visibility as it was.
			if (suju.Jisuan == 0 || suju.Jisuan == 4) jisuan1.Visibility = Visibility.Collapsed;
			else if (suju.Jisuan == 1) jisuan1.Visibility = Visibility.Visible;
		}


		/// <summary>
		/// 设置数据
		/// </summary>
		internal void Setsuju(Fudailaseng suju) {
			DataContext = suju;

			// DataContext must already be set, because the Jisuan setter casts it to write the
			// mode back.
			Jisuan = suju.Jisuan;

			huanyuan = new Huanyuan(6, huanyuan_Gengxinhuanyuan);

			// Also called directly, because the setter skips Hangxiansi when the loaded mode
			// equals the cached field, such as -1.
			Hangxiansi();

			issujugaibian = true;

			// 编辑
			Bianji = suju.Bianjizifu == "";
		}

		// huanyuan_Gengxinhuanyuan方法
		void huanyuan_Gengxinhuanyuan(bool isqianjin, Huanyuanzi zi) {
		}


		// SuoduanguipeiziC_SourceUpdated方法
		void SuoduanguipeiziC_SourceUpdated(object sender, DataTransferEventArgs e) {
			// Edits are recorded only while Huanyuan.Getgengxin() is true.
			if (Huanyuan.Getgengxin()) {
				FrameworkElement obj = (FrameworkElement)e.TargetObject;
				BindingExpression bindingExpression = obj.GetBindingExpression(e.Property);
				string shuxing = bindingExpression.ParentBinding.Path.Path;

				// 记录原状态
				huanyuan.Kaisibaocuen();
				// The changed property is taken from the binding path, so this works for any bound
				// input that raises SourceUpdated.
				huanyuan.Zi(bindingExpression.DataItem, shuxing);

				Fudailaseng suju = (Fudailaseng)DataContext;
				issujugaibian = true;
				// A change to Weizi on the record only updates the status text. Any other edit
				// also resets the mode to 0 in the same undo group.
				if (bindingExpression.DataItem is Fudailaseng && shuxing == "Weizi") {
					huanyuan.Jiesubaocuen();
					zuangtai.Setsuoming(suju.Suoming);
				}
				else {
					// The old mode is recorded before Jisuan is set to 0, so one undo reverts both
					// the edit and the mode.
					huanyuan.Bu(suju, "Jisuan", 0, suju.Jisuan);
					huanyuan.Jiesubaocuen();
					Jisuan = 0;
					zuangtai.Suomingzifu = suju.Suoming;
				}
			}
		}
		#endregion

		#endregion

		#region 点击

		private void jisuanbanjin_Click(object sender, RoutedEventArgs e)
		{
			QuxianbanjingzengsiW w = new QuxianbanjingzengsiW();
			Quxianbanjingzengsi suj = w.Suju;
			// 直径
			suj.Xuanxiangsuoyin = 0; Fudaiziju fd = (Fudaiziju)Suju;
			// The dialog opens with option 0 and Xiancang preset to twice Jiange. Example: Jiange
			// 1.5 gives 3.
			suj.Xiancang = fd.Jiange * 2;
			if (w.ShowDialog() == true) {
				double r = w.Suju.R;
				// An unchanged result records nothing and leaves the mode alone.
				if (fd.R != r) {
					// 记录原状态
					huanyuan.Kaisibaocuen();
					// R and the mode go into one undo group before either is assigned, so the
					// stored old values are the current ones.
					huanyuan.Zi(fd, "R", r, fd.R);
					huanyuan.Bu(fd, "Jisuan", 0, fd.Jisuan);
					huanyuan.Jiesubaocuen();

					fd.R = r;
					Jisuan = 0;
					issujugaibian = true;
				}
			}
		}

		private void jisuanquancang_Click(object sender, RoutedEventArgs e)
		{
			QuxianquancangW w = new QuxianquancangW();
			// The dialog is prefilled with the record's R, L1, L2 and A. Only the returned L is
			// written back.
			w.Suju.R = ((Fudaiziju)Suju).R; w.Suju.L1 = ((Fudaiziju)Suju).L1; w.Suju.L2 = ((Fudaiziju)Suju).L2;
			w.Suju.A = ((Fudaiziju)Suju).A;
			if (w.ShowDialog() == true) {
				Fudaiziju fd = (Fudaiziju)Suju; double l = w.Suju.L;
				// As with the radius click, only a changed L is recorded, together with a reset of
				// the mode to 0.
				if (fd.L != l) {
					// 记录原状态
					huanyuan.Kaisibaocuen();
					huanyuan.Zi(fd, "L", l, fd.L);
					huanyuan.Bu(fd, "Jisuan", 0, fd.Jisuan);
					huanyuan.Jiesubaocuen();

					fd.L = l;
					Jisuan = 0;
					issujugaibian = true;
				}
			}
		}

		#endregion
	}
}

/*
 * Searches for integer correction values (Xiuzeng) for the rows of a Zengsi that pass Iszengsi(),
 * and writes the best set back with undo records. Running the MXiuzeng command first saves and
 * zeroes the rows' corrections. It then gathers each row's Banboliang and halved Xianzi limits
 * into arrays indexed from 2, and starts two timers. A one-shot System.Timers.Timer runs Fenxi on
 * a thread-pool thread, where one of four recursive depth-first searches tries candidate values
 * position by position. Each search prunes by row limits, by whether the target sum can still be
 * reached, and by cost, and keeps the cheapest complete set in zuijiaxiuzengs. A DispatcherTimer
 * reports progress from the search arrays, and the apply button copies the best set into the rows;
 * the isting flag stops the search on apply or close.
 */
using System;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;
using Wpfs;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Quxians {
    /// <summary>
    /// Xiuzengw.xaml 的交互逻辑
    /// </summary>
    public partial class XiuzengW : Window {

        /// <summary>
        /// One-shot timer (AutoReset false, 1 ms) whose Elapsed handler runs Fenxi off the UI
        /// thread.
        /// </summary>
        private System.Timers.Timer xiuzengzongduan = new System.Timers.Timer();
        /// <summary>
        /// Ticks every 10 s on the UI thread to update jindu and zuangtai.
        /// </summary>
        private DispatcherTimer jinduzongduan = new DispatcherTimer();

        public static RoutedUICommand MXiuzeng = null;
        public static RoutedUICommand MYingyong = null;
        /// <summary>
        /// Cost added for each change of value between neighbouring positions; it also scales the
        /// pruning bounds and the initial estimate.
        /// </summary>
        private static readonly int bohouca = 1024;

        private Huanyuan huanyuan;//设置撤销的
        /// <summary>
        /// The corrections the rows held before the search, indexed from 2 like the search arrays.
        /// They are compared with the result to decide which rows need an undo record.
        /// </summary>
        private int[] yuanxiuzengzu;

        private double  linsiboliang, linsicaleiji,
            linsizongca, zongsica;
        private bool isxiuzeng;
        private int xiuzengzuidaweidu, xiuzengca;
        

        /// <summary>
        /// Best cost found so far. int.MaxValue means there is no bound until Zuijianxiuzeng or a
        /// complete solution lowers it.
        /// </summary>
        private double zuijiayouhuazi = int.MaxValue;
        private Zengsi zengsi;
        /// <summary>
        /// Set once at least one complete set has been recorded. It enables cost pruning in Xiuzeng
        /// and Xiuzengwufeng and lets the tick enable the apply button.
        /// </summary>
        private bool ismanzu;
        private double caleiji;
        private int xianlu;//0直线缓和曲线，1曲线
        private int qisi;
        private int zongdian;
        /// <summary>
        /// xiaos holds the value chosen at each position on the current path. das holds the upper
        /// end of each position's candidate window, and zuijiaxiuzengs holds the best complete set.
        /// xiaos and zuijiaxiuzengs swap arrays whenever a new best is recorded.
        /// </summary>
        private int[] xiaos, das, zuijiaxiuzengs;
        /// <summary>
        /// jilu marks that a best set was just recorded. Together with qisi and jilusu, it tracks
        /// the range of positions changed since then, so that only this range is copied at the next
        /// record.
        /// </summary>
        private bool jilu;
        private int jilusu;
        private int[] xianzixiaos, xianzidas;
        /// <summary>
        /// xiuhes[w] is the sum of the values chosen before position w, that is, the total
        /// correction carried into it.
        /// </summary>
        private int[] xiuhes;
        /// <summary>
        /// xiudas[w] and xiuxiaos[w] cap the candidate window of position w+1.
        /// </summary>
        private int[] xiudas, xiuxiaos;//只用于ke的取值范围之间修正时取值
        /// <summary>
        /// youhuas[w] is the cost accumulated along the path up to position w.
        /// </summary>
        private double[] youhuas;
        private double[] bos;
        /// <summary>
        /// bohes[w] is the running sum of corrected row values along the current path; the xianlu 0
        /// searches use it in their final check.
        /// </summary>
        private double[] bohes;
        private bool iskaisixiuzeng;
        private int zuihouwei, c;
        /// <summary>
        /// iswanceng means the search has finished or was stopped; isting is the stop request
        /// checked in every candidate loop.
        /// </summary>
        private bool iswanceng, isting;

        internal XiuzengW(Zengsi zengsi,int xiuzengca,double caleiji,int xianlu,
            int zengsisu,double zongsica,Huanyuan huanyuan) {
            InitializeComponent();
            CommandBindings.Add(new CommandBinding(MXiuzeng, xiuzeng_Executed, xiuzeng_CanExecute));
            xiuzengzongduan.Interval = 1;
            xiuzengzongduan.AutoReset = false;
            xiuzengzongduan.Elapsed += new ElapsedEventHandler(t1_Elapsed);
            jinduzongduan.Interval = new TimeSpan(0, 0, 10);
            jinduzongduan.Tick += jinduzongduan_Tick;
            jindu.Maximum = 100;
            int zengsisuall = zengsisu;
            this.xiuzengca = xiuzengca;
            linsicaleiji = caleiji;
            this.zengsi = zengsi;
            this.xianlu = xianlu;
            this.zongsica = zongsica;
            zuihouwei = zengsisuall;
            // Arrays get zengsisu+2 slots because rows are stored from index 2. Slots 0 and 1 stay
            // 0 and give the search its starting state. zuihouwei = zengsisu is the position the
            // final checks test, and three of the searches also read zuihouwei+1.
            int zongsize = zengsisuall + 2;
            bos = new double[zongsize];
            bohes = new double[zongsize];
            xiudas = new int[zongsize];
            xiuxiaos = new int[zongsize];
            // This is the cap handed from position 1 to position 2. The window there is
            // −xiuzengca..xiuzengca, so the upper cap takes effect only when xiuzengca is 10 or
            // more.
            xiudas[1] = 10;
            xiuxiaos[1] = -10;//第2桩位置±10
            youhuas = new double[zongsize];
            xiaos = new int[zongsize];
            das = new int[zongsize];
            zuijiaxiuzengs = new int[zongsize];
            xiuhes = new int[zongsize];
            for (int i = 0; i < zongsize; i++) {
                xiaos[i] = das[i] = zuijiaxiuzengs[i] = xiuhes[i] = 0;
            }
            // Row count minus one; Zuijianxiuzeng divides by it, and xiuzeng_Executed tests it.
            // Fenxi sets it again before the search starts.
            jilusu = zengsisuall - 1;
            xianzixiaos = new int[zongsize];
            xianzidas = new int[zongsize];
            this.huanyuan = huanyuan;
            yuanxiuzengzu = new int[zengsisuall + 2];
        }

        /// <summary>
        /// The command is created once per type, and the static constructor runs before any
        /// instance constructor binds it.
        /// </summary>
        static XiuzengW() {
            MXiuzeng = new RoutedUICommand("修正", "MXiuzeng", typeof(XiuzengW));
        }

        private void xiuzeng_Executed(object sender, ExecutedRoutedEventArgs e) {
            // The checkbox is locked so the split of zongsica cannot change while a run is in
            // progress.
            touweijianca.IsEnabled = false;
            int j = 2;
            // When checked, zongsica is taken from the target caleiji and linsiboliang is 0. When
            // unchecked, caleiji keeps linsicaleiji and zongsica becomes linsiboliang, which the
            // xianlu 0 searches check at the end. Example: linsicaleiji 3 and zongsica 2 give
            // caleiji 1 when checked, and 3 when unchecked.
            if (touweijianca.IsChecked == true) {
                linsizongca = zongsica;
                linsiboliang = 0;
            } else {
                linsizongca = 0;
                linsiboliang = zongsica;
            }
            caleiji = linsicaleiji - linsizongca;
            // The first pass saves each row's correction from index 2 and zeroes it. Jisuanqita
            // runs between the two passes, and only then are Banboliang and the Xianzi limits
            // read. The limits are halved with integer division, so 7 becomes 3.
            foreach (Zengsihang zsh in zengsi.Hangji) {
                if (zsh.Iszengsi()) {
                    yuanxiuzengzu[j] = (int)zsh.Xiuzeng;
                    zsh.Xiuzeng = 0;
                    j++;
                }
            }
            zengsi.Jisuanqita();
            j = 2;
            foreach (Zengsihang zsh in zengsi.Hangji) {
                if (zsh.Iszengsi()) {
                    zsh.Xiuzeng = 0;
                    bos[j] = zsh.Banboliang;
                    xianzixiaos[j] = zsh.Xianzi.Xiao / 2;
                    xianzidas[j] = zsh.Xianzi.Da / 2;
                    j++;
                }
            }
            isxiuzeng = true;
            // Both branches are the same: with more than 40 rows the search gets an initial cost
            // bound from Zuijianxiuzeng; otherwise the bound stays int.MaxValue.
            if (xianlu == 0) {
                if (jilusu > 40) {
                    zuijiayouhuazi = Zuijianxiuzeng();
                }
            } else {
                if (jilusu > 40) {
                    zuijiayouhuazi = Zuijianxiuzeng();
                }
            }
            // The search starts only when the one-shot timer fires; isxiuzeng already makes
            // CanExecute false, so the command cannot start a second run.
            jinduzongduan.Start();
            xiuzengzongduan.Start();
            iskaisixiuzeng = true;
        }

        private void xiuzeng_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = !isxiuzeng;
        }

        internal bool Iskaisixiuzeng {
            get { return iskaisixiuzeng; }
        }

        internal void Fenxi() {
            // Example: zengsisu 50 gives zongdian 51, jilusu 50 and a deepest recursive position
            // of 49, after which the final checks read positions 50 and 51.
            zongdian = bos.Length - 1;
            jilusu = zongdian - 1;
            xiuzengzuidaweidu = zongdian - 2;
            // xianlu 0 uses the variants that also check bohes. With up to 40 rows, the variants
            // used prune by cost only after a first solution; with more, the variants used prune
            // by cost from the start.
            if (xianlu == 0) {
                if (jilusu <= 40) {
                    Xiuzengwufeng(1);
                } else {
                    Xiuzengwufengjian(1);
                }
            } else {
                if (jilusu <= 40) {
                    Xiuzeng(1);
                } else {
                    Xiuzengjian(1);
                }
            }
            // This is set also when the search ended early through isting; the progress tick reads
            // it.
            iswanceng = true;
        }

        private double Zuijianxiuzeng() {
            double max = 0;
            int i = 0, zhenghang = 0;
            double maxchazhi=0;
            int zheng;
            // Sums over every slot, including the unused 0 and 1. A slot adds the square of its
            // truncated row value, or, when that value is outside its limits, the square of the
            // larger limit magnitude. Each such slot, and each whole unit of |caleiji|, adds (1024
            // / jilusu) * 8 in integer arithmetic. Example: jilusu 50 gives 20 * 8 = 160, so one
            // out-of-range row with caleiji 2.7 adds 3 * 160 = 480.
            foreach (double d in bos) {
                zheng=(int)d;
                if (zheng > xianzidas[i] || zheng < xianzixiaos[i]) {
                    maxchazhi = Math.Max(Math.Abs(xianzidas[i]), Math.Abs(xianzixiaos[i]));
                    max += maxchazhi*maxchazhi;
                    zhenghang++;
                } else {
                    max += zheng * zheng;
                }
                i++;
            }
            zhenghang += (int)Math.Abs(caleiji);
            max += zhenghang * (bohouca / jilusu * 8);
            return max;
        }

        /// <summary>
        /// Chooses the value for position wei+1 from the path up to wei and recurses to the next
        /// position; at the deepest position it tests a complete set.
        /// </summary>
        private void Xiuzeng(int wei) {
            c++;
            int shangweizhitempi = wei;
            wei++;
            // fsst is the previous position's value, and tempzongca is the running total up to and
            // including it. Adding that total to this row's base value must stay within the row's
            // halved Xianzi limits.
            int fsst = xiaos[shangweizhitempi], tempzongca = xiuhes[shangweizhitempi] + fsst;
            double zongca = tempzongca + bos[wei];
            if (zongca > xianzidas[wei] || zongca < xianzixiaos[wei]) {
                return;
            }
            int last = xiaos[wei - 2], ji = xiaos[wei], zuidazhi = das[wei];
            // The candidate window follows from the last two values. After a rise (fsst > last),
            // the next value may stay or rise by up to xiuzengca; after a fall, it may stay or
            // fall. After no change, or when the two values before fsst are both 0, it may move
            // either way. At wei 2, xiaos[0] and xiaos[1] are both 0, so the first test holds and
            // xiaos[wei - 3] is never read.
            if (last == fsst || (last == 0 && xiaos[wei - 3] == 0)) {
                zuidazhi = fsst + xiuzengca;
                ji = fsst - xiuzengca;
            } else if (fsst > last) {
                ji = fsst;
                zuidazhi = fsst + xiuzengca;
            } else {
                ji = fsst - xiuzengca;
                zuidazhi = fsst;
            }
            int dajishengda = xiudas[shangweizhitempi], daxiao = xiuxiaos[shangweizhitempi];
            // The window is then narrowed by the cap that the previous position derived for this
            // one.
            if (dajishengda <= zuidazhi) {
                zuidazhi = dajishengda;
            } else if (daxiao > ji) {
                ji = daxiao;
            }
            for (; ji <= zuidazhi; ji++) {
                if (isting) {
                    return;
                }
                // bocishu counts the slots from wei to the end of the arrays. From it and ji come
                // biaozhi, the cap handed to the next position, and dajishengda and daxiao, which
                // bound the sum still reachable. A candidate is skipped unless −caleiji lies
                // between tempzongca + daxiao and tempzongca + dajishengda. Example: bocishu 5 and
                // ji 1 give biaozhi 2, dajishengda 6 − 0 + 0 = 6 and daxiao 5 − 6 = −1, so with
                // tempzongca 0 a target of 3 can still be reached.
                int bocishu = bos.Length - wei;
                int biaozhi = (bocishu + ji) / 2 - 1;
                xiudas[wei] = biaozhi;
                xiuxiaos[wei] = ji - biaozhi;
                dajishengda = biaozhi * (biaozhi + 1) - ji * (ji - 1) / 2 + (bocishu - ji) % 2 * biaozhi;
                if (Math.Abs(ji) + 1 == bocishu) {
                    dajishengda++;
                }
                if (tempzongca + dajishengda < -caleiji) {
                    continue;
                }
                daxiao = ji * bocishu - dajishengda;
                if (tempzongca + daxiao > -caleiji) {
                    continue;
                }
                // Cost so far is the squared corrected row value plus the previous cost, plus
                // bohouca when the value differs from fsst.
                double youhuazi = zongca * zongca + youhuas[shangweizhitempi];
                if (fsst != ji) {
                    youhuazi += bohouca;
                }
                // For ji ≥ 0 the bound youhuazi + ji·bohouca cannot fall for a larger ji, because
                // youhuazi drops by at most one bohouca, so the whole loop ends. For a negative ji
                // the bound shrinks as ji rises, so only this candidate is skipped.
                if (ismanzu) {
                    if (ji >= 0) {
                        if (youhuazi + ji * bohouca >= zuijiayouhuazi) {
                            return;
                        }
                    } else {
                        if (youhuazi - ji * bohouca >= zuijiayouhuazi) {
                            continue;
                        }
                    }
                }
                // After a record, the first step taken resets the tracked range to end at wei;
                // later steps move qisi down to the lowest position revisited.
                if (ismanzu) {
                    int zuizhongweidu = wei - 1;
                    if (jilu == false) {
                        qisi = qisi <= zuizhongweidu ? qisi : zuizhongweidu;
                    } else {
                        jilusu = wei;
                        qisi = zuizhongweidu;
                        jilu = false;
                    }
                }
                // The candidate is committed before recursing, because the next call reads these
                // entries as its previous position.
                xiaos[wei] = ji;
                das[wei] = zuidazhi;
                xiuhes[wei] = tempzongca;
                youhuas[wei] = youhuazi;
                if (wei < xiuzengzuidaweidu) {
                    Xiuzeng(wei);
                } else {
                    // hefenjiao is the total including ji. Adding half of ji, truncated toward
                    // zero, must cancel caleiji to within 0.5, and then the last row's corrected
                    // value must fit its limits.
                    int hefenjiao = xiuhes[wei] + ji;
                    int zhifendian = ji / 2;
                    if (Math.Abs(hefenjiao + zhifendian + caleiji) > 0.5) {
                        return;
                    }
                    zongca = hefenjiao + bos[zuihouwei];
                    if (zongca > xianzidas[zuihouwei]) {
                        return;
                    }
                    if (zongca < xianzixiaos[zuihouwei]) {
                        return;
                    }
                    youhuazi = zongca * zongca + youhuas[wei];
                    // ji equals ji / 2 only when ji is 0. So ji 1 adds one bohouca, and ji 3 (half
                    // is 1) adds two.
                    if (ji != zhifendian) {
                        youhuazi += bohouca;
                    }
                    if (zhifendian != 0) {
                        youhuazi += bohouca;
                    }
                    if (youhuazi >= zuijiayouhuazi) {
                        return;
                    }
                    // Copies the positions changed since the last record into the array holding
                    // the previous best, then swaps the arrays. This keeps the new best without
                    // copying the whole path, and the search continues on an array that matches it
                    // over that range.
                    for (int i = qisi; i < jilusu; i++) {
                        zuijiaxiuzengs[i] = xiaos[i];
                    }
                    int[] tempd = zuijiaxiuzengs;
                    zuijiaxiuzengs = xiaos;
                    xiaos = tempd;
                    jilu = true;
                    zuijiaxiuzengs[zuihouwei] = zhifendian;
                    zuijiayouhuazi = youhuazi;
                    ismanzu = true;
                }
            }
        }

        /// <summary>
        /// Same search as Xiuzeng, except that it keeps bohes, tests the cost bound before the
        /// reachability test, and adds both of the last two rows in the final value.
        /// </summary>
        private void Xiuzengjian(int wei) {
            c++;
            int shangweizhitemp = wei;
            wei++;
            int fsst = xiaos[shangweizhitemp], tempzongca = xiuhes[shangweizhitemp] + fsst;
            double zongca = tempzongca + bos[wei];
            if (zongca > xianzidas[wei]) {
                return;
            }
            if (zongca < xianzixiaos[wei]) {
                return;
            }
            bohes[wei] = bohes[shangweizhitemp] + zongca;
            int last = xiaos[wei - 2], ji = xiaos[wei], zuidazhi = das[wei];
            if (last == fsst || (last == 0 && xiaos[wei - 3] == 0)) {
                zuidazhi = fsst + xiuzengca;
                ji = fsst - xiuzengca;
            } else if (fsst > last) {
                ji = fsst;
                zuidazhi = fsst + xiuzengca;
            } else {
                ji = fsst - xiuzengca;
                zuidazhi = fsst;
            }
            int dajishengda = xiudas[shangweizhitemp], daxiao = xiuxiaos[shangweizhitemp];
            if (dajishengda <= zuidazhi) {
                zuidazhi = dajishengda;
            } else if (daxiao > ji) {
                ji = daxiao;
            }
            for (; ji <= zuidazhi; ji++) {
                if (isting) {
                    return;
                }
                double youhuazi = zongca * zongca + youhuas[shangweizhitemp];
                if (fsst != ji) {
                    youhuazi += bohouca;
                }
                // Unlike Xiuzeng, this bound applies before any solution exists, using the
                // Zuijianxiuzeng estimate or int.MaxValue.
                if (ji >= 0) {
                    if (youhuazi + ji * bohouca >= zuijiayouhuazi) {
                        return;
                    }
                } else {
                    if (youhuazi - ji * bohouca >= zuijiayouhuazi) {
                        continue;
                    }
                }
                int bocishu = bos.Length - wei;
                int biaozhi = (bocishu + ji) / 2 - 1;
                xiudas[wei] = biaozhi;
                xiuxiaos[wei] = ji - biaozhi;
                dajishengda = biaozhi * (biaozhi + 1) - ji * (ji - 1) / 2 + (bocishu - ji) % 2 * biaozhi;
                if (Math.Abs(ji) + 1 == bocishu) {
                    dajishengda++;
                }
                if (tempzongca + dajishengda < -caleiji) {
                    continue;
                }
                daxiao = ji * bocishu - dajishengda;
                if (tempzongca + daxiao > -caleiji) {
                    continue;
                }
                if (ismanzu) {
                    int zuizhongweidu = wei - 1;
                    if (jilu == false) {
                        qisi = qisi <= zuizhongweidu ? qisi : zuizhongweidu;
                    } else {
                        jilusu = wei;
                        qisi = zuizhongweidu;
                        jilu = false;
                    }
                }
                xiaos[wei] = ji;
                das[wei] = zuidazhi;
                xiuhes[wei] = tempzongca;
                youhuas[wei] = youhuazi;
                if (wei < xiuzengzuidaweidu) {
                    // Recursion continues in Xiuzengjian.
                    Xiuzengjian(wei);
                } else {
                    int hefenjiao = xiuhes[wei] + ji;
                    int zhifendian = ji / 2;
                    if (Math.Abs(hefenjiao + zhifendian + caleiji) > 0.5) {
                        return;
                    }
                    // The end value adds both of the last two row values, plus hefenjiao twice.
                    zongca = hefenjiao + bos[zuihouwei] + bos[zuihouwei + 1] + hefenjiao;
                    if (zongca > xianzidas[zuihouwei]) {
                        return;
                    }
                    if (zongca < xianzixiaos[zuihouwei]) {
                        return;
                    }
                    youhuazi = zongca * zongca + youhuas[wei];
                    if (ji != zhifendian) {
                        youhuazi += bohouca;
                    }
                    if (zhifendian != 0) {
                        youhuazi += bohouca;
                    }
                    if (youhuazi >= zuijiayouhuazi) {
                        return;
                    }
                    for (int i = qisi; i < jilusu; i++) {
                        zuijiaxiuzengs[i] = xiaos[i];
                    }
                    int[] tempd = zuijiaxiuzengs;
                    zuijiaxiuzengs = xiaos;
                    xiaos = tempd;
                    jilu = true;
                    zuijiaxiuzengs[zuihouwei] = zhifendian;
                    // A shift binds more loosely than subtraction, so this stores youhuazi −
                    // (zongdian − jilusu)·32. For example, zongdian 51 and jilusu 45 lower the
                    // stored bound by 192, so later candidates are pruned sooner.
                    zuijiayouhuazi = youhuazi - (zongdian - jilusu << 5);
                    ismanzu = true;
                }
            }
        }

        /// <summary>
        /// Same search as Xiuzeng, with running bohes and an extra final check on their total.
        /// </summary>
        private void Xiuzengwufeng(int wei) {
            c++;
            int shangweizhitemp = wei;
            wei++;
            int fsst = xiaos[shangweizhitemp], tempzongca = xiuhes[shangweizhitemp] + fsst;
            double zongca = tempzongca + bos[wei];
            if (zongca > xianzidas[wei] || zongca < xianzixiaos[wei]) {
                return;
            }
            // Entries of bohes are overwritten as the search backtracks, so bohes[wei] always
            // belongs to the current path.
            bohes[wei] = bohes[shangweizhitemp] + zongca;
            int last = xiaos[wei - 2], ji = xiaos[wei], zuidazhi = das[wei];
            if (last == fsst || (last == 0 && xiaos[wei - 3] == 0)) {
                zuidazhi = fsst + xiuzengca;
                ji = fsst - xiuzengca;
            } else if (fsst > last) {
                ji = fsst;
                zuidazhi = fsst + xiuzengca;
            } else {
                ji = fsst - xiuzengca;
                zuidazhi = fsst;
            }
            int dajishengda = xiudas[shangweizhitemp], daxiao = xiuxiaos[shangweizhitemp];
            if (dajishengda <= zuidazhi) {
                zuidazhi = dajishengda;
            } else if (daxiao > ji) {
                ji = daxiao;
            }
            for (; ji <= zuidazhi; ji++) {
                if (isting) {
                    return;
                }
                int bocishu = bos.Length - wei;
                int biaozhi = (bocishu + ji) / 2 - 1;
                xiudas[wei] = biaozhi;
                xiuxiaos[wei] = ji - biaozhi;
                dajishengda = biaozhi * (biaozhi + 1) - ji * (ji - 1) / 2 + (bocishu - ji) % 2 * biaozhi;
                if (Math.Abs(ji) + 1 == bocishu) {
                    dajishengda++;
                }
                if (tempzongca + dajishengda < -caleiji) {
                    continue;
                }
                daxiao = ji * bocishu - dajishengda;
                if (tempzongca + daxiao > -caleiji) {
                    continue;
                }
                double youhuazi = zongca * zongca + youhuas[shangweizhitemp];
                if (fsst != ji) {
                    youhuazi += bohouca;
                }
                if (ismanzu) {
                    if (ji >= 0) {
                        if (youhuazi + ji * bohouca >= zuijiayouhuazi) {
                            return;
                        }
                    } else {
                        if (youhuazi - ji * bohouca >= zuijiayouhuazi) {
                            continue;
                        }
                    }
                }
                if (ismanzu) {
                    int zuizhongweidu = wei - 1;
                    if (jilu == false) {
                        qisi = qisi <= zuizhongweidu ? qisi : zuizhongweidu;
                    } else {
                        jilusu = wei;
                        qisi = zuizhongweidu;
                        jilu = false;
                    }
                }
                xiaos[wei] = ji;
                das[wei] = zuidazhi;
                xiuhes[wei] = tempzongca;
                youhuas[wei] = youhuazi;
                if (wei < xiuzengzuidaweidu) {
                    Xiuzengwufeng(wei);
                } else {
                    int hefenjiao = xiuhes[wei] + ji;
                    int zhifendian = ji / 2;
                    if (Math.Abs(hefenjiao + zhifendian + caleiji) > 0.5) {
                        return;
                    }
                    zongca = hefenjiao + bos[zuihouwei] + bos[zuihouwei + 1] + hefenjiao;
                    // The sum of the corrected row values plus the end value must match
                    // linsiboliang to within 1.
                    if (Math.Abs(bohes[wei] + (zongca - linsiboliang)) >= 1) {
                        return;
                    }
                    if (zongca > xianzidas[zuihouwei]) {
                        return;
                    }
                    if (zongca < xianzixiaos[zuihouwei]) {
                        return;
                    }
                    youhuazi = zongca * zongca + youhuas[wei];
                    if (ji != zhifendian) {
                        youhuazi += bohouca;
                    }
                    if (zhifendian != 0) {
                        youhuazi += bohouca;
                    }
                    if (youhuazi >= zuijiayouhuazi) {
                        return;
                    }
                    for (int i = qisi; i < jilusu; i++) {
                        zuijiaxiuzengs[i] = xiaos[i];
                    }
                    int[] tempd = zuijiaxiuzengs;
                    zuijiaxiuzengs = xiaos;
                    xiaos = tempd;
                    jilu = true;
                    zuijiaxiuzengs[zuihouwei] = zhifendian;
                    zuijiayouhuazi = youhuazi;
                    ismanzu = true;
                }
            }
        }

        /// <summary>
        /// Combines the cost pruning from the start and the lowered stored bound of Xiuzengjian
        /// with the bohes check of Xiuzengwufeng.
        /// </summary>
        private void Xiuzengwufengjian(int wei) {
            c++;
            int shangweizhitemp = wei;
            wei++;
            int fsst = xiaos[shangweizhitemp], tempzongca = xiuhes[shangweizhitemp] + fsst;
            double zongca = tempzongca + bos[wei];
            if (zongca > xianzidas[wei]) {
                return;
            }
            if (zongca < xianzixiaos[wei]) {
                return;
            }
            bohes[wei] = bohes[shangweizhitemp] + zongca;
            int last = xiaos[wei - 2], ji = xiaos[wei], zuidazhi = das[wei];
            if (last == fsst || (last == 0 && xiaos[wei - 3] == 0)) {
                zuidazhi = fsst + xiuzengca;
                ji = fsst - xiuzengca;
            } else if (fsst > last) {
                ji = fsst;
                zuidazhi = fsst + xiuzengca;
            } else {
                ji = fsst - xiuzengca;
                zuidazhi = fsst;
            }
            int dajishengda = xiudas[shangweizhitemp], daxiao = xiuxiaos[shangweizhitemp];
            if (dajishengda <= zuidazhi) {
                zuidazhi = dajishengda;
            } else if (daxiao > ji) {
                ji = daxiao;
            }
            for (; ji <= zuidazhi; ji++) {
                if (isting) {
                    return;
                }
                double youhuazi = zongca * zongca + youhuas[shangweizhitemp];
                if (fsst != ji) {
                    youhuazi += bohouca;
                }
                if (ji >= 0) {
                    if (youhuazi + ji * bohouca >= zuijiayouhuazi) {
                        return;
                    }
                } else {
                    if (youhuazi - ji * bohouca >= zuijiayouhuazi) {
                        continue;
                    }
                }
                int bocishu = bos.Length - wei;
                int biaozhi = (bocishu + ji) / 2 - 1;
                xiudas[wei] = biaozhi;
                xiuxiaos[wei] = ji - biaozhi;
                dajishengda = biaozhi * (biaozhi + 1) - ji * (ji - 1) / 2 + (bocishu - ji) % 2 * biaozhi;
                if (Math.Abs(ji) + 1 == bocishu) {
                    dajishengda++;
                }
                if (tempzongca + dajishengda < -caleiji) {
                    continue;
                }
                daxiao = ji * bocishu - dajishengda;
                if (tempzongca + daxiao > -caleiji) {
                    continue;
                }
                if (ismanzu) {
                    int zuizhongweidu = wei - 1;
                    if (jilu == false) {
                        qisi = qisi <= zuizhongweidu ? qisi : zuizhongweidu;
                    } else {
                        jilusu = wei;
                        qisi = zuizhongweidu;
                        jilu = false;
                    }
                }
                xiaos[wei] = ji;
                das[wei] = zuidazhi;
                xiuhes[wei] = tempzongca;
                youhuas[wei] = youhuazi;
                if (wei < xiuzengzuidaweidu) {
                    Xiuzengwufengjian(wei);
                } else {
                    int hefenjiao = xiuhes[wei] + ji;
                    int zhifendian = ji / 2;
                    if (Math.Abs(hefenjiao + zhifendian + caleiji) > 0.5) {
                        return;
                    }
                    zongca = hefenjiao + bos[zuihouwei] + bos[zuihouwei + 1] + hefenjiao;
                    if (Math.Abs(bohes[wei] + (zongca - linsiboliang)) >= 1) {
                        return;
                    }
                    if (zongca > xianzidas[zuihouwei]) {
                        return;
                    }
                    if (zongca < xianzixiaos[zuihouwei]) {
                        return;
                    }
                    youhuazi = zongca * zongca + youhuas[wei];
                    if (ji != zhifendian) {
                        youhuazi += bohouca;
                    }
                    if (zhifendian != 0) {
                        youhuazi += bohouca;
                    }
                    if (youhuazi >= zuijiayouhuazi) {
                        return;
                    }
                    for (int i = qisi; i < jilusu; i++) {
                        zuijiaxiuzengs[i] = xiaos[i];
                    }
                    int[] tempd = zuijiaxiuzengs;
                    zuijiaxiuzengs = xiaos;
                    xiaos = tempd;
                    jilu = true;
                    zuijiaxiuzengs[zuihouwei] = zhifendian;
                    zuijiayouhuazi = youhuazi - (zongdian - jilusu << 5);
                    ismanzu = true;
                }
            }
        }

        private void jinduzongduan_Tick(object sender, EventArgs e) {
            if (iswanceng) {
                jindu.Value = 100;
                jinduzongduan.Stop();
                if (ismanzu) {
                    zuangtai.Text = "修正成功";
                } else {
                    zuangtai.Text = "修正失败";
                }
            } else {
                // Gives a rough progress figure from the first two positions of the current path.
                // A first value of −1, 0 or 1 gives 10, 40 or 70, plus 10 if the second value
                // equals it or 20 if it is one higher; other values add nothing. For example, 0
                // then 1 shows 60%.
                int i = xiaos[2];
                int bj = 0, ji = i;
                switch (ji) {
                    case -1:
                        bj = 10;
                        break;
                    case 0:
                        bj = 40;
                        break;
                    case 1:
                        bj = 70;
                        break;
                }
                i = xiaos[3] - i;
                int fss = i;
                switch (fss) {
                    case 0:
                        bj += 10;
                        break;
                    case 1:
                        bj += 20;
                        break;
                }
                jindu.Value = bj;
                zuangtai.Text = bj.ToString() + "%";
            }
            // The apply button becomes usable on the first tick after a solution has been
            // recorded.
            if (yingyong.IsEnabled==false && ismanzu) {
                yingyong.IsEnabled = true;
            }
        }

        /// <summary>
        /// Raised once on a thread-pool thread because AutoReset is false, so the whole search runs
        /// there and the UI thread stays free for the progress tick.
        /// </summary>
        private void t1_Elapsed(object sender, ElapsedEventArgs e) {
            Fenxi();
            xiuzengzongduan.Stop();
        }

        private void yingyong_Click(object sender, RoutedEventArgs e) {
            huanyuan.Kaisibaocuen();
            ismanzu = false;
            // isting makes the running search return from its loops. Clearing ismanzu keeps the
            // tick from enabling the button again.
            isting = true;
            int j = 2;
            // Rows are visited in the same order as in xiuzeng_Executed, so j again starts at 2
            // and lines up with zuijiaxiuzengs. An undo entry is added only for rows whose value
            // changed.
            foreach (Zengsihang zsh in zengsi.Hangji) {
                if (zsh.Iszengsi()) {
                    if (yuanxiuzengzu[j] != zuijiaxiuzengs[j]) {
                        huanyuan.Zi(zsh, "Xiuzeng", (double)zuijiaxiuzengs[j], (double)yuanxiuzengzu[j]);
                    }
                    zsh.Xiuzeng = zuijiaxiuzengs[j];
                    j++;
                }
            }
            huanyuan.Zi(zengsi, "Suoming", "修正成功", zengsi.Suoming);
            huanyuan.Jiesubaocuen();
            // Close raises Closed, which clears iskaisixiuzeng, so setting it afterwards leaves it
            // true only when the result was applied.
            Close();
            iskaisixiuzeng = true;
        }

        /// <summary>
        /// Stops the search and both timers however the window is closed, and disposes the one-shot
        /// timer.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e) {
            isting = true;
            jinduzongduan.Stop();
            xiuzengzongduan.Stop();
            xiuzengzongduan.Dispose();
            iskaisixiuzeng = false;
        }
    }
}

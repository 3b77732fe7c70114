using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Controls;
using Lys.Jiekou;
using Lys.Xuliehuas;
using Wpfs;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Gangguis
{
    /// <summary>
    /// 磨耗配轨: replaces the worn rails laid in a curve's upper (outer) rail (Hangji) with rails
    /// chosen from a stock set (Xuanliaoji), keeping the joints square with the inner rail.
    /// <para>
    /// Units: rail lengths (Guicang, Xinguicang, Jiasecang, Zicang) in metres; gaps, joint offsets,
    /// shifts and wear in millimetres. Rows are taken in order from the section's start joint.
    /// </para>
    /// <para>
    /// The rule. Laid rail i ends at P(i) = sum over k &lt;= i of (1000 Guicang(k) + Guifeng(k)).
    /// Its joint offset against the inner-rail joint (kept in baoliuxiangca) is 0 when
    /// Jisuanfangsi is 0 (laid joints taken as square), and Xiangcuo(i) - Xiaguiyi(i) when it is 1
    /// (measured offset less the planned shift of the inner joint). The new joint's target is
    /// T(i) = P(i) - offset(i), and the last target also moves by Sangziyi. The new rails start at
    /// N(-1) = Sangqiyi and N(i) = N(i-1) + 1000 s(i) + Xinguifeng(i), where s(i) is the chosen stock
    /// rail's length, or the laid rail's own length while the row has none. The running joint
    /// offset is Xiangca(i) = N(i) - T(i); Jiasecang(i) = (T(i) - N(i-1) - Xinguifeng(i)) / 1000 is
    /// the length that would make it zero; Zongcuoca is the last running offset. The offset limit
    /// is Leijifanwei + Suoduanliang / 2.
    /// </para>
    /// <para>
    /// 计算 (Jisuaned): every new gap becomes Guifeng, every choice except the fixed stock rails is
    /// released, and the running offsets of the laid rails are evaluated. 分析 (Fenxiing), rail by
    /// rail in order: a stock rail fixed to the row (Xuanze 2) is taken as it is; otherwise, among
    /// the unused stock rails whose length lies within Gangguifanwei of the laid rail, whose running
    /// offset lies within the limit and, when Cuimo or Cemo is 1, whose wear differs from the wear
    /// at the joint before it (Qicuimo/Qicemo at the start, or the previous chosen rail's far end)
    /// and, for the last rail, from the wear after the section (Zicuimo/Zicemo) by no more than
    /// Cuimofanwei/Cemofanwei, the one with the running offset nearest zero is chosen (Xuanze 1; the
    /// first in stock order on a tie). It ends in 4 when every rail got one, else in 3. 强制
    /// (Qiangziing, 3 to 4): each rail still without one takes the unused stock rail whose running
    /// offset is nearest zero, whatever the ranges (Xuanze 3). 修正 (Xiuzenged, Xiuzenging):
    /// re-evaluates the running offsets after new gaps are edited in state 4. 结束 (Jiesuing): clears
    /// the stock set (state 5). A stock rail is used once: its Xuanze is 0 while unused, and suoyin
    /// holds the row it went to. A stock rail added with Zixuanze is fixed to row Zisuoyin; the
    /// row index is kept as it is when rows are inserted or deleted.
    /// </para>
    /// <para>
    /// States (Jisuan): 0 edited, 1 calculated, 3 analysis incomplete, 4 selection done, 5
    /// selection closed. Counters: Xuanzong rails to supply, Tiaoxuan/Guding/Qiangzi rails with
    /// Xuanze 1/2/3, Wanceng their sum, Weixuan the rails still without a stock rail.
    /// Every change the steps make is recorded in the Huanyuan given to Cusihuanyuan.
    /// </para>
    /// </summary>
    internal class Mohaopeigui : Suxinggengxin, ILuyingsuju, IXuliehua
    {
        /// <summary>
        /// The data set whose counters a row's Xuanze change updates (Mohaopeiguihang.Xuanze).
        /// </summary>
        internal static Mohaopeigui peigui;

        /// <summary>
        /// Running offsets and lengths are compared with this tolerance (mm), so that the
        /// floating-point error of 1000 times a length never decides a choice.
        /// </summary>
        private const double Wucha = 1e-6;

        private int laiyuan = 1;
        private string weizi;
        private int jisuanfangsi;
        private double guifeng = 10;
        private double xuanquguiwen;
        private double gangguifanwei = 100;
        private double leijifanwei = 40;
        private double sangqiyi;
        private double sangziyi;
        private int cuimo;
        private double qicuimo;
        private double zicuimo;
        private double cuimofanwei = 2;
        private int cemo;
        private double qicemo;
        private double zicemo;
        private double cemofanwei = 2;
        private double suoduanliang;

        private double zicang = 25;
        private double zicuimo1;
        private double zicemo1;
        private bool zixuanze;
        private int zisuoyin;
        private string zibiaoji;
        private string zibeizu;

        private int wanceng;
        private int tiaoxuan;
        private int xuanzong;
        private int guding;
        private int qiangzi;
        private int weixuan;
        private double zongcuoca;

        private int jisuan;
        private string suoming = "编辑";
        private string bjz = "";
        private string xlz = "";
        private Huanyuan huanyuan;

        private ObservableCollection<Mohaopeiguihang> hangji = new ObservableCollection<Mohaopeiguihang>();
        private ObservableCollection<Mohaopeiguihang> xuanliaoji = new ObservableCollection<Mohaopeiguihang>();

        internal Mohaopeigui()
        {
        }

        #region 已知条件

        /// <summary>
        /// 位置.
        /// </summary>
        public string Weizi
        {
            get { return weizi; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != weizi)
                {
                    Huanyuan.Gengxin(value, weizi);
                    weizi = value;
                    Ongengxin("Weizi");
                }
            }
        }

        /// <summary>
        /// 计算方式: 0 by gaps and lengths (laid joints square), 1 with the measured offsets
        /// (Xiaguiyi and Xiangcuo columns).
        /// </summary>
        public int Jisuanfangsi
        {
            get { return jisuanfangsi; }
            set
            {
                Huanyuan.Bugengxin();
                if (jisuanfangsi != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, jisuanfangsi);
                    jisuanfangsi = value;
                    Ongengxin("Jisuanfangsi");
                }
            }
        }

        /// <summary>
        /// 新轨缝 (mm): the gap every new rail is laid with; 计算 copies it to each row's Xinguifeng.
        /// </summary>
        public double Guifeng
        {
            get { return guifeng; }
            set
            {
                Huanyuan.Bugengxin();
                if (guifeng != value && value >= Ganggui.Zuixiaoguifeng && value <= Ganggui.Zuidaguifeng)
                {
                    Huanyuan.Gengxin(value, guifeng);
                    guifeng = value;
                    Ongengxin("Guifeng");
                }
            }
        }

        /// <summary>
        /// 选取轨温 (°C): the rail temperature Guifeng was chosen for. It is kept and printed with
        /// the data; the rule does not use it.
        /// </summary>
        public double Xuanquguiwen
        {
            get { return xuanquguiwen; }
            set
            {
                Huanyuan.Bugengxin();
                if (xuanquguiwen != value && value >= Ganggui.Zuixiaoguiwen && value <= Ganggui.Zuidaguiwen)
                {
                    Huanyuan.Gengxin(value, xuanquguiwen);
                    xuanquguiwen = value;
                    Ongengxin("Xuanquguiwen");
                }
            }
        }

        /// <summary>
        /// 钢轨长度范围 (mm): the largest difference between a stock rail's length and the length of
        /// the laid rail it replaces that 分析 accepts.
        /// </summary>
        public double Gangguifanwei
        {
            get { return gangguifanwei; }
            set
            {
                Huanyuan.Bugengxin();
                if (gangguifanwei != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, gangguifanwei);
                    gangguifanwei = value;
                    Ongengxin("Gangguifanwei");
                }
            }
        }

        /// <summary>
        /// 累计相差范围 (mm): the running joint offset 分析 accepts, widened by half of Suoduanliang.
        /// </summary>
        public double Leijifanwei
        {
            get { return leijifanwei; }
            set
            {
                Huanyuan.Bugengxin();
                if (leijifanwei != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, leijifanwei);
                    leijifanwei = value;
                    Ongengxin("Leijifanwei");
                }
            }
        }

        /// <summary>
        /// 上股起点移动 (mm): the shift of the upper rail's joint at the start of the section; the
        /// new rails start from it.
        /// </summary>
        public double Sangqiyi
        {
            get { return sangqiyi; }
            set
            {
                Huanyuan.Bugengxin();
                if (sangqiyi != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, sangqiyi);
                    sangqiyi = value;
                    Ongengxin("Sangqiyi");
                }
            }
        }

        /// <summary>
        /// 上股终点移动 (mm): the shift of the upper rail's joint at the end of the section; the last
        /// rail's target moves by it.
        /// </summary>
        public double Sangziyi
        {
            get { return sangziyi; }
            set
            {
                Huanyuan.Bugengxin();
                if (sangziyi != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, sangziyi);
                    sangziyi = value;
                    Ongengxin("Sangziyi");
                }
            }
        }

        /// <summary>
        /// 垂磨: 1 takes the vertical wear into account (and shows its column), 0 does not.
        /// </summary>
        public int Cuimo
        {
            get { return cuimo; }
            set
            {
                Huanyuan.Bugengxin();
                if (cuimo != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, cuimo);
                    cuimo = value;
                    Ongengxin("Cuimo");
                }
            }
        }

        /// <summary>
        /// 起点垂磨 (mm): vertical wear of the rail before the section, at its start joint.
        /// </summary>
        public double Qicuimo
        {
            get { return qicuimo; }
            set
            {
                Huanyuan.Bugengxin();
                if (qicuimo != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, qicuimo);
                    qicuimo = value;
                    Ongengxin("Qicuimo");
                }
            }
        }

        /// <summary>
        /// 终点垂磨 (mm): vertical wear of the rail after the section, at its end joint.
        /// </summary>
        public double Zicuimo
        {
            get { return zicuimo; }
            set
            {
                Huanyuan.Bugengxin();
                if (zicuimo != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, zicuimo);
                    zicuimo = value;
                    Ongengxin("Zicuimo");
                }
            }
        }

        /// <summary>
        /// 垂磨差范围 (mm): the largest difference of vertical wear accepted at a joint.
        /// </summary>
        public double Cuimofanwei
        {
            get { return cuimofanwei; }
            set
            {
                Huanyuan.Bugengxin();
                if (cuimofanwei != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, cuimofanwei);
                    cuimofanwei = value;
                    Ongengxin("Cuimofanwei");
                }
            }
        }

        /// <summary>
        /// 侧磨: 1 takes the side wear into account (and shows its column), 0 does not.
        /// </summary>
        public int Cemo
        {
            get { return cemo; }
            set
            {
                Huanyuan.Bugengxin();
                if (cemo != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, cemo);
                    cemo = value;
                    Ongengxin("Cemo");
                }
            }
        }

        /// <summary>
        /// 起点侧磨 (mm): side wear of the rail before the section, at its start joint.
        /// </summary>
        public double Qicemo
        {
            get { return qicemo; }
            set
            {
                Huanyuan.Bugengxin();
                if (qicemo != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, qicemo);
                    qicemo = value;
                    Ongengxin("Qicemo");
                }
            }
        }

        /// <summary>
        /// 终点侧磨 (mm): side wear of the rail after the section, at its end joint.
        /// </summary>
        public double Zicemo
        {
            get { return zicemo; }
            set
            {
                Huanyuan.Bugengxin();
                if (zicemo != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, zicemo);
                    zicemo = value;
                    Ongengxin("Zicemo");
                }
            }
        }

        /// <summary>
        /// 侧磨差范围 (mm): the largest difference of side wear accepted at a joint.
        /// </summary>
        public double Cemofanwei
        {
            get { return cemofanwei; }
            set
            {
                Huanyuan.Bugengxin();
                if (cemofanwei != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, cemofanwei);
                    cemofanwei = value;
                    Ongengxin("Cemofanwei");
                }
            }
        }

        /// <summary>
        /// 缩短量 (mm): the inner rail's shortening; half of it widens the offset limit.
        /// </summary>
        public double Suoduanliang
        {
            get { return suoduanliang; }
            set
            {
                Huanyuan.Bugengxin();
                if (suoduanliang != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, suoduanliang);
                    suoduanliang = value;
                    Ongengxin("Suoduanliang");
                }
            }
        }

        #endregion

        #region 选料输入

        /// <summary>
        /// Length (m) of the stock rail Jiaruhang adds.
        /// </summary>
        public double Zicang
        {
            get { return zicang; }
            set
            {
                Huanyuan.Bugengxin();
                if (zicang != value && value > 0)
                {
                    Huanyuan.Gengxin(value, zicang);
                    zicang = value;
                    Ongengxin("Zicang");
                }
            }
        }

        /// <summary>
        /// Vertical wear (mm) of the stock rail Jiaruhang adds.
        /// </summary>
        public double Zicuimo1
        {
            get { return zicuimo1; }
            set
            {
                Huanyuan.Bugengxin();
                if (zicuimo1 != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, zicuimo1);
                    zicuimo1 = value;
                    Ongengxin("Zicuimo1");
                }
            }
        }

        /// <summary>
        /// Side wear (mm) of the stock rail Jiaruhang adds.
        /// </summary>
        public double Zicemo1
        {
            get { return zicemo1; }
            set
            {
                Huanyuan.Bugengxin();
                if (zicemo1 != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, zicemo1);
                    zicemo1 = value;
                    Ongengxin("Zicemo1");
                }
            }
        }

        /// <summary>
        /// 固定: the stock rail Jiaruhang adds is fixed to the laid rail Zisuoyin.
        /// </summary>
        public bool Zixuanze
        {
            get { return zixuanze; }
            set
            {
                Huanyuan.Bugengxin();
                if (zixuanze != value)
                {
                    Huanyuan.Gengxin(value, zixuanze);
                    zixuanze = value;
                    Ongengxin("Zixuanze");
                }
            }
        }

        /// <summary>
        /// Index in Hangji (and in Zisuoyinji) of the laid rail a fixed stock rail goes to.
        /// </summary>
        public int Zisuoyin
        {
            get { return zisuoyin; }
            set
            {
                Huanyuan.Bugengxin();
                if (zisuoyin != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, zisuoyin);
                    zisuoyin = value;
                    Ongengxin("Zisuoyin");
                }
            }
        }

        /// <summary>
        /// Mark of the stock rail Jiaruhang adds.
        /// </summary>
        public string Zibiaoji
        {
            get { return zibiaoji; }
            set
            {
                Huanyuan.Bugengxin();
                if (zibiaoji != value)
                {
                    Huanyuan.Gengxin(value, zibiaoji);
                    zibiaoji = value;
                    Ongengxin("Zibiaoji");
                }
            }
        }

        /// <summary>
        /// Remark of the stock rail Jiaruhang adds.
        /// </summary>
        public string Zibeizu
        {
            get { return zibeizu; }
            set
            {
                Huanyuan.Bugengxin();
                if (zibeizu != value)
                {
                    Huanyuan.Gengxin(value, zibeizu);
                    zibeizu = value;
                    Ongengxin("Zibeizu");
                }
            }
        }

        #endregion

        #region 统计

        /// <summary>
        /// 完成: laid rails that have a stock rail (Tiaoxuan + Guding + Qiangzi).
        /// </summary>
        public int Wanceng
        {
            get { return wanceng; }
            private set
            {
                if (wanceng != value)
                {
                    wanceng = value;
                    Ongengxin("Wanceng");
                }
            }
        }

        /// <summary>
        /// 挑选: laid rails whose stock rail 分析 chose (Xuanze 1).
        /// </summary>
        public int Tiaoxuan
        {
            get { return tiaoxuan; }
            private set
            {
                if (tiaoxuan != value)
                {
                    tiaoxuan = value;
                    Ongengxin("Tiaoxuan");
                }
            }
        }

        /// <summary>
        /// 选总: laid rails to be given a stock rail.
        /// </summary>
        public int Xuanzong
        {
            get { return xuanzong; }
            private set
            {
                if (xuanzong != value)
                {
                    xuanzong = value;
                    Ongengxin("Xuanzong");
                }
            }
        }

        /// <summary>
        /// 固定: laid rails with a fixed stock rail (Xuanze 2).
        /// </summary>
        public int Guding
        {
            get { return guding; }
            private set
            {
                if (guding != value)
                {
                    guding = value;
                    Ongengxin("Guding");
                }
            }
        }

        /// <summary>
        /// 强制: laid rails whose stock rail 强制 took (Xuanze 3).
        /// </summary>
        public int Qiangzi
        {
            get { return qiangzi; }
            private set
            {
                if (qiangzi != value)
                {
                    qiangzi = value;
                    Ongengxin("Qiangzi");
                }
            }
        }

        /// <summary>
        /// 未选: laid rails still without a stock rail.
        /// </summary>
        public int Weixuan
        {
            get { return weixuan; }
            private set
            {
                if (weixuan != value)
                {
                    weixuan = value;
                    Ongengxin("Weixuan");
                }
            }
        }

        /// <summary>
        /// 总错差 (mm): the running joint offset at the last joint of the section.
        /// </summary>
        public double Zongcuoca
        {
            get { return zongcuoca; }
            private set
            {
                if (zongcuoca != value)
                {
                    zongcuoca = value;
                    Ongengxin("Zongcuoca");
                }
            }
        }

        #endregion

        /// <summary>
        /// 0 edited, 1 calculated, 3 analysis incomplete, 4 selection done, 5 selection closed.
        /// Setting it gives Suoming the state's text.
        /// </summary>
        public int Jisuan
        {
            get { return jisuan; }
            internal set
            {
                if (jisuan != value)
                {
                    jisuan = value;
                    suoming = Zuangtaiming(value);
                    Ongengxin("Jisuan");
                }
            }
        }

        /// <summary>
        /// Status text of the last step.
        /// </summary>
        public string Suoming
        {
            get { return suoming; }
        }

        /// <summary>
        /// Edit password; empty means unlocked.
        /// </summary>
        internal string Bianjizifu
        {
            get { return bjz; }
            set
            {
                if (bjz != value)
                {
                    bjz = value;
                }
            }
        }

        /// <summary>
        /// Selection password; empty means unlocked.
        /// </summary>
        internal string Xuanliaozifu
        {
            get { return xlz; }
            set
            {
                if (xlz != value)
                {
                    xlz = value;
                }
            }
        }

        /// <summary>
        /// Laid rails of the worn section, in order from its start joint.
        /// </summary>
        public ObservableCollection<Mohaopeiguihang> Hangji
        {
            get { return hangji; }
        }

        /// <summary>
        /// Stock rails to choose from.
        /// </summary>
        public ObservableCollection<Mohaopeiguihang> Xuanliaoji
        {
            get { return xuanliaoji; }
        }

        /// <summary>
        /// Keeps the history the steps record into, and makes this the data set that counts Xuanze
        /// changes.
        /// </summary>
        internal void Cusihuanyuan(Huanyuan huanyuan)
        {
            this.huanyuan = huanyuan;
            peigui = this;
        }

        /// <summary>
        /// Mean measured gap (mm) of the laid rails; 0 without rows.
        /// </summary>
        internal double Guifenghepingjun()
        {
            if (hangji.Count == 0)
            {
                return 0;
            }
            double he = 0;
            foreach (Mohaopeiguihang h in hangji)
            {
                he += h.Guifeng;
            }
            return he / hangji.Count;
        }

        #region 步骤

        /// <summary>
        /// 计算: new gaps from Guifeng, the choices released (fixed stock rails stay fixed), the
        /// laid joints' offsets and the running offsets. The caller sets Jisuan to 1.
        /// </summary>
        internal void Jisuaned()
        {
            peigui = this;
            Tongbu();
            foreach (Mohaopeiguihang k in xuanliaoji)
            {
                if (k.Xuanze != 0 && k.Xuanze != 2)
                {
                    Shifang(k);
                }
            }
            foreach (Mohaopeiguihang h in hangji)
            {
                Gai(h, "Xinguifeng", guifeng);
                Qingchu(h);
                h.baoliuxiangca = jisuanfangsi == 1 ? h.Xiangcuo - h.Xiaguiyi : 0;
            }
            Pingjia(0);
            Tongji();
        }

        /// <summary>
        /// Records the return to state 0 and sets it. The derived values stay as they are (hidden
        /// in state 0); the next 计算 replaces them.
        /// </summary>
        internal void Baocuejisuan0()
        {
            Chongzhi(huanyuan);
        }

        /// <summary>
        /// 分析 is possible after 计算 or an incomplete 分析, with laid and stock rails.
        /// </summary>
        internal bool Canfenxi()
        {
            return (jisuan == 1 || jisuan == 3) && hangji.Count > 0 && xuanliaoji.Count > 0;
        }

        /// <summary>
        /// 分析: every choice except the fixed ones is released and made again by the rule; the
        /// state becomes 4 when every laid rail got a stock rail, else 3.
        /// </summary>
        internal void Fenxiing()
        {
            peigui = this;
            Tongbu();
            List<int> gudinghang = new List<int>();
            foreach (Mohaopeiguihang k in xuanliaoji)
            {
                // A fixed stock rail keeps its row unless the row is gone or already has one.
                if (k.Xuanze == 2 && k.suoyin >= 0 && k.suoyin < hangji.Count && !gudinghang.Contains(k.suoyin))
                {
                    gudinghang.Add(k.suoyin);
                }
                else if (k.Xuanze != 0)
                {
                    Shifang(k);
                }
            }
            foreach (Mohaopeiguihang h in hangji)
            {
                Qingchu(h);
            }
            Pingjia(1);
            Tongji();
            Gai(this, "Jisuan", weixuan == 0 ? 4 : 3);
            suoming = weixuan == 0 ? "选料完成, 总错差" + zongcuoca + "mm" : "分析未完成, " + weixuan + "根钢轨无合适选料";
        }

        /// <summary>
        /// 强制: each laid rail still without a stock rail takes the nearest unused one; the state
        /// becomes 4 when none is left without one.
        /// </summary>
        internal void Qiangziing()
        {
            peigui = this;
            Pingjia(2);
            Tongji();
            if (weixuan == 0)
            {
                Gai(this, "Jisuan", 4);
                suoming = "选料完成, 总错差" + zongcuoca + "mm";
            }
            else
            {
                suoming = "选料不足, " + weixuan + "根钢轨未选";
            }
        }

        /// <summary>
        /// Re-evaluates the running offsets after a new gap was edited in state 4, and names the
        /// first joint outside the limit.
        /// </summary>
        internal void Xiuzenged()
        {
            Pingjia(0);
            double xianzhi = Xianzhi();
            for (int i = 0; i < hangji.Count; i++)
            {
                if (Math.Abs(hangji[i].Xiangca) > xianzhi + Wucha)
                {
                    suoming = "修正后第" + (i + 1) + "根相差" + hangji[i].Xiangca + "mm超出±" + xianzhi + "mm";
                    return;
                }
            }
            suoming = "修正完成, 总错差" + zongcuoca + "mm";
        }

        /// <summary>
        /// 修正 command: the same re-evaluation, for new gaps changed without an edit event (paste).
        /// </summary>
        internal void Xiuzenging()
        {
            peigui = this;
            Xiuzenged();
        }

        /// <summary>
        /// 结束: clears the stock set and closes the selection (state 5).
        /// </summary>
        internal void Jiesuing()
        {
            peigui = this;
            if (huanyuan != null)
            {
                huanyuan.Jiqingcu(xuanliaoji);
            }
            else
            {
                xuanliaoji.Clear();
            }
            Gai(this, "Jisuan", 5);
            suoming = "选料结束, 总错差" + zongcuoca + "mm";
        }

        /// <summary>
        /// Counts a laid rail's Xuanze change between 1, 2 and 3. It is refused (false) for a value
        /// outside 1 to 3, or when no rail is counted under the old value.
        /// </summary>
        internal bool Tongjixuanze(int jiu, int xin)
        {
            if (jiu < 1 || jiu > 3 || xin < 1 || xin > 3)
            {
                return false;
            }
            if (jiu == xin)
            {
                return true;
            }
            if (Geshu(jiu) <= 0)
            {
                return false;
            }
            Shezhi(jiu, Geshu(jiu) - 1);
            Shezhi(xin, Geshu(xin) + 1);
            return true;
        }

        #endregion

        #region 行

        /// <summary>
        /// A row the grid added: numbered after the row before it and given its length; recorded
        /// with the return to state 0.
        /// </summary>
        internal void Hangjixinhang(Huanyuan huanyuan, Mohaopeiguihang tianjiahang)
        {
            int i = hangji.IndexOf(tianjiahang);
            if (i > 0)
            {
                tianjiahang.Guihao = hangji[i - 1].Guihao + 1;
                tianjiahang.Guicang = hangji[i - 1].Guicang;
            }
            else
            {
                tianjiahang.Guihao = 1;
            }
            huanyuan.Kaisibaocuen();
            huanyuan.Jixin(hangji, tianjiahang);
            Chongzhi(huanyuan);
            huanyuan.Jiesubaocuen();
        }

        internal void Hangjicaruhang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            huanyuan.Jicaru(hangji, list, typeof(Mohaopeiguihang));
            Chongzhi(huanyuan);
            huanyuan.Jiesubaocuen();
        }

        internal void Hangjisancuhang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            huanyuan.Jisancu(hangji, list);
            Chongzhi(huanyuan);
            huanyuan.Jiesubaocuen();
        }

        /// <summary>
        /// True when the selected cells include a laid rail.
        /// </summary>
        internal bool Canhangjisancu(IList<DataGridCellInfo> list)
        {
            int min, max;
            Huanyuan.Daxiao(hangji, list, out min, out max);
            return min <= max;
        }

        /// <summary>
        /// 实错反向: negates the measured offset of the selected laid rails.
        /// </summary>
        internal void Fanxiang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            Fanxianghang(Xuanzehang(hangji, list), huanyuan);
        }

        /// <summary>
        /// Deletes the selected stock rails.
        /// </summary>
        internal void Xuanliaojisancuhang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            Sancuxuanliao(Xuanzehang(xuanliaoji, list), huanyuan);
        }

        /// <summary>
        /// Adds a stock rail from the Zi inputs; fixed to row Zisuoyin when Zixuanze is set.
        /// Nothing is added without a length.
        /// </summary>
        internal void Jiaruhang()
        {
            if (zicang <= 0)
            {
                return;
            }
            Mohaopeiguihang k = new Mohaopeiguihang();
            k.Guicang = zicang;
            k.Cuimo = new Dian(zicuimo1);
            k.Cemo = new Dian(zicemo1);
            k.Biaoji = zibiaoji;
            k.Beizu = zibeizu;
            if (zixuanze && zisuoyin >= 0 && zisuoyin < hangji.Count)
            {
                k.suoyin = zisuoyin;
                k.Xinxuanze = 2;
            }
            if (huanyuan != null)
            {
                huanyuan.Jicaru(xuanliaoji, xuanliaoji.Count, k, xuanliaoji.Count);
            }
            else
            {
                xuanliaoji.Add(k);
            }
        }

        /// <summary>
        /// Choices for Zisuoyin: "row/rail number" of each laid rail, in Hangji order.
        /// </summary>
        internal IEnumerable Zisuoyinji()
        {
            List<string> ji = new List<string>();
            for (int i = 0; i < hangji.Count; i++)
            {
                ji.Add((i + 1) + "/" + hangji[i].Guihao);
            }
            return ji;
        }

        #endregion

        public ILyxiangmu Getluyingxiangmu()
        {
            MohaopeiguiC c = new MohaopeiguiC();
            c.Setsuju(this);
            return c;
        }

        /// <summary>
        /// Copy with its own rows and stock rails and no history.
        /// </summary>
        public object Get()
        {
            Mohaopeigui s = MemberwiseClone() as Mohaopeigui;
            s.huanyuan = null;
            s.hangji = new ObservableCollection<Mohaopeiguihang>();
            foreach (Mohaopeiguihang h in hangji)
            {
                s.hangji.Add((Mohaopeiguihang)h.Get());
            }
            s.xuanliaoji = new ObservableCollection<Mohaopeiguihang>();
            foreach (Mohaopeiguihang k in xuanliaoji)
            {
                s.xuanliaoji.Add((Mohaopeiguihang)k.Get());
            }
            return s;
        }

        /// <summary>
        /// The field order here must match Fanxulie exactly; the stream has no field tags.
        /// </summary>
        public virtual void Xulie(Writer w)
        {
            w.Write(laiyuan);
            w.Write(weizi);
            w.Write(jisuanfangsi);
            w.Write(guifeng);
            w.Write(xuanquguiwen);
            w.Write(gangguifanwei);
            w.Write(leijifanwei);
            w.Write(sangqiyi);
            w.Write(sangziyi);
            w.Write(cuimo);
            w.Write(qicuimo);
            w.Write(zicuimo);
            w.Write(cuimofanwei);
            w.Write(cemo);
            w.Write(qicemo);
            w.Write(zicemo);
            w.Write(cemofanwei);
            w.Write(suoduanliang);
            w.Write(hangji.Count);
            for (int i = 0; i < hangji.Count; i++)
            {
                hangji[i].Xulie(w);
            }
            w.Write(xuanliaoji.Count);
            for (int i = 0; i < xuanliaoji.Count; i++)
            {
                xuanliaoji[i].Xulie(w);
            }
            w.Write(wanceng);
            w.Write(tiaoxuan);
            w.Write(xuanzong);
            w.Write(guding);
            w.Write(qiangzi);
            w.Write(weixuan);
            w.Write(zongcuoca);
            w.Write(zicang);
            w.Write(zicuimo1);
            w.Write(zicemo1);
            w.Write(zixuanze);
            w.Write(zisuoyin);
            w.Write(zibiaoji);
            w.Write(zibeizu);
            w.Write(suoming);
            w.Write(jisuan);
            w.Write(bjz);
            w.Write(xlz);
        }

        public virtual void Fanxulie(Reader r)
        {
            laiyuan = r.ReadInt32();
            weizi = r.ReadString();
            jisuanfangsi = r.ReadInt32();
            guifeng = r.ReadDouble();
            xuanquguiwen = r.ReadDouble();
            gangguifanwei = r.ReadDouble();
            leijifanwei = r.ReadDouble();
            sangqiyi = r.ReadDouble();
            sangziyi = r.ReadDouble();
            cuimo = r.ReadInt32();
            qicuimo = r.ReadDouble();
            zicuimo = r.ReadDouble();
            cuimofanwei = r.ReadDouble();
            cemo = r.ReadInt32();
            qicemo = r.ReadDouble();
            zicemo = r.ReadDouble();
            cemofanwei = r.ReadDouble();
            suoduanliang = r.ReadDouble();
            int n = r.ReadInt32();
            hangji.Clear();
            for (int i = 0; i < n; i++)
            {
                Mohaopeiguihang h = new Mohaopeiguihang();
                h.Fanxulie(r);
                hangji.Add(h);
            }
            n = r.ReadInt32();
            xuanliaoji.Clear();
            for (int i = 0; i < n; i++)
            {
                Mohaopeiguihang k = new Mohaopeiguihang();
                k.Fanxulie(r);
                xuanliaoji.Add(k);
            }
            wanceng = r.ReadInt32();
            tiaoxuan = r.ReadInt32();
            xuanzong = r.ReadInt32();
            guding = r.ReadInt32();
            qiangzi = r.ReadInt32();
            weixuan = r.ReadInt32();
            zongcuoca = r.ReadDouble();
            zicang = r.ReadDouble();
            zicuimo1 = r.ReadDouble();
            zicemo1 = r.ReadDouble();
            zixuanze = r.ReadBoolean();
            zisuoyin = r.ReadInt32();
            zibiaoji = r.ReadString();
            zibeizu = r.ReadString();
            suoming = r.ReadString();
            // The field is written directly, so loading runs no step.
            jisuan = r.ReadInt32();
            bjz = r.ReadString();
            xlz = r.ReadString();
        }

        #region 私有

        /// <summary>
        /// The running offset limit (mm).
        /// </summary>
        private double Xianzhi()
        {
            return leijifanwei + suoduanliang / 2;
        }

        private static string Zuangtaiming(int zuangtai)
        {
            switch (zuangtai)
            {
                case 0:
                    return "编辑";
                case 1:
                    return "计算成功";
                case 3:
                    return "分析未完成";
                case 4:
                    return "选料完成";
                default:
                    return zuangtai >= 5 ? "选料结束" : "";
            }
        }

        /// <summary>
        /// Records the return to state 0 in hy (when given) and sets it.
        /// </summary>
        private void Chongzhi(Huanyuan hy)
        {
            if (jisuan != 0)
            {
                if (hy != null)
                {
                    hy.Bu(this, "Jisuan", 0, jisuan);
                }
                Jisuan = 0;
            }
        }

        /// <summary>
        /// One pass over the laid rails in order. moshi 0 evaluates the rails as they are, 1
        /// chooses for each rail without one by the 分析 rule, 2 by the 强制 rule. Sets Jiasecang,
        /// Xiangca and Zongcuoca.
        /// </summary>
        private void Pingjia(int moshi)
        {
            int n = hangji.Count;
            double xianzhi = Xianzhi();
            double weizhi = 0;
            double qian = sangqiyi;
            bool youqian = true;
            double qiancuimo = qicuimo;
            double qiancemo = qicemo;
            for (int i = 0; i < n; i++)
            {
                Mohaopeiguihang h = hangji[i];
                weizhi += 1000 * h.Guicang + h.Guifeng;
                double mubiao = weizhi - h.baoliuxiangca + (i == n - 1 ? sangziyi : 0);
                double feng = h.Xinguifeng;
                if (moshi != 0 && h.Xuanze == 0)
                {
                    Mohaopeiguihang k = null;
                    int xuanze = 2;
                    if (moshi == 1)
                    {
                        k = Gudinghang(i);
                        if (k == null)
                        {
                            xuanze = 1;
                            k = Tiaoxuanhang(h, i == n - 1, qian + feng - mubiao, xianzhi, youqian, qiancuimo, qiancemo);
                        }
                    }
                    else
                    {
                        xuanze = 3;
                        k = Zuijinhang(qian + feng - mubiao);
                    }
                    if (k != null)
                    {
                        Peizi(h, k, i, xuanze);
                    }
                }
                double cang = h.Xuanze > 0 ? h.Xinguicang : h.Guicang;
                Gai(h, "Jiasecang", Math.Round((mubiao - qian - feng) / 1000, 4));
                qian += 1000 * cang + feng;
                Gai(h, "Xiangca", Math.Round(qian - mubiao, 1));
                youqian = h.Xuanze > 0;
                if (youqian)
                {
                    qiancuimo = h.Cuimo.Y;
                    qiancemo = h.Cemo.Y;
                }
            }
            Gai(this, "Zongcuoca", n > 0 ? hangji[n - 1].Xiangca : 0.0);
        }

        /// <summary>
        /// The stock rail fixed to row i, if any.
        /// </summary>
        private Mohaopeiguihang Gudinghang(int i)
        {
            foreach (Mohaopeiguihang k in xuanliaoji)
            {
                if (k.Xuanze == 2 && k.suoyin == i)
                {
                    return k;
                }
            }
            return null;
        }

        /// <summary>
        /// The unused stock rail within the ranges whose running offset is nearest zero. ji is the
        /// running offset before the rail's own length (N(i-1) + gap - T(i)).
        /// </summary>
        private Mohaopeiguihang Tiaoxuanhang(Mohaopeiguihang h, bool ismo, double ji, double xianzhi, bool youqian, double qiancuimo, double qiancemo)
        {
            Mohaopeiguihang zui = null;
            double zuica = double.MaxValue;
            foreach (Mohaopeiguihang k in xuanliaoji)
            {
                if (k.Xuanze != 0)
                {
                    continue;
                }
                if (Math.Abs(1000 * (k.Guicang - h.Guicang)) > gangguifanwei + Wucha)
                {
                    continue;
                }
                double ca = Math.Abs(ji + 1000 * k.Guicang);
                if (ca > xianzhi + Wucha)
                {
                    continue;
                }
                if (cuimo == 1 && !Momanzu(k.Cuimo, youqian, qiancuimo, ismo, zicuimo, cuimofanwei))
                {
                    continue;
                }
                if (cemo == 1 && !Momanzu(k.Cemo, youqian, qiancemo, ismo, zicemo, cemofanwei))
                {
                    continue;
                }
                if (ca < zuica - Wucha)
                {
                    zui = k;
                    zuica = ca;
                }
            }
            return zui;
        }

        /// <summary>
        /// The unused stock rail whose running offset is nearest zero, whatever the ranges.
        /// </summary>
        private Mohaopeiguihang Zuijinhang(double ji)
        {
            Mohaopeiguihang zui = null;
            double zuica = double.MaxValue;
            foreach (Mohaopeiguihang k in xuanliaoji)
            {
                if (k.Xuanze != 0)
                {
                    continue;
                }
                double ca = Math.Abs(ji + 1000 * k.Guicang);
                if (ca < zuica - Wucha)
                {
                    zui = k;
                    zuica = ca;
                }
            }
            return zui;
        }

        /// <summary>
        /// Wear (X at the rail's start, Y at its far end) within fanwei of the wear before it (when
        /// known) and, for the last rail, of the wear after the section.
        /// </summary>
        private static bool Momanzu(Dian mo, bool youqian, double qian, bool ismo, double hou, double fanwei)
        {
            if (youqian && Math.Abs(mo.X - qian) > fanwei + Wucha)
            {
                return false;
            }
            if (ismo && Math.Abs(mo.Y - hou) > fanwei + Wucha)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gives laid rail h (row i) stock rail k with the Xuanze value xuanze.
        /// </summary>
        private void Peizi(Mohaopeiguihang h, Mohaopeiguihang k, int i, int xuanze)
        {
            Gai(k, "Xinxuanze", xuanze);
            Gai(new Suoyinzi(k), "Zhi", i);
            Gai(h, "Xinxuanze", xuanze);
            Gai(h, "Xinguicang", k.Guicang);
            Gaidian(h, "Cuimo", k.Cuimo);
            Gaidian(h, "Cemo", k.Cemo);
            Gai(h, "Biaoji", k.Biaoji);
            Gai(h, "Beizu", k.Beizu);
        }

        /// <summary>
        /// Takes the stock rail's values off laid rail h.
        /// </summary>
        private void Qingchu(Mohaopeiguihang h)
        {
            Gai(h, "Xinxuanze", 0);
            Gai(h, "Xinguicang", 0.0);
            Gaidian(h, "Cuimo", new Dian());
            Gaidian(h, "Cemo", new Dian());
            Gai(h, "Biaoji", null);
            Gai(h, "Beizu", null);
        }

        /// <summary>
        /// Makes stock rail k unused.
        /// </summary>
        private void Shifang(Mohaopeiguihang k)
        {
            Gai(k, "Xinxuanze", 0);
            Gai(new Suoyinzi(k), "Zhi", 10000);
        }

        /// <summary>
        /// Gives each stock rail the Xuanze its laid rail carries, so that a rail the user marked
        /// fixed (2) stays with its row, and one marked otherwise is chosen again.
        /// </summary>
        private void Tongbu()
        {
            for (int i = 0; i < hangji.Count; i++)
            {
                Mohaopeiguihang h = hangji[i];
                if (h.Xuanze < 1 || h.Xuanze > 3)
                {
                    continue;
                }
                foreach (Mohaopeiguihang k in xuanliaoji)
                {
                    if (k.Xuanze > 0 && k.suoyin == i)
                    {
                        Gai(k, "Xinxuanze", h.Xuanze);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Counts the laid rails by Xuanze.
        /// </summary>
        private void Tongji()
        {
            int tiao = 0, gu = 0, qiang = 0;
            foreach (Mohaopeiguihang h in hangji)
            {
                if (h.Xuanze == 1)
                {
                    tiao++;
                }
                else if (h.Xuanze == 2)
                {
                    gu++;
                }
                else if (h.Xuanze == 3)
                {
                    qiang++;
                }
            }
            Gai(this, "Xuanzong", hangji.Count);
            Gai(this, "Tiaoxuan", tiao);
            Gai(this, "Guding", gu);
            Gai(this, "Qiangzi", qiang);
            Gai(this, "Wanceng", tiao + gu + qiang);
            Gai(this, "Weixuan", hangji.Count - tiao - gu - qiang);
        }

        private int Geshu(int xuanze)
        {
            return xuanze == 1 ? tiaoxuan : xuanze == 2 ? guding : qiangzi;
        }

        private void Shezhi(int xuanze, int geshu)
        {
            if (xuanze == 1)
            {
                Tiaoxuan = geshu;
            }
            else if (xuanze == 2)
            {
                Guding = geshu;
            }
            else
            {
                Qiangzi = geshu;
            }
        }

        /// <summary>
        /// Negates Xiangcuo of the rows, recorded with the return to state 0.
        /// </summary>
        private void Fanxianghang(List<Mohaopeiguihang> hangzu, Huanyuan hy)
        {
            hy.Kaisibaocuen();
            foreach (Mohaopeiguihang h in hangzu)
            {
                double jiu = h.Xiangcuo;
                h.Xiangcuo = -jiu;
                if (h.Xiangcuo != jiu)
                {
                    hy.Zi(h, "Xiangcuo", h.Xiangcuo, jiu);
                }
            }
            Chongzhi(hy);
            hy.Jiesubaocuen();
        }

        /// <summary>
        /// Deletes stock rails. A laid rail that used one loses it, and a done selection becomes
        /// incomplete (4 to 3).
        /// </summary>
        private void Sancuxuanliao(List<Mohaopeiguihang> hangzu, Huanyuan hy)
        {
            hy.Kaisibaocuen();
            bool gaibian = false;
            foreach (Mohaopeiguihang k in hangzu)
            {
                if ((jisuan == 3 || jisuan == 4) && k.Xuanze > 0 && k.suoyin >= 0 && k.suoyin < hangji.Count && hangji[k.suoyin].Xuanze > 0)
                {
                    Qingchu(hangji[k.suoyin]);
                    gaibian = true;
                }
            }
            for (int i = hangzu.Count - 1; i >= 0; i--)
            {
                int suoyin = xuanliaoji.IndexOf(hangzu[i]);
                hy.Jisancu(xuanliaoji, suoyin, hangzu[i], suoyin);
            }
            if (gaibian)
            {
                Pingjia(0);
                Tongji();
                if (weixuan > 0)
                {
                    Gai(this, "Jisuan", 3);
                    suoming = "分析未完成, " + weixuan + "根钢轨无合适选料";
                }
            }
            hy.Jiesubaocuen();
        }

        /// <summary>
        /// The rows of ji that the cells select, in ji order.
        /// </summary>
        private static List<Mohaopeiguihang> Xuanzehang(ObservableCollection<Mohaopeiguihang> ji, IList<DataGridCellInfo> list)
        {
            List<Mohaopeiguihang> hangzu = new List<Mohaopeiguihang>();
            foreach (DataGridCellInfo c in list)
            {
                Mohaopeiguihang h = c.Item as Mohaopeiguihang;
                if (h != null && ji.Contains(h) && !hangzu.Contains(h))
                {
                    hangzu.Add(h);
                }
            }
            hangzu.Sort(delegate (Mohaopeiguihang a, Mohaopeiguihang b) { return ji.IndexOf(a).CompareTo(ji.IndexOf(b)); });
            return hangzu;
        }

        /// <summary>
        /// Sets the property ming of lei to xin and records the change, when the value changes.
        /// xin must have the property's type.
        /// </summary>
        private void Gai(object lei, string ming, object xin)
        {
            PropertyInfo p = lei.GetType().GetProperty(ming, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object jiu = p.GetValue(lei, null);
            if (object.Equals(jiu, xin))
            {
                return;
            }
            p.SetValue(lei, xin, null);
            object xian = p.GetValue(lei, null);
            if (huanyuan != null && !object.Equals(xian, jiu))
            {
                huanyuan.Zi(lei, ming, xian, jiu);
            }
        }

        /// <summary>
        /// Gives row h a copy of wear zhi under ming (Cuimo or Cemo) when the values differ.
        /// </summary>
        private void Gaidian(Mohaopeiguihang h, string ming, Dian zhi)
        {
            Dian jiu = ming == "Cuimo" ? h.Cuimo : h.Cemo;
            if (jiu.X != zhi.X || jiu.Y != zhi.Y)
            {
                Gai(h, ming, zhi.Get());
            }
        }

        /// <summary>
        /// A row's suoyin field as a property, so that Huanyuan can record and replay it.
        /// </summary>
        private sealed class Suoyinzi
        {
            private readonly Mohaopeiguihang hang;

            internal Suoyinzi(Mohaopeiguihang hang)
            {
                this.hang = hang;
            }

            public int Zhi
            {
                get { return hang.suoyin; }
                set { hang.suoyin = value; }
            }
        }

        #endregion
    }
}

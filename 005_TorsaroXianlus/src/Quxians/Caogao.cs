/*
 * Holds a table of train rows and turns it into speed averages and a chosen 超高 value, stored in a
 * Caogaojieguo result. Rows change through the Hangji… methods, which pass each change to a
 * Huanyuan instance, and most of them then reset Jisuan to 0. Setting Jisuan to 1 runs Jisuaned,
 * which fills jieguo, sets H and updates Caogaoxuanqu. Canjisuan checks that some row counts
 * toward the 最小速度 average. Get makes a deep copy of rows and result, and Xulie and Fanxulie write
 * and read the fields in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Collections;
using System.Collections.ObjectModel;

using Lys.Xuliehuas;
using Lys.Jiekou;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Quxians
{
    ///<summary>
    ///曲线要素界面值
    ///</summary>
    class Caogao : Quxian, ILuyingsuju, IXuliehua
    {

        /// <summary>
        /// Status restored to Caogaozuangtai whenever Jisuan is set to anything but 1, and handed
        /// to Huanyuan.Zi by each row edit.
        /// </summary>
        private static string caogaoweixuanqu = "未选取";

        /// <summary>
        /// Written ahead of the base data by Xulie and read back first by Fanxulie.
        /// </summary>
        private int laiyuan = 1;

        /// <summary>
        /// Selects the averaging in Jisuaned: 0 and 1 take a root of a mean of squared speeds, and
        /// every other value falls into the plain-speed branch.
        /// </summary>
        private int jisuanfangsisuoyin;

        /// <summary>
        /// 0 caps 计算超高 at 125 in Jisuaned; any other value caps it at 150.
        /// </summary>
        private int xianbiesuoyin;

        /// <summary>
        /// Default design speed; the Sudu setter rejects anything below 0 or above
        /// Torsaro.Xianlus.Sudu.Zuidasudu.
        /// </summary>
        private double sudu = 100;

        /// <summary>
        /// Set from the integer part of jieguo.Caogao at the end of Jisuaned.
        /// </summary>
        private int caogaoxuanqu;

        private string caogaozuangtai = caogaoweixuanqu;

        private string suoming = "编辑";

        /// <summary>
        /// Result object: filled by Jisuaned, copied by Get, and serialized inside this object's
        /// data.
        /// </summary>
        private Caogaojieguo jieguo = new Caogaojieguo();

        /// <summary>
        /// Rows read by Jisuaned and Canjisuan.
        /// </summary>
        private ObservableCollection<Caogaohang> hangji = new ObservableCollection<Caogaohang>();
        ///<summary>编辑字符串</summary>
        private string bjz = "";
        ///<summary>计算</summary>
        private int jisuan;

        /// <summary>
        /// Starts with one default row, so a new object never has an empty table.
        /// </summary>
        internal Caogao()
        {
            Caogaohang t = new Caogaohang();
            hangji.Add(t);
        }

        public int Jisuanfangsisuoyin
        {
            get
            {
                return jisuanfangsisuoyin;
            }
            set
            {
                Huanyuan.Bugengxin();
                // Negative or unchanged values are ignored, while Bugengxin above runs either way.
                if (value >= 0 && jisuanfangsisuoyin != value)
                {
                    Huanyuan.Gengxin(value, jisuanfangsisuoyin);
                    jisuanfangsisuoyin = value;
                    Ongengxin("Jisuanfangsisuoyin");
                }
            }
        }

        public int Xianbiesuoyin
        {
            get
            {
                return xianbiesuoyin;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value >= 0 && xianbiesuoyin != value)
                {
                    Huanyuan.Gengxin(value, xianbiesuoyin);
                    xianbiesuoyin = value;
                    Ongengxin("Xianbiesuoyin");
                }
            }
        }

        public double Sudu
        {
            get
            {
                return sudu;
            }
            set
            {
                Huanyuan.Bugengxin();
                // An accepted value also becomes jieguo.Zuidasudu and drives jiancaojieguo1 in
                // Jisuaned.
                if (value >= 0 && value <= Torsaro.Xianlus.Sudu.Zuidasudu && sudu != value)
                {
                    Huanyuan.Gengxin(value, sudu);
                    sudu = value;
                    Ongengxin("Sudu");
                }
            }
        }

        public int Caogaoxuanqu
        {
            get
            {
                return caogaoxuanqu;
            }
            set
            {
                Huanyuan.Bugengxin();
                // Jisuaned assigns through this setter, so its result is passed to Huanyuan and
                // announced like a user edit.
                if (value >= 0 && caogaoxuanqu != value)
                {
                    Huanyuan.Gengxin(value, caogaoxuanqu);
                    caogaoxuanqu = value;
                    Ongengxin("Caogaoxuanqu");
                }
            }
        }

        public string Caogaozuangtai
        {
            get
            {
                return caogaozuangtai;
            }
            set
            {
                // No check at all: every assignment raises Ongengxin, even with an unchanged
                // value, and Huanyuan is not called.
                caogaozuangtai = value;
                Ongengxin("Caogaozuangtai");
            }
        }

        internal string Suoming
        {
            get
            {
                return suoming;
            }
            set
            {
                // Plain assignment with no notification.
                suoming = value;
            }
        }

        /// <summary>
        /// Read-only reference; only Get gives a copy its own result object.
        /// </summary>
        public Caogaojieguo Jieguo
        {
            get
            {
                return jieguo;
            }
        }

        public ObservableCollection<Caogaohang> Hangji
        {
            get
            {
                return hangji;
            }
        }

        internal string Bianjizifu
        {
            get
            {
                return bjz;
            }
            set
            {
                if (bjz != value)
                {
                    bjz = value;
                }
            }
        }

        public int Jisuan
        {
            get
            {
                return jisuan;
            }
            internal set
            {
                if (value != jisuan)
                {
                    // Jisuaned runs before the field changes. It sets jisuan to 1 itself, so the
                    // assignment below only repeats that.
                    if (value == 1)
                    {
                        Jisuaned();
                    }
                    else
                    {
                        // Goes through the property, which raises Ongengxin, and sets suoming back
                        // to 编辑; the rows and jieguo are kept.
                        Caogaozuangtai = caogaoweixuanqu;
                        suoming = "编辑";
                    }
                    jisuan = value;
                }
            }
        }

        /// <summary>
        /// Groups rows by Zonglei 0..5 and forms speed averages for each group. Rows with any other
        /// Zonglei are ignored. Method 0 weights by trips times mass, method 1 by trips only; both
        /// use squared speeds and take a square root later. Method 2 weights plain speeds by
        /// trips.
        /// </summary>
        internal void Jisuaned()
        {
            // Each group keeps its own numerator and denominator sums, so that 最小速度 below can use
            // groups 0 to 2 alone.
            double 低速分子总和 = 0;
            double 低速分母总和 = 0;

            double 条货分子总合 = 0;
            double 条货分母总合 = 0;

            double 客货共线分子总合 = 0;
            double 客货共线分母总合 = 0;

            double 客运专线分子总和 = 0;
            double 客运专线分母总和 = 0;

            double 重载分子总和 = 0;
            double 重载分母总和 = 0;

            double 组合分子总和 = 0;
            double 组合分母总和 = 0;
            foreach (Caogaohang a in hangji)
            {
                // Example for method 1: Zonglei 0 rows with Cisu 2 at speed 60 and Cisu 1 at speed
                // 90 add 2·3600 + 8100 = 15300 to the numerator and 3 to the denominator.
                switch (a.Zonglei)
                {
                    case 0:
                        if (jisuanfangsisuoyin == 0)
                        {
                            低速分子总和 += a.Cisu * a.Ziliang * a.Sudu * a.Sudu;
                            低速分母总和 += a.Cisu * a.Ziliang;
                        }
                        else if (jisuanfangsisuoyin == 1)
                        {
                            低速分子总和 += a.Cisu * a.Sudu * a.Sudu;
                            低速分母总和 += a.Cisu;
                        }
                        else
                        {
                            低速分子总和 += a.Cisu * a.Sudu;
                            低速分母总和 += a.Cisu;
                        }
                        break;
                    case 1:
                        if (jisuanfangsisuoyin == 0)
                        {
                            条货分子总合 += a.Cisu * a.Ziliang * a.Sudu * a.Sudu;
                            条货分母总合 += a.Cisu * a.Ziliang;
                        }
                        else if (jisuanfangsisuoyin == 1)
                        {
                            条货分子总合 += a.Cisu * a.Sudu * a.Sudu;
                            条货分母总合 += a.Cisu;
                        }
                        else
                        {
                            条货分子总合 += a.Cisu * a.Sudu;
                            条货分母总合 += a.Cisu;
                        }
                        break;
                    case 2:
                        if (jisuanfangsisuoyin == 0)
                        {
                            客货共线分子总合 += a.Cisu * a.Ziliang * a.Sudu * a.Sudu;
                            客货共线分母总合 += a.Cisu * a.Ziliang;
                        }
                        else if (jisuanfangsisuoyin == 1)
                        {
                            客货共线分子总合 += a.Cisu * a.Sudu * a.Sudu;
                            客货共线分母总合 += a.Cisu;
                        }
                        else
                        {
                            客货共线分子总合 += a.Cisu * a.Sudu;
                            客货共线分母总合 += a.Cisu;
                        }
                        break;
                    case 3:
                        if (jisuanfangsisuoyin == 0)
                        {
                            客运专线分子总和 += a.Cisu * a.Ziliang * a.Sudu * a.Sudu;
                            客运专线分母总和 += a.Cisu * a.Ziliang;
                        }
                        else if (jisuanfangsisuoyin == 1)
                        {
                            客运专线分子总和 += a.Cisu * a.Sudu * a.Sudu;
                            客运专线分母总和 += a.Cisu;
                        }
                        else
                        {
                            客运专线分子总和 += a.Cisu * a.Sudu;
                            客运专线分母总和 += a.Cisu;
                        }
                        break;
                    case 4:
                        if (jisuanfangsisuoyin == 0)
                        {
                            重载分子总和 += a.Cisu * a.Ziliang * a.Sudu * a.Sudu;
                            重载分母总和 += a.Cisu * a.Ziliang;
                        }
                        else if (jisuanfangsisuoyin == 1)
                        {
                            重载分子总和 += a.Cisu * a.Sudu * a.Sudu;
                            重载分母总和 += a.Cisu;
                        }
                        else
                        {
                            重载分子总和 += a.Cisu * a.Sudu;
                            重载分母总和 += a.Cisu;
                        }
                        break;
                    case 5:
                        if (jisuanfangsisuoyin == 0)
                        {
                            组合分子总和 += a.Cisu * a.Ziliang * a.Sudu * a.Sudu;
                            组合分母总和 += a.Cisu * a.Ziliang;
                        }
                        else if (jisuanfangsisuoyin == 1)
                        {
                            组合分子总和 += a.Cisu * a.Sudu * a.Sudu;
                            组合分母总和 += a.Cisu;
                        }
                        else
                        {
                            组合分子总和 += a.Cisu * a.Sudu;
                            组合分母总和 += a.Cisu;
                        }
                        break;
                }
            }

            double 平均速度 = 0;
            double 最小速度 = 0;
            if (jisuanfangsisuoyin == 0)
            {
                // 平均速度 uses all six groups, 最小速度 only the first three. With just the two example
                // rows, method 1 gives √(15300/3) = √5100 ≈ 71.4 for both.
                平均速度 = Math.Round(Math.Sqrt((低速分子总和 + 条货分子总合 + 客货共线分子总合 + 客运专线分子总和 + 重载分子总和 + 组合分子总和) / (低速分母总和 + 条货分母总合 + 客货共线分母总合 + 客运专线分母总和 + 重载分母总和 + 组合分母总和)), 1);
                //计算出低速条货和高速的和
                最小速度 = Math.Round(Math.Sqrt((低速分子总和 + 条货分子总合 + 客货共线分子总合) / (低速分母总和 + 条货分母总合 + 客货共线分母总合)), 1);
            }
            else if (jisuanfangsisuoyin == 1)
            {
                平均速度 = Math.Round(Math.Sqrt((低速分子总和 + 条货分子总合 + 客货共线分子总合 + 客运专线分子总和 + 重载分子总和 + 组合分子总和) / (低速分母总和 + 条货分母总合 + 客货共线分母总合 + 客运专线分母总和 + 重载分母总和 + 组合分母总和)), 1);//速度计算结果
                //计算出低速条货和高速的和
                最小速度 = Math.Round(Math.Sqrt((低速分子总和 + 条货分子总合 + 客货共线分子总合) / (低速分母总和 + 条货分母总合 + 客货共线分母总合)), 1);
            }
            else
            {
                // Method 2 takes no root: the same two rows give (2·60 + 90)/3 = 70.0.
                平均速度 = Math.Round((低速分子总和 + 条货分子总合 + 客货共线分子总合
                    + 客运专线分子总和 + 重载分子总和 + 组合分子总和) / (低速分母总和 + 条货分母总合 + 客货共线分母总合 + 客运专线分母总和 + 重载分母总和 + 组合分母总和), 1);//速度计算结果
                最小速度 = Math.Round((低速分子总和 + 条货分子总合 + 客货共线分子总合) / (低速分母总和 + 条货分母总合 + 客货共线分母总合), 1);//计算出低速条货和高速的和
            }
            // Zuidasudu is copied from the design speed sudu rather than computed.
            jieguo.Zuixiaosudu = 最小速度;
            jieguo.Pingjunsudu = 平均速度;
            jieguo.Zuidasudu = sudu;
            jieguo.Banjing = R;
            int 菱形超高限界;
            if (xianbiesuoyin == 0)
            {
                菱形超高限界 = 125;
            }
            else
            {
                菱形超高限界 = 150;
            }

            double jiancaojieguo1, jiancaojieguo2;
            int 超高;
            double 要计算超高1;

            // 11.8·v²/R from the average speed, rounded to one decimal and then cut to an integer.
            // For v = 80 and R = 800 this is 94.4, kept as 94.
            jieguo.Jisuancaogao = (int)Math.Round((11.8 * jieguo.Pingjunsudu * jieguo.Pingjunsudu / R), 1);
            // Rounds up to the next multiple of 5, and a value already on a multiple moves up a
            // full step: 94 gives 95, and 95 gives 100.
            int 计算超高 = (int)(jieguo.Jisuancaogao / 5 + 1) * 5;

            if (计算超高 > 菱形超高限界)
            {
                计算超高 = 菱形超高限界;
            }
            // The same formula with the design speed gives the value for the 欠超高 test, and with
            // 最小速度 the value for the 过超高 test.
            jiancaojieguo1 = Math.Round(11.8 * sudu * sudu / R, 1);
            jiancaojieguo2 = Math.Round(11.8 * jieguo.Zuixiaosudu * jieguo.Zuixiaosudu / R, 1);
            //最优计算超高
            超高 = 计算超高;
            // Climb direction: true while stepping up, false once the cap has been reached.
            bool haskeleyi = true;
            bool manzu = false;
            int biaoduankeleyi = 75;
            int biaoduankeleyi1 = 30;
            // i counts failed passes: 0 when the 75/30 pass succeeds, 1 when only the 90/50 pass
            // does, and 2 when neither does.
            int i = 0;
            while (i < 2)
            {
                // Each pass tests 计算超高, climbs in steps of 5 up to the cap, then restarts at 计算超高
                // − 5 and descends to 0. Example: sudu 100, R 800, 计算超高 95, 最小速度 60 and cap 125
                // give test values 147.5 and 53.1. Every value from 95 to 125 fails the 30 test,
                // 90 and 85 fail too, and 80 passes with 67.5 < 75 and 26.9 < 30.
                while (超高 >= 0)
                {
                    //限界中有两种超高限界：正常值75和30，不满足时尝试90和50
                    if (jiancaojieguo1 - 超高 < biaoduankeleyi && 超高 - jiancaojieguo2 < biaoduankeleyi1)
                    {
                        manzu = true;
                        break;
                    }
                    if (超高 != 菱形超高限界)
                    {
                        if (haskeleyi)
                        {
                            超高 = 超高 + 5;
                        }
                        else
                        {
                            超高 = 超高 - 5;
                        }
                    }
                    else
                    {
                        // Reaching the cap turns the search downward for the rest of this pass;
                        // the cap itself has already been tested.
                        haskeleyi = false;
                        超高 = 计算超高 - 5;
                    }
                }
                if (manzu)
                {
                    break;
                }
                // The second pass uses the wider bounds, restarting from 计算超高 and climbing again.
                biaoduankeleyi = 90;
                biaoduankeleyi1 = 50;
                超高 = 计算超高;
                haskeleyi = true;
                i++;
            }
            // The 75/30 pass found a value, so the texts quote the differences against those
            // bounds.
            if (i == 0)
            {
                jieguo.Caogao = H = 超高;
                jieguo.Qiancaogaojieguo = (jiancaojieguo1 - 超高).ToString() + "mm" + " < 75mm";
                jieguo.Guocaogaojieguo = (超高 - jiancaojieguo2).ToString() + "mm" + " < 30mm";
                jieguo.Quzifanwei = "最大允许未被平衡欠超高一般应不大于75mm;未被平衡过超高不应大于30mm。∴超高取" + 超高.ToString() + "mm满足条件。";
            }
            else
            {
                if (i == 1)
                {

                    jieguo.Caogao = H = 超高;
                    jieguo.Qiancaogaojieguo = (jiancaojieguo1 - 超高).ToString() + "mm" + " < 90mm";
                    jieguo.Guocaogaojieguo = (超高 - jiancaojieguo2).ToString() + "mm" + " < 50mm";
                    jieguo.Quzifanwei = "最大允许未被平衡欠超高困难情况下应不大于90mm;未被平衡过超高不应大于50mm。∴超高取" + 超高.ToString() + "mm满足条件。";
                }
                else
                {
                    // No value met either pair of bounds. H and jieguo.Caogao take Jisuancaogao,
                    // and the texts compare the differences with 90 and 50, using ≮ where a bound
                    // is not met.
                    jieguo.Caogao = H = jieguo.Jisuancaogao;
                    要计算超高1 = jiancaojieguo1 - jieguo.Jisuancaogao;
                    if (要计算超高1 < 90)//欠超高90的满足情况，小于认为满足，大于等于为不满足
                    {
                        jieguo.Qiancaogaojieguo = (jiancaojieguo1 - jieguo.Jisuancaogao).ToString() + "mm" + " < 90mm";
                    }
                    else
                    {
                        jieguo.Qiancaogaojieguo = (jiancaojieguo1 - jieguo.Jisuancaogao).ToString() + "mm" + " ≮ 90mm";
                    }

                    要计算超高1 = jieguo.Jisuancaogao - jiancaojieguo2;
                    if (要计算超高1 < 50)
                    {
                        jieguo.Guocaogaojieguo = (jieguo.Jisuancaogao - jiancaojieguo2).ToString() + "mm" + " < 50mm";
                    }
                    else
                    {
                        jieguo.Guocaogaojieguo = (jieguo.Jisuancaogao - jiancaojieguo2).ToString() + "mm" + " ≮ 50mm";
                    }
                    jieguo.Quzifanwei = "∴超高无法取值。";
                }
            }
            // Goes through the Caogaoxuanqu setter, so the change reaches Huanyuan and raises
            // Ongengxin.
            Caogaoxuanqu = (int)jieguo.Caogao;
            jisuan = 1;
            // jisuan is 1 at this point, so suoming becomes 计算成功.
            suoming = jisuan == 1 ? "计算成功" : "计算失败";
        }

        public ILyxiangmu Getluyingxiangmu()
        {
            CaogaoC o = new CaogaoC();
            o.Setsuju(this);
            return o;
        }

        /// <summary>
        /// Returns true at the first row of Zonglei 0, 1 or 2 with Cisu above 0, and false for an
        /// empty table; these groups are the ones 最小速度 is built from.
        /// </summary>
        internal bool Canjisuan()
        {
            foreach (Caogaohang hang in hangji)
            {
                if ((hang.Zonglei == 0 && hang.Cisu > 0)
                    || (hang.Zonglei == 1 && hang.Cisu > 0)
                    || (hang.Zonglei == 2 && hang.Cisu > 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds one row as a single Huanyuan block between Kaisibaocuen and Jiesubaocuen. It hands
        /// Zi the status change to 未选取 and Bu the Jisuan change to 0 around Jixin. The row is
        /// numbered with the row count before it is added, and this method does not set the Jisuan
        /// property afterwards.
        /// </summary>
        internal void Hangjixinhang(Huanyuan huanyuan, Caogaohang tianjiahang)
        {
            tianjiahang.Bianhao = hangji.Count;
            huanyuan.Kaisibaocuen();
            huanyuan.Zi(this, "Caogaozuangtai", caogaoweixuanqu, caogaozuangtai);
            huanyuan.Jixin(hangji, tianjiahang);
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
        }
        /// <summary>
        /// Inserts rows at the selected cells through Huanyuan.Jicaru, which is also given the row
        /// type to create.
        /// </summary>
        internal void Hangjicaruhang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            huanyuan.Zi(this, "Caogaozuangtai", caogaoweixuanqu, caogaozuangtai);
            // Jicaru returns the index to renumber from; each row from there on gets Bianhao i +
            // 1.
            int suoyin = huanyuan.Jicaru(hangji, list, typeof(Caogaohang));
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
            for (int i = suoyin; i < hangji.Count; i++)
            {
                hangji[i].Bianhao = i + 1;
            }
            // Resets through the setter, so a computed result falls back to the edit status.
            Jisuan = 0;
        }
        /// <summary>
        /// Removes the rows of the selected cells through Huanyuan.Jisancu and renumbers the rows
        /// that follow.
        /// </summary>
        internal void Hangjisancuhang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            huanyuan.Zi(this, "Caogaozuangtai", caogaoweixuanqu, caogaozuangtai);
            int suoyin = huanyuan.Jisancu(hangji, list);
            // Here the renumbering happens inside the Huanyuan block, before Jiesubaocuen.
            for (int i = suoyin; i < hangji.Count; i++)
            {
                hangji[i].Bianhao = i + 1;
            }
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
            Jisuan = 0;
        }
        /// <summary>
        /// Empties the table as one Huanyuan block and then resets Jisuan; afterwards the table has
        /// no rows, unlike after construction.
        /// </summary>
        internal void Hangjiqingcu(Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            huanyuan.Zi(this, "Caogaozuangtai", caogaoweixuanqu, caogaozuangtai);
            huanyuan.Jiqingcu(hangji);
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
            // Clears the rows after Jiqingcu has been given them.
            hangji.Clear();
            Jisuan = 0;
        }
        /// <summary>
        /// Numbers all rows 1, 2, 3, … in their current order.
        /// </summary>
        internal void Hangjipaixu()
        {
            int x = 1;
            foreach (Caogaohang hang in hangji)
            {
                hang.Bianhao = x;
                x++;
            }
        }

        #region 深拷贝
        /// <summary>
        /// Copies the rows and the result, so edits and 计算 in the copy leave the original as it
        /// was.
        /// </summary>
        public override object Get()
        {
            // MemberwiseClone is shallow, so without the two replacements below jieguo and hangji
            // would stay shared.
            Caogao c = (Caogao)this.MemberwiseClone();
            c.jieguo = (Caogaojieguo)jieguo.Get();
            c.hangji = new ObservableCollection<Caogaohang>();
            foreach (Caogaohang hang in hangji)
            {
                c.hangji.Add((Caogaohang)hang.Get());
            }
            return c;
        }
        #endregion

        #region 序列化
        public override void Xulie(Writer w)
        {
            // The write order is the stored format: laiyuan, base data, own fields, jieguo, row
            // count and rows, then suoming, jisuan and bjz. Fanxulie reads the same order.
            w.Write(laiyuan);
            base.Xulie(w);
            w.Write(jisuanfangsisuoyin);
            w.Write(xianbiesuoyin);
            w.Write(sudu);
            w.Write(caogaoxuanqu);
            w.Write(caogaozuangtai);
            // jieguo writes its own fields between the header fields and the rows.
            jieguo.Xulie(w);
            w.Write(hangji.Count);
            for (int i = 0; i < hangji.Count; i++)
            {
                hangji[i].Xulie(w);
            }
            w.Write(suoming);
            w.Write(jisuan);
            w.Write(bjz);
        }

        #endregion

        public override void Fanxulie(Reader r)
        {
            // Fields are assigned directly, bypassing the setter checks, Huanyuan and
            // notifications.
            laiyuan = r.ReadInt32();
            base.Fanxulie(r);
            jisuanfangsisuoyin = r.ReadInt32();
            xianbiesuoyin = r.ReadInt32();
            sudu = r.ReadDouble();
            caogaoxuanqu = r.ReadInt32();
            caogaozuangtai = r.ReadString();
            // jieguo is filled in place, so the object returned by Jieguo stays the same.
            jieguo.Fanxulie(r);
            int n = r.ReadInt32();
            hangji.Clear();
            for (int i = 0; i < n; i++)
            {
                Caogaohang hang = new Caogaohang();
                hang.Fanxulie(r);
                // Bianhao follows read order, starting at 1, and is set after the row's own data
                // has been read.
                hang.Bianhao = hangji.Count + 1;
                hangji.Add(hang);
            }
            suoming = r.ReadString();
            jisuan = r.ReadInt32();
            bjz = r.ReadString();
        }
    }
}

/*
 * Holds a table of rows of measured left and right rail gap values and turns them into running
 * totals, per-row shift amounts, left/right differences and a chain of corrections, then checks
 * the results and writes a status message into suoming. The public property setters report each
 * change to Huanyuan and raise a change notification. Row edits go through a Huanyuan batch that
 * records the correction inputs and the Jisuan flag before Jisuan = 0 clears them. Setting Jisuan
 * to 0 clears the inputs, and any other new value runs Jisuaned and then Jisuanqitaed. Xulie and
 * Fanxulie share one fixed field order.
 */
using Lys;
using Lys.Jiekou;
using Lys.Xuliehuas;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Wpfs;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Gangguis
{
    internal class Tiaozengguifeng : Suxinggengxin, ILuyingsuju, IXuliehua
    {
        private String weizi;
        private int zijiaofansi;
        private int guifengfansi;
        private int jisuan;
        /// <summary>
        /// Written first by Xulie and read back first by Fanxulie; nothing else in this class reads
        /// it.
        /// </summary>
        private int laiyuan = 1;
        /// <summary>
        /// Used as the planned gap for every row on both sides when guifengfansi is not 0.
        /// </summary>
        private double guifeng = 9;
        /// <summary>
        /// Status text: "编辑" at the start and after a reset, otherwise a row-numbered error or
        /// "计算成功" from Jisuanqitaed.
        /// </summary>
        private String suoming = "编辑";
        private Tiaozengguifengheji heji = new Tiaozengguifengheji();
        private String bjz = "";

        private ObservableCollection<Tiaozengguifenghang> hangji = new ObservableCollection<Tiaozengguifenghang>();

        internal Tiaozengguifeng()
        {
            // The table starts with one empty row.
            hangji.Add(new Tiaozengguifenghang());
        }

        public String Weizi
        {
            get { return weizi; }
            set
            {
                // Huanyuan.Bugengxin runs on every set, even when the value is unchanged.
                Huanyuan.Bugengxin();
                if (value != weizi)
                {
                    Huanyuan.Gengxin(value, weizi);
                    weizi = value;
                    Ongengxin("Weizi");
                }
            }
        }

        public int Zijiaofangsi
        {
            get { return zijiaofansi; }
            set
            {
                Huanyuan.Bugengxin();
                // Negative values are silently ignored, with no notification.
                if (zijiaofansi != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, zijiaofansi);
                    zijiaofansi = value;
                    Ongengxin("Zijiaofangsi");
                }
            }
        }

        public int Guifengfangsi
        {
            get { return guifengfansi; }
            set
            {
                Huanyuan.Bugengxin();
                if (guifengfansi != value && value >= 0)
                {
                    Huanyuan.Gengxin(value, guifengfansi);
                    guifengfansi = value;
                    Ongengxin("Guifengfangsi");
                }
            }
        }

        public double Guifeng
        {
            get { return guifeng; }
            set
            {
                Huanyuan.Bugengxin();
                // Only Double.MinValue itself is rejected here, and NaN too, because any
                // comparison with NaN is false.
                if (guifeng != value && value > Double.MinValue)
                {
                    Huanyuan.Gengxin(value, guifeng);
                    guifeng = value;
                    Ongengxin("Guifeng");
                }
            }
        }

        /// <summary>
        /// Unlike the public properties, this and Bianjizifu change without Huanyuan or a change
        /// notification.
        /// </summary>
        internal String Suoming
        {
            get { return suoming; }
            set
            {
                if (suoming != value)
                {
                    suoming = value;
                }
            }
        }

        public Tiaozengguifengheji Heji
        {
            get { return heji; }
        }

        internal String Bianjizifu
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

        public int Jisuan
        {
            get { return jisuan; }
            internal set
            {
                // Because jisuan is assigned before Jisuaned runs, the Jisuan = 1 at the end of
                // Jisuaned finds the value unchanged and does not recurse.
                if (value != jisuan)
                {
                    jisuan = value;
                    if (value == 0)
                    {
                        // A reset clears only the user-entered correction inputs and Jisi. The
                        // computed columns keep their last values until the next Jisuaned.
                        foreach (Tiaozengguifenghang hang in hangji)
                        {
                            if (hang != null)
                            {
                                hang.Jisi = null;
                                hang.Zuoguifengxiuzeng = 0;
                                hang.Youguifengxiuzeng = 0;
                                hang.Zuohuangui = 0;
                                hang.Youhuangui = 0;
                            }
                        }
                        suoming = "编辑";
                    }
                    else
                    {
                        Jisuaned();
                    }
                }
            }
        }

        public ObservableCollection<Tiaozengguifenghang> Hangji
        {
            get { return hangji; }
        }

        internal void Jisuaned()
        {
            double ztiaozenggui = 0;//计算需要调整的轨缝值
            double ytiaozenggui = 0;
            // When guifengfansi is 0, each side's planned gap is the mean of its measured gaps,
            // rounded to one decimal with banker's rounding. For example, a left sum of 33 over 4
            // rows gives 8.25, which rounds to 8.2.
            if (guifengfansi == 0)
            {
                double zcz = 0, ycz = 0;
                foreach (var item in hangji)
                {
                    zcz += item.Zuosiceguifeng;
                    ycz += item.Yousiceguifeng;
                }
                ztiaozenggui = Math.Round(zcz / hangji.Count, 1, MidpointRounding.ToEven);
                ytiaozenggui = Math.Round(ycz / hangji.Count, 1, MidpointRounding.ToEven);
            }
            else
            {
                ztiaozenggui = ytiaozenggui = guifeng;
            }

            double zcaijidedaozenggui = 0;//计算左股已完成的调整的轨缝值和
            double ycaijidedaozenggui = 0;//计算右股已完成的调整的轨缝值和
            double zsiceleiji = 0;//左轨温计算实测值累计
            double ysiceleiji = 0;//读取右轨温计算实测值累计
            int rowNum = 0;//标识已遍历的行数

            // The running sums stay as doubles, and only the per-row copies are truncated to int,
            // so fractions carry forward. With a plan of 8.2 and measured 10 then 7: the measured
            // totals are 10 and 17, the planned totals are 8 and 16, and the shifts are 2 and 1.
            foreach (Tiaozengguifenghang hang in hangji)
            {
                zsiceleiji += hang.Zuosiceguifeng;
                hang.Zuosiceguifengleiji = (int)zsiceleiji;
                zcaijidedaozenggui += ztiaozenggui;
                hang.Zuojihuaguifengleiji = (int)zcaijidedaozenggui;
                hang.Zuocuandongliang = hang.Zuosiceguifengleiji - hang.Zuojihuaguifengleiji;

                ysiceleiji += hang.Yousiceguifeng;
                hang.Yousiceguifengleiji = (int)ysiceleiji;
                ycaijidedaozenggui += ytiaozenggui;
                hang.Youjihuaguifengleiji = (int)ycaijidedaozenggui;
                hang.Youcuandongliang = hang.Yousiceguifengleiji - hang.Youjihuaguifengleiji;

                // The left-minus-right shift difference plus the measured Sicezijiaoca gives the
                // computed offset that Ganguicang is taken from.
                hang.Cuandongliangca = hang.Zuocuandongliang - hang.Youcuandongliang;
                hang.Jisuanzijiaoca = hang.Cuandongliangca + hang.Sicezijiaoca;

                if (rowNum > 0)
                {
                    // Each row's value is set from the next row's offset; the last row has none
                    // and is set to 0 after the loop.
                    hangji[rowNum - 1].Ganguicang = (int)(hangji[rowNum - 1].Jisuanzijiaoca - hang.Jisuanzijiaoca);
                }
                rowNum++;
            }
            // This guard also skips the write on an empty table, where rowNum - 1 would be -1.
            if (rowNum > 0)
            {
                hangji[rowNum - 1].Ganguicang = 0;
            }
            // The totals come from the final running sums, and each difference is the planned
            // total minus the measured total.
            heji.Zuohe = (int)zsiceleiji;
            heji.Youhe = (int)ysiceleiji;
            heji.Zuojihe = (int)zcaijidedaozenggui;
            heji.Youjihe = (int)ycaijidedaozenggui;
            heji.Zuoca = heji.Zuojihe - heji.Zuohe;
            heji.Youca = heji.Youjihe - heji.Youhe;


            /////////////////////////////////////////// 计算完成 ///////////////////////////////////////

            foreach (Tiaozengguifenghang item in hangji)
            {
                // The correction outputs are zeroed before Jisuanqitaed rebuilds them from the
                // kept inputs Zuohuangui, Youhuangui and the two gap corrections.
                item.Zuohuanguixiuzeng = 0;
                item.Zuoguifengyingxiang = 0;
                item.Zuoxiuzenghoucuandong = 0;
                item.Zuoxiuzenghouguifeng = 0;
                item.Youhuanguixiuzeng = 0;
                item.Youguifengyingxiang = 0;
                item.Youxiuzenghoucuandong = 0;
                item.Youxiuzenghouguifeng = 0;
                item.Jisi = null;
            }
            Jisuanqitaed();
            Jisuan = 1;
        }

        internal void Jisuanqitaed()
        {
            // These accumulators carry values from one row to the next, so the row order matters.
            double zuolunpanguixiuzeng = 0; // 换轮盘轨缝修正变量声明， 方便引用修正值
            double youlunpanguixiuzeng = 0;

            double zuolunpanguifengjiafen = 0;
            double zuolunpanguifengleiji = 0;
            double youlunpanguifengjiafen = 0;
            double youlunpanguifengleiji = 0;

            double zuoguifengyingxiang = 0;//左轨缝影响量
            double youguifengyingxiang = 0; //右

            String luntaojisi = "";
            double v;
            foreach (Tiaozengguifenghang item in hangji)
            {
                // Jisi lists only the nonzero replacement values. If only the right one is set,
                // the text starts with a space.
                luntaojisi = "";
                if (item.Zuohuangui != 0)
                {
                    luntaojisi = "左" + item.Zuohuangui;
                }
                if (item.Youhuangui != 0)
                {
                    luntaojisi = luntaojisi + " 右" + item.Youhuangui;
                }
                item.Jisi = luntaojisi;

                // A running negative sum of Zuohuangui. Rows with 3, 0 and 2 give -3, -3 and -5.
                item.Zuohuanguixiuzeng = zuolunpanguixiuzeng - item.Zuohuangui;
                zuolunpanguixiuzeng = item.Zuohuanguixiuzeng;
                item.Youhuanguixiuzeng = youlunpanguixiuzeng - item.Youhuangui;
                youlunpanguixiuzeng = item.Youhuanguixiuzeng;

                item.Zuoguifengyingxiang = zuoguifengyingxiang - item.Zuoguifengxiuzeng;
                zuoguifengyingxiang = item.Zuoguifengyingxiang;
                item.Youguifengyingxiang = youguifengyingxiang - item.Youguifengxiuzeng;
                youguifengyingxiang = item.Youguifengyingxiang;

                // The previous row's totals are subtracted, which reduces this to the row's own
                // planned gap plus that row's Zuoguifengxiuzeng. With planned totals 8 and 16 and
                // corrections 0 and 2, row 2 gives 16 - 8 + 0 - (-2) = 10.
                item.Zuoxiuzenghouguifeng = item.Zuojihuaguifengleiji - zuolunpanguifengleiji + zuolunpanguifengjiafen - item.Zuoguifengyingxiang;
                zuolunpanguifengjiafen = item.Zuoguifengyingxiang;
                zuolunpanguifengleiji = item.Zuojihuaguifengleiji;
                item.Youxiuzenghouguifeng = item.Youjihuaguifengleiji - youlunpanguifengleiji + youlunpanguifengjiafen - item.Youguifengyingxiang;
                youlunpanguifengjiafen = item.Youguifengyingxiang;
                youlunpanguifengleiji = item.Youjihuaguifengleiji;

                // When the row has its own replacement, adding Zuohuangui cancels its share inside
                // Zuohuanguixiuzeng, so a replacement shifts only the rows after it.
                item.Zuoxiuzenghoucuandong = item.Zuohuangui == 0 ?
                    item.Zuocuandongliang + item.Zuohuanguixiuzeng + item.Zuoguifengyingxiang :
                    item.Zuocuandongliang + item.Zuohuangui + item.Zuohuanguixiuzeng + item.Zuoguifengyingxiang;
                item.Youxiuzenghoucuandong = item.Youhuangui == 0 ?
                    item.Youcuandongliang + item.Youhuanguixiuzeng + item.Youguifengyingxiang :
                    item.Youcuandongliang + item.Youhuangui + item.Youhuanguixiuzeng + item.Youguifengyingxiang;
                // With zijiaofansi at 0, the measured Sicezijiaoca is left out of the corrected
                // difference.
                if (zijiaofansi == 0)
                {
                    item.Xiuzenghoucuoca = item.Zuoxiuzenghoucuandong - item.Youxiuzenghoucuandong;
                }
                else
                {
                    item.Xiuzenghoucuoca = item.Zuoxiuzenghoucuandong - item.Youxiuzenghoucuandong + item.Sicezijiaoca;
                }
            }


            int hangnanshu = 1;
            // The first failing row writes its message and returns, so later rows and the final
            // shift checks are not reached.
            foreach (Tiaozengguifenghang item in hangji)
            {
                double v1 = item.Xiuzenghoucuoca;
                // 修正错差
                if (v1 < -item.Lilunxiangcuo || v1 > item.Lilunxiangcuo)
                {
                    suoming = "修正后错差列第" + hangnanshu + "行值" + v1 + "超出容许错差±" + item.Lilunxiangcuo;
                    return;
                }
                v1 = item.Zuoxiuzenghouguifeng;
                if (v1 < 0 || v1 > Ganggui.Gouzaoguifeng)//修正后轨缝
                {
                    suoming = "左股修正后轨缝列第" + hangnanshu + "行值" + v1 + "不满足轨缝标准(0-18mm)";
                    return;
                }
                v1 = item.Youxiuzenghouguifeng;
                if (v1 < 0 || v1 > Ganggui.Gouzaoguifeng)//修正后轨缝
                {
                    suoming = "右股修正后轨缝列第" + hangnanshu + "行值" + v1 + "不满足轨缝标准(0-18mm)";
                    return;
                }
                hangnanshu++;
            }
            //修正后串动
            v = hangji.Count == 0 ? 0 : hangji[hangji.Count - 1].Zuoxiuzenghoucuandong;
            // The last row's corrected shift must stay within ±0.5, and only when zijiaofansi is
            // not 0. An empty table gives 0 and passes.
            if (Math.Abs(v) > 0.5 && zijiaofansi != 0)
            {
                suoming = "左股修正后串动量列第" + hangji.Count + "行值" + v + "不为0";
                return;
            }
            v = hangji.Count == 0 ? 0 : hangji[hangji.Count - 1].Youxiuzenghoucuandong;
            if (Math.Abs(v) > 0.5 && zijiaofansi != 0)
            {
                suoming = "右股修正后串动量列第" + hangji.Count + "行值" + v + "不为0";
                return;
            }
            // Reached only when every row check and both final shift checks pass.
            suoming = "计算成功";
        }

        public ILyxiangmu Getluyingxiangmu()
        {
            TiaozengguifengC c = new TiaozengguifengC();
            c.Setsuju(this);
            return c;
        }

        /// <summary>
        /// Bianhao takes the row count before Huanyuan.Jixin runs. Lilunxiangcuo is copied from the
        /// row two places from the end, when there is one.
        /// </summary>
        internal void Hangjixinhang(Huanyuan huanyuan, Tiaozengguifenghang tianjiahang)
        {
            tianjiahang.Bianhao = hangji.Count;
            //新建一行跟倒数第二行一样的理论值不须重新输入
            if (hangji.Count - 2 >= 0)
            {
                tianjiahang.Lilunxiangcuo = hangji[hangji.Count - 2].Lilunxiangcuo;
            }
            huanyuan.Kaisibaocuen();
            huanyuan.Jixin(hangji, tianjiahang);
            // The nonzero correction inputs and the current jisuan have to be recorded before
            // Jisuan = 0 wipes them, because Baocuejisuan0 reads their live values.
            Baocuejisuan0(huanyuan);
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
            Jisuan = 0;
        }

        internal void Hangjicaruhang(IList<System.Windows.Controls.DataGridCellInfo> list, Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            var v = huanyuan.Jicaru(hangji, list, typeof(Tiaozengguifenghang));
            Baocuejisuan0(huanyuan);
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
            //编号顺序化
            for (int i = v; i < hangji.Count; i++)
            {
                hangji[i].Bianhao = i + 1;
            }
            Jisuan = 0;
        }

        internal void Hangjisancuhang(IList<System.Windows.Controls.DataGridCellInfo> list, Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            int v = huanyuan.Jisancu(hangji, list);
            //编号顺序化
            for (int i = v; i < hangji.Count; i++)
            {
                hangji[i].Bianhao = i + 1;
            }
            Baocuejisuan0(huanyuan);
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
            Jisuan = 0;
        }

        /// <summary>
        /// Renumbers every row from 1 without Huanyuan and without resetting Jisuan.
        /// </summary>
        internal void Hangjipaixu()
        {
            int n = 1;
            foreach (Tiaozengguifenghang item in hangji)
            {
                item.Bianhao = n;
                n++;
            }
        }

        /// <summary>
        /// Unlike the other row edits, this does not call Baocuejisuan0, so the correction inputs
        /// that Jisuan = 0 clears are not passed to Huanyuan.
        /// </summary>
        internal void Hangjiqingcu(Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            huanyuan.Jiqingcu(hangji);
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
            Jisuan = 0;
        }

        internal void Baocuejisuan0(Huanyuan hy)
        {
            // Does nothing unless a calculation has set jisuan to 1. Zero inputs are skipped, and
            // each nonzero input is passed to hy.Zi with 0 and its current value.
            if (jisuan == 1)
            {
                foreach (Tiaozengguifenghang item in hangji)
                {
                    if (item.Zuohuangui != 0)
                    {
                        hy.Zi(item, "Zuohuangui", 0, item.Zuohuangui);
                    }
                    if (item.Zuoguifengxiuzeng != 0)
                    {
                        hy.Zi(item, "Zuoguifengxiuzeng", 0, item.Zuoguifengxiuzeng);
                    }
                    if (item.Youhuangui != 0)
                    {
                        hy.Zi(item, "Youhuangui", 0, item.Youhuangui);
                    }
                    if (item.Youguifengxiuzeng != 0)
                    {
                        hy.Zi(item, "Youguifengxiuzeng", 0, item.Youguifengxiuzeng);
                    }
                }
            }
        }

        public object Get()
        {
            // MemberwiseClone copies the scalar fields. heji and each row are then replaced by
            // their own Get results, so the copy does not share the collection or its rows.
            Tiaozengguifeng s = MemberwiseClone() as Tiaozengguifeng;
            s.heji = (Tiaozengguifengheji)heji.Get();
            s.hangji = new ObservableCollection<Tiaozengguifenghang>();
            foreach (Tiaozengguifenghang item in hangji)
            {
                s.hangji.Add((Tiaozengguifenghang)item.Get());
            }
            return s;
        }

        public virtual void Xulie(Writer w)
        {
            // Write order: laiyuan, weizi, the two mode flags, guifeng, the totals, the row count
            // and the rows, then suoming, jisuan and bjz. Fanxulie must read in exactly this
            // order.
            w.Write(laiyuan);
            w.Write(weizi);
            w.Write(zijiaofansi);
            w.Write(guifengfansi);
            w.Write(guifeng);
            heji.Xulie(w);
            w.Write(hangji.Count);
            for (int i = 0; i < hangji.Count; i++)
            {
                hangji[i].Xulie(w);
            }
            w.Write(suoming);
            w.Write(jisuan);
            w.Write(bjz);
        }

        public virtual void Fanxulie(Reader r)
        {
            // Fields are assigned directly, bypassing the setters, so nothing is sent to Huanyuan,
            // no change is notified and no calculation is triggered.
            laiyuan = r.ReadInt32();
            weizi = r.ReadString();
            zijiaofansi = r.ReadInt32();
            guifengfansi = r.ReadInt32();
            guifeng = r.ReadDouble();
            heji.Fanxulie(r);
            int z = r.ReadInt32();
            // Existing rows are dropped and rebuilt from the stored count. The totals object is
            // kept and filled in place.
            hangji.Clear();
            for (int i = 0; i < z; i++)
            {
                Tiaozengguifenghang h = new Tiaozengguifenghang();
                h.Fanxulie(r);
                hangji.Add(h);
            }
            suoming = r.ReadString();
            jisuan = r.ReadInt32();
            bjz = r.ReadString();
        }
    }
}

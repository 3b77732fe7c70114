/*
 * Keeps a list of measured rows and edits it as a table. Rows for which Iszengsi is true get whole
 * numbers, and all other rows get numbers ending in .5 that sit between them. Each row operation
 * is paired with a Hangjike… check that tells whether it can run. Each operation wraps its list
 * changes in huanyuan.Kaisibaocuen and Jiesubaocuen. Zigaibian derives each row's Siliangzengsi
 * from its readings, using Cisu, and refreshes the two totals. Daorusuju exports the rows to a
 * Zengsi, and Xulie and Fanxulie store and load the settings, the rows and the edit string in one
 * fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lys;
using Lys.Xuliehuas;
using Lys.Jiekou;
using System.Collections.ObjectModel;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Quxians
{
    class Zengsiculi : Wpfs.Suxinggengxin, ILuyingsuju, IXuliehua
    {
        #region 统计
        /// <summary>
        /// This is only read by Laiyuan and written or read by Xulie and Fanxulie; nothing shown
        /// changes it.
        /// </summary>
        int laiyuan = 1;
        /// <summary>
        /// 0、1、2
        /// </summary>
        int cisu = 2;
        internal int Laiyuan
        {
            get { return laiyuan; }
        }
        /// <summary>
        /// Cisu is the number of readings Zigaibian averages, minus one. A value above 2 is
        /// accepted, but Zigaibian then matches no case, so the totals become 0 and the rows keep
        /// their old Siliangzengsi.
        /// </summary>
        public int Cisu
        {
            get { return cisu; }
            set
            {
                // Bugengxin runs before the check, so it runs even when the value is rejected or
                // unchanged. 0 is one reading, the first item of the combo box.
                Huanyuan.Bugengxin();
                if (value >= 0 && cisu != value)
                {
                    Huanyuan.Gengxin(value, cisu);
                    cisu = value;
                    Ongengxin("Cisu");
                }
            }
        }
        #endregion
        #region line统计
        /// <summary>
        /// 设计里程和
        /// </summary>
        double silianghe = 0;
        /// <summary>
        /// 计划里程和
        /// </summary>
        double jihuahe = 0;
        /// <summary>
        /// 设计里程和
        /// </summary>
        public double Silianghe
        {
            get { return silianghe; }
            // Zigaibian sets this after rounding to one decimal. Notification happens even when
            // the value is the same.
            internal set
            {
                silianghe = value;
                Ongengxin("Silianghe");
            }
        }
        /// <summary>
        /// 计划里程和
        /// </summary>
        public double Jihuahe
        {
            get { return jihuahe; }
            internal set
            {
                jihuahe = value;
                Ongengxin("Jihuahe");
            }
        }
        #endregion
        #region 曲线有关
        protected int qisibianhao = 1;
        /// <summary>
        /// 起始编号不能小于int.MinValue
        /// </summary>
        public int Qisibianhao
        {
            get { return qisibianhao; }
            set
            {
                Huanyuan.Bugengxin();
                if (value > int.MinValue && qisibianhao != value)
                {
                    Huanyuan.Gengxin(value, qisibianhao);
                    qisibianhao = value;
                    Ongengxin("Qisibianhao");
                }
            }
        }
        protected double jiange = 10.0;
        /// <summary>
        /// 计算间隔 严格大于0
        /// </summary>
        public double Jiange
        {
            get { return jiange; }
            set
            {
                Huanyuan.Bugengxin();
                if (jiange != value && value > 0)
                {
                    Huanyuan.Gengxin(value, jiange);
                    jiange = value;
                    Ongengxin("Jiange");
                }
            }
        }
        protected ObservableCollection<Zengsiculihang> hangji = new ObservableCollection<Zengsiculihang>();
        public ObservableCollection<Zengsiculihang> Hangji
        {
            get { return hangji; }
        }
        #endregion
        #region 缓存
        /// <summary>
        /// This is written last by Xulie and read last by Fanxulie.
        /// </summary>
        string bjz = "";
        /// <summary>
        /// 编辑字符串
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
        #endregion
        /// <summary>
        /// 起始编号改变
        /// </summary>
        internal void Qisibianhaogaibian()
        {
            // Every row is shifted by the same amount, so the gaps and the .5 rows keep their
            // places. Example: first row 1 and start 5 add 4, so 1, 1.5, 2 become 5, 5.5, 6. The
            // first row's number is truncated, so a leading 0.5 counts as 0.
            if (hangji.Count > 0)
            {
                int bianhao = qisibianhao - (int)hangji[0].Bianhao;
                for (int h=0;h<hangji.Count;h++)
                {
                    hangji[h].Bianhao += bianhao;
                }
            }
        }
        string suoming = "编辑";
        public string Suoming
        {
            get { return suoming; }
            private set { suoming = value; }
        }

        #region 操作行
        /// <summary>
        /// 新行
        /// </summary>
        /// <param name="huanyuan"></param>
        /// <param name="tianjiahang"></param>
        internal void Hangjixinhang(Huanyuan huanyuan, Zengsiculihang tianjiahang)
        {
            // The number comes from the row before the last one, truncated, plus 1. With fewer
            // than two rows the start number is used.
            if (hangji.Count > 1)
            {
                double bh = hangji[hangji.Count - 2].Bianhao;
                tianjiahang.Bianhao = (int)bh + 1;
            }
            else
            {
                tianjiahang.Bianhao = qisibianhao;
            }
            huanyuan.Kaisibaocuen();
            huanyuan.Jixin(hangji, tianjiahang);
            huanyuan.Jiesubaocuen();
        }
        /// <summary>
        /// 剪切复制四行
        /// </summary>
        /// <param name="list"></param>
        /// <param name="huanyuan"></param>
        internal void Hangjicarufusihang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            int min, max;
            Huanyuan.Daxiao(hangji, list, out min, out max);
            huanyuan.Kaisibaocuen();
            // bh tracks the number of the latest Iszengsi row, so each inserted row gets that
            // number − 0.5.
            int bh = (int)hangji[min].Bianhao;
            // This is a running balance: +1 for each Iszengsi row and −1 for each other row. When
            // it reaches 1, a row is inserted at h, in front of the current row, and the balance
            // resets to −1. Example: rows 3 and 4 both Iszengsi give 0 then 1, so a row numbered
            // 3.5 goes in front of row 4. A surplus of other rows earlier in the range is used up
            // before any insert.
            int bianhao = hangji[min].Iszengsi() ? 0 : -1;
            for (int h = min + 1; h <= max; h++)
            {
                if (hangji[h].Iszengsi())
                {
                    bianhao++;
                    bh = (int)hangji[h].Bianhao;
                }
                else
                {
                    bianhao--;
                }
                if (bianhao >= 1)
                {
                    Zengsiculihang hang = new Zengsiculihang();
                    hang.Bianhao = bh - 0.5;
                    // The insert moves the current row to h + 1, which the next pass of the loop
                    // reads.
                    huanyuan.Jicaru(hangji, h, hang, h);
                    max += 1;//这是，新行是减行，不是增行
                    bianhao = -1;
                }
            }
            huanyuan.Jiesubaocuen();
        }
        /// <summary>
        /// 剪切复制四行
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        internal bool Hangjikecarufusihang(IList<DataGridCellInfo> list)
        {
            int min, max;
            Huanyuan.Daxiao(hangji, list, out min, out max);
            // Daxiao reports an empty selection as min int.MaxValue and max int.MinValue.
            if (min == int.MaxValue && max == int.MinValue)
            {
                return false;
            }
            // This is the same balance as Hangjicarufusihang, so the method returns true exactly
            // when that method would insert at least one row.
            int bianhao = hangji[min].Iszengsi() ? 0 : -1;
            for (int h = min + 1; h <= max; h++)
            {
                if (hangji[h].Iszengsi())
                {
                    bianhao++;
                }
                else
                {
                    bianhao--;
                }
                if (bianhao >= 1)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 剪切复制增行
        /// </summary>
        /// <param name="list"></param>
        internal void Hangjicaruzengsihang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            int min, max;//max是不要计算的
            Huanyuan.Daxiao(hangji, list, out min, out max);
            huanyuan.Kaisibaocuen();
            // The new rows continue from the truncated number of the row before the selection, or
            // from the start number. Example: with 7 before it and three rows selected, the new
            // rows are 8, 9 and 10.
            int bianhao = qisibianhao;
            int hc=min-1;
            // The start number is used only when there is no row before min.
            if (hc>=0)
            {
                bianhao = (int)hangji[hc].Bianhao;
            }
            int bh = 1;
            for (int h = min; h <= max; h++)
            {
                Zengsiculihang hang = new Zengsiculihang();
                hang.Bianhao = bianhao + bh;
                huanyuan.Jicaru(hangji, h, hang,min);
                ++bh;
            }
            // Rows from index max+1 onward are moved up by the number of rows inserted, so the
            // whole numbers stay in sequence.
            bh = max-min+1;
            for  (int h=max+1;h<hangji.Count ;h++)
            {
                hangji[h].Bianhao += bh;
            }
            huanyuan.Jiesubaocuen();
        }
        /// <summary>
        /// 剪切复制增行
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        internal bool Hangjikecaruzengsihang(IList<DataGridCellInfo> list)
        {
            foreach (DataGridCellInfo dcl in list)
            {
                if (dcl.Item is Zengsiculihang)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 剪切复制亏行
        /// </summary>
        /// <param name="list"></param>
        internal void Hangjisancuhang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            // Jisancu returns the index from which the rows are renumbered.
            int min = huanyuan.Jisancu(hangji, list);
            int bianhao = qisibianhao;
            int hc=min-1;
            if (hc>=0)
            {
                bianhao = (int)hangji[hc].Bianhao;
            }
            // bh counts the Iszengsi rows renumbered so far. A following other row gets the last
            // number + 0.5. Example: base 7 and rows Iszengsi, other, Iszengsi become 8, 8.5, 9.
            int bh = 0;
            for (int h = min; h < hangji.Count; h++)
            {
                if (hangji[h].Iszengsi())
                {
                    hangji[h].Bianhao = bianhao + bh + 1;
                    bh += 1;
                }
                else
                {
                    hangji[h].Bianhao = bianhao + bh + 0.5;
                }
            }
            // Totals are recomputed because the set of rows has changed.
            this.Zigaibian();
            huanyuan.Jiesubaocuen();
        }
        /// <summary>
        /// 剪切复制亏行
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        internal bool Hangjikesancuhang(IList<DataGridCellInfo> list)
        {
            int min, max;
            Huanyuan.Daxiao(hangji, list, out min, out max);
            if (min == int.MaxValue && max == int.MinValue)
            {
                return false;
            }
            // sc counts the rows just outside the selected range, before min and after max, for
            // which Iszengsi is false. The method returns false only when both are such rows,
            // because removing the range would make those two neighbours. A missing neighbour does
            // not count.
            int sc = 0;
            if (min > 0 && min < int.MaxValue)
            {
                int fs = min - 1;
                if (!hangji[fs].Iszengsi())
                {
                    ++sc;
                }
            }
            if (max < hangji.Count - 1 && max > int.MinValue)
            {
                int ls = max + 1;
                if (!hangji[ls].Iszengsi())
                {
                    ++sc;
                }
            }
            if (sc < 2)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 全部增行
        /// </summary>
        /// <returns></returns>
        internal bool Hangjisiqingcufisi()
        {
            // This returns true if at least one row is not an Iszengsi row, which is when
            // Hangjiqingcufusi has work to do.
            foreach (Zengsiculihang h in hangji)
            {
                if (!h.Iszengsi())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 全部增行
        /// </summary>
        /// <param name="huanyuan"></param>
        internal void Hangjiqingcufusi(Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            int bianhao = 0;
            // Jisancu is given the row at h for each non-Iszengsi row, and h-- keeps the loop on
            // the same index afterwards. The method does not call Zigaibian.
            for (int h = 0; h < hangji.Count; h++)
            {
                if (!hangji[h].Iszengsi())
                {
                    huanyuan.Jisancu(hangji, h, hangji[h], h);
                    h--;
                    bianhao++;
                }
            }
            huanyuan.Jiesubaocuen();
        }
        /// <summary>
        /// 剪切复制销行
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        internal bool Hangjikesancufisi(IList<DataGridCellInfo> list)
        {
            int min, max;
            Huanyuan.Daxiao(hangji, list, out min, out max);
            // With an empty selection min is int.MaxValue and max int.MinValue, so the loop does
            // not run and the result is false.
            for (int h = min; h <= max; h++)
            {
                if (!hangji[h].Iszengsi())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 剪切复制销行
        /// </summary>
        /// <param name="list"></param>
        internal void Hangjisancufusi(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            int min, max;
            Huanyuan.Daxiao(hangji, list, out min, out max);
            huanyuan.Kaisibaocuen();
            int bianhao = 0;
            for (int h = min; h <= max; h++)
            {
                if (!hangji[h].Iszengsi())
                {
                    // The h-- and max-- together keep the loop on the next row and keep the end of
                    // the range in step with the rows removed.
                    huanyuan.Jisancu(hangji, h, hangji[h], h);
                    h--;
                    bianhao++;
                    max--;
                }
            }
            huanyuan.Jiesubaocuen();
        }
        /// <summary>
        /// 清除
        /// </summary>
        /// <param name="huanyuan"></param>
        internal void Hangjiqingcu(Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            huanyuan.Jiqingcu(hangji);
            huanyuan.Jiesubaocuen();
            // Zigaibian runs after the clear so Silianghe and Jihuahe match what is left.
            Zigaibian();
        }
        /// <summary>
        /// 排序
        /// </summary>
        internal void Hangjipaixu()
        {
            // Renumbering starts at qisibianhao. Iszengsi rows get consecutive numbers, and every
            // other row gets half a step below the next number. Example: start 1 with rows
            // Iszengsi, Iszengsi, other, Iszengsi gives 1, 2, 2.5, 3.
            int bianhao = qisibianhao;
            foreach (Zengsiculihang hangj in hangji)
            {
                if (hangj.Iszengsi())
                {
                    hangj.Bianhao = bianhao;
                    bianhao += 1;
                }
                else
                {
                    hangj.Bianhao = bianhao - 0.5;
                }
            }
            Zigaibian();
        }
        /// <summary>
        /// zi改变
        /// </summary>
        internal void Zigaibian()
        {
            double sil = 0, jihu = 0;
            // Every row gets Siliangzengsi as the mean of its first Cisu + 1 readings, rounded to
            // one decimal. Example: Cisu 2 with readings 12, 13, 15 gives 40/3, which rounds to
            // 13.3. Only Iszengsi rows are added into the sums, and Jihuazengsi is summed as
            // stored.
            switch (cisu)
            {
                case 0:
                    for (int h = 0; h < hangji.Count; h++)
                    {
                        hangji[h].Siliangzengsi = Math.Round(hangji[h].Zi1, 1);
                        if (hangji[h].Iszengsi())
                        {
                            sil += hangji[h].Siliangzengsi;
                            jihu += hangji[h].Jihuazengsi;
                        }
                    }
                    break;
                case 1:
                    for (int h = 0; h < hangji.Count; h++)
                    {
                        hangji[h].Siliangzengsi = Math.Round((hangji[h].Zi1 + hangji[h].Zi2) / 2, 1);
                        if (hangji[h].Iszengsi())
                        {
                            sil += hangji[h].Siliangzengsi;
                            jihu += hangji[h].Jihuazengsi;
                        }
                    }
                    break;
                case 2:
                    for (int h = 0; h < hangji.Count; h++)
                    {
                        hangji[h].Siliangzengsi = Math.Round((hangji[h].Zi1 + hangji[h].Zi2 + hangji[h].Zi3) / 3, 1);
                        if (hangji[h].Iszengsi())
                        {
                            sil += hangji[h].Siliangzengsi;
                            jihu += hangji[h].Jihuazengsi;
                        }
                    }
                    break;
            }
            this.Silianghe = Math.Round(sil, 1);
            this.Jihuahe = Math.Round(jihu, 1);
        }
        #endregion
        internal ILyxiangmu Daorusuju()
        {
            Zengsi zs = new Zengsi();
            ((Quxiancansu)zs).Qisibianhao = qisibianhao;
            ((Quxiancansu)zs).Jiange = (int)jiange;
            double siliangh = 0;
            double jihuah = 0;
            double zenghangshu = 0;
            Zengsihang qserddg;
            // Every row is copied with its number and two values. Only Iszengsi rows are counted
            // and summed, and these sums are not rounded.
            foreach (Zengsiculihang yhang in hangji)
            {
                qserddg = new Zengsihang();
                qserddg.Bianhao = yhang.Bianhao;
                qserddg.Siliangzengsi = yhang.Siliangzengsi;
                qserddg.Jihuazengsi = yhang.Jihuazengsi;
                if (yhang.Iszengsi())
                {
                    siliangh += yhang.Siliangzengsi;
                    jihuah += yhang.Jihuazengsi;
                    zenghangshu++;
                }
                zs.Hangji.Add(qserddg);
            }
            // The first total row keeps the count of Iszengsi rows in Bianhao, next to the two
            // sums. This requires Zonghangji to already hold that row.
            zs.Zonghangji[0].Bianhao = zenghangshu;
            zs.Zonghangji[0].Siliangzengsi = siliangh;
            zs.Zonghangji[0].Jihuazengsi = jihuah;
            return zs.Getluyingxiangmu();
        }
        public ILyxiangmu Getluyingxiangmu()
        {
            ZengsiculiC sc = new ZengsiculiC();
            sc.Sezisuju(this);
            return sc;
        }
        public object Get()
        {
            // MemberwiseClone copies the fields and shares the row list. Giving the copy its own
            // collection of row copies (h.Get()) keeps edits on one from reaching the other.
            Zengsiculi zs = this.MemberwiseClone() as Zengsiculi;
            zs.hangji = new ObservableCollection<Zengsiculihang>();
            foreach (Zengsiculihang h in hangji)
            {
                zs.hangji.Add(h.Get() as Zengsiculihang);
            }
            return zs;
        }
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="w"></param>
        public void Xulie(Writer w)
        {
            // Fanxulie reads these in exactly this order and with the same types, so a change here
            // needs the same change there.
            w.Write(laiyuan);
            w.Write(cisu);
            w.Write(qisibianhao);
            w.Write(jiange);
            w.Write(hangji.Count);
            for (int h = 0; h < hangji.Count; h++)
            {
                hangji[h].Xulie(w);
            }
            w.Write(bjz);
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="r"></param>
        public void Fanxulie(Reader r)
        {
            // The fields are set directly, so neither Huanyuan nor Ongengxin is called while
            // loading.
            laiyuan = r.ReadInt32();
            cisu = r.ReadInt32();
            qisibianhao = r.ReadInt32();
            jiange = r.ReadDouble();
            int count = r.ReadInt32();
            // The existing collection is emptied and refilled rather than replaced, so anything
            // holding Hangji sees the loaded rows.
            hangji.Clear();
            for (int h = 0; h < count; h++)
            {
                Zengsiculihang sc = new Zengsiculihang();
                sc.Fanxulie(r);
                hangji.Add(sc);
            }
            bjz = r.ReadString();
        }
    }
}

/*
 * Fits a curve to a table of measured rows: a cubic entry section, a circular middle and a cubic
 * exit section between two straight lines. Settings are kept as undoable properties and everything
 * is serialised. Jisuaned is the entry point: it turns angle readings into offsets (or, in mode 1,
 * offsets back into angles), lays out the key positions from the base-class parameters, computes a
 * model offset per row and labels rows near each key point. In mode 3 it can first run
 * Quxianyouhua, a grid search scored by Jisuanyici that overwrites l1, l2, r and the key positions
 * as shared state. The row-editing methods wrap each change in one Huanyuan group and reset Jisuan
 * to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lys;
using Lys.Jiekou;
using Lys.Xuliehuas;
using Wpfs.Huanyuans;
using System.Collections.ObjectModel;
using Torsaro.Xianlus.Quxians;
using System.Windows;
using System.Windows.Controls;

namespace Torsaro.Xianlus.Quxians
{
    class Jiansen : Quxianfanwei, ILuyingsuju, IXuliehua
    {
        /// <summary>
        /// Lowest cost found so far by Quxianyouhua. Jisuanyici reads it to stop summing once a
        /// candidate can no longer win.
        /// </summary>
        long zuijiazi;
        protected int zixiansuoyin;
        /// <summary>
        /// Selects how Jisuaned works. 1 rebuilds angles from computed offsets, and every other
        /// value derives offsets from the angles. 0 and 3 also move zongxinliceng from the data,
        /// and 3 can run Quxianyouhua first. The default is 2.
        /// </summary>
        protected int jisuanfangsisuoyin = 2;
        int yaoqiusuoyin;
        int jiaosuoyin;
        /// <summary>
        /// 0 means each row's a is read as a whole angle. Any other value adds a to the sum of the
        /// angles of earlier station rows (zijing == 1), both in Jisuaned and in
        /// Jiaofangsisuoyingaibian.
        /// </summary>
        int jiaofangsisuoyin;
        int jiaoxingsisuoyin;
        /// <summary>
        /// Receives status text and progress. Jisuaned dereferences it in its first statement, so
        /// it must be assigned before any calculation.
        /// </summary>
        internal Zuangtai zuangtai;
        int jisuan;
        /// <summary>
        /// Xulie writes it first and Fanxulie reads it back first, ahead of the base-class data.
        /// </summary>
        int laiyuan = 1;
        private string suoming = "编辑";
        protected ObservableCollection<Jiansenhang> hangji = new ObservableCollection<Jiansenhang>();
        /// <summary>
        /// jiange sets the liceng step for new rows (jiange / 1000) and the half-window jiange /
        /// 2000 used when labelling key points.
        /// </summary>
        internal Jiansen()
        {
            jiange = 25;
        }

        public int Zixiansuoyin
        {
            get
            {
                return zixiansuoyin;
            }
            set
            {
                // Bugengxin runs even when the value is rejected. Negative values and repeats are
                // dropped, and an accepted change is recorded new-and-old in Huanyuan before the
                // field is written.
                Huanyuan.Bugengxin();
                if (value != zixiansuoyin && value >= 0)
                {
                    Huanyuan.Gengxin(value, zixiansuoyin);
                    zixiansuoyin = value;
                    Ongengxin("Zixiansuoyin");
                }
            }
        }

        public int Jisuanfangsisuoyin
        {
            get
            {
                return jisuanfangsisuoyin;
            }
            set
            {
                // Same rule as Zixiansuoyin: negative values and repeats are ignored.
                Huanyuan.Bugengxin();
                if (value >= 0 && jisuanfangsisuoyin != value)
                {
                    Huanyuan.Gengxin(value, jisuanfangsisuoyin);
                    jisuanfangsisuoyin = value;
                    Ongengxin("Jisuanfangsisuoyin");
                }
            }
        }

        public int Yaoqiusuoyin
        {
            get
            {
                return yaoqiusuoyin;
            }
            set
            {
                Huanyuan.Bugengxin();
                // Any value except int.MinValue is accepted here, so unlike the two index setters
                // above, negative values get through.
                if (value > int.MinValue && value != yaoqiusuoyin)
                {
                    Huanyuan.Gengxin(value, yaoqiusuoyin);
                    yaoqiusuoyin = value;
                    Ongengxin("Yaoqiusuoyin");
                }
            }
        }

        public int Jiaosuoyin
        {
            get
            {
                return jiaosuoyin;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value > int.MinValue && value != jiaosuoyin)
                {
                    Huanyuan.Gengxin(value, jiaosuoyin);
                    jiaosuoyin = value;
                    Ongengxin("Jiaosuoyin");
                }
            }
        }

        public int Jiaofangsisuoyin
        {
            get
            {
                return jiaofangsisuoyin;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value > int.MinValue && value != jiaofangsisuoyin)
                {
                    Huanyuan.Gengxin(value, jiaofangsisuoyin);
                    jiaofangsisuoyin = value;
                    Ongengxin("Jiaofangsisuoyin");
                }
            }
        }

        public int Jiaoxingsisuoyin
        {
            get
            {
                return jiaoxingsisuoyin;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value > int.MinValue && value != jiaoxingsisuoyin)
                {
                    Huanyuan.Gengxin(value, jiaoxingsisuoyin);
                    jiaoxingsisuoyin = value;
                    Ongengxin("Jiaoxingsisuoyin");
                }
            }
        }

        /// <summary>
        /// Status text. Jisuan and Jisuaned write the backing field directly, so this setter is not
        /// involved.
        /// </summary>
        public string Suoming
        {
            get
            {
                return suoming;
            }

            private set
            {
                suoming = value;
            }
        }

        public int Jisuan 
        {
            get
            {
                return jisuan;
            }
            set
            {
                // Only 0, 1 and 4 update the status text. Any other value changes the state and
                // leaves the old text in place. For 1, Jisuaned sets both itself: 1 and 计算成功,
                // or 4 and 计算失败 when the curve does not fit.
                if (value != jisuan)
                {
                    if (value == 1)
                    {
                        Jisuaned(false);
                        return;
                    }
                    else if (value == 0)
                    {
                        suoming = "编辑";
                    }
                    else if (value == 4)
                    {
                        suoming = "计算失败";
                    }

                    jisuan = value;
                }
            }
        }

        /// <summary>
        /// Returns the live collection. Set replaces it with a new instance, while Fanxulie clears
        /// and refills the existing one.
        /// </summary>
        public ObservableCollection<Jiansenhang> Hangji
        {
            get
            {
                return hangji;
            }
        }

        string bjz = "";

        /// <summary>
        /// Unlike the other setters, this one records nothing in Huanyuan and calls no Ongengxin.
        /// The value is saved by Xulie.
        /// </summary>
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

        /// <summary>
        /// Runs one full calculation on hangji and the base-class curve fields; youhua only matters
        /// in mode 3. Modes 0 and 3 read hangji[Count - 2] and divide by a in radians, so they need
        /// at least two rows and a nonzero a. Success ends with jisuan = 1. If the key points fall
        /// outside the rows, or the search fails, the method stops with jisuan = 4 and skips
        /// rounding and labelling.
        /// </summary>
        internal void Jisuaned(bool youhua)
        {
            zuangtai.Setsuoming("正在计算...");

            // First pass: turn each row's angle into an offset. Example with jiaofangsisuoyin 0, a
            // station at liceng 0.000 and a row at 0.100 with a = 0.5: lj = 100 and bl =
            // 0.5·π·100/180 ≈ 0.873, so Ej = 0.873 plus the station's own ej.
            if (jisuanfangsisuoyin != 1)
            {
                double lici = hangji[0].liceng;
                double jia = 0;
                double liang = 0;
                foreach (Jiansenhang wei in hangji)
                {
                    wei.b = jiaofangsisuoyin == 0 ? wei.a : jia + wei.a;
                    wei.lj = (wei.liceng - lici) * 1000;
                    wei.bl = wei.b * Math.PI * wei.lj / 180;
                    wei.Ej = wei.bl + liang;
                    // A station row becomes the reference for the rows after it. Later lj values
                    // are measured from its liceng, its ej is added on, and its a joins the
                    // running sum used when jiaofangsisuoyin is not 0.
                    if (wei.zijing == 1)
                    {
                        jia += wei.a;
                        lici = wei.liceng;
                        liang = wei.ej;
                    }
                }
                // A takes the last row's whole angle b.
                A = hangji[hangji.Count - 1].b;
            }

            // Back-projects the centre. Past hz the model offset is (liceng −
            // zongxinliceng)·1000·hu, so solving that for the second-to-last row gives
            // zongxinliceng = Liceng − ej / hu / 1000.
            if (jisuanfangsisuoyin == 0 || jisuanfangsisuoyin == 3)
            {
                Jiansenhang wami = hangji[hangji.Count - 2];
                double huwa = a * Math.PI / 180;
                zongxinliceng = wami.Liceng - wami.ej / huwa / 1000;
            }

            // l1, l2 and r are saved because Quxianyouhua overwrites these fields while it
            // searches. On failure they are put back through the properties and the status is set
            // to failure.
            if (jisuanfangsisuoyin == 3)
            {
                if (youhua)
                {
                    double chy1 = l1;
                    double chy2 = l2;
                    double chy3 = r;
                    zuangtai.Setjindu(1);
                    if (!Quxianyouhua())
                    {
                        L1 = chy1;
                        L2 = chy2;
                        R = chy3;

                        zuangtai.Guanbijindu();
                        zuangtai.Suomingzifu = "计算失败";
                        jisuan = 4;
                        suoming = "计算失败";
                        return;
                    }
                }
            }

            // Lays out the key points. In mode 1, lii comes from the existing l, so l comes out
            // unchanged; otherwise lii = hu·r. The middle runs from zy to yz around zongxinliceng,
            // and each end section straddles its end. Example: zongxinliceng 10, lii 200 and l1 =
            // l2 = 60 give zy 9.9, yz 10.1, zh 9.87, hy 9.93, yh 10.07 and hz 10.13.
            double hu = a * Math.PI / 180;
            double lii;
            if (jisuanfangsisuoyin != 1)
            {
                lii = hu * r;
            }
            else
            {
                lii = l - (l1 + l2) / 2;
            }
            l = (l1 + l2) / 2 + lii;
            yl = lii - (l1 + l2) / 2;
            zy = zongxinliceng - lii / 2000;
            yz = zongxinliceng + lii / 2000;
            zh = zy - l1 / 2000;
            hy = zh + l1 / 1000;
            yh = yz - l2 / 2000;
            hz = yh + l2 / 1000;
            qidianliceng = zh;
            zongdianliceng = hz;
            // m, p and t for each end follow from l1 or l2 and r. huri is the same angle in
            // radians as hu.
            m1 = l1 / 2 - Math.Pow(l1, 3) / (240 * Math.Pow(r, 2));
            m2 = l2 / 2 - Math.Pow(l2, 3) / (240 * Math.Pow(r, 2));
            p1 = Math.Pow(l1, 2) / (24 * r);
            p2 = Math.Pow(l2, 2) / (24 * r);
            double huri = a / 360 * 2 * Math.PI;
            t1 = (r + p1) * Math.Tan(huri * 0.5) + m1;
            t2 = (r + p2) * Math.Tan(huri * 0.5) + m2;

            // Every key point must lie inside the measured rows. Otherwise the result is marked as
            // failed and nothing is rounded or labelled.
            if (zh < hangji[0].liceng || hz > hangji[hangji.Count - 1].liceng)
            {
                jisuan = 4;
                suoming = "计算失败";
                return;
            }

            double js = 0;
            int xz = 0;
            // Second pass: a model offset e for each row, chosen by zone. Past hz it is a straight
            // line, x·hu from zongxinliceng. Between yh and hz it is the circle term x²/(2r) plus
            // p2 minus the cubic l³/(6·r·l2). Between hy and yh it is the circle term plus p1.
            // From zh to hy it is only the cubic with l1, and before zh it is zero. bj is the
            // difference to ej, times 1000.
            foreach (Jiansenhang du in hangji)
            {
                if (du.liceng > hz)
                {
                    du.x = (du.liceng - zongxinliceng) * 1000;
                    du.xa = du.x * hu;
                    du.p = 0;
                    du.l = 0;
                    du.q = 0;
                    du.e = du.xa;
                }
                else if (du.liceng > hy)
                {
                    if (du.liceng > yh)
                    {
                        du.x = (du.liceng - zy) * 1000;
                        du.xa = Math.Pow(du.x, 2) / (2 * r);
                        du.p = p2;
                        du.l = (du.liceng - yh) * 1000;
                        du.q = Math.Pow(du.l, 3) / (6 * r * l2);
                        du.e = du.xa + du.p - du.q;
                    }
                    else
                    {
                        du.x = (du.liceng - zy) * 1000;
                        du.xa = Math.Pow(du.x, 2) / (2 * r);
                        du.p = p1;
                        du.l = 0;
                        du.q = 0;
                        du.e = du.xa + du.p;
                    }
                }
                else
                {
                    if (du.liceng < zh)
                    {
                        du.l = 0;
                        du.q = 0;
                    }
                    else
                    {
                        du.l = (du.liceng - zh) * 1000;
                        du.q = Math.Pow(du.l, 3) / (6 * r * l1);
                    }

                    du.x = 0;
                    du.xa = 0;
                    du.p = 0;
                    du.e = du.q;
                }
                du.bj = (du.e - du.ej) * 1000;
                du.Beizu = null;
                // Only nonzero differences enter the mean js. If every bj is 0, xz stays 0 and js
                // becomes NaN.
                if (du.bj != 0)
                {
                    xz++;
                    js += du.bj;
                }
            }
            js /= xz;
            // Scales the mean difference by the distance from the first row to hz (times 1000)
            // divided by r.
            guifengyingxiang = js * (hz - hangji[0].liceng) * 1000 / r;
            // A row is tagged with a point when its liceng lies in [point − cang, point + cang).
            // With jiange 25 that window is ±0.0125.
            double cang = jiange / 2000;

            // lia is shared by all the searches below and never reset, and break leaves it on the
            // matched row. Points are therefore sought in increasing order from the last match.
            // Once a point finds no row, lia equals Count and no later label is placed.
            int lia = 0;

            // With l1 = 0, zh and hy coincide with zy, so only ZY is sought.
            if (l1 != 0)
            {
                while (lia < hangji.Count)
                {
                    if (hangji[lia].liceng < zh + cang && hangji[lia].liceng >= zh - cang)
                    {
                        hangji[lia].Beizu = "ZH" + zh.ToString("#0.000000");
                        break;
                    }
                    lia++;
                }

                while (lia < hangji.Count)
                {
                    if (hangji[lia].liceng < zy + cang && hangji[lia].liceng >= zy - cang)
                    {
                        hangji[lia].Beizu = "ZY" + zy.ToString("#0.000000");
                        break;
                    }
                    lia++;
                }

                while (lia < hangji.Count)
                {
                    if (hangji[lia].liceng < hy + cang && hangji[lia].liceng >= hy - cang)
                    {
                        hangji[lia].Beizu = "HY" + hy.ToString("#0.000000");
                        break;
                    }
                    lia++;
                }
            }
            else
            {
                while (lia < hangji.Count)
                {
                    if (hangji[lia].liceng < zy + cang && hangji[lia].liceng >= zy - cang)
                    {
                        hangji[lia].Beizu = "ZY" + zy.ToString("#0.000000");
                        break;
                    }
                    lia++;
                }
            }

            while (lia < hangji.Count)
            {
                if (hangji[lia].liceng < zongxinliceng + cang && hangji[lia].liceng >= zongxinliceng - cang)
                {
                    hangji[lia].Beizu = "QZ" + zongxinliceng.ToString("#0.000000");
                    break;
                }
                lia++;
            }

            // With l2 = 0, yh and hz coincide with yz, so only YZ is sought.
            if (l2 != 0)
            {
                while (lia < hangji.Count)
                {
                    if (hangji[lia].liceng < yh + cang && hangji[lia].liceng >= yh - cang)
                    {
                        hangji[lia].Beizu = "YH" + yh.ToString("#0.000000");
                        break;
                    }
                    lia++;
                }

                while (lia < hangji.Count)
                {
                    if (hangji[lia].liceng < yz + cang && hangji[lia].liceng >= yz - cang)
                    {
                        hangji[lia].Beizu = "YZ" + yz.ToString("#0.000000");
                        break;
                    }
                    lia++;
                }

                while (lia < hangji.Count)
                {
                    if (hangji[lia].liceng < hz + cang && hangji[lia].liceng >= hz - cang)
                    {
                        hangji[lia].Beizu = "HZ" + hz.ToString("#0.000000");
                        break;
                    }
                    lia++;
                }
            }
            else
            {
                while (lia < hangji.Count)
                {
                    if (hangji[lia].liceng < yz + cang && hangji[lia].liceng >= yz - cang)
                    {
                        hangji[lia].Beizu = "YZ" + yz.ToString("#0.000000");
                        break;
                    }
                    lia++;
                }
            }

            // Mode 1 inverts the first pass. Each offset becomes ej, and b = bl·180/(π·lj)
            // recovers the angle from the station, set to 0 when lj is 0 so there is no division
            // by zero. A stores b minus the sum of earlier station angles.
            if (jisuanfangsisuoyin == 1)
            {
                double qi = hangji[0].liceng;
                double hui = 0;
                double zui = 0;
                foreach (Jiansenhang xin in hangji)
                {
                    xin.bj = 0;
                    xin.ej = xin.e;
                    xin.bl = xin.ej - zui;
                    xin.lj = (xin.liceng - qi) * 1000;
                    if (xin.lj == 0)
                    {
                        xin.b = 0;
                    }
                    else
                    {
                        xin.b = xin.bl * 180 / (Math.PI * xin.lj);
                    }

                    xin.A = xin.b - hui;
                    if (xin.zijing == 1)
                    {
                        hui += xin.a;
                        qi = xin.liceng;
                        zui = xin.ej;
                    }
                }
                A = hangji[hangji.Count - 1].b;
            }
            // Rounded values are written back through the capitalised properties before the state
            // is set to success.
            Baoliuweisu();
            jisuan = 1;
            suoming = "计算成功";
            zuangtai.Guanbijindu();
        }

        /// <summary>
        /// Rounds key positions to 6 decimals; l, yl and guifengyingxiang to 3; and m, p and t to
        /// 4. Per row, a is rounded to 6 decimals, liceng, e and ej to 3, and bj to a whole number.
        /// Each value is written through its property.
        /// </summary>
        void Baoliuweisu()
        {
            Qidianliceng = Math.Round(qidianliceng, 6);
            Zongxinliceng = Math.Round(zongxinliceng, 6);
            Zongdianliceng = Math.Round(zongdianliceng, 6);
            L = Math.Round(l, 3);
            YL = Math.Round(yl, 3);
            ZY = Math.Round(zy, 6);
            YZ = Math.Round(yz, 6);
            ZH = Math.Round(zh, 6);
            HY = Math.Round(hy, 6);
            YH = Math.Round(yh, 6);
            HZ = Math.Round(hz, 6);
            M1 = Math.Round(m1, 4);
            M2 = Math.Round(m2, 4);
            P1 = Math.Round(p1, 4);
            P2 = Math.Round(p2, 4);
            T1 = Math.Round(t1, 4);
            T2 = Math.Round(t2, 4);
            Guifengyingxiang = Math.Round(guifengyingxiang, 3);

            foreach (Jiansenhang wei in hangji)
            {
                wei.A = Math.Round(wei.a, 6);
                wei.Liceng = Math.Round(wei.liceng, 3);
                wei.E = Math.Round(wei.e, 3);
                wei.Ej = Math.Round(wei.ej, 3);
                wei.Bj = Math.Round(wei.bj, 0);
            }
        }

        /// <summary>
        /// Grid search for the l1, l2 and r that minimise Jisuanyici, holding zongxinliceng and a
        /// fixed. l1 and l2 step by 10 over their ranges, and r by 0.25 over [Xiao, Da). When both
        /// ranges are equal, l2 moves with l1; otherwise every pair is tried. Returns false when no
        /// candidate passes the filters with a cost below long.MaxValue; in that case l1, l2 and r
        /// are still left changed.
        /// </summary>
        bool Quxianyouhua()
        {
            bool dazhele = false;
            bool huanhefanweizhuandong = huanhe1fanwei.Da == huanhe2fanwei.Da && huanhe1fanwei.Xiao == huanhe2fanwei.Xiao;
            double faxi = banjingfanwei.Xiao;
            double fada = banjingfanwei.Da;
            zuijiazi = long.MaxValue;
            l1 = huanhe1fanwei.Xiao;
            l2 = huanhe2fanwei.Xiao;

            double biaozhunl1 = 0;
            double biaozhunl2 = 0;
            double biaozhunr = 0;

            double bianhuajiange = 0.25;
            // After each l1 step the progress value is set to l1 times 98 divided by the width of
            // the l1 range.
            double jindutiao = 98 / (huanhe1fanwei.Da - huanhe1fanwei.Xiao);
            double huji = a * Math.PI / 180;
            double li;
            double shi = hangji[0].liceng;
            double xi = hangji[hangji.Count - 1].liceng;
            double yiliang = Quxian.ZuixiaoYL;
            double shang = 0;

            if (huanhefanweizhuandong)
            {
                for (; l1 <= huanhe1fanwei.Da; l1 += 10, l2 += 10, zuangtai.Setjindu(l1 * jindutiao))
                {
                    for (r = faxi; r < fada; r += bianhuajiange)
                    {
                        // Filters: the arc hu·r must reach Quxian.ZuixiaoYL, zh must not precede
                        // the first row and hz must not pass the last. With zixiansuoyin 1, 2 or
                        // 3, the straight length before zh, after hz, or both (plus Zixian1cang or
                        // Zixian2cang) must also lie within its range.
                        li = huji * r;
                        if (li < yiliang)
                        {
                            continue;
                        }
                        li /= 2000;
                        zy = zongxinliceng - li;
                        zh = zy - l1 / 2000;
                        if (zh < shi)
                        {
                            continue;
                        }
                        if (zixiansuoyin == 1 || zixiansuoyin == 3)
                        {
                            shang = (zh - shi) * 1000 + Zixian1cang;
                            if (shang < zixian1fanwei.Xiao || shang > zixian1fanwei.Da)
                            {
                                continue;
                            }
                        }

                        yz = zongxinliceng + li;
                        hz = yz + l2 / 2000;
                        if (hz > xi)
                        {
                            continue;
                        }

                        if (zixiansuoyin == 2 || zixiansuoyin == 3)
                        {
                            shang = (xi - hz) * 1000 + Zixian2cang;
                            if (shang < zixian2fanwei.Xiao || shang > zixian2fanwei.Da)
                            {
                                continue;
                            }
                        }

                        hy = zh + l1 / 1000;
                        yh = yz - l2 / 2000;

                        long ct = Jisuanyici();
                        if (ct < zuijiazi)
                        {
                            dazhele=true;

                            zuijiazi = ct;
                            biaozhunr = r;
                            biaozhunl1 = l1;
                            biaozhunl2 = l2;
                        }
                    }
                }
            }
            else
            {
                // The loop increment resets l2 to its lower bound for each new l1; for the first
                // l1, l2 starts from the value set above.
                for (; l1 <= huanhe1fanwei.Da; l1 += 10, l2 = huanhe2fanwei.Xiao, zuangtai.Setjindu(l1 * jindutiao))
                {
                    for (; l2 <= huanhe2fanwei.Da; l2 += 10)
                    {
                        for (r = faxi; r < fada; r += bianhuajiange)
                        {
                            li = huji * r;
                            if (li < yiliang)
                            {
                                continue;
                            }
                            li /= 2000;
                            zy = zongxinliceng - li;
                            zh = zy - l1 / 2000;
                            if (zh < shi)
                            {
                                continue;
                            }
                            if (zixiansuoyin == 1 || zixiansuoyin == 3)
                            {
                                shang = (zh - shi) * 1000 + Zixian1cang;
                                if (shang < zixian1fanwei.Xiao || shang > zixian1fanwei.Da)
                                {
                                    continue;
                                }
                            }

                            yz = zongxinliceng + li;
                            hz = yz + l2 / 2000;
                            if (hz > xi)
                            {
                                continue;
                            }
                            if (zixiansuoyin == 2 || zixiansuoyin == 3)
                            {
                                shang = ( xi - hz) * 1000 + Zixian2cang;
                                if (shang < zixian2fanwei.Xiao || shang > zixian2fanwei.Da)
                                {
                                    continue;
                                }
                            }

                            hy = zh + l1 / 1000;
                            yh = yz - l2 / 2000;

                            long ct = Jisuanyici();
                            if (ct < zuijiazi)
                            {
                                dazhele = true;
                                zuijiazi = ct;
                                biaozhunr = r;
                                biaozhunl1 = l1;
                                biaozhunl2 = l2;
                            }
                        }
                    }
                }
            }

            // Refinement: r is searched again at a step of 0.0025 within ±2 of the best radius,
            // with l1 and l2 fixed and without the grid's filters. zuijiazi is kept, so only a
            // strictly lower cost moves the radius.
            if (dazhele)
            {
                bianhuajiange = bianhuajiange / 100;
                fada = biaozhunr + 2;
                faxi = biaozhunr - 2;

                // Setting L1 and L2 through the properties commits the best transitions before the
                // radius refinement. Each fine radius gets its own key points, as in the grid loops.
                L1 = biaozhunl1;
                L2 = biaozhunl2;
                for (r = faxi; r <= fada; r += bianhuajiange)
                {
                    li = huji * r / 2000;
                    zy = zongxinliceng - li;
                    zh = zy - l1 / 2000;
                    yz = zongxinliceng + li;
                    hz = yz + l2 / 2000;
                    hy = zh + l1 / 1000;
                    yh = yz - l2 / 2000;
                    long cn = Jisuanyici();
                    if (cn < zuijiazi)
                    {
                        zuijiazi = cn;
                        biaozhunr = r;
                    }
                }
                // The loop leaves r past the range, so the chosen radius is written back through
                // R.
                R = biaozhunr;
            }
            return dazhele;
        }

        /// <summary>
        /// Scores the current l1, l2, r and key positions. It recomputes e per row with the same
        /// zones as Jisuaned, stores bj = round((e − ej)·1000) on each row, and returns the sum of
        /// the squared bj. With xianlusuoyin 0, the square of the signed sum is added. Example: bj
        /// values 2, −1 and 3 give 14, plus 4² = 16, for 30.
        /// </summary>
        long Jisuanyici()
        {
            p1 = Math.Pow(l1, 2) / (24 * r);
            p2 = Math.Pow(l2, 2) / (24 * r);

            double hu=a * Math.PI / 180;
            long pin = 0;
            int xi = 0;
            foreach (Jiansenhang yi in hangji)
            {
                if (yi.liceng > hz)
                {
                    yi.x = (yi.liceng - zongxinliceng) * 1000;
                    yi.xa = yi.x * hu;
                    yi.e = yi.xa;
                }
                else if (yi.liceng > hy)
                {
                    // The l2 > 0 test keeps a zero l2 out of the divisor.
                    if (yi.liceng > yh && l2 > 0)
                    {
                        yi.x = (yi.liceng - zy) * 1000;
                        yi.xa = Math.Pow(yi.x, 2) / (2 * r);
                        yi.p = p2;
                        yi.l = (yi.liceng - yh) * 1000;
                        yi.q = Math.Pow(yi.l, 3) / (6 * r * l2);
                        yi.e = yi.xa + yi.p - yi.q;
                    }
                    else
                    {
                        yi.x = (yi.liceng - zy) * 1000;
                        yi.xa = Math.Pow(yi.x, 2) / (2 * r);
                        yi.p = p1;
                        yi.e = yi.xa + yi.p;
                    }
                }
                else
                {
                    if (yi.liceng < zh)
                    {
                        yi.q = 0;
                    }
                    else
                    {
                        yi.l = (yi.liceng - zh) * 1000;
                        yi.q = Math.Pow(yi.l, 3) / (6 * r * l1);
                    }

                    yi.e = yi.q;
                }
                // Convert.ToInt32 rounds to the nearest integer, with ties going to the even
                // value.
                yi.bj = Convert.ToInt32((yi.e - yi.ej)*1000);
                xi += (int)yi.bj;
                pin += (long)Math.Pow(yi.bj, 2);
                // Stops early once the partial sum exceeds the best cost or wraps below zero.
                // long.MaxValue can never beat zuijiazi, so the caller drops the candidate.
                if (pin > zuijiazi || pin < 0)
                {
                    return long.MaxValue;
                }
            }

            if (xianlusuoyin == 0)
            {
                pin += (long)Math.Pow(xi, 2);
            }
            if (pin < 0)
            {
                return long.MaxValue;
            }
            return pin;
        }

        /// <summary>
        /// Wraps this object in a new JiansenC through Sezisuju and returns it as ILyxiangmu.
        /// </summary>
        public ILyxiangmu Getluyingxiangmu()
        {
            JiansenC c = new JiansenC();
            c.Sezisuju(this);
            return c;
        }

        /// <summary>
        /// With hangji.Count == 1 the row is marked as a station; otherwise its liceng is set
        /// jiange / 1000 past hangji[Count − 2] (0.025 with jiange 25). The insertion and a record
        /// taking Jisuan from its current value to 0 share one Huanyuan group.
        /// </summary>
        internal void Hangjixinhang(Huanyuan huanyuan, Jiansenhang tianjiahang)
        {
            if (hangji.Count == 1)
            {
                tianjiahang.zijing = 1;
            }
            else
            {
                tianjiahang.liceng = hangji[hangji.Count - 2].liceng + jiange / 1000;
            }

            huanyuan.Kaisibaocuen();
            huanyuan.Jixin(hangji, tianjiahang);
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
        }

        /// <summary>
        /// Insertion and the Jisuan record share one group. The later Jisuan = 0 resets the status
        /// text without adding another record.
        /// </summary>
        internal void Hangjicaruhang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            huanyuan.Jicaru(hangji, list, typeof(Jiansenhang));
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
            Jisuan = 0;
        }

        /// <summary>
        /// Same grouping as the insert, used for deleting the selected rows.
        /// </summary>
        internal void Hangjisancuhang(IList<DataGridCellInfo> list, Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            huanyuan.Jisancu(hangji, list);
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
            Jisuan = 0;
        }

        /// <summary>
        /// Same grouping as the insert, used for clearing all rows.
        /// </summary>
        internal void Hangjiqingcu(Huanyuan huanyuan)
        {
            huanyuan.Kaisibaocuen();
            huanyuan.Jiqingcu(hangji);
            huanyuan.Bu(this, "Jisuan", 0, jisuan);
            huanyuan.Jiesubaocuen();
            Jisuan = 0;
        }

        /// <summary>
        /// Rewrites the a column to suit the current jiaofangsisuoyin. It looks for the first
        /// station row whose liceng is past the first row's. If one exists and the user answers Yes
        /// (the default is No), every later a is rewritten and recorded through Huanyuan.Zi.
        /// Otherwise Jisuan is reset to 0 with a record.
        /// </summary>
        internal void Jiaofangsisuoyingaibian(Huanyuan huanyuan)
        {

            if (hangji.Count == 0)
            {
                return;
            }

            bool xuanyao = false;
            double shuzu = hangji[0].liceng;
            // scyi ends one past the station's index, so hangji[scyi − 1] is that station and
            // rewriting starts at the row after it.
            int scyi = 1;
            foreach (Jiansenhang beichi in hangji)
            {
                if (beichi.zijing == 1 && beichi.liceng > shuzu)
                {
                    xuanyao = true;
                    break;
                }
                scyi++;
            }

            if (xuanyao && MessageBox.Show("是否更改测角形式?", "更改测角", MessageBoxButton.YesNo, MessageBoxImage.None, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                double er = hangji[scyi - 1].a;
                double san;
                for (int si = scyi; si < hangji.Count; si++)
                {
                    Jiansenhang wu = hangji[si];
                    san = wu.a;
                    // Under 0, a reading relative to the station becomes whole by adding er; for
                    // example, station 1.2 and row 0.3 give 1.5. Any other value subtracts er
                    // instead. er tracks the whole angle of the latest station.
                    wu.A = jiaofangsisuoyin == 0 ? wu.a + er : wu.a - er;
                    huanyuan.Zi(wu, "A", wu.a, san);
                    if (wu.zijing == 1)
                    {
                        er = jiaofangsisuoyin == 0 ? wu.a : er + wu.a;
                    }
                }
            }
            else
            {
                huanyuan.Bu(this, "Jisuan", 0, jisuan);
                Jisuan = 0;
            }
        }

        /// <summary>
        /// Expects another Jiansen, since the as cast leaves yiming null for any other type. This
        /// object gets its own new collection filled with row copies from Get.
        /// </summary>
        protected override void Set(object @set)
        {
            Jiansen yiming = @set as Jiansen;
            base.Set(@set);
            hangji = new ObservableCollection<Jiansenhang>();
            foreach (Jiansenhang wo in yiming.hangji)
            {
                hangji.Add((Jiansenhang)wo.Get());
            }
        }

        /// <summary>
        /// MemberwiseClone copies fields shallowly, so the clone would share hangji; Set(this) then
        /// replaces it with copied rows.
        /// </summary>
        public override object Get()
        {
            Jiansen yiming = base.MemberwiseClone() as Jiansen;
            yiming.Set(this);
            return yiming;
        }

        /// <summary>
        /// The field order is the stored format and must match Fanxulie exactly. laiyuan comes
        /// before the base data, followed by zixiansuoyin, the row count and rows, the five
        /// indices, suoming, jisuan and bjz.
        /// </summary>
        public override void Xulie(Writer w)
        {
            w.Write(laiyuan);
            base.Xulie(w);
            w.Write(zixiansuoyin);
            w.Write(hangji.Count);
            for (int i = 0; i < hangji.Count; i++)
            {
                hangji[i].Xulie(w);
            }
            w.Write(jisuanfangsisuoyin);
            w.Write(yaoqiusuoyin);
            w.Write(jiaosuoyin);
            w.Write(jiaofangsisuoyin);
            w.Write(jiaoxingsisuoyin);
            w.Write(suoming);
            w.Write(jisuan);
            w.Write(bjz);
        }

        /// <summary>
        /// Writes the fields directly, bypassing Huanyuan and Ongengxin, and clears and refills the
        /// row collection in place.
        /// </summary>
        public override void Fanxulie(Reader r)
        {
            laiyuan = r.ReadInt32();
            base.Fanxulie(r);
            zixiansuoyin = r.ReadInt32();
            int i = r.ReadInt32();
            hangji.Clear();
            for (int j = 0; j < i; j++)
            {
                Jiansenhang h = new Jiansenhang();
                h.Fanxulie(r);
                hangji.Add(h);
            }
            jisuanfangsisuoyin = r.ReadInt32();
            yaoqiusuoyin = r.ReadInt32();
            jiaosuoyin = r.ReadInt32();
            jiaofangsisuoyin = r.ReadInt32();
            jiaoxingsisuoyin = r.ReadInt32();
            suoming = r.ReadString();
            jisuan = r.ReadInt32();
            bjz = r.ReadString();
        }
    }
}

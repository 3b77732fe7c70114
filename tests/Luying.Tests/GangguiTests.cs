using System;
using Lys.Xuliehuas;
using Torsaro.Xianlus.Gangguis;
using Wpfs.Huanyuans;
using Xunit;

namespace Luying.Tests
{
    /// <summary>
    /// 调整轨缝 (Tiaozengguifeng) and 磨耗配轨 (Mohaopeigui). The items are created from the
    /// catalog's type string and run as their controls run them.
    /// </summary>
    public class GangguiTests
    {
        private static T Xiangmu<T>()
        {
            return (T)Xuliehua.Toobject(Xuliehua.ToTypeAssembly(typeof(T)));
        }

        #region 调整轨缝

        /// <summary>
        /// Rows 8/9 and 10/9, Guifengfangsi 0, calculated (MJisuan sets
        /// Jisuan to 1).
        /// </summary>
        private static Tiaozengguifeng Tiaozeng()
        {
            Tiaozengguifeng t = Xiangmu<Tiaozengguifeng>();
            t.Hangji.Add(new Tiaozengguifenghang());
            t.Hangji[0].Zuosiceguifeng = 8;
            t.Hangji[0].Yousiceguifeng = 9;
            t.Hangji[1].Zuosiceguifeng = 10;
            t.Hangji[1].Yousiceguifeng = 9;
            t.Jisuan = 1;
            return t;
        }

        [Fact]
        public void Tiaozengguifeng_example()
        {
            Tiaozengguifeng t = Tiaozeng();
            Tiaozengguifenghang h0 = t.Hangji[0], h1 = t.Hangji[1];
            // Planned gap (8 + 10) / 2 = 9 a joint on the left, 9 on the right.
            Assert.Equal(-1.0, h0.Zuocuandongliang);
            Assert.Equal(0.0, h1.Zuocuandongliang);
            Assert.Equal(0.0, h0.Youcuandongliang);
            Assert.Equal(0.0, h1.Youcuandongliang);
            Assert.Equal(-1.0, h0.Jisuanzijiaoca);
            Assert.Equal(0.0, h1.Jisuanzijiaoca);
            Assert.Equal(-1.0, h0.Ganguicang);
            Assert.Equal(18.0, t.Heji.Zuohe);
            Assert.Equal(18.0, t.Heji.Youhe);
            Assert.Equal(18.0, t.Heji.Zuojihe);
            Assert.Equal(18.0, t.Heji.Youjihe);
            Assert.Equal(0.0, t.Heji.Zuoca);
            Assert.Equal(0.0, t.Heji.Youca);
            Assert.Equal(9.0, h0.Zuoxiuzenghouguifeng);
            Assert.Equal(9.0, h1.Zuoxiuzenghouguifeng);
            Assert.Equal(-1.0, h0.Xiuzenghoucuoca);
            Assert.Equal(0.0, h1.Xiuzenghoucuoca);
            Assert.Equal("计算成功", t.Suoming);
            // A row added after the calculation (the grid's new row) returns to state 0.
            t.Hangjixinhang(new Huanyuan(5, null), new Tiaozengguifenghang());
            Assert.Equal(0, t.Jisuan);
        }

        [Fact]
        public void Tiaozengguifeng_correction_recomputes_only_the_corrected_columns()
        {
            Tiaozengguifeng t = Tiaozeng();
            Tiaozengguifenghang h0 = t.Hangji[0], h1 = t.Hangji[1];
            // A left gap correction of 1 at row 0, then what the control runs for a correction
            // edit while calculated.
            h0.Zuoguifengxiuzeng = 1;
            t.Jisuanqitaed();
            // Carried correction -1 on both rows: gap 9 + 1 = 10, then 9; creep -1 - 1, 0 - 1.
            Assert.Equal(10.0, h0.Zuoxiuzenghouguifeng);
            Assert.Equal(9.0, h1.Zuoxiuzenghouguifeng);
            Assert.Equal(-2.0, h0.Zuoxiuzenghoucuandong);
            Assert.Equal(-1.0, h1.Zuoxiuzenghoucuandong);
            Assert.Equal(-2.0, h0.Xiuzenghoucuoca);
            Assert.Equal(-1.0, h1.Xiuzenghoucuoca);
            Assert.Equal(9.0, h0.Youxiuzenghouguifeng);
            // The calculated columns and the state are kept.
            Assert.Equal(-1.0, h0.Zuocuandongliang);
            Assert.Equal(-1.0, h0.Jisuanzijiaoca);
            Assert.Equal(-1.0, h0.Ganguicang);
            Assert.Equal(18.0, t.Heji.Zuojihe);
            Assert.Equal(1, t.Jisuan);
            Assert.Equal("计算成功", t.Suoming);
            // Rows deleted by the grid's own Delete key leave the state at 1; 修正 then has no
            // row to check.
            t.Hangji.Clear();
            t.Jisuanqitaed();
            Assert.Equal("计算成功", t.Suoming);
        }

        [Fact]
        public void Tiaozengguifeng_last_row_rail_length_difference_is_0_after_a_row_is_deleted()
        {
            // The new item holds one row.
            Tiaozengguifeng t = Xiangmu<Tiaozengguifeng>();
            t.Hangji.Add(new Tiaozengguifenghang());
            t.Hangji.Add(new Tiaozengguifenghang());
            double[] zuo = { 8, 11, 8 };
            for (int i = 0; i < 3; i++)
            {
                t.Hangji[i].Zuosiceguifeng = zuo[i];
                t.Hangji[i].Yousiceguifeng = 9;
            }
            t.Jisuan = 1;
            // Left mean 9: creep 8 - 9 = -1, 19 - 18 = 1, 0; right 0: differences -2, 1, 0.
            Assert.Equal(new[] { -2.0, 1.0, 0.0 }, new[] { t.Hangji[0].Ganguicang, t.Hangji[1].Ganguicang, t.Hangji[2].Ganguicang });
            // Row 3 deleted (the state drops to 0), then 计算: left mean 9.5, creep -1, 0.
            t.Hangji.RemoveAt(2);
            t.Jisuan = 0;
            t.Jisuan = 1;
            Assert.Equal(-1.0, t.Hangji[0].Ganguicang);
            Assert.Equal(0.0, t.Hangji[1].Ganguicang);
        }

        #endregion

        #region 磨耗配轨

        /// <summary>
        /// Laid rails 25.000 m / gap 8, 24.990 / 12, 25.010 / 10 (joints at 25008, 50010, 75030
        /// mm); new gap 10, limit 40 mm, length range 100 mm.
        /// </summary>
        private static Mohaopeigui Peigui(Huanyuan hy)
        {
            Mohaopeigui m = Xiangmu<Mohaopeigui>();
            m.Cusihuanyuan(hy);
            double[] cang = { 25.000, 24.990, 25.010 };
            double[] feng = { 8, 12, 10 };
            for (int i = 0; i < cang.Length; i++)
            {
                Mohaopeiguihang h = new Mohaopeiguihang();
                h.Guihao = i + 1;
                h.Guicang = cang[i];
                h.Guifeng = feng[i];
                m.Hangji.Add(h);
            }
            return m;
        }

        private static void Jiaru(Mohaopeigui m, double cang, string biaoji)
        {
            m.Zicang = cang;
            m.Zibiaoji = biaoji;
            m.Jiaruhang();
        }

        /// <summary>
        /// One recorded step, as the control runs each command.
        /// </summary>
        private static void Buzhou(Huanyuan hy, Action a)
        {
            hy.Kaisibaocuen();
            a();
            hy.Jiesubaocuen();
        }

        /// <summary>
        /// MJisuan as the control runs it.
        /// </summary>
        private static void Jisuan(Mohaopeigui m, Huanyuan hy)
        {
            Buzhou(hy, delegate
            {
                m.Jisuaned();
                hy.Suxingfuzi(m, "Jisuan", 1, m.Jisuan);
            });
        }

        [Fact]
        public void Mohaopeigui_jisuan_gives_the_offsets()
        {
            Huanyuan hy = new Huanyuan(20);
            Mohaopeigui m = Peigui(hy);
            Jisuan(m, hy);
            // Laid rails re-gapped at 10: 25010 - 25008 = 2, then 50010 and 75030 on the joints.
            Assert.Equal(1, m.Jisuan);
            Assert.Equal(10.0, m.Hangji[0].Xinguifeng);
            Assert.Equal(2.0, m.Hangji[0].Xiangca, 3);
            Assert.Equal(0.0, m.Hangji[1].Xiangca, 3);
            Assert.Equal(0.0, m.Hangji[2].Xiangca, 3);
            // Lengths that put each joint on its target: (25008 - 10), (50010 - 25010 - 10),
            // (75030 - 50010 - 10).
            Assert.Equal(24.998, m.Hangji[0].Jiasecang, 4);
            Assert.Equal(24.990, m.Hangji[1].Jiasecang, 4);
            Assert.Equal(25.010, m.Hangji[2].Jiasecang, 4);
            Assert.Equal(0.0, m.Zongcuoca, 3);
            Assert.Equal(3, m.Xuanzong);
            Assert.Equal(3, m.Weixuan);
        }

        [Fact]
        public void Mohaopeigui_jisuan_with_measured_offsets_and_shifts()
        {
            Huanyuan hy = new Huanyuan(20);
            Mohaopeigui m = Peigui(hy);
            m.Jisuanfangsi = 1;
            m.Hangji[1].Xiangcuo = 6;
            m.Hangji[1].Xiaguiyi = 2;
            m.Sangqiyi = 3;
            m.Sangziyi = -3;
            Jisuan(m, hy);
            // Targets 25008, 50010 - (6 - 2) = 50006, 75030 - 3 = 75027; new joints from 3:
            // 25013, 50013, 75033.
            Assert.Equal(5.0, m.Hangji[0].Xiangca, 3);
            Assert.Equal(7.0, m.Hangji[1].Xiangca, 3);
            Assert.Equal(6.0, m.Hangji[2].Xiangca, 3);
            Assert.Equal(24.995, m.Hangji[0].Jiasecang, 4);
            Assert.Equal(24.983, m.Hangji[1].Jiasecang, 4);
            Assert.Equal(25.004, m.Hangji[2].Jiasecang, 4);
            Assert.Equal(6.0, m.Zongcuoca, 3);
        }

        /// <summary>
        /// Stock 24.995 A, 25.004 B, 24.990 C, 25.020 D, 25.012 E, analysed.
        /// </summary>
        private static Mohaopeigui Fenxiguo(Huanyuan hy)
        {
            Mohaopeigui m = Peigui(hy);
            Jiaru(m, 24.995, "A");
            Jiaru(m, 25.004, "B");
            Jiaru(m, 24.990, "C");
            Jiaru(m, 25.020, "D");
            Jiaru(m, 25.012, "E");
            Jisuan(m, hy);
            Assert.True(m.Canfenxi());
            Buzhou(hy, m.Fenxiing);
            return m;
        }

        [Fact]
        public void Mohaopeigui_fenxi_keeps_the_running_offset_nearest_zero()
        {
            Mohaopeigui m = Fenxiguo(new Huanyuan(20));
            // Row 0: A -3 (B +6, C -8, E +14, D +22). Row 1 from 25005: C -5 (E +17, B +9).
            // Row 2 from 50005: E -3 (D +5, B -11).
            Assert.Equal("A", m.Hangji[0].Biaoji);
            Assert.Equal("C", m.Hangji[1].Biaoji);
            Assert.Equal("E", m.Hangji[2].Biaoji);
            Assert.Equal(25.012, m.Hangji[2].Xinguicang, 4);
            Assert.Equal(-3.0, m.Hangji[0].Xiangca, 3);
            Assert.Equal(-5.0, m.Hangji[1].Xiangca, 3);
            Assert.Equal(-3.0, m.Hangji[2].Xiangca, 3);
            Assert.Equal(24.995, m.Hangji[1].Jiasecang, 4);
            Assert.Equal(25.015, m.Hangji[2].Jiasecang, 4);
            Assert.Equal(4, m.Jisuan);
            Assert.Equal(3, m.Tiaoxuan);
            Assert.Equal(3, m.Wanceng);
            Assert.Equal(0, m.Weixuan);
            Assert.Equal(-3.0, m.Zongcuoca, 3);
            // Each stock rail is used once; B and D stay unused.
            Assert.Equal(new[] { 1, 0, 1, 0, 1 }, new[] { m.Xuanliaoji[0].Xuanze, m.Xuanliaoji[1].Xuanze, m.Xuanliaoji[2].Xuanze, m.Xuanliaoji[3].Xuanze, m.Xuanliaoji[4].Xuanze });
        }

        [Fact]
        public void Mohaopeigui_fenxi_is_one_undo_step()
        {
            Huanyuan hy = new Huanyuan(20);
            Mohaopeigui m = Fenxiguo(hy);
            hy.Houtui();
            Assert.Equal(1, m.Jisuan);
            Assert.Equal(0, m.Tiaoxuan);
            Assert.Equal(0, m.Hangji[0].Xuanze);
            Assert.Equal(0.0, m.Hangji[0].Xinguicang);
            Assert.Equal(2.0, m.Hangji[0].Xiangca, 3);
            Assert.Equal(0, m.Xuanliaoji[0].Xuanze);
            hy.Qianjin();
            Assert.Equal(4, m.Jisuan);
            Assert.Equal("A", m.Hangji[0].Biaoji);
            Assert.Equal(1, m.Xuanliaoji[0].Xuanze);
        }

        /// <summary>
        /// Stock 24.995 A, 24.990 C, 25.200 F: F is outside both ranges for the last rail.
        /// </summary>
        private static Mohaopeigui Weiwanceng(Huanyuan hy)
        {
            Mohaopeigui m = Peigui(hy);
            Jiaru(m, 24.995, "A");
            Jiaru(m, 24.990, "C");
            Jiaru(m, 25.200, "F");
            Jisuan(m, hy);
            Buzhou(hy, m.Fenxiing);
            return m;
        }

        [Fact]
        public void Mohaopeigui_fenxi_stops_at_3_and_qiangzi_reaches_4()
        {
            Huanyuan hy = new Huanyuan(20);
            Mohaopeigui m = Weiwanceng(hy);
            // Row 2: F would give 50005 + 25200 + 10 - 75030 = 185 > 40; the laid rail stays.
            Assert.Equal(3, m.Jisuan);
            Assert.Equal(2, m.Tiaoxuan);
            Assert.Equal(1, m.Weixuan);
            Assert.Equal(0, m.Hangji[2].Xuanze);
            Assert.Equal(-5.0, m.Hangji[2].Xiangca, 3);
            Buzhou(hy, m.Qiangziing);
            Assert.Equal(4, m.Jisuan);
            Assert.Equal(3, m.Hangji[2].Xuanze);
            Assert.Equal("F", m.Hangji[2].Biaoji);
            Assert.Equal(185.0, m.Hangji[2].Xiangca, 3);
            Assert.Equal(1, m.Qiangzi);
            Assert.Equal(3, m.Wanceng);
            Assert.Equal(0, m.Weixuan);
            Assert.Equal(185.0, m.Zongcuoca, 3);
        }

        [Fact]
        public void Mohaopeigui_fixed_stock_rail_keeps_its_row()
        {
            Huanyuan hy = new Huanyuan(20);
            Mohaopeigui m = Peigui(hy);
            Jiaru(m, 24.995, "A");
            Jiaru(m, 24.990, "C");
            Jiaru(m, 25.012, "E");
            m.Zixuanze = true;
            m.Zisuoyin = 0;
            Jiaru(m, 25.020, "D");
            Jisuan(m, hy);
            Buzhou(hy, m.Fenxiing);
            // D on row 0 (+22); row 1 from 25030: C +20 (A +25, E +42 > 40); row 2 from 50030:
            // A +5 (E +22).
            Assert.Equal("D", m.Hangji[0].Biaoji);
            Assert.Equal(2, m.Hangji[0].Xuanze);
            Assert.Equal("C", m.Hangji[1].Biaoji);
            Assert.Equal("A", m.Hangji[2].Biaoji);
            Assert.Equal(5.0, m.Zongcuoca, 3);
            Assert.Equal(1, m.Guding);
            Assert.Equal(2, m.Tiaoxuan);
            Assert.Equal(4, m.Jisuan);
        }

        [Fact]
        public void Mohaopeigui_wear_ranges_limit_the_choice()
        {
            Huanyuan hy = new Huanyuan(20);
            Mohaopeigui m = Peigui(hy);
            m.Cuimo = 1;
            m.Qicuimo = 5;
            m.Zicuimo = 5;
            m.Cuimofanwei = 2;
            m.Zicuimo1 = 10;
            Jiaru(m, 24.995, "A");
            m.Zicuimo1 = 5;
            Jiaru(m, 25.004, "B");
            m.Zicuimo1 = 4;
            Jiaru(m, 24.990, "C");
            m.Zicuimo1 = 6;
            Jiaru(m, 25.012, "E");
            Jisuan(m, hy);
            Buzhou(hy, m.Fenxiing);
            // A (wear 10) is more than 2 from 5, so row 0 takes B (+6); row 1 from wear 5: C (+4);
            // row 2: E (+6), 6 is within 2 of C's 4 and of the 5 after the section.
            Assert.Equal("B", m.Hangji[0].Biaoji);
            Assert.Equal("C", m.Hangji[1].Biaoji);
            Assert.Equal("E", m.Hangji[2].Biaoji);
            Assert.Equal(6.0, m.Hangji[0].Xiangca, 3);
            Assert.Equal(4.0, m.Hangji[1].Xiangca, 3);
            Assert.Equal(6.0, m.Hangji[2].Xiangca, 3);
            Assert.Equal(4.0, m.Hangji[1].Cuimo.X);
            Assert.Equal(4, m.Jisuan);
        }

        [Fact]
        public void Mohaopeigui_tongjixuanze_keeps_the_counters()
        {
            Mohaopeigui m = Fenxiguo(new Huanyuan(20));
            // Nothing is counted as forced, so a change from 3 is refused, as is a value past 3.
            Assert.False(m.Tongjixuanze(3, 1));
            Assert.False(m.Tongjixuanze(1, 4));
            Assert.Equal(3, m.Tiaoxuan);
            Assert.Equal(0, m.Qiangzi);
            // The row setter counts through Mohaopeigui.peigui.
            m.Hangji[0].Xuanze = 2;
            m.Hangji[1].Xuanze = 3;
            Assert.Equal(2, m.Hangji[0].Xuanze);
            Assert.Equal(1, m.Tiaoxuan);
            Assert.Equal(1, m.Guding);
            Assert.Equal(1, m.Qiangzi);
            Assert.Equal(3, m.Wanceng);
            Assert.Equal(0, m.Weixuan);
            m.Hangji[1].Xuanze = 4;
            Assert.Equal(3, m.Hangji[1].Xuanze);
        }

        [Fact]
        public void Mohaopeigui_row_without_a_rail_cannot_be_marked()
        {
            Mohaopeigui m = Weiwanceng(new Huanyuan(20));
            m.Hangji[2].Xuanze = 1;
            Assert.Equal(0, m.Hangji[2].Xuanze);
            Assert.Equal(2, m.Tiaoxuan);
            Assert.Equal(1, m.Weixuan);
        }

        /// <summary>
        /// A grid edit as MohaopeiguiC_SourceUpdated takes it: recorded, and the results
        /// cleared, only when the setter flagged a change.
        /// </summary>
        private static void Bianji(Mohaopeigui m, Huanyuan hy, Mohaopeiguihang h, string ming, Action a)
        {
            a();
            if (Huanyuan.Getgengxin())
            {
                Buzhou(hy, delegate
                {
                    hy.Zi(h, ming);
                    m.Baocuejisuan0();
                });
            }
        }

        [Fact]
        public void Mohaopeigui_measured_offset_edit_is_recorded()
        {
            Huanyuan hy = new Huanyuan(20);
            Mohaopeigui m = Peigui(hy);
            Mohaopeiguihang h = m.Hangji[0];
            Bianji(m, hy, h, "Guicang", () => h.Guicang = 24.99);
            Bianji(m, hy, h, "Xiangcuo", () => h.Xiangcuo = 5);
            hy.Houtui();
            Assert.Equal(0.0, h.Xiangcuo);
            Assert.Equal(24.99, h.Guicang);
            h.Xiangcuo = double.NaN;
            Assert.Equal(0.0, h.Xiangcuo);
            // After 计算 and an edit that changes nothing, a 相错 edit still clears the results.
            Jisuan(m, hy);
            Bianji(m, hy, h, "Guicang", () => h.Guicang = 24.99);
            Bianji(m, hy, h, "Xiangcuo", () => h.Xiangcuo = 5);
            Assert.Equal(0, m.Jisuan);
        }

        [Fact]
        public void Mohaopeigui_save_and_load_keep_both_lists()
        {
            Mohaopeigui m = Weiwanceng(new Huanyuan(20));
            // Writer and Reader over a MemoryStream; every byte written is read back.
            Mohaopeigui n = Ceshi.Wangfan(m);
            Assert.Equal(3, n.Hangji.Count);
            Assert.Equal(3, n.Xuanliaoji.Count);
            Assert.Equal(24.990, n.Hangji[1].Guicang, 4);
            Assert.Equal(24.990, n.Hangji[1].Xinguicang, 4);
            Assert.Equal("C", n.Hangji[1].Biaoji);
            Assert.Equal(-5.0, n.Hangji[2].Xiangca, 3);
            Assert.Equal(25.200, n.Xuanliaoji[2].Guicang, 4);
            Assert.Equal(1, n.Xuanliaoji[0].Xuanze);
            Assert.Equal(0, n.Xuanliaoji[2].Xuanze);
            Assert.Equal(3, n.Jisuan);
            Assert.Equal(2, n.Tiaoxuan);
            Assert.Equal(1, n.Weixuan);
            Assert.Equal(m.Suoming, n.Suoming);
            // The loaded item carries on: 强制 gives the last rail F.
            n.Cusihuanyuan(new Huanyuan(20));
            n.Qiangziing();
            Assert.Equal(4, n.Jisuan);
            Assert.Equal("F", n.Hangji[2].Biaoji);
            Assert.Equal(185.0, n.Zongcuoca, 3);
        }

        #endregion
    }
}

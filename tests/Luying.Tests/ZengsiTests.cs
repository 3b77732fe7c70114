/*
 * xUnit tests for the versine data classes Zengsi and Fudaizengsi. Fixtures build curves whose
 * versines are known by hand, run Jisuaned in calculation modes 0 to 3, and check the fitted
 * radius, transitions, key points, shifts and totals. Other tests round-trip a curve through
 * Writer and Reader, deep-copy it with Get, and undo and redo edits recorded in a Huanyuan.
 * Quxian, Celiang and Buduichen build fresh objects for every test, so tests share no state.
 * Buduichenjieguo and Liezhi are shared assertion helpers.
 */
using System.IO;
using System.Runtime.CompilerServices;
using Lys;
using Lys.Xuliehuas;
using Torsaro.Xianlus.Daocas;
using Torsaro.Xianlus.Quxians;
using Torsaro.Xianlus.Xunjians;
using Wpfs;
using Wpfs.Huanyuans;
using Xunit;

namespace Luying.Tests
{
    /// <summary>
    /// 曲线正矢 (Quxians.Zengsi) and 附带正矢 (Daocas.Fudaizengsi), the data classes behind ZengsiC.
    /// </summary>
    public class ZengsiTests
    {
        /// <summary>
        /// Planned versines of R 1000, L1 = L2 = 40, L 200 at 10 m stations 1..21, worked
        /// by hand: f_c = 50000/R = 50, n = 4, f_c/(6n) = 2.08, f_c·i/n = 12.5, 25, 37.5.
        /// </summary>
        private static readonly double[] Jihua =
        {
            2.08, 12.5, 25, 37.5, 47.92, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 47.92, 37.5, 25, 12.5, 2.08
        };

        /// <summary>
        /// GetUninitializedObject creates the instance without running any constructor, leaving
        /// every field at its default value.
        /// </summary>
        private static Zuangtai Kongzuangtai()
        {
            // No status bar: every control is null, so status and progress calls do nothing.
            return (Zuangtai)RuntimeHelpers.GetUninitializedObject(typeof(Zuangtai));
        }

        /// <summary>
        /// R 1000, L1 = L2 = 40, L 200, Jiange 10, start 1, and the 21 rows ZengsiC inserts for it.
        /// </summary>
        private static Zengsi Quxian()
        {
            // 21 stations at Jiange 10 span 20 intervals × 10 m = 200 m, which equals L, so the
            // rows cover the whole curve from ZH to HZ.
            Zengsi z = new Zengsi();
            z.zuangtai = Kongzuangtai();
            z.R = 1000;
            z.L1 = 40;
            z.L2 = 40;
            z.L = 200;
            z.Jiange = 10;
            z.Qisibianhao = 1;
            // Rows get only a number starting at Qisibianhao; mode 1 fills in their planned
            // versines.
            for (int i = 0; i < 21; i++)
            {
                z.Hangji.Add(new Zengsihang { Bianhao = 1 + i });
            }
            return z;
        }

        /// <summary>
        /// The same stations with the planned versines above as measured ones.
        /// </summary>
        private static Zengsi Celiang(int jisuansuoyin)
        {
            // Measured versines equal the planned ones, so a correct fit must recover R 1000 and
            // L1 = L2 = 40 with zero shifts.
            Zengsi z = Quxian();
            for (int i = 0; i < 21; i++)
            {
                z.Hangji[i].Siliangzengsi = Jihua[i];
            }
            // The totals are tallied after the measured values are set and before any calculation.
            // The save test later expects a total of 800: 2·(2.08 + 12.5 + 25 + 37.5 + 47.92) +
            // 11·50.
            z.Tongjisiliangzengsi();
            z.Jisuansuoyin = jisuansuoyin;
            return z;
        }

        [Fact]
        public void Mode1_gives_the_planned_versines_and_key_points()
        {
            // Key points follow from the geometry. ZH is at station 1, and HY is at 1 + 40/10 = 5.
            // YH is at 21 − 4 = 17, HZ is at 21, and QZ is midway at 11. The circle length YL is
            // 200 − 40 − 40 = 120, and the central versine is 50000/1000 = 50.
            Zengsi z = Quxian();
            z.Jisuansuoyin = 1;
            z.Jisuaned(true, true);
            Assert.Equal(1, z.Jisuan);
            Assert.Equal("计算成功", z.Suoming);
            for (int i = 0; i < 21; i++)
            {
                Assert.Equal(Jihua[i], z.Hangji[i].Jihuazengsi, 2);
            }
            Assert.Equal(50, z.Zengsi, 3);
            Assert.Equal(11, z.QZ, 3);
            Assert.Equal(1, z.ZHzw, 3);
            Assert.Equal(5, z.HYzw, 3);
            Assert.Equal(17, z.YHzw, 3);
            Assert.Equal(21, z.HZzw, 3);
            Assert.Equal(120, z.YL, 3);
            // The totals row counts 21 stations and sums the planned versines to the same 800 as
            // the measured ones.
            Assert.Equal(21, z.Zonghangji[0].Bianhao);
            Assert.Equal(800, z.Zonghangji[0].Jihuazengsi, 2);
        }

        [Fact]
        public void Mode1_fails_when_L_is_shorter_than_both_transitions_and_the_least_circle()
        {
            Zengsi z = Quxian();
            // With L 90 the transitions alone take 80 m, leaving 10 m of circle; the test expects
            // code 4 and the failure text.
            z.L = 90;
            z.Jisuansuoyin = 1;
            z.Jisuaned(true, true);
            Assert.Equal(4, z.Jisuan);
            Assert.Equal("计算失败", z.Suoming);
        }

        [Fact]
        public void Mode0_finds_R_and_the_centre_from_measured_versines()
        {
            Zengsi z = Celiang(0);
            // R starts away from the answer, so a result of 1000 must come from the measured
            // versines.
            z.R = 800;
            // Indexes 5..15 are exactly the rows whose planned versine is 50, so every row marked
            // 圆 carries the full versine and 50000/50 gives R 1000.
            for (int i = 5; i <= 15; i++)
            {
                z.Hangji[i].Jisi = "圆";
            }
            z.Jisuaned(true, true);
            Assert.Equal(1, z.Jisuan);
            Assert.Equal(1000, z.R, 2);
            Assert.Equal(11, z.QZ, 3);
            Assert.Equal(1, z.ZHzw, 3);
            Assert.Equal(21, z.HZzw, 3);
            foreach (Zengsihang hang in z.Hangji)
            {
                Assert.Equal(hang.Siliangzengsi, hang.Jihuazengsi, 2);
                Assert.Equal(0, hang.Banboliang, 1);
            }
        }

        [Fact]
        public void Mode0_without_circular_rows_keeps_the_given_R()
        {
            Zengsi z = Celiang(0);
            // With no 圆 marks, the R of 1000 set by Quxian survives unchanged.
            z.Jisuaned(true, true);
            Assert.Equal(1, z.Jisuan);
            Assert.Equal(1000, z.R, 2);
            Assert.Equal(50, z.Zengsi, 3);
        }

        [Fact]
        public void Mode3_finds_R_and_both_transitions()
        {
            Zengsi z = Celiang(3);
            // Starting values R 800 and L1 = L2 = 10 lie inside the search ranges, which also
            // contain the true 1000 and 40.
            z.R = 800;
            z.L1 = 10;
            z.L2 = 10;
            z.Banjingfanwei = new FanweiD(500, 2000);
            z.Huanhe1fanwei = new FanweiD(0, 100);
            z.Huanhe2fanwei = new FanweiD(0, 100);
            z.Jisuaned(true, true);
            Assert.Equal(1, z.Jisuan);
            // L1 and L2 are compared exactly while R only to whole metres, so the search lands on
            // exact transition lengths.
            Assert.Equal(1000, z.R, 0);
            Assert.Equal(40, z.L1);
            Assert.Equal(40, z.L2);
            Assert.Equal(11, z.QZ, 3);
        }

        /// <summary>
        /// Measured versines of an exact R 500 (f_c = 100), L1 20 (n = 2), L2 40 (n = 4) at
        /// stations 1..18: ZH 3, HY 5, YH 12, HZ 16, so ZY 4, YZ 14 and QZ 9, while the versine
        /// centroid lies (40² − 20²)/(24·100) = 0.5 m, 0.05 station, beyond QZ.
        /// </summary>
        private static Zengsi Buduichen(int jisuansuoyin)
        {
            // Values check against the summary formula. At ZH, f_c/(6n) = 100/12 = 8.33. At HZ on
            // the L2 side, 100/24 = 4.17. The fully circular stations read 100.
            double[] sl = { 0, 0, 8.33, 50, 91.67, 100, 100, 100, 100, 100, 100, 95.83, 75, 50, 25, 4.17, 0, 0 };
            Zengsi z = new Zengsi();
            z.zuangtai = Kongzuangtai();
            z.Jiange = 10;
            z.Qisibianhao = 1;
            z.R = 800;
            for (int i = 0; i < sl.Length; i++)
            {
                // Only rows 6..11, all reading 100, are marked 圆.
                z.Hangji.Add(new Zengsihang { Bianhao = 1 + i, Siliangzengsi = sl[i], Jisi = i >= 5 && i <= 10 ? "圆" : "" });
            }
            z.Tongjisiliangzengsi();
            z.Jisuansuoyin = jisuansuoyin;
            return z;
        }

        /// <summary>
        /// Shared checks for modes 0 and 3 on the unequal curve. The fit must find R 500 and put QZ
        /// midway between ZY 4 and YZ 14, not at the versine centroid. The shifts must stay zero.
        /// </summary>
        private static void Buduichenjieguo(Zengsi z)
        {
            Assert.Equal(1, z.Jisuan);
            Assert.Equal(500, z.R, 0);
            Assert.Equal(9, z.QZ, 2);
            Assert.Equal(3, z.ZHzw, 2);
            Assert.Equal(5, z.HYzw, 2);
            Assert.Equal(12, z.YHzw, 2);
            Assert.Equal(16, z.HZzw, 2);
            foreach (Zengsihang hang in z.Hangji)
            {
                Assert.Equal(0, hang.Banboliang, 1);
            }
        }

        [Fact]
        public void Mode0_with_unequal_transitions_puts_QZ_in_the_middle_of_ZY_and_YZ()
        {
            Zengsi z = Buduichen(0);
            // Mode 0 is given the true transition lengths and has to find only R and the key-point
            // positions.
            z.L1 = 20;
            z.L2 = 40;
            z.Jisuaned(true, true);
            Buduichenjieguo(z);
        }

        [Fact]
        public void Mode3_with_unequal_transitions_finds_R_L1_L2_and_QZ()
        {
            Zengsi z = Buduichen(3);
            // Each range contains its true value: 500 in 400..600, 20 in 0..50, 40 in 0..60.
            z.Banjingfanwei = new FanweiD(400, 600);
            z.Huanhe1fanwei = new FanweiD(0, 50);
            z.Huanhe2fanwei = new FanweiD(0, 60);
            z.Jisuaned(true, true);
            Assert.Equal(20, z.L1);
            Assert.Equal(40, z.L2);
            Buduichenjieguo(z);
        }

        [Fact]
        public void Mode2_as_a_whole_gives_the_half_shifts_of_the_gap_example()
        {
            // d = measured − planned = (0, 2, −4, 2, 0) → half shifts (0, 0, 2, 0, 0).
            Zengsi z = new Zengsi();
            z.zuangtai = Kongzuangtai();
            double[] sl = { 10, 12, 6, 12, 10 };
            for (int i = 0; i < 5; i++)
            {
                z.Hangji.Add(new Zengsihang { Bianhao = 1 + i, Siliangzengsi = sl[i], Jihuazengsi = 10 });
            }
            z.Jisuansuoyin = 2;
            z.Banfasuoyin = 1;
            z.Jisuaned(true, true);
            Assert.Equal(1, z.Jisuan);
            // Caleiji is the running sum of d: 0, 0+2, 2−4, −2+2, 0.
            Assert.Equal(new double[] { 0, 2, -2, 0, 0 }, Liezhi(z, h => h.Caleiji));
            // Each half shift sums the Caleiji values before its row. Row 3 gets 0 + 2 = 2, and
            // row 4 gets 0 + 2 − 2 = 0.
            Assert.Equal(new double[] { 0, 0, 2, 0, 0 }, Liezhi(z, h => h.Banboliang));
            // Boliang is twice the half shift, and after shifting every versine equals the planned
            // 10.
            Assert.Equal(new double[] { 0, 0, 4, 0, 0 }, Liezhi(z, h => h.Boliang));
            Assert.Equal(new double[] { 10, 10, 10, 10, 10 }, Liezhi(z, h => h.Bohouzengsi));
            // Σ Boliang·planned / (500·Jiange) = 4·10/5000.
            Assert.Equal(0.008, z.Guifengyingxiang, 3);
        }

        [Fact]
        public void Fudaizengsi_searches_R_with_its_own_interval_and_ranges()
        {
            // Jiange 5, no transitions, first straight at least 7.5 m. A circle R 500 (f_c =
            // 12500/500 = 25) from station 6 to 20: half versines at its ends.
            Fudaizengsi z = new Fudaizengsi();
            z.zuangtai = Kongzuangtai();
            for (int i = 1; i <= 25; i++)
            {
                // Stations 6 and 20 read half of 25, stations 7..19 read 25, and all others read
                // 0. QZ is then (6 + 20)/2 = 13.
                double f = i == 6 || i == 20 ? 12.5 : i > 6 && i < 20 ? 25 : 0;
                z.Hangji.Add(new Zengsihang { Bianhao = i, Siliangzengsi = f });
            }
            Assert.Equal(5, z.Jiange);
            Assert.Equal(3, z.Jisuansuoyin);
            z.Jisuaned(true, true);
            Assert.Equal(1, z.Jisuan);
            Assert.Equal(500, z.R, 2);
            Assert.Equal(0, z.L1);
            Assert.Equal(0, z.L2);
            Assert.Equal(13, z.QZ, 3);
            // ZY at 30 m, first station at 5 m.
            Assert.Equal(25, z.Zixian1cang, 3);
        }

        [Fact]
        public void Saved_and_loaded_it_keeps_rows_totals_and_Wucasezi()
        {
            Zengsi z = Celiang(0);
            // A 圆 mark and a Xianzi range are set so that both reach the stream.
            z.Hangji[10].Jisi = "圆";
            z.Hangji[3].Xianzi = new Fanwei(-10, 20);
            z.Jisuaned(true, true);
            EnhancementSet wuca = new EnhancementSet();
            wuca.Wuca = new Zengsiwuca();
            wuca.Wuca.Huanhe = 4;
            wuca.Wuca.Daxiaoca = 12;
            // Wucasezi is set after the calculation, so the round trip shows it is written
            // independently of the results.
            z.Wucasezi = wuca;

            MemoryStream m = new MemoryStream();
            z.Xulie(new Writer(m));
            // The stream is rewound so the Reader starts at the first byte the Writer wrote.
            m.Position = 0;
            Zengsi du = new Zengsi();
            du.Fanxulie(new Reader(m));

            // The Reader must consume exactly the bytes the Writer produced, so Xulie and Fanxulie
            // have to write and read fields in the same order and count.
            Assert.Equal(m.Length, m.Position);
            Assert.Equal(21, du.Hangji.Count);
            for (int i = 0; i < 21; i++)
            {
                Assert.Equal(z.Hangji[i].Bianhao, du.Hangji[i].Bianhao);
                Assert.Equal(z.Hangji[i].Siliangzengsi, du.Hangji[i].Siliangzengsi);
                Assert.Equal(z.Hangji[i].Jihuazengsi, du.Hangji[i].Jihuazengsi);
                Assert.Equal(z.Hangji[i].Banboliang, du.Hangji[i].Banboliang);
                Assert.Equal(z.Hangji[i].Jisi, du.Hangji[i].Jisi);
            }
            Assert.Equal(-10, du.Hangji[3].Xianzi.Xiao);
            Assert.Equal(20, du.Hangji[3].Xianzi.Da);
            Assert.Equal(21, du.Zonghangji[0].Bianhao);
            Assert.Equal(800, du.Zonghangji[0].Siliangzengsi, 2);
            Assert.Equal(z.Zonghangji[0].Jihuazengsi, du.Zonghangji[0].Jihuazengsi);
            Assert.Equal(4, du.Wucasezi.Wuca.Huanhe);
            Assert.Equal(12, du.Wucasezi.Wuca.Daxiaoca);
            // The calculation state and mode are persisted too, so a loaded curve reports as
            // calculated.
            Assert.Equal(1, du.Jisuan);
            Assert.Equal(0, du.Jisuansuoyin);
            Assert.Equal(z.QZ, du.QZ);
            Assert.Equal(z.R, du.R);
        }

        [Fact]
        public void Get_copies_rows_ranges_and_Wucasezi()
        {
            Zengsi z = Celiang(2);
            // Get returns a general object that is cast back to Zengsi.
            Zengsi fu = (Zengsi)z.Get();
            Assert.Equal(21, fu.Hangji.Count);
            Assert.NotSame(z.Hangji, fu.Hangji);
            Assert.NotSame(z.Hangji[0], fu.Hangji[0]);
            // NotSame fails when both references are null, so this check relies on rows and
            // Wucasezi having non-null defaults even when never set.
            Assert.NotSame(z.Hangji[0].Xianzi, fu.Hangji[0].Xianzi);
            Assert.NotSame(z.Zonghangji[0], fu.Zonghangji[0]);
            Assert.NotSame(z.Wucasezi, fu.Wucasezi);
            // Changing the copy must leave the original's 2.08 untouched.
            fu.Hangji[0].Siliangzengsi = 99;
            Assert.Equal(2.08, z.Hangji[0].Siliangzengsi);
        }

        [Fact]
        public void Undo_of_a_calculation_restores_the_rows_and_redo_recomputes()
        {
            // ZengsiC's 计划正矢 flow: clear the table, insert the rows for L, calculate, record.
            Zengsi z = Quxian();
            // Three rows with planned versine 5 stand for the table before the flow, and undo must
            // bring them back.
            z.Hangji.Clear();
            for (int i = 0; i < 3; i++)
            {
                z.Hangji.Add(new Zengsihang { Bianhao = 1 + i, Jihuazengsi = 5 });
            }
            z.Jisuansuoyin = 1;
            // Kaisibaocuen and Jiesubaocuen bracket everything recorded between them into one
            // step, so a single Houtui or Qianjin reverses or repeats the whole flow.
            Huanyuan hy = new Huanyuan(6);
            hy.Kaisibaocuen();
            hy.Jiqingcu(z.Hangji);
            for (int i = 0; i < 21; i++)
            {
                hy.Jicaru(z.Hangji, i, new Zengsihang { Bianhao = 1 + i }, 0);
            }
            // The old Jisuan is captured before Jisuaned overwrites it, because Bu takes the new
            // value first and the old one second.
            int yuanjisuan = z.Jisuan;
            z.Jisuaned(true, true);
            hy.Bu(z, "Jisuan", z.Jisuan, yuanjisuan);
            foreach (Zengsihang hang in z.Hangji)
            {
                // Old values are 0 because the inserted rows carried no planned versine.
                hy.Zi(hang, "Jihuazengsi", hang.Jihuazengsi, 0d);
            }
            hy.Jiesubaocuen();

            // Undo reverses the insertions and the clear, so the three original rows come back.
            // Jisuan returns to 0 and the state text to 编辑.
            hy.Houtui();
            Assert.Equal(3, z.Hangji.Count);
            Assert.Equal(new double[] { 5, 5, 5 }, Liezhi(z, h => h.Jihuazengsi));
            Assert.Equal(0, z.Jisuan);
            Assert.Equal("编辑", z.Suoming);

            // Redo replays the step, so the table again has 21 rows. Row 5 holds its planned
            // versine 47.92 and Jisuan is back to 1.
            hy.Qianjin();
            Assert.Equal(21, z.Hangji.Count);
            Assert.Equal(1, z.Jisuan);
            Assert.Equal(Jihua[4], z.Hangji[4].Jihuazengsi, 2);
        }

        [Fact]
        public void Reset_records_the_shifts_it_clears_and_undo_brings_them_back()
        {
            // ZengsiC after an edit: Baocuejisuan0, the Jisuan record, then Jisuan = 0.
            Zengsi z = new Zengsi();
            z.zuangtai = Kongzuangtai();
            double[] sl = { 10, 12, 6, 12, 10 };
            for (int i = 0; i < 5; i++)
            {
                z.Hangji.Add(new Zengsihang { Bianhao = 1 + i, Siliangzengsi = sl[i], Jihuazengsi = 10 });
            }
            z.Jisuansuoyin = 2;
            z.Banfasuoyin = 1;
            z.Jisuaned(true, true);
            Huanyuan hy = new Huanyuan(6);
            hy.Kaisibaocuen();
            // The shifts are recorded inside the open step before Jisuan is reset.
            z.Baocuejisuan0(hy);
            hy.Bu(z, "Jisuan", 0, z.Jisuan);
            hy.Jiesubaocuen();
            // Jisuan is set to 0 outside the step. The check that follows shows this also clears
            // every half shift.
            z.Jisuan = 0;
            Assert.Equal("编辑", z.Suoming);
            Assert.Equal(new double[] { 0, 0, 0, 0, 0 }, Liezhi(z, h => h.Banboliang));

            // Undo restores Jisuan 1 together with the recorded shifts and shifted versines.
            hy.Houtui();
            Assert.Equal(1, z.Jisuan);
            Assert.Equal(new double[] { 0, 0, 2, 0, 0 }, Liezhi(z, h => h.Banboliang));
            Assert.Equal(new double[] { 10, 10, 10, 10, 10 }, Liezhi(z, h => h.Bohouzengsi));
        }

        [Fact]
        public void Clearing_the_table_resets_the_calculation_and_the_totals()
        {
            Zengsi z = Celiang(2);
            z.Banfasuoyin = 1;
            z.Jisuaned(true, true);
            Huanyuan hy = new Huanyuan(6);
            // Hangjiqingcu records into the Huanyuan itself, with no surrounding Kaisibaocuen, and
            // Houtui can still reverse it.
            z.Hangjiqingcu(hy);
            Assert.Empty(z.Hangji);
            Assert.Equal(0, z.Jisuan);
            // Clearing also zeroes the totals row: its count and measured sum both drop to 0.
            Assert.Equal(0, z.Zonghangji[0].Bianhao);
            Assert.Equal(0, z.Zonghangji[0].Siliangzengsi);
            hy.Houtui();
            Assert.Equal(21, z.Hangji.Count);
            Assert.Equal(1, z.Jisuan);
        }

        /// <summary>
        /// Projects one column of the rows, in order, into an array so xUnit can compare it with an
        /// expected sequence.
        /// </summary>
        private static double[] Liezhi(Zengsi z, System.Func<Zengsihang, double> zhi)
        {
            double[] lie = new double[z.Hangji.Count];
            for (int i = 0; i < lie.Length; i++)
            {
                lie[i] = zhi(z.Hangji[i]);
            }
            return lie;
        }
    }
}

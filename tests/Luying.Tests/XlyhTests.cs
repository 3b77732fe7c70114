using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lys.Xuliehuas;
using Torsaro.Xianlus.Daocas;
using Torsaro.Xianlus.Gangguis;
using Torsaro.Xianlus.Guizens;
using Torsaro.Xianlus.Quxians;
using Torsaro.Xianlus.Wufeng;
using Wpfs.Huanyuans;
using Xunit;

namespace Luying.Tests
{
    /// <summary>
    /// The 计算 catalog (Xlyhs.Xlyh): each item is created from the catalog's type
    /// string and calculated as its control or window calculates it. 曲线正矢/附带正矢 are in
    /// ZengsiTests, 调整轨缝/磨耗配轨 in GangguiTests.
    /// </summary>
    public class XlyhTests
    {
        private static T Xiangmu<T>()
        {
            return (T)Xuliehua.Toobject(Xuliehua.ToTypeAssembly(typeof(T)));
        }

        #region 曲线

        [Fact]
        public void Zengsiculi_takes_the_mean_of_the_readings()
        {
            Zengsiculi z = Xiangmu<Zengsiculi>();
            double[] bianhao = { 1, 2, 2.5, 3 };
            double[][] du = { new double[] { 10, 11, 13 }, new double[] { 20, 20, 21 }, new double[] { 5, 5, 5 }, new double[] { 30, 31, 32 } };
            for (int i = 0; i < bianhao.Length; i++)
            {
                z.Hangji.Add(new Zengsiculihang { Bianhao = bianhao[i], Zi1 = du[i][0], Zi2 = du[i][1], Zi3 = du[i][2] });
            }
            // Three readings (Cisu 2): 34/3, 61/3, 93/3 to one decimal; row 2.5 is not a
            // versine row, so the sum leaves it out.
            z.Zigaibian();
            Assert.Equal(new[] { 11.3, 20.3, 5, 31 }, z.Hangji.Select(h => h.Siliangzengsi));
            Assert.Equal(62.6, z.Silianghe);
            // One reading (Cisu 0, the combo box's first item).
            z.Cisu = Cisu.d;
            z.Zigaibian();
            Assert.Equal(0, z.Cisu);
            Assert.Equal(new double[] { 10, 20, 5, 30 }, z.Hangji.Select(h => h.Siliangzengsi));
            Assert.Equal(60, z.Silianghe);
        }

        private static Caogao Caogao800()
        {
            // Method 1 (trips only), one passenger-freight row of 10 trips at 80 km/h; R 800,
            // the item's maximum speed stays at its default 100.
            Caogao c = Xiangmu<Caogao>();
            c.R = 800;
            c.Jisuanfangsisuoyin = 1;
            c.Hangji[0].Zonglei = 2;
            c.Hangji[0].Cisu = 10;
            c.Hangji[0].Sudu = 80;
            return c;
        }

        [Fact]
        public void Caogao_sets_the_cant_and_grades_the_choices()
        {
            Caogao c = Caogao800();
            Assert.True(c.Canjisuan());
            c.Jisuan = 1;
            // 11.8·80²/800 = 94.4 → 94, next step of 5 → 95; deficiency 11.8·100²/800 − 95 =
            // 147.5 − 95 = 52.5 < 75, excess 95 − 94.4 = 0.6 < 30.
            Caogaojieguo j = c.Jieguo;
            Assert.Equal((80.0, 80.0, 100.0, 800.0), (j.Pingjunsudu, j.Zuixiaosudu, j.Zuidasudu, j.Banjing));
            Assert.Equal((94.0, 95.0, 95.0, 95), (j.Jisuancaogao, j.Caogao, c.H, c.Caogaoxuanqu));
            Assert.Equal("52.5mm < 75mm", j.Qiancaogaojieguo);
            Assert.EndsWith("超高取95mm满足条件。", j.Quzifanwei);
            Assert.Equal("计算成功", c.Suoming);
            // Method 2 weights the plain speeds by trips: 10·80 / 10 = 80 again.
            c.Jisuan = 0;
            c.Jisuanfangsisuoyin = 2;
            c.Jisuan = 1;
            Assert.Equal((80.0, 80.0, 94.0), (c.Jieguo.Pingjunsudu, c.Jieguo.Zuixiaosudu, c.Jieguo.Jisuancaogao));

            // 超高选取 (Caogaoxuanqu) grades each candidate from this result: 95 is within 75/30,
            // 70 leaves 77.5 deficiency (within 90), 50 leaves 97.5 (beyond).
            foreach ((int caogao, int qingkuang, string suoming) in new[] { (95, 1, "一般情况"), (70, 2, "困难情况"), (50, 3, "无法取值") })
            {
                Caogaojieguo x = new Caogaojieguo();
                x.Xuanqujisuan(caogao, j.Banjing, j.Zuixiaosudu, j.Zuidasudu, j.Pingjunsudu);
                Assert.Equal((qingkuang, suoming), (x.Quziqingkuang, x.Quziqingkuangsuoming));
            }
        }

        [Fact]
        public void Caogao_copy_has_its_own_rows_and_result()
        {
            Caogao c = Caogao800();
            c.Jisuan = 1;
            Caogao fu = (Caogao)c.Get();
            fu.Jisuan = 0;
            fu.Hangji[0].Sudu = 120;
            fu.Jisuan = 1;
            // The copy: 11.8·120²/800 = 212.4 → 212; the original keeps 80 km/h and 94.
            Assert.Equal(212.0, fu.Jieguo.Jisuancaogao);
            Assert.Equal((80.0, 80.0, 94.0), (c.Hangji[0].Sudu, c.Jieguo.Pingjunsudu, c.Jieguo.Jisuancaogao));
        }

        /// <summary>
        /// R, L1 = L2 = 20, circle 20 (the default YL), option 0, then 计算 as the control runs
        /// it after an R edit.
        /// </summary>
        private static Suoduanguipeizi Suoduan(double r)
        {
            Suoduanguipeizi s = Xiangmu<Suoduanguipeizi>();
            s.R = r;
            s.L1 = 20;
            s.L2 = 20;
            s.Setsuoduanguicangzu();
            s.Jisuan = 1;
            return s;
        }

        [Fact]
        public void Huanhexuanqu_cases_follow_the_cant_ramp()
        {
            // Ramp h/L in ‰: up to 1 general, up to 2 difficult. h 50: difficult at L 30 and 40
            // (1.67, 1.25), general from L 50.
            Huanhexuanqusuju s = new Huanhexuanqusuju();
            s.Jiakuennan();
            Assert.Equal(new double[] { 30, 40 }, s.Hangji.Select(h => h.L));
            s.Jiayiban();
            Assert.Equal(50, s.Hangji[0].L);
            // h 100: difficult from L 50 (2‰), general from L 100.
            s.H = 100;
            s.Jiakuennan();
            Assert.Equal(new double[] { 50, 60, 70, 80, 90 }, s.Hangji.Select(h => h.L));
        }

        [Fact]
        public void Suoduanguipeizi_places_the_shortened_rails()
        {
            Suoduanguipeizi s = Suoduan(600);
            Assert.Equal(new[] { "12.5-40", "25-80" }, s.Suoduanguicangzu.Select(x => x.Mingceng));
            // Step 12.5 + 10/1000 = 12.51. Entry: 1500/(2·600·20) = 0.0625·x² at 0 and 12.51 →
            // 0, 10; circle from 25.02 − 20 = 5.02: 25 + 1500·5.02/600 = 37.55 → 38, then
            // 17.53 → 69; exit: 100 − 0.0625·9.96² = 93.8 → 94. A rail is shortened (40 mm)
            // where the total runs more than 20 past the last one.
            Assert.Equal(new[] { "0", "0+12.51=12.51", "12.51+12.51-20=5.02", "5.02+12.51=17.53", "20-(17.53+12.51-20)=9.96" }, s.Hangji.Select(h => h.Juli));
            Assert.Equal(new[] { false, false, true, true, false }, s.Hangji.Select(h => h.Isfousuoduan));
            Assert.Equal(new double[] { 0, 0, 40, 80, 80 }, s.Hangji.Select(h => h.Sijisuoduan));
            Assert.Equal(new double[] { 0, 10, -2, -11, 14 }, s.Hangji.Select(h => h.Cuokai));
            // 1500·(20 + 20)/600 = 100 mm in all, 100/40 = 2.5 → 2 rails.
            Assert.Equal((2, 1, "计算成功"), (s.Gensu, s.Jisuan, s.Suoming));
            Assert.All(s.Hangji, h => Assert.Equal((40, 20), (h.Sijixiangcuo, h.Lilunxiangcuo)));
        }

        [Fact]
        public void Suoduanguipeizi_offsets_follow_the_chosen_rail_below_R500()
        {
            // R 300 offers 12.5-80 and 25-160; option 0 shortens by 80 mm, so the joints are
            // staggered 80 in all and 40 a side.
            Suoduanguipeizi s = Suoduan(300);
            Assert.Equal("12.5-80", s.Suoduanguicangzu[s.Suoduancangsuoyin].Mingceng);
            Assert.Equal(new double[] { 0, 0, 80, 160, 160 }, s.Hangji.Select(h => h.Sijisuoduan));
            Assert.All(s.Hangji, h => Assert.Equal((80, 40), (h.Sijixiangcuo, h.Lilunxiangcuo)));
        }

        [Fact]
        public void Suoduanguipeizi_exit_ends_at_HZ_on_whole_steps()
        {
            // Step 12.5 + 20/1000 = 12.52, and 80 + 153 + 80 = 313 = 25·12.52: 7 entry rows
            // (0 to 75.12), 12 circle rows (7.64 to 145.36), 6 exit rows (75.12 down to 12.52);
            // the next joint is HZ itself.
            Suoduanguipeizi s = Xiangmu<Suoduanguipeizi>();
            s.R = 800;
            s.L1 = 80;
            s.L2 = 80;
            s.YL = 153;
            s.Guifeng = 20;
            s.Setsuoduanguicangzu();
            s.Jisuan = 1;
            Assert.Equal((25, "25.04-12.52=12.52"), (s.Hangji.Count, s.Hangji[24].Juli));
            // Recomputed on the rows it has, as when undo brings the result back.
            s.Jisuaned();
            Assert.Equal((25, "25.04-12.52=12.52"), (s.Hangji.Count, s.Hangji[24].Juli));
        }

        [Fact]
        public void Suoduanguipeizi_undo_of_an_R_edit_restores_R_before_the_option()
        {
            // R 600, option 25-80 (index 1), 计算; then R 220, as SuoduanguipeiziC records it:
            // R, the option reset to 0 (R 220 offers only 12.5-120), the cleared rows, Jisuan 0.
            Suoduanguipeizi s = Xiangmu<Suoduanguipeizi>();
            s.R = 600;
            s.Setsuoduanguicangzu();
            s.Suoduancangsuoyin = 1;
            s.Jisuan = 1;
            string[] hangji = s.Hangji.Select(h => h.Juli).ToArray();
            // The control's undo callback rebuilds the option list when R is set back.
            Huanyuan hy = new Huanyuan(6, (qianjin, zi) =>
            {
                if (zi.Lei is Suoduanguipeizi && (string)(qianjin ? zi.Ming1 : zi.Ming2) == "R")
                {
                    s.Setsuoduanguicangzu();
                }
            });
            s.R = 220;
            hy.Kaisibaocuen();
            hy.Zi(s, "R");
            int suo = s.Suoduancangsuoyin;
            s.Setsuoduanguicangzu();
            hy.Zi(s, "Suoduancangsuoyin", 0, suo);
            s.Suoduancangsuoyin = 0;
            hy.Jiqingcubaocuen(s.Hangji);
            hy.Bu(s, "Jisuan", 0, s.Jisuan);
            hy.Jiesubaocuen();
            s.Jisuan = 0;

            hy.Houtui();
            Assert.Equal((600.0, 1, "25-80", 1), (s.R, s.Suoduancangsuoyin, s.Suoduanguicangzu[1].Mingceng, s.Jisuan));
            Assert.Equal(hangji, s.Hangji.Select(h => h.Juli));
            hy.Qianjin();
            Assert.Equal((220.0, 0, "12.5-120", 0), (s.R, s.Suoduancangsuoyin, s.Suoduanguicangzu[0].Mingceng, s.Jisuan));
            Assert.Empty(s.Hangji);
        }

        [Fact]
        public void Kongdatou_defaults()
        {
            Kongdatou k = Xiangmu<Kongdatou>();
            k.Isjisuan = true;
            // 25·(300 + (73 + 73)/2)/800 = 11.656; ± the gap 9.
            Assert.Equal(20.7, k.Kongtou);
            Assert.Equal(2.7, k.Datou);
            // Any input edit clears the result.
            k.Guifeng = 10;
            Assert.False(k.Isjisuan);
            Assert.Null(k.Kongtou);
            // The gap 轨缝设置 gives for 25 m laid at 40 °C, 2 mm, is taken: 11.656 ± 2.
            k.Guifeng = 2;
            k.Isjisuan = true;
            Assert.Equal((13.7, 9.7), (k.Kongtou.Value, k.Datou.Value));
        }

        [Fact]
        public void Quxianbanjingzengsi_both_ways()
        {
            Quxianbanjingzengsi b = Xiangmu<Quxianbanjingzengsi>();
            // Chord 20: R = 20²/(8·40)·1000 = 1250.
            b.Zengsi = 40;
            b.Isjisuan = true;
            Assert.Equal(1250, b.R);
            // f = 20²/(8·800)·1000 = 62.5.
            b.Xuanxiangsuoyin = 1;
            b.R = 800;
            b.Isjisuan = true;
            Assert.Equal(62.5, b.Zengsi);
        }

        [Fact]
        public void Quxianzuangwei_stations_and_kilometres()
        {
            Quxianzuangwei q = Xiangmu<Quxianzuangwei>();
            q.L1 = 40;
            q.L2 = 40;
            q.L = 200;
            // Method 0, ZH at station 1, chord 20 (stations every 10 m).
            q.Zi = 1;
            q.Isjisuan = true;
            Assert.Equal(11, q.QZ, 6);
            Assert.Equal(new double[] { 1, 3, 5, 17, 19, 21 }, new[] { q.ZHzw, q.ZYzw, q.HYzw, q.YHzw, q.YZzw, q.HZzw });
            // Method 1 from the centre (picker item 3) at 1.100 km.
            q.Jisuanfangsi = 1;
            q.Xuanxiangsuoyin = 3;
            q.Zi = 1.1;
            q.Isjisuan = true;
            Assert.Equal(new[] { 1.0, 1.02, 1.04, 1.16, 1.18, 1.2 }, new[] { q.ZH, q.ZY, q.HY, q.YH, q.YZ, q.HZ });
            Assert.Equal(1.1, q.Zongxinliceng, 6);
            // The same curve from YH (item 4) at 1.160 km.
            q.Xuanxiangsuoyin = 4;
            q.Zi = 1.16;
            q.Isjisuan = true;
            Assert.Equal((1.0, 1.2), (q.ZH, q.HZ));
        }

        [Fact]
        public void Quxianzuangwei_from_QZ_with_unequal_transitions()
        {
            // ZY = ZH + 15, YZ = ZH + 180 − 25: QZ, their middle, is L/2 + (L1 − L2)/4 = 85 m after ZH.
            Quxianzuangwei q = Xiangmu<Quxianzuangwei>();
            q.L1 = 30;
            q.L2 = 50;
            q.L = 180;
            q.Xuanxiangsuoyin = 3;
            q.Zi = 10;
            q.Isjisuan = true;
            Assert.Equal(10, q.QZ, 6);
            Assert.Equal(1.5, q.ZHzw, 3);
            q.Jisuanfangsi = 1;
            q.Zi = 2;
            q.Isjisuan = true;
            Assert.Equal(2, q.Zongxinliceng, 6);
            Assert.Equal(1.915, q.ZH, 6);
        }

        [Fact]
        public void Quxianquancang_length()
        {
            Quxianquancang q = Xiangmu<Quxianquancang>();
            q.L1 = 20;
            q.L2 = 20;
            q.R = 100;
            q.A = 90;
            q.Isjisuan = true;
            // (20 + 20)/2 + 100·π/2.
            Assert.Equal(177.08, q.L, 3);
            Assert.True(q.Isjisuan);
        }

        #endregion

        #region 钢轨、轨枕、无缝

        [Fact]
        public void Guifengsezi_gap()
        {
            // Length 25 and middle temperature 17.6 are the defaults; a0 = α·L·(t中间 − t当时) + ag/2.
            Guifengsezi g = Xiangmu<Guifengsezi>();
            g.Gangguicangdu = 12.5;
            g.Dangsiguiwen = 10;
            g.Isjisuan = true;
            // 0.0118·12.5·(17.6 − 10) + 18/2 = 10.12 → 10: laid cold, the gap is wider.
            Assert.Equal(10.0, g.Yuliuguifeng);
            g.Gangguicangdu = 25;
            g.Dangsiguiwen = 40;
            Assert.Null(g.Yuliuguifeng);
            g.Isjisuan = true;
            // 0.0118·25·(17.6 − 40) + 9 = 2.39 → 2: laid hot, narrower.
            Assert.Equal(2.0, g.Yuliuguifeng);
        }

        [Fact]
        public void Guiwen_middle_and_range()
        {
            Guiwen g = Xiangmu<Guiwen>();
            g.Zuigaoguiwen = 60;
            g.Zuidiguiwen = -20;
            g.Isjisuan = true;
            Assert.Equal(20.0, g.Zongjianguiwen);
            Assert.Equal(80.0, g.Guiwenca);
        }

        [Fact]
        public void Guizenpeizi_spacings()
        {
            // 50 kg, 25 m, Ⅲ型 (index 1, the default), 1760 a km (index 2, the default), as
            // GuizenpeiziW loads the table.
            Guizenpeizi g = Xiangmu<Guizenpeizi>();
            g.Gangguicangsuoyin = 0;
            g.Guizenjianjuzu = Guizen.Getjianjuzu("50", (Gangguicangleixing)g.Gangguicangsuoyin, g.Guizensuoyin);
            g.Isjisuan = true;
            // 1760·25/1000 = 44; c = C1 540; a = (25009 − 1080)/42 = 569.7 → 570;
            // b = (25009 − 540 − 41·570)/2 = 549.
            Assert.Equal(44.0, g.Gensu);
            Assert.Equal((570, 549, 540), (g.A.Value, g.B.Value, g.C.Value));
            // 无缝线路 at 1760 a km: 25000/44 = 568.2 → 568, no b or c.
            g.Ispotongxianlu = false;
            g.Qianmigensusuoyin = 1;
            g.Isjisuan = true;
            Assert.Equal(44.0, g.Gensu);
            Assert.Equal(568, g.A);
            Assert.Null(g.B);
            Assert.Null(g.C);
        }

        [Fact]
        public void Yuliuguifeng_gaps_for_long_and_standard_rails()
        {
            // Section 77.45, 25 m, joint 460 and track 91 resistance are the defaults.
            Yuliuguifeng y = Xiangmu<Yuliuguifeng>();
            y.Zuigaoguiwen = 60;
            y.Zuidiguiwen = -20;
            y.Suodingguiwen = 30;
            y.Isjisuan = true;
            Assert.True(y.Isjisuan);
            // 77.45·250 = 19362.5 a degree: ·30, ·50.
            Assert.Equal((30.0, 50.0, 580875.0, 968125.0), (y.Sengwen.Value, y.Jiangwen.Value, y.Yali.Value, y.Lali.Value));
            // Long rail: 120875²/2.960e10 + 0.492 = 0.99 → 1.0; 18 − (8.722 + 3.468) = 5.8.
            Assert.Equal((1.0, 5.8, 3.4), (y.Cangfanwei.Xiao, y.Cangfanwei.Da, y.Cangfeng.Value));
            // Standard rail: 2·0.492 → 1.0; 18 − 2·3.468 = 11.06 → 11.1; (1.0 + 11.1)/2 is the
            // double just below 6.05, so 6.0.
            Assert.Equal((1.0, 11.1, 6.0), (y.Biaofanwei.Xiao, y.Biaofanwei.Da, y.Biaofeng.Value));
        }

        [Fact]
        public void Wenduli_force_and_stress()
        {
            Wenduli w = Xiangmu<Wenduli>();
            w.Wenduca = 30;
            w.Isjisuan = true;
            // 0.248·30·77.45 and 30·2.48.
            Assert.Equal(576.228, w.Wendulizi.Value, 6);
            Assert.Equal(74.4, w.Wenduyingli.Value, 6);
        }

        #endregion

        #region 道岔

        [Fact]
        public void Ziju_defaults_and_the_K_row()
        {
            Ziju z = Xiangmu<Ziju>();
            z.Jisuan = 1;
            // Y = 144 + 37.403·i + 6.047·i² (R + S/2000 = 330.7175), rounded; row 11 (1287)
            // passes S − 200 = 1235 and is dropped.
            Assert.Equal(Enumerable.Range(0, 11).Select(i => (double)i), z.Hangji.Select(h => h.Bianhao));
            Assert.Equal(new double[] { 144, 187, 243, 311, 390, 482, 586, 702, 830, 970, 1123 }, z.Hangji.Select(h => h.Y));
            Assert.Equal((144.0, 37.4, 6.0), (z.Hangji[1].a.Value, z.Hangji[1].b.Value, z.Hangji[1].c.Value));
            // K 1200 on a type-3 curve with N 12: one row between 11 and 12 at 1435 − 1200/12.
            z.Jisuan = 0;
            z.K = 1200;
            z.Jiaodusuoyin = 3;
            z.Jisuan = 1;
            Assert.Equal(12, z.Hangji.Count);
            Assert.Equal((11.5, 1335.0), (z.Hangji[11].Bianhao, z.Hangji[11].Y));
            // The straight length divides the unbalanced cant, so 0 is refused and the table
            // still computes.
            z.Jisuan = 0;
            z.L0 = 0;
            z.Jisuan = 1;
            Assert.Equal((7700.0, 12), (z.L0, z.Hangji.Count));
        }

        [Fact]
        public void Ziju_calculation_notifies_Jisuan_for_the_result_view()
        {
            Ziju z = Xiangmu<Ziju>();
            z.L0 = 10000;
            z.H = 500;
            z.Cl = 1.5;
            z.U = 100;
            z.S = 1000;
            z.R = 500;
            List<string> gengxin = new List<string>();
            z.PropertyChanged += (o, e) => gengxin.Add(e.PropertyName);
            z.Jisuan = 1;
            // Y = 105 + 15·i + 2.2478·i² (R + S/2000 = 500.5): row 14 is 756, row 15 (836) passes
            // S − 200 = 800 and is dropped.
            Assert.Equal(15, z.Hangji.Count);
            Assert.Equal(756, z.Hangji[14].Y);
            Assert.Contains("Jisuan", gengxin);
        }

        [Fact]
        public void Fudaiziju_curve_and_table()
        {
            Fudaiziju f = Xiangmu<Fudaiziju>();
            f.R = 350;
            f.Ca = 4.763611;
            f.Jisuan = 1;
            // E 5, N 12: C1 = 5·289/24, T = 350·tan(Ca/2), Sd = 1500·π·Ca/180, L = arc + Sd/2000,
            // Zixian1cang = C1 − T, C0 = 60, Bc0 = 350.7175·sin Ca, G0 = C0 + T − Bc0.
            Assert.Equal(new[] { 60.208, 14.558, 14.558, 125, 29.162, 45.65, 60, 29.125, 45.433 },
                new[] { f.C1, f.T1, f.T2, f.Sd, f.L, f.Zixian1cang, f.C0, f.Bc0, f.G0 });
            Assert.Equal(new[] { 0.04565, 0.074812, 0.060231, 4.763611 }, new[] { f.ZY, f.YZ, f.Zongxinliceng, f.A });
            // Bc0 in steps of 4: 0..6, then 7 + 1.125/4; Zj = (5 − 16/700·n²)·1000.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7.281 }, f.Hangji.Select(h => h.Bianhao));
            Assert.Equal(new double[] { 5000, 4977, 4909, 4794, 4634, 4429, 4177, 3788 }, f.Hangji.Select(h => h.Zj));
            Assert.Equal(new[] { 45.433, 49.433, 53.433, 57.433, 61.433, 65.433, 69.433, 74.558 }, f.Hangji.Select(h => h.Z));
            Assert.Equal("计算成功", f.Suoming);
            // The chosen branch line is saved and loaded.
            f.Zixiansuoyin = 1;
            MemoryStream m = new MemoryStream();
            f.Xulie(new Writer(m));
            m.Position = 0;
            Fudaiziju du = Xiangmu<Fudaiziju>();
            du.Fanxulie(new Reader(m));
            Assert.Equal((1, 8), (du.Zixiansuoyin, du.Hangji.Count));
        }

        [Fact]
        public void Fudaiziju_curve_lengths_share_l_minus_h_by_the_row_weights()
        {
            Fudaiziju f = Xiangmu<Fudaiziju>();
            f.R = 350;
            f.Ca = 4.763611;
            f.Jisuan = 1;
            // Rows 0..7 (the last fractional): weights 0+1+…+7 = 28, vza = (L − Bc0)/28 =
            // 0.036428/28 = 0.0013010. Rows 7..2 take 1..6·vza = 0.001, 0.003, 0.004, 0.005,
            // 0.007, 0.008 (sum 0.028); row 1 the rest, 0.008428. Each whole row adds z 4:
            // Q1 = 45.650325 + 4.008 = 49.658, Q2 = Q1 + 4.008 = 53.666.
            Assert.Equal(new[] { 49.658, 53.666 }, new[] { f.Hangji[1].Q, f.Hangji[2].Q });
        }

        [Fact]
        public void Fudailaseng_offsets()
        {
            Fudailaseng f = Xiangmu<Fudailaseng>();
            f.C = 20;
            f.Jisuan = 1;
            // X = 150/(6·500), T = 350·X; f = 20²/(8·350)·1000 = 142.857 at the middle, h = f/16.
            Assert.Equal((0.05, 17.5), (f.X, f.T));
            Assert.Equal(new[] { 0, 2.5, 5, 7.5, 10, 12.5, 15, 17.5, 20 }, f.Hangji.Select(h => h.Leiji));
            Assert.Equal(new[] { 0, 62.5, 107.143, 133.929, 142.857, 133.929, 107.143, 62.5, 0 }, f.Hangji.Select(h => Math.Round(h.Zj, 3)));
        }

        [Fact]
        public void Cahoucazenziju_offsets()
        {
            Cahoucazenziju c = Xiangmu<Cahoucazenziju>();
            Huanyuan hy = new Huanyuan(10);
            // Two rows entered through the grid's new row, each 0.6 on; Zcb 2.712 and N 12 are
            // the defaults.
            for (int i = 0; i < 2; i++)
            {
                Cahoucazenzijuhang h = new Cahoucazenzijuhang();
                c.Hangji.Add(h);
                c.Hangjixinhang(hy, h);
                h.Jiange = 0.6;
            }
            c.Jisuan = 1;
            Assert.Equal(new double[] { 1, 2 }, c.Hangji.Select(h => h.Bianhao));
            Assert.Equal(new[] { 3.312, 3.912 }, c.Hangji.Select(h => Math.Round(h.Leiji, 3)));
            Assert.Equal(new double[] { 276, 326 }, c.Hangji.Select(h => Math.Round(h.Zj, 3)));
        }

        [Fact]
        public void Daocagenghuan_defaults()
        {
            // 9 → 12 turnout, E 5, R 350, angle 4.763611.
            Daocagenghuan d = Xiangmu<Daocagenghuan>();
            d.Jisuan = 1;
            // S = 5·12 − 5·9; Q = S + 16.853 − 13.839; Hz = S − (19.962 − 15.009);
            // Hq = 5·289/24 − 5·163/18 − 4.953; Qs = 26.18·Ca; K = π·350·Ca/180, ± Qs/2000;
            // Ss, Xx = C1 − 19.962 − 350·tan(Ca/2) + Ks, Kx.
            Assert.Equal(new[] { 15, 18.014, 10.047, 9.978, 124.711, 29.099, 29.162, 29.037, 54.850, 54.725 },
                new[] { d.S, d.Q, d.Hz, d.Hq, d.Qs, d.K, d.Ks, d.Kx, d.Ss, d.Xx }.Select(v => Math.Round(v, 3)));
            Assert.Equal("计算成功", d.Suoming);
        }

        #endregion

        #region 规则

        [Fact]
        public void Inputs_outside_their_limits_are_refused()
        {
            Caogao c = Xiangmu<Caogao>();
            c.Sudu = 401;
            c.Hangji[0].Sudu = -1;
            Assert.Equal((100.0, 5.0), (c.Sudu, c.Hangji[0].Sudu));
            Kongdatou k = Xiangmu<Kongdatou>();
            k.Quxianbanjing = 99;
            k.Guifeng = 19;
            Assert.Equal((800.0, 9.0), (k.Quxianbanjing, k.Guifeng));
            Fudailaseng f = Xiangmu<Fudailaseng>();
            f.N = 7;
            Assert.Equal(8, f.N);
            Guiwen g = Xiangmu<Guiwen>();
            g.Zuigaoguiwen = 81;
            Assert.Equal(0, g.Zuigaoguiwen);
            Quxianbanjingzengsi b = Xiangmu<Quxianbanjingzengsi>();
            b.Xiancang = 0;
            Assert.Equal(20, b.Xiancang);
            Zengsiculi z = Xiangmu<Zengsiculi>();
            z.Cisu = -1;
            Assert.Equal(2, z.Cisu);
        }

        [Fact]
        public void Results_outside_their_limits_are_not_given()
        {
            // Versine 1 on a 20 m chord gives R 50000 > 25000.
            Quxianbanjingzengsi b = Xiangmu<Quxianbanjingzengsi>();
            b.Zengsi = 1;
            b.Isjisuan = true;
            Assert.False(b.Isjisuan);
            Assert.Equal(1000, b.R);
            // A 5° curve of R 100 without transitions is 8.7 m, under 20.
            Quxianquancang q = Xiangmu<Quxianquancang>();
            q.R = 100;
            q.A = 5;
            q.Isjisuan = true;
            Assert.False(q.Isjisuan);
            Assert.Equal(20, q.L);
            // Laid at 60 the gap would be 0.0118·25·(17.6 − 60) + 9 = −3.5 < 0.
            Guifengsezi g = Xiangmu<Guifengsezi>();
            g.Dangsiguiwen = 60;
            g.Isjisuan = true;
            Assert.False(g.Isjisuan);
            Assert.Null(g.Yuliuguifeng);
            // Locked at 0 the long-rail range starts at 21.6, past 18: nothing is shown.
            Yuliuguifeng y = Xiangmu<Yuliuguifeng>();
            y.Zuigaoguiwen = 60;
            y.Zuidiguiwen = -20;
            y.Isjisuan = true;
            Assert.False(y.Isjisuan);
            Assert.Null(y.Sengwen);
            Assert.Null(y.Cangfeng);
            // A 1° turnout curve of R 350 is 6.1 m long.
            Fudaiziju f = Xiangmu<Fudaiziju>();
            f.R = 350;
            f.Ca = 1;
            f.Jisuan = 1;
            Assert.Equal((0, "计算失败"), (f.Jisuan, f.Suoming));
            Assert.Empty(f.Hangji);
        }

        [Fact]
        public void Undo_of_an_edit_recalculates_on_the_restored_input()
        {
            // CaogaoC's steps: 计算; an edit of the row speed (recorded, Jisuan reset); 计算.
            Huanyuan hy = new Huanyuan(10);
            Caogao c = Caogao800();
            hy.Kaisibaocuen();
            hy.Bu(c, "Jisuan", 1, c.Jisuan);
            hy.Jiesubaocuen();
            c.Jisuan = 1;

            hy.Kaisibaocuen();
            hy.Zi(c.Hangji[0], "Sudu", 120d, c.Hangji[0].Sudu);
            c.Hangji[0].Sudu = 120;
            hy.Bu(c, "Jisuan", 0, c.Jisuan);
            string zuangtai = c.Caogaozuangtai;
            c.Jisuan = 0;
            hy.Zi(c, "Caogaozuangtai", c.Caogaozuangtai, zuangtai);
            hy.Jiesubaocuen();

            hy.Kaisibaocuen();
            hy.Bu(c, "Jisuan", 1, c.Jisuan);
            hy.Jiesubaocuen();
            c.Jisuan = 1;
            // 11.8·120²/800 = 212.4: capped at 125.
            Assert.Equal(125, c.H);

            hy.Houtui();
            Assert.Equal((0, "编辑"), (c.Jisuan, c.Suoming));
            // Undoing the edit restores 80 km/h, then Jisuan 1 recalculates on it.
            hy.Houtui();
            Assert.Equal(80, c.Hangji[0].Sudu);
            Assert.Equal((1, 95.0, 95), (c.Jisuan, c.H, c.Caogaoxuanqu));
            hy.Qianjin();
            Assert.Equal((120.0, 0, "编辑"), (c.Hangji[0].Sudu, c.Jisuan, c.Suoming));
        }

        [Fact]
        public void Saved_and_loaded_it_keeps_the_options_and_rows()
        {
            Suoduanguipeizi s = Suoduan(600);
            Suoduanguipeizi du = Ceshi.Wangfan(s);
            Assert.Equal((600.0, 20.0, 20.0, 0, 12.5), (du.R, du.L1, du.L2, du.Suoduancangsuoyin, du.Biaozuencang));
            Assert.Equal(new[] { "12.5-40", "25-80" }, du.Suoduanguicangzu.Select(x => x.Mingceng));
            Assert.Equal(s.Hangji.Select(h => (h.Bianhao, h.Juli, h.Isfousuoduan, h.Sijisuoduan, h.Cuokai, h.Jisi ?? "", h.Lilunxiangcuo)),
                du.Hangji.Select(h => (h.Bianhao, h.Juli, h.Isfousuoduan, h.Sijisuoduan, h.Cuokai, h.Jisi, h.Lilunxiangcuo)));
            Assert.Equal((2, 1, "计算成功"), (du.Gensu, du.Jisuan, du.Suoming));
            // A loaded row keeps its stagger 40: ticking and unticking 直线 gives 40/2 again.
            du.Hangji[1].Iszixian = true;
            du.Hangji[1].Iszixian = false;
            Assert.Equal(20, du.Hangji[1].Lilunxiangcuo);
        }

        #endregion
    }
}

using System;
using System.Linq;
using Lys.Xuliehuas;
using Torsaro.Xianlus.Quxians;
using Wpfs;
using Wpfs.Huanyuans;
using Xunit;

namespace Luying.Tests
{
    /// <summary>
    /// 曲线渐伸 (catalog Xlks): by default R 800, L1 = L2 = 60, deflection 10°, centre 1.300 km,
    /// 14 rows from 1.150 km every 25 m, one set-up at the first row.
    /// </summary>
    public class JiansenTests
    {
        internal static Jiansen Xinjian(double r = 800, double a = 10, int shu = 14, double qi = 1.150)
        {
            Jiansen j = (Jiansen)Xuliehua.Toobject(Xuliehua.ToTypeAssembly(typeof(Jiansen)));
            j.zuangtai = Ceshi.Zuangtai();
            for (int i = 0; i < shu; i++)
            {
                j.Hangji.Add(new Jiansenhang { Liceng = Math.Round(qi + 0.025 * i, 3), Zijing = i == 0 ? 1 : 0 });
            }
            // The design (mode 1) gives each row the angle it would read from the set-up.
            j.R = r;
            j.L1 = 60;
            j.L2 = 60;
            j.A = a;
            j.L = 60 + r * a * Math.PI / 180;
            j.Zongxinliceng = 1.3;
            j.Jisuanfangsisuoyin = 1;
            j.Jisuaned(false);
            // The last row reads the full deflection.
            j.Hangji[shu - 1].A = a;
            return j;
        }

        [Fact]
        public void Measured_angles_give_the_key_points()
        {
            Jiansen j = Xinjian();
            j.Jisuanfangsisuoyin = 0;
            j.Jisuaned(false);
            Assert.Equal((1, "计算成功"), (j.Jisuan, j.Suoming));
            Assert.Equal(new[] { 1.200187, 1.260187, 1.339813, 1.399813 }, new[] { j.ZH, j.HY, j.YH, j.HZ });
            Assert.Equal((199.626, 1.3, 10.0), (j.L, j.Zongxinliceng, j.A));
            Assert.Equal("HY1.260187", j.Hangji[4].Beizu);
            Assert.Equal(-26180, j.Hangji[13].Bj);
            // State 1 set as undo sets it recalculates. R 2000 gives a 349 m circle, whose ZH
            // (about 1.096) lies before the first station, 1.150: the calculation fails.
            j.R = 2000;
            j.Jisuan = 0;
            j.Jisuan = 1;
            Assert.Equal((4, "计算失败"), (j.Jisuan, j.Suoming));
        }

        /// <summary>
        /// Mode 3 (search) over R 700/900 and transitions 40/80 on both sides.
        /// </summary>
        static void Sousuo(Jiansen j)
        {
            j.Jisuanfangsisuoyin = 3;
            j.Banjingfanwei = new FanweiD(700, 900);
            j.Huanhe1fanwei = new FanweiD(40, 80);
            j.Huanhe2fanwei = new FanweiD(40, 80);
            j.Xianlusuoyin = 1;
        }

        [Fact]
        public void Search_finds_radius_and_transitions()
        {
            // Rows 0.950 to 1.675 km hold the curve: half of 60 + 800.125 * 40° in rad (558.6 m)
            // is 309.3 m either side of 1.300.
            Jiansen j = Xinjian(800.125, 40, 30, 0.950);
            Sousuo(j);
            j.Jisuaned(true);
            // The rows are made from R 800.125. The grid (step 0.25) alone ends on 800 or 800.25;
            // the ±2 m pass (step 0.0025) ends near 800.125, within the play left by comparing
            // offsets in whole millimetres.
            Assert.Equal((60.0, 60.0), (j.L1, j.L2));
            Assert.InRange(j.R, 800.105, 800.145);
        }

        [Fact]
        public void Search_checks_only_the_chosen_straight_line()
        {
            // 直线1 (ZH less the first row, 1.150) is at most 10 m only when R × 0.1745 / 2 + L1 / 2
            // (10° in rad) reaches 140 m: R ≥ 1146 even with L1 80, so nothing in 700/900 fits.
            Jiansen j = Xinjian();
            Sousuo(j);
            j.Zixian1fanwei = new FanweiD(0, 10);
            j.Zixiansuoyin = 1;
            j.Jisuaned(true);
            Assert.Equal((4, "计算失败", 800.0), (j.Jisuan, j.Suoming, j.R));
            j.Zixiansuoyin = 2;
            j.Jisuaned(true);
            Assert.Equal((1, "计算成功", 800.0), (j.Jisuan, j.Suoming, j.R));
        }

        [Fact]
        public void Set_up_cell_confirmed_unchanged_records_nothing()
        {
            Jiansenhang h = new Jiansenhang { Zijing = 1 };
            h.Zijing = 1;
            Assert.False(Huanyuan.Getgengxin());
        }

        [Fact]
        public void Saved_and_loaded_keeps_rows_and_results()
        {
            Jiansen j = Xinjian();
            j.Jisuanfangsisuoyin = 0;
            j.Jisuaned(false);
            Assert.Null(j.Hangji[0].Beizu);
            Jiansen du = Ceshi.Wangfan(j);
            Assert.Equal(j.Hangji.Select(h => (h.Liceng, h.A, h.Ej, h.Beizu ?? "")), du.Hangji.Select(h => (h.Liceng, h.A, h.Ej, h.Beizu)));
            Assert.Equal((j.ZH, j.HZ, j.L, j.Jisuan, j.Suoming), (du.ZH, du.HZ, du.L, du.Jisuan, du.Suoming));
        }
    }
}

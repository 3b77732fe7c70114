/*
 * Checks the 线路 catalog's static tables and a few calculation items. Each dialog's row type is
 * built through Xuliehua from its type string and must implement IGetcuangti. The shared tables
 * are then read and compared with fixed rows or with the formulas every row obeys. Other tests
 * save items with Writer on a MemoryStream, rewind it to 0 and load with Reader. Undo is driven as
 * Kaisibaocuen, Zi, Jiesubaocuen, then Houtui. EnhancementSet results are read only after
 * RefreshCore has run on the edited Request.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Resources;
using Lys.Jiekou;
using Lys.Xuliehuas;
using Torsaro.Xianlus.Daocas;
using Torsaro.Xianlus.Daocuangs;
using Torsaro.Xianlus.Gangguis;
using Torsaro.Xianlus.Guizens;
using Torsaro.Xianlus.Lingpeis;
using Torsaro.Xianlus.Quxians;
using Torsaro.Xianlus.Xunjians;
using Wpfs;
using Wpfs.Huanyuans;
using Xunit;

namespace Luying.Tests
{
    /// <summary>
    /// The 线路 catalog's eight dialogs show static tables; the items are created by type name as
    /// the shell does, then the tables their windows bind are read.
    /// </summary>
    public class XlsTests
    {
        /// <summary>
        /// Creates T the way the shell does: ToTypeAssembly turns the type into a string, Toobject
        /// builds an instance from it, and the cast fails the test with InvalidCastException if the
        /// result is another type.
        /// </summary>
        private static T Xiang<T>()
        {
            return (T)Xuliehua.Toobject(Xuliehua.ToTypeAssembly(typeof(T)));
        }

        [Fact]
        public void Turnout_and_rail_size_tables()
        {
            Assert.IsAssignableFrom<IGetcuangti>(Xiang<Daocacicuen>());
            // Specs[3] is the fourth row of the turnout table, pinned here value by value.
            Daocacicuen d = Daoca.Specs[3];
            Assert.Equal((12, 50, "混", 13000), (d.Xinghao, d.Ganggui, d.Zenxingzi, d.Jiancang));
            Assert.Equal((15392, 21208), (d.Qiancang, d.Houcang));
            // The precision argument rounds both values to six decimals. 4.763611 lies within the
            // one-second tolerance of atan(1/12) that the next test applies to every row.
            Assert.Equal(4.763611, d.Zecajiao, 6);

            Assert.IsAssignableFrom<IGetcuangti>(Xiang<Gangguicicuen>());
            // Single throws unless exactly one row has Xinghao 60, so a duplicate or missing 60 kg
            // row fails here.
            Gangguicicuen g = Ganggui.Cicuenzu.Single(x => x.Xinghao == 60);
            // Rounding to two decimals lets stored values such as 16.5 and 77.45 compare exactly.
            // The last two give 60.64 / 77.45 ≈ 0.783, inside the density band checked below.
            Assert.Equal(new[] { 176, 150, 73, 48, 94, 30, 16.5, 77.45, 60.64 },
                new[] { g.Height, g.Dikuan, g.Toukuan, g.Tougao, g.WebHeight, g.Digao, g.WebThickness, g.Mianji, g.Zongliang }.Select(v => System.Math.Round(v, 2)));
        }

        [Fact]
        public void Table_rows_follow_the_rules_of_their_tables()
        {
            // Frog angle of an N号 turnout is atan(1/N) in degrees, given to the second (30号: 1°54′33″).
            foreach (Daocacicuen d in Daoca.Specs)
                Assert.Equal(System.Math.Atan(1.0 / d.Xinghao) * 180 / System.Math.PI, d.Zecajiao, 1.0 / 3600);
            // Mass per metre over area is the steel's density, about 0.785 (kg/m per cm²).
            foreach (Gangguicicuen g in Ganggui.Cicuenzu)
                Assert.InRange(g.Zongliang / g.Mianji, 0.78, 0.80);
            // Along one rail, c + 2b + (n - 3)a is the rail length (n / sleepers a km) + 8 mm, ±1.
            foreach (string ganggui in new[] { "50kg", "43kg" })
                foreach (Gangguicangleixing cang in new[] { Gangguicangleixing.Cang125, Gangguicangleixing.Cang250 })
                    foreach (Guizenjianju j in Guizen.Getjianjuzu(ganggui, cang, 0))
                    {
                        // Integer arithmetic truncates. For a 25 m table at 1600 a km with 40
                        // sleepers, 40·1000000/1600 = 25000 mm, so the spacing sum must be 25007
                        // to 25009.
                        int cangdu = j.Meijiegensu * 1000000 / j.Meiqianmigensu;
                        Assert.InRange(j.C + 2 * j.B + (j.Meijiegensu - 3) * j.A - cangdu, 7, 9);
                        // Rows whose A1 is int.MinValue are skipped, so the second spacing set is
                        // checked only where a row has one.
                        if (j.A1 != int.MinValue)
                            Assert.InRange(j.C1 + 2 * j.B1 + (j.Meijiegensu - 3) * j.A1 - cangdu, 7, 9);
                    }
        }

        [Fact]
        public void Rail_profile_images_are_resources_at_the_windows_path()
        {
            Assert.IsAssignableFrom<IGetcuangti>(Xiang<Gangguiduanmiantu>());
            // If no resource has this name the stream is null and the ResourceReader constructor
            // throws, failing the test.
            using (Stream s = typeof(Ganggui).Assembly.GetManifestResourceStream("Xianlu.g.resources"))
            {
                // Reads every key in the compiled resource set; the values are not loaded.
                var ming = new ResourceReader(s).Cast<DictionaryEntry>().Select(e => (string)e.Key).ToList();
                foreach (int n in new[] { 43, 50, 60, 75 })
                {
                    // Resource keys are the escaped, lower-case paths the pack URI resolves to.
                    string lujing = string.Join("/", new[] { "钢轨", "钢轨断面", "P" + n + ".png" }.Select(System.Uri.EscapeDataString));
                    // ToLowerInvariant also lowers the hex digits of the percent escapes, so the
                    // path matches the lower-case keys.
                    Assert.Contains(lujing.ToLowerInvariant(), ming);
                }
            }
        }

        [Fact]
        public void Sleeper_spacing_fastener_and_resistance_tables()
        {
            Assert.IsAssignableFrom<IGetcuangti>(Xiang<Guizenjianju>());
            // Option 1 of the 50 kg, 12.5 m table has four rows; only the first row's spacings are
            // pinned.
            Guizenjianju[] zu = Guizen.Getjianjuzu("50kg", Gangguicangleixing.Cang125, 1);
            Assert.Equal(4, zu.Length);
            Assert.Equal((640, 440, 540, 635), (zu[0].A, zu[0].C, zu[0].C1, zu[0].A1));
            // The 25 m table: 40 sleepers a rail at 1600 a km.
            Assert.Equal(40, Guizen.Getjianjuzu("50kg", Gangguicangleixing.Cang250, 1)[0].Meijiegensu);

            Assert.IsAssignableFrom<IGetcuangti>(Xiang<FastenerAssembly>());
            // The first fastener plate row: 50 kg rail with gauge 0 and side adjustments 10, 6, 6,
            // 10.
            FastenerAssembly f = FastenerCatalog.PlateSpecs[0];
            Assert.Equal((50, 0, 10, 6, 6, 10), (f.Ganggui, f.Gauge, f.LeftOuter, f.LeftInner, f.RightInner, f.RightOuter));

            Assert.IsAssignableFrom<IGetcuangti>(Xiang<Jietouzuli>());
            Jietouzuli j = Jietouzuli.Joints[1];
            Assert.Equal("50kg/m钢轨10.9级∅24螺栓", j.Ming);
            Assert.Equal((150, 490, double.MinValue), (j.Strength300, j.Strength900, j.Strength1000));
            // Only the number of turnout groups is checked, not their contents.
            Assert.Equal(6, Daocuang.Groups.Length);
        }

        [Fact]
        public void Shortened_rail_and_regional_rail_temperature_tables()
        {
            Assert.IsAssignableFrom<IGetcuangti>(Xiang<Suoduangui>());
            // Cangdu 24.84 is the 25 m standard length less the 160 mm shortening. Biaozuencang is
            // rounded to three places before it is compared with 25.0.
            Suoduangui s = Ganggui.Suoduangui250zu.Single(x => x.Mingceng == "25-160");
            Assert.Equal((24.84, 160, 25.0), (s.Cangdu, s.Suoduanliang, System.Math.Round(s.Biaozuencang, 3)));

            Assert.IsAssignableFrom<IGetcuangti>(Xiang<Diquguiwen>());
            Diquguiwen b = Ganggui.Regions.Single(x => x.Diqu == "北京");
            // The middle temperature is the mean of the extremes: (62.6 − 27.4) / 2 = 17.6.
            Assert.Equal((62.6, -27.4, 17.6), (b.Zuigaoguiwen, b.Zuidiguiwen, b.Zongjianguiwen));
        }

        [Fact]
        public void Key_points_from_versine_sums()
        {
            Quxianfanwei q = new Quxianfanwei { L1 = 60, L2 = 60, Jiange = 10, Zengsi = 50, Zongxinliceng = 10.0 };
            // Stations step one per Jiange of 10 m. ZH, 130 m (half of L 260) before the centre at
            // 10.0 km, is 13 stations before QZ 20, so it lands at 7 and HZ at 33.
            q.CalculateLinePositions(20000, 1000, 1);
            Assert.Equal(20, q.QZ);
            // ZY at 9.90 is 30 m, half of L1, past ZH, and HY at 9.93 is the full 60 m past it. YZ
            // and HZ mirror them after the centre.
            Assert.Equal(new[] { 9.87, 9.90, 9.93, 10.07, 10.10, 10.13 }, new[] { q.ZH, q.ZY, q.HY, q.YH, q.YZ, q.HZ }.Select(v => System.Math.Round(v, 2)));
            // YL is L less both transitions: 260 − 60 − 60 = 140.
            Assert.Equal(140, q.YL, 6);
            Assert.Equal(260, q.L, 6);
            Assert.Equal((7.0, 10.0, 30.0, 33.0), (q.ZHzw, q.ZYzw, q.YZzw, q.HZzw));
        }

        [Fact]
        public void Curve_chain_round_trip_keeps_radius_and_angle()
        {
            Quxianfanwei q = new Quxianfanwei { R = 800, L1 = 60, A = 10.5, Qisibianhao = 3, Xianlusuoyin = 1, Zongxinliceng = 1.3 };
            MemoryStream m = new MemoryStream();
            q.Xulie(new Writer(m));
            m.Position = 0;
            Quxianfanwei du = new Quxianfanwei();
            du.Fanxulie(new Reader(m));
            Assert.Equal((800.0, 60.0, 10.5, 3, 1, 1.3), (du.R, du.L1, du.A, du.Qisibianhao, du.Xianlusuoyin, du.Zongxinliceng));
            // The position reaching the length shows Fanxulie reads exactly the bytes Xulie wrote,
            // no more and no fewer.
            Assert.Equal(m.Length, m.Position);
        }

        [Fact]
        public void Angle_refuses_the_unparsed_marker_and_accepts_later_values()
        {
            Quxiancansu q = new Quxiancansu { A = 10 };
            // The setter ignores double.MinValue and keeps 10, while an ordinary value such as 5
            // is taken.
            q.A = double.MinValue;
            Assert.Equal(10, q.A);
            q.A = 5;
            Assert.Equal(5, q.A);
        }

        [Fact]
        public void Tolerance_lookup_and_a_loaded_set_leaves_the_table_alone()
        {
            Zengsiwuca w = Zengsibiaozuen.Cazao(120, 300, Xian.Zengdaofa, MaintenanceCategory.Inspection);
            Assert.Equal((5.0, 10.0, 10.0, 15.0), (w.Huanhe, w.Yuanqu, w.Xianglinca, w.Daxiaoca));
            // An edit of the looked-up values leaves the table row alone.
            w.Huanhe = 9;
            // A fresh lookup still gives 5, so Cazao returns a separate object each time, not the
            // table row itself.
            Assert.Equal(5.0, Zengsibiaozuen.Cazao(120, 300, Xian.Zengdaofa, MaintenanceCategory.Inspection).Huanhe);

            EnhancementSet s = new EnhancementSet();
            // A new set starts from 3, 6, 6, 9 before any refresh.
            Assert.Equal((3.0, 6.0, 6.0, 9.0), (s.Wuca.Huanhe, s.Wuca.Yuanqu, s.Wuca.Xianglinca, s.Wuca.Daxiaoca));
            s.Request.Sudu = 250;
            s.RefreshCore();
            MemoryStream m = new MemoryStream();
            s.Xulie(new Writer(m));
            m.Position = 0;
            EnhancementSet du = new EnhancementSet();
            du.Fanxulie(new Reader(m));
            // The loaded set shows the 250 km/h values that were saved, without RefreshCore being
            // called on it.
            Assert.Equal((2.0, 3.0, 4.0, 5.0), (du.Wuca.Huanhe, du.Wuca.Yuanqu, du.Wuca.Xianglinca, du.Wuca.Daxiaoca));
            Zengsiwuca b = Zengsibiaozuen.Cazao(120, 800, 0, 0);
            // The 120 km/h, R 800 row still reads 3, 6, 6, 9 after the load, so Fanxulie wrote
            // nothing back into the shared table.
            Assert.Equal((3.0, 6.0, 6.0, 9.0), (b.Huanhe, b.Yuanqu, b.Xianglinca, b.Daxiaoca));
        }

        [Fact]
        public void Side_line_limits_keep_their_values_when_copied_loaded_and_undone()
        {
            Caoxiancicuen c = new Caoxiancicuen(new Fanweibaibei(-2, 3), 4, 4, 4, 4, 2, 1) { Jianguiju = new Fanweibaibei(-1, 1) };
            // Get gives a copy whose Jianguiju is a separate object holding the same −1 to 1
            // range.
            Caoxiancicuen fu = (Caoxiancicuen)c.Get();
            Assert.Equal((-1f, 1f), (fu.Jianguiju.Xiao, fu.Jianguiju.Da));
            Assert.NotSame(c.Jianguiju, fu.Jianguiju);
            // Limits saved without a reduced gauge, loaded into the set that has one.
            MemoryStream m = new MemoryStream();
            new Caoxiancicuen(new Fanweibaibei(-2, 3), 4, 4, 4, 4, 2, 1).Xulie(new Writer(m));
            m.Position = 0;
            c.Fanxulie(new Reader(m));
            // Loading data saved without a reduced gauge clears the one the set already had,
            // instead of keeping it.
            Assert.Null(c.Jianguiju);
            // 轨边 1 → 2, undone: 1 again.
            Huanyuan hy = new Huanyuan(5);
            hy.Kaisibaocuen();
            // The property changes before Zi records it inside the Kaisibaocuen/Jiesubaocuen pair.
            // Houtui then brings back 1.
            c.Guibian = 2;
            hy.Zi(c, "Guibian");
            hy.Jiesubaocuen();
            hy.Houtui();
            Assert.Equal(1f, c.Guibian);
        }

        [Fact]
        public void Radius_or_speed_between_bands_takes_the_band_above()
        {
            // R 250.5 is past R ≤ 250, so it is in 251-350: 5, 10, 10, 15 at 120 km/h.
            EnhancementSet s = new EnhancementSet();
            s.Request.R = 250.5;
            // Wuca is read only after RefreshCore, here and after the speed edit below.
            s.RefreshCore();
            Assert.Equal((5.0, 10.0, 10.0, 15.0), (s.Wuca.Huanhe, s.Wuca.Yuanqu, s.Wuca.Xianglinca, s.Wuca.Daxiaoca));
            // 200.5 km/h is past v ≤ 200, so it is in 201-250 at any radius: 2, 3, 4, 5.
            s.Request.Sudu = 200.5;
            s.RefreshCore();
            Assert.Equal((2.0, 3.0, 4.0, 5.0), (s.Wuca.Huanhe, s.Wuca.Yuanqu, s.Wuca.Xianglinca, s.Wuca.Daxiaoca));
        }
    }
}

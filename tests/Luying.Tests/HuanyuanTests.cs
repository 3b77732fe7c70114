/*
 * Exercises the undo history Huanyuan: steps opened with Kaisibaocuen and closed with
 * Jiesubaocuen, undone with Houtui and redone with Qianjin, alongside its static change flag.
 * Xiang is a small item whose setter follows the project's pattern. The tests record entries with
 * Zi, Bu, Jixin and Jiqingcu, then check values after undo and redo, the step limit and the
 * constructor's callback.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torsaro.Xianlus.Quxians;
using Wpfs.Huanyuans;
using Xunit;

namespace Luying.Tests
{
    public class HuanyuanTests
    {
        /// <summary>
        /// A setter in the project's pattern, with a non-public setter as Jisuan has.
        /// </summary>
        private class Xiang
        {
            private double r;
            public double R
            {
                get { return r; }
                internal set
                {
                    // Bugengxin runs before the comparison, so assigning the unchanged value
                    // leaves Getgengxin false; only a real change calls Gengxin, with the new
                    // value first and the old second.
                    Huanyuan.Bugengxin();
                    if (value != r)
                    {
                        Huanyuan.Gengxin(value, r);
                        r = value;
                    }
                }
            }
            public int Jisuan { get; set; }
        }

        [Fact]
        public void Step_is_undone_and_redone_converting_ints_and_replay_records_nothing()
        {
            Huanyuan h = new Huanyuan(5);
            Xiang x = new Xiang();
            h.Kaisibaocuen();
            x.R = 800;
            Assert.True(Huanyuan.Getgengxin());
            h.Zi(x, "R");
            h.Bu(x, "Jisuan", 1, 0);
            x.Jisuan = 1;
            h.Jiesubaocuen();
            h.Kaisibaocuen();
            h.Zi(x, "R", 1000, 800);
            x.R = 1000;
            h.Jiesubaocuen();

            // After one undo R is 800 again, and the value set by undo leaves the change flag
            // down, so replaying records nothing.
            h.Houtui();
            Assert.Equal(800, x.R);
            Assert.False(Huanyuan.Getgengxin());
            // The second undo restores both entries of the first step: R back to 0 and Jisuan to
            // the int 0 given to Bu.
            h.Houtui();
            Assert.Equal(0, x.R);
            Assert.Equal(0, x.Jisuan);
            Assert.False(h.Ishoutui);
            h.Qianjin();
            h.Qianjin();
            Assert.Equal(1000, x.R);
            Assert.Equal(1, x.Jisuan);
            Assert.False(h.Isqianjin);
            Assert.True(h.Ishoutui);
        }

        [Fact]
        public void A_value_recorded_twice_in_a_step_is_undone_to_its_first_old_value()
        {
            // ZengsiC records an edited shift, then Baocuejisuan0 records it again as cleared.
            Huanyuan h = new Huanyuan(5);
            Xiang x = new Xiang();
            x.R = 3;
            h.Kaisibaocuen();
            // Two entries for R in one step: undo ends on 3, the first old value, and redo ends on
            // 0, the last new value.
            h.Zi(x, "R", 5d, 3d);
            h.Zi(x, "R", 0d, 5d);
            h.Jiesubaocuen();
            x.R = 0;
            h.Houtui();
            Assert.Equal(3, x.R);
            h.Qianjin();
            Assert.Equal(0, x.R);
        }

        [Fact]
        public void Oldest_step_is_dropped_and_empty_step_not_kept()
        {
            // With a limit of 2, only steps 2 and 3 of the three are kept, and the empty fourth
            // step is not stored, so two undos reach R 1 and no further undo is left.
            Huanyuan h = new Huanyuan(2);
            Xiang x = new Xiang();
            for (int i = 1; i <= 3; i++)
            {
                h.Kaisibaocuen();
                h.Zi(x, "R", (double)i, x.R);
                x.R = i;
                h.Jiesubaocuen();
            }
            h.Kaisibaocuen();
            h.Jiesubaocuen();
            h.Houtui();
            h.Houtui();
            Assert.False(h.Ishoutui);
            Assert.Equal(1, x.R);
        }

        [Fact]
        public void Cancelled_circular_mark_is_undone_and_redone_with_its_name_in_both_sides()
        {
            // Zengsi's 取消圆曲 sets Jisi through Suxingfuzi; ZengsiC's callback reads the name as a
            // string, Ming1 on redo and Ming2 on undo.
            List<string> mingji = new List<string>();
            Huanyuan h = new Huanyuan(5, (isqianjin, zi) =>
            {
                if (zi.Lei is Zengsihang)
                {
                    mingji.Add(isqianjin ? (string)zi.Ming1 : (string)zi.Ming2);
                }
            });
            Zengsi z = new Zengsi();
            z.Hangji.Add(new Zengsihang { Bianhao = 1, Jisi = "圆" });
            // Hangjiquxiaoyuanqu records into h itself, so the one undo and the one redo each
            // reach the callback once, giving the two names.
            z.Hangjiquxiaoyuanqu(h);
            Assert.Equal("", z.Hangji[0].Jisi);
            h.Houtui();
            Assert.Equal("圆", z.Hangji[0].Jisi);
            h.Qianjin();
            Assert.Equal("", z.Hangji[0].Jisi);
            Assert.Equal(new[] { "Jisi", "Jisi" }, mingji);
        }

        [Fact]
        public void Rows_added_and_cleared_come_back_on_undo()
        {
            Huanyuan h = new Huanyuan(5);
            ObservableCollection<string> ji = new ObservableCollection<string> { "a", "b" };
            h.Kaisibaocuen();
            ji.Add("c");
            // Jixin records an item already added; Jiqingcu records the whole list as it is
            // cleared, so undoing the clear restores all three items and undoing the add then
            // removes c.
            h.Jixin(ji, "c");
            h.Jiesubaocuen();
            h.Kaisibaocuen();
            h.Jiqingcu(ji);
            h.Jiesubaocuen();
            Assert.Empty(ji);
            h.Houtui();
            Assert.Equal(new[] { "a", "b", "c" }, ji);
            h.Houtui();
            Assert.Equal(new[] { "a", "b" }, ji);
            h.Qianjin();
            Assert.Equal(new[] { "a", "b", "c" }, ji);
        }
    }
}

/*
 * Checks that a FanweizengF and a Fanwei written one after the other to a single stream read back
 * in that order with equal values, that Isfanweinei includes both ends of the range, and that
 * out-of-bounds ranges given to a Quxianfanwei are refused without raising the undo change flag.
 */
using System.IO;
using Lys.Xuliehuas;
using Torsaro.Xianlus.Quxians;
using Wpfs;
using Wpfs.Huanyuans;
using Xunit;

namespace Luying.Tests
{
    public class FanweiTests
    {
        [Fact]
        public void Ranges_round_trip_and_Isfanweinei_holds_both_ends()
        {
            MemoryStream m = new MemoryStream();
            Writer w = new Writer(m);
            new FanweizengF(1.5f, 3f).Xulie(w);
            new Fanwei(-40, 40).Xulie(w);
            // Rewinding once is enough: the second Fanxulie starts where the first stopped, so the
            // read order must match the write order.
            m.Position = 0;
            Reader r = new Reader(m);
            FanweizengF f = new FanweizengF();
            f.Fanxulie(r);
            Fanwei i = new Fanwei();
            i.Fanxulie(r);
            Assert.Equal(new FanweizengF(1.5f, 3f), f);
            Assert.Equal("-40/40", i.ToString());
            Assert.True(i.Isfanweinei(-40) && i.Isfanweinei(40));
            Assert.False(i.Isfanweinei(40.5) || i.Isfanweinei(-40.5));
        }

        [Fact]
        public void Curve_ranges_refused_record_nothing()
        {
            // Radii run from 100 to 25000; transition ends must be multiples of 10.
            Quxianfanwei q = new Quxianfanwei();
            // Each refused assignment keeps the default range, which the last assertion reads back
            // as text.
            q.Banjingfanwei = new FanweiD(50, 900);
            Assert.False(Huanyuan.Getgengxin());
            q.Huanhe1fanwei = new FanweiD(15, 150);
            Assert.False(Huanyuan.Getgengxin());
            q.Huanhe2fanwei = new FanweiD(-10, 150);
            Assert.False(Huanyuan.Getgengxin());
            Assert.Equal("100/25000 0/500 0/500", q.Banjingfanwei + " " + q.Huanhe1fanwei + " " + q.Huanhe2fanwei);
        }
    }
}

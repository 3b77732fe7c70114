using System.IO;
using Lys.Xuliehuas;
using Wpfs;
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
    }
}

/*
 * Fills the three info strings and the lower-case design fields, including a two-element double
 * array, then round-trips the item through Ceshi.Wangfan and checks that every value comes back.
 */
using Torsaro.Xianlus.Gaocengs;
using Xunit;

namespace Luying.Tests
{
    public class GaocengTests
    {
        [Fact]
        public void Both_pieces_of_Gaocengziliao_round_trip()
        {
            Gaocengziliao z = new Gaocengziliao { Jisuanxinxi = "算", Fuhexinxi = "复", Senhexinxi = "审" };
            z.shejiri = "设计";
            z.zuxian = "主";
            z.daoxian = "到";
            z.tiexians = new[] { 1.5, -2.25 };
            Gaocengziliao du = Ceshi.Wangfan(z);
            Assert.Equal(("算", "复", "审"), (du.Jisuanxinxi, du.Fuhexinxi, du.Senhexinxi));
            Assert.Equal(("设计", "主", "到"), (du.shejiri, du.zuxian, du.daoxian));
            Assert.Equal(new[] { 1.5, -2.25 }, du.tiexians);
        }
    }
}

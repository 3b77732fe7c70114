/*
 * Searches for integer Banboliang adjustments for every row of a Zengsi whose Iszengsi holds,
 * using a depth-first branch-and-bound over a padded array of Hang records. The constructor copies
 * those rows into hangzu behind two blank entries and gives each entry an allowed range for its
 * adjusted value; all "圆" rows share one range. Kaisijisuan runs one search over all rows, or,
 * above 15 rows, a series of overlapping window searches that each fix a prefix before a final
 * search to the end. When Xianlusuoyin is 0, the variants also require the running sum of
 * adjustments to come back to zero. On success Yingyong writes the best adjustments back to the
 * rows in the same order.
 */
#region

using System;
using Lys;
using Lys.Jiekou;
using Torsaro.Xianlus.Xunjians;
using Wpfs;
using Wpfs.Cs;

#endregion

namespace Torsaro.Xianlus.Quxians
{
    internal class Zengsijianbo
    {
        private Zuangtai zuangtai;
        private int suliang;
        private Zengsi zengsi;
        private Zengsiwuca wuca;
        /// <summary>
        /// Length of hangzu: the counted rows plus two padding entries at indices 0 and 1, which
        /// give the first real row two predecessors.
        /// </summary>
        private int zuidawei;
        /// <summary>
        /// Exclusive end of the current window; duanweixianzi (jiesu - 1) is the index at which a
        /// window search is scored.
        /// </summary>
        private int jiesu;
        private int duanweixianzi;
        private Hang[] hangzu;
        private bool iswufeng;
        private bool zuihoulianxuca;
        /// <summary>
        /// Leaf index for the final search, always the last entry of hangzu.
        /// </summary>
        private int weixianzi;
        private bool ismanzu;
        /// <summary>
        /// First index the search assigns; it starts at 2 past the padding and moves forward after
        /// each committed window.
        /// </summary>
        private int qisi = 2;
        /// <summary>
        /// Lowest cost found so far. Partial paths costing more are cut off, and the value is reset
        /// to MaxValue before each new window.
        /// </summary>
        private long zuijiayouhua = long.MaxValue;

        internal Zengsijianbo(Zengsi zengsi, Zuangtai zuangtai)
        {
            this.zuangtai = zuangtai;
            this.zengsi = zengsi;

            //计算实际点数
            var zs = 0;
            foreach (var zh in zengsi.Hangji)
            {
                if (zh.Iszengsi())
                    zs++;
            }
            suliang = zs;

            //开始准备数据
            zuidawei = zs + 2;
            // Entries 0 and 1 keep default values (zero adjustments, null js), so the first real
            // row sees neutral predecessors.
            hangzu = new Hang[zuidawei];
            zs = 2;
            hangzu[0] = new Hang();
            hangzu[1] = new Hang();
            double hxfn = 0;
            var yhshu = 0;
            double yhwz = 0;
            foreach (var hang in zengsi.Hangji)
            {
                if (hang.Iszengsi())
                {
                    hangzu[zs] = new Hang();
                    hangzu[zs].sl = hang.Siliangzengsi;
                    hangzu[zs].jh = hang.Jihuazengsi;
                    // The allowed range of a row's own adjustment is half of its Xianzi bounds.
                    hangzu[zs].xz = new Fanwei(hang.Xianzi.Xiao/2, hang.Xianzi.Da/2);
                    hangzu[zs].js = hang.Jisi;
                    // Only "圆" rows feed the shared range: their Siliangzengsi values are summed
                    // and counted, and the last one's Jihuazengsi is kept as the cap base.
                    if(hang.Jisi == "圆")
                    {
                        hxfn += hang.Siliangzengsi;
                        yhshu++;
                        yhwz = hang.Jihuazengsi;
                    }
                    zs++;
                }
            }

            
            var yhzx = hxfn/yhshu;//曲线的偏移的范围
            wuca = zengsi.Wucasezi.Wuca;

            var clca = wuca.Daxiaoca/2;
            // Upper end of the shared range is the mean plus half of Daxiaoca, capped at the last
            // "圆" planned value plus Yuanqu. For example a mean of 100 and Daxiaoca 4 give 102 and
            // the range [98, 102] when the cap is not reached.
            var yhkgj = (int) (yhzx + clca);
            if(yhkgj > yhwz+ wuca.Yuanqu)
            {
                yhkgj = (int)(yhwz + wuca.Yuanqu);
            }
            var yqfw = new Fanwei((int) (yhkgj - wuca.Daxiaoca), yhkgj);

            zs = 0;
            // The padding entries are included here; their null js takes the first branch, so they
            // get jh ± Huanhe around their zero jh.
            foreach (var hang in hangzu)
            {
                if(hang.js != "圆")
                {
                    hang.bhxz = new Fanwei((int)(hang.jh - wuca.Huanhe), (int)(hang.jh + wuca.Huanhe));
                }
                else
                {
                    hang.bhxz = yqfw;
                }
                zs++;
            }

            // Set when the last two entries are both "圆"; the final searches then also bound the
            // gap between the last two adjusted values by Xianglinca.
            zuihoulianxuca = hangzu[zuidawei - 1].js == "圆" && hangzu[zuidawei - 2].js == "圆";
            weixianzi = zuidawei - 1;

            // The Zengsi passed in must be a Quxianjisuan, or this cast throws.
            iswufeng = ((Quxianjisuan) zengsi).Xianlusuoyin == 0;
        }

        /// <summary>
        /// Returns whether a full assignment was found, and on success has already applied it
        /// through Yingyong.
        /// </summary>
        internal bool Kaisijisuan()
        {
            if (iswufeng)
            {
                if (suliang <= 15)
                {
                    Boyibohou_wufeng_zuihou(qisi);
                }
                else
                {
                    // Splits the rows into ceil(suliang/13) windows of about equal size. For 30
                    // rows: jd=2.31, shu=3, jg=10, so window searches end at jiesu 12 and then 22,
                    // and the final search runs to the end; progress steps by 98/3 each time.
                    var jd = suliang/13d;
                    var shu = jd - (int) jd > 0 ? (int) (jd + 1) : (int) jd;
                    var jg = suliang/(double) shu;
                    double qssj = 2;
                    var jdzj = 98d/shu;
                    zuangtai.Setjindu(1);
                    for (var i = 1; i < shu; i++)
                    {
                        qssj += jg;
                        jiesu = (int) qssj;
                        duanweixianzi = jiesu - 1;
                        Boyibohou_wufeng(qisi);
                        // A window with no solution stops the windowing, but the final search
                        // below still runs from the last committed qisi.
                        if (!ismanzu)
                            break;

                        // Fixes rows qisi..jiesu-3 to the window's best adjustments and recomputes
                        // their adjusted value, running sum and cost, so later windows read
                        // consistent predecessors.
                        for (var j = qisi; j < jiesu - 2; j++)
                        {
                            var he = hangzu[j];
                            var she = hangzu[j - 1];
                            he.bb = he.zjbb;
                            he.bbh = she.bbh + he.bb;
                            he.bh = he.sl + he.bb*2 - (she.zjbb + hangzu[j + 1].zjbb);
                            he.yh = (long) (she.yh + Math.Abs(he.bh - he.jh));
                            if (he.bb != 0)
                                he.yh += 10;
                        }
                        // The last two rows of the window are left open and searched again as the
                        // start of the next window.
                        qisi = jiesu - 2;
                        ismanzu = false;
                        zuijiayouhua = long.MaxValue;
                        zuangtai.Setjindu(i*jdzj);
                    }
                    zuangtai.Setjindu(98 - jdzj);
                    Boyibohou_wufeng_zuihou(qisi);
                }
                

            }
            else
            {
                if (suliang <= 15)
                {
                    Boyibohou_zuihou(qisi);
                }
                else
                {
                    var jd = suliang/13d;
                    var shu = jd - (int) jd > 0 ? (int) (jd + 1) : (int) jd;
                    var jg = suliang/(double) shu;
                    double qssj = 2;
                    var jdzj = 98d/shu;
                    zuangtai.Setjindu(1);
                    for (var i = 1; i < shu; i++)
                    {
                        qssj += jg;
                        jiesu = (int) qssj;
                        duanweixianzi = jiesu - 1;
                        Boyibohou(qisi);
                        if (!ismanzu)
                            break;

                        // Same commit as in the other branch, without the running sum bbh, which
                        // only the Xianlusuoyin == 0 searches read.
                        for (var j = qisi; j < jiesu - 2; j++)
                        {
                            var he = hangzu[j];
                            var she = hangzu[j - 1];
                            he.bb = he.zjbb;
                            he.bh = he.sl + he.bb*2 - (she.zjbb + hangzu[j + 1].zjbb);
                            he.yh = (long) (she.yh + Math.Abs(he.bh - he.jh));
                            if (he.bb != 0)
                                he.yh += 10;
                        }
                        qisi = jiesu - 2;
                        ismanzu = false;
                        zuijiayouhua = long.MaxValue;
                        zuangtai.Setjindu(i*jdzj);
                    }
                    zuangtai.Setjindu(98 - jdzj);
                    Boyibohou_zuihou(qisi);
                }
                
            }
            // ismanzu now reflects the final search, which resets nothing and starts with the best
            // cost at MaxValue.
            if (ismanzu)
                Yingyong();
            return ismanzu;
        }

        /// <summary>
        /// Tries every allowed adjustment for entry wei and recurses to wei + 1 until the window
        /// leaf duanweixianzi. Adjustments are written into the shared hangzu along the current
        /// path, so deeper calls read their predecessors' bb.
        /// </summary>
        private void Boyibohou(int wei)
        {
            Hang hw = hangzu[wei];
            Hang sh = hangzu[wei - 1];
            Hang xh = hangzu[wei - 2];

            // Candidates are the integers sxm for which l - sxm falls inside sh.bhxz and sxm
            // itself inside hw.xz. For example l=53, bhxz [40,45] and xz [0,10] give sxm 8 to 10
            // and sh.bh values 45, 44 and 43.
            double l = sh.sl + sh.bb*2 - xh.bb;//三孔水平的长度
            int sxm = (int) l - sh.bhxz.Da;//上限
            sxm = sxm > hw.xz.Xiao ? sxm : hw.xz.Xiao;
            int sxx = (int) l - sh.bhxz.Xiao;//下限
            sxx = sxx < hw.xz.Da ? sxx : hw.xz.Da;
            for (; sxm <= sxx; sxm++)

                //  _ _ _ _  (0<=t)
                //     l = s1+t*2-c <<< s1 
                //        \  t2 >>> c 
                //         \  l1>>>s2 
                //          \0<=t2      
            {
                double l1 = l - sxm;
                // Two "圆" predecessors in a row must have adjusted values within 1 of each other.
                if ((sh.js != "圆" || xh.js != "圆" || Math.Abs(xh.bh - l1) <= 1))
                {
                    sh.bh = l1;
                    hw.bb = sxm;

                    // Path cost adds the distance of the adjusted value from its plan, plus 10 for
                    // each nonzero adjustment.
                    sh.yh = (long) (xh.yh + Math.Abs(sh.bh - sh.jh));
                    if(sh.bb != 0)
                        sh.yh += 10;
                    // Branch-and-bound: a prefix already costing more than the best complete path
                    // cannot improve it.
                    if (sh.yh <= zuijiayouhua)
                    {
                        if (wei < duanweixianzi) //计算三个点的位置
                        {
                            Boyibohou(wei + 1);
                        }
                        else //判断上到下的限制条件
                        {
                            double hl = hw.sl + hw.bb*2d - sh.bb;//后层的水平的位置

                            // At the leaf the leaf row's own adjusted value must lie in its bhxz
                            // range.
                            if (hw.Bohoumanzu(hl))
                            {
                                var h = (long) (sh.yh + Math.Abs(hw.bh - hw.jh));
                                if(hw.bb != 0)
                                    h += 10;

                                if (h < zuijiayouhua)
                                {
                                    ismanzu = true;
                                    // Snapshots the whole current window path into zjbb, because
                                    // later candidates overwrite bb.
                                    for (var j = qisi; j < jiesu; j++)
                                    {
                                        hangzu[j].zjbb = hangzu[j].bb;
                                    }
                                    zuijiayouhua = h;
                                }

                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Final-stretch form of Boyibohou: it runs to the last entry, scores the leaf with its
        /// computed value hl, and snapshots through the end of hangzu.
        /// </summary>
        private void Boyibohou_zuihou(int wei)
        {
            Hang hw = hangzu[wei];
            Hang sh = hangzu[wei - 1];
            Hang xh = hangzu[wei - 2];

            double l = sh.sl + sh.bb*2 - xh.bb;//三孔水平的长度
            int sxm = (int) l - sh.bhxz.Da;//上限
            sxm = sxm > hw.xz.Xiao ? sxm : hw.xz.Xiao;
            int sxx = (int) l - sh.bhxz.Xiao;//下限
            sxx = sxx < hw.xz.Da ? sxx : hw.xz.Da;
            for (; sxm <= sxx; sxm++)

                //  _ _ _ _  (0<=t)
                //     l = s1+t*2-c <<< s1 
                //        \  t2 >>> c 
                //         \  l1>>>s2 
                //          \0<=t2      
            {
                double l1 = l - sxm;
                if ((sh.js != "圆" || xh.js != "圆" || Math.Abs(xh.bh - l1) <= 1))
                {
                    sh.bh = l1;
                    hw.bb = sxm;

                    sh.yh = (long) (xh.yh + Math.Abs(sh.bh - sh.jh));
                    if (sh.bb != 0)
                        sh.yh += 10;
                    if (sh.yh <= zuijiayouhua)
                    {
                        if (wei < weixianzi) //计算三个点的位置
                        {
                            Boyibohou_zuihou(wei + 1);
                        }
                        else //判断上到下的限制条件
                        {
                            double hl = hw.sl + hw.bb*2d - sh.bb;//后层的水平的位置

                            if (hw.Bohoumanzu(hl))
                            {
                                // When the curve ends on two "圆" entries, their adjusted values
                                // may differ by at most Xianglinca.
                                if (!zuihoulianxuca || Math.Abs(hl - sh.bh) <= wuca.Xianglinca)
                                {
                                    //最后两个点相临不能超过近缝缝孔差上下两孔的限制

                                    var h = (long) (sh.yh + Math.Abs(hl - hw.jh));
                                    // A nonzero adjustment on the last entry costs 32 instead of
                                    // 10.
                                    if(hw.bb != 0)
                                        h += 32;

                                    if (h < zuijiayouhua)
                                    {
                                        ismanzu = true;
                                        for (var j = qisi; j < zuidawei; j++)
                                        {
                                            hangzu[j].zjbb = hangzu[j].bb;
                                        }
                                        zuijiayouhua = h;
                                    }
                                }

                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Windowed search like Boyibohou that also carries the running sum of adjustments in bbh,
        /// adding each candidate to the predecessor's sum.
        /// </summary>
        private void Boyibohou_wufeng(int wei)
        {
            Hang hw = hangzu[wei];
            Hang sh = hangzu[wei - 1];
            Hang xh = hangzu[wei - 2];
            // Read before the loop because sh is not changed by the candidates tried for hw.
            double hw0 = sh.bbh;//保留错包，首先计算最后一个点
            double l = sh.sl + sh.bb*2 - xh.bb;//三孔水平的长度
            int sxm = (int) l - sh.bhxz.Da;//上限
            sxm = sxm > hw.xz.Xiao ? sxm : hw.xz.Xiao;
            int sxx = (int) l - sh.bhxz.Xiao;//下限
            sxx = sxx < hw.xz.Da ? sxx : hw.xz.Da;
            for (; sxm <= sxx; sxm++)

                //  _ _ _ _  (0<=t)
                //     l = s1+t*2-c <<< s1 
                //        \  t2 >>> c 
                //         \  l1>>>s2 
                //          \0<=t2      
            {
                double l1 = l - sxm;
                if ((sh.js != "圆" || xh.js != "圆" || Math.Abs(xh.bh - l1) <= 1))
                {
                    sh.bh = l1;
                    hw.bbh = hw0 + sxm;
                    hw.bb = sxm;

                    sh.yh = (long) (xh.yh + Math.Abs(sh.bh - sh.jh));
                    if(sh.bb != 0)
                        sh.yh += 10;
                    if (sh.yh <= zuijiayouhua)
                    {
                        if (wei < duanweixianzi) //计算三个点的位置
                        {
                            Boyibohou_wufeng(wei + 1);
                        }
                        else //判断上到下的限制条件
                        {
                            double hl = hw.sl + hw.bb*2d - sh.bb;//后层的水平的位置
                            // A leaf is accepted only when the running sum is zero, allowing for
                            // floating-point error.
                            if (hw.Bohoumanzu(hl)
                                && Math.Abs(hw.bbh) < 0.5f)
                            {
                                var h = (long) (sh.yh + Math.Abs(hw.bh - hw.jh));
                                if(hw.bb != 0)
                                    h += 10;

                                if (h < zuijiayouhua)
                                {
                                    ismanzu = true;
                                    for (var j = qisi; j < jiesu; j++)
                                    {
                                        hangzu[j].zjbb = hangzu[j].bb;
                                    }
                                    zuijiayouhua = h;
                                }

                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Final-stretch search that combines the last-entry checks of Boyibohou_zuihou with the
        /// zero running-sum rule.
        /// </summary>
        private void Boyibohou_wufeng_zuihou(int wei)
        {
            Hang hw = hangzu[wei];
            Hang sh = hangzu[wei - 1];
            Hang xh = hangzu[wei - 2];
            double hw0 = sh.bbh;//保留错包，首先计算最后一个点
            double l = sh.sl + sh.bb*2 - xh.bb;//三孔水平的长度
            int sxm = (int) l - sh.bhxz.Da;//上限
            sxm = sxm > hw.xz.Xiao ? sxm : hw.xz.Xiao;
            int sxx = (int) l - sh.bhxz.Xiao;//下限
            sxx = sxx < hw.xz.Da ? sxx : hw.xz.Da;
            for (; sxm <= sxx; sxm++)

                //  _ _ _ _  (0<=t)
                //     l = s1+t*2-c <<< s1 
                //        \  t2 >>> c 
                //         \  l1>>>s2 
                //          \0<=t2      
            {
                double l1 = l - sxm;
                if ((sh.js != "圆" || xh.js != "圆" || Math.Abs(xh.bh - l1) <= 1))
                {
                    sh.bh = l1;
                    hw.bbh = hw0 + sxm;
                    hw.bb = sxm;

                    sh.yh = (long) (xh.yh + Math.Abs(sh.bh - sh.jh));
                    if (sh.bb != 0)
                        sh.yh += 10;
                    if (sh.yh <= zuijiayouhua)
                    {
                        if (wei < weixianzi) //计算三个点的位置
                        {
                            Boyibohou_wufeng_zuihou(wei + 1);
                        }
                        else //判断上到下的限制条件
                        {
                            double hl = hw.sl + hw.bb*2d - sh.bb;//后层的水平的位置
                            if (hw.Bohoumanzu(hl))
                            {
                                if (!zuihoulianxuca || Math.Abs(hl - sh.bh) <= wuca.Xianglinca)
                                {

                                    // Besides the range and neighbour-gap checks, the cumulative
                                    // adjustment must come back to zero at the last entry.
                                    if (Math.Abs(hw.bbh) < 0.5f)
                                    {
                                        var h = (long) (sh.yh + Math.Abs(hl - hw.jh));
                                        if(hw.bb != 0)
                                            h += 32;

                                        if (h < zuijiayouhua)
                                        {
                                            ismanzu = true;
                                            for (var j = qisi; j < zuidawei; j++)
                                            {
                                                hangzu[j].zjbb = hangzu[j].bb;
                                            }
                                            zuijiayouhua = h;
                                            
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Walks the rows in the same order as the constructor, starting at index 2, so each
        /// Iszengsi row gets the zjbb of its own entry.
        /// </summary>
        private void Yingyong()
        {
            var zs = 2;
            foreach (var zh in zengsi.Hangji)
            {
                if (zh.Iszengsi())
                {
                    zh.Banboliang = hangzu[zs].zjbb;
                    zs++;
                }
            }
        }

        /// <summary>
        /// Finds the first run of consecutive entries with equal jh from index 2 and returns its
        /// first and last indices. For jh 5,7,7,7,9 at indices 2 to 6 it returns (3, 5).
        /// </summary>
        private Fanwei Yuanqufanwei(Hang[] hangzu)
        {
            var cj = double.MinValue;
            bool b = false;
            int k1 = 0;
            int k21 = -1, k22 = -1;
            for (var i = 2; i < hangzu.Length; i++)
            {
                var h = hangzu[i];
                if(h.jh == cj)
                {
                    if(!b)
                    {
                        b = true;
                        k21 = k1-1;
                    }
                }
                else
                {
                    if (b)
                    {
                        k22 = k1 - 1;
                        break;
                    }
                }
                k1++;
                cj = h.jh;
            }
            return new Fanwei(k21 + 2, k22 + 2);
        }

        /// <summary>
        /// Working record for one row in the search; bb, bh, bbh and yh are overwritten on every
        /// candidate, and zjbb holds the best snapshot.
        /// </summary>
        private class Hang
        {
            internal double jh; //缝孔
            internal double sl; //水平
            internal double bb; //补包
            internal double zjbb; //暂时补包
            internal double bh; //补后
            internal double bbh; //补包后
            internal string js;//缝孔的计算类型
            /// <summary>
            /// Cumulative cost of the path up to this entry, built from the entry two positions
            /// back.
            /// </summary>
            internal long yh; //优化值
            internal Fanwei xz; //孔上下限值
            internal Fanwei bhxz = new Fanwei(); //补后上下限
            internal bool Bohoumanzu(double bh)
            {
                return bhxz.Isfanweinei(bh);
            }
        }
    }
}

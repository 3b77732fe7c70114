/*
 * Keeps four static Guizenjianju tables, one for each pairing of rail weight band and length type,
 * plus one Wufenguizenjianju table. Getjianjuzu reads the leading number of a rail type string to
 * pick the weight band, uses Gangguicangleixing to pick the length type, and may drop the final
 * row. SpacingList joins the four Guizenjianju tables, in a fixed order, into one list that is
 * built once and shared.
 */
using System;
using System.Collections.Generic;
using Torsaro.Xianlus.Gangguis;

namespace Torsaro.Xianlus.Guizens
{
    /// <summary>
    /// 规顺常数
    /// </summary>
    public class Guizen
    {
        #region 尖轨断面
        /// <summary>
        /// Rows run in ascending order of the first value. The last row has int.MinValue in the
        /// final three columns to mark figures it lacks. Getjianjuzu trims that row for one switch
        /// type.
        /// </summary>
        private readonly static Guizenjianju[] jianju50_12_5 = new Guizenjianju[] { 
            new Guizenjianju(1600, 20, 440, 594, 640, 540, 587, 635),
            new Guizenjianju(1680, 21, 440, 544, 610, 540, 584, 600),
            new Guizenjianju(1760,22,440,524,580,540,569,570),
            new Guizenjianju(1840,23,440,534,550,540,544,544),
            new Guizenjianju(1920,24,440,469,530,int.MinValue,int.MinValue,int.MinValue)
    };
        /// <summary>
        /// In the 25 tables the second column equals the first divided by 40, for example 1600 / 40
        /// = 40. In the 12.5 tables it equals the first divided by 80. Each 43 table starts two
        /// rows earlier, at 1440.
        /// </summary>
        private readonly static Guizenjianju[] jianju50_25 = new Guizenjianju[] { 
            new Guizenjianju(1600, 40, 440, 537, 635, 540, 579, 630),
            new Guizenjianju(1680, 42, 440, 487, 605, 540, 573, 598),
            new Guizenjianju(1760,44,440,497,575,540,549,570),
            new Guizenjianju(1840,46,440,459,550,540,538,544),
            new Guizenjianju(1920,48,440,472,525,int.MinValue,int.MinValue,int.MinValue)
    };
        private readonly static Guizenjianju[] jianju43_12_5 = new Guizenjianju[] { 
            new Guizenjianju(1440, 18, 500, 604, 720, 500, 604, 720),
            new Guizenjianju(1520, 19, 500, 604, 675, 500, 604, 675),
            new Guizenjianju(1600, 20, 500, 564, 640, 500, 564, 640),
            new Guizenjianju(1680, 21, 500, 559, 605, 500, 559, 605),
            new Guizenjianju(1760,22,500,541,575,500,541,575),
            new Guizenjianju(1840,23,500,504,550,500,504,550),
            new Guizenjianju(1920,24,500,513,523,int.MinValue,int.MinValue,int.MinValue)
    };
        private readonly static Guizenjianju[] jianju43_25 = new Guizenjianju[] { 
            new Guizenjianju(1440, 36, 500, 622, 705, 500, 622, 705),
            new Guizenjianju(1520, 38, 500, 617, 665, 500, 617, 665),
            new Guizenjianju(1600,40,500,599,630,500,599,630),
            new Guizenjianju(1680,42,500,554,600,500,554,600),
            new Guizenjianju(1760,44,500,569,570,500,569,570),
            new Guizenjianju(1840,46,500,537,545,500,537,545),
            new Guizenjianju(1920,48,500,509,522,int.MinValue,int.MinValue,int.MinValue)
    };
        #endregion
        #region 护轨断面
        /// <summary>
        /// Four rows: the first value rises from 1667 to 1920 while the second falls from 600 to
        /// 521. SpacingList does not include these rows.
        /// </summary>
        private readonly static Wufenguizenjianju[] wufenjianjuzu = new Wufenguizenjianju[] { 
            new Wufenguizenjianju(1667,600),
            new Wufenguizenjianju(1760,568),
            new Wufenguizenjianju(1840,544),
            new Wufenguizenjianju(1920,521),
        };
        /// <summary>
        /// 获取无缝线路用防爬器轨道巡检规断面
        /// </summary>
        public static Wufenguizenjianju[] Wufenjianjuzu { get { return wufenjianjuzu; } }

        /// <summary>
        /// AddRange accepts the Guizenjianju arrays only because Guizenjianju converts to
        /// Wufenguizenjianju. The list holds 5 + 5 + 7 + 7 = 24 rows, including each table's last
        /// row with int.MinValue. It is created once and shared, so Add or Remove calls on it
        /// affect every caller.
        /// </summary>
        private static List<Wufenguizenjianju> jianjuji = null;
        /// <summary>
        /// 获取所有尖轨轨道巡检规断面的集合
        /// </summary>
        public static List<Wufenguizenjianju> SpacingList
        {
            get
            {
                if (jianjuji == null)
                {
                    jianjuji = new List<Wufenguizenjianju>();
                    jianjuji.AddRange(jianju50_25);
                    jianjuji.AddRange(jianju50_12_5);
                    jianjuji.AddRange(jianju43_25);
                    jianjuji.AddRange(jianju43_12_5);
                }
                return jianjuji;
            }
        }

        #endregion
        #region 方法
        /// <summary>
        /// 获取指定条件下的轨距规尖轨断面
        /// </summary>
        /// <param name="gangguileixing">钢轨类型</param>
        /// <param name="cangduleixing">仓度类型</param>
        /// <param name="guizenleixing">规顺类型</param>
        /// <returns></returns>
        public static Guizenjianju[] Getjianjuzu(string gangguileixing,Gangguicangleixing cangduleixing,int guizenleixing)
        {
            // A null rail type skips all work and falls through to return null.
            if (gangguileixing != null)
                try
                {
                    // Takes the text before the first 'k'. "50kg" gives "50", and a string with no
                    // 'k', such as "60", stays whole and still parses.
                    string dengji = gangguileixing.Split('k')[0];
                    int dangwei;
                    if (int.TryParse(dengji, out dangwei))
                    {
                        // Any parsed number of 50 or more picks the 50 tables. Anything below 50,
                        // for example 38, picks the 43 tables. A prefix that fails to parse
                        // returns null.
                        if (dangwei >= 50)//50kg及以上
                        {
                            // Any length type other than Cang125 selects the 25 table.
                            if (cangduleixing == Gangguicangleixing.Cang125)
                            {
                                if (guizenleixing == 1)
                                {
                                    // When guizenleixing is 1, a new array is filled that omits
                                    // the final int.MinValue row, giving 4 rows for the 50 tables
                                    // and 6 for the 43 tables. For any other value the shared
                                    // static array itself is returned, so writes to its elements
                                    // change the table.
                                    var arr = new Guizenjianju[jianju50_12_5.Length - 1];
                                    for (int i = 0; i < arr.Length; i++)
                                    {
                                        arr[i] = jianju50_12_5[i];
                                    }
                                    return arr;
                                }
                                else return jianju50_12_5;
                            }
                            else
                            {
                                if (guizenleixing == 1)
                                {
                                    var arr = new Guizenjianju[jianju50_25.Length - 1];
                                    for (int i = 0; i < arr.Length; i++)
                                    {
                                        arr[i] = jianju50_25[i];
                                    }
                                    return arr;
                                }
                                else return jianju50_25;
                            }
                        }
                        else
                        {
                            if (cangduleixing == Gangguicangleixing.Cang125)
                            {
                                if (guizenleixing == 1)
                                {
                                    var arr = new Guizenjianju[jianju43_12_5.Length - 1];
                                    for (int i = 0; i < arr.Length; i++)
                                    {
                                        arr[i] = jianju43_12_5[i];
                                    }
                                    return arr;
                                }
                                else return jianju43_12_5;
                            }
                            else
                            {
                                if (guizenleixing == 1)
                                {
                                    var arr = new Guizenjianju[jianju43_25.Length - 1];
                                    for (int i = 0; i < arr.Length; i++)
                                    {
                                        arr[i] = jianju43_25[i];
                                    }
                                    return arr;
                                }
                                else return jianju43_25;
                            }
                        }
                    }
                }
                catch (Exception) { }
            // Reached on null input, on an unparsable prefix, or after an exception swallowed by
            // the catch above.
            return null;
        }
        #endregion
    }
}

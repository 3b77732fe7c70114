/*
 * Provides fixed fastener lookup tables as static arrays. Each property builds its array on first
 * read, caches it in a private static field, and returns that same array on every later read. Rows
 * come in two shapes, six values and ten values. In each, the first value is a rail type (60, 50
 * or 43) and the second rises in steps of 2 from row to row within that type. The arrays are
 * shared and mutable, so writing into an element changes what every later reader of the property
 * gets.
 */
namespace Torsaro.Xianlus.Lingpeis
{
    /// <summary>
    /// 扣件
    /// </summary>
    public class FastenerCatalog
    {

        #region 属性
        /// <summary>
        /// Cache for PlateSpecs. It stays null until the first read.
        /// </summary>
        private static FastenerAssembly[] koubanzu;
        /// <summary>
        /// 提速50km/h时的扣板扣压力
        /// </summary>
        public static FastenerAssembly[] PlateSpecs
        {
            get
            {
                // The ?? operator builds the array only while the cache is null; the assignment
                // inside the parentheses stores it and yields it in one step. In every row the
                // third plus fourth values equal the fifth plus sixth values: 16 for the 50 rows,
                // for example 10+6 and 6+10, and 34 for the 43 rows. Consecutive rows shift 2
                // between the two values of one of those pairs.
                return FastenerCatalog.koubanzu ?? (FastenerCatalog.koubanzu = new FastenerAssembly[]
                {
                    new FastenerAssembly(50, 0, 10, 6, 6, 10),
                    new FastenerAssembly(50, 2, 10, 6, 8, 8),
                    new FastenerAssembly(50, 4, 8, 8, 8, 8),
                    new FastenerAssembly(50, 6, 6, 10, 8, 8),
                    new FastenerAssembly(50, 8, 6, 10, 10, 6),
                    new FastenerAssembly(50, 10, 6, 10, 12, 4),
                    new FastenerAssembly(50, 12, 4, 12, 12, 4),
                    new FastenerAssembly(50, 14, 4, 12, 14, 2),
                    new FastenerAssembly(50, 16, 2, 14, 14, 2),
                    new FastenerAssembly(43, 0, 20, 14, 14, 20),
                    new FastenerAssembly(43, 2, 18, 16, 14, 20),
                    new FastenerAssembly(43, 4, 18, 16, 16, 18),
                    new FastenerAssembly(43, 6, 18, 16, 18, 16),
                    new FastenerAssembly(43, 8, 16, 18, 18, 16),
                    new FastenerAssembly(43, 10, 16, 18, 20, 14),
                    new FastenerAssembly(43, 12, 14, 20, 20, 14),
                    new FastenerAssembly(43, 14, 12, 22, 20, 14),
                    new FastenerAssembly(43, 16, 12, 22, 22, 12)
                });
            }
        }
        private static FastenerAssembly[] tantiao1zu;
        /// <summary>
        /// 提速50km/h时的弹条Ⅰ型扣压力
        /// </summary>
        public static FastenerAssembly[] Tantiao1zu
        {
            get
            {
                // The ten-value rows split into two groups of four after the first two values. In
                // every row both groups have the same sum: 20 for the 60 rows, for example 4+9+5+2
                // and 2+5+9+4, and 40 for the 50 rows. The middle pair of each group only swaps
                // order, while the outer pair trades 2 at a time.
                return FastenerCatalog.tantiao1zu ?? (FastenerCatalog.tantiao1zu = new FastenerAssembly[]
                {
                    new FastenerAssembly(60, -4, 4, 9, 5, 2, 2, 5, 9, 4),
                    new FastenerAssembly(60, -2, 2, 9, 5, 4, 2, 5, 9, 4),
                    new FastenerAssembly(60, 0, 2, 9, 5, 4, 4, 5, 9, 2),
                    new FastenerAssembly(60, 2, 4, 5, 9, 2, 4, 5, 9, 2),
                    new FastenerAssembly(60, 4, 4, 5, 9, 2, 2, 9, 5, 4),
                    new FastenerAssembly(60, 6, 2, 5, 9, 4, 2, 9, 5, 4),
                    new FastenerAssembly(60, 8, 2, 5, 9, 4, 4, 9, 5, 2),
                    new FastenerAssembly(50, -8, 6, 20, 14, 0, 0, 14, 20, 6),
                    new FastenerAssembly(50, -6, 4, 20, 14, 2, 0, 14, 20, 6),
                    new FastenerAssembly(50, -4, 4, 20, 14, 2, 2, 14, 20, 4),
                    new FastenerAssembly(50, -2, 2, 20, 14, 4, 2, 14, 20, 4),
                    new FastenerAssembly(50, 0, 2, 20, 14, 4, 4, 14, 20, 2),
                    new FastenerAssembly(50, 2, 4, 14, 20, 2, 2, 14, 20, 4),
                    new FastenerAssembly(50, 4, 4, 14, 20, 2, 4, 14, 20, 2),
                    new FastenerAssembly(50, 6, 2, 14, 20, 4, 4, 14, 20, 2),
                    new FastenerAssembly(50, 8, 4, 14, 20, 2, 2, 20, 14, 4),
                    new FastenerAssembly(50, 10, 2, 14, 20, 4, 2, 20, 14, 4),
                    new FastenerAssembly(50, 12, 2, 14, 20, 4, 4, 20, 14, 2),
                    new FastenerAssembly(50, 14, 0, 14, 20, 6, 4, 20, 14, 2),
                    new FastenerAssembly(50, 16, 0, 14, 20, 6, 6, 20, 14, 0)
                });
            }
        }
        private static FastenerAssembly[] tantiao2zu;
        /// <summary>
        /// 提速50km/h时的弹条Ⅱ型扣压力
        /// </summary>
        public static FastenerAssembly[] Tantiao2zu
        {
            get
            {
                // Only type 60 appears, from -12 to 8. As in Tantiao1zu, each group of four sums
                // the same in every row, here 22, as in 6+10+6+0.
                return FastenerCatalog.tantiao2zu ?? (FastenerCatalog.tantiao2zu = new FastenerAssembly[]
                {
                    new FastenerAssembly(60, -12, 6, 10, 6, 0, 0, 6, 10, 6),
                    new FastenerAssembly(60, -10, 6, 10, 6, 0, 2, 6, 10, 4),
                    new FastenerAssembly(60, -8, 4, 10, 6, 2, 2, 6, 10, 4),
                    new FastenerAssembly(60, -6, 2, 10, 6, 4, 2, 6, 10, 4),
                    new FastenerAssembly(60, -4, 2, 10, 6, 4, 4, 6, 10, 2),
                    new FastenerAssembly(60, -2, 4, 6, 10, 2, 4, 6, 10, 2),
                    new FastenerAssembly(60, 0, 4, 6, 10, 2, 2, 10, 6, 4),
                    new FastenerAssembly(60, 2, 2, 6, 10, 4, 2, 10, 6, 4),
                    new FastenerAssembly(60, 4, 2, 6, 10, 4, 4, 10, 6, 2),
                    new FastenerAssembly(60, 6, 0, 6, 10, 6, 4, 10, 6, 2),
                    new FastenerAssembly(60, 8, 0, 6, 10, 6, 6, 10, 6, 0)
                });
            }
        }
        private static FastenerAssembly[] tantiao2cazu;
        /// <summary>
        /// 提速50km/h时的弹条Ⅱ型扣中压力
        /// </summary>
        public static FastenerAssembly[] Tantiao2cazu
        {
            get
            {
                // Six-value rows for type 60 only. In every row the third plus fourth values and
                // the fifth plus sixth values each total 24, as in 17+7 and 7+15... more precisely
                // 17+7 and 7+17 in the first row.
                return FastenerCatalog.tantiao2cazu ?? (FastenerCatalog.tantiao2cazu = new FastenerAssembly[]
                {
                    new FastenerAssembly(60, -12, 17, 7, 7, 17),
                    new FastenerAssembly(60, -10, 17, 7, 9, 15),
                    new FastenerAssembly(60, -8, 15, 9, 9, 15),
                    new FastenerAssembly(60, -6, 15, 9, 11, 13),
                    new FastenerAssembly(60, -4, 13, 11, 11, 13),
                    new FastenerAssembly(60, -2, 13, 11, 13, 11),
                    new FastenerAssembly(60, 0, 11, 13, 13, 11),
                    new FastenerAssembly(60, 2, 9, 15, 13, 11),
                    new FastenerAssembly(60, 4, 9, 15, 15, 9),
                    new FastenerAssembly(60, 6, 7, 17, 15, 9),
                    new FastenerAssembly(60, 8, 7, 17, 17, 7)
                });
            }
        }
        private static FastenerAssembly[] tantiao3zu;
        /// <summary>
        /// 提速50km/h时的弹条Ⅲ型扣压力
        /// </summary>
        public static FastenerAssembly[] Tantiao3zu
        {
            get
            {
                // The second value spans -8 to 4, narrower than the -12 to 8 of Tantiao3cazu. Both
                // pairs in each row total 20.
                return FastenerCatalog.tantiao3zu ?? (FastenerCatalog.tantiao3zu = new FastenerAssembly[]
                {
                    new FastenerAssembly(60, -8, 13, 7, 7, 13),
                    new FastenerAssembly(60, -6, 13, 7, 9, 11),
                    new FastenerAssembly(60, -4, 11, 9, 9, 11),
                    new FastenerAssembly(60, -2, 11, 9, 11, 9),
                    new FastenerAssembly(60, 0, 9, 11, 11, 9),
                    new FastenerAssembly(60, 2, 7, 13, 11, 9),
                    new FastenerAssembly(60, 4, 7, 13, 13, 7)
                });
            }
        }
        private static FastenerAssembly[] tantiao3cazu;
        /// <summary>
        /// 提速50km/h时的弹条Ⅲ型扣中压力
        /// </summary>
        public static FastenerAssembly[] Tantiao3cazu
        {
            get
            {
                // Same shape as Tantiao3zu with two more rows at each end. Both pairs in each row
                // still total 20, as in 15+5 and 13+7.
                return FastenerCatalog.tantiao3cazu ?? (FastenerCatalog.tantiao3cazu = new FastenerAssembly[]
                {
                    new FastenerAssembly(60, -12, 15, 5, 5, 15),
                    new FastenerAssembly(60, -10, 15, 5, 7, 13),
                    new FastenerAssembly(60, -8, 13, 7, 7, 13),
                    new FastenerAssembly(60, -6, 13, 7, 9, 11),
                    new FastenerAssembly(60, -4, 11, 9, 9, 11),
                    new FastenerAssembly(60, -2, 11, 9, 11, 9),
                    new FastenerAssembly(60, 0, 9, 11, 11, 9),
                    new FastenerAssembly(60, 2, 7, 13, 11, 9),
                    new FastenerAssembly(60, 4, 7, 13, 13, 7),
                    new FastenerAssembly(60, 6, 5, 15, 13, 7),
                    new FastenerAssembly(60, 8, 5, 15, 15, 5)
                });
            }
        }

        /// <summary>
        /// Cache for ResistanceTypes, filled on first read.
        /// </summary>
        private static FastenerLoad[] zulizu;
        /// <summary>
        /// 扣件构件组
        /// </summary>
        public static FastenerLoad[] ResistanceTypes
        {
            get
            {
                // Checks for null explicitly rather than using ?? as the other tables do; the
                // result is the same. The two wooden-sleeper rows pass int.MinValue as the last
                // value where the other rows pass positive numbers, so code reading that value has
                // to handle it.
                if (FastenerCatalog.zulizu == null)
                {
                    FastenerCatalog.zulizu = new FastenerLoad[]
                    {
                        new FastenerLoad("弹条Ⅰ", 9000, 12000),
                        new FastenerLoad("弹条Ⅱ", 9300, 15000),
                        new FastenerLoad("弹条Ⅲ", 16000, 16000),
                        new FastenerLoad("扣板式", 4000, 6500),
                        new FastenerLoad("拱形弹片式", 5500, 9000),
                        new FastenerLoad("木枕K式", 7500, int.MinValue),
                        new FastenerLoad("木枕混合道钉式", 500, int.MinValue)
                    };
                }

                return FastenerCatalog.zulizu;
            }
        }
        #endregion
    }
}

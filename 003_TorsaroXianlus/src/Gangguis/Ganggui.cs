/*
 * Gathers fixed rail figures as static fields: temperature limits, two material coefficients and
 * profile minimums. It also holds four lazily built lookup tables: two groups of Suoduangui
 * entries plus their union, a Gangguicicuen table and a Diquguiwen table. Each table is created on
 * its first read and the same array is handed to every later caller, so changing an element
 * changes it for everyone. Diquguiwen stores a region's highest and lowest temperatures and
 * derives a midpoint. It also exposes one static selection slot shared by the whole process, and
 * two ways to obtain a new DiquguiwenW window.
 */
using System;
using Lys.Jiekou;

namespace Torsaro.Xianlus.Gangguis
{
    /// <summary>
    ///钢轨常数
    /// </summary>
    public class Ganggui
    {
        #region 常量
        /// <summary>
        /// Every entry in Regions falls inside these bounds. Its highest maximum is 67.6 and its
        /// lowest minimum is −47.3.
        /// </summary>
        public readonly static int Zuidaguiwen = 80;//最大轨温
        public readonly static int Zuixiaoguiwen = -50;//最小轨温
        public readonly static double Zuixiaogangguicang = 4.5;//最小钢轨厚
        #region 钢轨相关常数
        public readonly static double Pengzangxisu = 0.0118;//钢轨线膨胀系数 a
        public readonly static double Tanxingmoliang = 2.058E5;//钢轨弹性模量 E（MPa）
        #endregion
        #endregion
        #region 钢轨轨腰断面参数
        public readonly static int Gouzaoguifeng = 18;//构造轨峰
        public readonly static int Zuidaguifeng = 30;
        public readonly static int Zuixiaoguifeng = 0;
        /// <summary>
        /// Static readonly fields initialise in textual order, so this reads Zuixiaoguifeng as
        /// already set and evaluates to 0 + 6 = 6.
        /// </summary>
        public readonly static int Zuixiaojueyuanguifeng = Zuixiaoguifeng + 6;
        public readonly static int Zuixiaoguitoukuan = 32;
        public readonly static double Zuixiaoguizucang = 12.5;//最小轨底厚
        #endregion
        #region 钢轨缩短规类型
        /// <summary>
        /// The table stays null until the getter first runs. After that, the same array instance is
        /// returned on each read.
        /// </summary>
        private static Suoduangui[] suoduangui125zu = null;
        /// <summary>
        ///获取12.5型缩短规组
        /// </summary>
        public static Suoduangui[] Suoduangui125zu
        {
            get
            {
                if (suoduangui125zu == null)
                {
                    // In every entry the float equals the label's leading number minus the integer
                    // divided by 1000. For example, 12.5 − 40/1000 = 12.46 and 25 − 160/1000 =
                    // 24.84.
                    suoduangui125zu = new Suoduangui[]
                    {
                        new Suoduangui("12.5-40", 12.46f,40), new
                        Suoduangui("12.5-80", 12.42f,80) ,new Suoduangui("12.5-120",
                        12.38f,120)
                    };
                }
                return suoduangui125zu;
            }
        }
        private static Suoduangui[] suoduangui250zu = null;
        /// <summary>
        ///获取25型缩短规组
        /// </summary>
        public static Suoduangui[] Suoduangui250zu
        {
            get
            {
                if (suoduangui250zu == null)
                {
                    suoduangui250zu = new Suoduangui[]
                    {
                        new Suoduangui("25-40",24.96f,40),new Suoduangui("25-80",24.92f,80),new Suoduangui("25-160",24.84f
                        ,160)
                    };
                }
                return suoduangui250zu;
            }
        }
        /// <summary>
        /// Holds the three 12.5 entries followed by the three 25 entries, six in all. They are
        /// built as separate objects from the other two tables, so a change to one of those tables
        /// has to be repeated here by hand.
        /// </summary>
        private static Suoduangui[] suoduanguizu = null;
        /// <summary>
        /// 获取缩短规组
        /// </summary>
        public static Suoduangui[] Suoduanguizu
        {
            get
            {
                if (suoduanguizu == null)
                {
                    suoduanguizu = new Suoduangui[]
                    {
                        new Suoduangui("12.5-40", 12.46f,40), new
                        Suoduangui("12.5-80", 12.42f,80) ,new Suoduangui("12.5-120",
                        12.38f,120),
                        new Suoduangui("25-40",24.96f,40),new Suoduangui("25-80",24.92f,80)
                        ,new Suoduangui("25-160",24.84f
                        ,160)
                    };
                }
                return suoduanguizu;
            }
        }
        #endregion
        #region 钢轨磁场
        private static Gangguicicuen[] cicuenzu = null;
        /// <summary>
        ///获取磁场组
        /// </summary>
        public static Gangguicicuen[] Cicuenzu
        {
            get
            {
                if (cicuenzu == null)
                {
                    // Thirteen rows, ordered by a first argument that falls from 75 to 9. Several
                    // rows use double.MinValue in the fifth to seventh arguments in place of a
                    // figure, so readers of those columns must test for it.
                    cicuenzu = new Gangguicicuen[] 
                    {
                        new Gangguicicuen(75,192,150,75,55.3f,104.4f,32.3f,20,95.037f, 74.414f),
                    new Gangguicicuen(60, 176, 150, 73, 48, 94, 30, 16.5f, 77.45f, 60.64f),
                    new Gangguicicuen(50, 152, 132, 70, 42, 83, 27, 15.5f, 65.8f, 51.514f),
                    new Gangguicicuen(45, 145, 126, 67, 44, double.MinValue, double.MinValue, 14.5f, 57.61f, 45.546f),
                    new Gangguicicuen(43, 140, 114,70, 42, 71, 27, 14.5f, 57, 44.653f),
                    new Gangguicicuen(38,134,114,68,double.MinValue,double.MinValue,double.MinValue,13,49.5f,38.732f),
                    new Gangguicicuen(33,120,110,60,double.MinValue,double.MinValue,double.MinValue,12.5f,42.5f,33.286f),
                    new Gangguicicuen(30,107.95f,107.95f,60.33f,30.95f,57.55f,19.45f,12.3f,38.32f,30.1f),
                    new Gangguicicuen(24,107,91,51,double.MinValue,double.MinValue,double.MinValue,10.9f,31.25f,24.46f),
                    new Gangguicicuen(22,93.66f,93.66f,50.8f,26.99f,50,16.67f,10.72f,28.39f,22.3f),
                    new Gangguicicuen(15,79.37f,79.37f,42.86f,22.22f,43.65f,13.5f,8.33f,19.33f,15.2f),
                   new Gangguicicuen(12,69.85f,69.85f,38.1f,19.85f,37.7f,12.3f,7.54f,15.4f,12.2f),
                    new Gangguicicuen(9,63.5f,63.5f,32.1f,17.48f,35.72f,10.3f,5.9f,11.3f,8.94f)
                    };
                }
                return cicuenzu;
            }
        }
        #endregion
        #region 钢轨轨温
        private static Diquguiwen[] diquguiwenzu = null;
        /// <summary>
        /// 获取区域轨温组
        /// </summary>
        public static Diquguiwen[] Regions
        {
            get
            {
                if (diquguiwenzu == null)
                {
                    // Each entry takes a region name, then the highest temperature, then the
                    // lowest. Lookups by name must match the string exactly, because nothing here
                    // normalises it.
                    diquguiwenzu = new Diquguiwen[] 
                    {
                        new Diquguiwen("北京",62.6,-27.4),
                        new Diquguiwen("天津",65.0,-22.9),
                        new Diquguiwen("石家庄",62.7,-26.5),
                        new Diquguiwen("承德",61.5,-23.3),
                        new Diquguiwen("张家口",60.9,-26.2),
                        new Diquguiwen("唐山",63.3,-22.6),
                        new Diquguiwen("保定",63.3,-23.7),
                        new Diquguiwen("邢台",61.8,-22.4),

                        new Diquguiwen("太原",61.4,-29.5),
                        new Diquguiwen("大同",58.0,-30.5),
                        new Diquguiwen("运城",65.0,-18.9),

                        new Diquguiwen("呼和浩特",58.0,-36.2),
                        new Diquguiwen("满洲里",58.7,-46.9),
                        new Diquguiwen("二连浩特",59.9,-40.2),
                        new Diquguiwen("包头",59.5,-32.8),
                        new Diquguiwen("赤峰",62.5,-31.4),
                        new Diquguiwen("集宁",55.7,-33.8),

                        new Diquguiwen("沈阳",59.3,-33.1),
                        new Diquguiwen("本溪",57.3,-32.3),
                        new Diquguiwen("丹东",57.8,-31.9),
                        new Diquguiwen("锦州",61.8,-24.7),
                        new Diquguiwen("大连",56.1,-21.1),

                        new Diquguiwen("长春",59.5,-36.5),
                        new Diquguiwen("四平",56.6,-38.7),
                        new Diquguiwen("延吉",60.3,-37.1),
                        new Diquguiwen("通化",55.5,-36.3),

                        new Diquguiwen("哈尔滨",59.1,-41.4),
                        new Diquguiwen("齐齐哈尔",60.1,-39.5),
                        new Diquguiwen("佳木斯",56.4,-39.6),
                        new Diquguiwen("牡丹江",57.2,-39.7),
                        new Diquguiwen("安达",59.5,-44.3),

                        new Diquguiwen("嫩江",58.1,-47.3),
                        new Diquguiwen("加格达奇",57.3,-45.4),

                        new Diquguiwen("昆明",52.3,-5.4),
                        new Diquguiwen("宜宾",59.5,-3.0),
                        new Diquguiwen("西昌",59.7,-6.0),

                        new Diquguiwen("贵阳",61.3,-7.8),
                        new Diquguiwen("遵义",58.7,-7.1),
                        new Diquguiwen("安顺",54.3,-7.6),
                        new Diquguiwen("桐梓",57.5,-6.9),
                        
                        new Diquguiwen("济南",62.5,-19.7),
                        new Diquguiwen("德州",63.4,-27.0),
                        new Diquguiwen("青岛",56.6,-20.5),
                        new Diquguiwen("兖州",61.0,-19.0),

                        new Diquguiwen("南京",63.0,-14.0),
                        new Diquguiwen("徐州",63.3,-22.6),
                        new Diquguiwen("上海",60.3,-12.1),
                        new Diquguiwen("杭州",62.1,-10.5),
                        new Diquguiwen("金华",61.2,-9.6),
                        new Diquguiwen("合肥",61.0,-20.6),
                        new Diquguiwen("安庆",64.7,-12.5),
                        new Diquguiwen("福州",59.8,-2.5),
                        new Diquguiwen("厦门",58.5,-2.0),
                        new Diquguiwen("九江",61.0,-10.0),

                        new Diquguiwen("郑州",63.0,-17.9),
                        new Diquguiwen("开封",63.0,-16.0),
                        new Diquguiwen("安阳",61.7,-21.7),
                        new Diquguiwen("许昌",61.9,-17.4),
                        new Diquguiwen("洛阳",64.2,-20.0),
                        new Diquguiwen("南阳",63.2,-21.2),
                        new Diquguiwen("信阳",62.0,-20.0),
                        new Diquguiwen("宜昌",63.9,-9.8),
                        new Diquguiwen("武昌",61.3,-18.1),

                        new Diquguiwen("西安",65.2,-20.6),
                        new Diquguiwen("延安",59.7,-25.4),
                        new Diquguiwen("汉中",58.0,-10.1),
                        new Diquguiwen("宝鸡",61.6,-16.1),
                        new Diquguiwen("安康",61.7,-9.5),

                        new Diquguiwen("兰州",59.1,-23.3),
                        new Diquguiwen("玉门",56.7,-28.2),
                        new Diquguiwen("酒泉",58.4,-31.6),
                        new Diquguiwen("天水",58.2,-19.2),
                        new Diquguiwen("西宁",53.5,-26.6),
                        new Diquguiwen("格尔木",53.1,-33.6),

                        new Diquguiwen("银川",59.3,-30.6),
                        new Diquguiwen("中卫",58.5,-29.2),

                        new Diquguiwen("乌鲁木齐",60.7,-41.5),
                        new Diquguiwen("塔城",61.3,-39.2),
                        new Diquguiwen("克拉玛依",62.9,-35.9),
                        new Diquguiwen("吐鲁番",67.6,-28.0),
                        new Diquguiwen("哈密",63.9,-32.0),
                        new Diquguiwen("库尔勒",60.0,-28.1),
                        new Diquguiwen("喀什",60.1,-24.4),

                        new Diquguiwen("成都",60.1,-5.9),
                        new Diquguiwen("资阳",59.2,-4.0),
                        new Diquguiwen("内江",61.1,-3.0),
                        new Diquguiwen("锦阳",57.1,-2.3),

                        new Diquguiwen("重庆",64.0,-2.5),

                        new Diquguiwen("广州",58.7,-0.3),
                        new Diquguiwen("韶关",62.0,-4.3),
                        new Diquguiwen("深圳",58.7,0.2),
                        new Diquguiwen("湛江",58.1,2.8),
                        new Diquguiwen("郴州",61.3,-9.0),
                        new Diquguiwen("衡阳",61.3,-7.9),
                        new Diquguiwen("长沙",63.0,-11.3),

                        new Diquguiwen("南宁",60.4,-2.1),
                        new Diquguiwen("桂林",59.7,-5.0),
                        new Diquguiwen("柳州",59.2,-3.8),
                        new Diquguiwen("河口",60.9,1.9),

                        new Diquguiwen("拉萨",49.4,-16.5),
                        new Diquguiwen("日喀则",58.2,-25.1),

                        new Diquguiwen("台北",58.6,-2.0),
                        new Diquguiwen("台南",59.0,2.0),

                        new Diquguiwen("香港",56.1,0),
                        new Diquguiwen("蚌埠",64.5,-19.4),
                        new Diquguiwen("邵武",60.4,-7.9),
                        new Diquguiwen("南昌",60.6,-9.3),
                    };
                }
                return diquguiwenzu;
            }
        }


        #endregion
       
    }
    /// <summary>
    /// 区域轨温
    /// </summary>
    public class Diquguiwen : IGetcuangti
    {
        /// <summary>
        /// The private constructor keeps outside code from creating empty instances. Rows come only
        /// from the internal constructor used by Regions.
        /// </summary>
        private Diquguiwen()
        { }
        internal Diquguiwen(string diqu, double zuigao, double zuidi) 
        { 
            this.diqu=diqu;
            this.zuigao = zuigao;
            this.zuidi = zuidi;
        }
        #region 字段
        private readonly string diqu;
        /// <summary>
        /// Both bounds are stored unrounded, and the properties round on read. The midpoint is
        /// taken from the unrounded values, so 62.6 and −27.4 give (62.6 − 27.4) / 2 = 17.6.
        /// Math.Round with a digit count rounds exact halves to the even digit by default.
        /// </summary>
        private readonly double zuigao;
        private readonly double zuidi;
        #endregion
        #region 属性
        /// <summary>
        ///地区名
        /// </summary>
        public string Diqu { get { return this.diqu; } }
        /// <summary>
        /// 获取最大轨温
        /// </summary>
        public double Zuigaoguiwen { get { return Math.Round(zuigao, 1); } }
        /// <summary>
        /// 获取最低轨温
        /// </summary>
        public double Zuidiguiwen { get { return Math.Round(zuidi, 1); } }
        /// <summary>
        /// 获取中间轨温
        /// </summary>
        public double Zongjianguiwen { get { return Math.Round( ( zuidi + zuigao)/2 ,1); } }
        #endregion
        /// <summary>
        /// 弹出区域选择窗口
        /// </summary>
        /// <returns></returns>
        public static System.Windows.Window Caxuan() { return new DiquguiwenW(true); }
        /// <summary>
        /// A single static slot shared by every instance and caller. It is typed as object, so
        /// whatever is stored through Xuanze must be cast back by the reader.
        /// </summary>
        internal static object selection = null;
        /// <summary>
        /// 获取或设置该区域
        /// </summary>
        public static object Xuanze { get { return selection; } set {selection= value ; } }
        #region IGetcuangti 成员

        /// <summary>
        /// Calls the parameterless DiquguiwenW constructor and creates a new window on each call.
        /// Caxuan passes true to the same constructor.
        /// </summary>
        public object Getcuangti()
        {
            return new DiquguiwenW();
        }

        #endregion
    }
}

/*
 * Defines the application's routed commands and a static catalogue of calculation entries.
 * Cengxuxiangmu returns a fresh Cengxujixiangmu each time, and its Getsiliji appends the 21 shared
 * Xiangmusili entries to the caller's collection. Each entry carries an image key, a name, a
 * description, a menu path, a type string built from one of the calculation classes, and a group
 * number. Its icon is built on demand from one resource dictionary loaded for all entries.
 */
using System;
using System.Windows.Input;
using Lys.Jiekou;
using System.Collections.ObjectModel;
using Wpfs.Cs;
using System.Windows;
using System.Windows.Controls;
using Lys.Xuliehuas;

namespace Torsaro.Xianlus.Xlyhs {
    /// <summary>
    /// 线路养护类
    /// </summary>
    public static class Xlyh {
        /// <summary>
        /// 计算
        /// </summary>
        public static RoutedUICommand MJisuan;
        /// <summary>
        /// 导入数据
        /// </summary>
        public static RoutedUICommand MDaorusuju;
        /// <summary>
        /// 导出数据
        /// </summary>
        public static RoutedUICommand MDaocusuju;
        /// <summary>
        /// 修正
        /// </summary>
        public static RoutedUICommand MXiuzeng;
        /// <summary>
        /// 分析
        /// </summary>
        public static RoutedUICommand MFenxi;
        /// <summary>
        /// 编辑权限
        /// </summary>
        public static RoutedUICommand MBianji;
        /// <summary>
        /// 设置编辑密码
        /// </summary>
        public static RoutedUICommand MGaibianjimima;
        /// <summary>
        /// Runs once, before any command field is first used.
        /// </summary>
        static Xlyh() {
            MXiuzeng = null;

            // Only MJisuan gets a key gesture, Alt+D; the underscore in its text marks D as the
            // access key.
            InputGestureCollection jisuanshurudan = new InputGestureCollection();
            jisuanshurudan.Add(new KeyGesture(Key.D, ModifierKeys.Alt));//alt+D
            // All of these commands use typeof(object) as their owner type.
            MJisuan = new RoutedUICommand("计算(_D)", "MJisuan", typeof(object), jisuanshurudan);
            MDaorusuju = new RoutedUICommand("导入数据", "MDaorusuju", typeof(object));
            MDaocusuju = new RoutedUICommand("导出数据", "MDaocusuju", typeof(object));
            MXiuzeng = new RoutedUICommand("修正", "MXiuzeng", typeof(object));
            MBianji = new RoutedUICommand("编辑权限", "MBianji", typeof(object));
            MGaibianjimima = new RoutedUICommand("设置编辑密码", "MGaibianjimima", typeof(object));
            MFenxi = new RoutedUICommand("分析", "MFenxi", typeof(object));
        }
        public static ICengxujixiangmu Cengxuxiangmu {
            get {
                return new Cengxujixiangmu();
            }
        }
        private class Cengxujixiangmu : ICengxujixiangmu {
            /// <summary>
            /// Getsiliji adds the entries in this order. Arguments follow the constructor: image
            /// key, name, description, path, type string, group. Group 0 marks the first twelve
            /// entries and group 1 the other nine. The two "guifengsezi" entries share one image
            /// key and so show the same icon.
            /// </summary>
            private static readonly IXiangmusili[] silizu = new IXiangmusili[]
            {
                new Xiangmusili("quxianzengsi","曲线正矢","  -计算曲线正矢，计算修正拨量；根据正矢合"
                    + "理优化曲线半径和缓和长度。","线路\\曲线",
                    Xuliehua.ToTypeAssembly(typeof(Quxians.Zengsi)),0),
                new Xiangmusili("quxianzengsiculi","正矢处理","  -处理曲线正矢检测数据。","线路\\曲线",
                    Xuliehua.ToTypeAssembly(typeof(Quxians.Zengsiculi)),0),
                new Xiangmusili("caogaojisuan","超高计算","  -根据行车速度、次数、重量和曲线半径，计算和设置曲线超高。","线路\\曲线",
                    Xuliehua.ToTypeAssembly(typeof(Quxians.Caogao)),0),

                new Xiangmusili("suoduanguipeizi","缩短轨配置","  -在曲线中，对缩短轨的根数和具体位置进行配置。","线路\\钢轨",
                    Xuliehua.ToTypeAssembly(typeof(Quxians.Suoduanguipeizi)),0),
                new Xiangmusili("tiaozengguifeng","调整轨缝","  -按照轨缝设置标准，调整左右股钢轨串动量。","线路\\钢轨",
                    Xuliehua.ToTypeAssembly(typeof(Gangguis.Tiaozengguifeng)),0),
                new Xiangmusili("mohaopeigui","磨耗配轨","  -在曲线磨耗地段，利用配置曲线上股钢轨，更换掉磨耗的钢轨。","线路\\钢轨",
                    Xuliehua.ToTypeAssembly(typeof(Gangguis.Mohaopeigui)),0),

                new Xiangmusili("ziju","支距计算","  -道岔导曲线支距计算。","线路\\道岔",
                    Xuliehua.ToTypeAssembly(typeof(Daocas.Ziju)),0),
                new Xiangmusili("fudaizengsi","附带正矢","  -计算附带曲线正矢，计算修正拨量；根据正矢合理优化附带半径和缓和长度。","线路\\道岔",
                    Xuliehua.ToTypeAssembly(typeof(Daocas.Fudaizengsi)),0),
                new Xiangmusili("fudaiziju","附带支距","  -计算附带曲线支距。","线路\\道岔",
                    Xuliehua.ToTypeAssembly(typeof(Daocas.Fudaiziju)),0),
                new Xiangmusili("fudailaseng","附带拉绳","  -计算拉绳法附带曲线支距。","线路\\道岔",
                    Xuliehua.ToTypeAssembly(typeof(Daocas.Fudailaseng)),0),
                new Xiangmusili("cahoucazenziju","岔后支距","  -计算道岔后支距。","线路\\道岔",
                    Xuliehua.ToTypeAssembly(typeof(Daocas.Cahoucazenziju)),0),
                new Xiangmusili("daocagenghuan","道岔更换","  -计算更换道岔的位置。","线路\\道岔",
                    Xuliehua.ToTypeAssembly(typeof(Daocas.Daocagenghuan)),0),

                //轨道
                new Xiangmusili("guifengsezi","轨缝设置","  -普通线路地段,根据轨温变化和设置轨缝值。","线路\\钢轨",
                    Xuliehua.ToTypeAssembly(typeof(Gangguis.Guifengsezi)),1),
                new Xiangmusili("guizenpeizi","轨枕配置","  -轨枕在钢轨中的a、b和c间距和每节钢轨配置轨枕根数进行配置。","线路\\轨枕",
                    Xuliehua.ToTypeAssembly(typeof(Guizens.Guizenpeizi)),1),
                
                new Xiangmusili("kongdatou","空搭头","  -更换曲线钢轨时，在曲线上下股上配置更换的钢轨组的位置。","线路\\曲线",
                    Xuliehua.ToTypeAssembly(typeof(Quxians.Kongdatou)),1),

                new Xiangmusili("quxianbanjing","曲线半径正矢","  -根据曲线半径和弦长计算正矢或曲线正矢和弦长计算半径。","线路\\曲线",
                    Xuliehua.ToTypeAssembly(typeof(Quxians.Quxianbanjingzengsi)),1),
                new Xiangmusili("quxianzuangwei","曲线桩位里程","  -根据曲线缓和长、全长和弦长计算各个桩位点和里程。","线路\\曲线",
                    Xuliehua.ToTypeAssembly(typeof(Quxians.Quxianzuangwei)),1),
                new Xiangmusili("quxianquancang","曲线全长","  -通过曲线转角和缓和长、计算曲线全长。","线路\\曲线",
                    Xuliehua.ToTypeAssembly(typeof(Quxians.Quxianquancang)),1),
                
                new Xiangmusili("guiwenjisuan","轨温计算","  -根据当地最高轨温和最低轨温计算中间轨温及轨温差。","线路\\钢轨",
                    Xuliehua.ToTypeAssembly(typeof(Gangguis.Guiwen)),1),
                
                //无缝线路
                new Xiangmusili("guifengsezi","预留轨缝","  -无缝线路锁定轨温时，预留的长轨地段和缓冲地段的预留轨缝。","线路\\无缝",
                    Xuliehua.ToTypeAssembly(typeof(Wufeng.Yuliuguifeng)),1),            
                new Xiangmusili("wenduli","温度力","  -根据钢轨截面和轨温差计算无缝线路钢轨温度力。","线路\\无缝",
                    Xuliehua.ToTypeAssembly(typeof(Wufeng.Wenduli)),1),
            };
            /// <summary>
            /// The single name that Ming returns for the whole catalogue.
            /// </summary>
            private static readonly string ming = "计算";

            public string Ming {
                get {
                    return Cengxujixiangmu.ming;
                }
            }
            /// <summary>
            /// Appends without clearing, so calling it twice on the same collection adds every
            /// entry twice.
            /// </summary>
            public void Getsiliji(Collection<IXiangmusili> xiangmusiliji) {
                foreach (IXiangmusili v in Cengxujixiangmu.silizu) {
                    xiangmusiliji.Add(v);
                }
            }
        }


        private class Xiangmusili : IXiangmusili {
            /// <summary>
            /// Shared by all entries and loaded once in the static constructor; if loading fails,
            /// the error surfaces as a type-initialization exception the first time Xiangmusili is
            /// used.
            /// </summary>
            private static ResourceDictionary r;
            private string tulujing;
            private string ming;
            private string lujing;
            private string suoming;
            private string leiming;
            private int fenlei;
            static Xiangmusili() {//资源文件dll
                r = new ResourceDictionary();
                // The pack URI points at Image.xaml inside the Luying assembly, so that assembly
                // must be loadable when this runs.
                r.Source = new Uri("pack://application:,,,/Luying;component/Image.xaml", UriKind.Absolute); 
            }
            /// <summary>
            /// Parameter order differs from field order: the third argument is the description and
            /// the fourth is the menu path.
            /// </summary>
            internal Xiangmusili(string tulujing, string ming, string suoming, string lujing, string leiming, int fenlei) {
                this.tulujing = tulujing;
                this.ming = ming;
                this.suoming = suoming;
                this.lujing = lujing;
                this.leiming = leiming;
                this.fenlei = fenlei;

            }

            #region IXiangmusili 成员

            public object Image {
                get {
                    // A missing key, or a resource that is not an array, yields null and no icon.
                    Array cangs = r[Tulujing] as Array;

                    if (cangs == null) {
                        return null;
                    }
                    // A new 40×40 Canvas is built on every read, so each caller gets its own
                    // element.
                    Canvas canvas = new Canvas();
                    canvas.Width = 40;
                    canvas.Height = 40;
                    // Every array element is cast to PathData, so any other element type throws.
                    foreach (PathData s in cangs) {
                        canvas.Children.Add(s.ToPath());
                    }
                    return canvas;
                }
            }

            /// <summary>
            /// Also serves as the resource key that Image looks up.
            /// </summary>
            public string Tulujing {
                get { return this.tulujing; }
            }

            public string Ming {
                get { return this.ming; }
            }

            public string Lujing {
                get { return this.lujing; }
            }
            public string Suoming {
                get {
                    return this.suoming;
                }
            }
            public string Leiming {
                get {
                    return this.leiming;
                }
            }
            public int Fenlei {
                get {
                    return this.fenlei;
                }
            }
            #endregion
        }
    }
}

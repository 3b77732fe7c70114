/*
 * Publishes a fixed catalog of configuration items through Xl.Cengxuxiangmu. Each read returns a
 * new Cengxujixiangmu, whose Getsiliji appends the same eight static Xiangmusili records to the
 * caller's collection. Each record holds a name, a path, a short text, a category number and a
 * type string from Xuliehua.ToTypeAssembly. Each record also builds its icon on demand from path
 * data in one resource dictionary loaded from a pack URI. The item list and the dictionary are
 * both built in static constructors, so they are created on first use and shared by every
 * instance.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using Wpfs.Cs;
using Wpfs;
using Lys.Xuliehuas;

namespace Torsaro.Xianlus.Xls
{
    public static class Xl
    {
        private sealed class Xiangmusili : Lys.Jiekou.IXiangmusili
        {
            /// <summary>
            /// Shared by every item and filled once in the static constructor. If the pack URI
            /// cannot be loaded there, the constructor throws and the type stays unusable, with
            /// each later access failing with TypeInitializationException.
            /// </summary>
            private readonly static System.Windows.ResourceDictionary r;
            #region 构造
            static Xiangmusili()
            {
                r = new ResourceDictionary(); r.Source = new Uri("pack://application:,,,/Luying;component/Image.xaml", UriKind.Absolute);           
            }
            /// <summary>
            /// Arguments come in the order image key, Ming, Suoming, Lujing, Leiming, Fenlei. Call
            /// sites must keep that order, because the five strings share one type and a swapped
            /// pair still compiles.
            /// </summary>
            internal Xiangmusili(string tulujing, string ming, string suoming, string lujing, string leiming, int fenlei)
            {
                this.tulujing = tulujing;
                this.ming = ming;
                this.lujing = lujing;
                this.suoming = suoming;
                this.leiming = leiming;
                this.fenlei = fenlei;
            }
            #endregion

            #region 创建属性配置项目接口
            #region 变量名 - tulujing
            private readonly string tulujing; 
            #endregion
            public object Image
            {
                get 
                {
                    // The key in tulujing selects an entry in the shared dictionary. When that
                    // entry is not an Array, including when the lookup gives null, no icon is
                    // produced.
                    Array arr = r[tulujing] as Array;
                    if (arr == null)
                        return null;

                    // A new 40 by 40 Canvas is built on every read, so each caller gets its own
                    // element and not one visual shared between parents.
                    Canvas can = new Canvas();
                    can.Width = 40;
                    can.Height = 40;

                    // The foreach casts each element to PathData, so an array holding any other
                    // type throws InvalidCastException here.
                    foreach (PathData item in arr)
                    {
                        can.Children.Add(item.ToPath());
                    }

                    return can;
                }
            }
            #region 配置项目名称 - ming
            private readonly string ming;

            public string Ming
            {
                get { return ming; }
            }
            #endregion

            #region 配置项目文件路径 - lujing
            private readonly string lujing;

            public string Lujing
            {
                get { return lujing;}
            }
            #endregion

            #region 配置项目缩略字符 - suoming
            private readonly string suoming;

            public string Suoming
            {
                get { return suoming; }
            }
            #endregion

            #region 参与序列化的类型 - leiming
            private readonly string leiming;

            public string Leiming
            {
                get { return leiming; }
            }
            #endregion

            #region Fenlei - 配置项目类型
            private readonly int fenlei;
            public int Fenlei
            {
                get { return fenlei; }
            }
            #endregion 
            #endregion
        }
        public static Lys.Jiekou.ICengxujixiangmu Cengxuxiangmu
        {
            // Each read creates a new instance, but the item array and name are static, so every
            // instance hands out the same eight item objects.
            get { return new Cengxujixiangmu(); }
        }
        private class Cengxujixiangmu : Lys.Jiekou.ICengxujixiangmu
        {
            private readonly static Lys.Jiekou.IXiangmusili[] silizu;

            #region IMingdan 成员
            private readonly static string ming;
            public string Ming
            {
                get { return ming; }
            }
            #endregion

            /// <summary>
            /// Appends the items in array order without clearing the collection first, so calling
            /// this twice on one collection lists every item twice; a null collection throws on the
            /// first Add.
            /// </summary>
            public void Getsiliji(System.Collections.ObjectModel.Collection<Lys.Jiekou.IXiangmusili> xiangmusiliji)
            {
                foreach (Lys.Jiekou.IXiangmusili item in silizu)
                {
                    xiangmusiliji.Add(item);
                }
            }

            public Cengxujixiangmu()
            {

            }

            #region 构造
            /// <summary>
            /// Runs once, before first use of this class. Each Leiming string comes from
            /// Xuliehua.ToTypeAssembly on the listed type, and Fenlei is 2 for every item except
            /// gangguiduanmian, which uses 3.
            /// </summary>
            static Cengxujixiangmu()
            {
                ming = "线路";
                //道岔

                silizu = new Lys.Jiekou.IXiangmusili[]{
                           new Xiangmusili("daocacicun","道岔尺寸","  -道岔各部尺寸。","线路\\道岔",
                               Xuliehua.ToTypeAssembly(typeof(Torsaro.Xianlus.Daocas.Daocacicuen)),2),                   
                //钢轨

                    new Xiangmusili("gangguicicun","钢轨尺寸","  -钢轨横截面各部尺寸。","线路\\钢轨",
                               Xuliehua.ToTypeAssembly(typeof(Torsaro.Xianlus.Gangguis.Gangguicicuen)),2),
                    new Xiangmusili("gangguiduanmian","钢轨断面图","  -43,50,60和75公斤钢轨断面图。","线路\\钢轨",
                               Xuliehua.ToTypeAssembly(typeof(Torsaro.Xianlus.Gangguis.Gangguiduanmiantu)),3),
                //轨枕              
                    new Xiangmusili("guizenjianjucicun","轨枕间距尺寸","  -轨枕间隔距离尺寸。","线路\\轨枕",
                               Xuliehua.ToTypeAssembly(typeof(Torsaro.Xianlus.Guizens.Guizenjianju)),2),
                //零配件
                    new Xiangmusili("guijukoujian","轨距扣件","  -钢轨类型及轨距的扣件组合类型。","线路\\零配件",
                               Xuliehua.ToTypeAssembly(typeof(Torsaro.Xianlus.Lingpeis.FastenerAssembly)),2),
                //无缝
                    new Xiangmusili("wufengzuli","无缝阻力","  -无缝线路各种类型接头，道床阻力。","线路\\无缝",
                               Xuliehua.ToTypeAssembly(typeof(Torsaro.Xianlus.Gangguis.Jietouzuli)),2),
                //钢轨
                    new Xiangmusili("suoduangui","缩短轨","  -12.5和25标准缩短轨缩短量和实际长度。","线路\\钢轨",
                               Xuliehua.ToTypeAssembly(typeof(Torsaro.Xianlus.Gangguis.Suoduangui)),2),
                    new Xiangmusili("diquguiwen","地区轨温","  -各地区最高,最低和平均轨温","线路\\钢轨",
                               Xuliehua.ToTypeAssembly(typeof(Torsaro.Xianlus.Gangguis.Diquguiwen)),2),


                };

            }

            #endregion
        }
    }   
   
}

/*
 * Computes a curve length L from L1, L2, R and the angle A when the Isjisuan flag is switched on,
 * and exposes a Visibility that follows that flag. Quxianquancang hands out a new QuxianquancangW
 * through Getcuangti. Zengsibiao declares static routed UI commands that are owned by its type.
 */
#region

using System;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using Lys;
using Lys.Jiekou;
using Torsaro.Xianlus.Xunjians;
using Wpfs;
using Wpfs.Cs;

#endregion

namespace Torsaro.Xianlus.Quxians
{
    public class Quxianquancang : Quxiancansu, IGetcuangti
    {
        private bool isjisuan = false;

        public bool Isjisuan
        {
            get { return isjisuan; }
            // The field is stored before Jisuan runs, and Jisuan may set the flag back to false;
            // Kesi is re-announced afterwards in either case.
            set
            {
                isjisuan = value;
                if (value)
                    Jisuan();
                Ongengxin("Kesi");
            }
        }
        /// <summary>
        /// Visible only while isjisuan is true, so it tracks the latest value written through
        /// Isjisuan.
        /// </summary>
        public Visibility Kesi
        {
            get
            {
                if (!isjisuan)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public object Getcuangti()
        {
            return new QuxianquancangW();
        }

        /// <summary>
        /// Adds the mean of L1 and L2 to the arc R·A, with A converted from degrees to radians, and
        /// rounds to three decimals. For example L1=10, L2=20, R=5 and A=90 give 15 + 7.854 =
        /// 22.854.
        /// </summary>
        private void Jisuan()
        {
            var jl1 = Math.Round((L1 + L2) / 2d + R * (A / 180d * Math.PI), 3);
            if (jl1 < Quxian.ZuixiaoYL)
            {
                // A result below Quxian.ZuixiaoYL leaves L unchanged and switches the flag off
                // through the property, which notifies Kesi again.
                Isjisuan = false;
                return;
            }
            
            L = jl1;
        }
    }

    

    internal class Zengsibiao : Dg
    {
        public Zengsibiao()
        {
        }

        /// <summary>
        /// Each command is registered with Zengsibiao as owner type so that bindings can refer to
        /// it by these static fields.
        /// </summary>
        public static RoutedUICommand MQingcufusihang = new RoutedUICommand("清除付矢行",
            "MQingcufusihang", typeof (Zengsibiao));

        public static RoutedUICommand MCarufusihang = new RoutedUICommand("插入付矢行",
            "MCarufusihang", typeof (Zengsibiao));

        public static RoutedUICommand MSancufusihang = new RoutedUICommand("删除付矢行",
            "MSancufusihang", typeof (Zengsibiao));

        public static RoutedUICommand MSetyuanqu = new RoutedUICommand("设置圆曲",
            "MSetyuanqu", typeof (Zengsibiao));

        public static RoutedUICommand MQuxiaoyuanqu = new RoutedUICommand("取消圆曲",
            "MQuxiaoyuanqu", typeof (Zengsibiao));
    }
}

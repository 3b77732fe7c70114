/*
 * Lazily builds one shared table of Daocuangzuli rows, which Groups creates on its first read and
 * returns again on every later read. Each row's first argument is a group number from 0 to 3 and
 * its second is a Daocuangleixing value cast to int. Groups 0 and 1 have two rows each; groups 2
 * and 3 have one each.
 */
namespace Torsaro.Xianlus.Daocuangs
{
    /// <summary>
    /// 道床常数
    /// </summary>
    public class Daocuang
    {
        private static Daocuangzuli[] zulizu;
        /// <summary>
        /// 获取阻力组
        /// </summary>
        public static Daocuangzuli[] Groups 
        {
            get
            {
                if (zulizu == null)
                {
                    // Rows put int.MinValue in either the fourth or the sixth argument in place of
                    // a figure, so code that reads those columns must test for that value before
                    // doing arithmetic.
                    zulizu = new Daocuangzuli[]
                    {
                        //无缝
                        new Daocuangzuli(0,(int)Torsaro.Xianlus.Lus.Daocuangleixing.Gongdi,7000,int.MinValue,61,64),
                        new Daocuangzuli(0,(int)Torsaro.Xianlus.Lus.Daocuangleixing.Qinxing,4000,int.MinValue,35,37),

                        new Daocuangzuli(1,(int)Torsaro.Xianlus.Lus.Daocuangleixing.Gongdi,10000,int.MinValue,87,91),
                        new Daocuangzuli(1,(int)Torsaro.Xianlus.Lus.Daocuangleixing.Qinxing,7000,int.MinValue,62,64),

                        //设备耦联
                        new Daocuangzuli(2,(int)Torsaro.Xianlus.Lus.Daocuangleixing.Gongdi,12500,int.MinValue,109,115),
                        
                        //随钢轨道床
                        new Daocuangzuli(3,(int)Torsaro.Xianlus.Lus.Daocuangleixing.Gongdi,18300,152,160,int.MinValue)
                    };
                }
                return zulizu;
            }
        }

    }

}

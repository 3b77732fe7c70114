namespace Torsaro.Xianlus.Lus
{
    /// <summary>
    /// 道床类型: 工地 and 轻型, stored as an int in the ballast resistance table.
    /// </summary>
    public enum Daocuangleixing
    {
        Gongdi,
        Qinxing
    }
}

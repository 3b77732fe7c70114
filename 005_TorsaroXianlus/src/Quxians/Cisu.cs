namespace Torsaro.Xianlus.Quxians
{
    /// <summary>
    /// Values of Zengsiculi.Cisu, the number of versine readings less one: d one reading, F two.
    /// </summary>
    static class Cisu
    {
        internal const int d = 0;
        internal const int F = 1;
    }
}

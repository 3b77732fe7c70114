/*
 * Holds one shared read-only value, Zuidasudu, set to 400.
 */
namespace Torsaro.Xianlus
{
    public class Sudu
    {
        public static readonly int Zuidasudu = 400;
    }
}

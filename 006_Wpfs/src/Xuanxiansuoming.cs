/*
 * Holds two strings, Xiang and Suoming, both null until set. Their fields are protected, so
 * subclasses can reach them directly.
 */
namespace Wpfs
{
    public class Xuanxiansuoming
    {
        protected string xiang;
        protected string suoming;

        public string Xiang 
        {
            get { return xiang; }
            set { xiang = value; }
        }

        public string Suoming
        {
            get { return suoming; }
            set { suoming = value; }
        }
    }
}

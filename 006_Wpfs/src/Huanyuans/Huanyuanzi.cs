/*
 * An immutable record of one change to an object: the object (lei), two names, two Dongzuo
 * actions, and the values xinzi and jiuzi. Every field is readonly and set only by the four
 * constructors, which fill different subsets of them. The getters expose the fields, but the
 * actions are visible only inside the assembly.
 */
using System.Reflection;
namespace Wpfs.Huanyuans 
{
    public class Huanyuanzi
    {
        private readonly object lei;
        private readonly object ming1;
        private readonly object ming2;
        private readonly Dongzuo dongzuo1;
        private readonly Dongzuo dongzuo2;
        private readonly object xinzi;
        private readonly object jiuzi;
        /// <summary>
        /// Both names get the same string, and both actions are None.
        /// </summary>
        internal Huanyuanzi(object lei, string ming)
        {
            this.lei = lei;
            ming1 = ming2 = ming;
            // Reads Huanyuan.Xinzi and Huanyuan.Jiuzi at the moment of construction.
            xinzi = Huanyuan.Xinzi;
            jiuzi = Huanyuan.Jiuzi;
            dongzuo2 = dongzuo1 = Dongzuo.None;
        }
        /// <summary>
        /// Both actions are left at Dongzuo's default value.
        /// </summary>
        internal Huanyuanzi(object lei, string ming, object xinzi, object jiuzi)
        {
            this.lei = lei;
            ming1 = ming2 = ming;
            this.xinzi = xinzi;
            this.jiuzi = jiuzi;
        }
        /// <summary>
        /// Ming1 and Ming2 hold the property's name, as other records do, and both actions are Add.
        /// </summary>
        internal Huanyuanzi(object lei, PropertyInfo muxing, object xinzi, object jiuzi)
        {
            this.lei = lei;
            ming1 = ming2 = muxing.Name;
            this.xinzi = xinzi;
            this.jiuzi = jiuzi;
            dongzuo2 = dongzuo1 = Dongzuo.Add;
        }
        /// <summary>
        /// This is the only form that sets each side's action and name separately, and its names
        /// may be any object, not only strings.
        /// </summary>
        internal Huanyuanzi(object lei, Dongzuo dongzuo1, object ming1, object xinzi, Dongzuo dongzuo2, object ming2, object jiuzi)
        {
            this.lei = lei;
            this.dongzuo1 = dongzuo1;
            this.ming1 = ming1;
            this.xinzi = xinzi;
            this.dongzuo2 = dongzuo2;
            this.ming2 = ming2;
            this.jiuzi = jiuzi;
        }
        public object Lei
        {
            get { return lei; }
        }
        public object Ming1
        {
            get { return ming1; }
        }
        public object Ming2
        {
            get { return ming2; }
        }
        internal Dongzuo Dongzuo1
        {
            get { return dongzuo1; }
        }
        internal Dongzuo Dongzuo2
        {
            get { return dongzuo2; }
        }
        public object Xinzi
        {
            get { return xinzi; }
        }
        public object Jiuzi
        {
            get { return jiuzi; }
        }
    }
}

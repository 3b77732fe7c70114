/*
 * Pairs a string, Xiang, with a value, Bianma, through plain read-write properties.
 */
using System;
using Lys.Xuliehuas;

namespace Wpfs
{
    public class Xuanxiangbianma 
    {
        private string xiang;
        /// <summary>
        /// Bianma starts as a boxed int 0. The constructor stores an int, but the setter takes any
        /// object.
        /// </summary>
        private Object bianma = 0;
        public Xuanxiangbianma() 
        {
        }
        public Xuanxiangbianma(int bianma, string xiang)
        {
            this.bianma = bianma;
            this.xiang = xiang;
        }
        
        public string Xiang 
        {
            get { return xiang; }
            set { xiang = value; }
        }

        public Object Bianma
        {
            get { return bianma; }
            set { bianma = value; }
        }
    }
}

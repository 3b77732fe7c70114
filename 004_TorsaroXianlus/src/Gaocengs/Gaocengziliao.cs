/*
 * Keeps three text values on a Gaocengziliao, each behind a property. Each setter first calls
 * Huanyuan.Bugengxin. Only when the value actually changes does it hand the new and old value to
 * Huanyuan.Gengxin, store the value and pass the property's name to Ongengxin.
 */
using Lys.Xuliehuas;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Gaocengs
{
    partial class Gaocengziliao: Wpfs.Suxinggengxin, IXuliehua
    {
        /// <summary>
        /// The fields are internal, so code in the same assembly can read or write them without
        /// going through Huanyuan or Ongengxin.
        /// </summary>
        internal string jsxx = "";
        public string Jisuanxinxi
        {
            get
            {
                return jsxx;
            }
            set
            {
                // Bugengxin runs on every assignment, even one that repeats the current value.
                // Gengxin receives the new value first and the old one second.
                Huanyuan.Bugengxin();
                if (jsxx != value)
                {
                    Huanyuan.Gengxin(value, jsxx);
                    jsxx = value;
                    Ongengxin("Jisuanxinxi");
                }
            }
        }

        internal string fhxx = "";
        public string Fuhexinxi
        {
            get
            {
                return fhxx;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (fhxx != value)
                {
                    Huanyuan.Gengxin(value, fhxx);
                    fhxx = value;
                    Ongengxin("Fuhexinxi");
                }
            }
        }

        internal string shxx = "";
        public string Senhexinxi
        {
            get
            {
                return shxx;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (shxx != value)
                {
                    Huanyuan.Gengxin(value, shxx);
                    shxx = value;
                    Ongengxin("Senhexinxi");
                }
            }
        }
    }
}

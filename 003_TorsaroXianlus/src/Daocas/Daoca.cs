/*
 * Keeps one record made of three strings, an int Guixing and an int flags word that packs six
 * small fields, and offers shared lookup tables plus a Specs array built on first use. Every
 * setter here follows the same steps: Huanyuan.Bugengxin runs first. Then, only when the value is
 * accepted, Huanyuan.Gengxin receives the new and the old value before the field changes, and
 * Ongengxin raises the change by name. Kaixiang and Fangxiang write into flags and raise "Flags",
 * not their own names. Xulie and Fanxulie move the five fields in one fixed order, and Fanxulie
 * bypasses the setters.
 */
using System;
using Lys;
using Wpfs;
using Lys.Xuliehuas;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Daocas
{
    public class Daoca : Wpfs.Suxinggengxin, IXuliehua
    {
        /// <summary>
        /// Each index array holds ten strictly increasing positions from 0 to 20, and the cf arrays
        /// mirror the cz arrays: cfzg21 is 20 minus czzg21 read backwards (20-15=5, 20-13=7, ...,
        /// 20-0=20), and cfqg21 comes from czqg21 the same way.
        /// </summary>
        protected static readonly int[] czzg21Indices = { 0, 1, 2, 3, 5, 6, 7, 11, 13, 15 };
        protected static readonly int[] czqg21Indices = { 0, 1, 2, 4, 8, 9, 10, 12, 14, 16 };
        protected static readonly int[] cfzg21Indices = { 5, 7, 9, 13, 14, 15, 17, 18, 19, 20 };
        protected static readonly int[] cfqg21Indices = { 4, 6, 8, 10, 11, 12, 16, 18, 19, 20 };

        /// <summary>
        /// Each value array has ten entries, as many as each index array. Every cf array is 0
        /// followed by its cz partner's entries 1 to 9 in reverse. Each qg array differs from its
        /// zg partner only at entries 4 to 6: the 1.5 becomes 3 and the two equal entries beside it
        /// drop by 0.75, e.g. 11.951 to 11.201.
        /// </summary>
        protected static readonly double[] czzg18To21Values = { 0, 3.862, 6.25, 6.25, 1.5, 11.951, 11.951, 4, 4.118, 4.118 };
        protected static readonly double[] czqg18To21Values = { 0, 3.862, 6.25, 6.25, 3, 11.201, 11.201, 4, 4.118, 4.118 };
        protected static readonly double[] cfzg18To21Values = { 0, 4.118, 4.118, 4, 11.951, 11.951, 1.5, 6.25, 6.25, 3.862 };
        protected static readonly double[] cfqg18To21Values = { 0, 4.118, 4.118, 4, 11.201, 11.201, 3, 6.25, 6.25, 3.862 };

        protected static readonly double[] czzg12To21Values = { 0, 2.646, 3.85, 3.85, 1.5, 8.206, 8.206, 4, 2.2785, 2.2785 };
        protected static readonly double[] czqg12To21Values = { 0, 2.646, 3.85, 3.85, 3, 7.456, 7.456, 4, 2.2785, 2.2785 };
        protected static readonly double[] cfzg12To21Values = { 0, 2.2785, 2.2785, 4, 8.206, 8.206, 1.5, 3.85, 3.85, 2.646 };
        protected static readonly double[] cfqg12To21Values = { 0, 2.2785, 2.2785, 4, 7.456, 7.456, 3, 3.85, 3.85, 2.646 };

        protected static readonly double[] czzg11To21Values = { 0, 2.646, 3.85, 3.85, 1.5, 7.6165, 7.6165, 4, 1.969, 1.969 };
        protected static readonly double[] czqg11To21Values = { 0, 2.646, 3.85, 3.85, 3, 6.8665, 6.8665, 4, 1.969, 1.969 };
        protected static readonly double[] cfzg11To21Values = { 0, 1.969, 1.969, 4, 7.6165, 7.6165, 1.5, 3.85, 3.85, 2.646 };
        protected static readonly double[] cfqg11To21Values = { 0, 1.969, 1.969, 4, 6.8665, 6.8665, 3, 3.85, 3.85, 2.646 };

        protected static readonly double[] czzg10To21Values = { 0, 2.646, 3.125, 3.125, 1.5, 6.35, 6.35, 4, 1.854, 1.854 };
        protected static readonly double[] czqg10To21Values = { 0, 2.646, 3.125, 3.125, 3, 5.6, 5.6, 4, 1.854, 1.854 };
        protected static readonly double[] cfzg10To21Values = { 0, 1.854, 1.854, 4, 6.35, 6.35, 1.5, 3.125, 3.125, 2.646 };
        protected static readonly double[] cfqg10To21Values = { 0, 1.854, 1.854, 4, 5.6, 5.6, 3, 3.125, 3.125, 2.646 };

        protected static readonly double[] czzg9To21Values = { 0, 2.646, 3.125, 3.125, 1.5, 5.432, 5.432, 4, 1.794, 1.794 };
        protected static readonly double[] czqg9To21Values = { 0, 2.646, 3.125, 3.125, 3, 4.682, 4.682, 4, 1.794, 1.794 };
        protected static readonly double[] cfzg9To21Values = { 0, 1.794, 1.794, 4, 5.432, 5.432, 1.5, 3.125, 3.125, 2.646 };
        protected static readonly double[] cfqg9To21Values = { 0, 1.794, 1.794, 4, 4.682, 4.682, 3, 3.125, 3.125, 2.646 };

        protected static readonly double[] czzg8To21Values = {0.0, 2.646, 3.125, 3.125, 1.5, 4.885, 4.885, 4.0, 1.4995, 1.4995 };
        protected static readonly double[] czqg8To21Values = {0.0, 2.646, 3.125, 3.125, 3.0, 4.135, 4.135, 4.0, 1.4995, 1.4995 };
        protected static readonly double[] cfzg8To21Values = {0.0, 1.4995, 1.4995, 4.0, 4.885, 4.885, 1.5, 3.125, 3.125, 2.646 };
        protected static readonly double[] cfqg8To21Values = {0.0, 1.4995, 1.4995, 4.0, 4.135, 4.135, 3.0, 3.125, 3.125, 2.646 };


        /// <summary>
        /// Each cost table rises from entry to entry. upgrade18To15Costs has 15 entries, and every
        /// other table has as many entries as the number in its name, from 12 in upgrade12Costs
        /// down to 8 in upgrade8Costs.
        /// </summary>
        protected static readonly int[] upgrade18To15Costs = { 15700,19900,24600,29800,35100,41700,48400,55400,63300,71700,80200,89400,99100,109400,120100 };
        protected static readonly int[] upgrade12Costs = { 14400, 18800, 24300, 31100, 39100, 48300, 58700, 70300, 83100, 97200, 112500, 122900 };
        protected static readonly int[] upgrade11Costs = { 14400, 18900, 24700, 32100, 40800, 50900, 62500, 75600, 90100, 105900, 124800 };
        protected static readonly int[] upgrade10Costs = { 14400, 19900, 27100, 36000, 46800, 59200, 73400, 89300, 107100, 122800 };
        protected static readonly int[] upgrade9Costs = { 14400, 20100, 28100, 38200, 50600, 65200, 82000, 101100, 120100 };
        protected static readonly int[] upgrade8Costs = { 14400, 20400, 29100, 40600, 54900, 71900, 91700, 123100 };

        /// <summary>
        /// Stays null until Specs is first read; after that every caller gets this same array
        /// instance, so a write into it through one caller is seen by all.
        /// </summary>
        private static Daocacicuen[] cicuenzu = null;

        public static Daocacicuen[] Specs
        {
            get
            {
                // Built once, on the first read, with 29 entries ordered by the first argument
                // from 30 down to 6. In every entry the tenth argument is the sum of the eleventh
                // and twelfth, e.g. 42701 + 59699 = 102400 in the first. Several entries hold
                // int.MinValue in the seventh, eighth or last place, so code reading those values
                // has to handle it.
                if(cicuenzu == null)
                    cicuenzu = new Daocacicuen[29]
                    {
                        new Daocacicuen(30,60,3,27980,3620,1.909167,24596,7938,2700000,102400,42701,59699,int.MinValue),
                        new Daocacicuen(18,60,1,15680,3520,3.179722,int.MinValue,int.MinValue,380000,60000,22744,37256,9900),
                        new Daocacicuen(18,50,0,13500,3878,3.179722,2836,5400,380000,54000,22745,31255,11164),
                        new Daocacicuen(12,50,1,13000,3195,4.763611,2038,3954,350000,36600,15392,21208,11100),
                        new Daocacicuen(12,60,1,13000,3195,4.763611,2038,3954,350000,36600,15392,21208,11100),
                        new Daocacicuen(12,60,1,12400,4395,4.763611,2038,3954,350000,37800,16592,21208,11100),
                        new Daocacicuen(12,60,0,13880,2920,4.763611,int.MinValue,int.MinValue,350000,43200,16592,26608,3900),
                        new Daocacicuen(12,60,1,13880,2920,4.763611,int.MinValue,int.MinValue,350000,43200,16592,26608,5100),
                        new Daocacicuen(12,60,0,13880,2920,4.763611,2038,3954,350000,37800,16592,21208,9300),
                        new Daocacicuen(12,60,1,12400,4395,4.763611,2038,3954,350000,37800,16592,21208,11100),
                        new Daocacicuen(12,60,0,11300,2850,4.763611,2127,3800,350000,37907,16853,21054,6806),
                        new Daocacicuen(12,50,0,11300,2850,4.763611,2127,3800,350000,37907,16853,21054,6806),
                        new Daocacicuen(12,50,1,11300,2850,4.763611,2127,3800,350000,37907,16853,21054,9235),
                        new Daocacicuen(12,50,0,7700,2650,4.763611,1849,2708,330000,36815,16853,19962,7897),
                        new Daocacicuen(12,43,0,7700,2650,4.763611,1849,2708,330000,36815,16853,19962,8883),
                        new Daocacicuen(11,50,0,7700,2646,5.194445,1499,2439,280000,35017,16756,18261,int.MinValue),
                        new Daocacicuen(10,50,0,6250,2646,5.710556,1518,2190,230000,30804,14224,16580,int.MinValue),
                        new Daocacicuen(9,60,0,6450,2650,6.340278,1538,2771,180000,29569,13839,15730,5718),
                        new Daocacicuen(9,60,1,6450,2650,6.340278,1538,2771,180000,29569,13839,15730,7060),
                        new Daocacicuen(9,50,0,6450,2650,6.340278,1538,2050,180000,28848,13839,15009,5997),
                        new Daocacicuen(9,50,1,6450,2650,6.340278,1538,2050,180000,28848,13839,15009,8153),
                        new Daocacicuen(9,43,0,6250,2650,6.340278,1538,2050,180000,28848,13839,15009,6585),
                        new Daocacicuen(8,43,0,6250,2646,7.125,1088,1911,145000,27165,13725,13440,int.MinValue),
                        new Daocacicuen(7,50,0,5000,2242,8.13,1065,1970,150000,22967,10897,12070,4632),
                        new Daocacicuen(7,50,0,5000,2242,8.13,1065,1970,150000,22967,10897,12070,5138),
                        new Daocacicuen(7,43,0,5000,2242,8.13,1065,1970,150000,22967,10897,12070,5168),
                        new Daocacicuen(6,50,0,4100,1221,9.462222,1220,1321,110000,18485,8491,9994,4089),
                        new Daocacicuen(6,50,0,4100,1221,9.462222,1220,1321,110000,18485,8491,9994,4049),
                        new Daocacicuen(6,43,0,4100,1221,9.462222,1220,1321,110000,18485,8491,9994,4079),
                    };
                return cicuenzu;
            }
        }

        protected string name = "";

        public string Name
        {
            get { return name; }
            set
            {
                // Runs on every set, even when the value is unchanged and nothing else happens.
                Huanyuan.Bugengxin();
                if (value != name)
                {
                    // The new value goes first and the old one second, and the call comes while
                    // the field still holds the old value.
                    Huanyuan.Gengxin(value, name);
                    this.name = value;
                    this.Ongengxin("Name");
                }
            }
        }

        protected string xian = "";
        /// <summary>
        /// 线
        /// </summary>
        public string Xian
        {
            get { return xian; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != xian)
                {
                    Huanyuan.Gengxin(value, xian);
                    this.xian = value;
                    this.Ongengxin("Xian");
                }
            }
        }

        protected string bianhao = "";

        public string Bianhao
        {
            get { return bianhao; }
            set { 
                Huanyuan.Bugengxin();
                if (bianhao != value)
                {
                    Huanyuan.Gengxin(value, bianhao);
                    this.bianhao = value;
                    this.Ongengxin("Bianhao");
                }
            }
        }

        /// <summary>
        /// A new record starts at 60; Fanxulie overwrites it with the stored value.
        /// </summary>
        protected int guixing = 60;

        public int Guixing
        {
            get { return guixing; }
            set
            {
                Huanyuan.Bugengxin();
                if (value != guixing)
                {
                    Huanyuan.Gengxin(value, guixing);
                    this.guixing = value;
                    this.Ongengxin("Guixing");
                }
            }
        }

        /// <summary>
        /// Bits 0-8 are Durability, 9-17 Cisu, 18-24 ConsumeRate, 25-26 Kaixiang, 27-28 Fangxiang
        /// and 29-31 Leixing, so the six fields cover all 32 bits. The default 0x302A0C gives
        /// Durability 12, Cisu 21 and ConsumeRate 12, with the other three at zero.
        /// </summary>
        protected int flags = 0x302A0C;
        /// <summary>
        /// 其他信息，按位存储。
        /// </summary>
        public int Flags
        {
            // There is no setter. Apart from Kaixiang and Fangxiang, the packed fields change only
            // when Fanxulie reads a whole new word.
            get { return flags; }
        }

        public int Leixing
        {
            // The mask needs unchecked because 0xE0000000 is larger than int.MaxValue, and a
            // constant conversion out of range will not compile without it.
            get { return (flags & unchecked((int)0xE0000000)) >> 29; }
        }

        /// <summary>
        /// 开向
        /// </summary>
        public int Kaixiang
        {
            get { return (flags & 0x6000000) >> 25; }
            set
            {
                Huanyuan.Bugengxin();
                // A value of 4 or more leaves flags untouched and calls nothing more, but
                // Bugengxin has already run.
                if (value < 0x4)
                {
                    // The mask clears bits 25 and 26 before the new value is ORed in. For example,
                    // the default 0x302A0C with Kaixiang set to 2 becomes 0x4302A0C.
                    uint hv = (uint)(flags & 0xF9FFFFFF);
                    hv |= (uint)(value << 25);
                    Huanyuan.Gengxin((int)hv, flags);
                    flags = (int)hv;
                    this.Ongengxin("Flags");
                }
            }
        }

        /// <summary>
        /// 方向
        /// </summary>
        public int Fangxiang
        {
            get { return (flags & 0x18000000) >> 27; }
            set
            {
                Huanyuan.Bugengxin();
                if (value < 0x4)
                {
                    // Same steps for bits 27 and 28: setting 3 on the default word gives 0x302A0C
                    // | 0x18000000 = 0x18302A0C.
                    uint hv = (uint)(flags & 0xE7FFFFFF);
                    hv |= (uint)(value << 27);
                    Huanyuan.Gengxin((int)hv, flags);
                    flags = (int)hv;
                    this.Ongengxin("Flags");
                }
            }
        }

        public int ConsumeRate
        {
            // Seven bits wide, so 0 to 127.
            get { return (flags & 0x1FC0000) >> 18; }
        }

        /// <summary>
        /// 次速
        /// </summary>
        public int Cisu
        {
            // Nine bits wide, so 0 to 511.
            get { return (flags & 0x3FE00) >> 9; }
        }

        public int Durability
        {
            // The low nine bits, 0 to 511.
            get { return flags & 0x1FF; }
        }

        /// <summary>
        /// 暂和编号
        /// </summary>
        public string Zanbianhao
        {
            get {
                // Name "A" and bianhao "12" give "A12#". A bianhao of "12#" also gives "A12#",
                // with no second '#'. Both strings empty give "#", and the IsNullOrEmpty test
                // keeps the index from running on an empty string.
                string zan = this.name + this.bianhao;
                if (string.IsNullOrEmpty(zan) || zan[zan.Length - 1] != '#')
                {
                    zan += "#";
                }
                return zan;    
            }
        }

        public object Get()
        {
            // Every field is a string or an int, so the shallow copy shares nothing that can be
            // altered, and later sets on either object leave the other as it was.
            return this.MemberwiseClone();
        }

        public virtual void Xulie(Writer w)
        {
            // Fanxulie must read in exactly this order; an override that adds fields has to keep
            // both methods in step.
            w.Write(this.name);
            w.Write(this.xian);
            w.Write(this.bianhao);
            w.Write(this.guixing);
            w.Write(this.flags);
        }

        public virtual void Fanxulie(Reader r)
        {
            // Fields are assigned directly, so no Huanyuan call is made and no change is raised
            // for the values read.
            this.name = r.ReadString();
            this.xian = r.ReadString();
            this.bianhao = r.ReadString();
            this.guixing = r.ReadInt32();
            this.flags = r.ReadInt32();
        }
    }
}

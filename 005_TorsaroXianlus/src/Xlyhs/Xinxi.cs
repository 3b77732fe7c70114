/*
 * Ties authorization to the local processor. The static constructor reads a character table from a
 * file in the application base directory and takes the ProcessorId reported by WMI. It rotates the
 * first 16 characters of that id, maps them through the table and sets r and r1 to true when the
 * result equals the unrotated id. Otherwise a fixed 16-letter string goes through a similar
 * mapping and rotation: a match leaves both flags false, and anything else throws Pohuaiyicang.
 * Siyong(string) repeats the processor check, while Siyong() permits an unauthorized run only
 * while a registry counter stays above zero.
 */
namespace Torsaro.Xianlus.Xlyhs
{
    using System;
    using System.IO;
    using System.Management;
    using Microsoft.Win32;
    using System.Windows;
    using Wpfs.Yicangs;

    public static class Xinxi
    {
        /// <summary>
        /// Lookups index up to 27 × 15 + 25 = 430, so the table text needs at least 431 characters.
        /// </summary>
        static char[] xlgzu = null;
        //在初始化时是否是授权
        static bool r = false;
        //初始化属性中使用的值，初始化工作结束后，两个字段就不共享了。
        static bool r1 = false;
        /// <summary>
        /// Holds the processor id after rotation, not the raw id; both Siyong overloads compare
        /// against this rotated form.
        /// </summary>
        static string senqingma = "";

        static Xinxi()
        {
            string ss=null;
            string path;
            try
            {
                //字段初始化器在构造函数前完成初始化，静态初始化器在静态构造函数方法前完成初始化。
                path = AppDomain.CurrentDomain.BaseDirectory;
                // Any read failure becomes Pohuaiyicang thrown from the static constructor, so the
                // type fails to initialize and every later use of Xinxi throws.
                ss = File.ReadAllText(path + "Xianglugong.dll");
            }
            catch
            {
                throw new Pohuaiyicang();
            }
            xlgzu = ss.ToCharArray();
            ManagementClass healthqueryMClass = new ManagementClass("Win32_Processor");
            ManagementObjectCollection healthqueryMOC = healthqueryMClass.GetInstances();

            // With several processors the id of the last one enumerated is kept.
            foreach (ManagementObject mo in healthqueryMOC)
            {
                senqingma = mo.Properties["ProcessorId"].Value.ToString();
            }
            //下面是分析程序中的字符串，并获得授权信息。
            string jiemirst = senqingma;
            char[] jiemimu = senqingma.ToCharArray();
            // The rotation count is the sum of the id's character codes modulo 14, e.g. a sum of
            // 1000 gives 6 left rotations of positions 0 to 15; an id shorter than 16 characters
            // fails with an index error.
            int witx = 0;
            foreach (char tem in jiemimu)
            {
                witx += (int)tem;
            }
            witx = witx % 14;
            int ic2;
            for (ic2 = 0; ic2 < witx; ic2++)
            {
                char tempc = jiemimu[0];
                int ic1;
                for (ic1 = 0; ic1 < 15; ic1++)
                {
                    jiemimu[ic1] = jiemimu[ic1 + 1];
                }
                jiemimu[15] = tempc;
            }
            senqingma = new string(jiemimu);
            int pic1, pic2;
            // Each of the 16 positions picks from its own 27-character block of the table: block
            // start 27 × position, plus the character XOR 0x61 modulo 26. The results overwrite
            // jiemimu after senqingma has already been copied out.
            for (pic1 = 0; pic1 < 16; pic1++)
            {
                pic2 = Math.Abs((jiemimu[pic1] ^ 0x61) % 26);//绝对值不可计算出正数负数
                pic2 += 27 * pic1;
                jiemimu[pic1] = xlgzu[pic2];
            }
            string s1 = new string(jiemimu);
            if (s1 == jiemirst)
            {
                r = true;
                r1 = true;
            }
            else
            {
                // Here each letter's offset from 'A' selects within its block, and the 16 results
                // are rotated in the same way as the id.
                char[] chars = "XIANLUGONGSIYONG".ToCharArray();
                int ic3, ic4;
                for (ic3 = 0; ic3 < 16; ic3++)
                {
                    ic4 = 0;
                    ic4 = chars[ic3] - 65;
                    ic4 += 27 * ic3;
                    chars[ic3] = xlgzu[ic4];
                }
                int wi = 0;
                foreach (char tem in chars)
                {
                    wi += (int)tem;
                }
                wi = wi % 14;
                int ic5;
                for (ic5 = 0; ic5 < wi; ic5++)
                {
                    char tc = chars[0];
                    int ic6;
                    for (ic6 = 0; ic6 < 15; ic6++)
                    {
                        chars[ic6] = chars[ic6 + 1];
                    }
                    chars[15] = tc;
                }
                string homs = new string(chars);
                if (homs == "XIANLUGONGSIYONG")
                {
                    r = false;
                    r1 = false;
                }
                else
                {
                    throw new Pohuaiyicang();
                }
            }

        }
        /// <summary>
        /// 授权码的值
        /// </summary>
        internal static string Senqingma()
        {
            return senqingma;
        }

        /// <summary>
        /// 核对本机处理器与授权码是否一致，一致返回10
        /// </summary>
        internal static int Siyong(string s)
        {
            // r and r1 are assigned only together in the static constructor, so differing values
            // make this throw before any work.
            if (r != r1)
            {
                throw new Pohuaiyicang();
            }
            else
            {
                string str = null;
                ManagementClass healthqueryMClass = new ManagementClass("Win32_Processor");
                ManagementObjectCollection healthqueryMOC = healthqueryMClass.GetInstances();

                foreach (ManagementObject mo in healthqueryMOC)
                {
                    str = mo.Properties["ProcessorId"].Value.ToString();
                }
                //下面是分析程序中的字符串，并获得授权信息。
                string jiemirst = str;
                char[] jiemimu = str.ToCharArray();
                int witx = 0;
                foreach (char tem in jiemimu)
                {
                    witx += (int)tem;
                }
                witx = witx % 14;
                int ic2;
                for (ic2 = 0; ic2 < witx; ic2++)
                {
                    char tempc = jiemimu[0];
                    int ic1;
                    for (ic1 = 0; ic1 < 15; ic1++)
                    {
                        jiemimu[ic1] = jiemimu[ic1 + 1];
                    }
                    jiemimu[15] = tempc;
                }
                str = new string(jiemimu);
                // The freshly rotated id must equal the one stored at start-up, so a processor
                // change since then throws; the mapped characters must then equal the raw id, and
                // 10 is returned only when both checks pass.
                if(senqingma!=str)
                {
                    throw new Pohuaiyicang();
                }
                char[] jiemims = new char[16];
                int pic1, pic2;
                for (pic1 = 0; pic1 < 16; pic1++)
                {
                    pic2 = Math.Abs((jiemimu[pic1] ^ 0x61) % 26);//绝对值不可计算出正数负数
                    pic2 += 27 * pic1;
                    jiemims[pic1] = xlgzu[pic2];
                }
                string s1 = new string(jiemims);
                if (s1 != jiemirst)
                {
                    throw new Pohuaiyicang();
                }
                return 10;
            }
        }
        /// <summary>
        /// 已授权返回true，未授权时按注册表中的试用次数判断，可试用返回true，否则返回false
        /// </summary>
        internal static bool Siyong()
        {
            if (R())
            {
                return true;
            }
            else
            {
                try
                {
                    // Keys are opened for writing under HKEY_LOCAL_MACHINE; any failure in this
                    // block, such as a missing key or value or no write access, ends the process
                    // through Environment.Exit.
                    RegistryKey rk = Registry.LocalMachine;
                    RegistryKey sftk = rk.OpenSubKey("SOFTWARE", true);
                    RegistryKey grsk = sftk.OpenSubKey("Weltania", true);
                    RegistryKey rjsk = grsk.OpenSubKey("Luying", true);
                    string str = rjsk.GetValue("sy").ToString();
                    int len = senqingma.Length;
                    // The first senqingma.Length characters, each XOR 0x61, must equal the rotated
                    // processor id; the sum of their raw codes modulo 255 is the second XOR key
                    // for the rest of the value.
                    char[] chars = str.ToCharArray(0, len);
                    int sum = 0;
                    int ci;
                    for (ci = 0; ci < chars.Length; ci++)
                    {
                        sum += (int)chars[ci];
                        chars[ci] = (char)(chars[ci] ^ 0x61);
                    }
                    string s1 = new string(chars);
                    if (s1 == senqingma)
                    {
                        chars = str.ToCharArray(len, str.Length - len);
                        sum = sum % 255;
                        for (ci = 0; ci < chars.Length; ci++)
                        {
                            chars[ci] = (char)(chars[ci] ^ 0x61);
                            chars[ci] = (char)(chars[ci] ^ (char)sum);
                        }
                        s1 = new string(chars);
                        int ii = 0;
                        // A failed parse leaves 0, which falls through to the trial-ended message.
                        int.TryParse(s1, out ii);
                        if (ii > 0)
                        {
                            ii = ii - 1;
                            // The decremented count is formatted with at least two digits, e.g. 7
                            // becomes "07", then encoded back over the same positions and written
                            // to sy.
                            s1 = ii.ToString("#00");

                            chars = str.ToCharArray();
                            for (int ii1 = 0; ii1 < s1.Length; ii1++)
                            {
                                char cx = (char)(s1[ii1] ^ sum);
                                cx = (char)(cx ^ 0x61);
                                chars[ii1 + len] = cx;
                            }
                            s1 = new string(chars);
                            rjsk.SetValue("sy", new string(chars));
                            MessageBox.Show("软件计算功能可试用" + ii.ToString() + "次");
                            return true;
                        }
                    }
                }
                catch
                {
                    Environment.Exit(Environment.ExitCode);
                }
                // Reached when the prefix does not match or the count is not above zero.
                MessageBox.Show("软件计算试用结束,继续使用请注册!");
                return false;
            }
        }
        /// <summary>
        /// 流影软件是否授权，授权了返回true
        /// </summary>
        internal static bool R()
        {
            return r;
        }
    }
}

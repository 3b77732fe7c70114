/*
 * Decides once, in the static constructor, whether the program is registered on this machine; if
 * it is not, Siyong() counts down trial uses stored in the registry. The processor id is read
 * through WMI and its characters are rotated left by their character sum modulo 14. Each of the
 * first 16 characters is then mapped through a character table read from a file in the program
 * directory. Registration holds if the result equals the unrotated id, or if a second table file
 * under Reg\ maps it to a fixed constant. The shared flags r and r1 record the result, Senqingma
 * exposes the rotated id, and Siyong(string) repeats the checks and throws Pohuaiyicang on a
 * mismatch.
 */
using System;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using System.Management;
using Wpfs.Yicangs;

namespace Torsaro.Xianlus.Xlkss
{
    //封装信息通用函数
    public static class Xinxi
    {
        private static readonly string souquanlujing = @"Reg\";
        private static readonly string zucezifu = "XIANLUGONGKSZUCE";
        private static string zucewenjian;
        //组册信息通用函数
        private static string benzucewenjian;
        //软件目录
        private static string cengxulujing = AppDomain.CurrentDomain.BaseDirectory;

        private static char[] xlgzu = null;
        private static char[] bzu = null;
        /// <summary>
        /// r and r1 are set together at every assignment; Siyong(string) treats any difference
        /// between them as corruption and throws.
        /// </summary>
        private static bool r = false;//赋权
        private static bool r1 = false;//赋权

        private static string senqingma = "";
        static Xinxi()
        {
            zucewenjian = "Xianglugong.dll";
            benzucewenjian = "Xlsk.dll";

            string zucemm = null;

            try
            {
                zucemm = File.ReadAllText(cengxulujing + zucewenjian);
            }
            catch
            {
                // A missing or unreadable table file aborts the static constructor, so the first
                // use of any Xinxi member fails with a TypeInitializationException wrapping
                // Pohuaiyicang.
                throw new Pohuaiyicang();
            }
            xlgzu = zucemm.ToCharArray();
            //取得CPU序列号
            ManagementClass cimobject1 = new ManagementClass("Win32_Processor");
            ManagementObjectCollection moc1 = cimobject1.GetInstances();
            foreach (ManagementObject mo in moc1)
            {
                // With several processors, the loop keeps the last ProcessorId it sees.
                senqingma = mo.Properties["ProcessorId"].Value.ToString();
            }

            string scpuxlh = senqingma;

            char[] scpuxlh1 = senqingma.ToCharArray();
            int yzcpuxlh = 0;
            foreach (char zifu in scpuxlh1)
            {
                yzcpuxlh += zifu;
            }
            //取模14
            yzcpuxlh = yzcpuxlh % 14;

            // The character sum is the same for every rotation of the id, so the shift count
            // matches the one recomputed later. For example, a sum of 1000 gives 1000 % 14 = 6
            // left rotations. Rotation uses indexes 0 to 15, so the id needs at least 16
            // characters, and only those 16 take part in the shift.
            for (int i = 0; i < yzcpuxlh; i++)
            {
                char temp = scpuxlh1[0];
                for (int j = 0; j < 15; ++j)
                {
                    scpuxlh1[j] = scpuxlh1[j + 1];
                }
                scpuxlh1[15] = temp;
            }
            senqingma = new string(scpuxlh1);
            //加密
            for (int ii = 0; ii < 16; ++ii)
            {
                // Each mapped index falls between 27*ii and 27*ii+25. For example, 'B' (66) gives
                // 66 ^ 97 = 35 and 35 % 26 = 9, so at ii = 2 the index is 9 + 54 = 63. The largest
                // index is 430, so the table text must hold at least 431 characters.
                int zhi = Math.Abs((scpuxlh1[ii] ^ 97) % 26);
                zhi += 27 * ii;
                scpuxlh1[ii] = xlgzu[zhi];
            }
            // The mapped string is compared with the id as read, before rotation, not with the
            // rotated senqingma.
            string zcxs = new string(scpuxlh1);
            ////////////////////////////////////////////////
            if (zcxs == scpuxlh)
            {
                r = true;
                r1 = true;
                return;
            }
            ////////////////////////////////////////////////
            string sxfftz = null;
            try
            {
                // If the Reg\ file is missing or too short, the exception is swallowed and r and
                // r1 stay false, which leaves the decision to the trial count in Siyong().
                sxfftz = File.ReadAllText(cengxulujing + souquanlujing + benzucewenjian);
                bzu = sxfftz.ToCharArray();


                //取cpu序列号
                char[] cpuxlh1 = senqingma.ToCharArray();
                int yzcpuxlh1 = 0;
                foreach (char zifu in cpuxlh1)
                {
                    yzcpuxlh1 += zifu;
                }
                //取模14
                yzcpuxlh1 = yzcpuxlh1 % 14;

                for (int i = 0; i < yzcpuxlh1; i++)
                {
                    char temp = cpuxlh1[0];
                    for (int j = 0; j < 15; ++j)
                    {
                        cpuxlh1[j] = cpuxlh1[j + 1];
                    }
                    cpuxlh1[15] = temp;
                }

                //加密
                for (int ii = 0; ii < 16; ++ii)
                {
                    int zhi = Math.Abs((cpuxlh1[ii] ^ 97) % 26);
                    zhi += 27 * ii;
                    cpuxlh1[ii] = bzu[zhi];
                }
                string zc1 = new string(cpuxlh1);

                if (zc1 == zucezifu)
                {
                    r = true;
                    r1 = true;
                    return;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the id after rotation, not the raw ProcessorId.
        /// </summary>
        internal static string Senqingma()
        {
            return senqingma;
        }

        /// <summary>
        /// Repeats the constructor's checks against the current processor. It throws if the flags
        /// disagree, if the freshly rotated id differs from senqingma, or if neither table check
        /// passes, and returns 10 otherwise.
        /// </summary>
        internal static int Siyong(string s)
        {
            if (r != r1)
            {
                throw new Pohuaiyicang();
            }

            string scpuxlh = null;
            ManagementClass cimobject1 = new ManagementClass("Win32_Processor");
            ManagementObjectCollection moc1 = cimobject1.GetInstances();
            foreach (ManagementObject mo in moc1)
            {
                scpuxlh = mo.Properties["ProcessorId"].Value.ToString();
            }
            string scpuxlh2 = scpuxlh;
            char[] scpuxlh1 = scpuxlh.ToCharArray();
            int yzcpuxlh = 0;
            foreach (char zifu in scpuxlh1)
            {
                yzcpuxlh += zifu;
            }
            //取模14
            yzcpuxlh = yzcpuxlh % 14;
            for (int i = 0; i < yzcpuxlh; i++)
            {
                char temp = scpuxlh1[0];
                for (int j = 0; j < 15; ++j)
                {
                    scpuxlh1[j] = scpuxlh1[j + 1];
                }
                scpuxlh1[15] = temp;
            }
            scpuxlh = new string(scpuxlh1);

            if (senqingma != scpuxlh)
            {
                throw new Pohuaiyicang();
            }
            char[] zc = new char[16];
            //加密
            for (int ii = 0; ii < 16; ++ii)
            {
                int zhi = Math.Abs((scpuxlh1[ii] ^ 97) % 26);
                zhi += 27 * ii;
                zc[ii] = xlgzu[zhi];
            }
            string zczccz = new string(zc);

            // This is the same test as the constructor's first check: the table-mapped string
            // against the unrotated id.
            if (zczccz != scpuxlh2)
            {
                try
                {
                    // scpuxlh already holds the rotated id, so this is the second rotation,
                    // matching the constructor's Reg\ path. A null bzu makes the mapping throw,
                    // which lands in the catch and then in the throw below.
                    char[] zc1 = scpuxlh.ToCharArray();
                    int yzzc1 = 0;
                    foreach (char zifu in zc1)
                    {
                        yzzc1 += zifu;
                    }
                    //取模14
                    yzzc1 = yzzc1 % 14;
                    for (int i = 0; i < yzzc1; i++)
                    {
                        char temp = zc1[0];
                        for (int j = 0; j < 15; ++j)
                        {
                            zc1[j] = zc1[j + 1];
                        }
                        zc1[15] = temp;
                    }
                    for (int ii = 0; ii < 16; ++ii)
                    {
                        int zhi = Math.Abs((zc1[ii] ^ 97) % 26);
                        zhi += 27 * ii;
                        zc1[ii] = bzu[zhi];
                    }
                    string zc1z = new string(zc1);
                    if (zc1z == zucezifu)
                    {
                        r = true;
                        r1 = true;
                        return 10;
                    }
                }
                catch
                {
                }
                throw new Pohuaiyicang();
            }

            return 10;
        }

        /// <summary>
        /// Returns true at once when registered. Otherwise it reads the trial value from a nested
        /// key under HKLM\SOFTWARE. The value's first part, after XOR 97, must equal senqingma. Its
        /// remainder, after XOR 97 and then XOR the prefix's character sum modulo 255, parses as
        /// the remaining count. A positive count is decremented, written back and shown, and any
        /// exception while reading, including a missing key, ends the process.
        /// </summary>
        internal static bool Siyong()
        {
            if (R())
            {
                return true;
            }
            try
            {
                var HKLM = Registry.LocalMachine;
                var HKLMsw = HKLM.OpenSubKey("SOFTWARE", true);
                var HKLMsw2 = HKLMsw.OpenSubKey("Weltania", true);
                var HKLMsw3 = HKLMsw2.OpenSubKey("Luying", true);
                var HKLMsw4 = HKLMsw3.GetValue("sy");

                string str = HKLMsw4.ToString();
                int xlhchangd = senqingma.Length;

                char[] chrStr = str.ToCharArray(0, xlhchangd);
                int sum = 0;
                for (int i = 0; i < chrStr.Length; i++)
                {
                    sum += (int)chrStr[i];
                    chrStr[i] = (char)(chrStr[i] ^ 97);
                }
                str = new string(chrStr);
                if (str == senqingma)
                {
                    chrStr = HKLMsw4.ToString().ToCharArray(xlhchangd, 
                                               HKLMsw4.ToString().Length - xlhchangd);
                    // For example, a prefix character sum of 1000 gives 1000 % 255 = 235 as the
                    // second XOR key for each count digit.
                    sum %= 255;
                    for (int i = 0; i < chrStr.Length; ++i)
                    {
                        chrStr[i] = (char)(chrStr[i] ^ 97);
                        chrStr[i] = (char)(chrStr[i] ^ (ushort)sum);
                    }
                    str = new string(chrStr);
                    int cishu = 0;
                    // A value that does not parse leaves cishu at 0, which falls through to the
                    // trial-ended message.
                    Int32.TryParse(str, out cishu);
                    if (cishu > 0)
                    {
                        --cishu;
                        str = cishu.ToString();
                        chrStr = HKLMsw4.ToString().ToCharArray();
                        // Only as many characters as the new count has are rewritten after the
                        // prefix; the rest of the stored value is copied unchanged from the old
                        // one.
                        for (int i = 0; i < str.Length; ++i)
                        {
                            char temp = (char)(str[i] ^ sum);
                            temp = (char)(temp ^ 97);
                            chrStr[i + xlhchangd] = temp;
                        }
                        str = new string(chrStr);
                        // The keys were opened with write access, which is what allows this
                        // SetValue.
                        HKLMsw3.SetValue("sy", new string(chrStr));
                        System.Windows.MessageBox.Show("软件计算功能可试用" + cishu.ToString() + "次");
                        return true;
                    }
                }
            }
            catch
            {
                // Exit is called with the current ExitCode, so the code after the try is not
                // reached in this case.
                System.Environment.Exit(System.Environment.ExitCode);
            }

            System.Windows.MessageBox.Show("软件计算试用结束,继续使用请注册!");
            return false;
        }

        internal static bool R()
        {
            return r;
        }
    }
}

/*
 * Works out a machine-bound registration state once, in the static constructor, and holds it in
 * shared statics. It reads Xianglugong.dll from the application folder as a character table and
 * reads the ProcessorId through WMI. It rotates that id, maps each character through the table,
 * and sets r and r1 when the result equals the raw id. Otherwise it checks the table against a
 * fixed string, either leaving both flags false or throwing Pohuaiyicang. Siyong(string) repeats
 * the check on later calls, and Cisu writes a value derived from the request code to the registry.
 */
namespace Lys
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Management;
    using System.Security.Cryptography;
    using System.Windows;
    using Microsoft.Win32;
    using Wpfs.Yicangs;
    public static class Xinxi
    {
        private static char[] xlgzu = null;
        private static readonly byte[] bzu = { 1, 2, 3, 4, 5, 6, 7, 8 };
        /// <summary>
        /// Random().Next(5) gives 0..4, so w is 1..5 and bzu[w - 1] and bzu[w + 1] stay inside the
        /// eight elements.
        /// </summary>
        private static readonly int w = new Random().Next(5) + 1;
        static bool r = false;
        static bool r1 = false;
        static string senqingma = "";
        /// <summary>
        /// Any exception thrown here becomes a TypeInitializationException, and Xinxi stays
        /// unusable for the rest of the process.
        /// </summary>
        static Xinxi()
        {
            for (int q = 1; q < bzu.Length; q++)
            {
                if (bzu[q] != bzu[q - 1] + bzu[0]) throw new Pohuaiyicang();
            }
            string xlgz = null;
            try
            {
                // A missing or unreadable file is reported as Pohuaiyicang.
                xlgz = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "Xianglugong.dll");
            }
            catch
            {
                throw new Pohuaiyicang();
            }
            xlgzu = xlgz.ToCharArray();
            ManagementClass managementClass = new ManagementClass("Win32_Processor");
            ManagementObjectCollection instances = managementClass.GetInstances();
            // If several processors are returned, the last one's ProcessorId is kept.
            foreach (ManagementObject instance in instances)
            {
                senqingma = instance.Properties["ProcessorId"].Value.ToString();
            }

            string Senqingma = senqingma;
            {
                char[] xq = senqingma.ToCharArray();
                {
                    // The rotation count is the sum of character codes mod 14, so 0..13 left
                    // rotations; a sum of 1000 gives 6, moving the first six characters to the
                    // end. Indexing 0..15 needs at least 16 characters.
                    int s = 0; foreach (char yy in xq) s += yy; s %= 14;
                    {
                        for (int d = 0; d < s; d++)
                        {
                            char a = xq[0];
                            for (int o = 0; o < 15; o++) xq[o] = xq[o + 1];
                            xq[15] = a;
                        }
                        // The rotated id, not the raw one, is the request code shown to users.
                        senqingma = new string(xq);
                        {
                            for (int d = 0; d < 16; d++)
                            {
                                // Position d reads one of 26 slots in its own 27-wide band of the
                                // table: (code XOR 97) mod 26 + 27·d. For example 'a' (97) gives
                                // 0, and at d = 2 it reads table[54]. The largest index is 430, so
                                // the file needs at least 431 characters.
                                int o = Math.Abs((xq[d] ^ 97) % 26);
                                o += 27 * d;
                                xq[d] = xlgzu[o];
                            }
                            string xs = new string(xq);
                            if (xs == Senqingma)
                            {
                                r = true;
                                r1 = true;
                                return;
                            }
                            // On the unregistered path the table maps a fixed 16-letter string
                            // (offset letter − 'A'), which is then rotated. The result must equal
                            // that string again, or the table counts as damaged.
                            char[] xlg = "XIANLUGONGSIYONG".ToCharArray();
                            {
                                for (int d = 0; d < 16; d++)
                                {
                                    int o = 0;
                                    o = xlg[d] - 65;
                                    o += 27 * d;
                                    xlg[d] = xlgzu[o];
                                }
                                int q = 0; foreach (char yy in xlg) q += yy;
                                q %= 14;
                                {
                                    for (int d = 0; d < q; d++)
                                    {
                                        char a = xlg[0];
                                        for (int o = 0; o < 15; o++) xlg[o] = xlg[o + 1];
                                        xlg[15] = a;
                                    }
                                    string xlgs = new string(xlg);
                                    if (xlgs == "XIANLUGONGSIYONG")
                                    {
                                        r = false;
                                        r1 = false;
                                        return;
                                    }
                                    else
                                    {
                                        throw new Pohuaiyicang();
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }

        internal static string Senqingma()
        {
            return senqingma;
        }
        /// <summary>
        /// XORs each request-code character with 97 and sums them mod 255 into d. It then XORs both
        /// characters of "30" with d and 97, appends them, and stores the result as value "sy"
        /// under subkeys created beneath HKLM\SOFTWARE. Any failure, such as no write access, ends
        /// the process.
        /// </summary>
        public static void Cisu()
        {
            try
            {
                char[] sq = senqingma.ToCharArray();
                int d = 0;
                for (int o = 0; o < sq.Length; o++)
                {
                    sq[o] = (char)(sq[o] ^ 97);
                    d += sq[o];
                }
                d %= 255;
                string sxq = "30";
                char[] sxqz = sxq.ToCharArray();
                for (int a = 0; a < sxqz.Length; a++)
                {
                    sxqz[a] = (char)(sxqz[a] ^ d);
                    sxqz[a] = (char)(sxqz[a] ^ 97);
                }
                sxq = new string(sq) + new string(sxqz);
                RegistryKey lm = Registry.LocalMachine;
                RegistryKey software = lm.CreateSubKey("SOFTWARE");
                RegistryKey elnotec = software.CreateSubKey("Elnotec0");
                RegistryKey luying = elnotec.CreateSubKey("Luying");
                luying.SetValue("sy", sxq);
            }
            catch
            {
                Environment.Exit(Environment.ExitCode);
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types")]
        internal static int Siyong(string s)
        {
            // The constructor always sets r and r1 together, so a mismatch is treated as damage.
            if (r != r1) throw new Pohuaiyicang();
            string sqi = null;
            ManagementClass managementClass = new ManagementClass("Win32_Processor");
            ManagementObjectCollection instances = managementClass.GetInstances();
            foreach (ManagementObject instance in instances)
            {
                sqi = instance.Properties["ProcessorId"].Value.ToString();
            }


            string Senqingma = sqi;
            {

                char[] xq = sqi.ToCharArray();
                int s1 = 0; foreach (char yy in xq) s1 += yy; s1 %= 14;
                for (int d = 0; d < s1; d++)
                {
                    char a = xq[0];
                    for (int o = 0; o < 15; o++) xq[o] = xq[o + 1];
                    xq[15] = a;
                }
                sqi = new string(xq);
                // The processor's id is re-read and rotated, and it must match the request code
                // from startup.
                if (senqingma != sqi) throw new Pohuaiyicang();
                char[] xlg = new char[16];
                for (int d = 0; d < 16; d++)
                {
                    int o = Math.Abs((xq[d] ^ 97) % 26);

                    o += 27 * d;
                    xlg[d] = xlgzu[o];
                }
                string xlgs = new string(xlg);
                // This passes only on a machine that maps to itself as a registered one does, and
                // then returns 10.
                if (xlgs != Senqingma) throw new Pohuaiyicang();
                return 10;
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:Do not catch general exception types")]
        internal static int Siyong()

        {
            // Each call changes the shared bzu[w], so results depend on how many calls came
            // before. For w = 3, bzu[3] starts at 4 and becomes 3 on the first call; the next call
            // finds it equal to bzu[2] and adds 5 when r equals r1.
            if (bzu[w] > bzu[w + 1] * 2 || bzu[w] < bzu[w - 1]) throw new Pohuaiyicang();
            if (bzu[w] > bzu[w - 1]) bzu[w] -= bzu[0];
            else if (bzu[w] == bzu[w - 1])
            {
                if (r == r1)
                    bzu[w] += (byte)(w + 2);
                else
                    bzu[w] = 255;
            }
            return 10;
        }

        /// <summary>
        /// Returns the registration flag set by the static constructor.
        /// </summary>
        internal static bool R()
        {
            return r;
        }
    }
}

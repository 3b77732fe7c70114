/*
 * Reads a file header listing stored entries and builds a list of selectable entries, then loads
 * data only for the entries chosen. ToXuanzelyji reads a format version and an entry count. For
 * each entry it reads a name, a version, the position of the next entry header and, if the version
 * matches, a type path, and it records where that entry's data begins. Xuanze later seeks to each
 * chosen entry's recorded position and deserializes into an object created from its path.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Lys
{
    using Jiekou;
    using Xuliehuas;

    internal sealed class Xulie : Xuliehua
    {
        internal static Lyji ToXuanzelyji(Reader r, out bool weidakai)
        {
            int ziding = r.ReadInt32();

            // A file written by a format newer than Xuliehua.XieID is rejected with a message, and
            // null is returned.
            if (ziding > Xuliehua.XieID)
            {
                MessageBox.Show("软件版本低, 无法读取文件!");
                weidakai = false;
                return null;
            }

            int shu = r.ReadInt32();
            Lyji f = new Lyji();
            long s = r.Pos;

            for (int i = 0; i < shu; i++)
            {
                // Each iteration jumps to the header position read in the previous one; the first
                // header sits right after the count.
                r.Pos = s;
                string ming = r.ReadString();
                int xie = r.ReadInt32();

                s = r.ReadInt64();
                // An entry with a different version is skipped but was still counted in shu.
                if (xie == ziding)
                {
                    string lujing = r.ReadUTF8();

                    long sujupos = r.Pos;

                    Xuanzely sj = new Xuanzely(ming, lujing, sujupos);
                    f.Add(sj);
                }
            }
            // True when any entry was skipped. Example: shu is 3 and one version mismatches, so
            // Count is 2 and weidakai is true.
            weidakai = f.Count != shu;

            return f;
        }

        private sealed class Xuanzely : Ly
        {
            private string leixing;
            private string lujing;
            private bool xz;
            private long pos;


            internal Xuanzely(string ming, string lujing, long sujupos) : base(ming, null)
            {
                this.pos = sujupos;
                this.lujing = lujing;

                // Null when no catalogue item has this path as its Leiming.
                this.leixing = Cengxuji.Ming(lujing);
            }


            public string Leixing
            {
                get
                {
                    if(this.leixing == null)
                    {
                        return "未知<不可选择>";
                    }
                    return this.leixing;
                }
            }

            public bool Xuanze
            {
                get
                {
                    return this.xz;
                }
                set
                {
                    // Setting is ignored for unknown types, so Xuanze stays false and such entries
                    // are never loaded.
                    if (this.leixing != null)
                    {
                        this.xz = value;
                    }
                }
            }

            internal void Zuangzaisuju(Reader r)
            {
                // Creates the data object from the stored type path, then seeks back to the
                // recorded data start before deserializing.
                this.suju = Xuliehua.Toobject(this.lujing) as ILuyingsuju;
                r.Pos = this.pos;
                this.suju.Fanxulie(r);
            }
        }

        public static void Xuanze(Reader r, Lyji ji)
        {
            // foreach casts every element to Xuanzely, so ji must be a list built by ToXuanzelyji.
            foreach (Xuanzely sj in ji)
            {
                if (sj.Xuanze)
                {
                    sj.Zuangzaisuju(r);
                }
            }
        }
    }
}

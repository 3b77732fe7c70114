using System;
using Lys.Jiekou;

namespace Lys.Xuliehuas
{
    /// <summary>
    /// Reads and writes a workspace (.lyjl): version, record count, then per record name, record
    /// version, absolute offset of the next record, type path and the item's data; the selected
    /// tab index follows the last record.
    /// </summary>
    public class Xuliehua
    {
        /// <summary>
        /// Format version written into the file and into every record.
        /// </summary>
        public static int XieID = 1;

        public static void Xulie(Writer w, Lyji ji)
        {
            w.Write(XieID);
            w.Write(ji.Count);
            foreach (Ly ly in ji)
            {
                w.Write(ly.Ming);
                w.Write(XieID);
                long xiayigepos = w.Pos;
                w.Write(0L);
                w.WriteUTF8(ly.Suju == null ? "" : ToTypeAssembly(ly.Suju.GetType()));
                if (ly.Suju != null)
                {
                    ly.Suju.Xulie(w);
                }
                long xiayige = w.Pos;
                w.Pos = xiayigepos;
                w.Write(xiayige);
                w.Pos = xiayige;
            }
            w.Write(ji.Xuanze);
        }

        /// <summary>
        /// Returns the Lyji, or null for a file written by a newer version. A record of another
        /// version or of an unknown type comes back with no data.
        /// </summary>
        public static object Fanxulie(Reader r)
        {
            int ziding = r.ReadInt32();
            if (ziding > XieID)
            {
                Tishibanben();
                return null;
            }
            int shu = r.ReadInt32();
            Lyji ji = new Lyji();
            long s = r.Pos;
            for (int i = 0; i < shu; i++)
            {
                r.Pos = s;
                string ming = r.ReadString();
                int xie = r.ReadInt32();
                s = r.ReadInt64();
                ILuyingsuju suju = null;
                if (xie == ziding)
                {
                    suju = Toobject(r.ReadUTF8()) as ILuyingsuju;
                    if (suju != null)
                    {
                        suju.Fanxulie(r);
                    }
                }
                ji.Add(new Ly(ming, suju));
            }
            r.Pos = s;
            ji.Xuanze = r.ReadInt32();
            return ji;
        }

        private static void Tishibanben()
        {
            System.Windows.MessageBox.Show("软件版本低, 无法读取文件!");
        }

        /// <summary>
        /// Full type name and assembly name, the path stored in files and catalogs.
        /// </summary>
        public static string ToTypeAssembly(Type t)
        {
            return t.FullName + ", " + t.Assembly.GetName().Name;
        }

        /// <summary>
        /// Creates the type a path names, through a non-public constructor too; null when the type
        /// is unknown. Takes ToTypeAssembly paths and assembly-qualified names.
        /// </summary>
        public static object Toobject(string lujing)
        {
            if (string.IsNullOrEmpty(lujing))
            {
                return null;
            }
            Type t;
            try
            {
                t = Type.GetType(lujing);
            }
            catch
            {
                return null;
            }
            return t == null ? null : Activator.CreateInstance(t, true);
        }
    }
}

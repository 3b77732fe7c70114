using System.IO;
using System.Text;

namespace Lys.Xuliehuas
{
    /// <summary>
    /// Reads what Writer wrote. The stream stays open, because a selective open reads record data
    /// later from stored positions.
    /// </summary>
    public class Reader
    {
        private readonly BinaryReader r;

        public Reader(Stream s)
        {
            r = new BinaryReader(s, Encoding.UTF8, true);
        }

        public long Pos
        {
            get { return r.BaseStream.Position; }
            set { r.BaseStream.Position = value; }
        }

        public bool ReadBoolean() { return r.ReadBoolean(); }
        public int ReadInt32() { return r.ReadInt32(); }
        public long ReadInt64() { return r.ReadInt64(); }
        public float ReadSingle() { return r.ReadSingle(); }
        public double ReadDouble() { return r.ReadDouble(); }
        public string ReadString() { return r.ReadString(); }

        public string ReadUTF8()
        {
            int n = r.ReadInt32();
            return Encoding.UTF8.GetString(r.ReadBytes(n));
        }
    }
}

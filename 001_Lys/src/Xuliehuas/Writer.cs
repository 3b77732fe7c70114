using System.IO;
using System.Text;

namespace Lys.Xuliehuas
{
    /// <summary>
    /// Binary writer over a seekable stream. Strings are written length-prefixed in UTF-8, and a
    /// null string is written as "".
    /// </summary>
    public class Writer
    {
        private readonly BinaryWriter w;

        public Writer(Stream s)
        {
            w = new BinaryWriter(s, Encoding.UTF8);
        }

        /// <summary>
        /// Position in the underlying stream, used to back-patch record offsets.
        /// </summary>
        public long Pos
        {
            get { w.Flush(); return w.BaseStream.Position; }
            set { w.Flush(); w.BaseStream.Position = value; }
        }

        public void Write(bool zi) { w.Write(zi); }
        public void Write(int zi) { w.Write(zi); }
        public void Write(long zi) { w.Write(zi); }
        public void Write(float zi) { w.Write(zi); }
        public void Write(double zi) { w.Write(zi); }
        public void Write(string zi) { w.Write(zi ?? ""); }

        /// <summary>
        /// Writes the byte count as an Int32 followed by the UTF-8 bytes.
        /// </summary>
        public void WriteUTF8(string zi)
        {
            byte[] b = Encoding.UTF8.GetBytes(zi ?? "");
            w.Write(b.Length);
            w.Write(b);
        }

        public void Close()
        {
            w.Close();
        }
    }
}

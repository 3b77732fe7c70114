using System.IO;
using Lys;
using Lys.Jiekou;
using Lys.Xuliehuas;
using Xunit;

namespace Luying.Tests
{
    /// <summary>
    /// A small item until the project's own items build.
    /// </summary>
    public class Ceshixiang : ILuyingsuju
    {
        internal Ceshixiang() { }
        public string Zi = "";
        public int Shu;
        public ILyxiangmu Getluyingxiangmu() { return null; }
        public object Get() { return MemberwiseClone(); }
        public void Xulie(Writer w) { w.Write(Shu); w.Write(Zi); }
        public void Fanxulie(Reader r) { Shu = r.ReadInt32(); Zi = r.ReadString(); }
    }

    public class XuliehuaTests
    {
        private static MemoryStream Xie(Lyji ji)
        {
            MemoryStream m = new MemoryStream();
            Xuliehua.Xulie(new Writer(m), ji);
            m.Position = 0;
            return m;
        }

        [Fact]
        public void Workspace_round_trip_keeps_names_data_and_selected_tab()
        {
            Lyji ji = new Lyji { new Ly("曲线1", new Ceshixiang { Shu = 42, Zi = "甲" }), new Ly("曲线2", new Ceshixiang { Shu = 7 }) };
            ji.Xuanze = 1;
            Lyji du = (Lyji)Xuliehua.Fanxulie(new Reader(Xie(ji)));
            Assert.Equal(2, du.Count);
            Assert.Equal("曲线1", du[0].Ming);
            Assert.Equal(42, ((Ceshixiang)du[0].Suju).Shu);
            Assert.Equal("甲", ((Ceshixiang)du[0].Suju).Zi);
            Assert.Equal(7, ((Ceshixiang)du[1].Suju).Shu);
            Assert.Equal(1, du.Xuanze);
        }

        [Fact]
        public void Record_of_other_version_or_unknown_type_comes_back_without_data()
        {
            MemoryStream m = Xie(new Lyji { new Ly("a", new Ceshixiang { Shu = 1 }), new Ly("b", new Ceshixiang { Shu = 2 }) });
            byte[] b = m.ToArray();
            // Record 0's version follows the file header (8 bytes) and its name ("a": 2 bytes).
            b[10] = 9;
            Lyji du = (Lyji)Xuliehua.Fanxulie(new Reader(new MemoryStream(b)));
            Assert.Null(du[0].Suju);
            Assert.Equal(2, ((Ceshixiang)du[1].Suju).Shu);

            // The same file with the type name changed to one that exists nowhere.
            b = m.ToArray();
            byte[] ming = System.Text.Encoding.UTF8.GetBytes("Ceshixiang");
            for (int i = 0; i + ming.Length <= b.Length; i++)
            {
                if (System.MemoryExtensions.SequenceEqual(new System.ReadOnlySpan<byte>(b, i, ming.Length), ming))
                {
                    b[i + ming.Length - 1] = (byte)'x';
                }
            }
            du = (Lyji)Xuliehua.Fanxulie(new Reader(new MemoryStream(b)));
            Assert.Equal("a", du[0].Ming);
            Assert.Null(du[0].Suju);
            Assert.Null(du[1].Suju);
        }

        [Fact]
        public void Toobject_creates_types_with_internal_constructors_from_both_name_forms()
        {
            Assert.IsType<Ceshixiang>(Xuliehua.Toobject(Xuliehua.ToTypeAssembly(typeof(Ceshixiang))));
            Assert.IsType<Ceshixiang>(Xuliehua.Toobject(typeof(Ceshixiang).AssemblyQualifiedName));
            Assert.Null(Xuliehua.Toobject("Buzai.Leixing, Buzai"));
        }

        [Fact]
        public void Null_string_reads_back_empty_and_offsets_jump_between_records()
        {
            MemoryStream m = Xie(new Lyji { new Ly(null, new Ceshixiang { Zi = null }), new Ly("二", new Ceshixiang()) });
            Reader r = new Reader(m);
            r.ReadInt32();
            Assert.Equal(2, r.ReadInt32());
            Assert.Equal("", r.ReadString());
            r.ReadInt32();
            r.Pos = r.ReadInt64();
            Assert.Equal("二", r.ReadString());
        }
    }
}

/*
 * Workspace tests that write a Lyji (named Ly tabs plus a selected index) through Xuliehua into a
 * MemoryStream and read it back. Caogao and Gongzuoqu build a two-tab workspace with calculated
 * results, and Xie writes it and rewinds the stream. Some tests alter the written bytes: a record
 * whose version or type name no longer matches comes back with null data, while its neighbour
 * still loads. The last test reads the raw layout directly.
 */
using System.IO;
using System.Linq;
using Lys;
using Lys.Xuliehuas;
using Torsaro.Xianlus.Quxians;
using Xunit;

namespace Luying.Tests
{
    /// <summary>
    /// The workspace file (.lyjl) as the shell writes and reads it: Lyw collects one Ly per tab and
    /// the selected index, Xuliehua writes them, and opening reads them back.
    /// </summary>
    public class XuliehuaTests
    {
        /// <summary>
        /// 超高计算, method 1: one row of 10 passenger-freight trains at 80 km/h, R 800, top speed 100.
        /// </summary>
        internal static Caogao Caogao()
        {
            Caogao c = (Caogao)Xuliehua.Toobject(Xuliehua.ToTypeAssembly(typeof(Caogao)));
            c.Jisuanfangsisuoyin = 1;
            // The item starts with one row.
            c.Hangji[0].Zonglei = 2;
            c.Hangji[0].Cisu = 10;
            c.Hangji[0].Sudu = 80;
            c.R = 800;
            c.Sudu = 100;
            // Jisuan 1 runs the calculation before saving, so the results are part of what gets
            // written and checked after reading.
            c.Jisuan = 1;
            return c;
        }

        private static MemoryStream Xie(Lyji ji)
        {
            MemoryStream m = new MemoryStream();
            Xuliehua.Xulie(new Writer(m), ji);
            // The stream is rewound so a reader starts at the file header rather than at the end.
            m.Position = 0;
            return m;
        }

        private static Lyji Gongzuoqu()
        {
            Jiansen j = JiansenTests.Xinjian();
            j.Jisuanfangsisuoyin = 0;
            j.Jisuaned(false);
            return new Lyji { new Ly("超高1", Caogao()), new Ly("渐伸1", j) };
        }

        [Fact]
        public void Workspace_saved_and_opened_keeps_tab_names_selection_and_results()
        {
            Lyji ji = Gongzuoqu();
            // Selecting the second tab rather than the first shows that the index itself is saved.
            ji.Xuanze = 1;
            Lyji du = (Lyji)Xuliehua.Fanxulie(new Reader(Xie(ji)));
            Assert.Equal(new[] { "超高1", "渐伸1" }, du.Select(l => l.Ming));
            Assert.Equal(1, du.Xuanze);
            Caogao c = (Caogao)du[0].Suju;
            Assert.Equal((1, 80.0, 94.0, 95), (c.Jisuan, c.Jieguo.Pingjunsudu, c.Jieguo.Jisuancaogao, c.Caogaoxuanqu));
            Jiansen j = (Jiansen)du[1].Suju;
            Assert.Equal((1, 1.200187, 1.399813, 14), (j.Jisuan, j.ZH, j.HZ, j.Hangji.Count));
        }

        [Fact]
        public void Record_of_other_version_or_unknown_type_comes_back_without_data()
        {
            byte[] b = Xie(Gongzuoqu()).ToArray();
            // Record 0's version follows the file header (8 bytes) and its name (1 + 7 bytes).
            Assert.Equal(Xuliehua.XieID, System.BitConverter.ToInt32(b, 16));
            // Changing the first byte of the version makes it differ from XieID. The assertions
            // show that this record loads with null data and the next record still loads.
            b[16] = 9;
            Lyji du = (Lyji)Xuliehua.Fanxulie(new Reader(new MemoryStream(b)));
            Assert.Null(du[0].Suju);
            Assert.IsType<Jiansen>(du[1].Suju);

            // The same file naming a type the program no longer has.
            b = Xie(Gongzuoqu()).ToArray();
            byte[] ming = System.Text.Encoding.UTF8.GetBytes("Quxians.Caogao,");
            for (int i = 0; i + ming.Length <= b.Length; i++)
            {
                if (System.MemoryExtensions.SequenceEqual(new System.ReadOnlySpan<byte>(b, i, ming.Length), ming))
                {
                    // Replaces the last letter of the name, the byte before the comma, with 'x',
                    // so the name no longer matches the Caogao type.
                    b[i + ming.Length - 2] = (byte)'x';
                }
            }
            du = (Lyji)Xuliehua.Fanxulie(new Reader(new MemoryStream(b)));
            Assert.Equal("超高1", du[0].Ming);
            Assert.Null(du[0].Suju);
            Assert.Equal(1.200187, ((Jiansen)du[1].Suju).ZH);
        }

        [Fact]
        public void Toobject_creates_types_with_internal_constructors_from_both_name_forms()
        {
            Assert.IsType<Caogao>(Xuliehua.Toobject(Xuliehua.ToTypeAssembly(typeof(Caogao))));
            Assert.IsType<Caogao>(Xuliehua.Toobject(typeof(Caogao).AssemblyQualifiedName));
            // A name that matches no type gives null.
            Assert.Null(Xuliehua.Toobject("Buzai.Leixing, Xianlu"));
        }

        [Fact]
        public void Null_string_reads_back_empty_and_offsets_jump_between_records()
        {
            Lyji ji = Gongzuoqu();
            ji.Insert(0, new Ly(null, ji[1].Suju));
            Reader r = new Reader(Xie(ji));
            r.ReadInt32();
            // The count includes the tab inserted at index 0, so it is three.
            Assert.Equal(3, r.ReadInt32());
            // The null name reads back as an empty string.
            Assert.Equal("", r.ReadString());
            // Skips the record's version. The Int64 after it is used as the position of the next
            // record, so setting Pos lands on the next tab's name.
            r.ReadInt32();
            r.Pos = r.ReadInt64();
            Assert.Equal("超高1", r.ReadString());
        }
    }
}

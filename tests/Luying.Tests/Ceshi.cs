using System;
using System.IO;
using System.Runtime.CompilerServices;
using Lys;
using Lys.Xuliehuas;

// The undo history's change flag and the pickers' selections are static, as in the program, so
// tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Luying.Tests
{
    /// <summary>
    /// Helpers shared by the tests.
    /// </summary>
    internal static class Ceshi
    {
        /// <summary>
        /// A status bar with no controls. Its constructor names WPF types, which cannot load here,
        /// so the object is made without running it (the controls stay null, as in the shell's
        /// print preview).
        /// </summary>
        internal static Zuangtai Zuangtai()
        {
            return (Zuangtai)RuntimeHelpers.GetUninitializedObject(typeof(Zuangtai));
        }

        /// <summary>
        /// Writes the item and reads it back into a new one made as the shell makes it.
        /// </summary>
        internal static T Wangfan<T>(T x) where T : IXuliehua
        {
            MemoryStream m = new MemoryStream();
            x.Xulie(new Writer(m));
            m.Position = 0;
            T du = (T)Activator.CreateInstance(x.GetType(), true);
            du.Fanxulie(new Reader(m));
            if (m.Position != m.Length)
            {
                throw new InvalidDataException("read " + m.Position + " of " + m.Length + " bytes");
            }
            return du;
        }
    }
}

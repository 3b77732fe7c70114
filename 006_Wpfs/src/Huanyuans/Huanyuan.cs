using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Controls;

namespace Wpfs.Huanyuans
{
    /// <summary>
    /// Called for each entry that undo (isqianjin false) or redo (isqianjin true) replays.
    /// </summary>
    public delegate void Gengxinhuanyuan(bool isqianjin, Huanyuanzi zi);

    /// <summary>
    /// What replaying an entry does: set a property by name (None, or Add when Suxingfuzi set it),
    /// insert the row into the list (Caru) or remove it (Sancu).
    /// </summary>
    internal enum Dongzuo
    {
        None,
        Add,
        Caru,
        Sancu
    }

    /// <summary>
    /// Undo and redo history. Entries recorded between Kaisibaocuen and Jiesubaocuen form one
    /// step. Redo replays a step's entries in order and sets the new values. Undo sets the old
    /// values of the properties in the order the callers recorded them, which is the order in which
    /// they are to be set back (R before the option list index that depends on it); a property
    /// recorded twice takes the old value of its first entry. Then it undoes the row entries in
    /// reverse, because each row index holds only once the later rows are undone. Entries recorded
    /// with Bu are replayed after the others, because the caller sets that value itself once the
    /// rest is in place (setting Jisuan reruns a calculation on the restored inputs).
    /// </summary>
    public class Huanyuan
    {
        internal static object Xinzi;
        internal static object Jiuzi;
        private static bool isgengxin;
        private static bool ishuifang;

        private readonly int shu;
        private readonly Gengxinhuanyuan gengxin;
        private readonly List<Buzou> houtuiji = new List<Buzou>();
        private readonly List<Buzou> qianjinji = new List<Buzou>();
        private Buzou dangqian;
        private int shendu;

        private sealed class Buzou
        {
            internal readonly List<Huanyuanzi> Ziji = new List<Huanyuanzi>();
            internal readonly List<Huanyuanzi> Buji = new List<Huanyuanzi>();
        }

        /// <param name="shu">Number of steps kept.</param>
        public Huanyuan(int shu) : this(shu, null)
        {
        }

        public Huanyuan(int shu, Gengxinhuanyuan gengxin)
        {
            this.shu = shu;
            this.gengxin = gengxin;
        }

        /// <summary>
        /// First statement of every setter: clears the changed flag.
        /// </summary>
        public static void Bugengxin()
        {
            isgengxin = false;
        }

        /// <summary>
        /// Keeps the values a setter is about to change for Zi(lei, ming), and sets the changed
        /// flag unless undo or redo is writing the value.
        /// </summary>
        public static void Gengxin(object xinzi, object jiuzi)
        {
            Xinzi = xinzi;
            Jiuzi = jiuzi;
            if (!ishuifang)
            {
                isgengxin = true;
            }
        }

        public static bool Getgengxin()
        {
            return isgengxin;
        }

        /// <summary>
        /// Smallest and largest index in hangji of the selected cells' rows; int.MaxValue and
        /// int.MinValue when none is a row of hangji.
        /// </summary>
        public static void Daxiao(IList hangji, IList<DataGridCellInfo> list, out int min, out int max)
        {
            List<int> suoyinji = Suoyinji(hangji, list);
            min = suoyinji.Count > 0 ? suoyinji[0] : int.MaxValue;
            max = suoyinji.Count > 0 ? suoyinji[suoyinji.Count - 1] : int.MinValue;
        }

        /// <summary>
        /// The distinct indexes in hangji of the selected cells' rows, in ascending order.
        /// </summary>
        private static List<int> Suoyinji(IList hangji, IList<DataGridCellInfo> list)
        {
            List<int> ji = new List<int>();
            foreach (DataGridCellInfo d in list)
            {
                int i = hangji.IndexOf(d.Item);
                if (i >= 0 && !ji.Contains(i))
                {
                    ji.Add(i);
                }
            }
            ji.Sort();
            return ji;
        }

        public bool Ishoutui
        {
            get { return houtuiji.Count > 0; }
        }

        public bool Isqianjin
        {
            get { return qianjinji.Count > 0; }
        }

        public void Kaisibaocuen()
        {
            if (shendu++ == 0 && dangqian == null)
            {
                dangqian = new Buzou();
            }
        }

        /// <summary>
        /// Closes the step opened by the outermost Kaisibaocuen. An empty step is not kept; a kept
        /// one drops the oldest beyond shu and clears redo.
        /// </summary>
        public void Jiesubaocuen()
        {
            if (shendu > 0 && --shendu > 0)
            {
                return;
            }
            shendu = 0;
            if (dangqian != null && dangqian.Ziji.Count + dangqian.Buji.Count > 0)
            {
                houtuiji.Add(dangqian);
                if (houtuiji.Count > shu)
                {
                    houtuiji.RemoveAt(0);
                }
                qianjinji.Clear();
            }
            dangqian = null;
        }

        private void Jilu(Huanyuanzi zi, bool isbu)
        {
            if (dangqian == null)
            {
                dangqian = new Buzou();
            }
            (isbu ? dangqian.Buji : dangqian.Ziji).Add(zi);
        }

        /// <summary>
        /// Records the property change whose values the setter passed to Gengxin.
        /// </summary>
        public void Zi(object lei, string ming)
        {
            Jilu(new Huanyuanzi(lei, ming), false);
        }

        public void Zi(object lei, string ming, object xinzi, object jiuzi)
        {
            Jilu(new Huanyuanzi(lei, ming, xinzi, jiuzi), false);
        }

        /// <summary>
        /// Records a value the caller sets afterwards; replayed after the step's other entries.
        /// </summary>
        public void Bu(object lei, string ming, object xinzi, object jiuzi)
        {
            Jilu(new Huanyuanzi(lei, ming, xinzi, jiuzi), true);
        }

        /// <summary>
        /// Sets the property, non-public setters included, and records it.
        /// </summary>
        public void Suxingfuzi(object lei, string ming, object xinzi, object jiuzi)
        {
            PropertyInfo p = Zhaosuxing(lei.GetType(), ming);
            p.SetValue(lei, Zuanhuan(xinzi, p.PropertyType), null);
            Jilu(new Huanyuanzi(lei, p, xinzi, jiuzi), false);
        }

        private void Jihang(IList ji, Dongzuo dongzuo, int suoyin, object hang)
        {
            Dongzuo fan = dongzuo == Dongzuo.Caru ? Dongzuo.Sancu : Dongzuo.Caru;
            Jilu(new Huanyuanzi(ji, dongzuo, suoyin, hang, fan, suoyin, hang), false);
        }

        /// <summary>
        /// Records a row the grid has already added.
        /// </summary>
        public void Jixin(IList ji, object hang)
        {
            Jihang(ji, Dongzuo.Caru, ji.IndexOf(hang), hang);
        }

        /// <summary>
        /// Inserts one new leixing row per selected row at the first selected index, records them
        /// and returns that index.
        /// </summary>
        public int Jicaru(IList ji, IList<DataGridCellInfo> list, Type leixing)
        {
            List<int> suoyinji = Suoyinji(ji, list);
            int suoyin = suoyinji.Count > 0 ? suoyinji[0] : ji.Count;
            for (int i = 0; i < suoyinji.Count; i++)
            {
                Jicaru(ji, suoyin, Activator.CreateInstance(leixing, true), suoyin);
            }
            return suoyin;
        }

        public void Jicaru(IList ji, int suoyin, object hang, int xuanze)
        {
            ji.Insert(suoyin, hang);
            Jihang(ji, Dongzuo.Caru, suoyin, hang);
        }

        /// <summary>
        /// Removes the selected rows, records them and returns the smallest removed index (the
        /// row count when none is removed).
        /// </summary>
        public int Jisancu(IList ji, IList<DataGridCellInfo> list)
        {
            List<int> suoyinji = Suoyinji(ji, list);
            for (int i = suoyinji.Count - 1; i >= 0; i--)
            {
                Jisancu(ji, suoyinji[i], ji[suoyinji[i]], suoyinji[i]);
            }
            return suoyinji.Count > 0 ? suoyinji[0] : ji.Count;
        }

        public void Jisancu(IList ji, int suoyin, object hang, int xuanze)
        {
            ji.RemoveAt(suoyin);
            Jihang(ji, Dongzuo.Sancu, suoyin, hang);
        }

        /// <summary>
        /// Records every row and clears the list.
        /// </summary>
        public void Jiqingcu(IList ji)
        {
            for (int i = ji.Count - 1; i >= 0; i--)
            {
                Jihang(ji, Dongzuo.Sancu, i, ji[i]);
            }
            ji.Clear();
        }

        /// <summary>
        /// Keeps computed result rows before a reset makes them stale, so undo restores them.
        /// </summary>
        public void Jiqingcubaocuen(IList ji)
        {
            Jiqingcu(ji);
        }

        /// <summary>
        /// Undo.
        /// </summary>
        public void Houtui()
        {
            Huifang(houtuiji, qianjinji, false);
        }

        /// <summary>
        /// Redo.
        /// </summary>
        public void Qianjin()
        {
            Huifang(qianjinji, houtuiji, true);
        }

        private void Huifang(List<Buzou> cong, List<Buzou> dao, bool isqianjin)
        {
            if (cong.Count == 0)
            {
                return;
            }
            Buzou b = cong[cong.Count - 1];
            cong.RemoveAt(cong.Count - 1);
            ishuifang = true;
            try
            {
                Huifang(isqianjin ? b.Ziji : Houtuisunxu(b.Ziji), isqianjin);
                Huifang(isqianjin ? b.Buji : Houtuisunxu(b.Buji), isqianjin);
            }
            finally
            {
                ishuifang = false;
            }
            dao.Add(b);
        }

        /// <summary>
        /// The entries in the order undo replays them: each property's first entry in the order
        /// recorded, then the row entries in reverse.
        /// </summary>
        private static List<Huanyuanzi> Houtuisunxu(List<Huanyuanzi> ziji)
        {
            List<Huanyuanzi> suxingji = new List<Huanyuanzi>();
            List<Huanyuanzi> hangji = new List<Huanyuanzi>();
            foreach (Huanyuanzi zi in ziji)
            {
                if (zi.Dongzuo2 == Dongzuo.Caru || zi.Dongzuo2 == Dongzuo.Sancu)
                {
                    hangji.Insert(0, zi);
                }
                else if (!suxingji.Exists(s => s.Lei == zi.Lei && (string)s.Ming1 == (string)zi.Ming1))
                {
                    suxingji.Add(zi);
                }
            }
            suxingji.AddRange(hangji);
            return suxingji;
        }

        private void Huifang(List<Huanyuanzi> ziji, bool isqianjin)
        {
            foreach (Huanyuanzi zi in ziji)
            {
                Dongzuo dongzuo = isqianjin ? zi.Dongzuo1 : zi.Dongzuo2;
                object zhi = isqianjin ? zi.Xinzi : zi.Jiuzi;
                switch (dongzuo)
                {
                    case Dongzuo.Caru:
                        ((IList)zi.Lei).Insert((int)(isqianjin ? zi.Ming1 : zi.Ming2), zhi);
                        break;
                    case Dongzuo.Sancu:
                        ((IList)zi.Lei).RemoveAt((int)(isqianjin ? zi.Ming1 : zi.Ming2));
                        break;
                    default:
                        PropertyInfo p = Zhaosuxing(zi.Lei.GetType(), (string)zi.Ming1);
                        p.SetValue(zi.Lei, Zuanhuan(zhi, p.PropertyType), null);
                        break;
                }
                if (gengxin != null)
                {
                    gengxin(isqianjin, zi);
                }
            }
        }

        /// <summary>
        /// The settable property of that name, looked up from the most derived type down, so a
        /// get-only property that hides a settable one is passed over.
        /// </summary>
        private static PropertyInfo Zhaosuxing(Type t, string ming)
        {
            for (; t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(ming, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetSetMethod(true) != null)
                {
                    return p;
                }
            }
            throw new MissingMemberException(ming);
        }

        /// <summary>
        /// Converts a recorded value to the property's type (callers pass ints for doubles).
        /// </summary>
        private static object Zuanhuan(object zhi, Type leixing)
        {
            if (zhi == null || leixing.IsInstanceOfType(zhi))
            {
                return zhi;
            }
            Type t = Nullable.GetUnderlyingType(leixing) ?? leixing;
            if (t.IsEnum)
            {
                return Enum.ToObject(t, zhi);
            }
            return Convert.ChangeType(zhi, t, CultureInfo.InvariantCulture);
        }
    }
}

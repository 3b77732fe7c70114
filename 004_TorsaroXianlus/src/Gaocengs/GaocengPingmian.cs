/*
 * Holds six values, and every setter follows the same pattern of Huanyuan calls and change
 * notification by property name; Xulie and Fanxulie move the six fields in matching order.
 */
using Wpfs;
using Wpfs.Huanyuans;
using Lys.Xuliehuas;
using Torsaro.Xianlus.Wendus;
using Wpfs.Cs;


namespace Torsaro.Xianlus.Gaocengs
{
	/// <summary>
	/// 变坡点类
	/// </summary>
	class Gaocengpingmian :Suxinggengxin,IXuliehua
	{
		public int Ki
		{
			get
			{
				return ki;
			}
			set
			{
				// Bugengxin runs on every set, even when the value is unchanged; only a real
				// change passes new then old value to Gengxin, assigns, and then notifies, so
				// handlers already see the new value.
				Huanyuan.Bugengxin();
				if (ki != value)
				{
					Huanyuan.Gengxin(value, ki);
					ki = value;
					Ongengxin("Ki");
				}
			}
		}
		/// <summary>
		/// Unlike the other numeric fields, this one starts at -1 instead of 0.
		/// </summary>
		internal int ki = -1;
		public double K
		{
			get
			{
				return k;
			}
			set
			{
				Huanyuan.Bugengxin();
				if (k != value)
				{
					Huanyuan.Gengxin(value, k);
					k = value;
					Ongengxin("K");
				}
			}
		}
		internal double k;
		public double C
		{
			get
			{
				return c;
			}
			set
			{
				Huanyuan.Bugengxin();
				if (c != value)
				{
					Huanyuan.Gengxin(value, c);
					c = value;
					Ongengxin("C");
				}
			}
		}
		internal double c;
		public string M
		{
			get
			{
				return m;
			}
			set
			{
				Huanyuan.Bugengxin();
				// String != compares contents, so assigning an equal but separate string is not
				// treated as a change.
				if (m != value)
				{
					Huanyuan.Gengxin(value, m);
					m = value;
					Ongengxin("M");
				}
			}
		}
		internal string m = "";
		public bool Bianpo { 
			get
			{
				return bp;
			}
			set
			{
				Huanyuan.Bugengxin();
				if (bp != value)
				{
					Huanyuan.Gengxin(value, bp);
					bp = value;
					Ongengxin("Bianpo");
				}
			}}
		internal bool bp;
		public int Leixing
		{
			get
			{
				return l;
			}
			set
			{
				Huanyuan.Bugengxin();
				if (l != value)
				{
					Huanyuan.Gengxin(value, l);
					l = value;
					Ongengxin("Leixing");
				}
			}
		}
		internal int l;

		/// <summary>
		/// Every field is a value type or an immutable string, so this shallow copy shares no
		/// mutable state with the original.
		/// </summary>
		public object Get()
		{
			return MemberwiseClone();
		}

		public void Xulie(Writer w)
		{
			w.Write(ki);
			w.Write(k);
			w.Write(c);
			w.Write(m);
			w.Write(bp);
			w.Write(l);
		}

		/// <summary>
		/// Reads int, double, double, string, bool, int, the same order Xulie writes.
		/// </summary>
		public void Fanxulie(Reader r)
		{
			ki=r.ReadInt32();
			k = r.ReadDouble();
			c = r.ReadDouble();
			m = r.ReadString();
			bp = r.ReadBoolean();
			l = r.ReadInt32();
		}
	}
}

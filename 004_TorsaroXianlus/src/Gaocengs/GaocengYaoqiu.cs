/*
 * Holds requirement values with defaults, two of them with a lower bound that the setters enforce
 * by silently ignoring smaller values. Get makes a copy whose ranges and array are not shared with
 * the original, and Xulie and Fanxulie store the fields with a length prefix for the array.
 */
using Wpfs;
using Wpfs.Huanyuans;
using Lys.Xuliehuas;
using Torsaro.Xianlus.Wendus;
using Wpfs.Cs;

namespace Torsaro.Xianlus.Gaocengs
{
	/// <summary>
	/// 高层要求数据。
	/// </summary>
	class Gaocengyaoqiu : Suxinggengxin, IXuliehua
	{
		/// <summary>
		/// The setter accepts only values of 50 or more, so a smaller value can get here only
		/// through Fanxulie or an internal write to the field.
		/// </summary>
		internal double zxpc = 200;
		public double Zuixiaopocang
		{
			get
			{
				return zxpc;
			}
			set
			{
				Huanyuan.Bugengxin();
				// A rejected value throws nothing: setting 30 keeps 200, skips Gengxin and raises
				// no notification, though Bugengxin has still run.
				if (zxpc != value && value >= 50)
				{
					Huanyuan.Gengxin(value, zxpc);
					zxpc = value;
					Ongengxin("Zuixiaopocang");
				}
			}
		}

		internal double zxsqpc = 20;
		public double Zuixiaosuqupocang
		{
			get
			{
				return zxsqpc;
			}
			set
			{
				Huanyuan.Bugengxin();
				// The lower bound equals the default, so 20 is the smallest value the setter
				// accepts.
				if (zxsqpc != value && value >= 20)
				{
					Huanyuan.Gengxin(value, zxsqpc);
					zxsqpc = value;
					Ongengxin("Zuixiaosuqupocang");
				}
			}
		}

		internal FanweiD pdfw = new FanweiD(-12, 12);
		public FanweiD Podufanwei
		{
			get
			{
				return pdfw;
			}
			set
			{
				Huanyuan.Bugengxin();
				if (pdfw != value)
				{
					Huanyuan.Gengxin(value, pdfw);
					pdfw = value;
					Ongengxin("Podufanwei");
				}
			}
		}

		internal FanweiD dsc = new FanweiD(-2, 2);
		public FanweiD Daisuca
		{
			get
			{
				return dsc;
			}
			set
			{
				Huanyuan.Bugengxin();
				if (dsc != value)
				{
					Huanyuan.Gengxin(value, dsc);
					dsc = value;
					Ongengxin("Daisuca");
				}
			}
		}

		internal double[] sqbjz = { 8000, 10000 };
		public double[] Suqubanjingzu
		{
			get
			{
				return sqbjz;
			}
			set
			{
				Huanyuan.Bugengxin();
				// The arrays are compared by reference, so assigning a new array with equal
				// contents counts as a change, while editing the returned array in place bypasses
				// Huanyuan and the notification.
				if (sqbjz != value)
				{
					Huanyuan.Gengxin(value, sqbjz);
					sqbjz = value;
					Ongengxin("Suqubanjingzu");
				}
			}
		}

		public object Get()
		{
			// After the shallow copy, pdfw and dsc are replaced by the results of their own Get,
			// and sqbjz is copied element by element so the clone gets its own array.
			Gaocengyaoqiu a = (Gaocengyaoqiu)MemberwiseClone();
			a.pdfw = (FanweiD)a.pdfw.Get();
			a.dsc = (FanweiD)a.dsc.Get();
			{
				int c = a.sqbjz.Length;
				double[] j = new double[c];
				for (int v = 0; v < c; v++)
					j[v] = a.sqbjz[v];
				a.sqbjz = j;
			}
			return a;
		}

		public void Xulie(Writer w)
		{
			w.Write(zxpc);
			w.Write(zxsqpc);
			pdfw.Xulie(w);
			dsc.Xulie(w);
			w.Write(sqbjz.Length);
			foreach (double i in sqbjz)
			{
				double i1 = (double)i;
				w.Write(i1);
			}
		}
		public void Fanxulie(Reader r)
		{
			zxpc = r.ReadDouble();
			zxsqpc = r.ReadDouble();
			pdfw.Fanxulie(r);
			dsc.Fanxulie(r);
			int c = r.ReadInt32();

			// An array of the same length is reused and overwritten in place; only a different
			// count allocates a new one, for example 3 stored values against the 2 defaults.
			if (c != sqbjz.Length)
				sqbjz = new double[c];
			for (int i = 0; i < c; i++)
				sqbjz[i] = r.ReadDouble();
		}
	}
}

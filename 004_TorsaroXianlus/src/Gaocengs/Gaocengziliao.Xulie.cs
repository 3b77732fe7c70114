/*
 * Writes and reads six Wendu settings reached through namespace paths, followed by the object's
 * own strings, a length-prefixed array of doubles and three further strings, in one shared order.
 */
using Wpfs;
using Torsaro.Xianlus.Wendus;
using Lys.Xuliehuas;

namespace Torsaro.Xianlus.Gaocengs
{
	/// <summary>
	/// 高层资料。
	/// </summary>
	partial class Gaocengziliao : Suxinggengxin, IXuliehua
	{
		internal string shejiri = "";
		internal string zuxian = "";
		internal string daoxian = "";
		internal double[] tiexians = new double[0];

		/// <summary>
		/// The copy shares the tiexians array, and Fanxulie refills a same-length array in place,
		/// so the copy then sees the values read into the original.
		/// </summary>
		public object Get()
		{
			return MemberwiseClone();
		}

		public void Xulie(Writer w)
		{
			// These values are reached through type paths rather than through this instance, so
			// they are not per-object, and every Fanxulie call replaces them for all users.
			Wendus.Wendu.xulie(w);
			Ditus.Wendus.Wendu.xulie(w);
			Shuiwens.Wendus.Wendu.xulie(w);
			Diguangs.Wendus.Wendu.xulie(w);
			Houlus.Wendus.Wendu.xulie(w);
			Quxians.Wendus.Wendu.xulie(w);
			w.Write(shejiri);
			w.Write(zuxian);
			w.Write(daoxian);
			w.Write(tiexians.Length);
			foreach (double a in tiexians)
				w.Write(a);
			w.Write(jsxx);
			w.Write(fhxx);
			w.Write(shxx);
		}
		public void Fanxulie(Reader r)
		{
			Wendus.Wendu.fanxulie(r);
			Ditus.Wendus.Wendu.fanxulie(r);
			Shuiwens.Wendus.Wendu.fanxulie(r);
			Diguangs.Wendus.Wendu.fanxulie(r);
			Houlus.Wendus.Wendu.fanxulie(r);
			Quxians.Wendus.Wendu.fanxulie(r);
			shejiri = r.ReadString();
			zuxian = r.ReadString();
			daoxian = r.ReadString();
			int s = r.ReadInt32();
			// The array is reallocated only when the stored count differs from its current length.
			if (tiexians.Length != s)
				tiexians = new double[s];
			for (int i = 0; i < s; i++)
				tiexians[i] = r.ReadDouble();
			jsxx = r.ReadString();
			fhxx = r.ReadString();
			shxx = r.ReadString();
		}
	}
}

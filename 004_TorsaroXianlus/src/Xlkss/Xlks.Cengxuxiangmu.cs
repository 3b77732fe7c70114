using System.Collections.ObjectModel;
using Lys;
using Lys.Jiekou;
using Lys.Xuliehuas;

namespace Torsaro.Xianlus.Xlkss
{
	public static partial class Xlks
	{
		#region 自定义计算。
		/// <summary>
		/// Supplies a group named 计算 that lists one entry, the 曲线渐伸 entry whose type name comes
		/// from Quxians.Jiansen.
		/// </summary>
		private class Cengxujixiangmu : ICengxujixiangmu
		{
			private static readonly IXiangmusili[] silizu =
			{
				new Xiangmusili ("quxianjiansen","曲线渐伸","  -通过曲线渐伸线原理，整正曲线。","线路\\曲线",Xuliehua.ToTypeAssembly(typeof(Quxians.Jiansen)),0),
			};
			private static readonly string ming = "计算";
			public string Ming
			{
				get
				{
					return ming;
				}
			}
			/// <summary>
			/// Entries are appended to the caller's collection without clearing it, so two calls
			/// add each entry twice.
			/// </summary>
			public void Getsiliji(Collection<IXiangmusili> xiangmusiliji)
			{
				foreach (IXiangmusili i in silizu)
					xiangmusiliji.Add(i);
			}
		}
		#endregion
		public static ICengxujixiangmu Cengxuxiangmu
		{
			get
			{
				// Each read creates a new group object, but all of them share the same static
				// entry array.
				return new Cengxujixiangmu();
			}
		}
	}
}

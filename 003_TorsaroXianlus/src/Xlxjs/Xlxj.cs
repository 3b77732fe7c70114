using System.Collections.ObjectModel;
using Lys.Jiekou;

namespace Torsaro.Xianlus.Xlxjs
{
	/// <summary>
	/// The 巡检 (inspection) catalog. No inspection class is an item yet, so it adds no entries.
	/// </summary>
	public static class Xlxj
	{
		private class Cengxujixiangmu : ICengxujixiangmu
		{
			private static readonly string ming = "巡检";
			public string Ming
			{
				get
				{
					return ming;
				}
			}
			public void Getsiliji(Collection<IXiangmusili> xiangmusiliji)
			{
			}
		}
		public static ICengxujixiangmu Cengxuxiangmu
		{
			get
			{
				return new Cengxujixiangmu();
			}
		}
	}
}

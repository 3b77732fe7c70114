/*
 * Groups a Houluziliao and a Houluyaoqiu, created with the object and exposed through read-only
 * properties.
 */
using Wpfs;
using Wpfs.Cs;
using Torsaro.Xianlus.Wendus;

namespace Torsaro.Xianlus.Houlus
{
	class Houlu :Suxinggengxin
	{
		public Houluziliao Ziliao
		{
			get
			{
				return zl;
			}
		}

		public Houluyaoqiu Yaoqiu
		{
			get
			{
				return yq;
			}
		}

		internal Houluziliao zl = new Houluziliao();

		internal Houluyaoqiu yq = new Houluyaoqiu();
	}
}

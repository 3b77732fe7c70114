using Wpfs;

namespace Torsaro.Xianlus.Houlus
{
	/// <summary>
	/// Data a Houlu holds; nothing gives it members yet.
	/// </summary>
	class Houluziliao : Suxinggengxin
	{
	}

	/// <summary>
	/// Requirements a Houlu holds; nothing gives it members yet.
	/// </summary>
	class Houluyaoqiu : Suxinggengxin
	{
	}
}

/*
 * Two-value enum; Cang250 has underlying value 0 and Cang125 has 1.
 */
namespace Torsaro.Xianlus.Gangguis
{
	public enum Gangguicangleixing
	{
		Cang250,
		
		Cang125
	}
}

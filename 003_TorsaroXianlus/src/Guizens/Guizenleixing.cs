/*
 * Two-value enum; Muzen has underlying value 0 and Huenningtuzen has 1.
 */
namespace Torsaro.Xianlus.Guizens
{
	public enum Guizenleixing
	{
		Muzen,
		Huenningtuzen
	}
}

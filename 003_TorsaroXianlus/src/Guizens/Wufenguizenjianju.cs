/*
 * Read-only pair of ints set by the internal constructor; the parameterless one leaves both 0.
 * Guizenjianju extends it with more spacing values.
 */
namespace Torsaro.Xianlus.Guizens
{
	public class Wufenguizenjianju
	{
		
		private readonly int meiqianmigensu;
		
		private readonly int a1;
		
		protected internal Wufenguizenjianju ()
		{
		}
		
		internal Wufenguizenjianju (int meiqianmigensu, int a1)
		{
			this.meiqianmigensu = meiqianmigensu;
			this.a1 = a1;
		}
		
		public int Meiqianmigensu {
			get {
				return this.meiqianmigensu;
			}
		}
		
		public int A1 {
			get {
				return this.a1;
			}
		}
	}
}

using Lys.Jiekou;

namespace Torsaro.Xianlus.Guizens
{
	public class Guizenjianju : Wufenguizenjianju,IGetcuangti
	{
		private readonly int meijiegensu;
		
		private readonly int a;
		
		private readonly int b;
		
		private readonly int c;
		
		private readonly int b1;
		
		private readonly int c1;
		
		private Guizenjianju ()
		{
		}
		
		/// <summary>
		/// Arguments come in c, b, a order, not a, b, c; table rows must follow this order or
		/// A and C swap.
		/// </summary>
		internal Guizenjianju (int meiqianmigensu, int meijiegensu, int c, int b, int a, int c1, int b1, int a1) : base (meiqianmigensu, a1)
		{
			this.meijiegensu = meijiegensu;
			this.c = c;
			this.b = b;
			this.a = a;
			this.c1 = c1;
			this.b1 = b1;
		}
		
		public int Meijiegensu {
			get {
				return this.meijiegensu;
			}
		}
		
		public int A {
			get {
				return this.a;
			}
		}
		
		public int B {
			get {
				return this.b;
			}
		}
		
		public int C {
			get {
				return this.c;
			}
		}
		
		public int B1 {
			get {
				return this.b1;
			}
		}
		
		public int C1 {
			get {
				return this.c1;
			}
		}
		
		/// <summary>
		/// Each call returns a new window instance.
		/// </summary>
		public object Getcuangti ()
		{
			return new GuizenjianjuW ();
		}
	}
}

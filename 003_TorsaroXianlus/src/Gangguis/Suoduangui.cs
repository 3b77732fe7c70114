/*
 * Read-only record of a name, a double and an int Suoduanliang. Get returns a shallow
 * MemberwiseClone copy, and the static Selected slot is shared by all callers.
 */
using System;
using System.Windows;
using Lys.Jiekou;

namespace Torsaro.Xianlus.Gangguis
{
	public class Suoduangui : IGetcuangti
	{
		private readonly int suoduanliang;
		
		private readonly string mingceng;
		
		private readonly double cangdu;
		
		private Suoduangui ()
		{
		}
		
		internal Suoduangui (string mingceng, double cangdu, int suoduanliang)
		{
			this.suoduanliang = suoduanliang;
			this.mingceng = mingceng;
			this.cangdu = cangdu;
		}
		
		public int Suoduanliang {
			get {
				return this.suoduanliang;
			}
		}
		
		public string Suoduanming {
			get {
				return this.suoduanliang.ToString ();
			}
		}

		public string Mingceng {
			get {
				return this.mingceng;
			}
		}
		
		public double Cangdu {
			get {
				// Only the reported value is rounded to 3 decimals; Biaozuencang uses the
				// unrounded field.
				return Math.Round (this.cangdu, 3);
			}
		}

		public double Biaozuencang {
			get {
				// Adds the int divided by 1000.0, so cangdu 12.5 and Suoduanliang 40 give 12.54;
				// the .0 keeps this from being integer division.
				return this.cangdu + this.Suoduanliang / 1000.0;
			}
		}
		
		public object Get ()
		{
			return base.MemberwiseClone ();
		}
		
		public static Window Caxuan ()
		{
			return new SuoduanguiW (true);
		}
		
		static internal object selectedValue;
		
		public static object Selected {
			get {
				return selectedValue;
			}
			set {
				selectedValue = value;
			}
		}

		public object Getcuangti ()
		{
			return new SuoduanguiW ();
		}
	}
}

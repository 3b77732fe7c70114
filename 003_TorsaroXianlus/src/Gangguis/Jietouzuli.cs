/*
 * Static table of named rows, each holding eight double figures under columns 300 through 1000.
 * The table is built lazily on the first read of Joints and then reused. Selection state lives in
 * the static Xuanze slot, shared by every caller. Caxuan and Getcuangti each return a new
 * PowerSelectWindow, the former through its two-argument constructor.
 */
using System.Windows;
using Lys.Jiekou;

namespace Torsaro.Xianlus.Gangguis
{
	public class Jietouzuli : IGetcuangti
	{
		private static Jietouzuli[] zulizu;
		
		private string ming;
		
		private double n300;
		
		private double n400;
		
		private double n500;
		
		private double n600;
		
		private double n700;
		
		private double n800;
		
		private double n900;
		
		private double n1000;
		
		private Jietouzuli ()
		{
		}
		
		internal Jietouzuli (string ming, double n300, double n400, double n500, double n600, double n700, double n800, double n900, double n1000)
		{
			this.ming = ming;
			this.n300 = n300;
			this.n400 = n400;
			this.n500 = n500;
			this.n600 = n600;
			this.n700 = n700;
			this.n800 = n800;
			this.n900 = n900;
			this.n1000 = n1000;
		}
		
		public static Jietouzuli[] Joints {
			get {
				// Built once on first access; every later call returns the same array, so edits to
				// its elements are seen by all callers.
				if (zulizu == null) {
					// Rows hold double.MinValue in some columns: the first row has real numbers
					// only from 300 to 600, and the last only from 800 to 1000.
					zulizu = new Jietouzuli[]{
						new Jietouzuli ("43kg/m钢轨8.8级∅22螺栓", 140,180,220,250,double.MinValue,double.MinValue,double.MinValue,double.MinValue),
						new Jietouzuli ("50kg/m钢轨10.9级∅24螺栓", 150,200,250,300,370,430,490,double.MinValue),
						new Jietouzuli ("普通60kg/m钢轨10.9级∅24螺栓", 130,180,230,280,340,double.MinValue,double.MinValue,double.MinValue),
						new Jietouzuli ("无缝75kg/m钢轨10.9级∅24螺栓", double.MinValue,double.MinValue,double.MinValue,double.MinValue,double.MinValue,490,510,570),
					};
				}
				return zulizu;
			}
		}
		
		
		public string Ming {
			get {
				return this.ming;
			}
		}
		
		public double Strength300 {
			get {
				return this.n300;
			}
		}
		
		public double Strength400 {
			get {
				return this.n400;
			}
		}
		
		public double Strength500 {
			get {
				return this.n500;
			}
		}
		
		public double Strength600 {
			get {
				return this.n600;
			}
		}
		
		public double Strength700 {
			get {
				return this.n700;
			}
		}
		
		public double Strength800 {
			get {
				return this.n800;
			}
		}
		
		public double Strength900 {
			get {
				return this.n900;
			}
		}
	
		public double Strength1000 {
			get {
				return this.n1000;
			}
		}
		
		public static Window Caxuan ()
		{
			return new PowerSelectWindow (true, 0);
		}
		
		/// <summary>
		/// Internal, so code in the same assembly can set it without going through Xuanze; both
		/// reach the same static value.
		/// </summary>
		static internal object xuanze;
		
		public static object Xuanze {
			get {
				return xuanze;
			}
			set {
				xuanze = value;
			}
		}
		
		public object Getcuangti ()
		{
			return new PowerSelectWindow ();
		}
	}
}

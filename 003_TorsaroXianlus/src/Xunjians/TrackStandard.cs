/*
 * Holds two fixed tables of standards, filled once in the static constructor. Each row pairs an
 * int Xian and a Fanweibaibei range with three Caoxiancicuen entries. Xian changes go through
 * Huanyuan and then Ongengxin with the property name. Get deep-copies the four parts, and Xulie
 * and Fanxulie stream the fields in one fixed order.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Lys.Xuliehuas;
using Wpfs;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Xunjians
{
	public class TrackStandard : Suxinggengxin,IXuliehua
	{
		/// <summary>
		/// Exposed below as non-generic IList; the getters return the live collection, so adds or
		/// removes through them change the shared table.
		/// </summary>
		static readonly ObservableCollection<TrackStandard> daocaqueseng;
		static readonly ObservableCollection<TrackStandard> xianluqueseng;
		
		public static IList Daocaqueseng {
			get {
				return daocaqueseng;
			}
		}
		
		public static IList Xianluqueseng {
			get {
				return xianluqueseng;
			}
		}
		
		
		static TrackStandard ()
		{
			daocaqueseng = new ObservableCollection<TrackStandard> ();
			xianluqueseng = new ObservableCollection<TrackStandard> ();
			
			// Each table gets three Xian 0 rows with Fanweibaibei bands 161–200, 121–160 and
			// 0–120, then one Xian 1 row with 0–45.
			daocaqueseng.Add (new TrackStandard (0, new Fanweibaibei (161, 200), new Caoxiancicuen (new Fanweibaibei (-2, 2), 3, 3, 3, 3, 2, 1), new Caoxiancicuen (new Fanweibaibei (-2, 4), 5, 5, 4, 4, 3, 2), new Caoxiancicuen (new Fanweibaibei (-2, 5), 7, 7, 6, 6, 4, 3)));
			daocaqueseng.Add (new TrackStandard (0, new Fanweibaibei (121, 160), new Caoxiancicuen (new Fanweibaibei (-2, 3), 4, 4, 4, 4, 2, 1), new Caoxiancicuen (new Fanweibaibei (-2, 4), 5, 5, 5, 6, 3, 2), new Caoxiancicuen (new Fanweibaibei (-4, 6), 8, 8, 8, 8, 4, 3)));
			daocaqueseng.Add (new TrackStandard (0, new Fanweibaibei (0, 120), new Caoxiancicuen (new Fanweibaibei (-2, 3), 4, 4, 4, 4, 2, 1), new Caoxiancicuen (new Fanweibaibei (-3, 5), 6, 6, 6, 6, 3, 2), new Caoxiancicuen (new Fanweibaibei (-3, 6), 9, 9, 9, 9, 4, 3)));
			daocaqueseng.Add (new TrackStandard (1, new Fanweibaibei (0, 45), new Caoxiancicuen (new Fanweibaibei (-2, 3), 6, 6, 6, 5, 2, 1), new Caoxiancicuen (new Fanweibaibei (-3, 5), 8, 8, 8, 8, 3, 2), new Caoxiancicuen (new Fanweibaibei (-3, 6), 10, 10, 10, 10, 4, 3)));
			
			xianluqueseng.Add (new TrackStandard (0, new Fanweibaibei (161, 200), new Caoxiancicuen (new Fanweibaibei (-2, 2), 3, 3, 3, 3, 3, 1), new Caoxiancicuen (new Fanweibaibei (-2, 4), 5, 5, 4, 4, 4, 2), new Caoxiancicuen (new Fanweibaibei (-4, 6), 8, 8, 7, 6, 6, 3)));
			xianluqueseng.Add (new TrackStandard (0, new Fanweibaibei (121, 160), new Caoxiancicuen (new Fanweibaibei (-2, 4), 4, 4, 4, 4, 4, 1), new Caoxiancicuen (new Fanweibaibei (-4, 6), 6, 6, 6, 5, 4, 2), new Caoxiancicuen (new Fanweibaibei (-4, 8), 8, 8, 8, 8, 6, 3)));
			xianluqueseng.Add (new TrackStandard (0, new Fanweibaibei (0, 120), new Caoxiancicuen (new Fanweibaibei (-2, 6), 4, 4, 4, 4, 4, 1), new Caoxiancicuen (new Fanweibaibei (-4, 7), 6, 6, 6, 6, 5, 2), new Caoxiancicuen (new Fanweibaibei (-4, 9), 10, 10, 10, 9, 7, 3)));
			xianluqueseng.Add (new TrackStandard (1, new Fanweibaibei (0, 45), new Caoxiancicuen (new Fanweibaibei (-2, 6), 5, 5, 5, 5, 5, 1), new Caoxiancicuen (new Fanweibaibei (-4, 9), 8, 8, 8, 8, 7, 2), new Caoxiancicuen (new Fanweibaibei (-4, 10), 11, 11, 11, 10, 8, 3)));
		}
		
		private int x;
		
		/// <summary>
		/// These defaults are non-null so that Fanxulie, on an instance made by the parameterless
		/// constructor, has objects to read into.
		/// </summary>
		private Fanweibaibei sf = new Fanweibaibei ();
		
		private Caoxiancicuen zy = new Caoxiancicuen ();
		
		private Caoxiancicuen by = new Caoxiancicuen ();
		
		private Caoxiancicuen lx = new Caoxiancicuen ();
		public TrackStandard ()
		{
		}
		
		public TrackStandard (int xian, Fanweibaibei sudufanwei, Caoxiancicuen zuoye, Caoxiancicuen baoyang, Caoxiancicuen linxiu)
		{
			this.x = xian;
			this.sf = sudufanwei;
			this.zy = zuoye;
			this.by = baoyang;
			this.lx = linxiu;
		}
		
		public int Xian {
			get {
				return this.x;
			}
			set {
				// Bugengxin runs on every set, even when the value is unchanged or refused.
				Huanyuan.Bugengxin ();
				// int.MinValue is refused and leaves Xian unchanged; Gengxin gets the new value
				// before the old one and runs before the field changes.
				if (this.x != value && value > int.MinValue) {
					Huanyuan.Gengxin (value, this.x);
					this.x = value;
					this.Ongengxin ("Xian");
				}
			}
		}
		
		public Fanweibaibei SpeedRange {
			get {
				return this.sf;
			}
		}
		
		public Caoxiancicuen Operation {
			get {
				return this.zy;
			}
		}
		
		public Caoxiancicuen Baoyang {
			get {
				return this.by;
			}
		}
		
		public Caoxiancicuen Repair {
			get {
				return this.lx;
			}
		}
		
		public TrackStandard Get ()
		{
			// MemberwiseClone copies x and the part references; each part is then replaced by its
			// own Get copy, so the clone shares no part object with the source.
			TrackStandard s = (TrackStandard)this.MemberwiseClone ();
			s.sf = (Fanweibaibei)this.sf.Get ();
			s.zy = (Caoxiancicuen)this.zy.Get ();
			s.by = (Caoxiancicuen)this.by.Get ();
			s.lx = (Caoxiancicuen)this.lx.Get ();
			return s;
		}
		
		public void Xulie (Writer w)
		{
			w.Write (x);
			// by is written before zy, and Fanxulie reads in the same order, so the two methods
			// must change together or Baoyang and Operation swap on load.
			sf.Xulie (w);
			by.Xulie (w);
			zy.Xulie (w);
			lx.Xulie (w);
		}
		
		public void Fanxulie (Reader r)
		{
			// Reads into the existing part objects rather than new ones, and makes no Huanyuan or
			// Ongengxin call for Xian.
			x = r.ReadInt32 ();
			sf.Fanxulie (r);
			by.Fanxulie (r);
			zy.Fanxulie (r);
			lx.Fanxulie (r);
		}
		
	}
}

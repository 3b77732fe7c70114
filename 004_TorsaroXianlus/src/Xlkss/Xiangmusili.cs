/*
 * Describes one project entry by its image key, name, description, path, type name and category,
 * all fixed at construction. Image builds its picture from a resource dictionary that all entries
 * share.
 */
using Wpfs.Cs;
using Lys;
using Lys.Jiekou;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Torsaro.Xianlus.Xlkss
{
	public static partial class Xlks
	{
		#region 项目类

		private class Xiangmusili : IXiangmusili
		{
			private static ResourceDictionary r;
			private string tulujing;
			private string ming;
			private string lujing;
			private string suoming;
			private string leiming;
			private int fenlei;


			/// <summary>
			/// The dictionary is loaded once from the pack URI, on first use of the class, and
			/// every instance looks up images in it.
			/// </summary>
			static Xiangmusili()
			{
				r = new ResourceDictionary();
				r.Source = new Uri("pack://application:,,,/Luying;component/Image.xaml", UriKind.Absolute);
			}

			internal Xiangmusili(string tulujing, string ming, string suoming, string lujing, string leiming, int fenlei)
			{
				this.tulujing = tulujing;
				this.ming = ming;
				this.suoming = suoming;
				this.lujing = lujing;
				this.leiming = leiming;
				this.fenlei = fenlei;
			}

			public object Image
			{
				get
				{
					// A missing key or a resource that is not an Array makes Image return null
					// rather than throw.
					Array tuba = r[tulujing] as Array;
					if (tuba == null)
						return null;
					// A new 40 by 40 Canvas is built on every read, so each caller can place its
					// own copy in the UI. Every element of the array must be a PathData, or the
					// foreach cast throws.
					Canvas tu = new Canvas();
					tu.Width = 40;
					tu.Height = 40;
					foreach (PathData c in tuba)
						tu.Children.Add(c.ToPath());
					return tu;
				}
			}

			public string Ming
			{
				get
				{
					return ming;
				}
			}

			public string Lujing
			{
				get
				{
					return lujing;
				}
			}

			public string Suoming
			{
				get
				{
					return suoming;
				}
			}

			public string Leiming
			{
				get
				{
					return leiming;
				}
			}

			public int Fenlei
			{
				get
				{
					return fenlei;
				}
			}

		}

		#endregion
	}
}

/*
 * Bundles a Gaocengziliao, a Gaocengyaoqiu, a description string and three lists of Gaocenghang,
 * Suquxian and Gaocengpingmian items, and writes and reads them through a Writer and Reader in one
 * fixed order. Getluyingxiangmu wraps the instance in a GaocengC through Sezisuju.
 */
using System;
using System.Collections;
using Wpfs;
using Lys.Xuliehuas;
using Lys.Jiekou;
using Wpfs.Cs;
using Lys;

namespace Torsaro.Xianlus.Gaocengs
{
	/// <summary>
	/// 高层数据。
	/// </summary>
	class Gaoceng : 
		Suxinggengxin, ILuyingsuju, IXuliehua
	{
		/// <summary>
		/// Xulie writes this value first, and Fanxulie overwrites it from the stream, so a loaded
		/// object carries the stored number rather than this default.
		/// </summary>
		private int banben = 20140101;
		public Gaocengziliao Ziliao
		{
			get
			{
				return zl;
			}
		}
		private int zufu;
		
		private Gaocengziliao zl = new Gaocengziliao();
		public Gaocengyaoqiu Yaoqiu
		{
			get
			{
				return yq;
			}
		}
		private Gaocengyaoqiu yq = new Gaocengyaoqiu();
		public string Suoming
		{
			get
			{
				return suoming;
			}
			private set
			{
				suoming = value;
			}
		}
		private string suoming = "编辑";

		private ArrayList ghj = new ArrayList();

		private ArrayList qxj = new ArrayList();

		private ArrayList pmj = new ArrayList();

		/// <summary>
		/// Each list is written with its count first, so Fanxulie knows how many items to read
		/// back; Fanxulie must follow exactly this order.
		/// </summary>
		public void Xulie(Writer w)
		{
			w.Write(banben);
			w.Write(zufu);
			zl.Xulie(w);
			yq.Xulie(w);
			w.Write(suoming);

			w.Write(ghj.Count);
			// The foreach casts every element, so an item of another type in ghj throws
			// InvalidCastException partway through the write.
			foreach (Gaocenghang a in ghj)
				a.Xulie(w);

			w.Write(qxj.Count);
			foreach (Suquxian a in qxj)
				a.Xulie(w);

			w.Write(pmj.Count);
			foreach (Gaocengpingmian a in pmj)
				a.Xulie(w);
		}
		/// <summary>
		/// The lists are appended to and never cleared, so reading into an object that already
		/// holds items keeps the old ones ahead of the new.
		/// </summary>
		public void Fanxulie(Reader r)
		{
			banben = r.ReadInt32();
			zufu = r.ReadInt32();
			zl.Fanxulie(r);
			yq.Fanxulie(r);
			suoming = r.ReadString();

			int l = r.ReadInt32();
			for (int i = 0; i < l; i++)
			{
				Gaocenghang a = new Gaocenghang();
				a.Fanxulie(r);
				ghj.Add(a);
			}

			l = r.ReadInt32();
			for (int i = 0; i < l; i++)
			{
				Suquxian a = new Suquxian();
				a.Fanxulie(r);
				qxj.Add(a);
			}

			l = r.ReadInt32();
			for (int i = 0; i < l; i++)
			{
				Gaocengpingmian a = new Gaocengpingmian();
				a.Fanxulie(r);
				pmj.Add(a);
			}
		}
		public ILyxiangmu Getluyingxiangmu()
		{
			GaocengC z = new GaocengC();
			z.Sezisuju(this);
			return z;
		}

		/// <summary>
		/// MemberwiseClone is shallow, so the copy shares zl, yq and all three lists with this
		/// object.
		/// </summary>
		public object Get()
		{
			return MemberwiseClone();
		}
	}
}

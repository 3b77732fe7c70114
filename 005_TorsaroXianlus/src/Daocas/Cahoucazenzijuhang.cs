/*
 * Holds four double values with change notification, and writes or reads them as a fixed sequence
 * of four doubles. Each setter calls Huanyuan.Bugengxin, then, for a changed value of zero or
 * more, passes the new and old value to Huanyuan.Gengxin, stores it and raises Ongengxin with the
 * property name.
 */
using System.Windows.Controls;
using Wpfs.Huanyuans;
using Lys.Xuliehuas;
namespace Torsaro.Xianlus.Daocas
{
	internal class Cahoucazenzijuhang : Wpfs.Suxinggengxin,IXuliehua
	{
		//编号
		//	0000
		internal double bianhao;
		//间隔
		//	00
		internal double jiange;
		//累计
		//	00
		internal double leiji;
		//总计
		//	00
		internal double zj;
		///<summary>
		///编号
		///</summary>
		///<remarks>
		///0000
		///</remarks>
		public double Bianhao {
			get {
				return bianhao;
			}set {
				Huanyuan.Bugengxin();
				// A negative or unchanged value is ignored: setting 3 to -1 or to 3 keeps 3 and
				// raises nothing, though Bugengxin was still called.
				if(value >= 0&& bianhao != value){
					Huanyuan.Gengxin(value,bianhao);
					bianhao = value;
					Ongengxin("Bianhao");
				}
			}
		}
		///<summary>
		///间隔
		///</summary>
		///<remarks>
		///00
		///</remarks>
		public double Jiange {
			get {
				return jiange;
			}set {
				Huanyuan.Bugengxin();
				if(value != jiange&& value >= 0){
					Huanyuan.Gengxin(value,jiange);
					jiange = value;
					Ongengxin("Jiange");
				}
			}
		}
		///<summary>
		///累计
		///</summary>
		///<remarks>
		///00
		///</remarks>
		public double Leiji {
			get {
				return leiji;
			}set {
				Huanyuan.Bugengxin();
				if(value != leiji&& value >= 0){
					Huanyuan.Gengxin(value,leiji);
					leiji = value;
					Ongengxin("Leiji");
				}
			}
		}
		///<summary>
		///总计
		///</summary>
		///<remarks>
		///00
		///</remarks>
		public double Zj {
			get {
				return zj;
			}set {
				Huanyuan.Bugengxin();
				if(value != zj&& value >= 0){
					Huanyuan.Gengxin(value,zj);
					zj = value;
					Ongengxin("Zj");
				}
			}
		}
		public object Get(){
			// Returns a shallow copy of the whole object, base-class fields included.
			return MemberwiseClone();
		}
		public virtual void Xulie(Writer w){
			w.Write(bianhao);
			w.Write(jiange);
			w.Write(leiji);
			w.Write(zj);
		}
		/// <summary>
		/// Reads in the same order Xulie writes, and sets fields directly, so no range check,
		/// Huanyuan call or notification happens.
		/// </summary>
		public virtual void Fanxulie(Reader r){
			bianhao = r.ReadDouble();
			jiange = r.ReadDouble();
			leiji = r.ReadDouble();
			zj = r.ReadDouble();
		}
	}
}

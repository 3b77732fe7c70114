using System;
using System.Windows;
using System.Windows.Controls;
using Wpfs;
using Wpfs.Huanyuans;

using Lys.Bizhis;
using Lys.Jiekou;
using Lys.Xitong;
using Lys.Xuliehuas;

using Lys.Biaoshis.Ziduans;
using Lys.Dictionaries;
using Lys.Biaoshis;



using Torsaro.Lins.Luxians;
using Torsaro.Xianxingsuanfas;

namespace Torsaro.Xianlus.Quxians
{
    /// <summary>
    /// Holds the key stations of a curve with entry and exit spirals, derived from the centre
    /// mileage, the interval and the spiral lengths; every setter records undo state and raises a
    /// change notice.
    /// </summary>
    public class Quxiancansu : Quxian
    {
        protected double tangentToSpiral;
        protected double spiralToCurve;
        protected double curveToSpiral;
        protected double spiralToTangent;
        protected double tangentToCurve;
        protected double curveToTangent;
        protected double spiralParameter;
        protected int zuanxiang;
        protected double midPosition;

        protected double tangent1;
        protected double tangent2;
        protected double shift1;
        protected double shift2;
        protected double mid1;
        protected double mid2;
        protected double bulge1;
        protected double bulge2;

        protected double zongxinliceng;
        protected double qidianliceng;
        protected double zongdianliceng;
        
        /// <summary>
        /// Interval between measuring points, in metres; it divides every station getter, so the
        /// Jiange setter only accepts positive values.
        /// </summary>
        protected double jiange = 10;		//间 隔
        /// <summary>
        /// Divisor in the half-width formula of CalculatePositions; a zero value makes that
        /// half-width infinite.
        /// </summary>
        protected double zengsi = 50;
        protected double guifengyingxiang;	//轨 缝 影 响
        /// <summary>
        /// Added as (qisibianhao - 1) when the mid position is derived, so numbering that starts at
        /// 1 adds no offset.
        /// </summary>
        protected int startNumber = 1;

        public Quxiancansu()
        {
            
        }

        /// <summary>
        /// 起 始 编 号
        /// </summary>
        public int StartNumber
        {
            get { return startNumber; }
            set
            {
                // Huanyuan.Bugengxin() runs on every assignment, even one the guard below rejects
                // as unchanged.
                Huanyuan.Bugengxin();
                // Both int.MinValue and an unchanged value are ignored, so neither records an undo
                // step nor raises a notice.
                if (value > int.MinValue && startNumber != value)
                {
                    Huanyuan.Gengxin(value, startNumber);
                    startNumber = value;
                    this.Ongengxin("StartNumber");
                }
            }
        }

        /// <summary>
        /// 间 隔
        /// </summary>
        public double Jiange
        {
            get { return jiange; }
            set
            {
                Huanyuan.Bugengxin();
                // A zero or negative interval is rejected because it would make every station
                // getter divide by zero or flip sign.
                if (jiange != value && value > 0)
                {
                    Huanyuan.Gengxin(value, jiange);
                    jiange = value;
                    this.Ongengxin("Jiange");
                }
            }
        }

        /// <summary>
        /// 直 缓 点
        /// </summary>
        public double TangentToSpiral
        {
            // Rounded to 6 decimals only on read; the stored field keeps full precision and that
            // full value is what gets serialized.
            get { return Math.Round(tangentToSpiral, 6); }
            set
            {
                Huanyuan.Bugengxin();
                // Only double.MinValue and an unchanged value are rejected; NaN always differs
                // from itself, so it is always accepted and notified.
                if (tangentToSpiral != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, tangentToSpiral);
                    tangentToSpiral = value;
                    this.Ongengxin("TangentToSpiral");
                }
            }
        }

        /// <summary>
        /// 直 缓 点 增 位
        /// </summary>
        public double TangentToSpiralStation
        {
            // Converts mileage to a point number: (tangentToSpiral - zongxinliceng) * 1000 /
            // jiange + midPosition. With an offset of -0.025, jiange 10 and midPosition 20, this
            // gives -2.5 + 20 = 17.5.
            get { return Math.Round((tangentToSpiral - zongxinliceng) * 1000 / jiange + midPosition, 3); }
        }

        /// <summary>
        /// 缓 圆 点
        /// </summary>
        public double SpiralToCurve
        {
            get { return Math.Round(spiralToCurve, 6); }
            set
            {
                Huanyuan.Bugengxin();
                if (spiralToCurve != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, spiralToCurve);
                    spiralToCurve = value;
                    this.Ongengxin("SpiralToCurve");
                }
            }
        }

        /// <summary>
        /// 缓 圆 点 增 位
        /// </summary>
        public double SpiralToCurveStation
        {
            // Uses the same mileage-to-point mapping as TangentToSpiralStation; the centre mileage
            // maps exactly onto midPosition.
            get { return Math.Round((spiralToCurve - zongxinliceng) * 1000 / jiange + midPosition, 3); }
        }

        /// <summary>
        /// 圆 缓 点
        /// </summary>
        public double CurveToSpiral
        {
            get { return Math.Round(curveToSpiral, 6); }
            set
            {
                Huanyuan.Bugengxin();
                if (curveToSpiral != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, curveToSpiral);
                    curveToSpiral = value;
                    this.Ongengxin("CurveToSpiral");
                }
            }
        }

        /// <summary>
        /// 圆 缓 点 增 位
        /// </summary>
        public double CurveToSpiralStation
        {
            get { return Math.Round((curveToSpiral - zongxinliceng) * 1000 / jiange + midPosition, 3); }
        }

        /// <summary>
        /// 缓 直 点 
        /// </summary>
        public double SpiralToTangent
        {
            get { return Math.Round(spiralToTangent, 6); }
            set
            {
                Huanyuan.Bugengxin();
                if (spiralToTangent != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, spiralToTangent);
                    spiralToTangent = value;
                    this.Ongengxin("SpiralToTangent");
                }
            }
        }

        /// <summary>
        /// 缓 直 点 增 位
        /// </summary>
        public double SpiralToTangentStation
        {
            get { return Math.Round((spiralToTangent - zongxinliceng) * 1000 / jiange + midPosition, 3); }
        }

        /// <summary>
        /// 直 圆 点
        /// </summary>
        public double TangentToCurve
        {
            get { return Math.Round(tangentToCurve, 6); }
            set
            {
                Huanyuan.Bugengxin();
                if (tangentToCurve != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, tangentToCurve);
                    tangentToCurve = value;
                    this.Ongengxin("TangentToCurve");
                }
            }
        }

        /// <summary>
        /// 直 圆 点 增 位
        /// </summary>
        public double TangentToCurveStation
        {
            get { return Math.Round((tangentToCurve - zongxinliceng) * 1000 / jiange + midPosition, 3); }
        }

        /// <summary>
        /// 圆 直 点
        /// </summary>
        public double CurveToTangent
        {
            get { return Math.Round(curveToTangent, 6); }
            set
            {
                Huanyuan.Bugengxin();
                if (curveToTangent != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, curveToTangent);
                    curveToTangent = value;
                    this.Ongengxin("CurveToTangent");
                }
            }
        }

        /// <summary>
        /// 圆 直 点 增 位
        /// </summary>
        public double CurveToTangentStation
        {
            get { return Math.Round((curveToTangent - zongxinliceng) * 1000 / jiange + midPosition, 3); }
        }

        /// <summary>
        /// 缓 和 曲 线 参 数
        /// </summary>
        public double SpiralParameter
        {
            get { return spiralParameter; }
            set
            {
                Huanyuan.Bugengxin();
                // This guard tests the stored field, not the incoming value, so any value that
                // differs from the current one is accepted.
                if (spiralParameter != value && spiralParameter > double.MinValue)
                {
                    Huanyuan.Gengxin(value, spiralParameter);
                    spiralParameter = value;
                    this.Ongengxin("SpiralParameter");
                }
            }
        }

        /// <summary>
        /// 转 向 说 明
        /// </summary>
        public int Zuanxiang
        {
            get { return zuanxiang; }
            set
            {
                // Unlike the other setters, this has no Bugengxin call and no change check, so
                // assigning the same value still records undo state and notifies.
                Huanyuan.Gengxin(value, zuanxiang);
                zuanxiang = value;
                this.Ongengxin("Zuanxiang");
            }
        }

        public string DirectionText
        {
            // 0 reads as none and 1 as left; every other value, negative ones included, reads as
            // right.
            get
            {
                if (zuanxiang == 0) return "无";
                if (zuanxiang == 1) return "左";
                else return "右";
            }
        }

        /// <summary>
        /// 曲 中 点
        /// </summary>
        public double MidPosition
        {
            get { return midPosition; }
            set
            {
                Huanyuan.Bugengxin();
                if (midPosition != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, midPosition);
                    midPosition = value;
                    this.Ongengxin("MidPosition");
                }
            }
        }

        /// <summary>
        /// 切 线 长 T1
        /// </summary>
        public double Tangent1
        {
            get { return tangent1; }
            set
            {
                Huanyuan.Bugengxin();
                if (tangent1 != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, tangent1);
                    tangent1 = value;
                    this.Ongengxin("Tangent1");
                }
            }
        }

        /// <summary>
        /// 切 线 长 T2
        /// </summary>
        public double Tangent2
        {
            get { return tangent2; }
            set
            {
                Huanyuan.Bugengxin();
                if (tangent2 != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, tangent2);
                    tangent2 = value;
                    this.Ongengxin("Tangent2");
                }
            }
        }

        public double Shift1
        {
            get { return shift1; }
            set
            {
                Huanyuan.Bugengxin();
                if (shift1 != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, shift1);
                    shift1 = value;
                    this.Ongengxin("Shift1");
                }
            }
        }

        public double Shift2
        {
            get { return shift2; }
            set
            {
                Huanyuan.Bugengxin();
                if (shift2 != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, shift2);
                    shift2 = value;
                    this.Ongengxin("Shift2");
                }
            }
        }

        public double Mid1
        {
            get { return mid1; }
            set
            {
                Huanyuan.Bugengxin();
                if (mid1 != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, mid1);
                    mid1 = value;
                    this.Ongengxin("Mid1");
                }
            }
        }

        public double Mid2
        {
            get { return mid2; }
            set
            {
                Huanyuan.Bugengxin();
                if (mid2 != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, mid2);
                    mid2 = value;
                    this.Ongengxin("Mid2");
                }
            }
        }

        public double Bulge1
        {
            get { return bulge1; }
            set
            {
                Huanyuan.Bugengxin();
                if (bulge1 != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, bulge1);
                    bulge1 = value;
                    this.Ongengxin("Bulge1");
                }
            }
        }

        public double Bulge2
        {
            get { return bulge2; }
            set
            {
                Huanyuan.Bugengxin();
                if (bulge2 != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, bulge2);
                    bulge2 = value;
                    this.Ongengxin("Bulge2");
                }
            }
        }

        public double Zengsi
        {
            get { return zengsi; }
            set
            {
                Huanyuan.Bugengxin();
                if (zengsi != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, zengsi);
                    zengsi = value;
                    this.Ongengxin("Zengsi");
                }
            }
        }

        /// <summary>
        /// 中 线 里 程
        /// </summary>
        public double Zongxinliceng
        {
            get { return zongxinliceng; }
            set
            {
                Huanyuan.Bugengxin();
                if (value > double.MinValue && zongxinliceng != value)
                {
                    Huanyuan.Gengxin(value, zongxinliceng);
                    zongxinliceng = value;
                    this.Ongengxin("Zongxinliceng");
                }
            }
        }

        /// <summary>
        /// 起 点 里 程
        /// </summary>
        public double Qidianliceng
        {
            get { return qidianliceng; }
            set
            {
                Huanyuan.Bugengxin();
                if (qidianliceng != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, qidianliceng);
                    qidianliceng = value;
                    this.Ongengxin("Qidianliceng");
                }
            }
        }

        /// <summary>
        /// 终 点 里 程
        /// </summary>
        public double Zongdianliceng
        {
            get { return zongdianliceng; }
            set
            {
                Huanyuan.Bugengxin();
                if (zongdianliceng != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, zongdianliceng);
                    zongdianliceng = value;
                    this.Ongengxin("Zongdianliceng");
                }
            }
        }

        /// <summary>
        /// 轨 缝 影 响
        /// </summary>
        public double Guifengyingxiang
        {
            get { return guifengyingxiang; }
            set
            {
                Huanyuan.Bugengxin();
                if (guifengyingxiang != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, guifengyingxiang);
                    guifengyingxiang = value;
                    this.Ongengxin("Guifengyingxiang");
                }
            }
        }

        /// <summary>
        /// Writes the fields directly with no undo entries and no change notices; callers raise
        /// those with NotifySpiralPositions and Xiansizuangwei. Spiral lengths are halved and
        /// converted to kilometres, so entryLength 60 gives 0.03.
        /// </summary>
        public void CalculatePositions(double daoleiji, double silianghe, int qisibianhao)
        {
            double l1_500 = entryLength / 2000.0;
            double l2_500 = exitLength / 2000.0;
            // Divides by silianghe, so a zero value gives an infinite or NaN mid position.
            midPosition = daoleiji / silianghe + qisibianhao - 1;
            // Half-width of the curve in kilometres: silianghe 100, jiange 10 and zengsi 50 give
            // 1000 / 100000 = 0.01.
            double d = silianghe * jiange / (zengsi * 2 * 1000);
            tangentToCurve = zongxinliceng - d;
            curveToTangent = zongxinliceng + d;
            // Each spiral straddles its curve end point, so the tangent-to-spiral point sits half
            // the spiral length before tangentToCurve.
            tangentToSpiral = tangentToCurve - l1_500;
            spiralToCurve = tangentToCurve + l1_500;
            curveToSpiral = curveToTangent - l2_500;
            spiralToTangent = curveToTangent + l2_500;
            // Circular length in metres, which is the span between the curve ends minus one half
            // of each spiral.
            transitionLength = (curveToTangent - tangentToCurve - (l1_500 + l2_500)) * 1000;
        }

        /// <summary>
        /// 计算曲线元素位置
        /// </summary>
        public void CalculateLinePositions(double daoleiji, double silianghe, int qisibianhao)
        {
            double l1_500 = entryLength / 2000.0;
            double l2_500 = exitLength / 2000.0;
            MidPosition = daoleiji / silianghe + qisibianhao - 1;
            double d = silianghe * jiange / (zengsi * 2 * 1000);
            TangentToCurve = zongxinliceng - d;
            CurveToTangent = zongxinliceng + d;
            // Reads the fields just written through the setters; if a setter rejected its value,
            // the old field value is used.
            TangentToSpiral = tangentToCurve - l1_500;
            SpiralToCurve = tangentToCurve + l1_500;
            CurveToSpiral = curveToTangent - l2_500;
            SpiralToTangent = curveToTangent + l2_500;
            TransitionLength = (curveToTangent - tangentToCurve - (l1_500 + l2_500)) * 1000;
            // Full length in metres from the tangent-to-spiral point to the spiral-to-tangent
            // point.
            Length = (spiralToTangent - tangentToSpiral) * 1000;
        }

        /// <summary>
        /// Raises the notices that CalculatePositions skips; the station getters need
        /// Xiansizuangwei as well.
        /// </summary>
        protected void NotifySpiralPositions()
        {
            Ongengxin("MidPosition");
            Ongengxin("TangentToCurve");
            Ongengxin("TangentToSpiral");
            Ongengxin("SpiralToCurve");
            Ongengxin("CurveToSpiral");
            Ongengxin("SpiralToTangent");
            Ongengxin("CurveToTangent");
            Ongengxin("TransitionLength");
            Ongengxin("Length");
        }

        /// <summary>
        /// Notifies the derived station properties, which have no setters and so never notify by
        /// themselves.
        /// </summary>
        protected void Xiansizuangwei()
        {
            Ongengxin("TangentToCurveStation");
            Ongengxin("TangentToSpiralStation");
            Ongengxin("SpiralToCurveStation");
            Ongengxin("CurveToSpiralStation");
            Ongengxin("SpiralToTangentStation");
            Ongengxin("CurveToTangentStation");
        }

        /// <summary>
        /// The field order must match Fanxulie exactly, and subclasses append their fields after
        /// this block.
        /// </summary>
        public override void Xulie(Writer w)
        {
            base.Xulie(w);
            w.Write(startNumber);
            w.Write(jiange);
            w.Write(tangentToSpiral);
            w.Write(spiralToCurve);
            w.Write(curveToSpiral);
            w.Write(spiralToTangent);
            w.Write(tangentToCurve);
            w.Write(curveToTangent);
            w.Write(midPosition);
            w.Write(spiralParameter);
            w.Write(zuanxiang);
            w.Write(shift1);
            w.Write(shift2);
            w.Write(mid1);
            w.Write(mid2);
            w.Write(bulge1);
            w.Write(bulge2);
            w.Write(zengsi);
            w.Write(tangent1);
            w.Write(tangent2);
            w.Write(qidianliceng);
            w.Write(zongxinliceng);
            w.Write(zongdianliceng);
            w.Write(guifengyingxiang);
        }

        /// <summary>
        /// Reads straight into the fields, so loading records no undo state and raises no notices.
        /// </summary>
        public override void Fanxulie(Reader r)
        {
            base.Fanxulie(r);
            startNumber = r.ReadInt32();
            jiange = r.ReadDouble();
            tangentToSpiral = r.ReadDouble();
            spiralToCurve = r.ReadDouble();
            curveToSpiral = r.ReadDouble();
            spiralToTangent = r.ReadDouble();
            tangentToCurve = r.ReadDouble();
            curveToTangent = r.ReadDouble();
            midPosition = r.ReadDouble();
            spiralParameter = r.ReadDouble();
            zuanxiang = r.ReadInt32();
            shift1 = r.ReadDouble();
            shift2 = r.ReadDouble();
            mid1 = r.ReadDouble();
            mid2 = r.ReadDouble();
            bulge1 = r.ReadDouble();
            bulge2 = r.ReadDouble();
            zengsi = r.ReadDouble();
            tangent1 = r.ReadDouble();
            tangent2 = r.ReadDouble();
            qidianliceng = r.ReadDouble();
            zongxinliceng = r.ReadDouble();
            zongdianliceng = r.ReadDouble();
            guifengyingxiang = r.ReadDouble();
        }
    }
}

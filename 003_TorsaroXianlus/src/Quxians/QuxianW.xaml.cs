/*
 * Keeps the mileages of a curve's key points together with spiral, tangent and other values, and
 * turns the mileages into derived zw numbers. Each setter first calls Huanyuan.Bugengxin. Only
 * when the value is new and passes its range check does it pass the new and old values to
 * Huanyuan.Gengxin, store the value and raise Ongengxin with the property name. CalculatePositions
 * fills the point fields directly without notices, leaving NotifySpiralPositions and Xiansiweizi
 * to announce them, whereas CalculateLinePositions goes through the setters. Xulie and Fanxulie
 * write and read the fields in one fixed order after the base class's data.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Wpfs;
using Wpfs.Huanyuans;

using Lys.Jiekou;
using Lys.Xuliehuas;





namespace Torsaro.Xianlus.Quxians
{
    public class Quxiancansu : Quxian
    {
        /// <summary>
        /// The getters round these mileages to six decimals, but the fields keep full precision and
        /// the zw getters read them unrounded.
        /// </summary>
        protected double zh;
        protected double hy;
        protected double yh;
        protected double hz;
        protected double zy;
        protected double yz;
        protected double a;
        protected int zuanxiang;
        /// <summary>
        /// The calculation methods set this to daoleiji / silianghe + qisibianhao - 1, and every zw
        /// getter adds it as an offset.
        /// </summary>
        protected double qz;

        protected double t1;
        protected double t2;
        protected double p1;
        protected double p2;
        protected double m1;
        protected double m2;
        protected double bulge1;
        protected double bulge2;

        /// <summary>
        /// The reference mileage that every zw getter subtracts, and the centre about which the
        /// calculation methods place zy and yz.
        /// </summary>
        protected double zongxinliceng;
        protected double qidianliceng;
        protected double zongdianliceng;
        
        /// <summary>
        /// These defaults hold until a setter or Fanxulie replaces them. jiange is the divisor in
        /// every zw getter and a multiplier in d in the calculation methods. zengsi is part of d's
        /// divisor.
        /// </summary>
        protected double jiange = 10;		//间 隔
        protected double zengsi = 50;
        protected double guifengyingxiang;	//轨 缝 影 响
        /// <summary>
        /// Starts at 1. The calculation methods take their own qisibianhao parameter instead of
        /// reading this field.
        /// </summary>
        protected int qisibianhao = 1;

        public Quxiancansu()
        {
            
        }

        /// <summary>
        /// 起 始 编 号
        /// </summary>
        public int Qisibianhao
        {
            get { return qisibianhao; }
            set
            {
                Huanyuan.Bugengxin();
                // Only int.MinValue is rejected, so zero and negative numbers are accepted.
                if (value > int.MinValue && qisibianhao != value)
                {
                    Huanyuan.Gengxin(value, qisibianhao);
                    qisibianhao = value;
                    this.Ongengxin("Qisibianhao");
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
                // Requiring a positive value keeps jiange from being zero, which the zw getters
                // divide by.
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
        public double ZH
        {
            get { return Math.Round(zh, 6); }
            set
            {
                Huanyuan.Bugengxin();
                // The guard rejects double.MinValue itself, and NaN and negative infinity also
                // fail it, while positive infinity passes.
                if (zh != value && value > double.MinValue)
                {
                    // Gengxin is called before the assignment, so zh still holds the old value for
                    // the second argument.
                    Huanyuan.Gengxin(value, zh);
                    zh = value;
                    this.Ongengxin("ZH");
                }
            }
        }

        /// <summary>
        /// 直 缓 点 增 位
        /// </summary>
        public double ZHzw
        {
            // Converts mileage to a point number: (zh - zongxinliceng) * 1000 /
            // jiange + qz. With an offset of -0.025, jiange 10 and qz 20, this
            // gives -2.5 + 20 = 17.5.
            get { return Math.Round((zh - zongxinliceng) * 1000 / jiange + qz, 3); }
        }

        /// <summary>
        /// 缓 圆 点
        /// </summary>
        public double HY
        {
            get { return Math.Round(hy, 6); }
            set
            {
                Huanyuan.Bugengxin();
                if (hy != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, hy);
                    hy = value;
                    this.Ongengxin("HY");
                }
            }
        }

        /// <summary>
        /// 缓 圆 点 增 位
        /// </summary>
        public double HYzw
        {
            // Uses the same mileage-to-point mapping as ZHzw; the centre mileage
            // maps exactly onto qz.
            get { return Math.Round((hy - zongxinliceng) * 1000 / jiange + qz, 3); }
        }

        /// <summary>
        /// 圆 缓 点
        /// </summary>
        public double YH
        {
            get { return Math.Round(yh, 6); }
            set
            {
                Huanyuan.Bugengxin();
                if (yh != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, yh);
                    yh = value;
                    this.Ongengxin("YH");
                }
            }
        }

        /// <summary>
        /// 圆 缓 点 增 位
        /// </summary>
        public double YHzw
        {
            // Example: yh 10.01, zongxinliceng 10, jiange 10 and qz 1.5 give 0.01 * 1000 / 10 +
            // 1.5 = 2.5.
            get { return Math.Round((yh - zongxinliceng) * 1000 / jiange + qz, 3); }
        }

        /// <summary>
        /// 缓 直 点 
        /// </summary>
        public double HZ
        {
            get { return Math.Round(hz, 6); }
            set
            {
                Huanyuan.Bugengxin();
                if (hz != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, hz);
                    hz = value;
                    this.Ongengxin("HZ");
                }
            }
        }

        /// <summary>
        /// 缓 直 点 增 位
        /// </summary>
        public double HZzw
        {
            // A mileage below zongxinliceng gives a value under qz. For example, hz 9.97 with the
            // values above gives -3 + 1.5 = -1.5.
            get { return Math.Round((hz - zongxinliceng) * 1000 / jiange + qz, 3); }
        }

        /// <summary>
        /// 直 圆 点
        /// </summary>
        public double ZY
        {
            get { return Math.Round(zy, 6); }
            set
            {
                Huanyuan.Bugengxin();
                if (zy != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, zy);
                    zy = value;
                    this.Ongengxin("ZY");
                }
            }
        }

        /// <summary>
        /// 直 圆 点 增 位
        /// </summary>
        public double ZYzw
        {
            get { return Math.Round((zy - zongxinliceng) * 1000 / jiange + qz, 3); }
        }

        /// <summary>
        /// 圆 直 点
        /// </summary>
        public double YZ
        {
            get { return Math.Round(yz, 6); }
            set
            {
                Huanyuan.Bugengxin();
                if (yz != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, yz);
                    yz = value;
                    this.Ongengxin("YZ");
                }
            }
        }

        /// <summary>
        /// 圆 直 点 增 位
        /// </summary>
        public double YZzw
        {
            get { return Math.Round((yz - zongxinliceng) * 1000 / jiange + qz, 3); }
        }

        /// <summary>
        /// 缓 和 曲 线 参 数
        /// </summary>
        public double A
        {
            // Unlike the point mileages, A, QZ, T1, T2 and the remaining values are returned
            // unrounded.
            get { return a; }
            set
            {
                Huanyuan.Bugengxin();
                if (a != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, a);
                    a = value;
                    this.Ongengxin("A");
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
                // Unlike the other setters, this one skips Bugengxin and the equality check, so
                // assigning the current value still calls Gengxin and raises a notice.
                Huanyuan.Gengxin(value, zuanxiang);
                zuanxiang = value;
                this.Ongengxin("Zuanxiang");
            }
        }

        public string DirectionText
        {
            get
            {
                // Only 0 and 1 have their own text, and every other value, negatives included,
                // gets the third.
                if (zuanxiang == 0) return "无";
                if (zuanxiang == 1) return "左";
                else return "右";
            }
        }

        /// <summary>
        /// 曲 中 点
        /// </summary>
        public double QZ
        {
            get { return qz; }
            set
            {
                Huanyuan.Bugengxin();
                if (qz != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, qz);
                    qz = value;
                    this.Ongengxin("QZ");
                }
            }
        }

        /// <summary>
        /// 切 线 长 T1
        /// </summary>
        public double T1
        {
            get { return t1; }
            set
            {
                Huanyuan.Bugengxin();
                if (t1 != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, t1);
                    t1 = value;
                    this.Ongengxin("T1");
                }
            }
        }

        /// <summary>
        /// 切 线 长 T2
        /// </summary>
        public double T2
        {
            get { return t2; }
            set
            {
                Huanyuan.Bugengxin();
                if (t2 != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, t2);
                    t2 = value;
                    this.Ongengxin("T2");
                }
            }
        }

        public double P1
        {
            get { return p1; }
            set
            {
                Huanyuan.Bugengxin();
                if (p1 != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, p1);
                    p1 = value;
                    this.Ongengxin("P1");
                }
            }
        }

        public double P2
        {
            get { return p2; }
            set
            {
                Huanyuan.Bugengxin();
                if (p2 != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, p2);
                    p2 = value;
                    this.Ongengxin("P2");
                }
            }
        }

        public double M1
        {
            get { return m1; }
            set
            {
                Huanyuan.Bugengxin();
                if (m1 != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, m1);
                    m1 = value;
                    this.Ongengxin("M1");
                }
            }
        }

        public double M2
        {
            get { return m2; }
            set
            {
                Huanyuan.Bugengxin();
                if (m2 != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, m2);
                    m2 = value;
                    this.Ongengxin("M2");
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
        /// Writes qz, zy, yz, zh, hy, yh, hz and yl straight to fields, so nothing is passed to
        /// Huanyuan and no notice is raised. Call NotifySpiralPositions and Xiansiweizi afterwards
        /// if listeners must refresh. The qisibianhao parameter hides the field of the same name.
        /// </summary>
        public void CalculatePositions(double daoleiji, double silianghe, int qisibianhao)
        {
            // Dividing by 2000 takes half of l1 and scales it by 1/1000 to match the mileages,
            // which the zw getters multiply back by 1000. For example, l1 = 20 gives 0.01.
            double l1_500 = l1 / 2000.0;
            double l2_500 = l2 / 2000.0;
            // Example: daoleiji 300, silianghe 200 and qisibianhao 1 give 1.5. silianghe 0 gives
            // infinity, or NaN when daoleiji is also 0.
            qz = daoleiji / silianghe + qisibianhao - 1;
            // Half the spread between zy and yz. Example: silianghe 200, jiange 10 and zengsi 50
            // give 2000 / 100000 = 0.02, so zongxinliceng 10 puts zy at 9.98 and yz at 10.02.
            double d = silianghe * jiange / (zengsi * 2 * 1000);
            zy = zongxinliceng - d;
            yz = zongxinliceng + d;
            // Each spiral straddles its curve end point, so the tangent-to-spiral point sits half
            // the spiral length before zy.
            zh = zy - l1_500;
            hy = zy + l1_500;
            yh = yz - l2_500;
            hz = yz + l2_500;
            // With zy 9.98, yz 10.02 and l1 = l2 = 20, this is (0.04 - 0.02) * 1000 = 20. It turns
            // negative when l1_500 + l2_500 exceeds yz - zy.
            yl = (yz - zy - (l1_500 + l2_500)) * 1000;
        }

        /// <summary>
        /// 计算曲线元素位置
        /// </summary>
        public void CalculateLinePositions(double daoleiji, double silianghe, int qisibianhao)
        {
            // Same arithmetic as CalculatePositions, but each changed value is recorded and
            // notified one at a time through its setter. ZY and YZ must be set before ZH to HZ,
            // because those lines read the zy and yz fields just stored, and YL and L in turn read
            // the results. A setter given an equal value does nothing, so an unchanged point
            // raises no notice.
            double l1_500 = l1 / 2000.0;
            double l2_500 = l2 / 2000.0;
            QZ = daoleiji / silianghe + qisibianhao - 1;
            double d = silianghe * jiange / (zengsi * 2 * 1000);
            ZY = zongxinliceng - d;
            YZ = zongxinliceng + d;
            ZH = zy - l1_500;
            HY = zy + l1_500;
            YH = yz - l2_500;
            HZ = yz + l2_500;
            YL = (yz - zy - (l1_500 + l2_500)) * 1000;
            // Total length from zh to hz at the same ×1000 scale. With the example above, this is
            // (10.03 - 9.97) * 1000 = 60.
            L = (hz - zh) * 1000;
        }

        /// <summary>
        /// Announces the values that CalculatePositions writes without setters, plus L, which that
        /// method does not compute.
        /// </summary>
        protected void NotifySpiralPositions()
        {
            Ongengxin("QZ");
            Ongengxin("ZY");
            Ongengxin("ZH");
            Ongengxin("HY");
            Ongengxin("YH");
            Ongengxin("HZ");
            Ongengxin("YZ");
            Ongengxin("YL");
            Ongengxin("L");
        }

        /// <summary>
        /// The six zw values have no setters, and no setter here raises their names, so they
        /// refresh only when this is called after zongxinliceng, jiange, qz or a point mileage
        /// changes.
        /// </summary>
        protected void Xiansiweizi()
        {
            Ongengxin("ZYzw");
            Ongengxin("ZHzw");
            Ongengxin("HYzw");
            Ongengxin("YHzw");
            Ongengxin("HZzw");
            Ongengxin("YZzw");
        }

        /// <summary>
        /// Writes the base data first, then these fields in a fixed order that Fanxulie reads back
        /// exactly. Adding or reordering a field here needs the same change there, or every later
        /// value is read into the wrong field.
        /// </summary>
        public override void Xulie(Writer w)
        {
            base.Xulie(w);
            w.Write(qisibianhao);
            w.Write(jiange);
            w.Write(zh);
            w.Write(hy);
            w.Write(yh);
            w.Write(hz);
            w.Write(zy);
            w.Write(yz);
            w.Write(qz);
            w.Write(a);
            w.Write(zuanxiang);
            w.Write(p1);
            w.Write(p2);
            w.Write(m1);
            w.Write(m2);
            w.Write(bulge1);
            w.Write(bulge2);
            w.Write(zengsi);
            w.Write(t1);
            w.Write(t2);
            w.Write(qidianliceng);
            w.Write(zongxinliceng);
            w.Write(zongdianliceng);
            w.Write(guifengyingxiang);
        }

        public override void Fanxulie(Reader r)
        {
            base.Fanxulie(r);
            // Assigns fields directly, so loading calls nothing on Huanyuan and raises no notices.
            // qisibianhao and zuanxiang are Int32 and the rest are doubles, matching Xulie.
            qisibianhao = r.ReadInt32();
            jiange = r.ReadDouble();
            zh = r.ReadDouble();
            hy = r.ReadDouble();
            yh = r.ReadDouble();
            hz = r.ReadDouble();
            zy = r.ReadDouble();
            yz = r.ReadDouble();
            qz = r.ReadDouble();
            a = r.ReadDouble();
            zuanxiang = r.ReadInt32();
            p1 = r.ReadDouble();
            p2 = r.ReadDouble();
            m1 = r.ReadDouble();
            m2 = r.ReadDouble();
            bulge1 = r.ReadDouble();
            bulge2 = r.ReadDouble();
            zengsi = r.ReadDouble();
            t1 = r.ReadDouble();
            t2 = r.ReadDouble();
            qidianliceng = r.ReadDouble();
            zongxinliceng = r.ReadDouble();
            zongdianliceng = r.ReadDouble();
            guifengyingxiang = r.ReadDouble();
        }
    }
}

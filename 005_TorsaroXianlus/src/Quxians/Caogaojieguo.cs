/*
 * Holds a set of numeric inputs and derived results with change notification and binary
 * serialization. Xuanqujisuan is the calculation entry point: it sets the inputs through the
 * range-checked setters, derives three values of the form 11.8·v²/R, and classifies the
 * differences Qiancaogao and Guocaogao into quziqingkuan 1, 2 or 3. Xulie and Fanxulie write and
 * read all twelve fields in one fixed order, and Get returns a shallow copy.
 */
namespace Torsaro.Xianlus.Quxians {
    using Wpfs;
    using System;
    using Lys.Xuliehuas;

    class Caogaojieguo:Suxinggengxin, IXuliehua {
        /// <summary>
        /// Radius 800 and speed 5.0 are the defaults until set; the other numeric fields start at
        /// 0.
        /// </summary>
        private double banjing = 800, zuidasudu = 5.0, zuixiaosudu,
            caogao, xiaocaogao, dacaogao, jisuancaogao, pingjunsudu;
        private string quzifanwei, qiancaogaojieguo, guocaogaojieguo;
        private int quziqingkuan;
        /// <summary>
        /// Thresholds used by Xuanqujisuan: case 1 needs Qiancaogao ≤ 75 and Guocaogao ≤ 30, and
        /// case 2 needs ≤ 90 and ≤ 50. They are static and not readonly, so any change applies to
        /// every instance.
        /// </summary>
        private static int yibanqiancaogao = 75, yibanguocaogao = 30,
            kuennanqiancaogao = 90,kuennanguocaogao = 50;

        public double Banjing {
            get { return banjing; }
            set {
                // A value outside Quxian.ZuixiaoR..ZuidaR, or equal to the current one, is ignored
                // and raises no notification.
                if (banjing != value && value >= Quxian.ZuixiaoR
                    && value <= Quxian.ZuidaR) {
                    banjing = value;
                    Ongengxin("Banjing");
                }
            }
        }

        /// <summary>
        /// km/h
        /// </summary>
        public double Zuidasudu {
            get { return zuidasudu; }
            set {
                // Accepts 0 to 160; the notification is raised whether or not the value was
                // accepted.
                if(value>=0 && value<=160 && zuidasudu != value) {
                    zuidasudu = value;
                }
                Ongengxin("Zuidasudu");
            }
        }

        /// <summary>
        /// km/h
        /// </summary>
        public double Zuixiaosudu {
            get { return zuixiaosudu; }
            set {
                // Only negative values are rejected here; there is no upper limit.
                if (value >= 0 && zuixiaosudu != value) {
                    zuixiaosudu = value;
                }
                Ongengxin("Zuixiaosudu");
            }
        }

        public double Caogao {
            get { return caogao; }
            set {
                // Accepts 0 to 150, and notifies only when the value actually changes.
                if (caogao != value && value >= 0 && value <= 150) {
                    caogao = value;
                    Ongengxin("Caogao");
                }
            }
        }

        public int Guocaogao {
            // Truncates toward zero after subtracting; 100 − 72.3 = 27.7 gives 27.
            get { return (int)(caogao - xiaocaogao); }
        }

        public double Xiaocaogao {
            get { return xiaocaogao; }
            set {
                if (value >= 0 && xiaocaogao != value) {
                    xiaocaogao = value;
                }
                Ongengxin("Xiaocaogao");
            }
        }

        

        public double Dacaogao {
            get { return dacaogao; }
            set {
                if (value >= 0 && value != dacaogao) {
                    dacaogao = value;
                }
                Ongengxin("Dacaogao");
            }
        }

        public int Qiancaogao {
            // Truncates toward zero after subtracting; 147.5 − 100 = 47.5 gives 47.
            get { return (int)(dacaogao - caogao); }
        }

        public double Jisuancaogao {
            get { return jisuancaogao; }
            set {
                if (value >= 0 && jisuancaogao != value) {
                    jisuancaogao = value;
                }
                Ongengxin("Jisuancaogao");
            }
        }

        public double Pingjunsudu {
            get { return pingjunsudu; }
            set {
                if (value >= 0 && pingjunsudu != value) {
                    pingjunsudu = value;
                }
                Ongengxin("Pingjunsudu");
            }
        }

        public string Quzifanwei {
            get { return quzifanwei; }
            set {
                if (quzifanwei != value) {
                    quzifanwei = value;
                    Ongengxin("Quzifanwei");
                }
            }
        }

        public string Qiancaogaojieguo {
            get { return qiancaogaojieguo; }
            set {
                qiancaogaojieguo = value;
                Ongengxin("Qiancaogaojieguo");
            }
        }

        public string Guocaogaojieguo {
            get { return guocaogaojieguo; }
            set {
                guocaogaojieguo = value;
                Ongengxin("Guocaogaojieguo");
            }
        }

        public int Quziqingkuang {
            get { return quziqingkuan; }
            internal set { quziqingkuan = value; }
        }

        /// <summary>
        /// Codes 1 to 3 come from Xuanqujisuan; any other value, including the initial 0, gives an
        /// empty string.
        /// </summary>
        public string Quziqingkuangsuoming {
            get {
                switch (quziqingkuan) {
                    case 1:
                        return "一般情况";
                    case 2:
                        return "困难情况";
                    case 3:
                        return "无法取值";
                    default:
                        return "";
                }
            }
        }


        internal void Xuanqujisuan(double caogao, double banjing, double xiaosudu,
            double dasudu, double pingjusudu) {
            Caogao = caogao;
            Banjing = banjing;
            Zuixiaosudu = xiaosudu;
            Zuidasudu = dasudu;
            Pingjunsudu = pingjusudu;
            // All three results are 11.8·v²/R rounded to one decimal, with halves going to the
            // even digit. Jisuancaogao divides by the argument, while the next two divide by the
            // Banjing property, which keeps its previous value when the argument is out of range.
            Jisuancaogao = Math.Round((double)(11.8 * pingjusudu * pingjusudu / banjing), 1, MidpointRounding.ToEven);
            // dacaogao and xiaocaogao are written straight to the fields, so no change
            // notification is raised for them.
            dacaogao =Math.Round((double)(11.8 * dasudu * dasudu / Banjing), 1, MidpointRounding.ToEven);
            xiaocaogao =Math.Round((double)(11.8 * xiaosudu
                * xiaosudu / Banjing), 1, MidpointRounding.ToEven);
            // Example: caogao 100, banjing 800, dasudu 100 and xiaosudu 70 give dacaogao 147.5 and
            // xiaocaogao 72.3. That makes Qiancaogao 47 ≤ 75 and Guocaogao 27 ≤ 30, so case 1 is
            // chosen; otherwise the wider limits give case 2, and anything beyond them gives case
            // 3.
            if (Qiancaogao <= yibanqiancaogao && Guocaogao <= yibanguocaogao) {
                quziqingkuan = 1;
            } else if (Qiancaogao <= kuennanqiancaogao && Guocaogao <= kuennanguocaogao) {
                quziqingkuan = 2;
            } else {
                quziqingkuan = 3;
            }
        }

        public object Get() {
            // MemberwiseClone makes a shallow copy; every field here is a number or a string.
            return MemberwiseClone();
        }

        /// <summary>
        /// The field order here must match Fanxulie exactly.
        /// </summary>
        public void Xulie(Writer w) {
            w.Write(banjing);
            w.Write(zuidasudu);
            w.Write(zuixiaosudu);
            w.Write(caogao);
            w.Write(xiaocaogao);
            w.Write(dacaogao);
            w.Write(jisuancaogao);
            w.Write(pingjunsudu);
            w.Write(quzifanwei);
            w.Write(qiancaogaojieguo);
            w.Write(guocaogaojieguo);
            w.Write(quziqingkuan);
        }

        public void Fanxulie(Reader r) {
            // Assigns the fields directly, so it skips the setters' range checks and raises no
            // change notifications.
            banjing = r.ReadDouble();
            zuidasudu = r.ReadDouble();
            zuixiaosudu = r.ReadDouble();
            caogao = r.ReadDouble();
            xiaocaogao = r.ReadDouble();
            dacaogao = r.ReadDouble();
            jisuancaogao= r.ReadDouble();
            pingjunsudu = r.ReadDouble();
            quzifanwei = r.ReadString();
            qiancaogaojieguo = r.ReadString();
            guocaogaojieguo = r.ReadString();
            quziqingkuan = r.ReadInt32();
        }
    }
}

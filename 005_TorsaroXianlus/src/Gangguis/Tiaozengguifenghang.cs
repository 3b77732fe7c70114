/*
 * Holds one row of paired Zuo and You values together with difference and correction figures. Most
 * of them sit behind properties that raise Ongengxin with their name when they change. Editable
 * inputs such as Zuosiceguifeng, Yousiceguifeng, Sicezijiaoca, Zuohuangui and the Guifengxiuzeng
 * pair call Huanyuan.Bugengxin, filter the value, and pass new and old values to Huanyuan.Gengxin.
 * The leiji, cuandongliang, yingxiang and similar values have bare internal setters that neither
 * notify nor reach Huanyuan. A third group, including Bianhao, Jisi and the xiuzenghou values,
 * notifies but never calls Huanyuan. Xulie and Fanxulie persist fields in one fixed order through
 * virtual methods, and Get returns a memberwise copy.
 */
using Lys.Xuliehuas;
using Wpfs;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Gangguis
{
    internal class Tiaozengguifenghang : Suxinggengxin, IXuliehua
    {
        /// <summary>
        /// Nothing needs doing here: the field initializers already set bianhao to 1 and
        /// lilunxiangcuo to 20, and the other fields start at zero or null.
        /// </summary>
        public Tiaozengguifenghang() 
        {
        }
        /// <summary>
        /// Accepts zero and positive numbers. A negative value, or NaN, fails value &gt;= 0 and is
        /// ignored. An accepted change is notified but is never passed to Huanyuan.
        /// </summary>
        public double Bianhao
        {
            get { return bianhao; }
            set
            {
                if (bianhao != value && value >= 0)
                {
                    bianhao = value;
                    Ongengxin(nameof(Bianhao));
                }
            }
        }
        /// <summary>
        /// The bounds are inclusive and come from Ganggui, the same ones used by Yousiceguifeng. A
        /// value outside them, or NaN, is dropped without notice.
        /// </summary>
        public double Zuosiceguifeng
        {
            get { return zuosiceguifeng; }
            set
            {
                Huanyuan.Bugengxin();
                if (zuosiceguifeng != value && value >= Ganggui.Zuixiaoguifeng && value <= Ganggui.Zuidaguifeng)
                {
                    Huanyuan.Gengxin(value, zuosiceguifeng);
                    zuosiceguifeng = value;
                    Ongengxin(nameof(Zuosiceguifeng));
                }
            }
        }
        /// <summary>
        /// The internal setter only writes the field. No Ongengxin call is made and nothing goes to
        /// Huanyuan, so a change here is invisible to anything listening for notifications.
        /// </summary>
        public double Zuosiceguifengleiji
        {
            get { return zuosiceguifengleiji; }
            internal set { zuosiceguifengleiji = value; }
        }
        public double Zuojihuaguifengleiji
        {
            get { return zuojihuaguifengleiji; }
            internal set { zuojihuaguifengleiji = value; }
        }
        public double Zuocuandongliang
        {
            get { return zuocuandongliang; }
            internal set { zuocuandongliang = value; }
        }
        /// <summary>
        /// Uses the same inclusive Ganggui range check as Zuosiceguifeng.
        /// </summary>
        public double Yousiceguifeng
        {
            get { return yousiceguifeng; }
            set
            {
                Huanyuan.Bugengxin();
                if (yousiceguifeng != value && value >= Ganggui.Zuixiaoguifeng && value <= Ganggui.Zuidaguifeng)
                {

                    Huanyuan.Gengxin(value, yousiceguifeng);
                    yousiceguifeng = value;
                    Ongengxin(nameof(Yousiceguifeng));
                }
            }
        }
        /// <summary>
        /// Like the other bare internal setters, this neither notifies nor records the change.
        /// </summary>
        public double Yousiceguifengleiji
        {
            get { return yousiceguifengleiji; }
            internal set { yousiceguifengleiji = value; }
        }
        public double Youjihuaguifengleiji
        {
            get { return youjihuaguifengleiji; }
            internal set { youjihuaguifengleiji = value; }
        }
        public double Youcuandongliang
        {
            get { return youcuandongliang; }
            internal set { youcuandongliang = value; }
        }
        /// <summary>
        /// Refuses only double.MinValue, negative infinity and NaN, which all fail value &gt;
        /// double.MinValue. Positive infinity is accepted.
        /// </summary>
        public double Sicezijiaoca
        {
            get { return sicezijiaoca; }
            set
            {
                Huanyuan.Bugengxin();
                if (sicezijiaoca != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, sicezijiaoca);
                    sicezijiaoca = value;
                    Ongengxin(nameof(Sicezijiaoca));
                }
            }
        }
        /// <summary>
        /// Backed by the field cuangduliangca, whose spelling differs from the property name. That
        /// field is the one Xulie writes and Fanxulie restores.
        /// </summary>
        public double Cuandongliangca
        {
            get { return cuangduliangca; }
            internal set { cuangduliangca = value; }
        }
        public double Jisuanzijiaoca
        {
            get { return jisuanzijiaoca; }
            internal set { jisuanzijiaoca = value; }
        }
        public double Ganguicang
        {
            get { return ganguicang; }
            internal set { ganguicang = value; }
        }
        /// <summary>
        /// Uses the same filter as Sicezijiaoca, and the change is recorded through
        /// Huanyuan.Gengxin.
        /// </summary>
        public double Zuohuangui
        {
            get { return zuohuangui; }
            set
            {
                Huanyuan.Bugengxin();
                if (zuohuangui != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, zuohuangui);
                    zuohuangui = value;
                    Ongengxin(nameof(Zuohuangui));
                }
            }
        }
        /// <summary>
        /// This is a bare internal setter. Its field zuohuanguixiuzeng is not among the values
        /// Xulie writes, so Fanxulie leaves it at whatever it held before.
        /// </summary>
        public double Zuohuanguixiuzeng
        {
            get { return zuohuanguixiuzeng; }
            internal set { zuohuanguixiuzeng = value; }
        }
        /// <summary>
        /// Unlike the two sice Guifeng properties, this one has no Ganggui bounds; only the
        /// double.MinValue and NaN filter applies.
        /// </summary>
        public double Zuoguifengxiuzeng
        {
            get { return zuoguifengxiuzeng; }
            set
            {
                Huanyuan.Bugengxin();
                if (zuoguifengxiuzeng != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, zuoguifengxiuzeng);
                    zuoguifengxiuzeng = value;
                    Ongengxin(nameof(Zuoguifengxiuzeng));
                }
            }
        }
        public double Zuoguifengyingxiang
        {
            get { return zuoguifengyingxiang; }
            internal set { zuoguifengyingxiang = value; }
        }
        /// <summary>
        /// Notifies on change but skips Huanyuan entirely, unlike Zuohuangui and Zuoguifengxiuzeng.
        /// </summary>
        public double Zuoxiuzenghoucuandong
        {
            get { return zuoxiuzenghoucuandong; }
            set
            {
                if (zuoxiuzenghoucuandong != value && value > double.MinValue)
                {
                    zuoxiuzenghoucuandong = value;
                    Ongengxin(nameof(Zuoxiuzenghoucuandong));
                }
            }
        }
        /// <summary>
        /// Works like Zuoxiuzenghoucuandong: it is filtered against double.MinValue and NaN,
        /// notified, and not recorded.
        /// </summary>
        public double Zuoxiuzenghouguifeng
        {
            get { return zuoxiuzenghouguifeng; }
            set
            {
                if (zuoxiuzenghouguifeng != value && value > double.MinValue)
                {
                    zuoxiuzenghouguifeng = value;
                    Ongengxin(nameof(Zuoxiuzenghouguifeng));
                }
            }
        }
        /// <summary>
        /// Mirrors Zuohuangui: filtered against double.MinValue and NaN, and recorded through
        /// Huanyuan.
        /// </summary>
        public double Youhuangui
        {
            get { return youhuangui; }
            set
            {
                Huanyuan.Bugengxin();
                if (youhuangui != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, youhuangui);
                    youhuangui = value;
                    Ongengxin(nameof(Youhuangui));
                }
            }
        }
        /// <summary>
        /// Works like Zuohuanguixiuzeng: there is no notification, and its field is not part of the
        /// serialized data.
        /// </summary>
        public double Youhuanguixiuzeng
        {
            get { return youhuanguixiuzeng; }
            internal set { youhuanguixiuzeng = value; }
        }
        /// <summary>
        /// Mirrors Zuoguifengxiuzeng, with no Ganggui bounds.
        /// </summary>
        public double Youguifengxiuzeng
        {
            get { return youguifengxiuzeng; }
            set
            {
                Huanyuan.Bugengxin();
                if (youguifengxiuzeng != value && value > double.MinValue)
                {
                    Huanyuan.Gengxin(value, youguifengxiuzeng);
                    youguifengxiuzeng = value;
                    Ongengxin(nameof(Youguifengxiuzeng));
                }
            }
        }
        public double Youguifengyingxiang
        {
            get { return youguifengyingxiang; }
            internal set { youguifengyingxiang = value; }
        }
        /// <summary>
        /// Notifies only; Huanyuan is not called.
        /// </summary>
        public double Youxiuzenghoucuandong
        {
            get { return youxiuzenghoucuandong; }
            set
            {
                if (youxiuzenghoucuandong != value && value > double.MinValue)
                {
                    youxiuzenghoucuandong = value;
                    Ongengxin(nameof(Youxiuzenghoucuandong));
                }
            }
        }
        public double Youxiuzenghouguifeng
        {
            get { return youxiuzenghouguifeng; }
            set
            {
                if (youxiuzenghouguifeng != value && youxiuzenghouguifeng > double.MinValue)
                {
                    youxiuzenghouguifeng = value;
                    Ongengxin(nameof(Youxiuzenghouguifeng));
                }
            }
        }
        /// <summary>
        /// Filtered against double.MinValue and NaN, then notified, with no Huanyuan call.
        /// </summary>
        public double Xiuzenghoucuoca
        {
            get { return xiuzenghoucuoca; }
            set
            {
                if (xiuzenghoucuoca != value && value > double.MinValue)
                {
                    xiuzenghoucuoca = value;
                    Ongengxin(nameof(Xiuzenghoucuoca));
                }
            }
        }
        /// <summary>
        /// Any different string, null included, is stored and notified. Nothing goes to Huanyuan.
        /// </summary>
        public string Jisi
        {
            get { return jisi; }
            set
            {
                if (jisi != value)
                {
                    jisi = value;
                    Ongengxin(nameof(Jisi));
                }
            }
        }
        /// <summary>
        /// Accepts 0 through 160 inclusive, so 160 is stored while 161 or -1 is ignored. There is
        /// no equality check, so assigning the current value again still reaches Huanyuan.Gengxin
        /// and raises a notification.
        /// </summary>
        public int Lilunxiangcuo
        {
            get { return lilunxiangcuo; }
            set
            {
                Huanyuan.Bugengxin();
                if (value >= 0 && value <= 160)
                {
                    Huanyuan.Gengxin(value, lilunxiangcuo);
                    lilunxiangcuo = value;
                    Ongengxin(nameof(Lilunxiangcuo));
                }
            }
        }
        /// <summary>
        /// 复制属性值。
        /// </summary>
        /// <returns>包含属性值的对象。</returns>
        public object Get() { return MemberwiseClone(); }
        /// <summary>
        /// 序列化对象存储的数据。
        /// </summary>
        /// <param name="w">数据写入器。</param>
        public virtual void Xulie(Writer w) 
        {
            // This order is the stored layout, and Fanxulie must read exactly the same sequence:
            // 25 doubles, then the string jisi, then the int lilunxiangcuo. Because both methods
            // are virtual, an override that adds data has to add it at the same position in both.
            w.Write(bianhao);
            w.Write(zuosiceguifeng);
            w.Write(zuosiceguifengleiji);
            w.Write(zuojihuaguifengleiji);
            w.Write(zuocuandongliang);
            w.Write(yousiceguifeng);
            w.Write(yousiceguifengleiji);
            w.Write(youjihuaguifengleiji);
            w.Write(youcuandongliang);
            w.Write(cuangduliangca);
            w.Write(sicezijiaoca);
            w.Write(jisuanzijiaoca);
            w.Write(ganguicang);
            w.Write(zuohuangui);
            w.Write(zuoguifengxiuzeng);
            w.Write(zuoguifengyingxiang);
            w.Write(zuoxiuzenghoucuandong);
            w.Write(zuoxiuzenghouguifeng);
            w.Write(youhuangui);
            w.Write(youguifengxiuzeng);
            w.Write(youguifengyingxiang);
            w.Write(youxiuzenghoucuandong);
            w.Write(youxiuzenghouguifeng);
            w.Write(xiuzenghoucuoca);
            w.Write(jisi);
            w.Write(lilunxiangcuo);
        }
        /// <summary>
        /// 反序列化对象存储的数据。
        /// </summary>
        /// <param name="r">数据读取器。</param>
        public virtual void Fanxulie(Reader r) 
        {
            // Assigns fields directly, so restored values bypass every setter's range check,
            // Huanyuan call and notification.
            bianhao = r.ReadDouble();
            zuosiceguifeng = r.ReadDouble();
            zuosiceguifengleiji = r.ReadDouble();
            zuojihuaguifengleiji = r.ReadDouble();
            zuocuandongliang = r.ReadDouble();
            yousiceguifeng = r.ReadDouble();
            yousiceguifengleiji = r.ReadDouble();
            youjihuaguifengleiji = r.ReadDouble();
            youcuandongliang = r.ReadDouble();
            cuangduliangca = r.ReadDouble();
            sicezijiaoca = r.ReadDouble();
            jisuanzijiaoca = r.ReadDouble();
            ganguicang = r.ReadDouble();
            zuohuangui = r.ReadDouble();
            zuoguifengxiuzeng = r.ReadDouble();
            zuoguifengyingxiang = r.ReadDouble();
            zuoxiuzenghoucuandong = r.ReadDouble();
            zuoxiuzenghouguifeng = r.ReadDouble();
            youhuangui = r.ReadDouble();
            youguifengxiuzeng = r.ReadDouble();
            youguifengyingxiang = r.ReadDouble();
            youxiuzenghoucuandong = r.ReadDouble();
            youxiuzenghouguifeng = r.ReadDouble();
            xiuzenghoucuoca = r.ReadDouble();
            jisi = r.ReadString();
            lilunxiangcuo = r.ReadInt32();
        }

        /// <summary>
        /// Every field declared here is a double, an int or a string, so the copy from Get shares
        /// no mutable object with this row.
        /// </summary>
        double zuosiceguifeng, zuosiceguifengleiji, zuojihuaguifengleiji, zuocuandongliang;
        double yousiceguifeng, yousiceguifengleiji, youjihuaguifengleiji, youcuandongliang;
        double sicezijiaoca, cuangduliangca, jisuanzijiaoca, ganguicang;
        double zuohuangui, zuohuanguixiuzeng, zuoguifengxiuzeng, zuoguifengyingxiang, zuoxiuzenghoucuandong, zuoxiuzenghouguifeng;
        double youhuangui, youhuanguixiuzeng, youguifengxiuzeng, youguifengyingxiang, youxiuzenghoucuandong, youxiuzenghouguifeng;
        double xiuzenghoucuoca;
        string jisi;
        /// <summary>
        /// These defaults are applied without going through the setters.
        /// </summary>
        double bianhao = 1;
        int lilunxiangcuo = 20;
    }
}

/*
 * Holds a set of inspection parameters: two Fanweibaibei ranges and six decimal values. The
 * decimal values are stored as whole hundredths in ints and converted back to float on read. Each
 * setter first calls Huanyuan.Bugengxin and rejects out-of-range or unchanged values. Otherwise it
 * passes the new and old values to Huanyuan.Gengxin, stores the new value and raises Ongengxin
 * with the property name. Get builds a copy, and Xulie and Fanxulie write and read the fields in
 * one fixed order that must stay aligned.
 */
using Lys.Xuliehuas;
using Wpfs;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Xunjians
{
    /// <summary>
    /// 巡检设备系统参数-侧线磁场
    /// </summary>
    public class Caoxiancicuen : Suxinggengxin, IXuliehua
    {
        /// <summary>
        ///默认构造
        /// </summary>
        public Caoxiancicuen() { }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="guiju">轨距横向辐射</param>
        /// <param name="suiping">水平纵向磁场大小</param>
        /// <param name="gaodi">高低纵向磁场大小</param>
        /// <param name="fangxiang">方向横向磁场大小</param>
        /// <param name="niuqu">扭曲横向磁场大小</param>
        /// <param name="huanheniuqu">换合扭曲横向辐射宽度以上截取横向辐射大小</param>
        /// <param name="guibian">轨边</param>
        public Caoxiancicuen(Fanweibaibei guiju, float suiping, float gaodi, float fangxiang, float niuqu, float huanheniuqu, float guibian)
        {
            // The range argument is stored as given, not copied. Each float is scaled by 100 and
            // truncated toward zero, so 1.237 becomes 123 and reads back as 1.23. This
            // constructor, unlike the setters, does not reject negative or zero values.
            this.gj = guiju;
            this.sp = (int)(suiping * 100);
            this.gd = (int)(gaodi * 100);
            this.fx = (int)(fangxiang * 100);
            this.nq = (int)(niuqu * 100);
            this.nz = (int)(huanheniuqu * 100);
            this.gb = (int)(guibian * 100);
        }
        private Fanweibaibei gj=new Fanweibaibei();
        private Fanweibaibei jgj;
        private int sp;
        private int gd;
        private int fx;
        private int nq;
        private int nz;
        /// <summary>
        /// Guibian starts at 100 hundredths, which reads as 1.0. The other values start at 0, and
        /// jgj starts as null.
        /// </summary>
        private int gb=100;
        /// <summary>
        /// 获取或设置轨距
        /// </summary>
        public Fanweibaibei Gauge
        {
            get { return gj; }
            set
            {
                // Bugengxin runs before the change check, so it is called even when the new value
                // turns out equal or out of range and nothing else happens.
                Huanyuan.Bugengxin();
                if (gj != value)
                {
                    Huanyuan.Gengxin(value, gj);
                    gj = value; Ongengxin("Gauge");
                }
            }
        }
        /// <summary>
        /// 获取或设置减轨距
        /// </summary>
        public Fanweibaibei Jianguiju
        {
            get { return jgj; }
            set
            {
                Huanyuan.Bugengxin();
                if (jgj != value)
                {
                    Huanyuan.Gengxin(value, jgj);
                    jgj = value; Ongengxin("Jianguiju");
                }
            }
        }

        /// <summary>
        /// 获取或设置轨边
        /// </summary>
        public float Guibian
        {
            get
            {
                return gb / 100f;
            }
            set
            {
                Huanyuan.Bugengxin();
                // Guibian accepts only values above zero, while the other setters below also
                // accept zero. The check compares the unscaled product with the stored int, so any
                // value with more than two decimals, such as 1.237 against 123, counts as a change
                // and raises the notification again.
                if (value > 0 && (value * 100.0f) != gb) { Huanyuan.Gengxin(value, gb / 100.0f); gb = (int)(value * 100); Ongengxin("Guibian"); }
            }
        }
        /// <summary>
        /// 获取或设置水平纵向磁场大小
        /// </summary>
        public float Suiping
        {
            get
            {
                return sp / 100.0f;

            }
            set
            {
                Huanyuan.Bugengxin();
                // Negative input is ignored without an error. A value that passes is truncated to
                // hundredths before it is stored.
                if (sp != value * 100.0f && value >= 0) { Huanyuan.Gengxin(value, sp / 100.0f); sp = (int)(value * 100.0f); Ongengxin("Suiping"); }
            }
        }
        /// <summary>
        /// 获取或设置高低纵向磁场大小
        /// </summary>
        public float Elevation
        {
            get
            {
                return gd / 100.0f;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (gd != value * 100.0f && value >= 0) { Huanyuan.Gengxin(value, gd / 100.0f); gd = (int)(value * 100.0f); Ongengxin("Elevation"); }
            }
        }
        /// <summary>
        /// 获取或设置方向横向磁场大小
        /// </summary>
        public float Fangxiang
        {
            get
            {
                return fx / 100.0f;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (fx != value * 100.0f && value >= 0) { Huanyuan.Gengxin(value, fx / 100.0f); fx = (int)(value * 100.0f); Ongengxin("Fangxiang"); }
            }
        }
        /// <summary>
        /// 获取或设置扭曲横向磁场大小
        /// </summary>
        public float Curve
        {
            get
            {
                return nq / 100.0f;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (nq != value * 100.0f && value >= 0) { Huanyuan.Gengxin(value, nq / 100.0f); nq = (int)(value * 100.0f); Ongengxin("Curve"); }
            }
        }
        /// <summary>
        /// 获取或设置扭曲横向磁场大小
        /// </summary>
        public float CurveOffset
        {
            get
            {
                return nz / 100.0f;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (nz != value * 100.0f && value >= 0) { Huanyuan.Gengxin(value, nz / 100.0f); nz = (int)(value * 100.0f); Ongengxin("CurveOffset"); }
            }
        }
        #region 接口实现
        /// <summary>
        /// 获取该结构的复制
        /// </summary>
        /// <returns></returns>
        public object Get()
        {
            // The ints are copied directly. Each range is replaced by what its own Get returns,
            // and a null jgj stays null in the copy.
            return new Caoxiancicuen()
            {
                gj = (Fanweibaibei)gj.Get(),
                jgj = (Fanweibaibei)jgj?.Get(),
                gd = gd,
                sp = sp,
                fx = fx,
                nq = nq,
                nz = nz,
                gb=gb
            };
        }
        /// <summary>
        /// 将参数序列化至数据流内
        /// </summary>
        /// <param name="w">写入器</param>
        public void Xulie(Writer w)
        {
            // Writes gj, then a flag that is true when jgj is absent, then jgj only if the flag is
            // false, then sp, gd, fx, nq, nz and gb. Fanxulie reads them back in the same order,
            // so adding a field means changing both methods together.
            gj.Xulie(w);
            if (jgj == null) { w.Write(true); }
            else { w.Write(false); jgj.Xulie(w); }
            w.Write(sp);
            w.Write(gd);
            w.Write(fx);
            w.Write(nq);
            w.Write(nz);
            w.Write(gb);
        }
        /// <summary>
        /// 从序列化至数据流内还原结构
        /// </summary>
        /// <param name="r">读取器</param>
        public void Fanxulie(Reader r)
        {
            // gj is read into the existing instance, so gj must not be null when this runs.
            gj.Fanxulie(r);
            // A false flag means a jgj range follows. An existing instance is reused; otherwise a
            // new one is created. A true flag means none was saved, so jgj is cleared.
            if (!r.ReadBoolean())
            {
                if (jgj == null) { jgj = new Fanweibaibei(); }
                jgj.Fanxulie(r);
            }
            else { jgj = null; }
            sp = r.ReadInt32();
            gd = r.ReadInt32();
            fx = r.ReadInt32();
            nq = r.ReadInt32();
            nz = r.ReadInt32();
            gb = r.ReadInt32();
        }
        #endregion
    }
}

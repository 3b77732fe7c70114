using Wpfs;
using Lys.Xuliehuas;
using Wpfs.Huanyuans;

namespace Torsaro.Xianlus.Xunjians
{
    public class EnhancementSet : Suxinggengxin, IXuliehua
    {
        /// <summary>
        /// 构造。
        /// </summary>
        public EnhancementSet()
        {
            // Field initializers run before this body, so yaoqiu already exists here. Assigning
            // the field directly records no undo step.
            this.wuca = Zengsibiaozuen.Cazao(yaoqiu.Sudu, yaoqiu.R, yaoqiu.Xian, yaoqiu.Biaozuen);
        }

        Zengsiwuca wuca = new Zengsiwuca();
        /// <summary>
        /// <para>误差色子产生的误差数据。</para>
        /// </summary>
        public Zengsiwuca Wuca
        {
            get { return wuca; }
            internal set
            {
                Huanyuan.Bugengxin();
                if (value != wuca)
                {
                    Huanyuan.Gengxin(value, wuca);
                    wuca = value;
                    this.Ongengxin("Wuca");
                }
            }
        }

        SpeedRequirement yaoqiu = new SpeedRequirement();
        /// <summary>
        /// 误差色子生成要求。
        /// </summary>
        public SpeedRequirement Request
        {
            get { return yaoqiu; }
        }

        /// <summary>
        /// 根据要求生成误差色子。
        /// </summary>
        internal void RefreshCore()
        {
            // Goes through the Wuca setter, so the rebuild is recorded for undo and raises "Wuca".
            // When no row matches, Cazao gives null and the current Wuca stays.
            Wuca = Zengsibiaozuen.Cazao(yaoqiu.Sudu, yaoqiu.R, yaoqiu.Xian, yaoqiu.Biaozuen) ?? wuca;
        }

        public object Get()
        {
            // wuca and yaoqiu are copied separately so the clone shares no mutable state with this
            // object.
            EnhancementSet zc = (EnhancementSet)this.MemberwiseClone();
            zc.wuca = (Zengsiwuca)wuca.Get();
            zc.yaoqiu = (SpeedRequirement)yaoqiu.Get();

            return zc;
        }

        public void  Xulie(Writer w)
        {
 	        // Wuca is written before Request; Fanxulie must read in the same order.
 	        wuca.Xulie(w);
            yaoqiu.Xulie(w);
        }

        public void  Fanxulie(Reader r)
        {
             // A fresh object, so an undo record that holds the old wuca keeps its values.
            this.wuca = new Zengsiwuca();
            this.wuca.Fanxulie(r);
            yaoqiu.Fanxulie(r);
        }
    }
}

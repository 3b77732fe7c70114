/*
 * Holds the inputs for a rail-gap calculation (two rail temperatures and a stiffness value),
 * checks each edit against the limits in Ganggui, and derives Yuliuguifeng only while Isjisuan is
 * true. Each accepted input change reports the new and old values to Huanyuan.Gengxin and passes
 * the property name to Ongengxin. It then resets Isjisuan, which clears the result. Setting
 * Isjisuan to true runs Jisuan, which either stores the rounded gap or, when the gap falls outside
 * the allowed range, sets Isjisuan back to false. Kesi and Canjisuan are read-only views of that
 * same flag for binding.
 */
namespace Torsaro.Xianlus.Gangguis
{using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Windows;using System.Windows.Controls;using System.Windows.Media;using System.Windows.Media.Imaging;using System.Windows.Documents;using System.Windows.Shell;using System.Windows.Media.Effects;using System.Windows.Input;using System.Windows.Media.Animation;using System.Windows.Navigation;using System.Windows.Media.TextFormatting;using System.ComponentModel;using System.Collections;using System.Windows.Data;using Lys;using Wpfs;using Wpfs.Huanyuans;
	/// <summary>
	/// Getcuangti supplies an editing window for this object through Lys.Jiekou.IGetcuangti.
	/// </summary>
	public class Guifengsezi : Wpfs.Suxinggengxin, Lys.Jiekou.IGetcuangti
    {
        #region 公有属性
        /// <summary>
        /// 对锁定轨温
        /// </summary>
        public double Dangsiguiwen
        {
            get
            {
                return dansiguiwen;
            }
            set
            {
                // Huanyuan.Bugengxin runs before the checks, so it is called even when the value
                // is then rejected.
                Huanyuan.Bugengxin();
                // Equal values and values outside Zuixiaoguiwen..Zuidaguiwen are dropped without
                // notice, and both limits themselves are accepted; a NaN passes, since all three
                // comparisons are false for it.
                if (dansiguiwen == value||value>Ganggui.Zuidaguiwen||value<Ganggui.Zuixiaoguiwen)
                {
                    return;
                }
                // The old value is still in the field at this point, so this call must stay ahead
                // of the assignment.
                Huanyuan.Gengxin(value, dansiguiwen);
                dansiguiwen = value;
                Ongengxin("Dangsiguiwen");
                // Any accepted edit invalidates an earlier result: this nulls Yuliuguifeng and
                // re-enables calculation.
                Isjisuan = false;
            }
        }
        /// <summary>
        /// 轨道扣件扣压力的纵向位移刚度
        /// </summary>
        public double Gangguicangdu
        {
            get
            {
                return gangguicangdu;
            }
            set
            {
                Huanyuan.Bugengxin();
                // Only a lower bound applies here, and Zuixiaogangguicang itself is accepted; NaN
                // fails the >= test and is rejected.
                if (gangguicangdu != value&&value>=Ganggui.Zuixiaogangguicang)
                {
                    Huanyuan.Gengxin(value, gangguicangdu);
                    gangguicangdu = value;
                    Ongengxin("Gangguicangdu");
                    Isjisuan = false;
                }
            }
        }
        /// <summary>
        /// 中间锁定轨温
        /// </summary>
        public double Zongjianguiwen
        {
            get
            {
                return zongjianguiwen;
            }
            set
            {
                Huanyuan.Bugengxin();
                // Uses the same inclusive range as Dangsiguiwen, but NaN is rejected here because
                // its <= test fails.
                if (zongjianguiwen != value&&value<=Ganggui.Zuidaguiwen&&value >= Ganggui.Zuixiaoguiwen)
                {
                    Huanyuan.Gengxin(value, zongjianguiwen);
                    zongjianguiwen = value;
                    Ongengxin("Zongjianguiwen");
                    Isjisuan = false;
                }
            }
        }
        /// <summary>
        /// 余留轨缝
        /// </summary>
        public double? Yuliuguifeng
        {
            get
            {
                return yuliuguifeng;
            }
            // Only Jisuan and the Isjisuan setter write this; null means no valid result, and a
            // notice goes out only when the value actually changes.
            private set
            {
                if (value != yuliuguifeng)
                {
                    yuliuguifeng = value;
                    Ongengxin("Yuliuguifeng");
                }
            }
        }
        /// <summary>
        /// 是否能计算的可视状态
        /// </summary>
        public Visibility Kesi
        {
            get
            {
                // Collapsed before a successful calculation and Visible after it; refreshed each
                // time Isjisuan is set.
                if (isjisuan == false)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// 是否进行了计算
        /// </summary>
        public bool Isjisuan
        {
            get
            {
                return isjisuan;
            }
            set
            {
                // The field is set before Jisuan runs, so a rejected result re-enters this setter
                // with false, which nulls Yuliuguifeng and sends both notices; the outer call then
                // sends them again with the final state false.
                isjisuan = value;
                if (value)
                {
                    this.Jisuan();
                }
                else
                {
                    this.Yuliuguifeng = null;
                }

                // Canjisuan and Kesi depend only on isjisuan, so both are refreshed here; no
                // notice is raised under the name Isjisuan.
                this.Ongengxin("Canjisuan");
                this.Ongengxin("Kesi");
            }
        }
        /// <summary>
        /// 是否能计算
        /// </summary>
        public bool Canjisuan
        {
            get
            {
                return isjisuan == false;
            }
        }
        #endregion  

        #region 私有字段
        /// <summary>
        /// 对锁定轨温
        /// </summary>
        private double dansiguiwen;
        /// <summary>
        /// 是否进行了计算
        /// </summary>
        private bool isjisuan;
        /// <summary>
        /// 轨道扣件扣压力的纵向位移刚度
        /// </summary>
        private double gangguicangdu = 25;
        /// <summary>
        /// 中间锁定轨温
        /// </summary>
        private double zongjianguiwen = 17.6;
        /// <summary>
        /// 余留轨缝
        /// </summary>
        private double? yuliuguifeng = null;
        #endregion

        #region 构造函数
        /// <summary>
        /// Fields start at gangguicangdu 25, zongjianguiwen 17.6, dansiguiwen 0 and no result.
        /// </summary>
        public Guifengsezi()
        {

        }
        #endregion

        #region 私有函数
        /// <summary>
        /// The gap is the expansion coefficient times the rail length times (middle − laying rail
        /// temperature), plus half the structural gap, rounded to whole units. A result above Gouzaoguifeng or
        /// below Zuixiaoguifeng is rejected.
        /// </summary>
        private void Jisuan()
        {
            // Math.Round with 0 digits rounds halves to even. For example, with Pengzangxisu 0.01,
            // gangguicangdu 25, zongjianguiwen 17.6, dansiguiwen 10 and Gouzaoguifeng 18: 0.01 ×
            // 25 × 7.6 = 1.9, and adding 9 gives 10.9, which becomes 11.
            int value = (int)Math.Round(Ganggui.Pengzangxisu * gangguicangdu * (zongjianguiwen - dansiguiwen) + Ganggui.Gouzaoguifeng / 2.0f, 0);
            // Both bounds are inclusive; a rejected value turns Isjisuan off, leaving Yuliuguifeng
            // null.
            if (value > Ganggui.Gouzaoguifeng || value < Ganggui.Zuixiaoguifeng)
            {
                Isjisuan = false;
            }
            else
            {
                // Recomputes the same expression as value, so the stored gap matches the one
                // checked; the int widens to double? on assignment.
                this.Yuliuguifeng = (int)Math.Round(Ganggui.Pengzangxisu * gangguicangdu * (zongjianguiwen - dansiguiwen) + Ganggui.Gouzaoguifeng / 2.0f, 0);                
            }
        }
        #endregion

		#region 公有函数
		/// <summary>
		/// Returns a new GuifengseziW on each call; nothing here links that window to this
		/// instance.
		/// </summary>
		public object Getcuangti()
		{
			return new GuifengseziW();
		}
		#endregion
    }
}

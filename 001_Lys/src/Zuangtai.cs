using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Lys
{
    /// <summary>
    /// Status bar text and progress. The controls may be null; they are touched only in the small
    /// helpers below, so data classes that report status also run where WPF cannot.
    /// </summary>
    public class Zuangtai
    {
        private readonly object wenzi;
        private readonly object jindu;
        private readonly object cuangti;

        public Zuangtai(TextBlock b, ProgressBar p, Window w)
        {
            wenzi = b;
            jindu = p;
            cuangti = w;
        }

        public string Suomingzifu
        {
            set
            {
                if (wenzi != null)
                {
                    Xianshiwenzi(value);
                }
            }
        }

        /// <summary>
        /// Shows the text and lets it render before a long calculation on the UI thread.
        /// </summary>
        public void Setsuoming(string suoming)
        {
            if (wenzi != null)
            {
                Xianshiwenzi(suoming);
                Xuanran();
            }
        }

        public void Setjindu(double baifenbi)
        {
            if (jindu != null)
            {
                Xianshijindu(baifenbi);
                Xuanran();
            }
        }

        public void Guanbijindu()
        {
            if (jindu != null)
            {
                Yincangjindu();
            }
        }

        private void Xianshiwenzi(string s)
        {
            ((TextBlock)wenzi).Text = s;
        }

        private void Xianshijindu(double baifenbi)
        {
            ProgressBar p = (ProgressBar)jindu;
            p.Value = Math.Max(0, Math.Min(100, baifenbi));
            p.Visibility = Visibility.Visible;
        }

        private void Yincangjindu()
        {
            ProgressBar p = (ProgressBar)jindu;
            p.Value = 0;
            p.Visibility = Visibility.Hidden;
        }

        private void Xuanran()
        {
            DispatcherObject d = (cuangti ?? wenzi ?? jindu) as DispatcherObject;
            d.Dispatcher.Invoke(DispatcherPriority.Render, new Action(delegate { }));
        }
    }
}

using System;
using System.Collections.ObjectModel;
namespace Torsaro.Xianlus.Quxians {
    class Huanhexuanqusuju {
        Huanhexuanquhang[ ] zu;
        double h=50.0;
        ObservableCollection<Huanhexuanquhang> hangji=new ObservableCollection<Huanhexuanquhang>( );

        internal Huanhexuanqusuju( ) {
            int biao=31;
            zu=new Huanhexuanquhang[biao];
            for( int i = 0; i<biao; i++ ) {
                double yy = i*10;
                // Row 0 has yy = 0, so its ratio is h/0, which is infinity (NaN if h is 0); row 3
                // gives Math.Round(50/30, 2) = 1.67.
                double bi = Math.Round( h/yy,2 );
                zu[i]=new Huanhexuanquhang( yy,Qingkuang( bi ),bi );
                hangji.Add( zu[i] );
            }
        }
        public double H {
            get => h;
            set {
                // Values outside 0–125, off the 5 step, or equal to h are ignored. A new h
                // recomputes every row's ratio and case as the constructor builds them.
                if( value!=h&&value<=125&&value>=0&&value%5==0 ) {
                    h=value;
                    foreach( var hang in zu ) {
                        hang.Sunpo=Math.Round( h/hang.L,2 );
                        hang.Qingkuang=Qingkuang( hang.Sunpo );
                    }
                }
            }
        }
        /// <summary>
        /// The ratio is the superelevation ramp in ‰: up to 1‰ is the general case, up to 2‰ the
        /// difficult case, steeper is neither.
        /// </summary>
        static string Qingkuang( double bi ) {
            return bi<=1?"一般情况":bi<=2?"困难情况":"";
        }
        public ObservableCollection<Huanhexuanquhang> Hangji => hangji;
        /// <summary>
        /// 一般情况下，初始导入表
        /// </summary>
        internal void Jiayiban( ) {
            // The same collection is cleared and refilled rather than replaced, so views bound to
            // Hangji see the change.
            hangji.Clear( );
            foreach( var hang in zu ) {
                if( hang.Qingkuang=="一般情况" ) {
                    hangji.Add( hang );
                }
            }
        }

        internal void Jiakuennan( ) {
            hangji.Clear( );
            foreach( var hang in zu ) {
                if( hang.Qingkuang=="困难情况" ) {
                    hangji.Add( hang );
                }
            }
        }
        internal void Jiaquanbu( ) {
            hangji.Clear( );
            foreach( var hang in zu ) {
                hangji.Add( hang );
            }
        }
    }
}

/*
 * Holds the inputs for one rail length (three selection indices, Qianmigensusuoyin, the total
 * length Sijigangguicang and a line-type flag) and the computed results Gensu, A, B and C. Each
 * input setter reports old and new values to Huanyuan and sets Isjisuan to false, which nulls all
 * four results. Setting Isjisuan to true runs Jisuan to fill them. Kesi, Kesib and Canjisuan are
 * read-only views of isjisuan and ispotongxianlu, renotified whenever Isjisuan changes.
 */
namespace Torsaro.Xianlus.Guizens
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Wpfs;
    using Wpfs.Huanyuans;
    using Lys;
    using Lys.Jiekou;
    using Torsaro.Xianlus.Gangguis;
    using Torsaro.Xianlus.Xlyhs;

    /// <summary>
    /// 先确定钢轨规范总体的参数，然后依总体参数的一致性，拼装不同的轨枕，形成铺设要求
    /// </summary>
    internal class Guizenpeizi : Suxinggengxin, IGetcuangti
    {
        private int gangguisuoyin = 3;

        public int Gangguisuoyin
        {
            get
            {
                return gangguisuoyin;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value != gangguisuoyin)
                {
                    Huanyuan.Gengxin(value, gangguisuoyin);
                    gangguisuoyin = value;
                    Ongengxin("Gangguisuoyin");
                    Isjisuan = false;
                }
            }
        }
        private int gangguicangsuoyin = 1;
        public int Gangguicangsuoyin
        {
            get
            {
                return gangguicangsuoyin;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value != gangguicangsuoyin)
                {
                    Huanyuan.Gengxin(value, gangguicangsuoyin);
                    gangguicangsuoyin = value;
                    Ongengxin("Gangguicangsuoyin");
                    Isjisuan = false;
                }
            }
        }
        private int guizensuoyin = 1;
        public int Guizensuoyin
        {
            get
            {
                return guizensuoyin;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value != guizensuoyin)
                {
                    Huanyuan.Gengxin(value, guizensuoyin);
                    guizensuoyin = value;
                    Ongengxin("Guizensuoyin");
                    Isjisuan = false;
                }
            }
        }
        /// <summary>
        /// Unlike the other inputs this setter does not report to Huanyuan; for a normal line
        /// Jisuan reads the entry at qianmigensusuoyin, which must be a Wufenguizenjianju,
        /// otherwise the as-cast yields null.
        /// </summary>
        private Guizenjianju[] guizenjianjuzu;
        public Guizenjianju[] Guizenjianjuzu
        {
            get
            {
                return guizenjianjuzu;
            }
            set
            {
                if (guizenjianjuzu != value)
                {
                    guizenjianjuzu = value;
                    Ongengxin("Guizenjianjuzu");
                    Isjisuan = false;
                }
            }
        }
        private int qianmigensusuoyin = 2;
        public int Qianmigensusuoyin
        {
            get
            {
                return qianmigensusuoyin;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (qianmigensusuoyin != value)
                {
                    Huanyuan.Gengxin(value, qianmigensusuoyin);
                    qianmigensusuoyin = value;
                    Ongengxin("Qianmigensusuoyin");
                    Isjisuan = false;
                }
            }
        }
        private double sijigangguicang = 25;
        /// <summary>
        /// 施工要求的钢轨总长
        /// </summary>
        public double Sijigangguicang
        {
            get
            {
                return sijigangguicang;
            }
            set
            {
                Huanyuan.Bugengxin();
                // Lengths below Ganggui.Zuixiaogangguicang are ignored without notice.
                if (sijigangguicang != value && value >= Ganggui.Zuixiaogangguicang)
                {
                    Huanyuan.Gengxin(value, sijigangguicang);
                    sijigangguicang = value;
                    Ongengxin("Sijigangguicang");
                    Isjisuan = false;
                }
            }
        }
        private bool ispotongxianlu = true;
        public bool Ispotongxianlu
        {
            get
            {
                return ispotongxianlu;
            }
            set
            {
                Huanyuan.Bugengxin();
                if (value != ispotongxianlu)
                {
                    Huanyuan.Gengxin(value, ispotongxianlu);
                    ispotongxianlu = value;
                    Ongengxin("Ispotongxianlu");
                    Isjisuan = false;
                }
            }
        }
        /// <summary>
        /// Results are set only by Jisuan and by the reset in Isjisuan, hence the private setters
        /// here and on A, B and C.
        /// </summary>
        private double? gensu = null;
        public double? Gensu
        {
            get
            {
                return gensu;
            }
            private set
            {
                if (value != gensu)
                {
                    gensu = value;
                    Ongengxin("Gensu");
                }
            }
        }
        private int? a = null;
        public int? A
        {
            get
            {
                return a;
            }
            private set
            {
                if (value != a)
                {
                    a = value;
                    Ongengxin("A");
                }
            }
        }
        private int? b = null;
        public int? B
        {
            get
            {
                return b;
            }
            private set
            {
                if (value != b)
                {
                    b = value;
                    Ongengxin("B");
                }
            }
        }
        private int? c = null;
        public int? C
        {
            get
            {
                return c;
            }
            private set
            {
                if (value != c)
                {
                    c = value;
                    Ongengxin("C");
                }
            }
        }
        public Visibility Kesi
        {
            get
            {
                if(isjisuan)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Also needs a normal line, since only that branch of Jisuan fills B and C.
        /// </summary>
        public Visibility Kesib
        {
            get
            {
                if (isjisuan&&ispotongxianlu)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Jisuan runs before isjisuan is stored, so if it throws the flag stays false and no
        /// notifications go out.
        /// </summary>
        private bool isjisuan = false;
        public bool Isjisuan
        {
            get
            {
                return isjisuan;
            }
            set
            {
                if (value != isjisuan)
                {
                    if (value)
                    {
                        Jisuan();
                    }
                    else
                    {
                        Gensu = null;
                        A = null;
                        B = null;
                        C = null;
                    }
                    isjisuan = value;
                    Ongengxin("Isjisuan");
                    Ongengxin("Canjisuan");
                    Ongengxin("Kesi");
                    Ongengxin("Kesib");
                }
            }
        }
        public bool Canjisuan
        {
            get
            {
                return !isjisuan;
            }
        }
        /// <summary>
        /// Normal line: Gensu is Meiqianmigensu times the length over 1000, truncated. The length
        /// in millimetres gets 9 added, e.g. 25 m gives 25009. A is (L − 2C)/(Gensu − 2) rounded
        /// half away from zero, and B is (L − C − (Gensu − 3)·A)/2 with integer division. With 1667
        /// and C 440: Gensu 41, A is 24129/39, about 618.7, giving 619, and B is (24569 − 23522)/2
        /// = 523.
        /// </summary>
        private void Jisuan()
        {
            if (ispotongxianlu)
            {
                Gensu = (int)((Guizenjianjuzu[qianmigensusuoyin] as Wufenguizenjianju).Meiqianmigensu * sijigangguicang / (double)1000);
                int gangguicangchang = (int)(sijigangguicang * 1000 + 9);
                if (guizensuoyin == 1)
                {
                    C = Guizenjianjuzu[qianmigensusuoyin].C1;
                }
                else
                {
                    C = Guizenjianjuzu[qianmigensusuoyin].C;
                }
                A = (int)Math.Round(((double)gangguicangchang - 2 * (double)C) / ((int)Gensu - 2), 0, MidpointRounding.AwayFromZero);
                B = (gangguicangchang
                    - C
                    - (((int)Gensu - 3) * A))
                    / 2;
                // A grows by 1 with B recomputed until B drops below A.
                while (b >= a)
                {
                    A = A + 1;
                    B = (gangguicangchang
                        - C
                        - (((int)Gensu - 3) * A))
                        / 2;
                }
                // The limit for A is A1 of the Wufenguizenjianju when guizensuoyin is 1, otherwise
                // A. While A exceeds it, Gensu rises by one and A and B are recomputed. A is now
                // computed with Convert.ToInt32, which rounds halves to even, and this loop does
                // not check B against A again.
                int suoyao = guizensuoyin == 1 ? (Guizenjianjuzu[qianmigensusuoyin] as Wufenguizenjianju).A1 : Guizenjianjuzu[qianmigensusuoyin].A;
                while (a > suoyao)
                {
                    Gensu = Gensu + 1;
                    A = Convert.ToInt32((gangguicangchang - 2 * (double)C) / ((double)Gensu - 2));
                    B = (gangguicangchang
                        - C
                        - (((int)Gensu - 3) * A))
                        / 2;
                }
            }
            else
            {
                // Other lines read Guizen.Wufenjianjuzu, keep Gensu to one decimal and drop the
                // added 9; A is length over Gensu rounded half away from zero, e.g. 25 m and Gensu
                // 40 give 625, and B and C stay null.
                Gensu = Math.Round((Guizen.Wufenjianjuzu[qianmigensusuoyin] as Wufenguizenjianju).Meiqianmigensu * sijigangguicang / (double)1000, 1);
                int gangguicangchang = (int)(sijigangguicang * 1000);
                A = (int)Math.Round(gangguicangchang / (double)Gensu, 0, MidpointRounding.AwayFromZero);
                B = null;
                C = null;
            }
        }

        /// <summary>
        /// Returns a new GuizenpeiziW on each call.
        /// </summary>
        public object Getcuangti()
        {
            return new GuizenpeiziW();
        }
    }
}

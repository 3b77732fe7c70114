/*
 * Holds the settings and worked rows for one curve: a selected option from a list that depends on
 * R, an entry distance, a step adjustment and a list of Suoduanguipeizihang rows. Jisuaned walks a
 * distance in steps of guiding through an entry phase up to L1, a middle phase up to YL, one
 * turning row and an exit phase counting down to L2, and writes each row's formula text and
 * integer values. Each row's value is bucketed into multiples of the option's Suoduanliang and
 * given a running sum of Gongcaca. Setters report changes through Huanyuan and Ongengxin, and
 * Xulie and Fanxulie must keep the same field order.
 */
using Lys.Xuliehuas;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Torsaro.Xianlus.Gangguis;

namespace Torsaro.Xianlus.Quxians
{
    /// <summary>
    /// 竖曲配置线
    /// </summary>
    class Suoduanguipeizi : Quxian, Lys.Jiekou.ILuyingsuju, IXuliehua
    {
        /// <summary>
        /// Written as the first int of the stream, before the base data, and read back into this
        /// field by Fanxulie; nothing else here uses it.
        /// </summary>
        private int laiyuan = 1;
        /// <summary>
        /// Index into suoduanguicangzu, not into Ganggui.Suoduanguizu; which entry it names depends
        /// on the list that Setsuoduanguicangzu built for the current R.
        /// </summary>
        private int suoduancangsuoyin = new int();

        /// <summary>
        /// Rebuilt by Setsuoduanguicangzu from R; it holds one or two entries, so a stored index of
        /// 1 is valid only when R gives a two-entry list.
        /// </summary>
        private ObservableCollection<Suoduangui> suoduanguicangzu = new ObservableCollection<Suoduangui>();//竖曲半径数据清单
        /// <summary>
        /// Derived from the selected option's Mingceng and never written by Xulie; Fanxulie derives
        /// it again after loading the index.
        /// </summary>
        private Double biaozuencang = new Double();//表准纵坡
        /// <summary>
        /// Starting distance for the first row of Jisuaned; when it is at least L1 the entry phase
        /// adds no rows.
        /// </summary>
        private Double jinrucang;
        /// <summary>
        /// Set from the last total of Jisuaned divided by the option's Suoduanliang, and reset to 0
        /// when Jisuan goes back to 0.
        /// </summary>
        private int gensu;
        /// <summary>
        /// Added to the step in thousandths: with the default 10, guiding is biaozuencang plus
        /// 0.01.
        /// </summary>
        private double guifeng = 10.0;//轨顶标高强制增减
        private int jisuan = 0;//计算
        private string suoming = "编辑";//缩略标题
        /// <summary>
        /// Rows produced or refreshed by Jisuaned; a non-empty list makes Jisuaned update rows in
        /// place instead of adding them.
        /// </summary>
        private ObservableCollection<Suoduanguipeizihang> hangji = new ObservableCollection<Suoduanguipeizihang>();
        private String bjz = "";//编辑字符

        /// <summary>
        /// Builds the option list from the R value present at construction and takes the first
        /// entry, since suoduancangsuoyin starts at 0.
        /// </summary>
        internal Suoduanguipeizi():base()
        {            
            Setsuoduanguicangzu();
            String zuixiaobanjing = suoduanguicangzu[suoduancangsuoyin].Mingceng;
            String[] zuixiaobanjingshuzu = zuixiaobanjing.Split('-');
            // Only the text before the first '-' of Mingceng is parsed, so a name beginning "25-"
            // gives 25; double.Parse throws if that part is not a number.
            Biaozuencang = double.Parse(zuixiaobanjingshuzu[0]);
        }  

        
        public int Suoduancangsuoyin
        {
            get
            {
                return suoduancangsuoyin;
            }

            set
            {
                // Bugengxin is called on every assignment, even when the value is unchanged and
                // nothing else happens.
                Wpfs.Huanyuans.Huanyuan.Bugengxin();  
                if (suoduancangsuoyin != value)
                {
                    // Gengxin receives the new value first and the old value second, before the
                    // field changes.
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, suoduancangsuoyin);
                    suoduancangsuoyin = value;
                    // A negative index is stored but derives no Biaozuencang and raises no
                    // notification; an index at or beyond Count throws from the list indexer.
                    if (suoduanguicangzu.Count > 0 && suoduancangsuoyin >= 0)
                    {
                        String zuixiaobanjing= suoduanguicangzu[suoduancangsuoyin].Mingceng;
                        String[] zuixiaobanjingshuzu = zuixiaobanjing.Split('-');
                        Biaozuencang = double.Parse(zuixiaobanjingshuzu[0]);
                        Ongengxin("Suoduancangsuoyin");
                    }
                }
            }
        }

        public ObservableCollection<Suoduangui> Suoduanguicangzu
        {
            get
            {
                return suoduanguicangzu;
            }
            set
            {
                suoduanguicangzu = value;
                Ongengxin("Suoduanguicangzu");
            }
        }
        
        public double Biaozuencang
        {
            get
            {
                return biaozuencang;
            }

            internal set
            {
                // A value below Ganggui.Zuixiaogangguicang is dropped silently and the previous
                // biaozuencang stays.
                if (biaozuencang != value && value>=Ganggui.Zuixiaogangguicang)
                {                
                    biaozuencang = value;
                    Ongengxin("Biaozuencang");  
                }
            }
        }
        /// <summary>
        /// 强制进入长度
        /// </summary>
        public double Jinrucang
        {
            get
            {
                return jinrucang;
            }

            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();  
                // Negative distances are ignored without any error.
                if (jinrucang != value && value >= 0)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, jinrucang);
                    jinrucang = value;
                    Ongengxin("Jinrucang");
                }
            }
        }
        /// <summary>
        /// 轨顶标高强制增减
        /// </summary>
        public double Guifeng
        {
            get
            {
                return guifeng;
            }

            set
            {
                Wpfs.Huanyuans.Huanyuan.Bugengxin();
                // Only 0 to 30 inclusive is accepted; anything outside keeps the old value.
                if (guifeng != value && value>=0 && value<=30)
                {
                    Wpfs.Huanyuans.Huanyuan.Gengxin(value, guifeng);
                    guifeng = value;
                    Ongengxin("Guifeng");
                }
            }
        }
        /// <summary>
        /// 竖曲超高最小缓和段长
        /// </summary>
       public int Gensu
        {
            get
            {
                return gensu;
            }
            set
            {
                // Unlike the other setters this one does not call Huanyuan, so Jisuaned and the
                // Jisuan reset can assign it directly.
                if (gensu != value && value>=0)
                {
                    gensu = value;
                    Ongengxin("Gensu");
                }
            }
        }
        public int Jisuan
        {
            get
            {
                return jisuan;
            }
            internal set
            {
                // Setting 0 discards every row and resets Gensu and the title; any other value
                // runs the whole calculation, and the field then takes the value given,
                // overwriting the 1 that Jisuaned stored.
                if (value != jisuan)
                {
                    if (value == 0)
                    {
                        hangji.Clear();
                        Gensu = 0;
                        // Assigned through the field, so no Suoming notification is raised here.
                        suoming = "编辑";
                    }
                    else
                    {                    
                        Jisuaned();
                    }
                    jisuan = value;
                }
            }
        }
        public string Suoming
        {
            get
            {
                return suoming;
            }

            internal set
            {
                if (suoming != value)
                {
                    suoming = value;
                    Ongengxin("Suoming");
                }
            }
        }
        public ObservableCollection<Suoduanguipeizihang> Hangji
        {
            get
            {
                return hangji;
            }
        }
        /// <summary>
        /// Kept only so that it can be serialized; no calculation here reads it.
        /// </summary>
        internal String Bianjizifu
        {
            get
            {
                return bjz;
            }

            set
            {
                if (bjz != value)
                {
                    bjz = value;
                }
            }
        }

        /// <summary>
        ///  单个竖曲计算四季施工设置竖曲后各里程纵坡
        ///  完全对应原VB程序
        /// </summary>

        internal void Jisuansijicuoca()
        {
            Double cuokai = 0; //本曲外（前）段现地高差
            // Recomputes the running sums without touching Cuokai; Gongcaca values 2, -1, 3 give
            // Gongcacaleiji 2, 1, 4, so each sum includes its own row.
            foreach (Suoduanguipeizihang h in hangji)
            {
                cuokai = cuokai + h.Gongcaca; 
                h.Gongcacaleiji = cuokai; //本曲外（前）段之前累计超高不含本段
                h.Sijicuokai = h.Cuokai + h.Gongcacaleiji;//单个竖曲本曲外（前）段；修后高差
            }
        }
        /// <summary>
        /// Works in two modes with the same formulas: with existing rows it rewrites them in order
        /// by position, otherwise it adds a new row for each step. After each phase juli is
        /// advanced by guiding and rounded to three places, and each loop's condition decides how
        /// many rows that phase produces.
        /// </summary>
        internal void Jisuaned()
        {
            // With L1 = 30 and R = 500 this gives 1500 * 30 / 1000 = 45, the value the entry phase
            // reaches at L1 and the one the middle phase starts from.
            int gensu1 = Convert.ToInt32(1500 * L1 / (2 * R));//设计时加缓和曲线，故不加（最小缓和-缓和），方便直线连超坡段
            int gensu2 = Convert.ToInt32(1500 * L2 / (2 * R));
            double juli= jinrucang;
            // Step between rows: biaozuencang 12.5 with guifeng 10 gives 12.51.
            double guiding = Math.Round(biaozuencang+guifeng/1000,3);
            Suoduanguipeizihang h;//单个半径线配置行
            // cuoka times L1 squared equals 1500 * L1 / (2 * R), so the entry formula ends at
            // gensu1 up to rounding and joins the middle phase.
            double cuoka = Math.Round(1500 / (2 * R * L1), 4);//超一次项系数
            double juliteshu=Math.Round(juli,3);
            int zongSuoduanzifu = 0;
            String Suoduanzifu = "1500÷(2×" + R + "×" + L1+")";
            int sijisuoduan = 0;

            // Step of the buckets: each row's Sijisuoduan is a multiple of this, starting at 0.
            int suoduanliang = suoduanguicangzu[suoduancangsuoyin].Suoduanliang;//一侧竖曲个数
            
            // Integer half, so 5 gives 2 and 4 gives 2; a row starts a new bucket only when it
            // exceeds the current one by more than this.
            int shuzupaixuhao = suoduanliang / 2;

            Boolean shenke = false;//判断深竖曲
            Boolean youwuhuanhe = true;//调整距离精度为0.001,从缓和变缓坡时
            int paixuhao = 0;

            double cuocafujia = 0;
            double shijishuju;
            int zongsd;
            double qzlian;
            int chazhi;

            // This mode reads hangji[paixuhao] without adding rows, so the list must already hold
            // at least as many rows as this pass produces, as the compute mode built them.
            if (hangji.Count > 0)//编辑
            {                
                    // shenke records whether the entry phase is skipped, which changes how the
                    // first row after it is measured.
                    if (juli>= L1)//进入长度大于缓和曲线长

                {
                    shenke = true;//深竖曲
                }
                else
                {
                    shenke = false;
                }
                // With jinrucang 0, L1 30 and step 12.51 this loop writes rows at 0, 12.51 and
                // 25.02, then stops with juli at 37.53.
                while (juli < L1)//进入缓和曲线 相邻线路重叠
                {
                    h = hangji[paixuhao];

                    paixuhao++;


                    // The text is built left to right, so the old juliteshu is printed before the
                    // assignment inside the parentheses replaces it, giving "old+step=new".
                    if (youwuhuanhe == false)
                    {
                        h.Juli = juliteshu + "+" + guiding + "=" + (juliteshu = Math.Round(juli, 3));
                    }
                    else
                    {
                        h.Juli = juliteshu.ToString();
                        youwuhuanhe = false;
                    }

                    // Convert.ToInt32 rounds to nearest and sends halves to the even integer, so
                    // 2.5 becomes 2 and 3.5 becomes 4.
                    zongSuoduanzifu = Convert.ToInt32(cuoka * juliteshu * juliteshu);//楚变竖曲中心切线夹角改写成二次项系数
                    h.Zongsuoduan = Suoduanzifu + "×" + juliteshu + "²=" + zongSuoduanzifu;

                    // Example with Suoduanliang 5: a value of 8 against bucket 5 differs by 3,
                    // more than 2, so the bucket moves to 10 and Cuokai becomes -2; the bucket
                    // moves at most once per row.
                    if (h.Isfousuoduan = (zongSuoduanzifu - sijisuoduan) > shuzupaixuhao)
                    {
                        sijisuoduan = sijisuoduan + suoduanliang;//本段竖曲起始里程
                    }
                    h.Sijisuoduan = sijisuoduan;
                    h.Cuokai = zongSuoduanzifu - h.Sijisuoduan;//添加竖曲后超高差（相邻线路换算后差值）
                    // cuocafujia runs across all phases, so each row's Gongcacaleiji is the sum of
                    // Gongcaca from the first row through this one.
                    cuocafujia = cuocafujia + h.Gongcaca;//里程超高差
                    h.Gongcacaleiji = cuocafujia; //本曲外（前）段之前累计超高不含本段
                    h.Sijicuokai = h.Cuokai + h.Gongcacaleiji;//单个竖曲本曲外（前）段；修后高差

                    // Only the first row gets a label in this phase; in this mode it relies on
                    // Bianhao stored when the rows were created.
                    if (h.Bianhao == 1)
                    {
                        h.Jisi = "进缓和" + juliteshu + "m";
                    }


                    juli = Math.Round(juli + guiding, 3);                                 
                }

                //判断深竖曲变坡为整数
                {
                    // Exactly one row marks the change from the entry phase to the middle phase,
                    // whatever the loop above produced.
                    h = hangji[paixuhao];
                    paixuhao++;


                    // Without a deep entry, continuing the example: 37.53 - 30 gives 7.53; with a
                    // deep entry, jinrucang 35 and L1 30 give 5.
                    if (shenke == false)
                    {
                        h.Juli = juliteshu + "+" + guiding + "-" + L1 + "=" + (juliteshu = Math.Round(juli - L1, 3));//缓和变园曲前缓和结束只可能与园曲后面沉降处合并所以不来该面
                    }
                    else
                    {
                        h.Juli = juliteshu + "-" + L1 + "=" + (juliteshu = Math.Round(juliteshu - L1, 3));
                    }

                    // Continuing the example with R 500: 45 + 1500 * 7.53 / 500 = 67.59, stored as
                    // 68.
                    zongSuoduanzifu = Convert.ToInt32(gensu1 + 1500 * juliteshu / R);
                    h.Zongsuoduan = gensu1 + "+1500×" + juliteshu + "÷" + R + "=" + zongSuoduanzifu;
                    h.Jisi = "进园曲" + juliteshu + "m";
                    //判断是否生成竖曲
                    if (h.Isfousuoduan = (zongSuoduanzifu - sijisuoduan) > shuzupaixuhao)
                    {
                        sijisuoduan = sijisuoduan + suoduanliang;//本段竖曲起始里程
                    }
                    h.Sijisuoduan = sijisuoduan;
                    h.Cuokai = zongSuoduanzifu - h.Sijisuoduan;//添加竖曲后超高差（相邻线路换算后差值）
                    cuocafujia = cuocafujia + h.Gongcaca;//里程超高差
                    h.Gongcacaleiji = cuocafujia; //本曲外（前）段之前累计超高不含本段
                    h.Sijicuokai = h.Cuokai + h.Gongcacaleiji;//单个竖曲本曲外（前）段；修后高差

                    // The distance restarts from the offset past L1, so the middle phase measures
                    // from its own start rather than from the entry distance.
                    juli = juliteshu;
                    juli = Math.Round(juli + guiding, 3);
                }

                //进圆曲
                shijishuju = gensu1;
                // shijishuju is the base value of the middle phase, gensu1.
                zongsd = 0;
                // Each row of this loop lies inside YL; the first juli at or beyond YL is handled
                // by the turning row below.
                while (juli < YL)
                {
                    h = hangji[paixuhao];
                    paixuhao++;
                                                                              
                    h.Juli = juliteshu + "+" + guiding + "=" + (juliteshu = Math.Round(juli, 3));
                    zongSuoduanzifu = Convert.ToInt32(shijishuju + 1500 * juliteshu / R);
                    h.Zongsuoduan = gensu1 + "+1500×" + juliteshu + "÷" + R + "=" + zongSuoduanzifu;

                    if (h.Isfousuoduan = (zongSuoduanzifu - sijisuoduan) > shuzupaixuhao)
                    {
                        sijisuoduan = sijisuoduan + suoduanliang;//本段竖曲起始里程
                    }
                    h.Sijisuoduan = sijisuoduan;
                    h.Cuokai = zongSuoduanzifu - h.Sijisuoduan;//添加竖曲后超高差（相邻线路换算后差值）
                    cuocafujia = cuocafujia + h.Gongcaca;//里程超高差
                    h.Gongcacaleiji = cuocafujia; //本曲外（前）段之前累计超高不含本段
                    h.Sijicuokai = h.Cuokai + h.Gongcacaleiji;//单个竖曲本曲外（前）段；修后高差

                    juli = Math.Round(juli + guiding, 3);
                                               
                }

                // zongsd is the rounded rise across the whole middle phase, and zongSuoduanzifu
                // then holds the total at the end of the exit phase, gensu1 plus zongsd plus
                // gensu2.
                zongsd = zongsd + Convert.ToInt32(1500 * YL / R);//进圆曲终点
                shijishuju = shijishuju + zongsd;//深竖曲半缓和距离
                zongSuoduanzifu = Convert.ToInt32(zongsd + gensu1 + gensu2);//深竖曲实际圆曲长 


                Suoduanzifu = "1500÷(2×" + R + "×" + L2 + ")";
                h = hangji[paixuhao];
                paixuhao++;

                // From here shijishuju is the end total, and the exit rows subtract from it.
                shijishuju = zongSuoduanzifu;
                // With L2 of 0 there is no exit phase: the row reports the distance past YL and
                // takes the end total unchanged.
                if(L2==0)
                {
                    qzlian = 0;                                
                    juli = juli - YL;//出园曲终点里程，从进直线开始计算
                    h.Juli = juliteshu + "+" + guiding + "-" + Math.Round(YL,3) + "=" + (juliteshu = Math.Round(juli, 3));
                    chazhi = zongSuoduanzifu;
                    h.Zongsuoduan =zongSuoduanzifu+"";
                    h.Jisi = "进直线" + juliteshu + "m";
                }
                else
                {
                    // Mirror of cuoka for the exit: the end total minus qzlian times L2 squared
                    // equals gensu1 plus zongsd, up to rounding.
                    qzlian = 1500 / (2 * R * L2);//出口缓和
                    juli = juli - YL;//出园曲终点里程，从进直线开始计算
                    // juliteshu becomes the distance still left before L2, so the exit values grow
                    // toward the end total as it shrinks to 0.
                    h.Juli = L2 + "-(" + juliteshu + "+" + guiding + "-" + Math.Round(YL,3) + ")=" + (juliteshu = Math.Round(L2 - juli, 3));
                    chazhi= Convert.ToInt32(shijishuju-Math.Pow(juliteshu,2) * qzlian);//出口缓和
                    h.Zongsuoduan = zongSuoduanzifu + "-" + Suoduanzifu + "×" + juliteshu + "²=" + chazhi;
                    h.Jisi = "进缓和" + Math.Round(L2 - juliteshu, 3) + "m";
                }

            

                
                    //判断深竖曲

                if (h.Isfousuoduan = (chazhi-sijisuoduan) > shuzupaixuhao)
                    {
                        // The turning row goes through the same bucket test and running sum as
                        // every other row.
                        sijisuoduan = sijisuoduan + suoduanliang;//本段竖曲起始里程
                    }
                    h.Sijisuoduan = sijisuoduan;
                    h.Cuokai = chazhi - h.Sijisuoduan;//添加竖曲后超高差（相邻线路换算后差值）
                    cuocafujia = cuocafujia + h.Gongcaca;//里程超高差
                    h.Gongcacaleiji = cuocafujia; //本曲外（前）段之前累计超高不含本段
                    h.Sijicuokai = h.Cuokai + h.Gongcacaleiji;//单个竖曲本曲外（前）段；修后高差

                // The exit loop rounds juli after each step as the entry and circle loops do, so
                // drift cannot add a row past the end of L2.
                juli = Math.Round(juli + guiding, 3);
                // With L2 of 0 this loop needs juli below 0, so after a positive step it adds no
                // rows.
                while (juli < L2)
                {
                    h = hangji[paixuhao];
                    paixuhao++;
                    
                    // The printed form is old remaining minus step, while the stored value is
                    // recomputed from juli, so rounding can make the two differ slightly.
                    h.Juli = juliteshu + "-" + guiding + "=" + (juliteshu = Math.Round(L2 - juli, 3));
                    chazhi = Convert.ToInt32(shijishuju - Math.Pow(juliteshu, 2) * qzlian);
                    h.Zongsuoduan=zongSuoduanzifu+"-"+Suoduanzifu+"×"+juliteshu+"²="+chazhi;

                    if (h.Isfousuoduan = (chazhi - sijisuoduan) > shuzupaixuhao)
                    {
                        sijisuoduan = sijisuoduan + suoduanliang;//本段竖曲起始里程
                    }
                    h.Sijisuoduan = sijisuoduan;
                    h.Cuokai = chazhi - h.Sijisuoduan;//添加竖曲后超高差（相邻线路换算后差值）
                    cuocafujia = cuocafujia + h.Gongcaca;//里程超高差
                    h.Gongcacaleiji = cuocafujia; //本曲外（前）段之前累计超高不含本段
                    h.Sijicuokai = h.Cuokai + h.Gongcacaleiji;//单个竖曲本曲外（前）段；修后高差

                    juli = Math.Round(juli + guiding, 3);
                }

                //创造线路用
                Gensu =(int)Math.Round(Convert.ToDouble(zongSuoduanzifu)/ Convert.ToDouble(suoduanliang),0, MidpointRounding.ToEven);//设定纵坡后坡长标准为最小缓和长度或坡高差竖曲个数
            }
            else//单计算不编辑缓
            {                            
                //进深竖曲
                if (juli >= L1)//进入长度大于缓和曲线长

                {
                    shenke = true;//深竖曲
                }
                else
                {
                    shenke = false;
                }
                while (juli < L1)//进入缓和曲线 相邻线路重叠
                {                    
                       

                        // In this mode each step appends a fresh row and numbers it by position,
                        // starting from 1.
                        hangji.Add(new Suoduanguipeizihang());//自动导入竖曲配置线实体类

                        h = hangji[paixuhao];

                        paixuhao++;
                    h.Bianhao = paixuhao;

                    if (youwuhuanhe == false)
                    {
                        h.Juli = juliteshu + "+" + guiding + "=" + (juliteshu = Math.Round(juli, 3));
                    }
                    else
                    {
                        h.Juli = juliteshu.ToString();
                        youwuhuanhe = false;
                    }

                    zongSuoduanzifu = Convert.ToInt32(cuoka * juliteshu * juliteshu);//楚变竖曲中心切线夹角改写成二次项系数
                    h.Zongsuoduan = Suoduanzifu + "×" + juliteshu + "²=" + zongSuoduanzifu;

                    if (h.Isfousuoduan = (zongSuoduanzifu - sijisuoduan) > shuzupaixuhao)
                    {
                        sijisuoduan = sijisuoduan + suoduanliang;//本段竖曲起始里程
                    }
                    h.Sijisuoduan = sijisuoduan;
                    h.Cuokai = zongSuoduanzifu - h.Sijisuoduan;//添加竖曲后超高差（相邻线路换算后差值）
                    cuocafujia = cuocafujia + h.Gongcaca;//里程超高差
                    h.Gongcacaleiji = cuocafujia; //本曲外（前）段之前累计超高不含本段
                    h.Sijicuokai = h.Cuokai + h.Gongcacaleiji;//单个竖曲本曲外（前）段；修后高差

                    if (h.Bianhao == 1)
                    {
                        h.Jisi = "进缓和" + juliteshu + "m";
                    }


                    juli = Math.Round(juli + guiding, 3);
                }

                //判断深竖曲变坡为整数
                {
                    // The turning row between the entry and middle phases is always appended, even
                    // when the entry loop added none.
                    hangji.Add(new Suoduanguipeizihang());//自动导入竖曲配置线实体类

                    h = hangji[paixuhao];

                    paixuhao++;
                    h.Bianhao = paixuhao;

                    if (shenke == false)
                    {
                        h.Juli = juliteshu + "+" + guiding + "-" + L1 + "=" + (juliteshu = Math.Round(juli - L1, 3));//缓和变园曲前缓和结束只可能与园曲后面沉降处合并所以不来该面
                    }
                    else
                    {
                        h.Juli = juliteshu + "-" + L1 + "=" + (juliteshu = Math.Round(juliteshu - L1, 3));
                    }

                    zongSuoduanzifu = Convert.ToInt32(gensu1 + 1500 * juliteshu / R);
                    h.Zongsuoduan = gensu1 + "+1500×" + juliteshu + "÷" + R + "=" + zongSuoduanzifu;
                    h.Jisi = "进园曲" + juliteshu + "m";
                    //判断是否生成竖曲
                    if (h.Isfousuoduan = (zongSuoduanzifu - sijisuoduan) > shuzupaixuhao)
                    {
                        sijisuoduan = sijisuoduan + suoduanliang;//本段竖曲起始里程
                    }
                    h.Sijisuoduan = sijisuoduan;
                    h.Cuokai = zongSuoduanzifu - h.Sijisuoduan;//添加竖曲后超高差（相邻线路换算后差值）
                    cuocafujia = cuocafujia + h.Gongcaca;//里程超高差
                    h.Gongcacaleiji = cuocafujia; //本曲外（前）段之前累计超高不含本段
                    h.Sijicuokai = h.Cuokai + h.Gongcacaleiji;//单个竖曲本曲外（前）段；修后高差

                    juli = juliteshu;
                    juli = Math.Round(juli + guiding, 3);
                }

                //进圆曲
                shijishuju = gensu1;
                zongsd = 0;
                while (juli < YL)
                {
                    // Rows for the middle phase are appended here; their count depends on YL and
                    // the step.
                    hangji.Add(new Suoduanguipeizihang());//自动导入竖曲配置线实体类

                    h = hangji[paixuhao];

                    paixuhao++;
                    h.Bianhao = paixuhao;

                    h.Juli = juliteshu + "+" + guiding + "=" + (juliteshu = Math.Round(juli, 3));
                    zongSuoduanzifu = Convert.ToInt32(shijishuju + 1500 * juliteshu / R);
                    h.Zongsuoduan = gensu1 + "+1500×" + juliteshu + "÷" + R + "=" + zongSuoduanzifu;

                    if (h.Isfousuoduan = (zongSuoduanzifu - sijisuoduan) > shuzupaixuhao)
                    {
                        sijisuoduan = sijisuoduan + suoduanliang;//本段竖曲起始里程
                    }
                    h.Sijisuoduan = sijisuoduan;
                    h.Cuokai = zongSuoduanzifu - h.Sijisuoduan;//添加竖曲后超高差（相邻线路换算后差值）
                    cuocafujia = cuocafujia + h.Gongcaca;//里程超高差
                    h.Gongcacaleiji = cuocafujia; //本曲外（前）段之前累计超高不含本段
                    h.Sijicuokai = h.Cuokai + h.Gongcacaleiji;//单个竖曲本曲外（前）段；修后高差

                    juli = Math.Round(juli + guiding, 3);

                }

                zongsd = zongsd + Convert.ToInt32(1500 * YL / R);//进圆曲终点
                shijishuju = shijishuju + zongsd;//深竖曲半缓和距离
                zongSuoduanzifu = Convert.ToInt32(zongsd + gensu1 + gensu2);//深竖曲实际圆曲长                                                             

                Suoduanzifu = "1500÷(2×" + R + "×" + L2 + ")";

                // The turning row after the middle phase is appended before the L2 branch fills
                // it.
                hangji.Add(new Suoduanguipeizihang());//自动导入竖曲配置线实体类

                h = hangji[paixuhao];

                paixuhao++;
                h.Bianhao = paixuhao;

                shijishuju = zongSuoduanzifu;
                if(L2==0)
                {
                    qzlian = 0;                                


                    juli = juli - YL;//出园曲终点里程，从进直线开始计算
                    h.Juli = juliteshu + "+" + guiding + "-" + Math.Round(YL, 3) + "=" + (juliteshu = Math.Round(juli, 3));
                    chazhi = zongSuoduanzifu;
       
                    h.Zongsuoduan = zongSuoduanzifu + "";
                    h.Jisi = "进直线" + juliteshu + "m";

                }
                else
                {
                    qzlian = 1500 / (2 * R * L2);//出口缓和


                    juli = juli - YL;//出园曲终点里程，从进直线开始计算
                    h.Juli = L2 + "-(" + juliteshu + "+" + guiding + "-" + Math.Round(YL, 3) + ")=" + (juliteshu = Math.Round(L2 - juli, 3));
                    chazhi = Convert.ToInt32(shijishuju - Math.Pow(juliteshu, 2)*qzlian);//出口缓和
                    h.Zongsuoduan = zongSuoduanzifu + "-" + Suoduanzifu + "×" + juliteshu + "²=" + chazhi;
                    h.Jisi = "进缓和" + Math.Round(L2 - juliteshu, 3) + "m";

                }

                //判断深竖曲

                if (h.Isfousuoduan = (chazhi - sijisuoduan) > shuzupaixuhao)
                {
                    sijisuoduan = sijisuoduan + suoduanliang;//本段竖曲起始里程
                }
                h.Sijisuoduan = sijisuoduan;
                h.Cuokai = chazhi - h.Sijisuoduan;//添加竖曲后超高差（相邻线路换算后差值）
                cuocafujia = cuocafujia + h.Gongcaca;//里程超高差
                h.Gongcacaleiji = cuocafujia; //本曲外（前）段之前累计超高不含本段
                h.Sijicuokai = h.Cuokai + h.Gongcacaleiji;//单个竖曲本曲外（前）段；修后高差

                juli = Math.Round(juli + guiding, 3);
                while (juli < L2)
                {
                    // Exit rows are appended until the distance reaches L2.
                    hangji.Add(new Suoduanguipeizihang());//自动导入竖曲配置线实体类

                    h = hangji[paixuhao];

                    paixuhao++;
                    h.Bianhao = paixuhao;

                    h.Juli = juliteshu + "-" + guiding + "=" + (juliteshu = Math.Round(L2 - juli, 3));
                    chazhi = Convert.ToInt32(shijishuju - Math.Pow(juliteshu, 2) * qzlian);
                    h.Zongsuoduan = zongSuoduanzifu + "-" + Suoduanzifu + "×" + juliteshu + "²=" + chazhi;

                    if (h.Isfousuoduan = (chazhi - sijisuoduan) > shuzupaixuhao)
                    {
                        sijisuoduan = sijisuoduan + suoduanliang;//本段竖曲起始里程
                    }
                    h.Sijisuoduan = sijisuoduan;
                    h.Cuokai = chazhi - h.Sijisuoduan;//添加竖曲后超高差（相邻线路换算后差值）
                    cuocafujia = cuocafujia + h.Gongcaca;//里程超高差
                    h.Gongcacaleiji = cuocafujia; //本曲外（前）段之前累计超高不含本段
                    h.Sijicuokai = h.Cuokai + h.Gongcacaleiji;//单个竖曲本曲外（前）段；修后高差

                    juli = Math.Round(juli + guiding, 3);
                }

                //创造线路用
                Gensu = (int)Math.Round(Convert.ToDouble(zongSuoduanzifu) / Convert.ToDouble(suoduanliang), 0, MidpointRounding.ToEven);//设定纵坡后坡长标准为最小缓和长度或坡高差竖曲个数
            }
            // Marks the calculation as done before the rows are stamped and the title is set.
            jisuan = 1;

            if (jisuan==1)
            {                           
                // Every row receives the suoduanliang of the option chosen from the list filtered
                // by the radius, the one the calculation above used.
                foreach (Suoduanguipeizihang tp in hangji)
                {
                    tp.Sijixiangcuo = suoduanguicangzu[suoduancangsuoyin].Suoduanliang;//以半径计算坡段连接

                }
            }
            // suoming is written through the field, so no Suoming notification is raised from this
            // method.
            suoming = jisuan == 1 ? "计算成功" : "计算失败";
        }
        /// <summary>
        /// 竖曲根据输入半径，更新下拉列表
        /// </summary>
        internal void Setsuoduanguicangzu()
        {
            // R in [200, 250) gives one option; any other R below 500, including below 200, gives
            // entries 1 and 5; [500, 1000) gives 0 and 4; 1000 and above gives 0 and 3.
            if (R >= 200 && R < 250)
            {
                suoduanguicangzu.Clear();
                suoduanguicangzu.Add(Ganggui.Suoduanguizu[2]);  
            }
            else if(R<500)
            {
                suoduanguicangzu.Clear();
                suoduanguicangzu.Add(Ganggui.Suoduanguizu[1]);
                suoduanguicangzu.Add(Ganggui.Suoduanguizu[5]);
            }
            else if(R<1000)
            {
                suoduanguicangzu.Clear();
                suoduanguicangzu.Add(Ganggui.Suoduanguizu[0]);
                suoduanguicangzu.Add(Ganggui.Suoduanguizu[4]);
            }
            else if (R >= 1000)
            {
                suoduanguicangzu.Clear();
                suoduanguicangzu.Add(Ganggui.Suoduanguizu[0]);
                suoduanguicangzu.Add(Ganggui.Suoduanguizu[3]);
            }
        }
        /***基础程序和繁衍程序 基础程序new，繁衍程序clone关系需要查得很清楚 */
        public Lys.Jiekou.ILyxiangmu Getluyingxiangmu()
        {
            // Returns a new SuoduanguipeiziC filled from this instance through Setsuju.
            SuoduanguipeiziC ret = new SuoduanguipeiziC();
            ret.Setsuju(this);
            return ret;
        }

        public override object Get()//克隆模式，
        {
            // MemberwiseClone copies every field, so the two lists are replaced next; without that
            // both objects would share and change the same collections.
            Suoduanguipeizi ret = (Suoduanguipeizi)MemberwiseClone();
            ret.suoduanguicangzu = new ObservableCollection<Suoduangui>();//将每个列表都复制（竖曲功能已经放在线路元素中并永久立存于内存，不用特别建列表）
            foreach (Suoduangui x in suoduanguicangzu)
            {
                // The option list gets new collection storage but keeps the same Suoduangui
                // objects.
                ret.suoduanguicangzu.Add(x);
            }
            ret.hangji = new ObservableCollection<Suoduanguipeizihang>();//将每个列表都复制（竖曲功能已经放在线路元素中并永久立存于内存，不用特别建列表）
            foreach (Suoduanguipeizihang x in hangji)
            {
                // Rows are copied through their own Get, so editing a cloned row leaves the source
                // row alone.
                ret.hangji.Add((Suoduanguipeizihang)x.Get());
            }


            return ret;
        }
        /// <summary>
        ///     将本实体类数据写入字段流
        /// </summary>
        /// <param name="w"></param>
        public override void Xulie(Writer w)
        {
            // The order written here must match the order read in Fanxulie exactly; biaozuencang
            // is not written because it is derived from the option list.
            w.Write(laiyuan);
            base.Xulie(w);
            w.Write(suoduancangsuoyin);
            w.Write(jinrucang);
            w.Write(guifeng);
            w.Write(gensu);
            // The count goes ahead of the rows so the reader knows how many row records follow.
            w.Write(hangji.Count);
            for (int i = 0; i < hangji.Count; i++)//存储竖曲配置
            {              
                hangji[i].Xulie(w);
            }
            w.Write(suoming);
            w.Write(jisuan);
            w.Write(bjz);
        }

        /// <summary>
        ///     从字段流中读取数据以生成本实体类
        /// </summary>
        /// <param name="r">字段流读取类</param>
        public override void Fanxulie(Reader r)
        {
            // The reads follow the write order in Xulie; the fields are set directly, without
            // Huanyuan calls or change notifications.
            laiyuan = r.ReadInt32();
            base.Fanxulie(r);

            suoduancangsuoyin = r.ReadInt32();
            jinrucang = r.ReadDouble();
            guifeng = r.ReadDouble();
            gensu = r.ReadInt32();
            // The option list is rebuilt from the R value in effect after the base data is read,
            // and the stored index then selects from it; an index beyond that list throws.
            Setsuoduanguicangzu();
            String zuixiaobanjing = suoduanguicangzu[suoduancangsuoyin].Mingceng;
            String[] zuixiaobanjingshuzu = zuixiaobanjing.Split('-');
            // Goes through the property, so a derived value below Ganggui.Zuixiaogangguicang
            // leaves the previous biaozuencang in place.
            Biaozuencang = double.Parse(zuixiaobanjingshuzu[0]);
            int n = r.ReadInt32();
            // Existing rows are discarded before loading, so loading into a used object does not
            // append to old rows.
            hangji.Clear();
            for (int i = 0; i < n; i++)
            {
                Suoduanguipeizihang jt = new Suoduanguipeizihang();
                jt.Fanxulie(r);
                // Each loaded row is numbered by its position, from 1, replacing any Bianhao the
                // row itself read.
                jt.Bianhao = i + 1;
                hangji.Add(jt);
            }
            // These three come after the rows, so a stream with a wrong row count misreads them.
            suoming = r.ReadString();
            jisuan =r.ReadInt32(); 
            bjz =r.ReadString();
        }
    }
}

/*
 * Reads, shows and writes a fixed set of ten columns per numbered record held in a rulesdata
 * image, and applies bulk edits to chosen records. Static tables give each column a block, an
 * offset and arguments for rulesdata (learnedskillsset, blockset) and a storage slot in the record
 * (learnedskillset). A learnedskill fills its double and string slots through readdata in getdata
 * and writes them back through writedata in setdata. Its indexer turns slots into display text:
 * item columns go through showskill, and each modify-value column goes through showvalue together
 * with the item code in the column before it. selectitem opens an edit dialog, copies each changed
 * slot into every selected record and then asks each record to refresh.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace welnolor
{
    /// <summary>
    /// Static tables that say where each column lives and how its value is shown, plus the two
    /// display helpers used by the learnedskill indexer.
    /// </summary>
    public class learnedskills
    {
        /// <summary>
        /// Holds one row per column, read by getdata and setdata. Column 0 picks a blockset row,
        /// column 1 is an offset inside the record, and columns 2–5 and 7 are passed on to readdata
        /// and writedata. Address = offset + block base + block stride × record number. For record
        /// 3, row 3 gives 2 + 0x19a000 + 0x10 × 3 = 0x19a032. Rows 2–9 share block 11, with offsets
        /// 0 to 0x0e in steps of 2, which fills that block's stride of 0x10.
        /// </summary>
        public static int[,] learnedskillsset ={
                                            { 12, 0, 4, 0, 0x00, 0, 0x00, 0x22 }, 
                                            { 13, 0, 0x40, 0, 0x00, 0, 0x00, 0x22 }, 
                                            { 11, 0, 0x00, 0x7f, 0x00, 0x7f,0x00, 0x0f },
                                            { 11, 0x02, 0, 0xffff, 0x00,0xffff, 0x00,0x00 },
                                            { 11, 0x04, 0, 0x7f,0x00,0x7f, 0x00,0x0f },
                                            { 11, 0x06, 0, 0xffff, 0x00,0xffff, 0x00,0x00 },
                                            { 11, 0x08, 0, 0x7f,0x00,0x7f, 0x00,0x0f },
                                            { 11, 0x0a, 0, 0xffff, 0x00,0xffff, 0x00,0x00 },
                                            { 11, 0x0c, 0, 0x7f,0x00,0x7f, 0x00,0x0f },
                                            { 11, 0x0e, 0, 0xffff, 0x00,0xffff, 0x00,0x00 }
     };

        /// <summary>
        /// Column headers, in the same row order as learnedskillsset and learnedskillset. The
        /// indexer finds item and modify-value columns by matching these exact texts, and it relies
        /// on each modify-value header coming straight after its item header.
        /// </summary>
        public static string[] learnedskillsname = { "名称", "说明" , "1x特技项" , "1x修改值" , "2x特技项" , "2x修改值" , "3x特技项" , "3x修改值" , "4x特技项" , "4x修改值" };

        /// <summary>
        /// Holds {kind, slot} for each column. Kind 2 stores into str, kind 1 into boo and kind 0
        /// into dou, and slot is the index in that array. Columns 0–1 map to str[0] and str[1], and
        /// columns 2–9 map to dou[0]–dou[7]. The indexer and setdata pick the array by this kind,
        /// while getdata picks it by the type readdata reports, so the two must agree for a value
        /// to survive a read and write.
        /// </summary>
        public static int[,] learnedskillset = { {2,0},{2,1},{0,0},{0,1},{0,2},{0,3},{0,4},{0,5},{0,6},{0,7} };

        /// <summary>
        /// Effect names, one per row of learnedskillskillset and in the same order (86 each).
        /// showskill and showvalue find a row by code and use its index here. showvalue also picks
        /// its special formats by matching these exact texts, so changing an entry changes how its
        /// value is shown.
        /// </summary>
        public static  string[] learnedskillskillname = { "无","统率" ,"武力" ,"智力" ,"战斗力" ,"攻击" ,"防御" ,"机动" ,"破坏" ,"视野" ,
                                                        "射程" ,"混乱率" ,"静止率" ,"强制兵种" ,"强制系统" ,"兵击增加等级" ,"统判定" ,
                                                        "武判定" ,"智判定" ,"挑衅静止时间" ,"战法挑衅抵抗率" ,"减0.1气率" ,"强制特攻" ,
                                                        "战法混乱免疫率" ,"战法混乱最低时间" ,"伏兵混乱免疫率" ,"伏兵混乱最低时间 " ,"战法范围增加" ,
                                                        "特攻最低伤害" ,"特攻溅射伤害百分比" ,"特攻混乱率" ,"特攻致伤率" ,"普攻最低伤害" ,
                                                        "普攻溅射伤害百分比" ,"普攻混乱率" ,"普攻致伤率" ,"战法最低伤害" ,"战法致伤率" ,"捕缚率" ,
                                                        "致伤捕缚等" ,"教师特攻增加类" ,"教师特攻增加率" ,"教师普攻增加类" ,"教师普攻增加率" ,
                                                        "教师战法增加类" ,"教师战法增加率" ,"教师混乱挑衅增加类" ,"教师混乱挑衅增加率" ,
                                                        "连锁概率" ,"伏兵率" ,"战法混乱时间抵抗率" ,"伏兵混乱时间抵抗率" ,
                                                        "后摇增加比率" ,"自动战法号" ,"特攻间隔百分比" ,"连击间隔倍数" ,"特攻伤害增加百分比" ,
                                                        "普攻伤害百分比" ,"战法伤害百分比" ,"特攻防御百分比" ,"普攻防御百分比" ,
                                                        "战法防御百分比" ,"采配上升0.1率" ,"战法混乱时间增加率" ,"伏兵混乱时间增加率" ,
                                                        "后摇减少百分比" ,"特攻间隔减少百分比" ,"普攻自动战法概率" ,"特攻自动战法概率" ,
                                                        "前摇百分比" ,"教师上限增加" ,"暴击上限增加" ,"吸血率" ,"战法触发延时阶段号" ,
                                                        "伤害反弹率" ,"特攻溅射范围" ,"普攻溅射范围" ,"特攻减3气率" ,"普攻减1气率" ,
                                                        "战法减5气率" ,"普攻对己延时" ,"普攻对敌延时" ,"特攻对己延时" ,"特攻对敌延时" ,"战法对己延时" ,"战法对敌延时"
                                                       };

        /// <summary>
        /// Each row describes one effect. Column 0 is the item code matched by showskill and
        /// showvalue. Column 1 is the raw width: 0 keeps the low byte, 1 keeps the low 16 bits, and
        /// 2 keeps the low 16 bits as signed. Column 2 is the scale kind applied afterwards. Codes
        /// are not contiguous: 62 is followed by 68, and from 0x70 they step by one.
        /// </summary>
        public static int[,] learnedskillskillset ={  {0,0,0,0,0},
                                                      {4,2,4,-4095,4095},
                                                      {6,2,4,-4095,4095},
                                                      {8,2,4,-4095,4095},
                                                      {10,2,4,-4095,4095},
                                                      {12,2,4,-4095,4095},
                                                      {14,2,4,-4095,4095},
                                                      {16,2,4,-4095,4095},
                                                      {18,2,4,-4095,4095},
                                                      {20,2,4,-4095,4095},
                                                      {22,2,4,-4095,4095},
                                                      {24,1,5,0,100},
                                                      {26,1,5,0,100},
                                                      {28,0,23,0,17},
                                                      {29,0,24,0,2},
                                                      {30,0,0,0,2},
                                                      {31,0,0,0,0xff},
                                                      {32,0,0,0,0xff},
                                                      {33,0,0,0,0xff},
                                                      {34,0,0,0,0xff},
                                                      {35,0,2,0,100},
                                                      {36,0,2,0,100},
                                                      {37,0,25,0,7},
                                                      {38,0,2,0,100},
                                                      {39,0,2,0,0xff},
                                                      {40,0,2,0,100},
                                                      {41,0,2,0,0xff},
                                                      {42,0,6,0,0x1fe0},
                                                      {43,0,7,0,0x7f80 },
                                                      {44,0,0,0,0xff},
                                                      {45,0,2,0,100},
                                                      {46,0,2,0,100},
                                                      {47,0,6,0,0x1fe0},
                                                      {48,0,0,0,0xff},
                                                      {49,0,2,0,100},
                                                      {50,0,2,0,100},
                                                      {51,0,7,0,0x7f80 },
                                                      {52,0,2,0,100},
                                                      {53,0,2,0,100},
                                                      {54,0,0,0,0xff},
                                                      {55,0,28,0,3},
                                                      {56,0,2,0,100},
                                                      {57,0,28,0,3},
                                                      {58,0,2,0,100},
                                                      {59,0,28,0,3},
                                                      {60,0,2,0,100},
                                                      {61,0,28,0,3},
                                                      {62,0,2,0,100},
                                                      {68,1,5,0,100},
                                                      {70,1,5,0,100},
                                                      {72,1,5,0,100},
                                                      {74,1,5,0,100},
                                                      {76,1,0,0,0x7530},
                                                      {78,1,0,0,0x1fff},
                                                      {80,1,8,0,200},
                                                      {82,1,9,0,120},
                                                      {84,1,10,0,2000},
                                                      {86,1,10,0,2000},
                                                      {88,1,10,0,2000},
                                                      {90,1,11,0,100},
                                                      {92,1,11,0,100},
                                                      {94,1,11,0,100},
                                                      {96,1,5,0,100},
                                                      {98,1,0,0,0x7530},
                                                      {100,1,0,0,0x7530},
                                                      {102,1,5,0,100},
                                                      {104,1,12,0,100},
                                                      {106,1,5,0,100},
                                                      {108,1,5,0,100},
                                                      {110,1,13,0,0x7530},
                                                      {0x70,0,0,0,0xff},
                                                      {0x71,0,7,0,0x7f80 },
                                                      {0x72,0,0,0,0xff},
                                                      {0x73,0,0,0,0x1f},
                                                      {0x74,0,0,0,0xff},
                                                      {0x75,0,14,0,0x18e7},
                                                      {0x76,0,14,0,0x18e7},
                                                      {0x77,0,2,0,100},
                                                      {0x78,0,2,0,100},
                                                      {0x79,0,2,0,100},
                                                      {0x7a,0,0,0,0xff},
                                                      {0x7b,0,0,0,0xff},
                                                      {0x7c,0,0,0,0xff},
                                                      {0x7d,0,0,0,0xff},
                                                      {0x7e,0,0,0,0xff},
                                                      {0x7f,0,0,0,0xff}
                                                       };

        /// <summary>
        /// Picked by the low two bits of the decoded value for the four effects that showvalue maps
        /// to these names.
        /// </summary>
        public static  string[] attributes = {"统" ,"武" ,"智" ,"政" };
        /// <summary>
        /// Indexed by the value of effect code 28, which scale kind 23 keeps in 0..17, matching
        /// these 18 entries.
        /// </summary>
        public static  string[] arms = { "战士" ,"骑士" ,"射手" ,"冲车" ,"投石" ,"剑士" ,"圣骑" ,"狙击手" ,"勇者" ,"龙骑" ,"机甲" ,"火枪手" ,"乐队" ,"冰甲" ,"战车" ,"驯兽师" ,"装甲" ,"魔女" };
        /// <summary>
        /// Indexed by the value of effect code 29, which scale kind 24 keeps in 0..2.
        /// </summary>
        public static  string[] syss = { "战士" ,"骑士" ,"射手" };
        /// <summary>
        /// Indexed by the value of effect code 37, which scale kind 25 masks to 0..7, one value per
        /// entry.
        /// </summary>
        public static  string[] attaract = { "奋迅" ,"突击" ,"猛射" ,"爆射" ,"毒射" ,"乱突" ,"突进" ,"三连射" };


        /// <summary>
        /// Holds {base address, stride per record} for each block. learnedskillsset refers only to
        /// rows 11, 12 and 13. For example, record 2 in block 13 starts at 0x19a3e8 + 0x40 × 2 =
        /// 0x19a468.
        /// </summary>
        public static  int[,] blockset ={      {0x125a00,0xa8},//0
                                               {0x146ab0,0x10},//1
                                               {0x192c80,0x08},//2
                                               {0x6300,0x0300},//3
                                               {0x6400,0x0300},//4
                                               {0x6500,0x0300},//5
                                               {0x0,0x04},//6
                                                {0x148000,0x04},//7
                                                {0x14c650,0x40},//8
                                                {0x194020,0x10},//9
                                                {0x145400,0x10},//10
                                                {0x19a000,0x10},//11
                                                {0x19a320,0x04},//12
                                                {0x19a3e8,0x40},//13
                                                {0x19b450,0x08},//14
                                                {0x193e80,0x10},//15
                                                {0x193f00,0x10},//16
                                                {0x19b068,0x08},//17
                                                {0x193c80,0x04}//18



     };

        /// <summary>
        /// Number of columns. getdata and setdata loop this many times and the indexer returns null
        /// at or beyond it, so it must not exceed the rows of learnedskillsset, learnedskillset or
        /// learnedskillsname.
        /// </summary>
        public static  int totalnum = 10;


        /// <summary>
        /// Sizes of the dou, boo and str arrays each record allocates. Every slot in
        /// learnedskillset must be below the size for its kind, and with boolnum at 0 no column may
        /// use kind 1.
        /// </summary>
        public static  int doublenum = 8;
        public static  int boolnum = 0;
        public static  int stringnum = 2;

        /// <summary>
        /// Display text of an item code: its effect name. lastskills shows its item columns
        /// through it too.
        /// </summary>
        public static string showskill(double code)
        {
            // Runs a linear search of column 0. The double code must equal the integer exactly, so
            // a fractional code never matches. Code 0x70, for example, stops at row 70 and returns
            // that row's name.
            int i = 0;
            for (; i < learnedskillskillset.GetLength(0) ; i++)
            {
                if (code == learnedskillskillset[i, 0])
                {
                    break;
                }
            }
            // A code with no matching row gives empty text rather than an error.
            if (i >= learnedskillskillset.GetLength(0)) return "";
            return learnedskillskillname[i];
        }

        /// <summary>
        /// Display text of a modify value, decoded by the effect of the item code before it.
        /// </summary>
        public static object showvalue(double code, double value)
        {
            // Looks up the effect of the item code. An unknown effect shows empty text.
            int j = 0;
            for (; j < learnedskillskillset.GetLength(0); j++)
            {
                if (code == learnedskillskillset[j, 0])
                {
                    break;
                }
            }
            // j reaches the row count only when the loop ran to the end without a match.
            if (j == learnedskillskillset.GetLength(0)) return "";
            double per;
            // Cuts the stored double down to the effect's raw width. Convert.ToInt32 first rounds
            // to the nearest integer, then the mask keeps the low 8 or 16 bits. A width value not
            // listed gives 0.
            switch (learnedskillskillset[j, 1])
            {
                case 0:
                    per = (double)(Convert.ToInt32(value) & 0xff);
                    break;
                case 1:
                    per = (double)(Convert.ToInt32(value) & 0xffff);
                    break;
                case 2:
                    // Sign-extends 16 bits by shifting the low half to the top of the int and back
                    // with an arithmetic shift. For example, 0xFFF8 becomes -8, and with scale
                    // kind 4 (the rows for codes 4 to 22) it shows as -1.
                    int ii=( Convert.ToInt32(value) & 0xffff);
                    ii <<= (32 - 16);
                    ii >>= (32 - 16);
                    per = Convert.ToDouble(ii);
                    break;
                default:
                    per = 0;
                    break;
            }
            // Turns the raw number into the shown number. Kinds 2–5, 8, 10–12 and 29 divide; 6, 7
            // and 14 multiply; 9 and 13 subtract from a base; 22 subtracts one; 26 and 27 negate;
            // and 23–25 and 28 keep a few low bits. Kinds not listed, such as 0, leave the value
            // as it is. For example, code 24 stores 16 bits with kind 5, so raw 250 shows as 2.5.
            switch (learnedskillskillset[j, 2])
            {
                case 2:
                    per /= 2;
                    break;
                case 3:
                    per /= 4;
                    break;
                case 4:
                    per /= 8;
                    break;
                case 5:
                    per /= 100;
                    break;
                case 6:
                    per *= 32;
                    break;
                case 7:
                    per *= 128;
                    break;
                case 8:
                    per /= 262.144;
                    break;
                case 9:
                    // Used by code 82: raw 0x1000 (4096) gives 120 − 4096/256 = 104.
                    per = 120 - per / 256.0;
                    break;
                case 10:
                    per /= 16.0;
                    break;
                case 11:
                    per /= 256.0;
                    break;
                case 12:
                    per /= 10.0;
                    break;
                case 13:
                    // Used by code 110: raw 1000 shows as 29000, and raw 0 shows as 30000.
                    per = 30000 - per;
                    break;
                case 14:
                    per *= 25.0;
                    break;
                case 22:
                    per--;
                    break;
                case 23:
                    // Keeps five bits and clamps the result to 17, the last index of arms, because
                    // the result is later used there as an index.
                    per = (double)(Convert.ToInt32(per) & 31);
                    if (per > 17) per = 17;
                    break;
                case 24:
                    // Keeps two bits and clamps 3 down to 2, the last index of syss.
                    per = (double)(Convert.ToInt32(per) & 3);
                    if (per > 2) per = 2;
                    break;
                case 25:
                    per = (double)(Convert.ToInt32(per) & 7);
                    if (per > 7) per = 7;
                    break;
                case 26:
                    per = -per;
                    break;
                case 27:
                    per = -per / 256;
                    break;
                case 28:
                    // Used by the four effects that map to attributes, which then always receive
                    // an index from 0 to 3.
                    per = (double)(Convert.ToInt32(per) & 3);
                    break;
                case 29:
                    per /= 8.0;
                    break;
                case 35:
                    // Maps letters to numbers: 'A'–'Y' give 0–24 and 'a'–'y' give 25–49. Any other
                    // value, including 'Z', gives 50.
                    if (per > 'y' || per < 'A' || ( per<'a' && per > 'Y'))
                    {
                       per=50;
                    }
                    else
                    {
                         if (per >= 'a') per-=7;
                         per -= 'A';
                    }
                    break;
            }
            // The branches below choose a format by exact effect name, working on the value after
            // scaling. Names with no branch fall through to the plain number at the end. Entries
            // left null in ss add nothing when concatenated, so unset flags simply do not appear
            // in the text.
            if (learnedskillskillname[j] == "致伤捕缚等")
            {
                int i = Convert.ToInt32(per);
                string[] ss = new string[5];
                if ((i & 4) != 0) ss[0] = "|致伤无效|";
                if ((i & 8) != 0) ss[1] = "|捕缚无效|";
                // Bits 4–5 form a count from 1 to 3. For code 39 the value was already halved by
                // scale kind 2, and Convert.ToInt32 rounds it back to an integer before these bits
                // are tested.
                if ((i & 0x30) != 0) ss[2] = "|直接攻击体力" + Convert.ToString((i & 0x30) >> 4) + "|";
                if ((i & 0x40) != 0) ss[3] = "|体力下降无效|";
                if ((i & 0x80) != 0) ss[4] = "|自动归阵（hasBUG）|";
                return ss[0] + ss[1] + ss[2] + ss[3] + ss[4];
            }
            else if (learnedskillskillname[j] == "教师特攻增加类" || learnedskillskillname[j] == "教师普攻增加类" || learnedskillskillname[j] == "教师战法增加类" || learnedskillskillname[j] == "教师混乱挑衅增加类")
            {
                int i = Convert.ToInt32(per);
                // All four of these effects use scale kind 28, which already keeps two bits, so
                // the index stays within the four attributes.
                i&=3;
                return attributes[i];
            }
            else if (learnedskillskillname[j] == "自动战法号")
            {
                // The low 10 bits index MainWindow.mw.abilitysname, falling back to the number
                // when that name is empty. Bits 0x400, 0x800 and 0x1000 each add one of two flag
                // texts, and zero shows as empty text. For example, 0x0C05 shows ability 5 with
                // the 0x400 and 0x800 flags set and the 0x1000 flag clear.
                int i = Convert.ToInt32(per);
                string[] ss=new string[4];
                if (i != 0)
                {
                    if (MainWindow.mw.abilitysname[i & 0x3ff] == "") ss[0] = "|战法号" + Convert.ToString(i & 0x3ff) + "|";
                    else ss[0] = "|" + MainWindow.mw.abilitysname[i & 0x3ff] + "|";
                    if ((i & 0x400) != 0) ss[1] = "|有战法图|";
                    else ss[1] = "|无战法图|";
                    if ((i & 0x800) != 0) ss[2] = "|有信息条|";
                    else ss[2] = "|无信息条|";
                    if ((i & 0x1000) != 0) ss[3] = "|敌人发动|";
                    else ss[3] = "|自己发动|";
                }
                return ss[0] + ss[1] + ss[2] + ss[3];
            }
            else if (learnedskillskillname[j] == "战法触发延时阶段号")
            {
                int i = Convert.ToInt32(per);
                string[] ss = new string[5];

                // Each of the low five bits adds one stage label, so zero, or a value with none of
                // those bits set, shows empty text.
                if (i != 0)
                {
                    if ((i & 0x0001) != 0) ss[0] = "|原战法|";
                    if ((i & 0x0002) != 0) ss[1] = "|连锁1|";
                    if ((i & 0x0004) != 0) ss[2] = "|连锁2|";
                    if ((i & 0x0008) != 0) ss[3] = "|连锁3|";
                    if ((i & 0x0010) != 0) ss[4] = "|自动战法|";
                }
                return ss[0] + ss[1] + ss[2] + ss[3] + ss[4];
            }
            else if (learnedskillskillname[j] == "普攻对己延时")
            {
                // Each set bit k of the low byte adds lastskillsname[k], or k itself when that
                // name is empty. The five branches after this one use the same scheme at offsets
                // 8, 16, 24, 32 and 40, so lastskillsname needs at least 48 entries. For example,
                // value 5 shows entries 0 and 2 here, and under the branch for code 0x7b it would
                // show entries 8 and 10.
                int i = Convert.ToInt32(per);
                string[] ss = new string[8];
                if (i != 0)
                    for (int k = 0; k < 8; k++)
                        if ((i & (1 << k)) != 0)
                        {
                            if (MainWindow.mw.lastskillsname[k] != "") ss[k] = "|" + MainWindow.mw.lastskillsname[k] + "|";
                            else ss[k] = "|" + Convert.ToString(k) + "|";
                        }
                return ss[0] + ss[1] + ss[2] + ss[3] + ss[4] + ss[5] + ss[6] + ss[7];
            }
            else if (learnedskillskillname[j] == "普攻对敌延时")
            {
                int i = Convert.ToInt32(per);
                string[] ss = new string[8];

                if (i != 0)
                    for (int k = 0; k < 8; k++)
                        if ((i & (1 << k)) != 0)
                        {
                            if (MainWindow.mw.lastskillsname[k + 8] != "") ss[k] = "|" + MainWindow.mw.lastskillsname[k + 8] + "|";
                            else ss[k] = "|" + Convert.ToString(k + 8) + "|";
                        }
                return ss[0] + ss[1] + ss[2] + ss[3] + ss[4] + ss[5] + ss[6] + ss[7];
            }
            else if (learnedskillskillname[j] == "特攻对己延时")
            {
                int i = Convert.ToInt32(per);
                string[] ss = new string[8];

                if (i != 0)
                    for (int k = 0; k < 8; k++)
                        if ((i & (1 << k)) != 0)
                        {
                            if (MainWindow.mw.lastskillsname[k + 16] != "") ss[k] = "|" + MainWindow.mw.lastskillsname[k + 16] + "|";
                            else ss[k] = "|" + Convert.ToString(k + 16) + "|";
                        }
                return ss[0] + ss[1] + ss[2] + ss[3] + ss[4] + ss[5] + ss[6] + ss[7];
            }
            else if (learnedskillskillname[j] == "特攻对敌延时")
            {
                int i = Convert.ToInt32(per);
                string[] ss = new string[8];
                if (i != 0)
                    for (int k = 0; k < 8; k++)
                        if ((i & (1 << k)) != 0)
                        {
                            if (MainWindow.mw.lastskillsname[k + 24] != "") ss[k] = "|" + MainWindow.mw.lastskillsname[k + 24] + "|";
                            else ss[k] = "|" + Convert.ToString(k + 24) + "|";
                        }
                return ss[0] + ss[1] + ss[2] + ss[3] + ss[4] + ss[5] + ss[6] + ss[7];
            }
            else if (learnedskillskillname[j] == "战法对己延时")
            {
                int i = Convert.ToInt32(per);
                string[] ss = new string[8];
                if (i != 0)
                    for (int k = 0; k < 8; k++)
                        if ((i & (1 << k)) != 0)
                        {
                            if (MainWindow.mw.lastskillsname[k + 32] != "") ss[k] = "|" + MainWindow.mw.lastskillsname[k + 32] + "|";
                            else ss[k] = "|" + Convert.ToString(k + 32) + "|";
                        }
                return ss[0] + ss[1] + ss[2] + ss[3] + ss[4] + ss[5] + ss[6] + ss[7];
            }
            else if (learnedskillskillname[j] == "战法对敌延时")
            {
                int i = Convert.ToInt32(per);
                string[] ss = new string[8];

                if (i != 0)
                    for (int k = 0; k < 8; k++)
                        if ((i & (1 << k)) != 0)
                        {
                            if (MainWindow.mw.lastskillsname[k + 40] != "") ss[k] = "|" + MainWindow.mw.lastskillsname[k + 40] + "|";
                            else ss[k] = "|" + Convert.ToString(k + 40) + "|";
                        }
                return ss[0] + ss[1] + ss[2] + ss[3] + ss[4] + ss[5] + ss[6] + ss[7];
            }
            else if (learnedskillskillname[j] == "强制兵种")
            {
                // A decoded value past the end of the name table gives empty text instead of an
                // index error.
                if (per < arms.Length) return arms[(int)per];
                else return "";
            }
            else if (learnedskillskillname[j] == "强制系统")
            {
                if (per < syss.Length) return syss[(int)per];
                else return "";
            }
            else if (learnedskillskillname[j] == "强制特攻")
            {
                if (per < attaract.Length) return attaract[(int)per];
                else return "";
            }

            // Every other effect shows its scaled number, formatted by Convert.ToString with the
            // current culture.
            return Convert.ToString(per);
        }

        /// <summary>
        /// Represents one record: the ten column values read from rulesdata for record number num,
        /// stored by kind in dou, boo and str, and exposed as display text through the indexer.
        /// </summary>
        public class learnedskill : INotifyPropertyChanged
        {
            /// <summary>
            /// Sized from the static counts when the record is created, so those counts must
            /// already hold their final values before any record exists.
            /// </summary>
            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];

            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Notifies bindings of a change. selectitem passes an empty name, which by the
            /// INotifyPropertyChanged convention marks every property, the indexer included, as
            /// changed.
            /// </summary>
            public void RaisePropertyChanged(string PropertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
                }
            }
            public int _num;
            /// <summary>
            /// Setting num neither raises PropertyChanged nor reloads data; call getdata afterwards
            /// to read the new record.
            /// </summary>
            public int num
            {
                get
                {
                    return _num;
                }
                set
                {
                    _num = value;
                }
            }
            public string _name;
         
            /// <summary>
            /// Returns the display value for a column, or null at or beyond totalnum. Kind 1 shows
            /// a circle or a cross, kind 2 shows the stored string, and kind 0 depends on the
            /// header text below.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    if (index >= totalnum) return null;
                    switch (learnedskillset[index, 0])
                    {
                        case 1:
                            if (boo[learnedskillset[index, 1]] == true) return "○";
                            else return "×";
                        case 2:
                            return str[learnedskillset[index,1]];
                        default:
                            // Item columns show the effect name. Modify-value columns decode their
                            // value with the item code from the column just before them; for
                            // example, column 3 uses dou[0] as the code and dou[1] as the value.
                            // Any other numeric column shows the raw double.
                            if (learnedskillsname[index] == "1x特技项" || learnedskillsname[index] == "2x特技项" || learnedskillsname[index] == "3x特技项" || learnedskillsname[index] == "4x特技项")
                                return showskill(dou[learnedskillset[index, 1]]);
                            else if (learnedskillsname[index] == "1x修改值" || learnedskillsname[index] == "2x修改值" || learnedskillsname[index] == "3x修改值" || learnedskillsname[index] == "4x修改值")
                                return showvalue(dou[learnedskillset[index-1, 1]], dou[learnedskillset[index, 1]]);
                            else return dou[learnedskillset[index, 1]];
                    }

                }
            }
            /// <summary>
            /// num must be set before getdata runs, since every address is computed from it.
            /// </summary>
            public learnedskill(int nums, rulesdata _rulesdatas)
            {
                num = nums;
                getdata(_rulesdatas);
            }
            public void getdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < totalnum; i++)
                {
                 
                    // Uses the same address rule as setdata; the two must match for a write to
                    // land where the read came from.
                    int address = learnedskillsset[i, 1]
                    + blockset[learnedskillsset[i, 0], 0] + blockset[learnedskillsset[i, 0], 1] * num;
                    double dd;
                    bool? bb;
                    string str1;
                    int ytype;
                    // readdata fills one of the three outputs and reports in ytype which one holds
                    // the value.
                    _rulesdata.readdata(address, learnedskillsset[i, 2], learnedskillsset[i, 3], learnedskillsset[i, 4], learnedskillsset[i, 5], learnedskillsset[i, 7], out  dd, out bb, out str1,out ytype);
                    // The destination array follows ytype, while the slot still comes from
                    // learnedskillset. A ytype outside 0–2 leaves the slot unchanged.
                    switch (ytype)
                    {
                        case 0:
                            dou[learnedskillset[i, 1]] = dd;
                            break;
                        case 1:
                            boo[learnedskillset[i, 1]] = bb;
                            break;
                        case 2:
                            str[learnedskillset[i, 1]] = str1;
                            break;
                    }
                }
            }
            /// <summary>
            /// Writes each column back to the address getdata read from, taking the value from the
            /// array named by the column's kind.
            /// </summary>
            public void setdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < totalnum; i++)
                {
                    // Defaults for the outputs that this column's kind does not use, since
                    // writedata always receives all three.
                    double dd = 0;
                    bool? bb = false;
                    string str1 = "";

                    int address = learnedskillsset[i, 1]
                  + blockset[learnedskillsset[i, 0], 0] + blockset[learnedskillsset[i, 0], 1] * num;
                    
                    // A kind above 2 ends the whole loop with return, so no later column is
                    // written either.
                    if (learnedskillset[i, 0] > 2) return;
                    switch (learnedskillset[i, 0])
                    {
                        case 0:
                            dd = dou[learnedskillset[i, 1]];
                            break;
                        case 1:
                            bb = boo[learnedskillset[i, 1]];
                            break;
                        case 2:
                            str1 = str[learnedskillset[i, 1]];
                            break;
                    }
                    _rulesdata.writedata(address, learnedskillsset[i, 2], learnedskillsset[i, 3], learnedskillsset[i, 4], learnedskillsset[i, 5], learnedskillsset[i, 7], dd, bb, str1);
                }
            }
            
            }
    
        /// <summary>
        /// Holds the values of one edit session and pushes the changed ones into all selected
        /// records.
        /// </summary>
        public class selectitem
        {
            /// <summary>
            /// Buffers handed to the dialog. They keep the values applied last, so a slot counts as
            /// changed when it differs from the previous apply, not from each record.
            /// </summary>
            public double[] dou = new double[learnedskills.doublenum];
            public bool?[] boo = new bool?[learnedskills.boolnum];
            public string[] str = new string[learnedskills.stringnum];

            /// <summary>
            /// Must be set before window() runs, because after a confirmed dialog every record in
            /// it is updated and refreshed.
            /// </summary>
            public ObservableCollection<learnedskill> mySelectedItems;

            public void window()
            {
                // The dialog is modal, so the code below runs only after it closes.
                learnedskills_window _learnedskills_window = new learnedskills_window(dou, boo, str);
                _learnedskills_window.ShowDialog();
                // Any flg other than true, including null, applies nothing.
                if (_learnedskills_window.flg != true) return;
                for (int i = 0; i < dou.Length; i++)
                {
                    // Only slots whose value differs from the buffer are copied, so fields the
                    // dialog leaves alone keep each record's own values. The buffer is updated as
                    // well, ready for the next session.
                    if (dou[i] != _learnedskills_window.doubles.dou[i])
                    {
                        dou[i]=_learnedskills_window.doubles.dou[i];
                        foreach (learnedskill sd in mySelectedItems)
                        {                          
                            sd.dou[i] = _learnedskills_window.doubles.dou[i];
                        }
                    }
                }
                for (int i = 0; i < boo.Length; i++)
                {
                    if (boo[i] != _learnedskills_window.bools.boo[i])
                    {
                        boo[i]=_learnedskills_window.bools.boo[i];
                        foreach (learnedskill sd in mySelectedItems)
                        {
                            sd.boo[i] = _learnedskills_window.bools.boo[i];
                        }
                    }
                }
                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] != _learnedskills_window.strings.str[i])
                    {
                        str[i]=_learnedskills_window.strings.str[i];
                        foreach (learnedskill sd in mySelectedItems)
                        {                          
                            sd.str[i] = _learnedskills_window.strings.str[i];
                        }
                    }
                }
                // Refreshes each record with an empty property name so every binding on it
                // re-reads. Nothing is written to rulesdata here; writing needs a separate setdata
                // call.
                foreach (learnedskill sd in mySelectedItems)
                {
                    sd.RaisePropertyChanged("");
                }                    
            }
        }
    }
}

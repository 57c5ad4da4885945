/*
 * Models fixed-size city records stored in a shared rules data block, loads and saves each
 * record's five fields through rulesdata, and turns them into display values. citysnumsset gives
 * each field's location and read/write parameters, and blockset gives the base and stride that
 * place record number num in the block. citysnumset routes each field to a slot in the record's
 * double, bool? or string arrays. The skill tables decode the selected skill code and its packed
 * value. citysnum loads itself on construction, its indexer formats the slots for display, and
 * setdata writes them back; selectitem copies dialog edits onto every selected record.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace welnolor
{
    /// <summary>
    /// All members are static tables shared by every record; row order across the parallel tables
    /// is significant because the indexer and the load/save loops address them by the same field
    /// index.
    /// </summary>
    public class citysnums
    {
        /// <summary>
        /// One row per record field, in display order. Column 0 picks a blockset row and column 1
        /// is the field's offset inside a record. Columns 2 to 5 and 7 are passed unchanged to
        /// readdata and writedata. Here every row uses block 17, and the offsets 0, 2, 4, 6 and 7
        /// all fall within that block's stride of 8.
        /// </summary>
        public static int[,] citysnumsset = new int[,] { 
            {17,0,0,127,0,127,0,15},
            {17,2,0,65535,0,65535,0,0},
            {17,4,0,65535,0,30000,0,0},
            {17,6,0,255,0,39,0,0},
            {17,7,0,255,0,1,0,1},
        };
        /// <summary>
        /// Display name of each field, parallel to citysnumsset rows. The indexer chooses its
        /// formatting branch by comparing against these exact strings, so renaming one changes how
        /// that column is shown.
        /// </summary>
        public static string[] citysnumsname = new string[] { "特技项", "修改值", "城市系数", "城市阈值", "高于阈值存在" };
        /// <summary>
        /// For each field, column 0 selects the storage array (0 = dou, 1 = boo, 2 = str) and
        /// column 1 the slot in it. Rows 0 to 3 go to dou[0..3] and row 4 goes to boo[0], which
        /// fits doublenum 4 and boolnum 1.
        /// </summary>
        public static int[,] citysnumset = new int[,] { { 0, 0 }, { 0, 1 }, { 0, 2 }, { 0, 3 }, { 1, 0 } };//bool str double
        /// <summary>
        /// Skill names, where entry i names row i of citysnumskillset (both have 86 entries).
        /// Several names are also compared literally in the indexer to pick special decoding, so
        /// the text must stay identical.
        /// </summary>
        public static string[] citysnumskillname = new string[] {"无",
        "统率", "武力", "智力", "战斗力",
        "攻击", "防御", "机动", "破坏", "视野",
        "射程", "混乱率", "静止率", "强制兵种",
        "强制系统", "兵击增加等级", "统判定", "武判定", "智判定",
        "挑衅静止时间", "战法挑衅抵抗率", "减0.1气率", "强制特攻",
        "战法混乱免疫率", "战法混乱最低时间",
        "伏兵混乱免疫率", "伏兵混乱最低时间 ",
        "战法范围增加", "特攻最低伤害", "特攻溅射伤害百分比", "特攻混乱率", 
        "特攻致伤率", "普攻最低伤害", "普攻溅射伤害百分比",
        "普攻混乱率", "普攻致伤率", "战法最低伤害", "战法致伤率",
        "捕缚率", "致伤捕缚等", "教师特攻增加类", "教师特攻增加率",
        "教师普攻增加类", "教师普攻增加率", "教师战法增加类", "教师战法增加率",
        "教师混乱挑衅增加类", "教师混乱挑衅增加率", "连锁概率", "伏兵率", "战法混乱时间抵抗率", "伏兵混乱时间抵抗率",
        "后摇增加比率", "自动战法号", "特攻间隔百分比", "连击间隔倍数",
        "特攻伤害增加百分比", "普攻伤害百分比", "战法伤害百分比",
        "特攻防御百分比", "普攻防御百分比", "战法防御百分比",
        "采配上升0.1率", "战法混乱时间增加率", "伏兵混乱时间增加率",
        "后摇减少百分比", "特攻间隔减少百分比", "普攻自动战法概率", "特攻自动战法概率", "前摇百分比",
        "教师上限增加", "暴击上限增加",
        "吸血率","战法触发延时阶段号","伤害反弹率","特攻溅射范围","普攻溅射范围",
        "特攻减3气率", "普攻减1气率","战法减5气率","普攻对己延时","普攻对敌延时","特攻对己延时","特攻对敌延时","战法对己延时","战法对敌延时"
        };
        /// <summary>
        /// Per skill row, column 0 is the code stored in the record's 特技项 slot. Column 1 selects
        /// how the raw value is cut (0 = low byte, 1 = low 16 bits unsigned, 2 = low 16 bits
        /// sign-extended), and column 2 selects the scaling case in the indexer. The lookup takes
        /// the first row whose code equals the stored value, so a code missing from column 0 shows
        /// as blank.
        /// </summary>
        public static int[,] citysnumskillset = new int[,] {
            {0,0,0,0,0},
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
            {31,0,0,0,255},
            {32,0,0,0,255},
            {33,0,0,0,255},
            {34,0,0,0,255},
            {35,0,2,0,100},
            {36,0,2,0,100},
            {37,0,25,0,7},
            {38,0,2,0,100},
            {39,0,2,0,255},
            {40,0,2,0,100},
            {41,0,2,0,255},
            {42,0,6,0,8160},
            {43,0,7,0,32640},
            {44,0,0,0,255},
            {45,0,2,0,100},
            {46,0,2,0,100},
            {47,0,6,0,8160},
            {48,0,0,0,255},
            {49,0,2,0,100},
            {50,0,2,0,100},
            {51,0,7,0,32640},
            {52,0,2,0,100},
            {53,0,2,0,100},
            {54,0,0,0,255},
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
            {76,1,0,0,30000},
            {78,1,0,0,8191},
            {80,1,8,0,200},
            {82,1,9,0,120},
            {84,1,10,0,2000},
            {86,1,10,0,2000},
            {88,1,10,0,2000},
            {90,1,11,0,100},
            {92,1,11,0,100},
            {94,1,11,0,100},
            {96,1,5,0,100},
            {98,1,0,0,30000},
            {100,1,0,0,30000},
            {102,1,5,0,100},
            {104,1,12,0,100},
            {106,1,5,0,100},
            {108,1,5,0,100},
            {110,1,13,0,30000},
            {112,0,0,0,255},
            {113,0,7,0,32640},
            {114,0,0,0,255},
            {115,0,0,0,31},
            {116,0,0,0,255},
            {117,0,14,0,255*25},
            {118,0,14,0,255*25},
            {119,0,2,0,100},
            {120,0,2,0,100},
            {121,0,2,0,100},
            {122,0,0,0,255},
            {123,0,0,0,255},
            {124,0,0,0,255},
            {125,0,0,0,255},
            {126,0,0,0,255},
            {127,0,0,0,255}
        };

        /// <summary>
        /// Holds the values shown for a multi-selection and applies a dialog's edits to every
        /// selected record.
        /// </summary>
        public class selectitem
        {
            /// <summary>
            /// Must be set before window() is called with a confirmed dialog, because the final
            /// notification loop runs over it even when nothing changed.
            /// </summary>
            public ObservableCollection<citysnum> mySelectedItems;
            /// <summary>
            /// These arrays keep the last values applied to the selection; window() compares the
            /// dialog's result against them to find which slots were edited.
            /// </summary>
            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];
            public void window()
            {
                // The dialog is created from this object's current arrays and reports its result
                // through its doubles, bools and strings members.
                citysnums_window cbw = new citysnums_window(dou, boo, str);
                cbw.ShowDialog();
                // A dialog closed without setting flg leaves both this object and the selected
                // records untouched.
                if (!cbw.flg) return;
                // Only slots whose value differs from the stored one are copied, so a slot the
                // user left alone keeps each record's own differing value instead of being
                // overwritten.
                for (int i = 0; i < dou.Length; i++)
                    if (dou[i] != cbw.doubles.dou[i])
                    {
                        dou[i] = cbw.doubles.dou[i];
                        // Each changed slot is written straight into every selected record's
                        // array; the records are not saved to rulesdata here.
                        foreach (citysnum item in mySelectedItems)
                            item.dou[i] = cbw.doubles.dou[i];
                    }
                for (int i = 0; i < boo.Length; i++)
                    if (boo[i] != cbw.bools.boo[i])
                    {
                        boo[i] = cbw.bools.boo[i];
                        foreach (citysnum item in mySelectedItems)
                            item.boo[i] = cbw.bools.boo[i];
                    }
                for (int i = 0; i < str.Length; i++)
                    if (str[i] != cbw.strings.str[i])
                    {
                        str[i] = cbw.strings.str[i];
                        foreach (citysnum item in mySelectedItems)
                            item.str[i] = cbw.strings.str[i];
                    }
                // An empty property name makes WPF bindings refresh every property, including the
                // indexer, so all columns re-read the new values.
                foreach (citysnum item in mySelectedItems)
                    item.RaisePropertyChanged("");
            }
        }
        /// <summary>
        /// One city record identified by num. Its raw field values live in dou, boo and str, and
        /// the indexer formats them for display.
        /// </summary>
        public class citysnum : INotifyPropertyChanged //城市信息单条
        {

            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Any listener re-reads the named property; selectitem passes an empty name to refresh
            /// everything.
            /// </summary>
            public void RaisePropertyChanged(String PropertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
                }
            }
            /// <summary>
            /// Array sizes come from the static counts at the end of the outer class; those are
            /// initialized before any instance exists, so the lengths are valid here.
            /// </summary>
            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];
            public int _num;//编号
            public string _name;
            /// <summary>
            /// num must be set before getdata or setdata runs, because it selects which record's
            /// address is read or written.
            /// </summary>
            public int num { get { return _num; } set { _num = value; } }
            /// <summary>
            /// Returns a display value for field index. Checks run in this order: out of range,
            /// bool field, string field, then the field's name decides between skill name, decoded
            /// value, coefficient, or the raw double.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    // Indexes at or beyond totalnum give null rather than throwing.
                    if (index >= totalnum) return null;
                    // Bool fields show as a circle only when the value is exactly true; false and
                    // null both show as a cross.
                    if (citysnums.citysnumset[index, 0] == 1) return boo[citysnums.citysnumset[index, 1]] == true ? "○" : "×";
                    if (citysnums.citysnumset[index, 0] == 2) return str[citysnums.citysnumset[index, 1]];
                    // Finds the skill whose code equals the stored value and returns its name; for
                    // example a stored 24 matches row 11 and shows 混乱率.
                    if (citysnums.citysnumsname[index] == "特技项")
                    {
                        int i;
                        for (i = 0; i < citysnums.citysnumskillset.GetLength(0); i++)
                            if (dou[citysnums.citysnumset[index, 1]] == citysnums.citysnumskillset[i, 0])
                                break;
                        // An unknown code shows as an empty string.
                        if (i >= citysnums.citysnumskillset.GetLength(0)) return "";
                        return citysnums.citysnumskillname[i];
                    }
                    // The skill code is read from the field one row earlier (index - 1), so 修改值
                    // must stay directly after 特技项 in the field tables.
                    if (citysnums.citysnumsname[index] == "修改值")
                    {
                        int i;
                        for (i = 0; i < citysnums.citysnumskillset.GetLength(0); i++)
                            if (dou[citysnums.citysnumset[index - 1, 1]] == citysnums.citysnumskillset[i, 0])
                                break;
                        if (i == citysnums.citysnumskillset.GetLength(0)) return "";
                        double ans;
                        // Cuts the raw value by the skill's width mode before scaling. A width
                        // mode outside 0 to 2 yields 0.
                        switch (citysnums.citysnumskillset[i, 1])
                        {
                            case 0: ans = Convert.ToDouble(Convert.ToInt32(dou[citysnums.citysnumset[index, 1]]) & 0xff); break;
                            case 1: ans = Convert.ToDouble(Convert.ToInt32(dou[citysnums.citysnumset[index, 1]]) & 0xffff); break;
                            // Shifting left then right by 16 on an int sign-extends bit 15. For
                            // example, 0xFFF8 becomes -8, and a 统率 row (scale case 4) then shows
                            // -8 / 8 = -1.
                            case 2: int ii = Convert.ToInt32(dou[citysnums.citysnumset[index, 1]]) & 0xffff; ii <<= 16; ii >>= 16; ans = Convert.ToDouble(ii); break;
                            default: ans = 0.0; break;
                        }
                        // Applies the skill's scale case. For example, a 混乱率 raw value of 250 with
                        // case 5 shows as 2.5. Cases not listed leave the cut value unchanged.
                        switch (citysnums.citysnumskillset[i, 2])
                        {
                            case 2: ans /= 2; break;
                            case 3: ans /= 4; break;
                            case 4: ans /= 8; break;
                            case 5: ans /= 100; break;
                            case 6: ans *= 32; break;
                            case 7: ans *= 128; break;
                            case 8: ans /= 262.144; break;
                            // Example: a raw 5120 gives 120 - 5120 / 256 = 100.
                            case 9: ans = 120 - ans / 256; break;
                            case 10: ans /= 16; break;
                            case 11: ans /= 256; break;
                            case 12: ans /= 10; break;
                            // Example: a raw 29000 gives 30000 - 29000 = 1000.
                            case 13: ans = 30000 - ans; break;
                            case 14: ans *= 25; break;
                            case 22: ans -= 1; break;
                            // Cases 23 to 25 mask to a few low bits and clamp, which keeps the
                            // result inside the arms, syss and attaract lists used further down.
                            // For example, a stored 20 under case 23 is clamped to 17, the last
                            // arms entry.
                            case 23: ans = Convert.ToDouble(Convert.ToInt32(ans) & 31); if (ans > 17) ans = 17; break;
                            case 24: ans = Convert.ToDouble(Convert.ToInt32(ans) & 3); if (ans > 2) ans = 2; break;
                            case 25: ans = Convert.ToDouble(Convert.ToInt32(ans) & 7); if (ans > 7) ans = 7; break;
                            case 26: ans = -ans; break;
                            case 27: ans = -ans / 256; break;
                            case 28: ans = Convert.ToDouble(Convert.ToInt32(ans) & 3); break;
                            case 29: ans = ans / 8; break;
                            // Maps 65..89 to 0..24 and 97..121 to 25..49. Anything below 65, above
                            // 121 or in 90..96 shows as 50.
                            case 35:
                                if (ans > 121 || ans < 65 || (ans < 97 && ans > 89)) ans = 50; else
                                {
                                    if (ans >= 97) ans -= 7;
                                    ans -= 65;
                                }
                                break;
                        }
                        // Decodes flag bits: 4 and 8 are single flags, bits 4 to 5 hold a number
                        // from 1 to 3, and 64 and 128 are flags. For example, 52 (32 + 16 + 4)
                        // shows |致伤无效||直接攻击体力3|. Unset entries stay null and concatenate as empty
                        // text.
                        if (citysnums.citysnumskillname[i] == "致伤捕缚等")
                        {
                            int bits = Convert.ToInt32(ans);
                            string[] ss = new string[5];
                            if ((bits & 4) != 0) ss[0] = "|致伤无效|";
                            if ((bits & 8) != 0) ss[1] = "|捕缚无效|";
                            if ((bits & 48) != 0) ss[2] = "|直接攻击体力" +
                                Convert.ToString(((bits & 48) >> 4))
                                + "|";
                            if ((bits & 64) != 0) ss[3] = "|体力下降无效|";
                            if ((bits & 128) != 0) ss[4] = "|自动归阵（hasBUG）|";
                            return ss[0] + ss[1] + ss[2] + ss[3] + ss[4];
                        }
                        // Only the low two bits are used, so the index always falls inside the
                        // four-entry attributes list.
                        if (citysnums.citysnumskillname[i] == "教师特攻增加类" ||
                            citysnums.citysnumskillname[i] == "教师普攻增加类" ||
                            citysnums.citysnumskillname[i] == "教师战法增加类" ||
                            citysnums.citysnumskillname[i] == "教师混乱挑衅增加类")
                        {
                            uint bits = Convert.ToUInt32(ans);
                            bits &= 3;
                            return citysnums.attributes[bits];

                        }
                        // The low 10 bits are an ability number looked up in
                        // MainWindow.mw.abilitysname, falling back to the number itself when the
                        // name is empty. Bits 10, 11 and 12 choose between the two texts of each
                        // pair. For example, 5125 (4096 + 1024 + 5) shows ability 5, 有战法图, 无信息条,
                        // 敌人发动. A value of 0 shows as empty.
                        if (citysnums.citysnumskillname[i] == "自动战法号")
                        {
                            int bits = Convert.ToInt32(ans);
                            string[] ss = new string[4];
                            if (bits != 0)
                            {
                                if (MainWindow.mw.abilitysname[bits & 1023] == "") ss[0] = "|战法号" + Convert.ToString(bits & 1023) + "|";
                                else
                                    ss[0] = "|" + MainWindow.mw.abilitysname[bits & 1023] + "|";
                                if ((bits & 1024) != 0) ss[1] = "|有战法图|";
                                else
                                    ss[1] = "|无战法图|";
                                if ((bits & 2048) != 0) ss[2] = "|有信息条|";
                                else
                                    ss[2] = "|无信息条|";
                                if ((bits & 4096) != 0) ss[3] = "|敌人发动|";
                                else
                                    ss[3] = "|自己发动|";
                            }
                            return ss[0] + ss[1] + ss[2] + ss[3];
                        }
                        // Each of the low five bits adds one stage label in fixed order. For
                        // example, 3 shows |原战法||连锁1|.
                        if (citysnums.citysnumskillname[i] == "战法触发延时阶段号")
                        {
                            int bits = Convert.ToInt32(ans);
                            string[] ss = new string[5];
                            if (bits != 0)
                            {
                                if ((bits & 1) != 0) ss[0] = "|原战法|";
                                if ((bits & 2) != 0) ss[1] = "|连锁1|";
                                if ((bits & 4) != 0) ss[2] = "|连锁2|";
                                if ((bits & 8) != 0) ss[3] = "|连锁3|";
                                if ((bits & 16) != 0) ss[4] = "|自动战法|";
                            }
                            return ss[0] + ss[1] + ss[2] + ss[3] + ss[4];
                        }
                        // This and the five blocks below list each set bit k of the low byte as an
                        // entry of MainWindow.mw.lastskillsname. The blocks start at 0, 8, 16, 24,
                        // 32 and 40 respectively; for example, 5 under 特攻对敌延时 selects entries 24
                        // and 26. An empty name falls back to the index number.
                        if (citysnums.citysnumskillname[i] == "普攻对己延时")
                        {
                            int bits = Convert.ToInt32(ans);
                            string[] ss = new string[8];
                            if (bits != 0)
                            {
                                for (int k = 0; k < 8; k++)
                                    if ((bits & (1 << k)) != 0)
                                    {
                                        if (MainWindow.mw.lastskillsname[(k)] != "") ss[k] = "|" + MainWindow.mw.lastskillsname[(k)] + "|";
                                        else ss[k] = "|" + Convert.ToString(k) + "|";
                                    }
                            }
                            return ss[0] + ss[1] + ss[2] + ss[3] + ss[4] + ss[5] + ss[6] + ss[7];
                        }
                        if (citysnums.citysnumskillname[i] == "普攻对敌延时")
                        {
                            int bits = Convert.ToInt32(ans);
                            string[] ss = new string[8];
                            if (bits != 0)
                            {
                                for (int k = 0; k < 8; k++)
                                    if ((bits & (1 << k)) != 0)
                                    {
                                        if (MainWindow.mw.lastskillsname[(k + 8)] != "") ss[k] = "|" + MainWindow.mw.lastskillsname[(k + 8)] + "|";
                                        else ss[k] = "|" + Convert.ToString(k + 8) + "|";
                                    }
                            }
                            return ss[0] + ss[1] + ss[2] + ss[3] + ss[4] + ss[5] + ss[6] + ss[7];
                        }
                        if (citysnums.citysnumskillname[i] == "特攻对己延时")
                        {
                            int bits = Convert.ToInt32(ans);
                            string[] ss = new string[8];
                            if (bits != 0)
                            {
                                for (int k = 0; k < 8; k++)
                                    if ((bits & (1 << k)) != 0)
                                    {
                                        if (MainWindow.mw.lastskillsname[(k + 16)] != "") ss[k] = "|" + MainWindow.mw.lastskillsname[(k + 16)] + "|";
                                        else ss[k] = "|" + Convert.ToString(k + 16) + "|";
                                    }
                            }
                            return ss[0] + ss[1] + ss[2] + ss[3] + ss[4] + ss[5] + ss[6] + ss[7];
                        }
                        if (citysnums.citysnumskillname[i] == "特攻对敌延时")
                        {
                            int bits = Convert.ToInt32(ans);
                            string[] ss = new string[8];
                            if (bits != 0)
                            {
                                for (int k = 0; k < 8; k++)
                                    if ((bits & (1 << k)) != 0)
                                    {
                                        if (MainWindow.mw.lastskillsname[(k + 24)] != "") ss[k] = "|" + MainWindow.mw.lastskillsname[(k + 24)] + "|";
                                        else ss[k] = "|" + Convert.ToString(k + 24) + "|";
                                    }
                            }
                            return ss[0] + ss[1] + ss[2] + ss[3] + ss[4] + ss[5] + ss[6] + ss[7];
                        }
                        if (citysnums.citysnumskillname[i] == "战法对己延时")
                        {
                            int bits = Convert.ToInt32(ans);
                            string[] ss = new string[8];
                            if (bits != 0)
                            {
                                for (int k = 0; k < 8; k++)
                                    if ((bits & (1 << k)) != 0)
                                    {
                                        if (MainWindow.mw.lastskillsname[(k + 32)] != "") ss[k] = "|" + MainWindow.mw.lastskillsname[(k + 32)] + "|";
                                        else ss[k] = "|" + Convert.ToString(k + 32) + "|";
                                    }
                            }
                            return ss[0] + ss[1] + ss[2] + ss[3] + ss[4] + ss[5] + ss[6] + ss[7];
                        }
                        if (citysnums.citysnumskillname[i] == "战法对敌延时")
                        {
                            int bits = Convert.ToInt32(ans);
                            string[] ss = new string[8];
                            if (bits != 0)
                            {
                                for (int k = 0; k < 8; k++)
                                    if ((bits & (1 << k)) != 0)
                                    {
                                        if (MainWindow.mw.lastskillsname[(k + 40)] != "") ss[k] = "|" + MainWindow.mw.lastskillsname[(k + 40)] + "|";
                                        else ss[k] = "|" + Convert.ToString(k + 40) + "|";
                                    }
                            }
                            return ss[0] + ss[1] + ss[2] + ss[3] + ss[4] + ss[5] + ss[6] + ss[7];
                        }
                        // The value is an index into arms; anything at or past the list's length
                        // shows as empty. The same rule applies to syss and attaract below.
                        if (citysnums.citysnumskillname[i] == "强制兵种")
                        {
                            if (ans < arms.Length) return arms[(int)ans]; else return "";

                        }
                        if (citysnums.citysnumskillname[i] == "强制系统")
                        {
                            if (ans < syss.Length) return syss[(int)ans]; else return "";

                        }
                        if (citysnums.citysnumskillname[i] == "强制特攻")
                        {
                            if (ans < attaract.Length) return attaract[(int)ans]; else return "";

                        }
                        // All other skills show the scaled number as plain text.
                        return Convert.ToString(ans);
                    }
                    // Reads its skill code two rows back (index - 2), so this field must stay two
                    // rows after 特技项. When the code is unknown, the number 0 is returned rather
                    // than text.
                    if (citysnums.citysnumsname[index] == "城市系数")
                    {
                        double ans = 0;
                        int i;
                        for (i = 0; i < citysnums.citysnumskillset.GetLength(0); i++)
                            if (dou[citysnums.citysnumset[index - 2, 1]] == citysnums.citysnumskillset[i, 0])
                                break;
                        if (i == citysnums.citysnumskillset.GetLength(0)) return ans;
                        // Unlike 修改值, every width mode here sign-extends the low 16 bits. For
                        // example, 0xFFF0 becomes -16, and an 统率 row (scale 4) returns -2.
                        switch (citysnums.citysnumskillset[i, 1])
                        {
                            case 0: int ii = Convert.ToInt32(dou[citysnums.citysnumset[index, 1]]) & 0xffff; ii <<= 16; ii >>= 16; ans = Convert.ToDouble(ii); break;
                            case 1: int btemsns = Convert.ToInt32(dou[citysnums.citysnumset[index, 1]]) & 0xffff; btemsns <<= 16; btemsns >>= 16; ans = Convert.ToDouble(btemsns); break;
                            case 2: int ctemsns = Convert.ToInt32(dou[citysnums.citysnumset[index, 1]]) & 0xffff; ctemsns <<= 16; ctemsns >>= 16; ans = Convert.ToDouble(ctemsns); break;
                            default: ans = 0.0; break;
                        }
                        // Same scale table as 修改值 except that case 9 gives -ans / 256, case 13
                        // gives -ans, and case 22 is absent.
                        switch (citysnums.citysnumskillset[i, 2])
                        {
                            case 2: ans /= 2; break;
                            case 3: ans /= 4; break;
                            case 4: ans /= 8; break;
                            case 5: ans /= 100; break;
                            case 6: ans *= 32; break;
                            case 7: ans *= 128; break;
                            case 8: ans /= 262.144; break;
                            case 9: ans = -ans / 256; break;
                            case 10: ans /= 16; break;
                            case 11: ans /= 256; break;
                            case 12: ans /= 10; break;
                            case 13: ans = -ans; break;
                            case 14: ans *= 25; break;
                            case 23: ans = Convert.ToDouble(Convert.ToInt32(ans) & 31); if (ans > 17) ans = 17; break;
                            case 24: ans = Convert.ToDouble(Convert.ToInt32(ans) & 3); if (ans > 2) ans = 2; break;
                            case 25: ans = Convert.ToDouble(Convert.ToInt32(ans) & 7); if (ans > 7) ans = 7; break;
                            case 26: ans = -ans; break;
                            case 27: ans = -ans / 256; break;
                            case 28: ans = Convert.ToDouble(Convert.ToInt32(ans) & 3); break;
                            case 29: ans = ans / 8; break;
                            case 35:
                                if (ans > 121 || ans < 65 || (ans < 97 && ans > 89)) ans = 50; else
                                {
                                    if (ans >= 97) ans -= 7;
                                    ans -= 65;
                                }
                                break;
                        }
                        return ans;
                    }
                    // Fields with no special name, such as 城市阈值, show the stored double unchanged.
                    return dou[citysnums.citysnumset[index, 1]];
                }
            }

            /// <summary>
            /// Loads every field of this record. The type code returned by readdata, not
            /// citysnumset column 0, decides which array receives the value; the slot still comes
            /// from citysnumset column 1.
            /// </summary>
            public void getdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < citysnums.totalnum; i++)
                {
                    // Address = field offset + block base + block stride × num. For example, with
                    // num = 3 the 城市系数 field (offset 4, block 17) is at 4 + 1683560 + 8 × 3 =
                    // 1683588.
                    int address = citysnums.citysnumsset[i, 1] + citysnums.blockset[citysnums.citysnumsset[i, 0], 0] + citysnums.blockset[citysnums.citysnumsset[i, 0], 1] * num;
                    double td;
                    bool? tb; string ts;
                    int typee;
                    _rulesdata.readdata(address, citysnums.citysnumsset[i, 2], citysnums.citysnumsset[i, 3], citysnums.citysnumsset[i, 4], citysnums.citysnumsset[i, 5], citysnums.citysnumsset[i, 7], out td, out tb, out ts, out typee);
                    switch (typee)
                    {
                        case 0: dou[citysnums.citysnumset[i, 1]] = td; break;
                        case 1: boo[citysnums.citysnumset[i, 1]] = tb; break;
                        case 2: str[citysnums.citysnumset[i, 1]] = ts; break;
                    }
                }
            }
            /// <summary>
            /// Writes every field of this record back to the same addresses getdata reads. Unused
            /// value arguments are passed with their defaults.
            /// </summary>
            public void setdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < citysnums.totalnum; i++)
                {
                    double td = 0.0;
                    bool? tb = false;
                    string ts = "";
                    int address = citysnums.citysnumsset[i, 1] + citysnums.blockset[citysnums.citysnumsset[i, 0], 0] + citysnums.blockset[citysnums.citysnumsset[i, 0], 1] * num;
                    // A storage kind above 2 ends the whole write loop, so any later fields in
                    // that call are not written either.
                    if (citysnums.citysnumset[i, 0] > 2) return;
                    switch (citysnums.citysnumset[i, 0])
                    {
                        case 0: td = dou[citysnums.citysnumset[i, 1]]; break;
                        case 1: tb = boo[citysnums.citysnumset[i, 1]]; break;
                        case 2: ts = str[citysnums.citysnumset[i, 1]]; break;
                    }
                    // The value passed is the one chosen by citysnumset column 0, together with
                    // the same pass-through parameters that getdata uses.
                    _rulesdata.writedata(address, citysnums.citysnumsset[i, 2], citysnums.citysnumsset[i, 3], citysnums.citysnumsset[i, 4], citysnums.citysnumsset[i, 5], citysnums.citysnumsset[i, 7], td, tb, ts);
                }
            }
            /// <summary>
            /// num is assigned before getdata because the load computes every address from it.
            /// </summary>
            public citysnum(int nums, rulesdata _rulesdatas)
            {
                num = nums;
                getdata(_rulesdatas);
            }
        }
        /// <summary>
        /// Four names indexed by the low two bits of the 教师…增加类 values.
        /// </summary>
        public static string[] attributes = new string[]{"统","武","智","政"};
        /// <summary>
        /// Unit names indexed by the decoded 强制兵种 value. Case 23 clamps that value to 17, which is
        /// the last index of this 18-entry list.
        /// </summary>
        public static string[] arms = new string[]{"战士","骑士","射手","冲车","投石","剑士","圣骑","狙击手","勇者","龙骑",
            "机甲","火枪手","乐队","冰甲","战车","驯兽师","装甲","魔女"};
        public static string[] syss = new string[] { "战士", "骑士", "射手" };
        public static string[] attaract = new string[] { "奋迅", "突击", "猛射", "爆射", "毒射", "乱突", "突进", "三连射" };
        /// <summary>
        /// Each row is {base, stride}; row r's record n starts at base + stride × n. citysnumsset
        /// column 0 chooses the row, and every city field uses row 17.
        /// </summary>
        public static int[,] blockset = new int[,] {
            {1202688,168},
            {1338032,16},
            {1649792,8},
            {25344,768},
            {25600,768},
            {25856,768},
            {0,4},{1343488,4},{1361488,64},{1654816,16},{1332224,16},{1679360,16},{1680160,4},{1680360,64},{1684560,8},{1654400,16},{1654528,16},
            {1683560,8},{1653888,4}};
        /// <summary>
        /// totalnum must equal the row count of citysnumsset, citysnumsname and citysnumset. The
        /// other three counts size each record's arrays and must cover every slot named in
        /// citysnumset column 1.
        /// </summary>
        public static int totalnum = 5, doublenum = 4, boolnum = 1, stringnum = 0;
    }
}

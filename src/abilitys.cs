/*
 * Loads, shows and writes back the fields of numbered ability records held in a rulesdata buffer.
 * Static tables describe every field: abilitysset gives where and how each is stored, abilitysname
 * labels it, and abilityset routes it into one of three typed arrays. Each ability reads all its
 * fields through rulesdata.readdata when it is constructed, and writes them back through writedata
 * in setdata. The indexer turns a field number into display text. selectitem pushes values edited
 * in abilitys_window onto every selected ability, refreshes their bindings and copies the new name
 * into MainWindow.mw.abilitysname.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using welnolor;

namespace welnolor
{
    /// <summary>
    /// Keeps the field tables as static members, so every ability and selectitem shares one layout;
    /// the row counts of abilitysset, abilitysname and abilityset must agree with totalnum.
    /// </summary>
    public class abilitys
    {
        /// <summary>
        /// Each row describes one field. Column 0 picks a row of blockset, column 1 is the byte
        /// offset inside the record, and columns 2–5 and 7 go to readdata/writedata as bit shift,
        /// mask, min, max and method. Row i must match abilitysname[i] and abilityset[i], and there must
        /// be totalnum rows.
        /// </summary>
        public static int[,] abilitysset = {
            { 0,4,11,0,0,0,0,33 },
            { 0,30,49,0,0,0,0,33 },
            { 0,116,0,-1,0,1,0,1 },
            { 0,120,0,-1,0,1,0,1 },
            { 0,124,0,-1,0,1,0,1 },
            { 0,128,0,-1,0,1,0,1 },
            { 0,132,0,-1,0,1,0,1 },
            { 0,140,0,-1,0,1,0,1 },
            { 0,144,0,-1,0,1,0,1 },
            { 0,148,0,-1,0,1,0,1 },
            { 0,80,0,255,0,255,20,0 },
            { 0,81,1,7,0,7,3,0 },
            { 0,81,4,15,0,15,0,0 },
            { 0,84,0,-1,0,1048575,0,0 },
            { 0,88,0,-1,0,1048575,0,0 },
            { 0,92,0,2097151,-1,1048575,0,0 },
            { 0,94,5,255,-128,127,0,0 },
            { 0,96,0,255,-128,127,0,0 },
            { 0,97,0,255,-128,127,0,0 },
            { 0,98,0,255,-128,127,0,0 },
            { 0,99,0,255,-128,127,0,0 },
            { 0,100,0,255,-128,127,0,0 },
            { 0,101,0,255,-128,127,0,0 },
            { 0,102,0,255,-128,127,0,0 },
            { 0,103,0,255,-128,127,0,0 },
            { 0,104,0,255,-128,127,0,0 },
            { 0,105,0,255,-128,127,0,0 },
            { 0,106,0,255,-128,127,0,0 },
            { 0,18,0,255,0,255,0,31 },
            { 0,19,4,0,-999,999,0,32 },
            { 0,23,5,0,-9999,9999,0,32 },
            { 0,137,0,31,-1,9,0,0 },
            { 0,108,0,-1,0,500000,0,0 },
            { 0,112,0,1048575,-500000,500000,0,0 },
            { 0,114,4,3,0,3,0,0 },
            { 0,114,6,1,0,1,0,1 },
            { 0,114,7,1,0,1,0,1 },
            { 0,115,0,1,0,1,0,1 },
            { 0,115,1,1,0,1,0,1 },
            { 0,115,2,1,0,1,0,1 },
            { 0,115,3,1,0,1,0,1 },
            { 0,115,4,1,0,1,0,1 },
            { 0,115,5,1,0,1,0,1 },
            { 0,136,0,255,-1,127,0,0 }
        };
        /// <summary>
        /// Row labels for the fields. The indexer compares these strings directly to pick out "範囲",
        /// "範囲種類" and "ダメージ系統" for code lookups, so changing one of those three entries changes how
        /// that field is shown.
        /// </summary>
        public static string[] abilitysname =
            {
                "名称",
                "说明",
                "战士",
                "骑士",
                "射手",
                "衝车",
                "投石",
                "枪兵",
                "骑兵",
                "弓兵",
                "消費采配",
                "範囲",
                "範囲種類",
                "範囲縦半径",
                "範囲横半径",
                "範囲距離",
                "統率",
                "武力",
                "知力",
                "戦闘力",
                "攻击",
                "防御",
                "機動力",
                "破壊",
                "射程",
                "视野",
                "lp69",
                "兵力",
                "反增减益",
                "伤害系数",
                "基础伤害",
                "効果类型",
                "基礎効果時間",
                "効果時間係数",
                "ダメージ系統",
                "战法封印",
                "人中吕布",
                "回复",
                "伏兵",
                "挑发",
                "兵击封印",
                "全军兵击",
                "特殊效果",
                "継続"
            };

        /// <summary>
        /// Routes field i into storage: column 0 is the kind (0 double, 1 bool, 2 string) and
        /// column 1 is the slot in dou, boo or str. For example, row 28 is {1,8}, so "反增减益" lives
        /// in boo[8]. The slots of each kind run 0..24, 0..16 and 0..1, which matches doublenum,
        /// boolnum and stringnum.
        /// </summary>
        public static int[,] abilityset = {
            { 2,0 },
            { 2,1 },
            { 1,0 },
            { 1,1 },
            { 1,2 },
            { 1,3 },
            { 1,4 },
            { 1,5 },
            { 1,6 },
            { 1,7 },
            { 0,0 },
            { 0,1 },
            { 0,2 },
            { 0,3 },
            { 0,4 },
            { 0,5 },
            { 0,6 },
            { 0,7 },
            { 0,8 },
            { 0,9 },
            { 0,10 },
            { 0,11 },
            { 0,12 },
            { 0,13 },
            { 0,14 },
            { 0,15 },
            { 0,16 },
            { 0,17 },
            { 1,8 },
            { 0,18 },
            { 0,19 },
            { 0,20 },
            { 0,21 },
            { 0,22 },
            { 0,23 },
            { 1,9 },
            { 1,10 },
            { 1,11 },
            { 1,12 },
            { 1,13 },
            { 1,14 },
            { 1,15 },
            { 1,16 },
            { 0,24 }
        };

        /// <summary>
        /// Text for "範囲", indexed by the stored value; that field's high limit in abilitysset is 7,
        /// which shows 无, while codes 4 to 6 show nothing.
        /// </summary>
        public static string[] range = {
                                             "友方",
                                             "敌方",
                                             "全体",
                                             "自部队",
                                             "","","",
                                             "无"
                                           };

        /// <summary>
        /// Text for "範囲種類". The high limit is 15 and the table has 16 entries, so code 15
        /// shows 无, as in memabilitys.rangeset.
        /// </summary>
        public static string[] rangeset = {
                                                "自部队",
                                                "圆状",
                                                "","","","","","","","","","","","","",
                                                "无"
                                            };

        /// <summary>
        /// Text for "ダメージ系統", whose high limit is 3, so code 3 shows 无.
        /// </summary>
        public static string[] damage = {
                                            "武力",
                                            "智力",
                                            "",
                                            "无"
                                        };

        /// <summary>
        /// Each row is a base address and a record size; a field's address is its offset plus the
        /// base plus the size times the record number.
        /// </summary>
        public static int[,] blockset = {
            { 1202688,168 },
            { 1338032,16 },
            { 1649792,8 },
            { 25344,768 },
            { 25600,768 },
            { 25856,768 },
            { 0,4 },
            { 1343488,4 },
            { 1361488,64 },
            { 1654816,16 },
            { 1332224,16 },
            { 1679360,16 },
            { 1680160,4 },
            { 1680360,64 },
            { 1684560,8 },
            { 1654400,16 },
            { 1654528,16 },
            { 1683560,8 },
            { 1653888,4 }
        };
        /// <summary>
        /// totalnum bounds both the load and save loops and the indexer; the other three size the
        /// typed arrays and must equal the slot counts in abilityset.
        /// </summary>
        public static int totalnum = 44;
        public static int doublenum = 25;
        public static int boolnum = 17;
        public static int stringnum = 2;

        /// <summary>
        /// Holds the values shown in the multi-edit dialog and applies edits to every ability in
        /// mySelectedItems.
        /// </summary>
        public class selectitem
        {
            public ObservableCollection<ability> mySelectedItems;

            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];

            /// <summary>
            /// Opens the dialog modally on this object's arrays and, when the dialog reports
            /// success, copies the changed slots into both these arrays and each selected ability.
            /// A double or bool slot is copied when it differs or when window.chflg is set, which
            /// forces every such slot to be applied; strings are copied only when they differ.
            /// </summary>
            public void window()
            {
                abilitys_window window = new abilitys_window(dou, boo, str);
                window.ShowDialog();
                // When window.flg is false, nothing is copied and no bindings are refreshed.
                if (!window.flg) return;
                for (int i = 0; i < dou.Length; i++)
                {
                    if (window.chflg || dou[i] != window.doubles.dou[i])
                    {
                        dou[i] = window.doubles.dou[i];
                        foreach (ability item in mySelectedItems)
                        {
                            item.dou[i] = window.doubles.dou[i];
                        }
                    }
                }

                for (int i = 0; i < boo.Length; i++)
                {
                    if (window.chflg || boo[i] != window.bools.boo[i])
                    {
                        boo[i] = window.bools.boo[i];
                        foreach (ability item in mySelectedItems)
                        {
                            item.boo[i] = window.bools.boo[i];
                        }
                    }
                }

                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] != window.strings.str[i])
                    {
                        str[i] = window.strings.str[i];
                        foreach (ability item in mySelectedItems)
                        {
                            item.str[i] = window.strings.str[i];
                        }
                    }
                }

                foreach (ability item in mySelectedItems)
                {
                    // An empty property name tells WPF bindings that all properties changed, so
                    // every indexer column is read again.
                    item.RaisePropertyChanged("");
                    // numadd offsets the record number by 256 in the shared name list, so ability
                    // 3 updates entry 259; str[0] is the "名称" field.
                    MainWindow.mw.abilitysname[item.numadd] = item.str[0];
                }
            }
        }

        /// <summary>
        /// One ability record, identified by num, with its fields split across dou, boo and str
        /// according to abilityset.
        /// </summary>
        public class ability : INotifyPropertyChanged
        {
            public int _num;
            public int numadd
            {
                get { return _num + 256; }
            }
            public int num
            {
                get { return _num; }
                set { _num = value; }
            }

            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];
            /// <summary>
            /// Returns the display value for a field. It gives null past totalnum, ○ or × for
            /// bools, the raw string for strings, table text for the three coded fields, and the
            /// raw double otherwise.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    if (index >= totalnum) return null;
                    else if (abilityset[index, 0] == 1) //bool
                    {
                        // A null bool shows ×, the same as false.
                        if (boo[abilityset[index, 1]] == true)
                        {
                            return "○";
                        }
                        else
                        {
                            return "×";
                        }
                    }
                    else if (abilityset[index, 0] == 2) //string
                    {
                        return str[abilityset[index, 1]];
                    }
                    else //double
                    {
                        if (abilitysname[index] == "範囲")
                        {
                            // A coded value at or past the table length shows an empty string; a
                            // value inside the table is truncated to an int index, so 1.0 gives
                            // range[1].
                            if (dou[abilityset[index, 1]] < range.Length)
                                return range[(int)dou[abilityset[index, 1]]];
                            else return "";
                        }
                        else if (abilitysname[index] == "範囲種類")
                        {
                            if (dou[abilityset[index, 1]] < rangeset.Length)
                                return rangeset[(int)dou[abilityset[index, 1]]];
                            else return "";
                        }
                        else if (abilitysname[index] == "ダメージ系統")
                        {
                            if (dou[abilityset[index, 1]] < damage.Length)
                                return damage[(int)dou[abilityset[index, 1]]];
                            else return "";
                        }
                        else
                            return dou[abilityset[index, 1]];
                    }
                }
            }
            public event PropertyChangedEventHandler PropertyChanged;
            public void RaisePropertyChanged(string PropertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
                }
            }

            /// <summary>
            /// Reads all fields at construction, so num must be set first, because getdata uses it
            /// for every address.
            /// </summary>
            public ability(int nums, rulesdata _rulesdatas)
            {
                num = nums;
                getdata(_rulesdatas);
            }
            /// <summary>
            /// For each field, computes its address and lets readdata decode it. The type that
            /// readdata returns, not the kind in abilityset, decides which array receives the
            /// value, so the two must agree for a field to land in its slot. Example: row 0
            /// {0,4,...} uses blockset row 0 {1202688,168}, so for num 2 the address is 4 + 1202688
            /// + 168*2 = 1203028.
            /// </summary>
            public void getdata(rulesdata _rulesdata)//functions when start
            {
                for (int i = 0; i < totalnum; i++)
                {
                    int address = abilitysset[i, 1] + blockset[abilitysset[i, 0], 0] + blockset[abilitysset[i, 0], 1] * num;
                    double dous;
                    bool? boos;
                    string strs;
                    int type;
                    _rulesdata.readdata(address, abilitysset[i, 2], abilitysset[i, 3], abilitysset[i, 4], abilitysset[i, 5], abilitysset[i, 7], out dous, out boos, out strs, out type);
                    switch (type)
                    {
                        case 0: dou[abilityset[i, 1]] = dous; break;
                        case 1: boo[abilityset[i, 1]] = boos; break;
                        case 2: str[abilityset[i, 1]] = strs; break;
                    }
                }
            }
            /// <summary>
            /// Writes every field back at the same addresses getdata read, passing the value of the
            /// field's kind and the defaults 0, false and "" for the other two.
            /// </summary>
            public void setdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < totalnum; i++)
                {
                    double dous = 0; bool? boos = false; string strs = "";
                    int address = abilitysset[i, 1] + blockset[abilitysset[i, 0], 0] + blockset[abilitysset[i, 0], 1] * num;
                    // Stops the whole write at the first row whose kind is above 2; no row in
                    // abilityset has such a kind.
                    if (abilityset[i, 0] > 2) return;
                    switch (abilityset[i, 0])
                    {
                        case 0: dous = dou[abilityset[i, 1]]; break;
                        case 1: boos = boo[abilityset[i, 1]]; break;
                        case 2: strs = str[abilityset[i, 1]]; break;
                    }
                    _rulesdata.writedata(address, abilitysset[i, 2], abilitysset[i, 3], abilitysset[i, 4], abilitysset[i, 5], abilitysset[i, 7], dous, boos, strs);
                }
            }
        }
    }
}

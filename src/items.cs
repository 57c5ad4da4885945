/*
 * Describes item records held by rulesdata as twelve columns, and turns each record into values
 * that can be shown and edited. Static tables give each column's location and decoding: a blockset
 * row for base and stride, a byte offset, and a skill table that sets each skill code's value size
 * and scaling method. An item takes a record number, loads every column through getdata at
 * construction, shows the columns through its integer indexer, and writes them back with setdata
 * at the same addresses. selectitem applies one dialog edit to all selected items and then
 * refreshes their bindings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
namespace welnolor
{
    /// <summary>
    /// Holds only static tables and counts, which every item and selectitem share; per-record state
    /// lives in the nested item class.
    /// </summary>
    public class items
    {
        /// <summary>
        /// Per column: {kind, slot}. Kind 0 keeps the value in dou, 1 in boo and 2 in str, and slot
        /// indexes that array. Every row here is kind 0 with slot equal to its column, so dou[i]
        /// holds column i. The indexer also reads the previous row for the modify-value and 习得项
        /// columns, so those pairs must stay adjacent.
        /// </summary>
        public static int[,] itemset = new int[,]
        {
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
        };
        /// <summary>
        /// Per column: {blockset row, byte offset in the record, bit shift, mask, lower
        /// bound, upper bound, not read here, method}. The eight skill columns alternate skill code
        /// and modify value at offsets 0,2,...,14 of a 0x10-byte record. The last four use offsets
        /// 0,1,2,4 of a 0x08-byte record.
        /// </summary>
        public static int[,] itemsset = new int[,]
        {
            { 1,0,0,127,0,127,0,0x0f },
            { 1,2,0,0xffff,0,0xffff,0,0x00 },
            { 1,4,0,127,0,127,0,0x0f },
            { 1,6,0,0xffff,0,0xffff,0,0x00 },
            { 1,8,0,127,0,127,0,0x0f },
            { 1,10,0,0xffff,0,0xffff,0,0x00 },
            { 1,12,0,127,0,127,0,0x0f },
            { 1,14,0,0xffff,0,0xffff,0,0x00 },
            { 2, 0,0, 3,0,   2,0,   0x00 },
            { 2, 1,0, 1,0,   1,0,   0x00 },
            { 2, 2,0,0xffff,0,49,0, 0x00 },
            { 2, 4,0, -1,0,10000,0,0x00 },
        };
        /// <summary>
        /// Column headers, one per column in itemsset order. The indexer picks how to format a
        /// column by comparing these exact strings, so renaming one changes how that column is
        /// displayed.
        /// </summary>
        public static string[] itemsname = new string[12]
        {
            "1x特技项",
            "1x修改值",
            "2x特技项",
            "2x修改值",
            "3x特技项",
            "3x修改值",
            "4x特技项",
            "4x修改值",
            "作用",
            "类型",
            "习得项",
            "习得率",
        };

        /// <summary>
        /// Display names for skill codes. The indexer finds a code's row in itemskillset and uses
        /// that row number here, so the two tables must stay in the same order. For example, code
        /// 0x1c is row 13 of itemskillset and name 13 is 强制兵种, which also selects the arms lookup.
        /// </summary>
        public static string[] itemskillname = new string[86]
        {
            "无",
            "统率",
            "武力",
            "智力",
            "战斗力",
            "攻击",
            "防御",
            "机动",
            "破坏",
            "视野",
            "射程",
            "混乱率",
            "静止率",
            "强制兵种",
            "强制系统",
            "兵击增加等级",
            "统判定",
            "武判定",
            "智判定",
            "挑衅静止时间",
            "战法挑衅抵抗率",
            "减0.1气率",
            "强制特攻",
            "战法混乱免疫率",
            "战法混乱最低时间",
            "伏兵混乱免疫率",
            "伏兵混乱最低时间 ",
            "战法范围增加",
            "特攻最低伤害",
            "特攻溅射伤害百分比",
            "特攻混乱率",
            "特攻致伤率",
            "普攻最低伤害",
            "普攻溅射伤害百分比",
            "普攻混乱率",
            "普攻致伤率",
            "战法最低伤害",
            "战法致伤率",
            "捕缚率",
            "致伤捕缚等",
            "教师特攻增加类",
            "教师特攻增加率",
            "教师普攻增加类",
            "教师普攻增加率",
            "教师战法增加类",
            "教师战法增加率",
            "教师混乱挑衅增加类",
            "教师混乱挑衅增加率",
            "连锁概率",
            "伏兵率",
            "战法混乱时间抵抗率",
            "伏兵混乱时间抵抗率",
            "后摇增加比率",
            "自动战法号",
            "特攻间隔百分比",
            "连击间隔倍数",
            "特攻伤害增加百分比",
            "普攻伤害百分比",
            "战法伤害百分比",
            "特攻防御百分比",
            "普攻防御百分比",
            "战法防御百分比",
            "采配上升0.1率",
            "战法混乱时间增加率",
            "伏兵混乱时间增加率",
            "后摇减少百分比",
            "特攻间隔减少百分比",
            "普攻自动战法概率",
            "特攻自动战法概率",
            "前摇百分比",
            "教师上限增加",
            "暴击上限增加",
            "吸血率",
            "战法触发延时阶段号",
            "伤害反弹率",
            "特攻溅射范围",
            "普攻溅射范围",
            "特攻减3气率",
            "普攻减1气率",
            "战法减5气率",
            "普攻对己延时",
            "普攻对敌延时",
            "特攻对己延时",
            "特攻对敌延时",
            "战法对己延时",
            "战法对敌延时",
        };

        /**0:特技项号, 1:修改值的size(0:0xFF 1:0xFFFF 2:有符号0xFFFF), 2:运算方法 3:值范围小 4:值范围大*/
        public static int[,] itemskillset = new int[,]
        {
            { 0x00, 0,0,       0,   0    },
            { 0x04, 2,4,-4095,4095 },
            { 0x06, 2,4,-4095,4095 },
            { 0x08, 2,4,-4095,4095 },
            { 0x0a, 2,4,-4095,4095 },
            { 0x0c, 2,4,-4095,4095 },
            { 0x0e, 2,4,-4095,4095 },
            { 0x10, 2,4,-4095,4095 },
            { 0x12, 2,4,-4095,4095 },
            { 0x14, 2,4,-4095,4095 },
            { 0x16, 2,4,-4095,4095 },
            { 0x18, 1,5, 0,100 },
            { 0x1a, 1,5, 0,100 },
            { 0x1c, 0,23, 0, 0x11 },//强制兵种
            { 0x1d, 0,24, 0,2 },//强制系统
            { 0x1e, 0,0,  0,2 },
            { 0x1f, 0,0,  0,0xff },
            { 0x20, 0,0,  0,0xff },
            { 0x21, 0,0,  0,0xff },
            { 0x22, 0,0,  0,0xff },
            { 0x23, 0,2,  0,100 },
            { 0x24, 0,2,  0,100 },
            { 0x25, 0,25, 0,7 },
            { 0x26, 0,2,  0,100 }, { 0x27, 0,2,  0,255 },
            { 0x28, 0,2,  0,100 }, { 0x29, 0,2,  0,255 },
            { 0x2a, 0,6,  0,8160 }, { 0x2b, 0,7,  0,32640 },
            { 0x2c, 0,0,  0,0xff },
            { 0x2d, 0,2,  0,100 }, { 0x2e, 0,2,  0,100 }, { 0x2f, 0,6, 0, 8160 },
            { 0x30, 0,0,  0,0xff },
            { 0x31, 0,2,  0,100 }, { 0x32, 0,2,  0,100 }, { 0x33, 0,7, 0, 32640 },
            { 0x34, 0,2,  0,100 }, { 0x35, 0,2,  0,100 },
            { 0x36, 0,0,  0,0xff },
            { 0x37, 0,28, 0,3 },
            { 0x38, 0,2,  0,100 }, { 0x39, 0,28, 0,3 },
            { 0x3a, 0,2,  0,100 }, { 0x3b, 0,28, 0,3 },
            { 0x3c, 0,2,  0,100 }, { 0x3d, 0,28, 0,3 },
            { 0x3e, 0,2,  0,100 },

            { 0x44, 1, 5,0,100 },{ 0x46, 1, 5,0,100 },
            { 0x48, 1, 5,0,100 },{ 0x4a, 1, 5,0,100 },
            { 0x4c, 1, 0,0,30000 },{ 0x4e, 1, 0,0,0x1fff },
            { 0x50, 1, 8,0,200 },{ 0x52, 1, 9,0,120 },
            { 0x54, 1,10,0,2000 },{ 0x56, 1,10,0,2000 },{ 0x58, 1,10,0,2000 },
            { 0x5a, 1,11,0,100 },{ 0x5c, 1,11,0,100 },{ 0x5e, 1,11,0,100 },
            { 0x60, 1, 5,0,100 },
            { 0x62, 1, 0,0,0x7530 },
            { 0x64, 1, 0,0,0x7530 },
            { 0x66, 1, 5,0,100 },
            { 0x68, 1, 12,0,100 },
            { 0x6a, 1, 5,0,100 },{ 0x6c, 1, 5,0,100 },
            { 0x6e, 1, 13,0,0x7530 },
            { 0x70, 0, 0,0,0xff },
            { 0x71, 0, 7,0,0x7F80 },
            { 0x72, 0, 0,0,0xff },
            { 0x73, 0, 0,0,0x1F },
            { 0x74, 0, 0,0,0xff },
            { 0x75, 0, 14,0,255*25 },{ 0x76, 0,14,0,255*25 },
            { 0x77, 0, 2,0,100 }, { 0x78, 0, 2,0,100 }, { 0x79, 0, 2,0,100 },
            { 0x7a, 0, 0,0,0xff },
            { 0x7b, 0, 0,0,0xff },
            { 0x7c, 0, 0,0,0xff },
            { 0x7d, 0, 0,0,0xff },
            { 0x7e, 0, 0,0,0xff },
            { 0x7f, 0, 0,0,0xff },
        };

        /// <summary>
        /// Names for the 作用 column's values 0, 1 and 2; a value not below the length displays as an
        /// empty string.
        /// </summary>
        public static string[] range = new string[3]
        {
            "无",
            "习得",
            "忘却",
        };
        /// <summary>
        /// Names for the 类型 column. Its value also picks the list that 习得项 reads: 0 reads
        /// learnedabilityitems and 1 reads learnedskillitems.
        /// </summary>
        public static string[] rangeset = new string[2]
        {
            "战法",
            "特技",
        };
        /// <summary>
        /// Indexed by the low two bits of a teacher-type modify value, so every result is one of
        /// these four names.
        /// </summary>
        public static string[] attributes = new string[4]
        {
            "统",
            "武",
            "智",
            "政",
        };
        /// <summary>
        /// Indexed by the 强制兵种 value, which method 23 masks to five bits and caps at 0x11, the
        /// index of the last entry.
        /// </summary>
        public static string[] arms = new string[]
        {
            "战士","骑士","射手","冲车","投石","剑士","圣骑","狙击手","勇者","龙骑","机甲","火枪手","乐队","冰甲","战车","驯兽师","装甲","魔女",
        };
        /// <summary>
        /// Indexed by the 强制系统 value after method 24 masks it to two bits and caps it at 2.
        /// </summary>
        public static string[] syss = new string[]
        {
            "战士","骑士","射手",
        };
        /// <summary>
        /// Indexed by the 强制特攻 value after method 25 masks it to three bits, giving 0 to 7.
        /// </summary>
        public static string[] attaract = new string[]
        {
            "奋迅","突击","猛射","爆射","毒射","乱突","突进","三连射",
        };

        /// <summary>
        /// Per row: {base address, record stride}. A column's address is its byte offset plus the
        /// base plus stride times the record number. Rows 1 and 2 are the ones itemsset refers to.
        /// </summary>
        public static int[,] blockset = new int[,]
        {
            { 0x125A00,168, },
            { 0x146AB0,0x10, },
            { 0x192C80,0x08, },
            { 0x6300,0x300, },
            { 0x6400,0x300, },
            { 0x6500,0x300, },
            { 0x000000,0x04, },
            { 0x148000,0x04, },
            { 0x14C650,0x40, },
            { 0x194020,0x10, },
            { 0x145400,0x10, },
            { 0x19A000,0x10, },
            { 0x19A320,0x04, },
            { 0x19A3E8,0x40, },
            { 0x19B450,0x08, },
            { 0x193E80,0x10, },
            { 0x193F00,0x10, },
            { 0x19B068,0x08, },
            { 0x193C80,0x4, },
        };
        /// <summary>
        /// Column count. It bounds the getdata and setdata loops, and the indexer returns null for
        /// any index at or past it.
        /// </summary>
        public static int totalnum = 12;
        /// <summary>
        /// Sizes for the per-item arrays. Field initializers read them, so each item's arrays are
        /// sized when it is constructed, and later changes here do not resize existing arrays. With
        /// boolnum and stringnum at 0, boo and str are empty and their loops do nothing.
        /// </summary>
        public static int doublenum = 12;
        public static int boolnum = 0;
        public static int stringnum = 0;
        /// <summary>
        /// Shared edit buffer for a multi-selection: dou, boo and str hold the values the dialog
        /// starts from, and mySelectedItems lists the items that receive changes.
        /// </summary>
        public class selectitem
        {
            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];
            /// <summary>
            /// Must be assigned before a confirmed window() call, because the final notification
            /// loop runs over it even when no value changed.
            /// </summary>
            public ObservableCollection<item> mySelectedItems;
            /// <summary>
            /// Opens items_window modally on the buffer arrays. If the dialog leaves flg true, only
            /// the slots whose value differs from the buffer are copied, into the buffer and into
            /// every selected item. Slots left unedited keep each item's own value, so items that
            /// differed in such a slot still differ afterwards.
            /// </summary>
            public void window()
            {
                items_window iw = new items_window(dou, boo, str);
                iw.ShowDialog();
                // With flg false nothing below runs, so neither the buffer nor the selected items
                // are updated.
                if (!iw.flg) return;
                // Example: if the buffer holds dou[1] = 5 and the dialog returns 8, dou[1] becomes
                // 8 in the buffer and in each selected item; a slot returned unchanged is skipped.
                for (int i = 0; i < dou.Length; i++)
                {
                    if (dou[i] != iw.doubles.dou[i])
                    {
                        dou[i] = iw.doubles.dou[i];
                        foreach (item itemz in mySelectedItems) itemz.dou[i] = iw.doubles.dou[i];
                    }
                }
                for (int i = 0; i < boo.Length; i++)
                {
                    if (boo[i] != iw.bools.boo[i])
                    {
                        boo[i] = iw.bools.boo[i];
                        foreach (item itemz in mySelectedItems) itemz.boo[i] = iw.bools.boo[i];
                    }
                }
                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] != iw.strings.str[i])
                    {
                        str[i] = iw.strings.str[i];
                        foreach (item itemz in mySelectedItems) itemz.str[i] = iw.strings.str[i];
                    }
                }
                // An empty property name tells WPF bindings that all properties changed, so every
                // indexer cell of each item is read again.
                foreach (item itemz in mySelectedItems) itemz.RaisePropertyChanged("");
            }
        }
        /// <summary>
        /// One record, identified by num, whose columns are cached in dou, boo and str and shown
        /// through the indexer.
        /// </summary>
        public class item : INotifyPropertyChanged
        {
            /// <summary>
            /// num is set before getdata because getdata multiplies it by each block's stride to
            /// find every column address.
            /// </summary>
            public item(int nums, rulesdata _rulesdatas, string names)
            {
                num = nums;
                name = names;
                getdata(_rulesdatas);
            }
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raises PropertyChanged only when a handler is attached; selectitem passes an empty
            /// name to refresh every binding.
            /// </summary>
            public void RaisePropertyChanged(string PropertyName)
            {
                if (PropertyChanged!=null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
                }
            }
            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];
            public int _num;
            public string _name;
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            public int num
            {
                get { return _num; }
                set { _num = value; }
            }
            /// <summary>
            /// Returns a column's display value: null past totalnum, a mark or string for the bool
            /// and string kinds, and for double kinds a form chosen by the column header, falling
            /// back to the raw double. Each call decodes from dou again, so the result follows the
            /// current cache.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    if (index >= totalnum) return null;
                    // A bool column shows ○ only for a stored true; false and null both show ×.
                    if (itemset[index, 0] == 1)
                    {
                        if (boo[itemset[index, 1]] == true && boo[itemset[index, 1]].HasValue) return "○";
                        return "×";
                    }
                    if (itemset[index, 0] == 2) return str[itemset[index, 1]];
                    // Skill-code columns show the name of the matching itemskillset row. A stored
                    // code absent from itemskillset, such as 0x01, shows an empty string.
                    if (itemsname[index] == "1x特技项" || itemsname[index] == "2x特技项" || itemsname[index] == "3x特技项" || itemsname[index] == "4x特技项")
                    {
                        int i = 0;
                        for (; i < itemskillset.GetLength(0); i++)
                        {
                            // The stored code is a double and must equal the table's integer code
                            // exactly to match.
                            if (dou[itemset[index, 1]] == itemskillset[i, 0]) break;
                        }
                        if (i >= itemskillset.GetLength(0)) return "";
                        return itemskillname[i];
                    }

                    // Modify-value columns are decoded by the skill code stored in the column just
                    // before them, first by size and then by method.
                    if (itemsname[index] == "1x修改值" || itemsname[index] == "2x修改值" || itemsname[index] == "3x修改值" || itemsname[index] == "4x修改值")
                    {
                        int i = 0;
                        for (; i < itemskillset.GetLength(0); i++)
                        {
                            if (dou[itemset[index - 1, 1]] == itemskillset[i, 0]) break;
                        }
                        // Without a known skill code there is no size or method to apply, so
                        // nothing is shown.
                        if (i == itemskillset.GetLength(0)) return "";
                        double x;
                        int xi;
                        // Size 0 keeps the low byte and size 1 the low 16 bits. Size 2 reads the
                        // low 16 bits as signed: shifting left and then arithmetically right by 16
                        // copies bit 15 into the upper bits, so 0xFFF8 becomes -8.
                        switch (itemskillset[i, 1])
                        {
                            case 0: x = Convert.ToDouble(Convert.ToInt32(dou[itemset[index, 1]]) & 0xFF); break;
                            case 1: x = Convert.ToDouble(Convert.ToInt32(dou[itemset[index, 1]]) & 0xFFFF); break;
                            case 2: xi = (Convert.ToInt32(dou[itemset[index, 1]]) & 0xFFFF) << 16 >> 16; x = Convert.ToDouble(xi); break;
                            default: x = 0; break;
                        }
                        // Methods rescale the raw number, and unlisted methods such as 0 leave it
                        // unchanged. Example: code 0x04 uses size 2 and method 4, so a stored
                        // 0xFFF8 reads as -8 and shows -1.
                        switch (itemskillset[i, 2])
                        {
                            case 2: x /= 2; break;
                            case 3: x /= 4; break;
                            case 4: x /= 8; break;
                            case 5: x /= 100; break;
                            case 6: x *= 0x20; break;
                            case 7: x *= 0x80; break;
                            // Example: a raw 26214 gives about 99.998.
                            case 8: x /= 262.144; break;
                            // Example: a raw 0x1000 (4096) gives 120 - 16 = 104.
                            case 9: x = 120 - x / 256; break;
                            case 0xa: x /= 16; break;
                            case 0xb: x /= 256; break;
                            case 0xc: x /= 10; break;
                            // Example: a raw 29000 shows 1000.
                            case 0xd: x = 30000 - x; break;
                            case 0xe: x *= 25; break;
                            case 22: x--; break;
                            // Methods 23 to 25 and 28 reduce the value to a small index for a name
                            // table; 23 also caps it at 0x11 so it stays inside arms.
                            case 23: x = Convert.ToDouble(Convert.ToInt32(x) & 0x1F); if (x > 0x11) x = 0x11; break;
                            case 24: x = Convert.ToDouble(Convert.ToInt32(x) & 0x3); if (x > 2) x = 2; break;
                            case 25: x = Convert.ToDouble(Convert.ToInt32(x) & 0x7); if (x > 7) x = 7; break;
                            case 26: x = -x; break;
                            case 27: x = -x / 256; break;
                            case 28: x = Convert.ToDouble(Convert.ToInt32(x) & 0x3); break;
                            case 29: x /= 8; break;
                            // 65..89 maps to 0..24, and 97..121 maps to 25..49 after subtracting
                            // 7. Values outside 65..121, or in 90..96, become 50.
                            case 35:
                                if ((x > 121||x < 65)|| (x < 97 && x > 89))
                                {
                                    x = 50;
                                }
                                else
                                {
                                    if (x >= 97) x -=7;
                                    x -= 65;
                                }
                                break;
                        }
                        // Bits 0x4, 0x8, 0x40 and 0x80 each add a fixed label, and bits 0x30 add a
                        // two-bit level. Parts left unset stay null, which concatenates as empty.
                        // Example: 0x2C gives |致伤无效||捕缚无效||直接攻击体力2|.
                        if (itemskillname[i] == "致伤捕缚等")
                        {
                            int y = Convert.ToInt32(x);
                            string[] s = new string[5];
                            if ((y & 0x4) != 0) s[0] = "|致伤无效|";
                            if ((y & 0x8) != 0) s[1] = "|捕缚无效|";
                            if ((y & 0x30) != 0) s[2] = "|直接攻击体力" + Convert.ToString((y & 0x30) >> 4) + "|";
                            if ((y & 0x40) != 0) s[3] = "|体力下降无效|";
                            if ((y & 0x80) != 0) s[4] = "|自动归阵（hasBUG）|";
                            return s[0] + s[1] + s[2] + s[3] + s[4];
                        }
                        // Teacher types keep only the low two bits and name the attribute, so 5
                        // shows 武 (index 1).
                        if (itemskillname[i] == "教师特攻增加类" || itemskillname[i] == "教师普攻增加类" || itemskillname[i] == "教师战法增加类" || itemskillname[i] == "教师混乱挑衅增加类")
                        {
                            int y = Convert.ToInt32(x);
                            y = y & 3;
                            return attributes[y];
                        }
                        // The low ten bits index abilitysname, falling back to the number when the
                        // name is empty. Bits 0x400, 0x800 and 0x1000 each choose between two
                        // labels, and zero returns an empty string. Example: 0x0C05 gives ability
                        // 5's name, |有战法图|, |有信息条| and |自己发动|.
                        if (itemskillname[i] == "自动战法号")
                        {
                            int y = Convert.ToInt32(x);
                            string[] s = new string[4];
                            if (y != 0)
                            {
                                if (MainWindow.mw.abilitysname[(y & 0x3ff)] == "") s[0] = "|战法号" + Convert.ToString(y & 0x3FF) + "|";
                                else s[0] = "|" + MainWindow.mw.abilitysname[(y & 0x3ff)] + "|";
                                if ((y & 0x400) != 0) s[1] = "|有战法图|";else s[1] = "|无战法图|";
                                if ((y & 0x800) != 0) s[2] = "|有信息条|";else s[2] = "|无信息条|";
                                if ((y & 0x1000) != 0) s[3] = "|敌人发动|";else s[3] = "|自己发动|";
                            }
                            return s[0] + s[1] + s[2] + s[3];
                        }
                        // Bits 0x1 to 0x10 each add one stage label in bit order; zero gives an
                        // empty string.
                        if (itemskillname[i] == "战法触发延时阶段号")
                        {
                            int y = Convert.ToInt32(x);
                            string[] s = new string[5];
                            if (y != 0)
                            {
                                if ((y & 0x1) != 0) s[0] = "|原战法|";
                                if ((y & 0x2) != 0) s[1] = "|连锁1|";
                                if ((y & 0x4) != 0) s[2] = "|连锁2|";
                                if ((y & 0x8) != 0) s[3] = "|连锁3|";
                                if ((y & 0x10) != 0) s[4] = "|自动战法|";
                            }
                            return s[0] + s[1] + s[2] + s[3] + s[4];
                        }
                        if (itemskillname[i] == "普攻对己延时")
                        {
                            // Each set bit looks up lastskillsname at the bit number plus a section
                            // offset: 0 here, then 8, 16, 24, 32 and 40 in the five sections
                            // below. An empty name falls back to the number, and zero returns "".
                            int y = Convert.ToInt32(x);
                            string[] s = new string[8];
                            if (y != 0)
                            {
                                int k = 0;
                                for (; k < 8; k++) if ((y & (1 << k)) != 0)
                                    {
                                        if (MainWindow.mw.lastskillsname[k] != "") s[k] = "|" + MainWindow.mw.lastskillsname[k] + "|";
                                        else s[k] = "|" + Convert.ToString(k) + "|";
                                    }
                            }
                            return s[0]+s[1]+s[2]+s[3]+s[4]+s[5]+s[6]+s[7];
                        }
                        if (itemskillname[i] == "普攻对敌延时")
                        {
                            // Offset 8: bit 0x2 reads lastskillsname[9].
                            int y = Convert.ToInt32(x);
                            string[] s = new string[8];
                            if (y != 0)
                            {
                                int k = 0;
                                for (; k < 8; k++) if ((y & (1 << k)) != 0)
                                    {
                                        if (MainWindow.mw.lastskillsname[k+8] != "") s[k] = "|" + MainWindow.mw.lastskillsname[k+8] + "|";
                                        else s[k] = "|" + Convert.ToString(k+8) + "|";
                                    }
                            }
                            return s[0] + s[1] + s[2] + s[3] + s[4] + s[5] + s[6] + s[7];
                        }
                        if (itemskillname[i] == "特攻对己延时")
                        {
                            int y = Convert.ToInt32(x);
                            string[] s = new string[8];
                            if (y != 0)
                            {
                                int k = 0;
                                for (; k < 8; k++) if ((y & (1 << k)) != 0)
                                    {
                                        if (MainWindow.mw.lastskillsname[k+16] != "") s[k] = "|" + MainWindow.mw.lastskillsname[k+16] + "|";
                                        else s[k] = "|" + Convert.ToString(k+16) + "|";
                                    }
                            }
                            return s[0] + s[1] + s[2] + s[3] + s[4] + s[5] + s[6] + s[7];
                        }
                        if (itemskillname[i] == "特攻对敌延时")
                        {
                            int y = Convert.ToInt32(x);
                            string[] s = new string[8];
                            if (y != 0)
                            {
                                int k = 0;
                                for (; k < 8; k++) if ((y & (1 << k)) != 0)
                                    {
                                        if (MainWindow.mw.lastskillsname[k+24] != "") s[k] = "|" + MainWindow.mw.lastskillsname[k+24] + "|";
                                        else s[k] = "|" + Convert.ToString(k+24) + "|";
                                    }
                            }
                            return s[0] + s[1] + s[2] + s[3] + s[4] + s[5] + s[6] + s[7];
                        }
                        if (itemskillname[i] == "战法对己延时")
                        {
                            int y = Convert.ToInt32(x);
                            string[] s = new string[8];
                            if (y != 0)
                            {
                                int k = 0;
                                for (; k < 8; k++) if ((y & (1 << k)) != 0)
                                    {
                                        if (MainWindow.mw.lastskillsname[k+32] != "") s[k] = "|" + MainWindow.mw.lastskillsname[k+32] + "|";
                                        else s[k] = "|" + Convert.ToString(k+32) + "|";
                                    }
                            }
                            return s[0] + s[1] + s[2] + s[3] + s[4] + s[5] + s[6] + s[7];
                        }
                        if (itemskillname[i] == "战法对敌延时")
                        {
                            int y = Convert.ToInt32(x);
                            string[] s = new string[8];
                            if (y != 0)
                            {
                                int k = 0;
                                for (; k < 8; k++) if ((y & (1 << k)) != 0)
                                    {
                                        if (MainWindow.mw.lastskillsname[k+40] != "") s[k] = "|" + MainWindow.mw.lastskillsname[k+40] + "|";
                                        else s[k] = "|" + Convert.ToString(k+40) + "|";
                                    }
                            }
                            return s[0] + s[1] + s[2] + s[3] + s[4] + s[5] + s[6] + s[7];
                        }
                        // The decoding above keeps this value between 0 and 0x11, and a value at
                        // or past the table length shows an empty string.
                        if (itemskillname[i] == "强制兵种")
                        {
                            if (x < arms.Length) return arms[(int)x];
                            return "";
                        }
                        if (itemskillname[i] == "强制系统")
                        {
                            if (x < syss.Length) return syss[(int)x];
                            return "";
                        }
                        if (itemskillname[i] == "强制特攻")
                        {
                            if (x < attaract.Length) return attaract[(int)x];
                            return "";
                        }
                        // Any other skill shows the scaled number as text, which can be fractional
                        // after a dividing method.
                        return Convert.ToString(x);
                    }
                    // 作用 and 类型 index their name tables by the stored double truncated toward
                    // zero; a value at or past the table length shows an empty string.
                    if (itemsname[index] == "作用")
                    {
                        if (dou[itemset[index, 1]] < range.Length) return range[(int)dou[itemset[index, 1]]];
                        return "";
                    }
                    if (itemsname[index] == "类型")
                    {
                        if (dou[itemset[index, 1]] < rangeset.Length) return rangeset[(int)dou[itemset[index, 1]]];
                        return "";
                    }
                    // The learned item is read only for values below 50, matching the upper bound
                    // 49 that itemsset gives this column. The list it reads depends on 类型 in the
                    // previous column.
                    if (itemsname[index] == "习得项")
                    {
                        if (dou[itemset[index, 1]] < 50)
                        {
                            if (dou[itemset[index - 1, 1]] == 0)
                            {
                                // For an ability this joins the index with fields 1, 3, 4 and 5 of
                                // its learnedabilityitems entry, separated by '-'. dou[10] is this
                                // column's own slot.
                                return Convert.ToString((int)dou[10]) + "-" + MainWindow.mw.learnedabilityitems[(int)dou[10]][1] + "-" + MainWindow.mw.learnedabilityitems[(int)dou[10]][3] + "-" + MainWindow.mw.learnedabilityitems[(int)dou[10]][4] + "-" + MainWindow.mw.learnedabilityitems[(int)dou[10]][5];
                            }
                            if (dou[itemset[index - 1, 1]] == 1)
                            {
                                // For a skill it shows the first string of the learnedskillitems
                                // entry, or the number when that string is empty.
                                if (MainWindow.mw.learnedskillitems[(int)dou[itemset[index, 1]]].str[0] != "") return MainWindow.mw.learnedskillitems[(int)dou[itemset[index, 1]]].str[0];
                                return Convert.ToString(dou[itemset[index, 1]]);
                            }
                        }
                        // Any other 类型 value, or an index of 50 or more, shows 无.
                        return "无";
                    }
                    // Remaining double columns, such as 习得率, return the raw value read from the
                    // record.
                    return dou[itemset[index, 1]];
                }
            }
            /// <summary>
            /// Reads every column from rulesdata into the slot that readdata reports through type.
            /// The address formula must stay identical to setdata's so that edits go back to the
            /// same bytes.
            /// </summary>
            public void getdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < totalnum; i++)
                {
                    // Example: column 3 uses blockset row 1 (base 0x146AB0, stride 0x10) and
                    // offset 6, so record 2 reads from 0x146AB0 + 0x20 + 6 = 0x146AD6.
                    int address = itemsset[i, 1] + blockset[itemsset[i, 0], 0] + blockset[itemsset[i, 0], 1] * num;
                    double d;
                    bool? b;
                    string s;
                    int type;
                    // Passes the shift, mask, bounds and method columns of itemsset; the column
                    // not read here is left out.
                    _rulesdata.readdata(address, itemsset[i, 2], itemsset[i, 3], itemsset[i, 4], itemsset[i, 5], itemsset[i, 7], out d, out b, out s,out type);
                    // A type outside 0..2 discards the value read.
                    switch (type)
                    {
                        case 0: dou[itemset[i, 1]] = d; break;
                        case 1: boo[itemset[i, 1]] = b; break;
                        case 2: str[itemset[i, 1]] = s; break;
                        default: break;
                    }
                }
                return;
            }
            /// <summary>
            /// Writes every column back. The value sent follows itemset's kind rather than
            /// readdata's type, and the unused arguments stay 0, false or "".
            /// </summary>
            public void setdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < totalnum; i++)
                {
                    double d=0;
                    bool? b=false;
                    string s="";
                    // Same formula as getdata. For column 11, record 2 writes at 0x192C80 + 0x10 +
                    // 4 = 0x192C94.
                    int address = itemsset[i, 1] + blockset[itemsset[i, 0], 0] + blockset[itemsset[i, 0], 1] * num;
                    // A kind above 2 returns from the method, so that column and every later one
                    // go unwritten; with the current itemset, every kind is 0.
                    if( itemset[i,0] >2)return;
                    switch (itemset[i, 0])
                    {
                        case 0: d = dou[itemset[i, 1]]; break;
                        case 1: b = boo[itemset[i, 1]]; break;
                        case 2: s = str[itemset[i, 1]]; break;
                        default: break;
                    }
                    // Sends the same shift, mask, bounds and method used when reading, along with
                    // the value for this column's kind.
                    _rulesdata.writedata(address, itemsset[i, 2], itemsset[i, 3], itemsset[i, 4], itemsset[i, 5], itemsset[i, 7],d,b,s);
                }
            }

        }
    }
}

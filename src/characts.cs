using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace welnolor
{
    /// <summary>
    /// Column descriptions and decoding for the character table. Each of the totalnum columns is
    /// described at the same row index in charactsset, charactset and charactsname, and
    /// characts_window.dox gives its group and limits.
    /// </summary>
    public class characts
    {
        /// <summary>
        /// The tables are built once with loops. A character record is 0x300 bytes: blockset rows
        /// 3, 4 and 5 are its 1X, 2X and 3X sections of 0x100 bytes each. Section X fills columns
        /// 280 * (X - 1) to 280 * X - 1: columns b + j (j 0 to 231) are section bytes j, and
        /// columns b + 232 + t (t 0 to 47) are the timed skill flags, bit t % 8 of byte 0xE8 + t /
        /// 8. Columns 840 to 843 are bytes 0 to 3 of row 7, and 844 to 859 are bytes 0 to 15 of
        /// row 9, of which 852 to 859 are the signed absorb values. The first commit gives no field
        /// list for a character, so every byte is shown as it is.
        /// </summary>
        static characts()
        {
            charactsset = new int[totalnum, 8];
            charactset = new int[totalnum, 2];
            charactsname = new string[totalnum];
            charactsdox = new int[totalnum, 3];
            int d = 0, b = 0;
            for (int x = 0; x < totalnum; x++)
            {
                int j = x % 280;
                if (x < 840 && j < 232)
                {
                    // Section byte j: row X + 2, unsigned 0 to 255.
                    int[] row = { x / 280 + 3, j, 0, 0xff, 0, 255, 0, 0 };
                    for (int i = 0; i < 8; i++) charactsset[x, i] = row[i];
                    charactset[x, 0] = 0; charactset[x, 1] = d++;
                    charactsname[x] = "偏移" + j.ToString("X2");
                }
                else if (x < 840)
                {
                    // Timed skill t: one bit, read and written as a flag (method 1).
                    int t = j - 232;
                    int[] row = { x / 280 + 3, 0xE8 + t / 8, t % 8, 1, 0, 1, 0, 1 };
                    for (int i = 0; i < 8; i++) charactsset[x, i] = row[i];
                    charactset[x, 0] = 1; charactset[x, 1] = b++;
                    charactsname[x] = "延时" + Convert.ToString(t);
                }
                else
                {
                    // A negative min makes readdata sign-extend the byte, as armyattributes'
                    // absorb bytes: -5 is stored as 0xFB.
                    int[] row = { x < 844 ? 7 : 9, x < 844 ? x - 840 : x - 844, 0, 0xff, x < 852 ? 0 : -128, x < 852 ? 255 : 127, 0, 0 };
                    for (int i = 0; i < 8; i++) charactsset[x, i] = row[i];
                    charactset[x, 0] = 0; charactset[x, 1] = d++;
                    if (x < 852) charactsname[x] = "全局" + Convert.ToString(x - 840);
                    else charactsname[x] = "属性" + Convert.ToString(x - 851) + "吸收";
                }
                charactsdox[x, 0] = x >= 840 ? 300 : x / 280 * 100 + (j >= 232 ? 34 : j >= 0xAE ? 27 : j >= 0x74 ? 20 : j >= 0x3A ? 14 : 0);
                charactsdox[x, 1] = charactsset[x, 4];
                charactsdox[x, 2] = charactsset[x, 5];
            }
        }

        /// <summary>
        /// Per column: {blockset row, byte offset in the record, bit shift, bit mask, lower bound,
        /// upper bound, not read here, method}, handed to readdata and writedata. The rows are
        /// those of items.blockset.
        /// </summary>
        public static int[,] charactsset;
        /// <summary>
        /// Per column: {storage kind, slot}. Kind 0 stores into dou and 1 into boo; the slots
        /// count up in column order.
        /// </summary>
        public static int[,] charactset;
        /// <summary>
        /// Column headers. loadcharacts shows lastskillsname and attributesname instead where those
        /// are not empty.
        /// </summary>
        public static string[] charactsname;
        /// <summary>
        /// characts_window.dox: one row per column, {group, lowest, highest}. The group picks the
        /// tab: section bytes 0x00-0x39 are 0 (基本), 0x3A-0x73 14 (特攻), 0x74-0xAD 20 (战法),
        /// 0xAE-0xE7 27 (普攻) and the timed skills 34 (状态), plus 100 for 2X and 200 for 3X; the
        /// global columns are 300 (全局). No group lies in 42-99, 142-199 or 242-299, and no tab
        /// gets more than 58 columns. The limits are the field's bounds in charactsset.
        /// </summary>
        public static int[,] charactsdox;

        /// <summary>
        /// 3 * 232 section bytes and 20 global bytes are numbers; 3 * 48 timed skills are flags.
        /// </summary>
        public static int totalnum = 860;
        public static int doublenum = 716;
        public static int boolnum = 144;
        public static int stringnum = 0;

        /// <summary>
        /// Shared edit state for a multi-selection. The dialog edits these arrays, and changed
        /// fields are copied to every selected character.
        /// </summary>
        public class selectitem
        {
            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];
            public ObservableCollection<charact> mySelectedItems;
            /// <summary>
            /// Opens the dialog modally. When it is not confirmed (flg false), neither these arrays
            /// nor any character change.
            /// </summary>
            public void window()
            {
                characts_window cw = new characts_window(dou, boo, str);
                cw.ShowDialog();
                if (!cw.flg) return;
                for (int i = 0; i < dou.Length; i++)
                {
                    // Only fields the dialog changed are pushed, so a field left as shown keeps
                    // each character's own value.
                    if (dou[i] != cw.doubles.dou[i])
                    {
                        dou[i] = cw.doubles.dou[i];
                        foreach (charact itemz in mySelectedItems) itemz.dou[i] = cw.doubles.dou[i];
                    }
                }
                for (int i = 0; i < boo.Length; i++)
                {
                    if (boo[i] != cw.bools.boo[i])
                    {
                        boo[i] = cw.bools.boo[i];
                        foreach (charact itemz in mySelectedItems) itemz.boo[i] = cw.bools.boo[i];
                    }
                }
                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] != cw.strings.str[i])
                    {
                        str[i] = cw.strings.str[i];
                        foreach (charact itemz in mySelectedItems) itemz.str[i] = cw.strings.str[i];
                    }
                }
                // An empty property name refreshes every indexer column.
                foreach (charact itemz in mySelectedItems) itemz.RaisePropertyChanged("");
            }
        }
        /// <summary>
        /// One character record. name, ability1 to ability4, armys and abilitys come from
        /// character.ini or the game and are only shown; the indexer columns are read and written
        /// by getdata and setdata at addresses computed from num.
        /// </summary>
        public class charact : INotifyPropertyChanged
        {
            /// <summary>
            /// num is assigned first because getdata uses it to pick the record.
            /// </summary>
            public charact(int nums, rulesdata _rulesdatas, string names, int ability1s, int ability2s, int ability3s, int ability4s, string armyss, string abilityss)
            {
                num = nums;
                name = names;
                ability1 = ability1s;
                ability2 = ability2s;
                ability3 = ability3s;
                ability4 = ability4s;
                armys = armyss;
                abilitys = abilityss;
                getdata(_rulesdatas);
            }
            public event PropertyChangedEventHandler PropertyChanged;
            public void RaisePropertyChanged(string PropertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
                }
            }
            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];
            public int num { get; set; }
            public string name { get; set; }
            public int ability1 { get; set; }
            public int ability2 { get; set; }
            public int ability3 { get; set; }
            public int ability4 { get; set; }
            public string armys { get; set; }
            public string abilitys { get; set; }
            /// <summary>
            /// Column index of the grid minus 8: a flag shows ○ or ×, a byte its number.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    if (index >= totalnum) return null;
                    if (charactset[index, 0] == 1)
                    {
                        if (boo[charactset[index, 1]] == true) return "○";
                        return "×";
                    }
                    return dou[charactset[index, 1]];
                }
            }
            /// <summary>
            /// Reads every column into the slot that readdata reports through type. The address
            /// formula must stay identical to setdata's.
            /// </summary>
            public void getdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < totalnum; i++)
                {
                    // Section 2 byte 5 of character 3: 5 + 0x6400 + 0x300 * 3 = 0x6D05.
                    int address = charactsset[i, 1] + items.blockset[charactsset[i, 0], 0] + items.blockset[charactsset[i, 0], 1] * num;
                    double d;
                    bool? b;
                    string s;
                    int type;
                    _rulesdata.readdata(address, charactsset[i, 2], charactsset[i, 3], charactsset[i, 4], charactsset[i, 5], charactsset[i, 7], out d, out b, out s, out type);
                    switch (type)
                    {
                        case 0: dou[charactset[i, 1]] = d; break;
                        case 1: boo[charactset[i, 1]] = b; break;
                        case 2: str[charactset[i, 1]] = s; break;
                        default: break;
                    }
                }
            }
            /// <summary>
            /// Writes every column back. The value sent follows charactset's kind.
            /// </summary>
            public void setdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < totalnum; i++)
                {
                    double d = 0;
                    bool? b = false;
                    string s = "";
                    int address = charactsset[i, 1] + items.blockset[charactsset[i, 0], 0] + items.blockset[charactsset[i, 0], 1] * num;
                    switch (charactset[i, 0])
                    {
                        case 0: d = dou[charactset[i, 1]]; break;
                        case 1: b = boo[charactset[i, 1]]; break;
                        case 2: s = str[charactset[i, 1]]; break;
                        default: break;
                    }
                    _rulesdata.writedata(address, charactsset[i, 2], charactsset[i, 3], charactsset[i, 4], charactsset[i, 5], charactsset[i, 7], d, b, s);
                }
            }
        }
    }
}

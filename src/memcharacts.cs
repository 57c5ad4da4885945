using System.ComponentModel;

namespace welnolor
{
    /// <summary>
    /// Character names and the seven columns of character.ini, read from the game's name table
    /// (block 0 of name_data, one 292-byte record per character) after R打开.
    /// </summary>
    public class memcharacts
    {
        public static string[] memcharactsname = new string[] { "名", "姓", "统率", "武力", "智力", "政治", "兵科", "战法" };

        /// <summary>
        /// One row per column: [kind, slot]. Kind 2 reads str, kind 0 reads dou.
        /// </summary>
        public static int[,] memcharactset = new int[,] { { 2, 0 }, { 2, 1 }, { 0, 0 }, { 0, 1 }, { 0, 2 }, { 0, 3 }, { 0, 4 }, { 0, 5 } };

        /// <summary>
        /// Rows are [base, stride] in name_data: characters, items, abilities.
        /// </summary>
        public static int[,] blockset = rulesdata.blockset;

        /// <summary>
        /// One row per field: [block row, offset in record, bit shift, mask, min, max,
        /// unused, method], as memitems.memitemsset. These offsets are this program's own
        /// choice: given name text at 0x04 and family name at 0x11 (13 bytes each, method 33),
        /// then one byte each for 统率, 武力, 智力, 政治, 兵科 and 战法 at 0x1E to 0x23.
        /// </summary>
        public static int[,] memcharactsset = new int[,]
        {
            { 0, 0x04, 13, 0, 0, 0, 0, 33 },
            { 0, 0x11, 13, 0, 0, 0, 0, 33 },
            { 0, 0x1E, 0, 0xFF, 0, 0xFF, 0, 0 },
            { 0, 0x1F, 0, 0xFF, 0, 0xFF, 0, 0 },
            { 0, 0x20, 0, 0xFF, 0, 0xFF, 0, 0 },
            { 0, 0x21, 0, 0xFF, 0, 0xFF, 0, 0 },
            { 0, 0x22, 0, 0xFF, 0, 0xFF, 0, 0 },
            { 0, 0x23, 0, 0xFF, 0, 0xFF, 0, 0 }
        };

        public static int totalnum = 8;

        public static int doublenum = 6;

        public static int boolnum = 0;

        public static int stringnum = 2;

        public class memcharact : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public void RaisePropertyChanged(string PropertyName)
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
                }
            }//RaisePropertyChanged

            public int _num;

            public int num
            {
                set
                {
                    _num = value;
                }
                get
                {
                    return _num;
                }
            }

            public double[] dou = new double[doublenum];

            public bool?[] boo = new bool?[boolnum];

            public string[] str = new string[stringnum];

            public memcharact(int nums, rulesdata _rulesdatas)
            {
                num = nums;
                getdata(_rulesdatas);
            }//memcharact

            /// <summary>
            /// 兵科 shows its MainWindow.arms name and 战法 its ability name where there is one;
            /// otherwise a column shows its value.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    if (index >= totalnum) return null;
                    if (memcharactset[index, 0] == 2) return str[memcharactset[index, 1]];
                    double d = dou[memcharactset[index, 1]];
                    if (memcharactsname[index] == "兵科" && d < MainWindow.arms.Length) return MainWindow.arms[(int)d];
                    if (memcharactsname[index] == "战法" && !string.IsNullOrEmpty(MainWindow.mw.abilitysname[(int)d])) return MainWindow.mw.abilitysname[(int)d];
                    return d;
                }
            }

            public void getdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < totalnum; i++)
                {
                    int address = memcharactsset[i, 1] + blockset[memcharactsset[i, 0], 0] + blockset[memcharactsset[i, 0], 1] * num;
                    double d;
                    bool? b;
                    string s;
                    int type;
                    _rulesdata.memreaddata(address, memcharactsset[i, 2], memcharactsset[i, 3], memcharactsset[i, 4], memcharactsset[i, 5], memcharactsset[i, 7], out d, out b, out s, out type);
                    switch (type)
                    {
                        case 0:
                            dou[memcharactset[i, 1]] = d;
                        break;
                        case 1:
                            boo[memcharactset[i, 1]] = b;
                        break;
                        case 2:
                            str[memcharactset[i, 1]] = s;
                        break;
                    }
                }
            }
        }
    }
}

/*
 * Reads and writes one string field per record through memreaddata and memwritedata on a rulesdata
 * object, using the same table layout as attributes. The static constructor fills the tables
 * before any memitem exists, which fixes the sizes of each memitem's dou, boo and str arrays at 0,
 * 0 and 1. A memitem loads its field in its constructor, exposes it through the indexer and sends
 * it back with setdata.
 */
using System.ComponentModel;

namespace welnolor
{
    public class memitems
    {
        public static string[] memitemsname;

        /// <summary>
        /// Per field [kind, slot]: the single row {2, 0} puts the value in str[0], and kind 2 makes
        /// the indexer return that string.
        /// </summary>
        public static int[,] memitemset;

        /// <summary>
        /// Rows of [base, stride]. The one field uses row 1, so record n's field sits at 438004 +
        /// 76n.
        /// </summary>
        public static int[,] blockset;

        public static int[,] memitemsset;

        public static int totalnum;

        public static int doublenum;

        public static int boolnum;

        public static int stringnum;

        /// <summary>
        /// Runs before the first use of memitems' statics, including the reads in memitem's array
        /// initializers, so the counts below are set before any array is sized.
        /// </summary>
        static memitems()
        {
            memitemsname =
            new string[]
            {
                "名称"
            };
            memitemset = new int[1, 2]
            {
                {
                    2,
                    0
                }
            };
            blockset = new int[3, 2]
            {
                {
                    0,
                    292
                },
                {
                    438000,
                    76
                },
                {
                    460800,
                    168
                }
            };
            // One row per field: [block row, offset in record, bit shift, mask, min, max,
            // unused, method]. Example: num 2 gives 4 + 438000 + 76 * 2 = 438156.
            memitemsset = new int[1, 8]
            {
                {
                    1,
                    4,
                    13,
                    0,
                    0,
                    0,
                    0,
                    33
                }
            };
            // totalnum must not exceed the rows of memitemsset and memitemset. A stringnum of 1
            // gives room for slot 0, which the one string row uses.
            totalnum = 1;
            doublenum = 0;
            boolnum = 0;
            stringnum = 1;
        }

        public class memitem : INotifyPropertyChanged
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

            /// <summary>
            /// num must be set before getdata, which uses it to compute the address.
            /// </summary>
            public memitem(int nums, rulesdata _rulesdatas)
            {
                num = nums;
                getdata(_rulesdatas);
            }//memitem

            /// <summary>
            /// Index 0 returns str[0], the loaded string; any index from 1 up returns null.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    if (index >= totalnum) return null;
                    if (memitemset[index, 0] == 1)
                    {
                        if (boo[memitemset[index, 1]] == true) return "○"; else return "×";
                    }
                    else if (memitemset[index, 0] == 2) return str[memitemset[index, 1]];
                    else return dou[memitemset[index, 1]];
                }
            }

            public void getdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < totalnum; i++)
                {
                    int address = memitemsset[i, 1] + blockset[memitemsset[i, 0], 0] + blockset[memitemsset[i, 0], 1] * num;
                    double d;
                    bool? b;
                    string s;
                    int type;
                    _rulesdata.memreaddata(address, memitemsset[i, 2], memitemsset[i, 3], memitemsset[i, 4], memitemsset[i, 5], memitemsset[i, 7], out d, out b, out s, out type);
                    // The array comes from the type that memreaddata reports, and the slot comes
                    // from memitemset. A type outside 0 to 2 stores nothing and leaves str[0]
                    // null.
                    switch (type)
                    {
                        case 0:
                            dou[memitemset[i, 1]] = d;
                        break;
                        case 1:
                            boo[memitemset[i, 1]] = b;
                        break;
                        case 2:
                            str[memitemset[i, 1]] = s;
                        break;
                    }
                }
            }

            public void setdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < totalnum; i++)
                {
                    double d = 0;
                    bool? b = false;
                    string s = "";
                    int address = memitemsset[i, 1] + blockset[memitemsset[i, 0], 0] + blockset[memitemsset[i, 0], 1] * num;
                    // A kind above 2 stops the method before that row or any later row is written.
                    // For the single kind-2 row, s carries str[0] while d and b stay at 0 and
                    // false.
                    if (memitemset[i, 0] > 2) return;
                    switch (memitemset[i, 0])
                    {
                        case 0:
                            d = dou[memitemset[i, 1]];
                        break;
                        case 1:
                            b = boo[memitemset[i, 1]];
                        break;
                        case 2:
                            s = str[memitemset[i, 1]];
                        break;
                    }
                    // The address and packing columns match those that getdata read with, so the
                    // string is written back to the place it was loaded from.
                    _rulesdata.memwritedata(address, memitemsset[i, 2], memitemsset[i, 3], memitemsset[i, 4], memitemsset[i, 5], memitemsset[i, 7], d, b, s);
                }
            }
        }
    }
}

/*
 * Loads, shows and writes back eleven byte fields of numbered army-attribute records in a
 * rulesdata buffer, using the same table-driven scheme as the ability records. armyattributesset
 * says where and how each field is stored, armyattributesname labels it, and armyattributeset
 * places it in dou. Each armyattribute reads its fields through readdata when it is built and
 * writes them through writedata in setdata. The indexer shows the first three fields as attribute
 * names taken from MainWindow.mw.attributeitems, and selectitem applies dialog edits to every
 * selected record and refreshes their bindings.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

using welnolor;

namespace welnolor
{
    public class armyattributes
    {
        public armyattributes() { }

        /// <summary>
        /// Every row selects blockset row 16, whose record size is 16 bytes, and the field offsets
        /// run 0 to 10, one byte apart. The first three fields have limits 0 to 8 and the rest have
        /// limits -128 to 127.
        /// </summary>
        public static int[,] armyattributesset = {
            { 16,0,0,255,0,8,0,0 },
            { 16,1,0,255,0,8,0,0 },
            { 16,2,0,255,0,8,0,0 },
            { 16,3,0,255,-128,127,0,0 },
            { 16,4,0,255,-128,127,0,0 },
            { 16,5,0,255,-128,127,0,0 },
            { 16,6,0,255,-128,127,0,0 },
            { 16,7,0,255,-128,127,0,0 },
            { 16,8,0,255,-128,127,0,0 },
            { 16,9,0,255,-128,127,0,0 },
            { 16,10,0,255,-128,127,0,0 }
        };
        /// <summary>
        /// Labels in field order; only the first three are shown through attribute names.
        /// </summary>
        public static string[] armyattributesname = {
                                                        "普攻属性",
                                                        "特攻属性",
                                                        "战法属性",
                                                        "属性1吸收",
                                                        "属性2吸收",
                                                        "属性3吸收",
                                                        "属性4吸收",
                                                        "属性5吸收",
                                                        "属性6吸收",
                                                        "属性7吸收",
                                                        "属性8吸收"
                                                    };

        /// <summary>
        /// All rows are kind 0, so every field is a double in dou[0..10], and boolnum and stringnum
        /// are zero.
        /// </summary>
        public static int[,] armyattributeset = {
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
            { 0,10 }
        };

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
        /// totalnum and doublenum must both equal the row count of 11, since getdata fills dou slot
        /// by slot.
        /// </summary>
        public static int totalnum = 11;
        public static int doublenum = 11;
        public static int boolnum = 0;
        public static int stringnum = 0;

        /// <summary>
        /// Holds the values shown in armyattributes_window and copies edits into every record in
        /// mySelectedItems.
        /// </summary>
        public class selectitem
        {
            public ObservableCollection<armyattribute> mySelectedItems;

            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];

            /// <summary>
            /// Runs the dialog modally and, when window.flg is set, copies each slot that differs
            /// from this object's value into both this object and every selected record. There is
            /// no chflg override here, so a slot is applied only when the dialog value differs. The
            /// bool and string loops never run, because those arrays have length zero.
            /// </summary>
            public void window()
            {
                armyattributes_window window = new armyattributes_window(dou, boo, str);
                window.ShowDialog();
                if (!window.flg) return;
                for (int i = 0; i < dou.Length; i++)
                {
                    if (dou[i] != window.doubles.dou[i])
                    {
                        dou[i] = window.doubles.dou[i];
                        foreach (armyattribute item in mySelectedItems)
                        {
                            item.dou[i] = window.doubles.dou[i];
                        }
                    }
                }

                for (int i = 0; i < boo.Length; i++)
                {
                    if (boo[i] != window.bools.boo[i])
                    {
                        boo[i] = window.bools.boo[i];
                        foreach (armyattribute item in mySelectedItems)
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
                        foreach (armyattribute item in mySelectedItems)
                        {
                            item.str[i] = window.strings.str[i];
                        }
                    }
                }

                // Raising the event with an empty name makes bindings re-read every indexer value.
                foreach (armyattribute item in mySelectedItems)
                {
                    item.RaisePropertyChanged("");
                }
            }
        }
        /// <summary>
        /// One record, whose name is supplied by the caller rather than read from the buffer.
        /// </summary>
        public class armyattribute : INotifyPropertyChanged
        {
            public int _num;
            public string _name;

            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];

            public string name
            {
                get { return _name; }
                set
                {
                    _name = value;
                }
            }

            public int num
            {
                get { return _num; }
                set { _num = value; }
            }

            /// <summary>
            /// Returns display text for a field, or null past totalnum.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    if (index >= totalnum) return null;
                    else if (armyattributeset[index, 0] == 1) //bool
                    {
                        if (boo[armyattributeset[index, 1]] == true)
                        {
                            return "○";
                        }
                        else
                        {
                            return "×";
                        }
                    }
                    else if (armyattributeset[index, 0] == 2) //string
                    {
                        return str[armyattributeset[index, 1]];
                    }
                    else //double
                    {
                        // Fields 0 to 2 hold an attribute code from 1 to 8 that points at
                        // attributeitems[code - 1]; 0 or anything else outside 1..8 shows 无. When
                        // that item's name is empty, the text shown is code - 1, so code 3 with an
                        // unnamed attributeitems[2] shows "2".
                        if (index < 3)
                        {
                            if (dou[armyattributeset[index, 1]] < 1 || dou[armyattributeset[index, 1]] > 8) return "无";
                            else if (MainWindow.mw.attributeitems[(int)dou[armyattributeset[index, 1]] - 1]._name == "") return Convert.ToString(dou[armyattributeset[index, 1]] - 1);
                            else return MainWindow.mw.attributeitems[(int)dou[armyattributeset[index, 1]] - 1]._name;
                        }
                        else
                            return dou[armyattributeset[index, 1]];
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
            /// getdata runs before name is set and uses num, so num must be set first.
            /// </summary>
            public armyattribute(int nums, rulesdata _rulesdatas, string names)
            {
                num = nums;
                getdata(_rulesdatas);
                name = names;
            }

            /// <summary>
            /// Reads each field from its computed address and stores it according to the type
            /// readdata reports. Example: field 0 of record 3 is at 0 + 1654528 + 16*3 = 1654576.
            /// </summary>
            public void getdata(rulesdata _rulesdata)//functions when start
            {
                for (int i = 0; i < totalnum; i++)
                {
                    int address = armyattributesset[i, 1] + blockset[armyattributesset[i, 0], 0] + blockset[armyattributesset[i, 0], 1] * num;
                    double dous;
                    bool? boos;
                    string strs;
                    int type;
                    _rulesdata.readdata(address, armyattributesset[i, 2], armyattributesset[i, 3], armyattributesset[i, 4], armyattributesset[i, 5], armyattributesset[i, 7], out dous, out boos, out strs, out type);
                    switch (type)
                    {
                        case 0: dou[armyattributeset[i, 1]] = dous; break;
                        case 1: boo[armyattributeset[i, 1]] = boos; break;
                        case 2: str[armyattributeset[i, 1]] = strs; break;
                    }
                }
            }
            /// <summary>
            /// Writes all eleven fields back at the addresses getdata used, passing 0, false and ""
            /// for the unused kinds.
            /// </summary>
            public void setdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < totalnum; i++)
                {
                    double dous = 0; bool? boos = false; string strs = "";
                    int address = armyattributesset[i, 1] + blockset[armyattributesset[i, 0], 0] + blockset[armyattributesset[i, 0], 1] * num;
                    // Ends the write early only for a kind above 2, which none of the rows have.
                    if (armyattributeset[i, 0] > 2) return;
                    switch (armyattributeset[i, 0])
                    {
                        case 0: dous = dou[armyattributeset[i, 1]]; break;
                        case 1: boos = boo[armyattributeset[i, 1]]; break;
                        case 2: strs = str[armyattributeset[i, 1]]; break;
                    }
                    _rulesdata.writedata(address, armyattributesset[i, 2], armyattributesset[i, 3], armyattributesset[i, 4], armyattributesset[i, 5], armyattributesset[i, 7], dous, boos, strs);
                }
            }

        }
    }
}

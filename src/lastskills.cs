using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace welnolor
{
    /// <summary>
    /// Layout and display rules for the 48 timed skills. Each record is shown as ten columns: four
    /// numbers and three item/value pairs, encoded and shown as the learned skills' pairs are.
    /// </summary>
    public class lastskills
    {
        /// <summary>
        /// One row per displayed column: block index into blockset, byte offset inside the record,
        /// then the bit shift, mask, min, max, unused and method handed to readdata/writedata.
        /// Bytes 0 to 2 are 叠加次数, 持续时间 and 发生概率, byte 3 is 范围 in steps of 25, and the three
        /// item/value pairs sit at offsets 4, 8 and 0x0c of a block 10 record whose stride is 0x10.
        /// </summary>
        public static int[,] lastskillsset ={
                                            { 10, 0, 0, 0xff, 0x00, 0xff, 0x00, 0x00 },
                                            { 10, 1, 0, 0xff, 0x00, 0xff, 0x00, 0x00 },
                                            { 10, 2, 0, 0xff, 0x00, 0xff, 0x00, 0x00 },
                                            { 10, 3, 0, 0xff, 0x00, 0xff, 0x00, 0x0e },
                                            { 10, 0x04, 0, 0x7f, 0x00, 0x7f, 0x00, 0x0f },
                                            { 10, 0x06, 0, 0xffff, 0x00, 0xffff, 0x00, 0x00 },
                                            { 10, 0x08, 0, 0x7f, 0x00, 0x7f, 0x00, 0x0f },
                                            { 10, 0x0a, 0, 0xffff, 0x00, 0xffff, 0x00, 0x00 },
                                            { 10, 0x0c, 0, 0x7f, 0x00, 0x7f, 0x00, 0x0f },
                                            { 10, 0x0e, 0, 0xffff, 0x00, 0xffff, 0x00, 0x00 }
     };

        /// <summary>
        /// Column headers. The indexer compares these exact strings, and each value header must
        /// directly follow its item header.
        /// </summary>
        public static string[] lastskillsname = { "叠加次数", "持续时间", "发生概率", "范围", "1x特技项", "1x修改值", "2x特技项", "2x修改值", "3x特技项", "3x修改值" };

        /// <summary>
        /// Per column: storage kind and slot, as in learnedskills. Every column is a slot in dou,
        /// and lastskills_window edits the pairs at slots 4/5, 6/7 and 8/9.
        /// </summary>
        public static int[,] lastskillset = { {0,0},{0,1},{0,2},{0,3},{0,4},{0,5},{0,6},{0,7},{0,8},{0,9} };

        /// <summary>
        /// The option lists lastskills_window reads; the same lists as the learned skills'.
        /// </summary>
        public static string[] attributes = learnedskills.attributes;
        public static string[] arms = learnedskills.arms;
        public static string[] syss = learnedskills.syss;
        public static string[] attaract = learnedskills.attaract;

        /// <summary>
        /// Pairs of base address and record stride; this class uses block 10, 0x145400 + 0x10 *
        /// skill number.
        /// </summary>
        public static int[,] blockset = learnedskills.blockset;

        public static int totalnum = 10;
        public static int doublenum = 10;
        public static int boolnum = 0;
        public static int stringnum = 0;

        /// <summary>
        /// One timed skill record. The name comes from sustainedskill.ini, not from the rule data.
        /// </summary>
        public class lastskill : INotifyPropertyChanged
        {
            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];

            public event PropertyChangedEventHandler PropertyChanged;
            public void RaisePropertyChanged(string PropertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
                }
            }
            public int _num;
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
            public string name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                }
            }

            /// <summary>
            /// Display text for a column: item columns show the effect name, value columns the value
            /// decoded by the preceding item, the rest the number. Null from totalnum on.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    if (index >= totalnum) return null;
                    if (lastskillsname[index] == "1x特技项" || lastskillsname[index] == "2x特技项" || lastskillsname[index] == "3x特技项")
                        return learnedskills.showskill(dou[lastskillset[index, 1]]);
                    else if (lastskillsname[index] == "1x修改值" || lastskillsname[index] == "2x修改值" || lastskillsname[index] == "3x修改值")
                        return learnedskills.showvalue(dou[lastskillset[index - 1, 1]], dou[lastskillset[index, 1]]);
                    else return dou[lastskillset[index, 1]];
                }
            }
            /// <summary>
            /// A missing names file leaves the name null; it is kept as "", which the dialog copies.
            /// </summary>
            public lastskill(int nums, rulesdata _rulesdatas, string names)
            {
                num = nums;
                name = names ?? "";
                getdata(_rulesdatas);
            }
            public void getdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < totalnum; i++)
                {
                    // Example: 范围 of skill 2 is at 3 + 0x145400 + 0x10 * 2 = 0x145423.
                    int address = lastskillsset[i, 1]
                    + blockset[lastskillsset[i, 0], 0] + blockset[lastskillsset[i, 0], 1] * num;
                    double dd;
                    bool? bb;
                    string str1;
                    int ytype;
                    _rulesdata.readdata(address, lastskillsset[i, 2], lastskillsset[i, 3], lastskillsset[i, 4], lastskillsset[i, 5], lastskillsset[i, 7], out dd, out bb, out str1, out ytype);
                    switch (ytype)
                    {
                        case 0:
                            dou[lastskillset[i, 1]] = dd;
                            break;
                        case 1:
                            boo[lastskillset[i, 1]] = bb;
                            break;
                        case 2:
                            str[lastskillset[i, 1]] = str1;
                            break;
                    }
                }
            }
            /// <summary>
            /// Writes all columns back, using the same addresses as getdata.
            /// </summary>
            public void setdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < totalnum; i++)
                {
                    double dd = 0;
                    bool? bb = false;
                    string str1 = "";
                    int address = lastskillsset[i, 1]
                    + blockset[lastskillsset[i, 0], 0] + blockset[lastskillsset[i, 0], 1] * num;
                    if (lastskillset[i, 0] > 2) return;
                    switch (lastskillset[i, 0])
                    {
                        case 0:
                            dd = dou[lastskillset[i, 1]];
                            break;
                        case 1:
                            bb = boo[lastskillset[i, 1]];
                            break;
                        case 2:
                            str1 = str[lastskillset[i, 1]];
                            break;
                    }
                    _rulesdata.writedata(address, lastskillsset[i, 2], lastskillsset[i, 3], lastskillsset[i, 4], lastskillsset[i, 5], lastskillsset[i, 7], dd, bb, str1);
                }
            }
        }

        /// <summary>
        /// Values for editing several selected timed skills in one dialog. On confirm, a changed
        /// name and every changed slot are copied to all selected skills.
        /// </summary>
        public class selectitem
        {
            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];
            public string names = "";
            public ObservableCollection<lastskill> mySelectedItems;

            public void window()
            {
                lastskills_window w = new lastskills_window(dou, boo, str, names);
                w.ShowDialog();
                if (!w.flg) return;
                if (names != w.strings.names)
                {
                    names = w.strings.names;
                    foreach (lastskill sd in mySelectedItems) sd.name = w.strings.names;
                }
                for (int i = 0; i < dou.Length; i++)
                {
                    if (dou[i] == w.doubles.dou[i]) continue;
                    dou[i] = w.doubles.dou[i];
                    foreach (lastskill sd in mySelectedItems) sd.dou[i] = w.doubles.dou[i];
                }
                for (int i = 0; i < boo.Length; i++)
                {
                    if (boo[i] == w.bools.boo[i]) continue;
                    boo[i] = w.bools.boo[i];
                    foreach (lastskill sd in mySelectedItems) sd.boo[i] = w.bools.boo[i];
                }
                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] == w.strings.str[i]) continue;
                    str[i] = w.strings.str[i];
                    foreach (lastskill sd in mySelectedItems) sd.str[i] = w.strings.str[i];
                }
                foreach (lastskill sd in mySelectedItems) sd.RaisePropertyChanged("");
            }
        }
    }
}

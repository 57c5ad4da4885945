/*
 * Maps learned-ability records between a byte-addressed store, reached through rulesdata.readdata
 * and writedata, and editable rows, and loads and saves the name lists those rows display. Each
 * learnedability reads its nine fields in getdata by adding a field's byte offset to its block's
 * base address plus the record stride times the record number. It keeps the values in typed dou
 * and boo slots and writes them back the same way in setdata. Its indexer turns slots into display
 * text, looking ability ids up in MainWindow.mw.abilitysname, which names.readability fills from a
 * tab-separated GB2312 file. selectitem applies one dialog edit to many selected records at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;

namespace welnolor
{
    /// <summary>
    /// Static tables shared by every record: learnedabilitysset, learnedabilitysname and
    /// learnedabilityset are indexed by the same field number 0..8, so adding a field means adding
    /// a row to all three and raising totalnum and the matching slot count.
    /// </summary>
    public class learnedabilitys
    {
        /// <summary>
        /// One row per field, in the same order as learnedabilitysname and learnedabilityset. Each
        /// row holds the blockset index, the byte offset within the record, then the bit shift, mask,
        /// min, max and method passed to readdata and writedata. Column 6 is not read here.
        /// </summary>
        public static int[,] learnedabilitysset = new int[,]
        {
            {14,0x00,0,255,0,1,0,0x01,}, /// 启用
            {14,0x01,0,255,0,254,0,0x1e,},
            {14,0x02,0,65535,0,10000,0,05,}, /// 连锁率
            {14,0x04,0,255,0,255,0,0x16,},
            {14,0x05,0,255,0,255,0,0x16,},
            {14,0x06,0,255,0,255,0,0x16,},

            {14,0x07,0,3,0,3,0,0x0,},
            {14,0x07,2,1,0,1,0,0x01,},
            {14,0x07,3,31,0,31,0,0x0,},

        };

        public static string[] learnedabilitysname = { "启用", "基础战法", "连锁率", "连锁1", "连锁2", "连锁3"
                                                     ,"连锁组号", "是否为组合", "连锁优先级"};

        /// <summary>
        /// Per field, column 0 is the kind (0 number in dou, 1 flag in boo, 2 text in str) and
        /// column 1 the slot in that array; slots are packed per kind, so dou uses 0..6 and boo
        /// 0..1, which doublenum and boolnum size, e.g. field 6, the group number, lives in dou[5].
        /// </summary>
        public static int[,] learnedabilityset = new int[,]
        {
            {1,0}, /// 启用
            {0,0},
            {0,1}, /// 连锁率
            {0,2},
            {0,3},
            {0,4},
            
            {0,5},
            {1,1},
            {0,6},
        };

        /// <summary>
        /// Per block, the base address and record stride; every field here uses block 14 {0x19b450,
        /// 8}, so for record 3 the chain rate at offset 0x02 sits at 0x02 + 0x19b450 + 8*3 =
        /// 0x19b46a.
        /// </summary>
        public static int[,] blockset = new int[,]
        {
            {0x125a00,0xa8,},
            {0x146ab0,0x10,},
            {0x192c80,0x08,},
            {0x006300,0x300,},
            {0x006400,0x300,},
            {0x006500,0x300,},

            {0x000000,0x04,},
            {0x148000,0x04,},
            {0x14c650,0x40,},
            {0x194020,0x10,},
            {0x145400,0x10,},
            {0x19a000,0x10,},
            {0x19a320,0x04,},
            {0x19a3e8,0x40,},
            {0x19b450,0x08,},
            {0x193e80,0x10,},
            {0x193f00,0x10,},
            {0x19b068,0x08,},
            {0x193c80,0x04,},

        };

        /// <summary>
        /// Labels for the group number (dou[5], values 0..3): group g covers ability ids from
        /// g*256, which the indexer adds to each chain slot.
        /// </summary>
        public static string[] abilitysnumname = {"0-254", "256-510", "512-766", "768-1022", };

        /// <summary>
        /// Field count and per-kind slot counts; the arrays in selectitem and learnedability are
        /// sized from these when created, so they must match learnedabilityset.
        /// </summary>
        public static int totalnum = 9;
        public static int doublenum = 7;
        public static int boolnum = 2;
        public static int stringnum = 0;

        /// <summary>
        /// Holds the values shown in the batch-edit dialog and copies whatever the user changes
        /// onto every item in mySelectedItems.
        /// </summary>
        public class selectitem
        {
            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];

            /// <summary>
            /// Must be assigned before window is called: once the dialog is accepted, the final
            /// loop enumerates it even when no value changed.
            /// </summary>
            public ObservableCollection<learnedability> mySelectedItems;
            public void window()
            {
                learnedabilitys_window lw = new learnedabilitys_window(dou, boo, str);

                lw.ShowDialog();

                // A false flg means the dialog was not accepted, so nothing is copied.
                if (lw.flg == false) return;

                learnedability eachobject;

                for (int i = 0; i < dou.Length; i++)
                {
                    // Only slots whose dialog value differs from the value that was shown are
                    // pushed, so a field the user left alone keeps each selected item's own value
                    // instead of being overwritten by the shared one.
                    if (this.dou[i] == lw.doubles.dou[i]) continue;
                    this.dou[i] = lw.doubles.dou[i];
                    foreach (learnedability o in mySelectedItems)
                    {
                        eachobject = o as learnedability;
                        eachobject.dou[i] = lw.doubles.dou[i];
                    }
                }

                for (int i = 0; i < boo.Length; i++)
                {
                    // bool? equality treats two nulls as equal, so a value left undetermined in
                    // the dialog is not pushed.
                    if (this.boo[i] == lw.bools.boo[i]) continue;
                    this.boo[i] = lw.bools.boo[i];
                    foreach (learnedability o in mySelectedItems)
                    {
                        eachobject = o as learnedability;
                        eachobject.boo[i] = lw.bools.boo[i];
                    }
                }

                for (int i = 0; i < str.Length; i++)
                {
                    if (this.str[i] == lw.strings.str[i]) continue;
                    this.str[i] = lw.strings.str[i];
                    foreach (learnedability o in mySelectedItems)
                    {
                        eachobject = o as learnedability;
                        eachobject.str[i] = lw.strings.str[i];
                    }
                }

                // An empty property name tells bound views that every property changed, so each
                // row redraws all its indexer columns.
                foreach (learnedability o in mySelectedItems)
                {
                    eachobject = o as learnedability;
                    eachobject.RaisePropertyChanged("");
                }

            }
        }

        /// <summary>
        /// 内嵌已学战法类型
        /// </summary>	
        public class learnedability : INotifyPropertyChanged
        {
            public int _num;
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

            /// <summary>
            /// Record number; getdata and setdata multiply it by the block stride, so it selects
            /// which 8-byte record of block 14 is read or written.
            /// </summary>
            public int num
            {
                get { return _num; }
                set { _num = value; }
            }

            /// <summary>
            /// Returns the display value for a field: flags become ○ or ×, ability ids become
            /// names, the group becomes its range label, other numbers come back as raw doubles,
            /// and any index past the last field gives null.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    if (index >= totalnum) return null;
                    else if (learnedabilityset[index, 0] == 1)
                    {
                        if(boo[learnedabilityset[index, 1]].GetValueOrDefault() == true)
                            return "○";
                        return "×";
                    }
                    else if (learnedabilityset[index, 0] == 2)
                            return str[learnedabilityset[index, 1]];
                    else
                    {
                        // Chain fields 3..5 hold ids 0..255 inside the group stored in dou[5]; the
                        // name index is id + group*256, e.g. id 10 in group 2 gives
                        // abilitysname[522], an empty name shows the bare id, and an id outside
                        // 0..255 shows as empty.
                        if (index > 2 && index < 6)
                        {
                            if(dou[learnedabilityset[index, 1]] < 256 && dou[learnedabilityset[index, 1]] >= 0)
                            {
                                if (MainWindow.mw.abilitysname[(int)(dou[learnedabilityset[index, 1]] + dou[learnedabilityset[6, 1]]*256)] == "")
                                    return Convert.ToString(dou[learnedabilityset[index, 1]]);
                                return MainWindow.mw.abilitysname[(int)(dou[learnedabilityset[index, 1]] + dou[learnedabilityset[6, 1]] * 256)];
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else if (index == 6)
                        {
                            // The group number is used directly as an index into abilitysnumname.
                            return abilitysnumname[(int)dou[learnedabilityset[index, 1]]];
                        }
                        else if (index == 1)
                        {
                            // The base ability in dou[0] is looked up with no group offset.
                            if (dou[learnedabilityset[index, 1]] < 256 && dou[learnedabilityset[index, 1]] >= 0)
                            {
                                if (MainWindow.mw.abilitysname[(int)dou[learnedabilityset[index, 1]]] == "")
                                    return Convert.ToString(dou[learnedabilityset[index, 1]]);
                                return MainWindow.mw.abilitysname[(int)dou[learnedabilityset[index, 1]]];
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                            return dou[learnedabilityset[index, 1]];
                    }
                }
            }

            /// <summary>
            /// num is set before reading because getdata derives every address from it.
            /// </summary>
            public learnedability(int nums, rulesdata _rulesdatas)
            {
                num = nums;
                getdata(_rulesdatas);
            }

            /// <summary>
            /// readdata reports in types which kind of value it produced, and that picks the target
            /// array while learnedabilityset gives the slot; a types value outside 0..2 leaves the
            /// slot unchanged.
            /// </summary>
            public void getdata(rulesdata _rulesdata)
            {
                int address;

                for (int i = 0; i < totalnum; i++)
                {
                    // For record 3 the group byte is 0x07 + 0x19b450 + 8*3 = 0x19b46f; three rows
                    // share that byte and differ only by shift and mask, taking 2, 1 and 5 bits.
                    address = learnedabilitysset[i, 1] + blockset[learnedabilitysset[i, 0], 0] + blockset[learnedabilitysset[i, 0], 1] * num;
                    double doubles;
                    bool? bools;
                    string strings;
                    int types;
                    _rulesdata.readdata(address, learnedabilitysset[i, 2], learnedabilitysset[i, 3], learnedabilitysset[i, 4], learnedabilitysset[i, 5], learnedabilitysset[i, 7], out doubles, out bools, out strings, out types);

                    switch (types)
                    {
                        case 0: dou[learnedabilityset[i, 1]] = doubles; break;
                        case 1: boo[learnedabilityset[i, 1]] = bools; break;
                        case 2: str[learnedabilityset[i, 1]] = strings; break;
                    }
                }
            }

            /// <summary>
            /// Unlike getdata, the kind column of learnedabilityset picks which array supplies the
            /// value, so readdata's types for a row must agree with that column for a round trip to
            /// write back what was read; the two unused values go out as 0, false and empty.
            /// </summary>
            public void setdata(rulesdata _rulesdata)
            {
                int address;
                for (int i = 0; i < totalnum; i++)
                {
                    double writedouble = 0;
                    bool? writebool = false;
                    string writestring = "";
                    address = learnedabilitysset[i, 1] + blockset[learnedabilitysset[i, 0], 0] + blockset[learnedabilitysset[i, 0], 1] * num;

                    // A kind above 2 returns from the method, so that row and every later row are
                    // not written.
                    if (learnedabilityset[i, 0] > 2) return;
                    switch (learnedabilityset[i, 0])
                    {
                        case 0: writedouble = dou[learnedabilityset[i, 1]]; break;
                        case 1: writebool = boo[learnedabilityset[i, 1]]; break;
                        case 2: writestring = str[learnedabilityset[i, 1]]; break;
                    }

                    _rulesdata.writedata(address, learnedabilitysset[i, 2], learnedabilitysset[i, 3], learnedabilitysset[i, 4], learnedabilitysset[i, 5], learnedabilitysset[i, 7], writedouble, writebool, writestring);
                }
            }
        }
    }

    /// <summary>
    /// Loads and saves the editable name lists kept on MainWindow.mw as tab-separated GB2312 text
    /// files in the current directory: a header line, then one line per entry with its index in
    /// column 0.
    /// </summary>
    public class names
    {
        public string characterfile = Environment.CurrentDirectory + "\\character.ini";
        public string itemfile = Environment.CurrentDirectory + "\\item.ini";
        public string abilityfile = Environment.CurrentDirectory + "\\ability.ini";
        public string lastskillfile = Environment.CurrentDirectory + "\\sustainedskill.ini";
        public string attributefile = Environment.CurrentDirectory + "\\attribute.ini";
        public void readcharact()
        {
            // A missing file leaves the current names untouched.
            if (File.Exists(characterfile) == false) return;
            //1500行武将
            string line;

            using (StreamReader sr =
            new StreamReader(characterfile, System.Text.Encoding.GetEncoding("gb2312")))
            {
                // Skips the header line.
                line = sr.ReadLine();

                int i = 0;
                while (i < 1500)
                {
                    // Past end of file ReadLine gives null, and getstring turns that into empty
                    // names, so a short file blanks the remaining entries.
                    line = sr.ReadLine();

                    // Columns 1..7 go to charactsname columns 0..6; column 0, the index written by
                    // writecharact, is not read back, so rows are matched by position only.
                    MainWindow.mw.charactsname[i, 0] = getstring(line, 1);
                    MainWindow.mw.charactsname[i, 1] = getstring(line, 2);
                    MainWindow.mw.charactsname[i, 2] = getstring(line, 3);
                    MainWindow.mw.charactsname[i, 3] = getstring(line, 4);
                    MainWindow.mw.charactsname[i, 4] = getstring(line, 5);
                    MainWindow.mw.charactsname[i, 5] = getstring(line, 6);
                    MainWindow.mw.charactsname[i, 6] = getstring(line, 7);
                    i++;
                }

            }
        }
        public void writecharact()
        {
            if (File.Exists(characterfile))
            {
                // The file is replaced whole: a header, then exactly 1500 rows in the column order
                // readcharact expects.
                File.Delete(characterfile);
            }
            using (StreamWriter file = new StreamWriter(characterfile, false, Encoding.GetEncoding("GB2312")))
            {
                file.WriteLine("序号\t姓名\t統率\t武力\t知力\t政治\t兵科\t戦法");

                for (int i = 0; i < 1500; i++)
                {
                    file.WriteLine(Convert.ToString(i) + "\t" + MainWindow.mw.charactsname[i, 0] + "\t" + MainWindow.mw.charactsname[i, 1] + "\t" + MainWindow.mw.charactsname[i, 2] + "\t" + MainWindow.mw.charactsname[i, 3] + "\t" + MainWindow.mw.charactsname[i, 4] + "\t" + MainWindow.mw.charactsname[i, 5] + "\t" + MainWindow.mw.charactsname[i, 6]);
                }
            }
        }
        public void readitem()
        {
            if (File.Exists(itemfile) == false) return;
            //300行宝物

            string line;

            using (StreamReader sr =
            new StreamReader(itemfile, System.Text.Encoding.GetEncoding("gb2312")))
            {
                line = sr.ReadLine();

                // Same layout as the character file with one name column; a fixed 300 rows.
                for (int i = 0; i < 300; i++)
                {
                    line = sr.ReadLine();

                    MainWindow.mw.itemsname[i] = getstring(line, 1);
                }

            }
        }
        public void writeitem()
        {
            if (File.Exists(itemfile))
            {
                File.Delete(itemfile);
            }
            using (StreamWriter file = new StreamWriter(itemfile, false, Encoding.GetEncoding("GB2312")))
            {
                file.WriteLine("序号\t宝物名");

                for (int i = 0; i < 300; i++)
                {
                    file.WriteLine(Convert.ToString(i) + "\t" + MainWindow.mw.itemsname[i]);
                }
            }
        }
        public void readability()
        {
            if (File.Exists(abilityfile) == false) return;
            //256行战法

            string line;

            using (StreamReader sr =
            new StreamReader(abilityfile, System.Text.Encoding.GetEncoding("gb2312")))
            {
                line = sr.ReadLine();

                // Fills abilitysname 0..255, the range the base-ability lookup uses.
                for (int i = 0; i < 256; i++)
                {
                    line = sr.ReadLine();

                    MainWindow.mw.abilitysname[i] = getstring(line, 1);
                }

            }
        }
        public void writeability()
        {
            if (File.Exists(abilityfile))
            {
                File.Delete(abilityfile);
            }
            using (StreamWriter file = new StreamWriter(abilityfile, false, Encoding.GetEncoding("GB2312")))
            {
                file.WriteLine("序号\t战法名");

                for (int i = 0; i < 256; i++)
                {
                    file.WriteLine(Convert.ToString(i) + "\t" + MainWindow.mw.abilitysname[i]);
                }
            }
        }
        public void readlastskill()
        {
            if (File.Exists(lastskillfile) == false) return;
            //48行延时

            string line;

            using (StreamReader sr =
            new StreamReader(lastskillfile, System.Text.Encoding.GetEncoding("gb2312")))
            {
                line = sr.ReadLine();

                for (int i = 0; i < 48; i++)
                {
                    line = sr.ReadLine();

                    MainWindow.mw.lastskillsname[i] = getstring(line, 1);
                }

            }
        }
        public void writelastskill()
        {
            if (File.Exists(lastskillfile))
            {
                File.Delete(lastskillfile);
            }
            using (StreamWriter file = new StreamWriter(lastskillfile, false, Encoding.GetEncoding("GB2312")))
            {
                file.WriteLine("序号\t延时名");

                for (int i = 0; i < 48; i++)
                {
                    file.WriteLine(Convert.ToString(i) + "\t" + MainWindow.mw.lastskillsname[i]);
                }
            }
        }
        public void readattribute()
        {
            if (File.Exists(attributefile) == false) return;
            //8行属性
            string line;

            using (StreamReader sr =
            new StreamReader(attributefile, System.Text.Encoding.GetEncoding("gb2312")))
            {
                line = sr.ReadLine();

                for (int i = 0; i < 8; i++)
                {
                    line = sr.ReadLine();

                    MainWindow.mw.attributesname[i] = getstring(line, 1);
                }

            }
        }
        public void writeattribute()
        {
            if (File.Exists(attributefile))
            {
                File.Delete(attributefile);
            }
            using (StreamWriter file = new StreamWriter(attributefile, false, Encoding.GetEncoding("GB2312")))
            {
                file.WriteLine("序号\t属性名");

                for (int i = 0; i < 8; i++)
                {
                    file.WriteLine(Convert.ToString(i) + "\t" + MainWindow.mw.attributesname[i]);
                }
            }
        }

        /// <summary>
        /// Returns tab-separated column num (0-based) of line, or empty when line is null, has
        /// fewer than num tabs, or the column is empty; for "5\tabc\tdef", num 1 gives "abc" (start
        /// 2, next tab at 5, length 5-2) and num 2 gives "def" (start 6, runs to the end, length
        /// 9-6).
        /// </summary>
        public string getstring(string line, int num)
        {
            if (line == null) return "";
            int from = 0;
            while (num > 0)
            {
                from = line.IndexOf("\t", from) + 1;
                // IndexOf returns -1 when no tab is left, which makes from 0 and means the column
                // does not exist.
                if (from <= 0) return "";
                num--;
            }
            int start = from;
            from = line.IndexOf("\t", from) + 1;
            // from is reused as the length: up to the line end when no further tab follows,
            // otherwise up to but excluding that tab.
            if (from <= 0)
                from = line.Length - start;
            else
                from = from - start - 1;
            if (from <= 0) return "";
            return line.Substring(start, from);

        }
    }
}

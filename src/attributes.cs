/*
 * Moves six numeric fields of a numbered record between a rulesdata store and editable objects.
 * Each attribute loads its fields in its constructor through getdata. getdata turns each row of
 * attributesset into an address with blockset and passes the row's shift, mask, range and method
 * to readdata. setdata sends the values back through writedata in the same way. attributeset says
 * which typed array and slot holds each field, and the indexer reads through it for display.
 * selectitem holds shared values for a multi-selection, edits them in attributes_window and copies
 * the fields the user changed onto every selected attribute.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace welnolor
{
    public class attributes
    {
        /// <summary>
        /// Columns as in memitemsset: [block row, offset, bit shift, mask, min, max, unused,
        /// method]. Every row uses block 15 with offsets 0 to 5, so the six fields sit next
        /// to each other in one 16-wide record. Example: num 3, row 2 gives 2 + 1654400 + 16 * 3 =
        /// 1654450.
        /// </summary>
        public static int[,] attributesset = new int[6, 8]
        {
            {
                15,
                0,
                0,
                255,
                0,
                255,
                0,
                22
            },
            {
                15,
                1,
                0,
                255,
                0,
                255,
                0,
                22
            },
            {
                15,
                2,
                0,
                255,
                0,
                255,
                0,
                22
            },
            {
                15,
                3,
                0,
                255,
                0,
                255,
                0,
                22
            },
            {
                15,
                4,
                0,
                255,
                0,
                255,
                0,
                22
            },
            {
                15,
                5,
                0,
                255,
                0,
                255,
                0,
                22
            }
        };
        /// <summary>
        /// Six names, one per row of attributesset, in the same row order.
        /// </summary>
        public static string[] attributesname =
            new string[]
            {
                "普攻动画",
                "普攻音效",
                "特攻动画",
                "特攻音效",
                "战法动画",
                "战法音效"
            };
        /// <summary>
        /// Maps each field row to [kind, slot]: kind 0 stores the value in dou, 1 in boo and 2 in
        /// str, and slot is the index into that array. All six rows here are kind 0 with slots 0 to
        /// 5, which is why doublenum is 6 and boolnum and stringnum are 0. A kind-1 or kind-2 row
        /// would need its count raised, or the slot index would fall outside the array.
        /// </summary>
        public static int[,] attributeset =
            new int[6, 2]
            {
                {
                    0,
                    0
                },
                {
                    0,
                    1
                },
                {
                    0,
                    2
                },
                {
                    0,
                    3
                },
                {
                    0,
                    4
                },
                {
                    0,
                    5
                }
            };
        /// <summary>
        /// Rows of [base address, record stride]; a field's address is its offset plus base plus
        /// stride times the record number. attributesset refers only to row 15 (base 1654400,
        /// stride 16), so record 0 spans 1654400 to 1654405 and record 1 starts at 1654416.
        /// </summary>
        public static int[,] blockset = new int[19, 2]
        {
            {
                1202688,
                168
            },
            {
                1338032,
                16
            },
            {
                1649792,
                8
            },
            {
                25344,
                768
            },
            {
                25600,
                768
            },
            {
                25856,
                768
            },
            {
                0,
                4
            },
            {
                1343488,
                4
            },
            {
                1361488,
                64
            },
            {
                1654816,
                16
            },
            {
                1332224,
                16
            },
            {
                1679360,
                16
            },
            {
                1680160,
                4
            },
            {
                1680360,
                64
            },
            {
                1684560,
                8
            },
            {
                1654400,
                16
            },
            {
                1654528,
                16
            },
            {
                1683560,
                8
            },
            {
                1653888,
                4
            }
        };
        /// <summary>
        /// Number of field rows that getdata, setdata and the indexer walk; it must not exceed the
        /// 6 rows of attributesset and attributeset.
        /// </summary>
        public static int totalnum = 6;
        /// <summary>
        /// Sizes of the dou, boo and str arrays in both selectitem and attribute; each must be
        /// larger than the highest slot attributeset gives for that kind.
        /// </summary>
        public static int doublenum = 6;
        public static int boolnum = 0;
        public static int stringnum = 0;

        /// <summary>
        /// Holds one set of values that stands for every item in mySelectedItems, so a single
        /// dialog can edit many attributes at once. mySelectedItems must be assigned before window
        /// applies a change, because a foreach over null throws.
        /// </summary>
        public class selectitem
        {
            public void window()
            {
                attributes_window w = new attributes_window(dou, boo, str, names);
                w.ShowDialog();
                // When flg is false, nothing is copied and no column header is redrawn.
                if (w.flg == false) return;
                attribute _item;
                // The name is pushed to the selected items only when it differs from the shared
                // one, so items with different names keep them unless the user edits the name.
                if (this.names != w.strings.names)
                {
                    foreach (attribute item in mySelectedItems)
                    {
                        _item = item;
                        _item.name = w.strings.names;
                    }
                    this.names = w.strings.names;
                }
                // Each slot is compared on its own, and only slots the dialog changed overwrite
                // the selected items, so untouched fields keep each item's own value. Example: if
                // the dialog returns a new value only in slot 4, every selected item gets that
                // value in dou[4] and nothing else changes. w.doubles.dou must be at least as long
                // as dou.
                for (int i = 0; i < dou.Length; i++)
                {
                    if (dou[i] == w.doubles.dou[i]) continue;
                    dou[i] = w.doubles.dou[i];
                    foreach (attribute item in mySelectedItems)
                    {
                        _item = item;
                        _item.dou[i] = w.doubles.dou[i];
                    }
                }
                // With boolnum and stringnum at 0, this loop and the string loop below run no
                // iterations for this table; they follow the same rule as the double loop.
                for (int i = 0; i < boo.Length; i++)
                {
                    if (boo[i] == w.bools.boo[i]) continue;
                    boo[i] = w.bools.boo[i];
                    foreach (attribute item in mySelectedItems)
                    {
                        _item = item;
                        _item.boo[i] = w.bools.boo[i];
                    }
                }
                for (int i = 0; i < str.Length; i++)
                {
                    if (str[i] == w.strings.str[i]) continue;
                    str[i] = w.strings.str[i];
                    foreach (attribute item in mySelectedItems)
                    {
                        _item = item;
                        _item.str[i] = w.strings.str[i];
                    }
                }
                // An empty property name signals to data bindings that every property changed, so
                // cells bound through the indexer are read again after the direct array writes
                // above.
                foreach (attribute item in mySelectedItems)
                {
                    _item = item;
                    _item.RaisePropertyChanged("");
                }
                // Column i takes its header from attributeitems[i], so the grid needs at least as
                // many columns as there are items. An empty name falls back to the header that
                // loadarmyattributes gives, e.g. "属性4吸收" for i = 3.
                for (int i = 0; i < MainWindow.mw.attributeitems.Count; i++)
                    if (MainWindow.mw.attributeitems[i]._name != "")
                        MainWindow.mw.gridView_armyattributes_Columns[i].Header =
                            MainWindow.mw.attributeitems[i]._name + "吸收";
                    else
                        MainWindow.mw.gridView_armyattributes_Columns[i].Header = "属性" + Convert.ToString(i + 1) + "吸收";
            }//window
            /// <summary>
            /// Every change that window applies is copied onto these items.
            /// </summary>
            public ObservableCollection<attribute> mySelectedItems;
            /// <summary>
            /// The shared values are updated along with the items, so the next window call starts
            /// from the last confirmed values.
            /// </summary>
            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];
            public string names = "";
        }

        /// <summary>
        /// Holds one record's six fields, read from rulesdata when constructed and written back by
        /// setdata; num selects the record.
        /// </summary>
        public class attribute : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// The name setter and the arrays raise no event themselves, so code that changes them
            /// directly calls this with an empty name to refresh every binding.
            /// </summary>
            public void RaisePropertyChanged(string PropertyName)
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
                }
            }//RaisePropertyChanged
            public string name
            {
                set
                {
                    _name = value;
                }
                get
                {
                    return _name;
                }
            }
            /// <summary>
            /// num feeds every address in getdata and setdata, so changing it after construction
            /// makes setdata write to a different record than the one that was loaded.
            /// </summary>
            public int _num;
            public string _name;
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
            /// num is set before getdata because getdata computes every address from it; name is
            /// taken as given and is not read from the store.
            /// </summary>
            public attribute(int nums, rulesdata _rulesdatas, string names)
            {
                num = nums;
                getdata(_rulesdatas);
                name = names;
            }

            /// <summary>
            /// Returns a field's value by row for display: kind 1 shows "○" for true and "×" for
            /// false or null, kind 2 returns the string, and any other kind returns the double.
            /// Example: index 3 reads attributeset row {0, 3} and returns dou[3] boxed. A negative
            /// index throws.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    // An index of totalnum or above yields null.
                    if (index >= totalnum) return null;
                    if (attributeset[index, 0] == 1)
                    {
                        if (boo[attributeset[index, 1]] == true) return "○"; else return "×";
                    }
                    else if (attributeset[index, 0] == 2) return str[attributeset[index, 1]];
                    else
                    {
                        return dou[attributeset[index, 1]];
                    }
                }
            }

            public void getdata(rulesdata _rulesdata)
            {
                // For row i, the address is offset + base + stride * num, and readdata receives
                // columns 2 to 5 and 7 of the row; column 6 is not passed. Example: i = 5 and num
                // 0 give 5 + 1654400 + 0 = 1654405.
                for (int i = 0; i < totalnum; i++)
                {
                    int address = attributesset[i, 1] + blockset[attributesset[i, 0], 0] + blockset[attributesset[i, 0], 1] * num;
                    double d;
                    bool? b;
                    string s;
                    int type;
                    _rulesdata.readdata(address, attributesset[i, 2], attributesset[i, 3], attributesset[i, 4], attributesset[i, 5], attributesset[i, 7], out d, out b, out s, out type);
                    // The target array is chosen by the type that readdata returns, not by
                    // attributeset[i, 0], while the slot comes from attributeset[i, 1]. A type
                    // outside 0 to 2 stores nothing and leaves the slot at its previous value.
                    switch (type)
                    {
                        case 0:
                            dou[attributeset[i, 1]] = d;
                            break;
                        case 1:
                            boo[attributeset[i, 1]] = b;
                            break;
                        case 2:
                            str[attributeset[i, 1]] = s;
                            break;
                    }
                }
            }

            /// <summary>
            /// Writes each field back to the same address that getdata read it from, with the same
            /// shift, mask, range and method.
            /// </summary>
            public void setdata(rulesdata _rulesdata)
            {
                for (int i = 0; i < totalnum; i++)
                {
                    // writedata always receives all three values, but only the one matching the
                    // row's kind comes from the item; the other two keep these defaults.
                    double d = 0;
                    bool? b = false;
                    string s = "";
                    int address = attributesset[i, 1] + blockset[attributesset[i, 0], 0] + blockset[attributesset[i, 0], 1] * num;
                    // A kind above 2 ends the whole method, so neither that row nor any row after
                    // it is written. Every row here is kind 0, so all six are written.
                    if (attributeset[i, 0] > 2) return;
                    switch (attributeset[i, 0])
                    {
                        case 0:
                            d = dou[attributeset[i, 1]];
                            break;
                        case 1:
                            b = boo[attributeset[i, 1]];
                            break;
                        case 2:
                            s = str[attributeset[i, 1]];
                            break;
                    }
                    _rulesdata.writedata(address, attributesset[i, 2], attributesset[i, 3], attributesset[i, 4], attributesset[i, 5], attributesset[i, 7], d, b, s);
                }
            }
        }

    }
}

/*
 * Loads a fixed set of per-item values from a rulesdata store at computed positions, shows them
 * for display, and writes them back, with a dialog that edits them across several items at once.
 * For each value, compositionsset gives a blockset row, an extra offset and further arguments for
 * readdata and writedata, while compositionset gives the value's type code and array slot. A
 * composition fills its arrays through getdata when it is constructed, exposes them by value
 * index, and pushes them back with setdata. selectitem keeps its own copies of the arrays for the
 * dialog, and after a confirmed dialog it copies each changed value into every selected
 * composition and refreshes each one.
 */
using System.ComponentModel;
using System.Windows;

namespace welnolor
{
    public class compositions
    {
        //合成定义 技能
        public static int[,] compositionsset = new int[,]{ { 18, 0, 0, 255, 0, 1, 0, 1 }, { 18, 1, 0, 255, 0, 1, 0, 1 } };

        //对数值定义
        public static string[] compositionsname = new string[] {
            "延时特技不可叠加",
            "物品特技不可叠加"
        };

        //格式   类型 存储位置
        public static int[,] compositionset = new int[,]{
                                                            { 1, 0},
                                                            { 1, 1}
                                                        };

        /// <summary>
        /// Each row is a base position and a per-item stride, picked by column 0 of
        /// compositionsset. For example, row 18 is {1653888,4}, so value 1 of the item with num 3
        /// sits at 1 + 1653888 + 4*3 = 1653901.
        /// </summary>
        public static int[,] blockset = new int[,] {{1202688,168 },
                                                    {1338032,16 },
                                                    {1649792,8 },
                                                    {25344,768 },
                                                    {25600,768 },
                                                    {25856,768 },
                                                    {0,4 },
                                                    {1343488,4 },
                                                    {1361488,64 },
                                                    {1654816,16 },
                                                    {1332224,16 },
                                                    {1679360,16 },
                                                    {1680160,4 },
                                                    {1680360,64 },
                                                    {1684560,8 },
                                                    {1654400,16 },
                                                    {1654528,16 },
                                                    {1683560,8 },
                                                    {1653888,4 } };

        //对象合成总数
        public static int totalnum = 2;
        //存储总和
        public static int doublenum = 0;
        /// <summary>
        /// These counts size the dou, boo and str arrays of both nested classes when each instance
        /// is created, so changing them later does not resize arrays that already exist.
        /// </summary>
        public static int boolnum = 2;
        public static int stringnum = 0;

        //选项类
        public class selectitem
        {
            /// <summary>
            /// This must be assigned before a dialog is confirmed, because window iterates it and
            /// would throw on null.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<composition> mySelectedItems;
            //总值
            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];
            //弹出选项设置
            public void window()
            {
                // The dialog is given this object's own arrays as its starting values, not those
                // of any single selected item.
                compositions_window compositions_wind = new compositions_window(this.dou, this.boo, this.str);
                compositions_wind.ShowDialog();
                // A cancelled dialog leaves both this object and the selected items unchanged.
                if (!compositions_wind.flg) return;

                //赋予
                for (int i = 0; i < this.dou.Length; i++)
                {
                    // Only slots the dialog changed are pushed out, so a slot left as it was keeps
                    // each selected item's own value even when the items differ.
                    if (this.dou[i] == compositions_wind.doubles.dou[i]) continue;
                    dou[i] = compositions_wind.doubles.dou[i];
                    foreach (composition ss in this.mySelectedItems)
                    {
                        ss.dou[i] = compositions_wind.doubles.dou[i];
                    }
                }
                for (int i = 0; i < this.boo.Length; i++)
                {
                    // With bool? equality, null equals null, so a slot left undecided on both
                    // sides counts as unchanged.
                    if (this.boo[i] == compositions_wind.bools.boo[i]) continue;
                    boo[i] = compositions_wind.bools.boo[i];
                    foreach (composition ss in this.mySelectedItems)
                    {
                        ss.boo[i] = compositions_wind.bools.boo[i];
                    }
                }
                for (int i = 0; i < this.str.Length; i++)
                {
                    if (this.str[i] == compositions_wind.strings.str[i]) continue;
                    str[i] = compositions_wind.strings.str[i];
                    foreach (composition ss in this.mySelectedItems)
                    {
                        ss.str[i] = compositions_wind.strings.str[i];
                    }
                }
                //刷新选中对象
                foreach (composition ss in this.mySelectedItems)
                {
                    // In WPF binding, an empty property name means every property changed, so
                    // bound views reread all indexer values.
                    ss.RaisePropertyChanged("");
                }
            }
        }
        //合成类
        public class composition : INotifyPropertyChanged
        {
            //更改时刷新显示
            public event PropertyChangedEventHandler PropertyChanged;
            //显示时调用
            public void RaisePropertyChanged(string PropertyName)
            {
                // Without a subscriber the event is null, and this check skips the call instead of
                // throwing.
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
                }
            }
            //计数器
            public int _num;
            //名字
            public string _name;
            //显示//代表……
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
            //代表计数器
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
            //数值存储总数
            public double[] dou = new double[doublenum];
            public bool?[] boo = new bool?[boolnum];
            public string[] str = new string[stringnum];
            //通过数值位置在合成类索引显示数据
            public object this[int index]
            {
                // Index is the value number (a row of compositionset), not the array slot. Index 0
                // maps to {1,0}, so it reads boo[0].
                get
                {
                    //超过总数 返回空
                    if (index < 0 || index >= totalnum) return null;
                    //判断种类
                    if(compositionset[index,0] == 1)
                    {
                        // Both null and false display as "×", so the display does not tell them
                        // apart.
                        return boo[compositionset[index, 1]] == true ? "○" : "×";
                    }
                    else if (compositionset[index, 0] == 2)
                    {
                        //字符串
                        return str[compositionset[index, 1]];
                    }else{
                        // Any type code other than 1 or 2 is read as a double.
                        return dou[compositionset[index, 1]];
                    }
                    
                }
            }


            //最初的状态
            public composition(int nums, rulesdata _rulesdatas, string names)
            {
                //设置计数器
                num = nums;
                //初始化并读取数据
                getdata(_rulesdatas);
                //设置名字
                name = names;
            }


            /// <summary>
            /// The array that receives each value is chosen by the type code that readdata returns,
            /// while the slot comes from compositionset, so the two tables must agree or a value
            /// lands in the wrong array or out of range.
            /// </summary>
            public void getdata(rulesdata _rulesdata)
            {
                //获取
                int _pos;
                int _type;

                // The loop indexes rows 0 to totalnum-1 of both tables, so totalnum must not
                // exceed either table's row count.
                for (int i = 0; i < totalnum; i++)
                {
                    //类型总偏移
                    _pos = compositionsset[i,1] + blockset[compositionsset[i, 0],0] + blockset[compositionsset[i, 0],1]*(this.num);

                    double _dou;
                    bool? _bool;
                    string _str;

                    // The position depends on num, so num has to be set before this runs, which
                    // the constructor does.
                    _rulesdata.readdata(_pos, compositionsset[i, 2], compositionsset[i, 3], compositionsset[i, 4], compositionsset[i, 5], compositionsset[i, 7], out _dou, out _bool, out _str, out _type);
                    switch (_type)
                    {
                        case 0:
                            dou[compositionset[i, 1]] = _dou;
                            break;
                        case 1:
                            boo[compositionset[i, 1]] = _bool;
                            break;
                        case 2:
                            str[compositionset[i, 1]] = _str;
                            break;
                    }

                }
            }


            //写入数据
            public void setdata(rulesdata _rulesdata)
            {
                //获取
                int _pos;
                // Unlike getdata, the type here comes from compositionset rather than from the
                // store.
                for (int i = 0; i < totalnum; i++)
                {
                    //创建空数据的容器
                    double _dou = 0;
                    // The two types not chosen for this row keep these defaults and are still
                    // passed to writedata.
                    bool? _bool=false;
                    string _str="";


                    //类型总偏移
                    _pos = compositionsset[i, 1] + blockset[compositionsset[i, 0], 0] + blockset[compositionsset[i, 0], 1] * (this.num);


                    // A type code above 2 ends the whole call at this row, so no later row is
                    // written either.
                    if (compositionset[i, 0] > 2) return;
                    switch (compositionset[i, 0])
                    {
                        case 0:
                            _dou = dou[compositionset[i, 1]];
                            break;
                        case 1:
                            _bool = boo[compositionset[i, 1]];
                            break;
                        case 2:
                            _str = str[compositionset[i, 1]];
                            break;
                    }

                    // The position is computed the same way as in getdata, so a value is written
                    // back where it was read from, provided num is unchanged.
                    _rulesdata.writedata(_pos, compositionsset[i, 2], compositionsset[i, 3], compositionsset[i, 4], compositionsset[i, 5], compositionsset[i, 7], _dou, _bool, _str);
                }

            }
        }

    }
}

/*
 * Loads, shows, edits and stores back a fixed set of 33 settings, driven by static tables in caps
 * that are all indexed by the same row number. A cap instance reads every row from a rulesdata
 * with getdata and keeps each value in dou, boo or str according to capset. Its indexer turns
 * those values into display text, window lets the user edit them in caps_window, and setdata
 * writes them back. Each address is built from the row's block base, its offset and num.
 */
using System;

namespace welnolor
{

    public class caps
{

    /// <summary>
    /// Row i's value lives in the array chosen by capset[i,0], at slot capset[i,1].
    /// </summary>
    public class cap : System.ComponentModel.INotifyPropertyChanged
{
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Shows caps_window modally on the current arrays. Edited values are copied back one element
    /// at a time only when the dialog leaves flg true; otherwise nothing changes.
    /// </summary>
    public void window()
    {
        caps_window capw = new caps_window(this.dou, this.boo, this.str);
        capw.ShowDialog();
        if (capw.flg)
        {
            for (int i = 0; i < this.dou.Length; i++)
            {
                if (this.dou[i] != capw.doubles.dou[i])
                {
                    this.dou[i] = capw.doubles.dou[i];
                }
            }
            for (int i = 0; i < this.boo.Length; i++)
            {
                if (this.boo[i] != capw.bools.boo[i])
                {
                    this.boo[i] = capw.bools.boo[i];
                }
            }

            for (int i = 0; i < this.str.Length; i++)
            {
                if (this.str[i] != capw.strings.str[i])
                {
                    this.str[i] = capw.strings.str[i];
                }
            }
            // An empty property name tells bindings that every property, including the indexer,
            // may have changed.
            this.RaisePropertyChanged("");
        }
    }
    public void RaisePropertyChanged(string PropertyName)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(PropertyName));
        }
    }
    /// <summary>
    /// Stride multiplier in each address. Both strides in blockset are 0, so num adds nothing to
    /// any address.
    /// </summary>
    public int _num;
    public int num
    {
        get { return this._num; }
        set { this._num = value; }
    }
    /// <summary>
    /// Sized from the static counts in caps. Static fields initialise in textual order, and
    /// totalnum comes before doublenum, so doublenum is already 24 when any instance is built.
    /// </summary>
    public double[] dou = new double[doublenum];
    public bool?[] boo = new bool?[boolnum];
    public string[] str = new string[stringnum];
    /// <summary>
    /// Bools show as ○ for true and × for false or null, and strings pass through. Doubles pass
    /// through except for indexes 20 and 22 to 28. Any index of totalnum or more gives null.
    /// </summary>
    public object this[int index]
    {
        get
        {
            if(index>=totalnum)
                return null;
            else if (capset[index, 0] == 1)
            {
                if (this.boo[capset[index, 1]] == true)
                    return "○";
                else
                    return "×";
            }
            else if (capset[index, 0] == 2)
                return this.str[capset[index, 1]];
            else
            {
                // Index 20 uses its value as a position in citysname: a stored 2 shows
                // citysname[2], and anything above 4 shows an empty string.
                if (index == 20)
                {
                    if (this.dou[capset[index, 1]] > 4)
                        return "";
                    else
                        return citysname[(int)this.dou[capset[index, 1]]];
                }
                else if (index > 21 && index < 29)
                {
                    // Indexes 22 to 28 read dou slots 17 to 23. A value up to 300 shows that
                    // entry's name from the main window's item table, or the number itself when
                    // the name is empty, so 15 with no name shows "15".
                    if (this.dou[capset[index, 1]] > 300)
                        return "";
                    else if (MainWindow.mw.itemitems[(int)this.dou[capset[index, 1]]].name != "")
                        return MainWindow.mw.itemitems[(int)this.dou[capset[index, 1]]].name;
                    else
                        return Convert.ToString((int)this.dou[capset[index, 1]]);
                }
                else
                    return this.dou[capset[index, 1]];
            }
        }
    }
    public cap(rulesdata _rulesdatas)
    {
        // num must be set before getdata because every address uses it.
        this.num = 0;
        this.getdata(_rulesdatas);
    }
    public void getdata(rulesdata _rulesdata)
    {
        int address;
        for (int i = 0; i < totalnum; i++)
        {
            // For row 7 (block 0, offset 28) the address is 0x147D80 + 28 + 0 = 0x147D9C.
            address = capsset[i, 1] + blockset[capsset[i, 0], 0] + blockset[capsset[i, 0], 1] * this.num;

            double _dou;
            bool? _boo;
            string _str;
            int _chk;
            _rulesdata.readdata(address, capsset[i, 2], capsset[i, 3], capsset[i, 4], capsset[i, 5], capsset[i, 7], out _dou, out _boo, out _str, out _chk);
            // The slot comes from capset, not _chk, so the type that readdata reports must match
            // capset[i,0]. Otherwise the value lands in another array's slot.
            switch (_chk)
            {
                case 0:
                    this.dou[capset[i, 1]] = _dou;
                    break;
                case 1:
                    this.boo[capset[i, 1]] = _boo;
                    break;
                case 2:
                    this.str[capset[i, 1]] = _str;
                    break;
                default: break;
            }

        }
    }
    public void setdata(rulesdata _rulesdata)
    {
        int address;
        for (int i = 0; i < totalnum; i++)
        {
            // Only the value for the row's type is filled. The other two keep these defaults and
            // are still passed to writedata.
            double _dou = 0;
            bool? _boo = false;
            string _str = "";
            address = capsset[i, 1] + blockset[capsset[i, 0], 0] + blockset[capsset[i, 0], 1] * this.num;
            // A type above 2 stops the whole loop, so no later row is written either.
            if (capset[i, 0] > 2) return;
            switch (capset[i, 0])
            {
                case 0:
                    _dou = this.dou[capset[i, 1]];
                    break;
                case 1:
                    _boo = this.boo[capset[i, 1]];
                    break;
                case 2:
                    _str = this.str[capset[i, 1]];
                    break;
                default: break;
            }
            _rulesdata.writedata(address, capsset[i, 2], capsset[i, 3], capsset[i, 4], capsset[i, 5], capsset[i, 7], _dou, _boo, _str);
        }
    }
}
public static string[] capsname = { "小兵全女化开关", "兵种顺逆相克开关", "结婚补丁开关",
"异族出征兵种开关", "习得特技战法概率", "募兵量COST绑定开关", "COST他多主军增加值", "COST他多全军增加值",
"COST我多主军增加值", "COST我多全军增加值", "COST玩家主军值", "COST玩家全军值", "COST电脑主军值", "COST电脑全军值",
"1直接攻击体力概率", "2直接攻击体力概率", "3直接攻击体力概率", "玩家城市乘方数", "玩家城市比例除法系数",
"玩家城市比例乘法系数", "玩家城市数特技", "山贼召唤需集合物品数", "物品1", "物品2", "物品3", "物品4", "物品5", "物品6", "物品7"
, "登人界面是否显示·替换状态", "一特技是否显示·替换身分", "二特技是否显示·替换状态", "三特技是否显示·替换性别"};
/// <summary>
/// Slots run 0 to 23 for doubles and 0 to 8 for bools, which matches doublenum and boolnum.
/// </summary>
public static int[,] capset = {
//是双精度否:0双精度1 boolean 2字符串  基本内存位置
   //  量值类型 内容
/* 量值0 */ {1,00}, {1,01} , {1,02}, {1,03}, {0,00}, {1,04}, {0,01}, {0,02}, {0,03}, {0,04}, {0,05},
            {0,06}, {0,07}, {0,08}, {0,09}, {0,10}, {0,11}, {0,12}, {0,13}, {0,14}, {0,15}, {0,16}, {0,17},
            {0,18}, {0,19}, {0,20}, {0,21}, {0,22}, {0,23}, {1,05}, {1,06}, {1,07}, {1,08} };

/// <summary>
/// Base and stride for each block number that appears in capsset column 0.
/// </summary>
public static int[,] blockset = { 
{ 0x147D80, 0 },{ 0x147FF0, 0 } };

/// <summary>
/// Columns used here are block, offset, bit shift, mask, min, max, and the method in column
/// 7.
/// </summary>
public static int[,] capsset = { //量值组 覆盖数  量值计算常数       //seq_num 是序列号
        /*2型组00*/    { 0,00,00,1,0,1,0,1 },{ 0,04,00,1,0,1,0,1 },{ 0,08,00,1,0,1,0,1 },{ 0,12,00,1,0,1,0,1 },{ 0,16,00,-1,0,10000,0,5 },{ 0,20,00,1,0,1,0,1 },
         /*0型组01*/  { 0,24,00,-1,-200,200,0,0 },{ 0,28,00,-1,-200,200,0,0 },{ 0,32,00,-1,-200,200,0,0 },{ 0,36,00,-1,-200,200,0,0 },{ 0,40,00,-1,-200,200,0,0 },
            { 0,44,00,-1,-200,200,0,0 },{ 0,48,00,-1,-200,200,0,0 },{ 0,52,00,-1,-200,200,0,0 },{ 0,56,00,-1,0,10000,0,5 },{ 0,60,00,-1,0,10000,0,5 },
            { 0,64,00,-1,0,10000,0,5 },{ 0,68,00,-1,0,4,0,0 },{ 0,72,00,-1,-1000000,1000000,0,0 },{ 0,76,00,-1,-1000000,1000000,0,0 },
            { 0,80,00,-1,0,4,0,0 },{ 0,84,00,65535,0,7,0,0 },{ 0,86,00,65535,0,300,0,0 },{ 0,88,00,65535,0,300,0,0 },{ 0,90,00,65535,0,300,0,0 },
            { 0,92,00,65535,0,300,0,0 },{ 0,94,00,65535,0,300,0,0 },{ 0,96,00,65535,0,300,0,0 },{ 0,98,00,65535,0,300,0,0 },
            /*1型组02*/  { 1,00,00,1,0,1,0,1 },{ 1,04,00,1,0,1,0,1 },{ 1,08,00,1,0,1,0,1 },{ 1,12,00,1,0,1,0,1 } };

/// <summary>
/// Display text for setting 20, chosen by its value from 0 to 4.
/// </summary>
public static string[] citysname = { "无", "1-8有效", "1-16有效", "1-24有效", "1-32有效" };

/// <summary>
/// Must equal the row count of capset and capsset, because getdata, setdata and the indexer all
/// loop or check against it.
/// </summary>
public static int totalnum = 33;
public static int doublenum = totalnum - 9;
public static int boolnum = 9;
public static int stringnum =  0;
}
}

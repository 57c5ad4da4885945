using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using welnolor;



namespace welnolor {
    /// <summary>
    /// citysnums_window.xaml 的交互逻辑
    /// </summary>
    public partial class citysnums_window : Window {
        /// <summary>
        /// Wraps the skill's double array for two-way binding. Indexes 1 and 2 are converted
        /// between stored and shown units using the way and change of the skill selected in
        /// cmbboxs[0]. Indexes from dou.Length upward address single bits. Every other index reads
        /// and writes dou directly.
        /// </summary>
        public class dous {
            public double[] dou = new double[citysnums.doublenum];
            public List<ComboBox> cmbboxs = new List<ComboBox>();
            /// <summary>
            /// Index layout: 0 to dou.Length-1 map to dou. dou.Length + k*16 + b is bit b (0–15) of
            /// dou[skilldounum[k]+1]. Anything at or past dou.Length + skilldounum.Length*16 reads
            /// as a boxed int -1 and ignores writes. With skilldounum = {0}, index dou.Length+7 is
            /// bit 7 of dou[1].
            /// </summary>
            public object this[int index] {
                get {
                    if (index >= dou.Length + skilldounum.Length * 16) return -1;
                    else if (index >= dou.Length) {
                        bool? boo;
                        // The >> 4 picks the flag block and the & 15 picks the bit inside it, so
                        // each block spans exactly 16 indexes.
                        int doui = Convert.ToInt32(dou[skilldounum[(index-dou.Length) >> 4]+1]);
                        // Convert.ToInt32 rounds the stored double to the nearest integer, with
                        // halves going to even, before the bit is tested.
                        if((doui >> ((index - dou.Length) & 15) & 1) == 0) boo = false;
                        else boo = true;
                        return boo;
                    } else {
                        // Indexes 1 and 2 need the selected skill to decode. With nothing selected
                        // they read as a boxed int 0 rather than a double.
                        if (index == 1) {
                            if (cmbboxs[0].SelectedItem == null) return 0;
                            else {
                                gridviewskillitem gridi = (gridviewskillitem)cmbboxs[0].SelectedItem;
                                double doui = dou[index];
                                int inti;
                                // way says which bits belong to this slot: 0 is the low byte, 1
                                // the low 16 bits unsigned, 2 the low 16 bits signed. Any other
                                // way reads as 0.
                                switch(gridi.way) {
                                   case 0:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x00ff);
                                    break;
            
                                    case 1:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0xffff);
                                    break;

                                    case 2:
                                    // Shifting left 16 and then arithmetically right 16
                                    // sign-extends bit 15, so 0xFFFB (65531) reads as -5.
                                    inti = Convert.ToInt32(doui) & 0xffff;
                                    inti <<= 16;
                                    inti >>= 16;
                                    doui = Convert.ToDouble(inti);
                                    break;

                                    default:
                                    doui = 0;
                                    break;
                                }
                                // change turns the raw number into the unit shown to the user, and
                                // the setter applies the inverse. Example with change 5: stored
                                // 2500 shows as 25. With change 2 and way 0, the range 0–100
                                // stores at most 200, which still fits the byte.
                                switch(gridi.change) {
                               case 2:
                                    doui /= 2;
                                    break;

                                    case 3:
                                    doui /= 4;
                                    break;

                                    case 4:
                                    doui /= 8;
                                    break;
                                  
                                    case 5:
                                    doui /= 100;
                                    break;

                                    case 6:
                                    doui *= 32;
                                    break;

                                    case 7:
                                    doui *= 128;
                                    break;

                                    case 8:
                                    doui /= 262.144;
                                    break;

                                    case 9:
                                    // The value is stored in 1/256 steps counted down from 120.
                                    // Stored 30720 shows as 120 - 120 = 0, and stored 0 shows as
                                    // 120.
                                    doui = 120 - doui / 256;
                                    break;

                                    case 10:
                                    doui /= 16;
                                    break;

                                    case 11:
                                    doui /= 256;
                                    break;

                                    case 12:
                                    doui /= 10;
                                    break;

                                    case 13:
                                    // 30000 - x is its own inverse, so the setter uses the same
                                    // formula.
                                    doui = 30000-doui;
                                    break;

                                    case 14:
                                    doui *= 25;
                                    break;

                                    case 22:
                                    doui--;
                                    break;

                                    case 23:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x001f);
                                    // The mask drops the 128 that the setter adds for changes 23,
                                    // 24, 25 and 28, so stored 133 reads back as 5. Values the
                                    // mask lets through above the limit are capped, so 0x1F (31)
                                    // shows as 17.
                                    if (doui > 17) doui = 17;
                                    break;

                                    case 24:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x0003);
                                    if (doui > 2) doui = 2;
                                    break;

                                    case 25:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x0007);
                                    if (doui > 7) doui = 7;
                                    break;

                                    case 26:
                                    doui = -doui;
                                    break;

                                    case 27:
                                    doui = -doui / 256;
                                    break;

                                    case 28:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x0003);
                                    break;

                                    case 29:
                                    doui /= 8;
                                    break;

                                    case 100:
                                    // Only the low 10 bits are the value. Bits 10 and above hold
                                    // the check boxes for offset 78.
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x03ff);
                                    break;

                                    case 101:
                                    // The value is the two bits at positions 4 and 5, so stored
                                    // 0x30 reads as 3.
                                    doui = Convert.ToDouble((Convert.ToInt32(doui)>>4) & 0x0003);
                                    break;
                                }
                                return doui;
                            }
                        } else if (index == 2) {
                        if (cmbboxs[0].SelectedItem == null) return 0;
                            else {
                                gridviewskillitem gridi = (gridviewskillitem)cmbboxs[0].SelectedItem;
                                // The second value is always read as a signed 16-bit number, since
                                // ways 0, 1 and 2 all sign-extend here.
                                double doui = dou[index];
                                int inti;
                                 switch(gridi.way) {
                                    case 0:
                                    inti = Convert.ToInt32(doui) & 0xffff;
                                    inti <<= 16;
                                    inti >>= 16;
                                    doui = Convert.ToDouble(inti);
                                    break;

                                    case 1:
                                    inti = Convert.ToInt32(doui) & 0xffff;
                                    inti <<= 16;
                                    inti >>= 16;
                                    doui = Convert.ToDouble(inti);
                                    break;

                                    case 2:
                                    inti = Convert.ToInt32(doui) & 0xffff;
                                    inti <<= 16;
                                    inti >>= 16;
                                    doui = Convert.ToDouble(inti);
                                    break;

                                    default:
                                    doui = 0;
                                    break;
                                 }
                                 // Changes 9 and 13 have no 120 or 30000 offset in this slot,
                                 // unlike index 1. The encoding follows the skillset row of the
                                 // chosen skill, while the range of dou2 comes from skillset2.
                                 switch(gridi.change) {
                               case 2:
                                    doui /= 2;
                                    break;

                                    case 3:
                                    doui /= 4;
                                    break;

                                    case 4:
                                    doui /= 8;
                                    break;
                                  
                                    case 5:
                                    doui /= 100;
                                    break;

                                    case 6:
                                    doui *= 32;
                                    break;

                                    case 7:
                                    doui *= 128;
                                    break;

                                    case 8:
                                    doui /= 262.144;
                                    break;

                                    case 9:
                                    doui = -doui / 256;
                                    break;

                                    case 10:
                                    doui /= 16;
                                    break;

                                    case 11:
                                    doui /= 256;
                                    break;

                                    case 12:
                                    doui /= 10;
                                    break;

                                    case 13:
                                    doui = -doui;
                                    break;

                                    case 14:
                                    doui *= 25;
                                    break;

                                    case 23:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x001f);
                                    if (doui > 17) doui = 17;
                                    break;

                                    case 24:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x0003);
                                    if (doui > 2) doui = 2;
                                    break;

                                    case 25:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x0007);
                                    if (doui > 7) doui = 7;
                                    break;

                                    case 26:
                                    doui = -doui;
                                    break;

                                    case 27:
                                    doui = -doui / 256;
                                    break;

                                    case 28:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x0003);
                                    break;

                                    case 29:
                                    doui /= 8;
                                    break;

                                    case 100:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x03ff);
                                    break;

                                    case 101:
                                    doui = Convert.ToDouble((Convert.ToInt32(doui)>>4) & 0x0003);
                                    break;
                                 }
                                 return doui;
                            }
                        }
                        // Any other index in range is a plain double.
                        return dou[index];
                    }
                }
                set {
                    // Out-of-range writes are dropped silently.
                    if (index >= dou.Length + skilldounum.Length * 16) return;
                    else if (index >= dou.Length) {
                        // bits ends up with every bit of the current low 16 bits except the target
                        // one. Bits 16 and above of the stored value are lost on any flag write.
                        // Example: setting bit 3 on 0x0005 gives 0x000D, and clearing it gives
                        // 0x0005.
                        int doui = 1;    doui <<= ((index - dou.Length) & 15);
                        int bits = 65535;    bits ^= doui;   bits &= Convert.ToInt32(dou[skilldounum[(index - dou.Length) >> 4]+1]);
                        // The value comes from CheckBox.IsChecked, and null counts as unchecked.
                        if ((bool?)value == true) doui = 1; else doui = 0;  doui <<= ((index - dou.Length) & 15);
                        bits = doui | bits;
                        dou[skilldounum[(index - dou.Length) >> 4]+1] = Convert.ToDouble(bits);
                    } else if (index == 1) {
                        if (cmbboxs[0].SelectedItem == null) return;
                        else {
                            gridviewskillitem gridi = (gridviewskillitem)cmbboxs[0].SelectedItem;
                            // doubo keeps the old stored value so that changes 100 and 101 can
                            // merge the new field into the bits they keep.
                            double doubo=dou[index],doui = Convert.ToDouble(value);
                            // Writes apply change first and way second, the reverse of the getter,
                            // so the final mask sees the already scaled raw number. Example with
                            // change 8: 200 becomes 52428.8, Convert.ToInt32 stores 52429, and
                            // that reads back as about 200.0008.
                            switch(gridi.change) {
                               case 2:
                                    doui *= 2;
                                    break;

                                    case 3:
                                    doui *= 4;
                                    break;

                                    case 4:
                                    doui *= 8;
                                    break;
                                  
                                    case 5:
                                    doui *= 100;
                                    break;

                                    case 6:
                                    doui /= 32;
                                    break;

                                    case 7:
                                    doui /= 128;
                                    break;

                                    case 8:
                                    doui *= 262.144;
                                    break;

                                    case 9:
                                    // This is the inverse of the getter: a shown 0 stores
                                    // (120-0)*256 = 30720.
                                    doui = (120 - doui) * 256;
                                    break;

                                    case 10:
                                    doui *= 16;
                                    break;

                                    case 11:
                                    doui *= 256;
                                    break;

                                    case 12:
                                    doui *= 10;
                                    break;

                                    case 13:
                                    doui = 30000-doui;
                                    break;

                                    case 14:
                                    doui /= 25;
                                    break;

                                    case 22:
                                    doui ++;
                                    break;

                                    case 23:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x001f);
                                    if (doui > 17) doui = 17;
                                    // Adding 128 sets bit 7 next to the capped value, and the
                                    // getter's mask strips it again, so a shown 5 is stored as
                                    // 133.
                                    doui += 128;
                                    break;

                                    case 24:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x0003);
                                    if (doui > 2) doui = 2;
                                    doui += 128;
                                    break;

                                    case 25:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x0007);
                                    if (doui > 7) doui = 7;
                                    doui += 128;
                                    break;

                                    case 26:
                                    doui = -doui;
                                    break;

                                    case 27:
                                    doui = -doui * 256;
                                    break;

                                    case 28:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x0003);
                                    doui += 128;
                                    break;

                                    case 29:
                                    doui *= 8;
                                    break;

                                    case 100:
                                    // Keeps the old bits 10–15 (mask 0xFC00), so the check boxes
                                    // that changeskill builds for offset 78 survive a change of
                                    // the value.
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x03ff | Convert.ToInt32(doubo)  & 0xfc00);
                                    break;

                                    case 101:
                                    // The two-bit value lands at bits 4 and 5 and is ORed with the
                                    // old stored value masked by 0xFFCF, which clears those bits.
                                    doui = Convert.ToDouble((Convert.ToInt32(doui)&3)<<4 | Convert.ToInt32(doubo)  & 0xFFCF);
                                    break;
                                }
                                 switch(gridi.way) {
                                    case 0:
                                    // way 0 keeps only the low byte of the scaled number. That is
                                    // why byte slots with a multiplying change have maxima of 255
                                    // times the factor: change 6 allows 8160 = 255*32, change 7
                                    // allows 32640 = 255*128, and change 14 allows 6375 = 255*25.
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x00ff);
                                    break;
            
                                    case 1:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0xffff);
                                    break;

                                    case 2:
                                    // Negative numbers are kept as 16-bit two's complement: -5 is
                                    // stored as 65531, which the getter sign-extends back to -5.
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0xffff);
                                    break;

                                    default:
                                    doui = 0;
                                    break;
                                }
                            // With nothing selected in cmbboxs[0], the write never reaches dou.
                            dou[index]=doui;
                        }
                    } else if (index == 2) {
                        if (cmbboxs[0].SelectedItem == null) return;
                        else {
                            gridviewskillitem gridi = (gridviewskillitem)cmbboxs[0].SelectedItem;
                            double doubo=dou[index],doui = Convert.ToDouble(value);
                            switch(gridi.change) {
                               case 2:
                                    doui *= 2;
                                    break;

                                    case 3:
                                    doui *= 4;
                                    break;

                                    case 4:
                                    doui *= 8;
                                    break;
                                  
                                    case 5:
                                    doui *= 100;
                                    break;

                                    case 6:
                                    doui /= 32;
                                    break;

                                    case 7:
                                    doui /= 128;
                                    break;

                                    case 8:
                                    doui *= 262.144;
                                    break;

                                    case 9:
                                    doui = - doui * 256;
                                    break;

                                    case 10:
                                    doui *= 16;
                                    break;

                                    case 11:
                                    doui *= 256;
                                    break;

                                    case 12:
                                    doui *= 10;
                                    break;

                                    case 13:
                                    doui =  - doui;
                                    break;

                                    case 14:
                                    doui /= 25;
                                    break;

                                    case 22:
                                    doui ++;
                                    break;

                                    case 23:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x001f);
                                    if (doui > 17) doui = 17;
                                    doui += 128;
                                    break;

                                    case 24:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x0003);
                                    if (doui > 2) doui = 2;
                                    doui += 128;
                                    break;

                                    case 25:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x0007);
                                    if (doui > 7) doui = 7;
                                    doui += 128;
                                    break;

                                    case 26:
                                    doui = -doui;
                                    break;

                                    case 27:
                                    doui = -doui * 256;
                                    break;

                                    case 28:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x0003);
                                    doui += 128;
                                    break;

                                    case 29:
                                    doui *= 8;
                                    break;

                                    case 100:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0x03ff | Convert.ToInt32(doubo)  & 0xfc00);
                                    break;

                                    case 101:
                                    doui = Convert.ToDouble((Convert.ToInt32(doui)&3)<<4 | Convert.ToInt32(doubo)  & 0xFFCF);
                                    break;
                                }
                                 switch(gridi.way) {
                                    case 0:
                                    // Every way stores 16 bits here, matching the signed read.
                                    // Example with change 5: -300 becomes -30000, stored as 35536,
                                    // which reads back as -300. With change 7: -40000/128 = -312.5
                                    // rounds to -312, is stored as 65224, and reads back as
                                    // -312*128 = -39936.
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0xffff);
                                    break;
            
                                    case 1:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0xffff);
                                    break;

                                    case 2:
                                    doui = Convert.ToDouble(Convert.ToInt32(doui) & 0xffff);
                                    break;

                                    default:
                                    doui = 0;
                                    break;
                                }
                            dou[index]=doui;
                        }
                    } else dou[index] = Convert.ToDouble(value);
                }
            }
        }
        /// <summary>
        /// Backs the check box boo0. Reads past the end give null and writes past the end are
        /// ignored.
        /// </summary>
        public class boos {
            public bool? [] boo = new bool?[citysnums.boolnum];
            public bool? this[int index] {
                get {
                    if (index >= boo.Length) return null;
                    return boo[index];
                }
                set {
                    if (index < boo.Length) boo[index] = value;
                }
            }
        }
        /// <summary>
        /// Same guarded indexing for strings. Reads past the end give an empty string.
        /// </summary>
        public class strs {
            public string[] str = new string[citysnums.stringnum];
            public string this[int index] {
                get {
                    if (index >= str.Length) return "";
                    return str[index];
                }
                set {
                    if (index < str.Length) str[index] = value;
                }
            }
        }
        public bool chflg = false;
        /// <summary>
        /// Only the confirm button sets this. It stays false on cancel or when the window is closed
        /// any other way, so the caller can tell whether to take the edited arrays.
        /// </summary>
        public bool flg = false;
        public bool initflg = false;
        public boos bools = new boos();
        public dous doubles = new dous();
        public strs strings = new strs();
        List<TextBox> txtboxs = new List<TextBox>();
        public class gridviewitem {
            public int num { get; set; }
            public string name { get; set; }
            public gridviewitem(int n, string s) {
                num = n;
                name = s;
            }
        };
        public class gridviewskillwayitem {
            public int num { get; set; }
            public string name { get; set; }
            public int set {get; set; }
            public gridviewskillwayitem(int n, string s, int se) {
                num = n;
                name = s;
                set = se;
            }
        }
        /// <summary>
        /// One entry of the skill list. num is the row in skillname, skillset and skillset2. offs
        /// is the value kept in dou[0]. way and change give the encoding of slots 1 and 2. min and
        /// max give the range of the value box in StackPanel1.
        /// </summary>
        public class gridviewskillitem {
            public int num { get; set; }
            public string name { get; set; }
            public int offs { get; set; }
            public int way { get; set; }
            public int change { get; set; }
            public int min { get; set; }
            public int max { get; set; }
            public gridviewskillitem(int n, int off,  string s, int ways, int changes, int mins, int maxs) {
                num = n;
                name = s;
                offs = off;
                way = ways;
                change = changes;
                min = mins;
                max = maxs;
            }
        }
        List<gridviewskillwayitem> atthp = new List<gridviewskillwayitem>();
        List<gridviewskillwayitem> abili = new List<gridviewskillwayitem>();
        List<gridviewskillwayitem> attri0 = new List<gridviewskillwayitem>();
        List<gridviewskillwayitem> attri1 = new List<gridviewskillwayitem>();
        List<gridviewskillwayitem> attri2 = new List<gridviewskillwayitem>();
        List<gridviewskillwayitem> attri3 = new List<gridviewskillwayitem>();
        List<gridviewskillwayitem> syss = new List<gridviewskillwayitem>();
        List<gridviewskillwayitem> armys = new List<gridviewskillwayitem>();
        List<gridviewskillwayitem> attac = new List<gridviewskillwayitem>();









        List<gridviewskillitem> wskills = new List<gridviewskillitem>();

        public bool chtxtflg = false;
        public static string[] skillname = {"无","统率","武力","智力","战斗力","攻击","防御","机动","破坏","视野","射程","混乱率","静止率"
        ,"强制兵种","强制系统","兵击增加等级","统判定","武判定","智判定","挑衅静止时间","战法挑衅抵抗率","减0.1气率","强制特攻","战法混乱免疫率","战法混乱最低时间","伏兵混乱免疫率","伏兵混乱最低时间 "
        ,"战法范围增加","特攻最低伤害","特攻溅射伤害百分比","特攻混乱率","特攻致伤率","普攻最低伤害","普攻溅射伤害百分比","普攻混乱率","普攻致伤率","战法最低伤害","战法致伤率"
        ,"捕缚率","致伤捕缚等","教师特攻增加类","教师特攻增加率","教师普攻增加类","教师普攻增加率","教师战法增加类","教师战法增加率","教师混乱挑衅增加类","教师混乱挑衅增加率"
        ,"连锁概率","伏兵率","战法混乱时间抵抗率","伏兵混乱时间抵抗率","后摇增加比率","自动战法号","特攻间隔百分比","连击间隔倍数",
        "特攻伤害增加百分比","普攻伤害百分比","战法伤害百分比","特攻防御百分比","普攻防御百分比","战法防御百分比","采配上升0.1率",
        "战法混乱时间增加率","伏兵混乱时间增加率","后摇减少百分比","特攻间隔减少百分比","普攻自动战法概率","特攻自动战法概率",
        "前摇百分比","教师上限增加","暴击上限增加","吸血率","战法触发延时阶段号","伤害反弹率","特攻溅射范围","普攻溅射范围",
        "特攻减3气率","普攻减1气率","战法减5气率","普攻对己延时", "普攻对敌延时", "特攻对己延时", "特攻对敌延时", "战法对己延时", 
        "战法对敌延时"};
        /// <summary>
        /// Rows follow skillname by position: {offset kept in dou[0], way, change, min, max}. The
        /// table needs at least skillname.Length rows, because the constructor indexes it once per
        /// name. Example: {42,0,6,0,8160} is a byte slot shown as stored*32.
        /// </summary>
        public static int[,] skillset = 
         { {   0,0,0,0,0},
            { 4,2,   4,-4095,4095},{ 6,2,   4,-4095,4095}, { 8,2,   4,-4095,4095}, { 10,2,   4,-4095,4095},{ 12,2,   4,-4095,4095},
        { 14,2,   4,-4095,4095}, { 16,2,   4,-4095,4095}, { 18,2,   4,-4095,4095}, { 20,2,   4,-4095,4095}, { 22,2,   4,-4095,4095},
        { 24,1,   5,0,100}, { 26,1,   5,0,100},{ 28,0,  23, 0, 17}, { 29,0,  24, 0, 2},{ 30,0,   0,0,2},
        { 31,0,   0,0,255},{ 32,0,   0,0,255}, { 33,0,   0,0,255}, { 34,0,   0,0,255}, { 35,0,   2,0,100},
        { 36,0,   2,0,100},{ 37,0,  25, 0,7},{ 38,0,   2,0,100}, { 39,0,   2,0,255}, { 40,0,   2,0,100},
        { 41,0,   2,0,255},{ 42,0,   6,0,8160},{ 43,0,   7,0,32640},{ 44,0,  0,0,255},{ 45,0,   2,0,100},
        { 46,0,   2,0,100},{ 47,0,   6,0,8160},{ 48,0,   0,0,255},{ 49,0,   2,0,100},{ 50,0,   2,0,100},
        { 51,0,   7,0,32640},{ 52,0,   2,0,100},{ 53,0,   2,0,100},{ 54,0,101,0,255}, { 55,0,  28, 0, 3},
        { 56,0,   2,0,100 }, { 57,0,  28, 0, 3}, { 58,0,   2,0,100 }, { 59,0,  28, 0, 3}, { 60,0,   2,0,100 },
        { 61,0,  28, 0, 3 }, { 62,0 ,  2,0,100 },{ 68,1,   5,0,100},{ 70,1,   5,0 , 100 }, { 72,1 ,  5,0 , 100 },
        { 74,1,   5,0 , 100}, { 76,1,   0,0 , 30000 }, { 78,1,   100, 0 , 8191 }, { 80,1,   8,0 , 200}, { 82,1,   9,0 , 120},
        { 84,1,   10,0,2000}, { 86,1,   10,0,2000}, { 88,1,   10,0,2000}, { 90,1,   11,0,100}, { 92,1,   11,0,100},
        { 94,1,   11,0,100}, { 96,1,   5,0,100}, { 98,1,   0,0,30000}, { 100,1,   0,0,30000}, { 102,1,   5,0,100},
        { 104,1,  12,0,100 }, { 106,1 , 5,0,100 }, { 108,1 , 5,0,100 }, { 110,1,  13,0,30000 }, { 112,0 , 0,0,255},
        { 113,0,  7,0,32640 }, { 114,0 , 0,0,255 }, { 115,0,   0,0,31 }, { 116,0,   0,0,255 }, { 117,0,  14,0,6375},
        { 118,0,  14,0,6375}, { 119,0,   2,0,100}, { 120,0,   2,0,100}, { 121,0,   2,0,100}, { 122,0,   0,0,255},
        { 123,0,   0,0,255}, { 124,0,   0,0,255}, { 125,0,   0,0,255}, { 126,0,   0,0,255}, { 127,0,   0,0,255}
        };
        public static string[] attackhp = { "无", "等级1", "等级2", "等级3" };
        /// <summary>
        /// One entry per flag block. Entry k puts 16 check-box bits into dou[k+1]. Only one block
        /// exists, so every flag lives in dou[1].
        /// </summary>
        public static int[] skilldounum = 
        { 0};
        public static double[,] limit = { { 0 , 255 } , { 0,39} };
        /// <summary>
        /// Same rows as skillset, but only columns 3 and 4 are read, as the range of the second
        /// value box dou2. Rows must stay aligned with skillset because both are indexed by num.
        /// </summary>
        public static int[,] skillset2 = {
            {-1,0,0,0,0},
            { 4,2,   4,-4095,4095},{ 6,2,   4,-4095,4095}, { 8,2,   4,-4095,4095}, { 10,2,   4,-4095,4095},{ 12,2,   4,-4095,4095},
        { 14,2,   4,-4095,4095}, { 16,2,   4,-4095,4095}, { 18,2,   4,-4095,4095}, { 20,2,   4,-4095,4095}, { 22,2,   4,-4095,4095},
        { 24,1,   5,-300, 300}, { 26,1,   5,-300, 300},{ 28,0,  23, 0, 17}, { 29,0,  24, 0, 2},{ 30,0,   0,-300, 300},
        { 31,0,   0,-300, 300},{ 32,0,   0,-300, 300}, { 33,0,   0,-300, 300}, { 34,0,   0,-300, 300}, { 35,0,   2,-300, 300},
        { 36,0,   2,-300, 300},{ 37,0,  25, 0,7},{ 38,0,   2,-300, 300}, { 39,0,   2,-300, 300}, { 40,0,   2,-300, 300},
        { 41,0,   2,-300, 300},{ 42,0,   6,-10000,10000},{ 43,0,   7,-40000,40000},{ 44,0,  0,-300, 300},{ 45,0,   2,-300, 300},
        { 46,0,   2,-300, 300},{ 47,0,   6,-10000,10000},{ 48,0,   0,-300, 300},{ 49,0,   2,-300, 300},{ 50,0,   2,-300, 300},
        { 51,0,   7,-40000,40000},{ 52,0,   2,-300, 300},{ 53,0,   2,-300, 300},{ 54,0,101,0,255}, { 55,0,  28, 0, 3},
        { 56,0,   2,-300, 300 }, { 57,0,  28, 0, 3}, { 58,0,   2,-300, 300 }, { 59,0,  28, 0, 3}, { 60,0,   2,-300, 300 },
        { 61,0,  28, 0, 3 }, { 62,0 ,  2,-300, 300 },{ 68,1,   5,0,100},{ 70,1,   5,-300 , 300 }, { 72,1 ,  5,-300 , 300 },
        { 74,1,   5,-300 , 300}, { 76,1,   0,-30000 , 30000 }, { 78,1,   100, 0 , 8191 }, { 80,1,   8,-200 , 200}, { 82,1,   9,-120 , 120},
        { 84,1,   10,-2000,2000}, { 86,1,   10,-2000,2000}, { 88,1,   10,-2000,2000}, { 90,1,   11,-200,200}, { 92,1,   11,-200,200},
        { 94,1,   11,-200,200}, { 96,1,   5,-300,300}, { 98,1,   0,-30000,30000}, { 100,1,   0,-30000,30000}, { 102,1,   5,-300,300},
        { 104,1,  12,-300,300 }, { 106,1 , 5,-300,300 }, { 108,1 , 5,-300,300 }, { 110,1,  13,-30000,30000 }, { 112,0 , 0,-300,300},
        { 113,0,  7,-40000,40000 }, { 114,0 , 0,-300,300 }, { 115,0,   0,0,31 }, { 116,0,   0,-300,300 }, { 117,0,  14,-10000,10000},
        { 118,0,  14,-10000,10000}, { 119,0,   2,-300,300}, { 120,0,   2,-300,300}, { 121,0,   2,-300,300}, { 122,0,   0,0,255},
        { 123,0,   0,0,255}, { 124,0,   0,0,255}, { 125,0,   0,0,255}, { 126,0,   0,0,255}, { 127,0,   0,0,255}};
        /// <summary>
        /// The three arrays are copied, not held. Each must fit its fixed-size array
        /// (citysnums.doublenum, boolnum, stringnum) or CopyTo throws. dou[0] holds the skill
        /// offset, dou[1] its packed value, dou[2] the second value and dou[3] the level.
        /// </summary>
        public citysnums_window(double[] doui, bool?[] booi, string[] stri) {
            doui.CopyTo(doubles.dou, 0);     booi.CopyTo(bools.boo, 0);     stri.CopyTo(strings.str, 0);
            //数据初始化
            for (int i = 0; i < skillname.Length; i++) {
                wskills.Add(new gridviewskillitem(i, skillset[i, 0], skillname[i],skillset[i,1],skillset[i,2],skillset[i,3],skillset[i,4]));
            }
            for (int i = 0; i < attackhp.Length; i++) {
                atthp.Add(new gridviewskillwayitem( i, attackhp[i], 39 ));
            }
            for (int i = 0; i < MainWindow.mw.abilitysname.Length; i++) {
                abili.Add(new gridviewskillwayitem(i, MainWindow.mw.abilitysname[i], 53));
            }
            for (int i = 0; i <citysnums.arms.Length ; i++) {
                armys.Add(new gridviewskillwayitem(i, citysnums.arms[i], 13));
            }
            for (int i = 0; i < citysnums.syss.Length; i++) {
                syss.Add(new gridviewskillwayitem(i, citysnums.syss[i], 14));
            }
            for (int i = 0; i < citysnums.attributes.Length; i++) {
                attri0.Add(new gridviewskillwayitem(i, citysnums.attributes[i], 40));
            }
            for (int i = 0; i < citysnums.attributes.Length; i++) {
                attri1.Add(new gridviewskillwayitem(i, citysnums.attributes[i], 42));
            }
            for (int i = 0; i < citysnums.attributes.Length; i++) {
                attri2.Add(new gridviewskillwayitem(i, citysnums.attributes[i], 44));
            }
            for (int i = 0; i < citysnums.attributes.Length; i++) {
                attri3.Add(new gridviewskillwayitem(i, citysnums.attributes[i], 46));
            }
            for (int i = 0; i < citysnums.attaract.Length; i++) {
                attac.Add(new gridviewskillwayitem(i, citysnums.attaract[i], 22));
            }
            InitializeComponent();
            // The DataContext is the wrapper, not the array, so the "[n]" paths go through the
            // dous indexer and its conversions.
            StackPanel1.DataContext = doubles;         StackPanel2.DataContext = doubles;        StackPanel3.DataContext = doubles;
            StackPanel4.DataContext = bools;
           
            dou0.ItemsSource = wskills;
            // Selects the row whose offset equals the stored one. With duplicates the last match
            // wins.
            foreach (gridviewskillitem gridi in wskills) {
                // Selecting here already runs skill0_SelectionChanged, which is wired in the XAML.
                // A match changes no data because the offsets are equal. The fallback to row 0 for
                // an unknown offset resets dou[0], dou[1] and dou[2] to 0.
                if (gridi.offs == doubles.dou[0]) dou0.SelectedItem = gridi;
            }
            
            if (dou0.SelectedItem == null) dou0.SelectedItem = wskills[0];
            // This must be registered before any binding on index 1 or 2 is evaluated, because the
            // indexer reads cmbboxs[0] and would throw on an empty list. changeskill below and the
            // dou2 binding both rely on it.
            doubles.cmbboxs.Add(dou0);
            changeskill(dou0, StackPanel1, 0);
            // The path "[2]" reaches the dous indexer, so this box shows and edits the decoded
            // second value.
            Binding binding = new Binding(("[" + Convert.ToString(2) + "]"));
            binding.Mode = BindingMode.TwoWay;
            dou2.SetBinding(TextBox.TextProperty, binding);
            binding = new Binding(("[" + Convert.ToString(3) + "]"));
            binding.Mode = BindingMode.TwoWay;
            dou3.SetBinding(TextBox.TextProperty, binding);
            binding = new Binding(("[" + Convert.ToString(0) + "]"));
            binding.Mode = BindingMode.TwoWay;
            boo0.SetBinding(CheckBox.IsCheckedProperty, binding);
            txtboxs.Add(dou2); txtboxs.Add(dou3);
            dou3.ToolTip = "0-39";
            // The tooltip shows the clamp range that textBox_dou_TextChanged enforces for dou2.
            if (dou0.SelectedItem != null) dou2.ToolTip = Convert.ToString(skillset2[((gridviewskillitem)dou0.SelectedItem).num, 3]) + "—" +
                Convert.ToString(skillset2[((gridviewskillitem)dou0.SelectedItem).num, 4]);
            // Skills whose value is picked from a list or set by check boxes in StackPanel1 get no
            // second value. This list must match the branches in changeskill and the copy in
            // skill0_SelectionChanged.
            if (doubles.dou[0] <= 0 || (doubles.dou[0] > 121 && doubles.dou[0] < 128) || doubles.dou[0] == 37 || doubles.dou[0] == 29 || doubles.dou[0] == 28
              || doubles.dou[0] == 115 || doubles.dou[0] == 78 || doubles.dou[0] == 54 || doubles.dou[0] == 55 || doubles.dou[0] == 57
              || doubles.dou[0] == 59 || doubles.dou[0] == 61
                ) dou2.IsEnabled = false;
            else dou2.IsEnabled = true;
            // The filters are attached after the bindings have filled the boxes, so the initial
            // values are shown as loaded, without filtering or clamping.
            dou2.TextChanged += new TextChangedEventHandler(textBox_dou_TextChanged);
            dou3.TextChanged += new TextChangedEventHandler(textBox_dou_TextChanged);
            initflg = true;
        }

        //技能替换后的gridview更新方式
        public void changeskill(ComboBox cb , StackPanel sp , int num ) {
            // The panel is rebuilt from scratch on every call, and with no selected skill it stays
            // empty.
            sp.Children.Clear();
            if (cb.SelectedItem == null) return;
            gridviewskillitem gs = (gridviewskillitem)cb.SelectedItem;
            if (gs.offs == 54) {
                TextBlock TextBlock0 = new TextBlock();
                TextBlock0.VerticalAlignment = VerticalAlignment.Center;     TextBlock0.Text = "直接攻击体力";      sp.Children.Add(TextBlock0);
                ComboBox comboBox0 = new ComboBox();
                comboBox0.Height = 20;     comboBox0.Width = 80;        comboBox0.DisplayMemberPath = "name";        comboBox0.ItemsSource = atthp;
                foreach (gridviewskillwayitem gridw in atthp) {
                    // The cast unboxes the decoded value and needs a double. The selection is
                    // non-null here, so the getter returns one. The item is preselected before
                    // SelectionChanged is attached, so preselecting writes nothing back.
                    if (gridw.num == (double)doubles[skilldounum[num]+1]) comboBox0.SelectedItem = gridw;
                }
                comboBox0.SelectionChanged += new SelectionChangedEventHandler(skill_SelectionChanged);
                sp.Children.Add(comboBox0);
                CheckBox CheckBox0 = new CheckBox();
                CheckBox0.Height = 16;     CheckBox0.Content = "致伤无效";
                // Flag index = dou.Length + block*16 + bit, so this box is bit 2 of
                // dou[skilldounum[num]+1].
                Binding bind = new Binding(("[" + Convert.ToString(doubles.dou.Length+num*16+2) + "]")); 
                bind.Mode = BindingMode.TwoWay;
                CheckBox0.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox0);
                CheckBox CheckBox1 = new CheckBox();
                CheckBox1.Height = 16; CheckBox1.Content = "捕缚无效";
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 3) + "]")); 
                bind.Mode = BindingMode.TwoWay;
                CheckBox1.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox1);
                CheckBox CheckBox2 = new CheckBox();
                CheckBox2.Height = 16; CheckBox2.Content = "体力下降无效";
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 6) + "]")); 
                bind.Mode = BindingMode.TwoWay;
                CheckBox2.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox2);
                CheckBox CheckBox3 = new CheckBox();
                CheckBox3.Height = 16;     CheckBox3.Content = "自动归阵";
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 7) + "]")); 
                bind.Mode = BindingMode.TwoWay;
                CheckBox3.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox3);
            } else if (gs.offs == 55) {
                TextBlock TextBlock0 = new TextBlock();
                TextBlock0.VerticalAlignment = VerticalAlignment.Center;     TextBlock0.Text = "特攻教师属性";      sp.Children.Add(TextBlock0);
                ComboBox comboBox0 = new ComboBox();
                comboBox0.Height = 20;     comboBox0.Width = 80;        comboBox0.DisplayMemberPath = "name";        comboBox0.ItemsSource = attri0;
                foreach (gridviewskillwayitem gridw in attri0) {
                    if (gridw.num == (double)doubles[skilldounum[num]+1]) comboBox0.SelectedItem = gridw;
                }
                comboBox0.SelectionChanged += new SelectionChangedEventHandler(skill_SelectionChanged);
                sp.Children.Add(comboBox0);
            } else if (gs.offs == 57) {
                TextBlock TextBlock0 = new TextBlock();
                TextBlock0.VerticalAlignment = VerticalAlignment.Center;     TextBlock0.Text = "普攻教师属性";      sp.Children.Add(TextBlock0);
                ComboBox comboBox0 = new ComboBox();
                comboBox0.Height = 20;     comboBox0.Width = 80;        comboBox0.DisplayMemberPath = "name";        comboBox0.ItemsSource = attri1;
                foreach (gridviewskillwayitem gridw in attri1) {
                    if (gridw.num == (double)doubles[skilldounum[num]+1]) comboBox0.SelectedItem = gridw;
                }
                comboBox0.SelectionChanged += new SelectionChangedEventHandler(skill_SelectionChanged);
                sp.Children.Add(comboBox0);
            } else if (gs.offs == 59) {
                TextBlock TextBlock0 = new TextBlock();
                TextBlock0.VerticalAlignment = VerticalAlignment.Center;     TextBlock0.Text = "战法教师属性";      sp.Children.Add(TextBlock0);
                ComboBox comboBox0 = new ComboBox();
                comboBox0.Height = 20;     comboBox0.Width = 80;        comboBox0.DisplayMemberPath = "name";        comboBox0.ItemsSource = attri2;
                foreach (gridviewskillwayitem gridw in attri2) {
                    if (gridw.num == (double)doubles[skilldounum[num]+1]) comboBox0.SelectedItem = gridw;
                }
                comboBox0.SelectionChanged += new SelectionChangedEventHandler(skill_SelectionChanged);
                sp.Children.Add(comboBox0);
            } else if (gs.offs == 61) {
                TextBlock TextBlock0 = new TextBlock();
                TextBlock0.VerticalAlignment = VerticalAlignment.Center;     TextBlock0.Text = "异常教师属性";      sp.Children.Add(TextBlock0);
                ComboBox comboBox0 = new ComboBox();
                comboBox0.Height = 20;     comboBox0.Width = 80;        comboBox0.DisplayMemberPath = "name";        comboBox0.ItemsSource = attri3;
                foreach (gridviewskillwayitem gridw in attri3) {
                    if (gridw.num == (double)doubles[skilldounum[num]+1]) comboBox0.SelectedItem = gridw;
                }
                comboBox0.SelectionChanged += new SelectionChangedEventHandler(skill_SelectionChanged);
                sp.Children.Add(comboBox0);
            } else if (gs.offs == 78) {
                TextBlock TextBlock0 = new TextBlock();
                TextBlock0.VerticalAlignment = VerticalAlignment.Center;     TextBlock0.Text = "自动战法";      sp.Children.Add(TextBlock0);
                ComboBox comboBox0 = new ComboBox();
                comboBox0.Height = 20;     comboBox0.Width = 80;        comboBox0.DisplayMemberPath = "name";        comboBox0.ItemsSource = abili;
                foreach (gridviewskillwayitem gridw in abili) {
                    if (gridw.num == (double)doubles[skilldounum[num]+1]) comboBox0.SelectedItem = gridw;
                }
                comboBox0.SelectionChanged += new SelectionChangedEventHandler(skill_SelectionChanged);
                sp.Children.Add(comboBox0);
                CheckBox CheckBox7 = new CheckBox();
                CheckBox7.Height = 16;     CheckBox7.Content = "有战法图";
                // Bits 10–12 sit in the part that change 100 preserves when the value for offset
                // 78 is written.
                Binding bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 10) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox7.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox7);
                CheckBox CheckBox8 = new CheckBox();
                CheckBox8.Height = 16;     CheckBox8.Content = "有信息条";
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 11) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox8.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox8);
                CheckBox CheckBox9 = new CheckBox();
                CheckBox9.Height = 16;     CheckBox9.Content = "敌人发动";
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 12) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox9.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox9);
            } else if (gs.offs == 115) {
                CheckBox CheckBox6 = new CheckBox();
                CheckBox6.Height = 16;     CheckBox6.Content = "原战法";
                Binding bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox6.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox6);
                CheckBox CheckBox7 = new CheckBox();
                CheckBox7.Height = 16;     CheckBox7.Content = "连锁1";
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 1) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox7.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox7);
                CheckBox CheckBox8 = new CheckBox();
                CheckBox8.Height = 16;     CheckBox8.Content = "连锁2";
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 2) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox8.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox8);
                CheckBox CheckBox9 = new CheckBox();
                CheckBox9.Height = 16;     CheckBox9.Content = "连锁3";
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 3) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox9.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox9);
                CheckBox CheckBox10 = new CheckBox();
                CheckBox10.Height = 16;     CheckBox10.Content = "自动战法";
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 4) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox10.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox10);
            } else if (gs.offs > 121 && gs.offs < 128 ) {
                CheckBox CheckBox0 = new CheckBox();
                // Each offset from 122 to 127 owns eight names in lastskillsname, one per bit 0–7.
                // Offset 124 uses entries 16–23.
                CheckBox0.Height = 16;         CheckBox0.Content = "0" + "_" + MainWindow.mw.lastskillsname[(gs.offs-122) * 8+0];
                Binding bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox0.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox0);
                CheckBox CheckBox1 = new CheckBox();
                CheckBox1.Height = 16;         CheckBox1.Content = "1" + "_" + MainWindow.mw.lastskillsname[(gs.offs-122) * 8 + 1];
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 1) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox1.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox1);
                CheckBox CheckBox2 = new CheckBox();
                CheckBox2.Height = 16;         CheckBox2.Content = "2" + "_" + MainWindow.mw.lastskillsname[(gs.offs-122) * 8 + 2];
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 2) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox2.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox2);
                CheckBox CheckBox3 = new CheckBox();
                CheckBox3.Height = 16;         CheckBox3.Content = "3" + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 3];
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 3) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox3.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox3);
                CheckBox CheckBox4 = new CheckBox();
                CheckBox4.Height = 16;         CheckBox4.Content = "4" + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 4];
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 4) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox4.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox4);
                CheckBox CheckBox5 = new CheckBox();
                CheckBox5.Height = 16;         CheckBox5.Content = "5" + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 5];
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 5) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox5.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox5);
                CheckBox CheckBox6 = new CheckBox();
                CheckBox6.Height = 16;         CheckBox6.Content = "6" + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 6];
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 6) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox6.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox6);
                CheckBox CheckBox7 = new CheckBox();
                CheckBox7.Height = 16;         CheckBox7.Content = "7" + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 7];
                bind = new Binding(("[" + Convert.ToString(doubles.dou.Length + num * 16 + 7) + "]"));
                bind.Mode = BindingMode.TwoWay;
                CheckBox7.SetBinding(CheckBox.IsCheckedProperty, bind);
                sp.Children.Add(CheckBox7);
            }  else if (gs.offs == 28) {
                TextBlock TextBlock0 = new TextBlock();
                TextBlock0.VerticalAlignment = VerticalAlignment.Center;
                TextBlock0.Text = "强制兵种";
                sp.Children.Add(TextBlock0);
                ComboBox comboBox0 = new ComboBox();
                comboBox0.Height = 20;     comboBox0.Width = 80;        comboBox0.DisplayMemberPath = "name";        comboBox0.ItemsSource = armys;
                foreach (gridviewskillwayitem gridw in armys) {
                    if (gridw.num == (double)doubles[skilldounum[num]+1]) comboBox0.SelectedItem = gridw;
                }
                comboBox0.SelectionChanged += new SelectionChangedEventHandler(skill_SelectionChanged);
                sp.Children.Add(comboBox0);
            } else if (gs.offs == 29) {
                TextBlock TextBlock0 = new TextBlock();
                TextBlock0.VerticalAlignment = VerticalAlignment.Center;     TextBlock0.Text = "强制系统";     sp.Children.Add(TextBlock0);
                ComboBox comboBox0 = new ComboBox();
                comboBox0.Height = 20;     comboBox0.Width = 80;        comboBox0.DisplayMemberPath = "name";        comboBox0.ItemsSource = syss;
                foreach (gridviewskillwayitem gridw in syss) {
                    if (gridw.num == (double)doubles[skilldounum[num]+1]) comboBox0.SelectedItem = gridw;
                }
                comboBox0.SelectionChanged += new SelectionChangedEventHandler(skill_SelectionChanged);
                sp.Children.Add(comboBox0);
            } else if (gs.offs == 37) {
                TextBlock TextBlock0 = new TextBlock();
                TextBlock0.VerticalAlignment = VerticalAlignment.Center;     TextBlock0.Text = "强制特攻";     sp.Children.Add(TextBlock0);
                ComboBox comboBox0 = new ComboBox();
                comboBox0.Height = 20;     comboBox0.Width = 80;        comboBox0.DisplayMemberPath = "name";        comboBox0.ItemsSource = attac;
                foreach (gridviewskillwayitem gridw in attac) {
                    if (gridw.num == (double)doubles[skilldounum[num]+1]) comboBox0.SelectedItem = gridw;
                }
                comboBox0.SelectionChanged += new SelectionChangedEventHandler(skill_SelectionChanged);
                sp.Children.Add(comboBox0);
            } else if (gs.offs != 0) {
                TextBlock TextBlock0 = new TextBlock();
                TextBlock0.VerticalAlignment = VerticalAlignment.Center;     TextBlock0.Text = "修改值";
                sp.Children.Add(TextBlock0);
                TextBox TextBox0 = new TextBox();
                TextBox0.Width = 80;
                TextBox0.KeyDown += new KeyEventHandler(textBox_dou_KeyDown);
                TextBox0.Height = 20;
                // Generic branch: the value box edits slot skilldounum[num]+1 through the indexer,
                // so it edits dou[1] under the skill's way and change.
                Binding bind = new Binding(("[" + Convert.ToString(skilldounum[num]+1) + "]"));
                bind.Mode = BindingMode.TwoWay;
                TextBox0.SetBinding(TextBox.TextProperty, bind);
                TextBox0.TextChanged += new TextChangedEventHandler(skill0_TextChanged);
                // The range shown is the one skill0_TextChanged clamps to, taken from skillset
                // rather than skillset2.
                TextBox0.ToolTip = Convert.ToString(gs.min) + "—"+Convert.ToString(gs.max);
                sp.Children.Add(TextBox0);
             }
        }
        //技能替换后的gridview功能修改
        void skill_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Handler for the list boxes built in changeskill. A list box is matched to the one
            // slot by the panel that contains it, StackPanel1, and the chosen num goes to the
            // skilldounum entry of that slot.
            ComboBox combo0 = (sender as ComboBox);
            if (combo0.SelectedItem != null) {
                gridviewskillwayitem gridewi = (gridviewskillwayitem)combo0.SelectedItem;
                for(int a = 0 ; a<doubles.cmbboxs.Count;a++) {
                    if (combo0.Equals(doubles.cmbboxs[a]) || combo0.Parent == StackPanel1) doubles[skilldounum[a]+1] = Convert.ToDouble(gridewi.num);
                }
            }
        }
        //二技能的替换方式
        void skill0_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (dou0.SelectedItem != null) {
                gridviewskillitem gridewi = (gridviewskillitem)dou0.SelectedItem;
                // This acts only on a real change of offset, so reselecting the current skill
                // keeps the edited values.
                if (doubles.dou[0] != gridewi.offs) {
                    // This slot is cleared before changeskill, which reads it to preselect list
                    // items. The old packed value has no meaning under the new skill's encoding.
                    doubles.dou[1] = 0;
                    doubles.dou[0] = gridewi.offs;
                    changeskill(dou0, StackPanel1, 0);
                    dou2.ToolTip = Convert.ToString(skillset2[gridewi.num, 3]) + "—" +
                Convert.ToString(skillset2[gridewi.num, 4]);
                    // Setting the text runs the dou2 filter with the new range. A TextBox binding
                    // writes back only on lost focus by default, so dou[2] is also cleared
                    // directly.
                    dou2.Text = "0";
                    doubles.dou[2] = 0;
                    if (doubles.dou[0] <= 0 || (doubles.dou[0] > 121 && doubles.dou[0] < 128) || doubles.dou[0] == 37 || doubles.dou[0] == 29 || doubles.dou[0] == 28
              || doubles.dou[0] == 115 || doubles.dou[0] == 78 || doubles.dou[0] == 54 || doubles.dou[0] == 55 || doubles.dou[0] == 57
              || doubles.dou[0] == 59 || doubles.dou[0] == 61
                ) dou2.IsEnabled = false;
                    else dou2.IsEnabled = true;
                }
            }
        }
        //二技能的等级
        void skill0_TextChanged(object sender, TextChangedEventArgs e) {
            // chtxtflg guards against re-entry, since setting Text below raises TextChanged again.
            if (chtxtflg == false) {
                TextBox textbox0 = (sender as TextBox);
                gridviewskillitem gridi = (gridviewskillitem)doubles.cmbboxs[0].SelectedItem;
                char[] chars = textbox0.Text.ToCharArray();
                char[] charn = new char[chars.Length];
                int charnnum = 0;
                bool flag = false;
                for (int a = 0; a < chars.Length; a++) {
                    // Kept: a '-' only as the first character, one '.' anywhere but first, and
                    // digits. Everything else is dropped, so "-1a2.3.4" becomes "-12.34".
                    if ((chars[a] == '-') && a == 0) {
                        charn[charnnum] = chars[a];    charnnum++;
                    } else if (chars[a] == '.' && charnnum != 0&& flag == false) {
                        charn[charnnum] = chars[a];
                        flag = true;
                        charnnum++;
                    } else if (chars[a] >= '0' && chars[a] <= '9') {
                        charn[charnnum] = chars[a];    charnnum++;
                    }
                }
                chars = new char[charnnum];
                for (int a = 0; a < charnnum; a++) {
                    chars[a] = charn[a];
                }
                chtxtflg = true;
                textbox0.Text = new string(chars);
                // An empty box, a lone '-' or "-." is left alone so typing can go on. Anything
                // else is parsed and clamped to the skill's min and max from skillset.
                if (textbox0.Text!="" && textbox0.Text != "-" && textbox0.Text != "-.") {
                    int min = gridi.min;
                    int max = gridi.max;
                    if (Convert.ToDouble(textbox0.Text) > max) {
                        textbox0.Text = Convert.ToString(max);
                    }
                    if (Convert.ToDouble(textbox0.Text) < min){ 
                        textbox0.Text = Convert.ToString(min);
                    }
                }
                chtxtflg = false;
            }
        }
        //传承的字段
        void textBox_str_TextChanged(object sender, TextChangedEventArgs e) {
            if (chtxtflg == false) {
                TextBox textbox0 = (sender as TextBox);
                int selstart = textbox0.SelectionStart;
                int len = 0;
                char[] chars = textbox0.Text.ToCharArray();
                int charslen = 0;
                int a = 0, lena = 0;
                int flag = 0;
                a = selstart;
                for (; a < chars.Length; a++) {
                    if (chars[a] > 255) {
                        if (charslen + 2 < len) charslen += 2;
                        else if (charslen + 2 == len) { charslen = len; a++; flag = 1; break; }
                        else { flag = 1; break; }
                    } else {
                        if (charslen + 1 < len) charslen++;
                        else if (charslen + 1 == len) { charslen = len; a++; flag = 1; break; }
                        else { flag = 1; break; }
                    }
                }
                lena = a - selstart; a = 0;
                if (flag != 1) {
                    for (a = 0; a < selstart; a++) {
                        if (chars[a] > 255) {
                            if (charslen + 2 < len) charslen += 2;
                            else if (charslen + 2 == len) { charslen = len; a++; flag = 1; break; }
                            else { flag = 1; break; }
                        } else {
                            if (charslen + 1 < len) charslen++;
                            else if (charslen + 1 == len) { charslen = len; a++; flag = 1; break; }
                            else { flag = 1; break; }
                        }
                    }
                }
                if (flag != 1) return;
                char[] charn = new char[lena + a];
                int charnnum = 0;
                for (; charnnum < a; charnnum++) {
                    charn[charnnum] = chars[charnnum];
                }
                for (charnnum = 0; charnnum < lena; charnnum++) {
                    charn[charnnum + a] = chars[charnnum + selstart];
                }
                chtxtflg = true;
                textbox0.Text = new string(charn);
                chtxtflg = false;
                textbox0.SelectionStart = a;
            }
        }
        //字段检测方式
        void textBox_dou_TextChanged(object sender, TextChangedEventArgs e) {
            // Same filter as skill0_TextChanged, used for dou2 and dou3.
            if (chtxtflg == false) {
                TextBox textbox0 = (sender as TextBox);
                char[] chars = textbox0.Text.ToCharArray();
                char[] charn = new char[chars.Length];
                int charnnum = 0;
                bool flag=false;
                for (int a = 0; a < chars.Length; a++) {
                    if ((chars[a] == '-') && a == 0) {
                        charn[charnnum] = chars[a];    charnnum++;
                    } else if (chars[a] == '.' && charnnum != 0 && flag == false) {
                        charn[charnnum] = chars[a];
                        flag = true;
                        charnnum++;
                    } else if (chars[a] >= '0' && chars[a] <= '9') {
                        charn[charnnum] = chars[a];    charnnum++;
                    }
                }
                chars = new char[charnnum];
                for (int a = 0; a < charnnum; a++) {
                    chars[a] = charn[a];
                }
                chtxtflg = true;
                textbox0.Text = new string(chars);
                if (textbox0.Text != "" && textbox0.Text != "-" && textbox0.Text != "-.") {
                    // For a box not in txtboxs the range stays 0 to 0. Position 0 (dou2) uses
                    // skillset2 of the selected skill, and position 1 (dou3) is fixed at 0–39.
                    // Example: 500 typed into dou2 for row 11 (-300 to 300) becomes 300.
                    int min=0; int max=0;
                    for (int a = 0; a < txtboxs.Count; a++) {
                        if (textbox0.Equals(txtboxs[a])) {
                            if (a == 1) {
                                min = 0;max = 39 ;
                            } else if (a == 0) {
                                if (dou0.SelectedItem != null) {
                        min = skillset2[((gridviewskillitem)dou0.SelectedItem).num, 3] ;
                        max= skillset2[((gridviewskillitem)dou0.SelectedItem).num, 4];
                                }
                            }
                        }
                    }
                    
                    // Clamping sets Text again while chtxtflg is still true, so the handler does
                    // not re-enter.
                    if (Convert.ToDouble(textbox0.Text) > max) {
                        textbox0.Text = Convert.ToString(max);
                    }
                    if (Convert.ToDouble(textbox0.Text) < min) {
                        textbox0.Text = Convert.ToString(min);
                    }
                }
                chtxtflg = false;
            }
        }
        //修改值的字段检测
        void textBox_dou_KeyDown(object sender, KeyEventArgs e) {
            // Blocks keys that cannot form a number. Pasted text is still cleaned by the
            // TextChanged filters.
            TextBox textbox0 = (sender as TextBox);
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) {
                e.Handled = false; 
            } else if(e.Key >= Key.D0 && e.Key<=Key.D9 && e.KeyboardDevice.Modifiers!=ModifierKeys.Shift) {
                e.Handled = false; 
            } else if (e.Key == Key.Subtract || (e.Key == Key.OemMinus && e.KeyboardDevice.Modifiers!=ModifierKeys.Shift)) {
                // A minus is accepted only at caret position 0, and only if there is no '-' yet or
                // the existing one is inside the selection being replaced.
                if (textbox0.SelectionStart == 0 && textbox0.Text.IndexOf("-") == -1) 
                    e.Handled = false;
                else if (textbox0.SelectionStart == 0 && textbox0.Text.IndexOf("-") < textbox0.SelectionLength)
                    e.Handled = false;
                else e.Handled = true;
            } else if (e.Key == Key.Decimal || (e.Key == Key.OemPeriod && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)) {
                // A dot is accepted only after the first position and not directly after the '-'.
                // There must be no '.' yet, or the existing one must lie inside the selection
                // being replaced.
                if (textbox0.SelectionStart > 0 && textbox0.Text.IndexOf("-") != textbox0.SelectionStart - 1 && textbox0.Text.IndexOf(".") == -1)
                    e.Handled = false;
                else if (textbox0.SelectionStart <= textbox0.Text.IndexOf(".") && textbox0.Text.IndexOf(".") < textbox0.SelectionStart + textbox0.SelectionLength)
                    e.Handled = false;
                else e.Handled = true;
            } else {
                // Any other key is marked handled.
                e.Handled = true;
            }
        }
        void enter_Click(object sender, RoutedEventArgs e) {
            // flg is set before Close so the caller sees it once the dialog returns.
            flg = true;
            Close();
        }
        void cancel_Click(object sender, RoutedEventArgs e) {
            // Leaves flg false.
            Close();
        }
    }
}

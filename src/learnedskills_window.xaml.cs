/*
 * Implements a WPF dialog that edits four learned-skill slots and two strings, working on copies
 * of the double, nullable-bool and string arrays given to the constructor. Slot k keeps a skill
 * offset at doubles.dou[2k] and a packed raw value at dou[2k + 1]; the slot's ComboBox picks a row
 * of the static skillset table, and changeskill rebuilds the slot's StackPanel with a TextBox, a
 * ComboBox or CheckBoxes suited to that row. Every generated editor binds through the dous
 * indexer, which turns the raw value into display units using the row's storage width and
 * conversion code and turns edits back, while indexes past dou.Length address single bits of a
 * slot value. TextChanged and KeyDown handlers filter numeric input and clamp it to the row's
 * range, and cap the strings by a count of one- and two-unit characters. Confirm sets flg before
 * closing; cancel closes without setting it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace welnolor
{
    /// <summary>
    /// learnedskills_window.xaml 的交互逻辑
    /// </summary>
    public partial class learnedskills_window : Window
    {
        /// <summary>
        /// Runs once, before the first window is created, and fills the four shared tables.
        /// skillname and skillset must stay aligned row for row: the constructor walks
        /// skillname.Length and reads skillset[i, 0..4] for each i, so a name without a matching
        /// row would throw IndexOutOfRangeException. Both tables hold 86 rows, numbered 0 to 85.
        /// </summary>
        static learnedskills_window()
        {
            // Display names for the skill rows; entry i is paired with row i of skillset. Row 0
            // has offset 0, which changeskill treats as no skill and leaves the slot panel empty,
            // and which the constructor falls back to when a stored offset matches no row.
            skillname = new string[]{
                "无",
                "统率", 
                "武力",
                "智力",
                "战斗力",
                "攻击",
                "防御",
                "机动",
                "破坏",
                "视野",
                "射程", 
                "混乱率",
                "静止率",
                "强制兵种",
                "强制系统",
                "兵击增加等级",
                "统判定",
                "武判定",
                "智判定",
                "挑衅静止时间",
                "战法挑衅抵抗率",
                "减0.1气率",
                "强制特攻",
                "战法混乱免疫率",
                "战法混乱最低时间",
                "伏兵混乱免疫率",
                "伏兵混乱最低时间 ",
                "战法范围增加",
                "特攻最低伤害",
                "特攻溅射伤害百分比",
                "特攻混乱率",
                "特攻致伤率",
                "普攻最低伤害",
                "普攻溅射伤害百分比",
                "普攻混乱率",
                "普攻致伤率",
                "战法最低伤害",
                "战法致伤率",
                "捕缚率",
                "致伤捕缚等",
                "教师特攻增加类",
                "教师特攻增加率",
                "教师普攻增加类",
                "教师普攻增加率",
                "教师战法增加类",
                "教师战法增加率",
                "教师混乱挑衅增加类",
                "教师混乱挑衅增加率",
                "连锁概率",
                "伏兵率",
                "战法混乱时间抵抗率",
                "伏兵混乱时间抵抗率",
                "后摇增加比率",
                "自动战法号",
                "特攻间隔百分比",
                "连击间隔倍数",
                "特攻伤害增加百分比",
                "普攻伤害百分比",
                "战法伤害百分比",
                "特攻防御百分比",
                "普攻防御百分比",
                "战法防御百分比",
                "采配上升0.1率",
                "战法混乱时间增加率",
                "伏兵混乱时间增加率",
                "后摇减少百分比",
                "特攻间隔减少百分比",
                "普攻自动战法概率",
                "特攻自动战法概率",
                "前摇百分比",
                "教师上限增加",
                "暴击上限增加",
                "吸血率",
                "战法触发延时阶段号",
                "伤害反弹率",
                "特攻溅射范围",
                "普攻溅射范围",
                "特攻减3气率",
                "普攻减1气率",
                "战法减5气率",
                "普攻对己延时",
                "普攻对敌延时",
                "特攻对己延时",
                "特攻对敌延时",
                "战法对己延时",
                "战法对敌延时"
            };

            // Each row holds the offset that identifies the skill and is stored in a slot's offset
            // double; the storage width (0 keeps the low 8 bits, 1 the low 16 bits unsigned, 2 the
            // low 16 bits read back as signed); the conversion code the dous indexer applies
            // between raw and shown value; and the lowest and highest shown value, used for the
            // TextBox tooltip and clamp. Offsets rise strictly from row to row, so matching an
            // offset finds at most one row. Example: row 1 (offset 4, width 2, code 4) stores a
            // shown -10 as raw 65456.
            skillset = new int[,]{
              /*偏移值 显示方法  修改形式    最小值  最大值*/
                {    0  ,       0,            0,          0,      0},
                {    4  ,       2,            4,      -4095,   4095},
                {    6  ,       2,            4,      -4095,   4095},
                {    8  ,       2,            4,      -4095,   4095},
                {   10  ,       2,            4,      -4095,   4095},
                {   12  ,       2,            4,      -4095,   4095},
                {   14  ,       2,            4,      -4095,   4095},
                {   16  ,       2,            4,      -4095,   4095},
                {   18  ,       2,            4,      -4095,   4095},
                {   20  ,       2,            4,      -4095,   4095},
                {   22  ,       2,            4,      -4095,   4095},
                {   24  ,       1,            5,          0,    100},
                {   26  ,       1,            5,          0,    100},
                {   28  ,       0,           23,          0,     17},
                {   29  ,       0,           24,          0,      2},
                {   30  ,       0,            0,          0,      2},
                {   31  ,       0,            0,          0,    255},
                {   32  ,       0,            0,          0,    255},
                {   33  ,       0,            0,          0,    255},
                {   34  ,       0,            0,          0,    255},
                {   35  ,       0,            2,          0,    100},
                {   36  ,       0,            2,          0,    100},
                {   37  ,       0,           25,          0,      7},
                {   38  ,       0,            2,          0,    100},
                {   39  ,       0,            2,          0,    255},
                {   40  ,       0,            2,          0,    100},
                {   41  ,       0,            2,          0,    255},
                {   42  ,       0,            6,          0,   8160},
                {   43  ,       0,            7,          0,  32640},
                {   44  ,       0,            0,          0,    255},
                {   45  ,       0,            2,          0,    100},
                {   46  ,       0,            2,          0,    100},
                {   47  ,       0,            6,          0,   8160},
                {   48  ,       0,            0,          0,    255},
                {   49  ,       0,            2,          0,    100},
                {   50  ,       0,            2,          0,    100},
                {   51  ,       0,            7,          0,  32640},
                {   52  ,       0,            2,          0,    100},
                {   53  ,       0,            2,          0,    100},
                {   54  ,       0,          101,          0,    255},
                {   55  ,       0,           28,          0,      3},
                {   56  ,       0,            2,          0,    100},
                {   57  ,       0,           28,          0,      3},
                {   58  ,       0,            2,          0,    100},
                {   59  ,       0,           28,          0,      3},
                {   60  ,       0,            2,          0,    100},
                {   61  ,       0,           28,          0,      3},
                {   62  ,       0,            2,          0,    100},
                {   68  ,       1,            5,          0,    100},
                {   70  ,       1,            5,          0,    100},
                {   72  ,       1,            5,          0,    100},
                {   74  ,       1,            5,          0,    100},
                {   76  ,       1,            0,          0,  30000},
                {   78  ,       1,          100,          0,   8191},
                {   80  ,       1,            8,          0,    200},
                {   82  ,       1,            9,          0,    120},
                {   84  ,       1,           10,          0,   2000},
                {   86  ,       1,           10,          0,   2000},
                {   88  ,       1,           10,          0,   2000},
                {   90  ,       1,           11,          0,    100},
                {   92  ,       1,           11,          0,    100},
                {   94  ,       1,           11,          0,    100},
                {   96  ,       1,            5,          0,    100},
                {   98  ,       1,            0,          0,  30000},
                {  100  ,       1,            0,          0,  30000},
                {  102  ,       1,            5,          0,    100},
                {  104  ,       1,           12,          0,    100},
                {  106  ,       1,            5,          0,    100},
                {  108  ,       1,            5,          0,    100},
                {  110  ,       1,           13,          0,  30000},
                {  112  ,       0,            0,          0,    255},
                {  113  ,       0,            7,          0,  32640},
                {  114  ,       0,            0,          0,    255},
                {  115  ,       0,            0,          0,     31},
                {  116  ,       0,            0,          0,    255},
                {  117  ,       0,           14,          0,   6375},
                {  118  ,       0,           14,          0,   6375},
                {  119  ,       0,            2,          0,    100},
                {  120  ,       0,            2,          0,    100},
                {  121  ,       0,            2,          0,    100},
                {  122  ,       0,            0,          0,    255},
                {  123  ,       0,            0,          0,    255},
                {  124  ,       0,            0,          0,    255},
                {  125  ,       0,            0,          0,    255},
                {  126  ,       0,            0,          0,    255},
                {  127  ,       0,            0,          0,    255},
                /*BOOL不交给CMB管*/
            };

            // Labels for the two-bit field that the row with offset 54 reads with conversion code
            // 101; an item's position 0 to 3 is the number written into bits 4 and 5 of the slot
            // value.
            attackhp = new string[] { "无", "等级1", "等级2", "等级3" };

            // For slot k, dou[skilldounum[k]] holds the chosen skill offset and dou[skilldounum[k]
            // + 1] its raw value, so dou[0] to dou[7] form four offset/value pairs. The position
            // in this array is also the slot number used for doubles.cmbboxs, for the panel array
            // in skill_SelectionChanged and for the block of 16 bit indexes starting at dou.Length
            // + 16k.
            skilldounum = new int[] { 
                0,
                2,
                4,
                6
            };



        }
        //默认false，true代表改变了某个CMB的选项导致面板重绘
        public bool chflg = false;
        //默认false，true代表检测到enter的按下时间
        public bool flg = false;
        //保存初始化指示猴子记录
        public bool initflg = false;
        //BOOL组
        public boos bools = new boos();
        //DOUBLE组
        public dous doubles = new dous();
        //str组
        public strs strings = new strs();
        //测试textbox是否变更检测点
        public bool chtxtflg = false;
        //三种名单列表
        static public string[] skillname;
        //构建技能的基数
        static public int[,] skillset;
        //致伤
        static public string[] attackhp;
        //带初始化技能子选项显示行为的double_index号组
        static public int[] skilldounum;

        //废弃用
        //txtbox数组
        private List<TextBox> txtboxs = new List<TextBox>();

        //attack的hp选项
        List<gridviewskillwayitem> atthp = new List<gridviewskillwayitem>();
        //攻击增加的ptr
        List<gridviewskillwayitem> abili = new List<gridviewskillwayitem>();
        //属性ptr
        List<gridviewskillwayitem> attri0 = new List<gridviewskillwayitem>();
        /// <summary>
        /// attri0 to attri3 list the same names from learnedskills.attributes as separate objects,
        /// built with set 40, 42, 44 and 46, the skillset rows with offsets 55, 57, 59 and 61 whose
        /// panels show them.
        /// </summary>
        List<gridviewskillwayitem> attri1 = new List<gridviewskillwayitem>();
        List<gridviewskillwayitem> attri2 = new List<gridviewskillwayitem>();
        List<gridviewskillwayitem> attri3 = new List<gridviewskillwayitem>();
        /// <summary>
        /// Choices from learnedskills.syss for the row with offset 29 (row 14), stored with
        /// conversion code 24.
        /// </summary>
        List<gridviewskillwayitem> syss = new List<gridviewskillwayitem>();
        /// <summary>
        /// Choices from learnedskills.arms for the row with offset 28 (row 13), stored with
        /// conversion code 23.
        /// </summary>
        List<gridviewskillwayitem> armys = new List<gridviewskillwayitem>();
        /// <summary>
        /// Choices from learnedskills.attaract for the row with offset 37 (row 22), stored with
        /// conversion code 25.
        /// </summary>
        List<gridviewskillwayitem> attac = new List<gridviewskillwayitem>();
        //列出每个列表
        List<gridviewskillitem> wskills = new List<gridviewskillitem>();


        //构造函数，初始化选项
        public learnedskills_window(double[] doui,bool?[] booi,string[] stri)
        {
            //所有数组值转移给临时变量
            doui.CopyTo(doubles.dou, 0);
            // The window edits these copies, not the caller's arrays. Array.CopyTo throws
            // ArgumentException when a source is longer than the room in the destination, so doui,
            // booi and stri must not exceed learnedskills.doublenum, boolnum and stringnum
            // entries; shorter arrays leave the remaining entries at their defaults.
            booi.CopyTo(bools.boo, 0);
            stri.CopyTo(strings.str, 0);            

            //初始化选项
            //skillname[0] skillset[0,0~4]

            for (int i = 0; i < skillname.Length; i++)
            {
                // One item per table row: num is the row index, offs the offset, then storage
                // width, conversion code, min and max. The same list instance feeds all four slot
                // ComboBoxes, so the selected items are these objects and the dous indexer reads
                // way and change straight from them.
                wskills.Add(new gridviewskillitem(i, skillset[i, 0] , skillname[i], skillset[i, 1], skillset[i, 2], skillset[i, 3], skillset[i, 4]));
            }

            //attackhp
            for (int i = 0; i < attackhp.Length; i++)
            {
                // The third argument is the skillset row whose panel uses the list: row 39 is the
                // one with offset 54. Each item's num is its position in the source array, and
                // that position is what gets written into the slot value.
                atthp.Add(new gridviewskillwayitem(i, attackhp[i], 39));
            }
            //abilitysname
            for (int i = 0; i < MainWindow.mw.abilitysname.Length; i++)
            {
                // Choices come from MainWindow.mw.abilitysname, so the main window must already
                // exist; 53 is the row with offset 78, whose value keeps the chosen number in its
                // low 10 bits.
                abili.Add(new gridviewskillwayitem(i, MainWindow.mw.abilitysname[i], 53));
            }
            //arms
            for (int i = 0; i < learnedskills.arms.Length; i++)
            {
                armys.Add(new gridviewskillwayitem(i, learnedskills.arms[i], 13));
            }
            //syss
            for (int i = 0; i < learnedskills.syss.Length; i++)
            {
                syss.Add(new gridviewskillwayitem(i, learnedskills.syss[i], 14));
            }
            //attributes
            for (int i = 0; i < learnedskills.attributes.Length; i++)
            {
                // Four lists over learnedskills.attributes, one per teacher class row (40, 42, 44,
                // 46), so each panel gets its own list instance.
                attri0.Add(new gridviewskillwayitem(i, learnedskills.attributes[i], 40));
            }
            for (int i = 0; i < learnedskills.attributes.Length; i++)
            {
                attri1.Add(new gridviewskillwayitem(i, learnedskills.attributes[i], 42));
            }
            for (int i = 0; i < learnedskills.attributes.Length; i++)
            {
                attri2.Add(new gridviewskillwayitem(i, learnedskills.attributes[i], 44));
            }
            for (int i = 0; i < learnedskills.attributes.Length; i++)
            {
                attri3.Add(new gridviewskillwayitem(i, learnedskills.attributes[i], 46));
            }
            //attaract
            for (int i = 0; i < learnedskills.attaract.Length; i++)
            {
                attac.Add(new gridviewskillwayitem(i, learnedskills.attaract[i], 22));
            }

            //初始化
            InitializeComponent();
            //绑定内容
            wrapPanel1.DataContext = strings;
            // Indexer binding paths such as "[0]" resolve against the DataContext a control
            // inherits; strings is set here so the "[0]" and "[1]" bindings on str0 and str1 can
            // reach the strs indexer.
            wrapPanel0.DataContext = strings;

            // StackPanel1, 3, 5 and 7 receive the editors that changeskill creates for slots 0 to
            // 3; those children inherit doubles, so their "[n]" paths go through the dous indexer
            // and its conversions rather than the raw array.
            StackPanel1.DataContext = doubles;
            StackPanel3.DataContext = doubles;
            StackPanel5.DataContext = doubles;
            StackPanel7.DataContext = doubles;

            //当string的txtbox变化的时候
            str0.TextChanged += textBox_str_TextChanged;
            // The tooltip states the budget that textBox_str_TextChanged enforces for str0:
            // characters with codes up to 255 cost one unit, others two.
            str0.ToolTip = "最多4个半角字符";
            Binding bd_txbx0str0 = new Binding("[0]");
            // TwoWay lets edits in str0 flow back into strings.str[0] through the strs setter; the
            // str1 binding below does the same with index 1.
            bd_txbx0str0.Mode = BindingMode.TwoWay;
            str0.SetBinding(TextBox.TextProperty,bd_txbx0str0);

            str1.TextChanged += textBox_str_TextChanged;
            str1.ToolTip = "最多64个半角字符";
            Binding bd_txbx0str1 = new Binding("[1]");
            bd_txbx0str1.Mode = BindingMode.TwoWay;
            str1.SetBinding(TextBox.TextProperty, bd_txbx0str1);

            //第一个cmb的实体
            dou0.ItemsSource = wskills;
            // Preselect the row whose offset equals the stored offset; because offsets are unique,
            // at most one item matches. Example: dou[0] = 28 selects row 13.
            foreach (gridviewskillitem it in wskills)
            {
                if (it.offs == doubles.dou[0])
                    dou0.SelectedItem = it;
            }
            // A stored offset that matches no row, for example 5, which lies between the offsets 4
            // and 6, falls back to row 0.
            if (dou0.SelectedItem == null)
                dou0.SelectedItem = wskills[0];
            //第二个cmb的实体
            dou2.ItemsSource = wskills;
            // Same matching for slot 1 against dou[2]; slots 2 and 3 below use dou[4] and dou[6].
            foreach (gridviewskillitem it in wskills)
            {
                if (it.offs == doubles.dou[2])
                    dou2.SelectedItem = it;
            }
            if (dou2.SelectedItem == null)
                dou2.SelectedItem = wskills[0];
            //第三个cmb的实体
            dou4.ItemsSource = wskills;
            foreach (gridviewskillitem it in wskills)
            {
                if (it.offs == doubles.dou[4])
                    dou4.SelectedItem = it;
            }
            if (dou4.SelectedItem == null)
                dou4.SelectedItem = wskills[0];
            //第四个cmb的实体
            dou6.ItemsSource = wskills;
            foreach (gridviewskillitem it in wskills)
            {
                if (it.offs == doubles.dou[6])
                    dou6.SelectedItem = it;
            }
            if (dou6.SelectedItem == null)
                dou6.SelectedItem = wskills[0];

            // This order makes the cmbboxs index equal the slot number that the dous indexer pairs
            // with skilldounum. The list must be filled before the changeskill calls below,
            // because they read decoded slot values through the indexer, which looks up
            // cmbboxs[k].SelectedItem.
            doubles.cmbboxs.Add(dou0);
            doubles.cmbboxs.Add(dou2);
            doubles.cmbboxs.Add(dou4);
            doubles.cmbboxs.Add(dou6);

            //刷新
            changeskill(dou0, StackPanel1, 0);
            // The slot number passed to changeskill picks both the value index skilldounum[num] +
            // 1 and the bit range starting at dou.Length + 16 * num.
            changeskill(dou2, StackPanel3, 1);
            changeskill(dou4, StackPanel5, 2);
            changeskill(dou6, StackPanel7, 3);

            // Set only after every slot panel has been built.
            initflg = true;
        }


        //选择了项目请讲染色体带入面板
        public void changeskill(ComboBox cb, StackPanel sp, int num)
        {
            // Rebuilds a slot's editor from the skill selected in cb; the panel is cleared first
            // so controls and bindings made for the previous skill stop editing the slot. num is
            // the slot number 0 to 3 and must match cb and sp. Special offsets get a labelled
            // ComboBox and/or CheckBoxes over single bits, other nonzero offsets get a numeric
            // TextBox, and offset 0 leaves the panel empty.
            sp.Children.Clear();
            if (cb.SelectedItem == null) return;
            gridviewskillitem gs = (gridviewskillitem)cb.SelectedItem;
            // Offset 54 (row 39, conversion code 101): the ComboBox edits bits 4 and 5 of the slot
            // value, and the four CheckBoxes edit bits 2, 3, 6 and 7 of that same value.
            if (gs.offs == 54)
            {
                TextBlock temptxbk;
                temptxbk = new TextBlock();
                temptxbk.VerticalAlignment = VerticalAlignment.Center;
                temptxbk.Text = "直接攻击体力";
                sp.Children.Add(temptxbk);
                ComboBox tempcmb;
                tempcmb = new ComboBox();
                tempcmb.Height = 20;
                tempcmb.Width = 80;
                tempcmb.DisplayMemberPath = "name";
                tempcmb.ItemsSource = atthp;
                foreach (gridviewskillwayitem it in atthp)
                {
                    // The indexer returns the decoded value boxed as a double, so the cast unboxes
                    // it for comparison with num. Example: raw 44 (binary 101100) decodes to (44
                    // >> 4) & 3 = 2, selecting the third label; bits 2 and 3 of 44 are set, so
                    // those two CheckBoxes show checked.
                    if (it.num == (double)doubles[skilldounum[num] + 1])
                        tempcmb.SelectedItem = it;
                }
                // The handler is attached after the preselection, so setting SelectedItem above
                // does not write the value back through skill_SelectionChanged.
                tempcmb.SelectionChanged += skill_SelectionChanged;
                sp.Children.Add(tempcmb);
                CheckBox cbbk;
                cbbk = new CheckBox();
                cbbk.Height = 16;
                cbbk.Content = "致伤无效";
                // Bit index = dou.Length + num * 16 + bit; the dous indexer splits it back into
                // slot (>> 4) and bit (& 0xf). Example: slot 2, bit 2 is dou.Length + 34, and 34
                // >> 4 = 2, 34 & 0xf = 2.
                Binding bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 2) + "]");
                bd.Mode = BindingMode.TwoWay;
                cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                sp.Children.Add(cbbk);
                cbbk = new CheckBox();
                cbbk.Height = 16;
                cbbk.Content = "捕缚无效";
                bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 3) + "]");
                bd.Mode = BindingMode.TwoWay;
                cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                sp.Children.Add(cbbk);
                cbbk = new CheckBox();
                cbbk.Height = 16;
                cbbk.Content = "体力下降无效";
                bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 6) + "]");
                bd.Mode = BindingMode.TwoWay;
                cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                sp.Children.Add(cbbk);
                cbbk = new CheckBox();
                cbbk.Height = 16;
                cbbk.Content = "自动归阵";
                bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 7) + "]");
                bd.Mode = BindingMode.TwoWay;
                cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                sp.Children.Add(cbbk);
            }
            else if (gs.offs == 55)
            {
                // Offsets 55, 57, 59 and 61 are the teacher class rows with conversion code 28:
                // the getter shows the low two bits and the setter stores the choice plus 128, so
                // choosing item 2 stores 130. The three branches below repeat this with attri1,
                // attri2 and attri3.
                TextBlock temptxbk;
                temptxbk = new TextBlock();
                temptxbk.VerticalAlignment = VerticalAlignment.Center;
                temptxbk.Text = "特攻教师属性";
                sp.Children.Add(temptxbk);
                ComboBox tempcmb;
                tempcmb = new ComboBox();
                tempcmb.Height = 20;
                tempcmb.Width = 80;
                tempcmb.DisplayMemberPath = "name";
                tempcmb.ItemsSource = attri0;
                foreach (gridviewskillwayitem it in attri0)
                {
                    if (it.num == (double)doubles[skilldounum[num] + 1])
                        tempcmb.SelectedItem = it;
                }
                tempcmb.SelectionChanged += skill_SelectionChanged;
                sp.Children.Add(tempcmb);
            }
            else if (gs.offs == 57)
            {
                TextBlock temptxbk;
                temptxbk = new TextBlock();
                temptxbk.VerticalAlignment = VerticalAlignment.Center;
                temptxbk.Text = "普攻教师属性";
                sp.Children.Add(temptxbk);
                ComboBox tempcmb;
                tempcmb = new ComboBox();
                tempcmb.Height = 20;
                tempcmb.Width = 80;
                tempcmb.DisplayMemberPath = "name";
                tempcmb.ItemsSource = attri1;
                foreach (gridviewskillwayitem it in attri1)
                {
                    if (it.num == (double)doubles[skilldounum[num] + 1])
                        tempcmb.SelectedItem = it;
                }
                tempcmb.SelectionChanged += skill_SelectionChanged;
                sp.Children.Add(tempcmb);
            }
            else if (gs.offs == 59)
            {
                TextBlock temptxbk;
                temptxbk = new TextBlock();
                temptxbk.VerticalAlignment = VerticalAlignment.Center;
                temptxbk.Text = "战法教师属性";
                sp.Children.Add(temptxbk);
                ComboBox tempcmb;
                tempcmb = new ComboBox();
                tempcmb.Height = 20;
                tempcmb.Width = 80;
                tempcmb.DisplayMemberPath = "name";
                tempcmb.ItemsSource = attri2;
                foreach (gridviewskillwayitem it in attri2)
                {
                    if (it.num == (double)doubles[skilldounum[num] + 1])
                        tempcmb.SelectedItem = it;
                }
                tempcmb.SelectionChanged += skill_SelectionChanged;
                sp.Children.Add(tempcmb);
            }
            else if (gs.offs == 61)
            {
                TextBlock temptxbk;
                temptxbk = new TextBlock();
                temptxbk.VerticalAlignment = VerticalAlignment.Center;
                temptxbk.Text = "异常教师属性";
                sp.Children.Add(temptxbk);
                ComboBox tempcmb;
                tempcmb = new ComboBox();
                tempcmb.Height = 20;
                tempcmb.Width = 80;
                tempcmb.DisplayMemberPath = "name";
                tempcmb.ItemsSource = attri3;
                foreach (gridviewskillwayitem it in attri3)
                {
                    if (it.num == (double)doubles[skilldounum[num] + 1])
                        tempcmb.SelectedItem = it;
                }
                tempcmb.SelectionChanged += skill_SelectionChanged;
                sp.Children.Add(tempcmb);
            }
            else if (gs.offs == 78)
            {
                // Offset 78 (row 53, code 100): the ComboBox edits the low 10 bits through abili,
                // while the CheckBoxes use bits 10, 11 and 12. The setter for code 100 keeps bits
                // 10 to 15 of the old value, so changing the ComboBox leaves these flags as they
                // were.
                TextBlock temptxbk;
                temptxbk = new TextBlock();
                temptxbk.VerticalAlignment = VerticalAlignment.Center;
                temptxbk.Text = "自动战法";
                sp.Children.Add(temptxbk);
                ComboBox tempcmb;
                tempcmb = new ComboBox();
                tempcmb.Height = 20;
                tempcmb.Width = 80;
                tempcmb.DisplayMemberPath = "name";
                tempcmb.ItemsSource = abili;
                foreach (gridviewskillwayitem it in abili)
                {
                    if (it.num == (double)doubles[skilldounum[num] + 1])
                        tempcmb.SelectedItem = it;
                }
                tempcmb.SelectionChanged += skill_SelectionChanged;
                sp.Children.Add(tempcmb);
                CheckBox cbbk;
                cbbk = new CheckBox();
                cbbk.Height = 16;
                cbbk.Content = "有战法图";
                Binding bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 10) + "]");
                bd.Mode = BindingMode.TwoWay;
                cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                sp.Children.Add(cbbk);
                cbbk = new CheckBox();
                cbbk.Height = 16;
                cbbk.Content = "有信息条";
                bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 11) + "]");
                bd.Mode = BindingMode.TwoWay;
                cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                sp.Children.Add(cbbk);
                cbbk = new CheckBox();
                cbbk.Height = 16;
                cbbk.Content = "敌人发动";
                bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 12) + "]");
                bd.Mode = BindingMode.TwoWay;
                cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                sp.Children.Add(cbbk);

            }
            else if (gs.offs == 115)
            {
               
                        // Offset 115 (row 73, one byte, max 31): five CheckBoxes edit bits 0 to 4
                        // of the slot value directly; this row gets no ComboBox or TextBox.
                        CheckBox cbbk;
                        cbbk = new CheckBox();
                        cbbk.Height = 16;
                        cbbk.Content = "原战法";
                        Binding bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16) + "]");
                        bd.Mode = BindingMode.TwoWay;
                        cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                        sp.Children.Add(cbbk);
                        cbbk = new CheckBox();
                        cbbk.Height = 16;
                        cbbk.Content = "连锁1";
                        bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 1) + "]");
                        bd.Mode = BindingMode.TwoWay;
                        cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                        sp.Children.Add(cbbk);
                        cbbk = new CheckBox();
                        cbbk.Height = 16;
                        cbbk.Content = "连锁2";
                        bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 2) + "]");
                        bd.Mode = BindingMode.TwoWay;
                        cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                        sp.Children.Add(cbbk);
                        cbbk = new CheckBox();
                        cbbk.Height = 16;
                        cbbk.Content = "连锁3";
                        bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 3) + "]");
                        bd.Mode = BindingMode.TwoWay;
                        cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                        sp.Children.Add(cbbk);
                        cbbk = new CheckBox();
                        cbbk.Height = 16;
                        cbbk.Content = "自动战法";
                        bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 4) + "]");
                        bd.Mode = BindingMode.TwoWay;
                        cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                        sp.Children.Add(cbbk);
            }
            else if(gs.offs>121 && gs.offs<128)
            {                
                    // Offsets 122 to 127 (rows 80 to 85): eight CheckBoxes for bits 0 to 7, each
                    // labelled with its bit number and the name at
                    // MainWindow.mw.lastskillsname[(offs - 122) * 8 + bit]. Example: offset 124
                    // uses names 16 to 23; offset 127 reaches index 47, so the array needs at
                    // least 48 names.
                    CheckBox cbbk;
                    cbbk = new CheckBox();    
                    cbbk.Height = 16;
                    cbbk.Content =Convert.ToString(0)+"_"+ MainWindow.mw.lastskillsname[(gs.offs-122)*8];
                    Binding bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16) + "]");
                    bd.Mode = BindingMode.TwoWay;
                    cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                    sp.Children.Add(cbbk);
                    cbbk = new CheckBox();
                    cbbk.Height = 16;
                    cbbk.Content = Convert.ToString(1) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8+1];
                    bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16+1) + "]");
                    bd.Mode = BindingMode.TwoWay;
                    cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                    sp.Children.Add(cbbk);
                    cbbk = new CheckBox();
                    cbbk.Height = 16;
                    cbbk.Content = Convert.ToString(2) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 2];
                    bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16+2) + "]");
                    bd.Mode = BindingMode.TwoWay;
                    cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                    sp.Children.Add(cbbk);
                    cbbk = new CheckBox();
                    cbbk.Height = 16;
                    cbbk.Content = Convert.ToString(3) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 3];
                    bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16+3) + "]");
                    bd.Mode = BindingMode.TwoWay;
                    cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                    sp.Children.Add(cbbk);
                    cbbk = new CheckBox();
                    cbbk.Height = 16;
                    cbbk.Content = Convert.ToString(4) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 4];
                    bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16+4) + "]");
                    bd.Mode = BindingMode.TwoWay;
                    cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                    sp.Children.Add(cbbk);
                    cbbk = new CheckBox();
                    cbbk.Height = 16;
                    cbbk.Content = Convert.ToString(5) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 5];
                    bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16+5) + "]");
                    bd.Mode = BindingMode.TwoWay;
                    cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                    sp.Children.Add(cbbk);
                    cbbk = new CheckBox();
                    cbbk.Height = 16;
                    cbbk.Content = Convert.ToString(6) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 6];
                    bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16+6) + "]");
                    bd.Mode = BindingMode.TwoWay;
                    cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                    sp.Children.Add(cbbk);
                    cbbk = new CheckBox();
                    cbbk.Height = 16;
                    cbbk.Content = Convert.ToString(7) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 7];
                    bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16+7) + "]");
                    bd.Mode = BindingMode.TwoWay;
                    cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                    sp.Children.Add(cbbk);
            }
            else if (gs.offs == 28)
            {
                // Offset 28 (row 13, code 23): the getter shows the low five bits capped at 17;
                // the setter applies the same cap and adds 128, so item 5 is stored as 133.
                TextBlock temptxbk;
                temptxbk = new TextBlock();
                temptxbk.VerticalAlignment = VerticalAlignment.Center;
                temptxbk.Text = "强制兵种";
                sp.Children.Add(temptxbk);
                ComboBox tempcmb;
                tempcmb = new ComboBox();
                tempcmb.Height = 20;
                tempcmb.Width = 80;
                tempcmb.DisplayMemberPath = "name";
                tempcmb.ItemsSource = armys;
                foreach (gridviewskillwayitem it in armys)
                {
                    if (it.num == (double)doubles[skilldounum[num] + 1])
                        tempcmb.SelectedItem = it;
                }
                tempcmb.SelectionChanged += skill_SelectionChanged;
                sp.Children.Add(tempcmb);
            }
            else if (gs.offs == 29)
            {
                // Offset 29 (row 14, code 24): the low two bits capped at 2, stored plus 128.
                TextBlock temptxbk;
                temptxbk = new TextBlock();
                temptxbk.VerticalAlignment = VerticalAlignment.Center;
                temptxbk.Text = "强制系统";
                sp.Children.Add(temptxbk);
                ComboBox tempcmb;
                tempcmb = new ComboBox();
                tempcmb.Height = 20;
                tempcmb.Width = 80;
                tempcmb.DisplayMemberPath = "name";
                tempcmb.ItemsSource = syss;
                foreach (gridviewskillwayitem it in syss)
                {
                    if (it.num == (double)doubles[skilldounum[num] + 1])
                        tempcmb.SelectedItem = it;
                }
                tempcmb.SelectionChanged += skill_SelectionChanged;
                sp.Children.Add(tempcmb);
            }
            else if (gs.offs == 37)
            {
                // Offset 37 (row 22, code 25): the low three bits, stored plus 128.
                TextBlock temptxbk;
                temptxbk = new TextBlock();
                temptxbk.VerticalAlignment = VerticalAlignment.Center;
                temptxbk.Text = "强制特攻";
                sp.Children.Add(temptxbk);
                ComboBox tempcmb;
                tempcmb = new ComboBox();
                tempcmb.Height = 20;
                tempcmb.Width = 80;
                tempcmb.DisplayMemberPath = "name";
                tempcmb.ItemsSource = attac;
                foreach (gridviewskillwayitem it in attac)
                {
                    if (it.num == (double)doubles[skilldounum[num] + 1])
                        tempcmb.SelectedItem = it;
                }
                tempcmb.SelectionChanged += skill_SelectionChanged;
                sp.Children.Add(tempcmb);
            }
            else if (gs.offs != 0)
            {
                // Any other nonzero offset gets a free numeric TextBox.
                TextBlock temptxbk;
                temptxbk = new TextBlock();
                temptxbk.VerticalAlignment = VerticalAlignment.Center;
                temptxbk.Text = "修改值";
                sp.Children.Add(temptxbk);
                TextBox tempbox;
                tempbox = new TextBox();
                tempbox.Width = 80;
                // KeyDown rejects keys that cannot form a number; the slot's TextChanged handler
                // attached below filters whatever text still arrives.
                tempbox.KeyDown += textBox_dou_KeyDown;
                tempbox.Height = 20;
                // Binds to the slot's value index (1, 3, 5 or 7), which the dous indexer converts,
                // so the box shows display units: with code 5, raw 5000 shows as 50 and typing
                // 37.5 stores 3750. With TextBox's default update trigger the text is written back
                // when the box loses focus.
                Binding bd = new Binding("[" + Convert.ToString(skilldounum[num] + 1) + "]");
                bd.Mode = BindingMode.TwoWay;
                tempbox.SetBinding(TextBox.TextProperty, bd);
                // Each slot has its own TextChanged handler because each reads the min and max
                // from its own entry in doubles.cmbboxs.
                if(num==1)
                tempbox.TextChanged+= this.skill1_TextChanged;
                else if (num == 2)
                    tempbox.TextChanged += this.skill2_TextChanged;
                else if (num == 3)
                    tempbox.TextChanged += this.skill3_TextChanged;
                else
                tempbox.TextChanged += this.skill0_TextChanged;
                // The tooltip shows the same row bounds that the TextChanged handler clamps to,
                // e.g. "-4095—4095" for row 1.
                tempbox.ToolTip = Convert.ToString(gs.min)+ "—" +Convert.ToString(gs.max);
                sp.Children.Add(tempbox);
            }
        }

        //文本监听回调模块
        private void skill_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //文字型cmb监听   
            ComboBox tempcmb = sender as ComboBox;
            // Handles the ComboBoxes that changeskill creates. They are not in cmbboxs, so the
            // slot is found through Parent, the StackPanel they were added to; the panels array
            // lists those panels in slot order. The item's num is written through the dous setter,
            // which encodes it with the slot skill's conversion code.
            if (tempcmb.SelectedItem != null)
            {
                gridviewskillwayitem tempitem = (gridviewskillwayitem)tempcmb.SelectedItem;
                StackPanel[] panels = new StackPanel[] { StackPanel1, StackPanel3, StackPanel5, StackPanel7 };
                for(int i = 0; i < doubles.cmbboxs.Count; i++)
                {
                    // Example for offset 54: with old raw 44, choosing item 1 stores (1 << 4) |
                    // (44 & 0xffcf) = 16 | 12 = 28, leaving bits 2 and 3 as they were.
                    if (tempcmb.Equals(doubles.cmbboxs[i]) || tempcmb.Parent == panels[i])
                        doubles[skilldounum[i]+1] = Convert.ToDouble(tempitem.num);
                }
            }
        }

        //第一个下拉菜单项变化后的模块
        private void skill0_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //CMB变化监听
            if (dou0.SelectedItem != null)
            {
                // Reacts only when the offset actually changes: the raw value is reset to 0 before
                // the panel is rebuilt, so the new editor does not reinterpret bits packed for the
                // previous skill. When the selection lands on the skill already stored, as with
                // the constructor's preselection, the value is kept. Both writes go to dou
                // directly, bypassing the indexer's conversion.
                gridviewskillitem tempitem = (gridviewskillitem)dou0.SelectedItem;
                if (doubles.dou[0] != tempitem.offs)
                {
                    doubles.dou[1] = 0;
                    doubles.dou[0] = tempitem.offs;
                    changeskill(dou0, StackPanel1, 0);
                }
            }
        }

        //第二个下拉菜单项变化后的模块
        private void skill1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //CMB变化监听
            if (dou2.SelectedItem != null)
            {
                // Same as skill0_SelectionChanged for slot 1, using dou[2] and dou[3].
                gridviewskillitem tempitem = (gridviewskillitem)dou2.SelectedItem;
                if (doubles.dou[2] != tempitem.offs)
                {
                    doubles.dou[3] = 0;
                    doubles.dou[2] = tempitem.offs;
                    changeskill(dou2, StackPanel3, 1);
                }
            }
        }

        //第三个下拉菜单项变化后的模块
        private void skill2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //CMB变化监听
            if (dou4.SelectedItem != null)
            {
                // Same for slot 2, using dou[4] and dou[5].
                gridviewskillitem tempitem = (gridviewskillitem)dou4.SelectedItem;
                if (doubles.dou[4] != tempitem.offs)
                {
                    doubles.dou[5] = 0;
                    doubles.dou[4] = tempitem.offs;
                    changeskill(dou4, StackPanel5, 2);
                }
            }
        }

        //第四个下拉菜单项变化后的模块
        private void skill3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //CMB变化监听
            if (dou6.SelectedItem != null)
            {
                // Same for slot 3, using dou[6] and dou[7].
                gridviewskillitem tempitem = (gridviewskillitem)dou6.SelectedItem;
                if (doubles.dou[6] != tempitem.offs)
                {
                    doubles.dou[7] = 0;
                    doubles.dou[6] = tempitem.offs;
                    changeskill(dou6, StackPanel7, 3);
                }
            }
        }

        //文本监听回调模块
        private void skill0_TextChanged(object sender, TextChangedEventArgs e)
        {
            //文本变化监听
            if (!chtxtflg)
            {
                // chtxtflg guards against re-entry: assigning Text below raises TextChanged again,
                // and that nested call must not filter or clamp a second time. The limits come
                // from the skill currently selected in slot 0's ComboBox.
                TextBox tempbox = sender as TextBox;
                gridviewskillitem tempskill = (gridviewskillitem)doubles.cmbboxs[0].SelectedItem;
                //数字模块
                char[] getchar = tempbox.Text.ToCharArray();
                // Keeps a '-' only at position 0 of the original text, a '.' only when something
                // is already kept and no '.' was kept before, and digits 0 to 9; everything else
                // is dropped. Examples: "1a2.3.4" becomes "12.34", ".5" becomes "5", "-.5" stays
                // as it is.
                char[] repchar = new char[getchar.Length];
                int indexing = 0;
                bool dotchecks = false;
                for (int i = 0; i < getchar.Length; i++)
                {
                    if (getchar[i] == '-' && i == 0)
                    {
                        repchar[indexing] = getchar[i];
                        indexing++;
                    }
                    else
                        if (getchar[i] == '.' && indexing != 0 && dotchecks == false)
                        {
                            repchar[indexing] = getchar[i];
                            dotchecks = true;
                            indexing++;
                        }
                        else
                            if (getchar[i] >= '0' && getchar[i] <= '9')
                            {
                                repchar[indexing] = getchar[i];
                                indexing++;
                            }
                }
                // Copy the kept characters into an array of exactly that length to build the new
                // text.
                getchar = new char[indexing];
                for (int i = 0; i < indexing; i++)
                {
                    getchar[i] = repchar[i];
                }
                // Set before the assignment so the TextChanged raised by it, and by the clamps
                // below, is ignored.
                chtxtflg = true;
                tempbox.Text = new string(getchar);
                // "", "-" and "-." are left as they are because they cannot be converted to a number
                // yet. Otherwise a value over the maximum becomes the maximum, so "5000" becomes
                // "4095" for rows with ±4095.
                if (tempbox.Text != "" && tempbox.Text != "-" && tempbox.Text != "-.")
                {
                    int min = tempskill.min, max = tempskill.max;
                    if (Convert.ToDouble(tempbox.Text) > max)
                    {
                        tempbox.Text = Convert.ToString(max);
                    }
                    // The minimum is checked after the maximum; for a ±4095 row "-5000" becomes
                    // "-4095". Values inside the range, such as "12.5" on a 0 to 100 row, are left
                    // as filtered.
                    if (Convert.ToDouble(tempbox.Text) < min)
                    {
                        tempbox.Text = Convert.ToString(min);
                    }
                }
                // Cleared so the next user edit is filtered again.
                chtxtflg = false;
            }
        }

        //文本监听回调模块
        private void skill1_TextChanged(object sender, TextChangedEventArgs e)
        {
            //文本变化监听
            if (!chtxtflg)
            {
                TextBox tempbox = sender as TextBox;
                // Same filtering and clamping as skill0_TextChanged, with the limits of slot 1's
                // selected skill.
                gridviewskillitem tempskill = (gridviewskillitem)doubles.cmbboxs[1].SelectedItem;
                //数字模块
                char[] getchar = tempbox.Text.ToCharArray();
                char[] repchar = new char[getchar.Length];
                int indexing = 0;
                bool dotchecks = false;
                for (int i = 0; i < getchar.Length; i++)
                {
                    if (getchar[i] == '-' && i == 0)
                    {
                        repchar[indexing] = getchar[i];
                        indexing++;
                    }
                    else
                        if (getchar[i] == '.' && indexing != 0 && dotchecks == false)
                        {
                            repchar[indexing] = getchar[i];
                            dotchecks = true;
                            indexing++;
                        }
                        else
                            if (getchar[i] >= '0' && getchar[i] <= '9')
                            {
                                repchar[indexing] = getchar[i];
                                indexing++;
                            }
                }
                getchar = new char[indexing];
                for (int i = 0; i < indexing; i++)
                {
                    getchar[i] = repchar[i];
                }
                chtxtflg = true;
                tempbox.Text = new string(getchar);
                if (tempbox.Text != "" && tempbox.Text != "-" && tempbox.Text != "-.")
                {
                    int min = tempskill.min, max = tempskill.max;
                    if (Convert.ToDouble(tempbox.Text) > max)
                    {
                        tempbox.Text = Convert.ToString(max);
                    }
                    if (Convert.ToDouble(tempbox.Text) < min)
                    {
                        tempbox.Text = Convert.ToString(min);
                    }
                }
                chtxtflg = false;
            }
        }

        //文本监听回调模块
        private void skill2_TextChanged(object sender, TextChangedEventArgs e)
        {
            //文本变化监听
            if (!chtxtflg)
            {
                TextBox tempbox = sender as TextBox;
                // Same filtering and clamping, with the limits of slot 2's selected skill.
                gridviewskillitem tempskill = (gridviewskillitem)doubles.cmbboxs[2].SelectedItem;
                //数字模块
                char[] getchar = tempbox.Text.ToCharArray();
                char[] repchar = new char[getchar.Length];
                int indexing = 0;
                bool dotchecks = false;
                for (int i = 0; i < getchar.Length; i++)
                {
                    if (getchar[i] == '-' && i == 0)
                    {
                        repchar[indexing] = getchar[i];
                        indexing++;
                    }
                    else
                        if (getchar[i] == '.' && indexing != 0 && dotchecks == false)
                        {
                            repchar[indexing] = getchar[i];
                            dotchecks = true;
                            indexing++;
                        }
                        else
                            if (getchar[i] >= '0' && getchar[i] <= '9')
                            {
                                repchar[indexing] = getchar[i];
                                indexing++;
                            }
                }
                getchar = new char[indexing];
                for (int i = 0; i < indexing; i++)
                {
                    getchar[i] = repchar[i];
                }
                chtxtflg = true;
                tempbox.Text = new string(getchar);
                if (tempbox.Text != "" && tempbox.Text != "-" && tempbox.Text != "-.")
                {
                    int min = tempskill.min, max = tempskill.max;
                    if (Convert.ToDouble(tempbox.Text) > max)
                    {
                        tempbox.Text = Convert.ToString(max);
                    }
                    if (Convert.ToDouble(tempbox.Text) < min)
                    {
                        tempbox.Text = Convert.ToString(min);
                    }
                }
                chtxtflg = false;
            }
        }

        //文本监听回调模块
        private void skill3_TextChanged(object sender, TextChangedEventArgs e)
        {
            //文本变化监听
            if (!chtxtflg)
            {
                TextBox tempbox = sender as TextBox;
                // Same filtering and clamping, with the limits of slot 3's selected skill.
                gridviewskillitem tempskill = (gridviewskillitem)doubles.cmbboxs[3].SelectedItem;
                //数字模块
                char[] getchar = tempbox.Text.ToCharArray();
                char[] repchar = new char[getchar.Length];
                int indexing = 0;
                bool dotchecks = false;
                for (int i = 0; i < getchar.Length; i++)
                {
                    if (getchar[i] == '-' && i == 0)
                    {
                        repchar[indexing] = getchar[i];
                        indexing++;
                    }
                    else
                        if (getchar[i] == '.' && indexing != 0 && dotchecks == false)
                        {
                            repchar[indexing] = getchar[i];
                            dotchecks = true;
                            indexing++;
                        }
                        else
                            if (getchar[i] >= '0' && getchar[i] <= '9')
                            {
                                repchar[indexing] = getchar[i];
                                indexing++;
                            }
                }
                getchar = new char[indexing];
                for (int i = 0; i < indexing; i++)
                {
                    getchar[i] = repchar[i];
                }
                chtxtflg = true;
                tempbox.Text = new string(getchar);
                if (tempbox.Text != "" && tempbox.Text != "-" && tempbox.Text != "-.")
                {
                    int min = tempskill.min, max = tempskill.max;
                    if (Convert.ToDouble(tempbox.Text) > max)
                    {
                        tempbox.Text = Convert.ToString(max);
                    }
                    if (Convert.ToDouble(tempbox.Text) < min)
                    {
                        tempbox.Text = Convert.ToString(min);
                    }
                }
                chtxtflg = false;
            }
        }

        //textbox变化模块
        private void textBox_str_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Limits str0 to 4 and str1 to 64 units, counting a character with code above 255 as
            // two units and any other as one. When an edit overflows, characters from the caret
            // onward are kept first, then characters from the start up to the caret, and the rest
            // is dropped, which usually drops the text just typed. A character that would cross
            // the budget is dropped whole, never split.
            if (!chtxtflg)
            {
                TextBox tempbox = sender as TextBox;
                // After typing, SelectionStart is the caret just past the inserted text, dividing
                // the text into a part before and a part after the caret.
                int tempindex = tempbox.SelectionStart;
                //字符串模块，注意文本框的后面，在SJIS文本下带入汉字后可能会导致乱码
                int maxmojis = 0;
                // Budgets match the tooltips set in the constructor; any other TextBox keeps a
                // budget of 0.
                if (tempbox.Equals(str0))
                    maxmojis = 4;
                else
                    if (tempbox.Equals(str1))
                    maxmojis = 64;
                char[] templist = tempbox.Text.ToCharArray();
                int strlen = 0;
                int breakcount = 0;
                int afterstr = 0;
                int i = tempindex;
                // First pass counts from the caret to the end. A character that fills the budget
                // exactly is kept (the i++ includes it); one that would exceed it is not. Either
                // way breakcount records that the limit was reached.
                for (; i < templist.Length; i++)
                {
                    if (templist[i] > 255)
                    {
                        if (strlen + 2 < maxmojis)
                            strlen += 2;
                        else
                        {
                            if (strlen + 2 == maxmojis)
                            {
                                //这里的操作完全是为了避免半个汉字乱码
                                strlen = maxmojis;
                                i++;
                                breakcount = 1;
                                break;
                            }
                            breakcount = 1;
                            break;
                        }
                    }
                    else
                    {
                        if (strlen + 1 < maxmojis)
                            strlen++;
                        else
                        {
                            if (strlen + 1 == maxmojis)
                            {
                                strlen = maxmojis;
                                i++;
                                breakcount = 1;
                                break;
                            }
                            breakcount = 1;
                            break;
                        }
                    }
                }
                // afterstr is how many characters from the caret onward survive.
                afterstr = i - tempindex;
                i = 0;
                // The part before the caret is counted only if the tail left room. If the tail
                // alone reached the limit, i stays 0 and nothing before the caret is kept.
                if (breakcount == 0)
                {
                    // Example with budget 4 and "abc中", caret at 4: a, b and c use 3 units; 中
                    // needs 2 and 5 > 4, so the loop stops with i = 3 and the text becomes "abc".
                    for (i = 0; i < tempindex; i++)
                    {
                        if (templist[i] > 255)
                        {
                            if (strlen + 2 < maxmojis)
                                strlen += 2;
                            else
                            {
                                if (strlen + 2 == maxmojis)
                                {
                                    //这里的操作完全是为了避免半个汉字乱码
                                    strlen = maxmojis;
                                    i++;
                                    breakcount = 1;
                                    break;
                                }
                                breakcount = 1;
                                break;
                            }
                        }
                        else
                        {
                            if (strlen + 1 < maxmojis)
                                strlen++;
                            else
                            {
                                if (strlen + 1 == maxmojis)
                                {
                                    strlen = maxmojis;
                                    i++;
                                    breakcount = 1;
                                    break;
                                }
                                breakcount = 1;
                                break;
                            }
                        }
                    }
                }
                // breakcount is 0 only when the whole text fits with room to spare, so nothing is
                // rewritten; text that ends exactly at the budget is rewritten with the same
                // characters.
                if (breakcount == 0)
                    return;
                // New text = the first i characters + afterstr characters starting at the caret.
                // Example, budget 4: typing X into "abcd" after "ab" gives "abXcd" with caret 3;
                // the tail "cd" costs 2, then "a" makes 3 and "b" fills 4, so i = 2 and the result
                // is "abcd".
                char[] returnlist = new char[afterstr + i];
                for (int j = 0; j < i; j++)
                {
                    returnlist[j] = templist[j];
                }
                for (int j = 0; j < afterstr; j++)
                {
                    returnlist[j + i] = templist[j + tempindex];
                }
                // Same guard as the numeric handlers use; without it the assignment would rerun
                // this budget check on its own output.
                chtxtflg=true;
                tempbox.Text = new string(returnlist);
                chtxtflg=false;
                // The caret goes right after the kept prefix, where the dropped characters had
                // been.
                tempbox.SelectionStart = i;
            }

        }

        //textbox按键监听
        private void textBox_dou_KeyDown(object sender, KeyEventArgs e)
        {
            // Lets a key through only if it can be part of a number: number pad digits, and
            // top-row digits unless the modifier state is exactly Shift. Setting e.Handled to true
            // stops the key.
            TextBox tempbox = sender as TextBox;
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;
            }
            else
            if (e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                e.Handled = false;
            }
            else if (e.Key == Key.Subtract || (e.Key == Key.OemMinus && e.KeyboardDevice.Modifiers != ModifierKeys.Shift))
            {
                // A minus is allowed only at the start: with the caret at 0 and no '-' yet, or
                // with a selection from 0 that covers the existing '-', which the typed key then
                // replaces.
                if (tempbox.SelectionStart == 0 && tempbox.Text.IndexOf("-") == -1)
                    e.Handled = false;
                else if (tempbox.SelectionStart == 0 && tempbox.Text.IndexOf("-") < tempbox.SelectionLength)
                    e.Handled = false;
                else
                    e.Handled = true;
            }
            else if (e.Key == Key.Decimal || (e.Key == Key.OemPeriod && e.KeyboardDevice.Modifiers != ModifierKeys.Shift))
            {
                // A dot is allowed when the caret is past the first character, the first '-' is
                // not just before the caret and no '.' exists yet, or when the selection covers
                // the existing '.'. Example: in "5" with caret 1 it is allowed; in "-5" with caret
                // 1 it is blocked.
                if (tempbox.SelectionStart > 0 && tempbox.Text.IndexOf("-") != tempbox.SelectionStart - 1 && tempbox.Text.IndexOf(".") == -1)
                    e.Handled = false;
                else if (tempbox.SelectionStart <= tempbox.Text.IndexOf(".") && tempbox.Text.IndexOf(".") < tempbox.SelectionStart + tempbox.SelectionLength)
                    e.Handled = false;
                else
                    e.Handled = true;
            }
            else
            {
                // Any other key is marked handled.
                e.Handled = true;
            }

        }

        //确认按键
        private void enter_Click(object sender, RoutedEventArgs e)
        {
            // flg is the only state that tells a confirmed close from a cancelled one; both
            // buttons close the window and leave the edited copies in doubles, bools and strings.
            flg = true;
            this.Close();
        }

        //取消按键
        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Holds the slot doubles and exposes them through an object indexer that the WPF bindings
        /// use. Below dou.Length it reads or writes a double, converting the four slot values at 1,
        /// 3, 5 and 7; from dou.Length up to dou.Length + 64 it addresses bit (index - dou.Length)
        /// &amp; 0xf of slot (index - dou.Length) &gt;&gt; 4; higher indexes read as -1 and ignore
        /// writes.
        /// </summary>
        public class dous
        {
            /// <summary>
            /// Sized by learnedskills.doublenum, which must be at least 8 to hold the four
            /// offset/value pairs.
            /// </summary>
            public double[] dou = new double[learnedskills.doublenum];
            /// <summary>
            /// Filled by the window constructor with the four slot ComboBoxes in slot order; the
            /// indexer reads cmbboxs[k].SelectedItem to know how slot k's value is packed.
            /// </summary>
            public List<ComboBox> cmbboxs = new List<ComboBox>();
            //以下初始化展示框内容
            
            public object this[int index]
            {
                // Getter. A slot value is decoded in two steps: the storage width first takes 8 or
                // 16 bits (sign-extended for width 2), then the conversion code turns the raw
                // number into display units. Other indexes below dou.Length return the stored
                // double unchanged.
                get {
                    if (index >= dou.Length + skilldounum.Length * 16)
                        return -1;
                    if (index >= dou.Length)
                    {//代表执行bool显示内容的操作了
                        // Example: index dou.Length + 19 reads bit 3 (19 & 0xf) of slot 1 (19 >>
                        // 4), that is of dou[3]; a raw value of 8 reads as true.
                        if ((Convert.ToInt32(dou[skilldounum[(index - dou.Length) >> 4] + 1]) >> ((index - dou.Length) & 0xf) & 1) == 0)//因为bool里面的位置永远在16以内，所以暂定直接为16
                            return false;
                        else
                            return true;
                    }
                    //以下代表常规映射值显示方式
                    int i = 0;
                    // Find which slot, if any, owns this index as its value index.
                    for (; i < skilldounum.Length; i++)
                    {//获得显示内容对应的技能位置值
                        if (index == skilldounum[i] + 1)
                        {
                            break;
                        }
                    }
                    if (i >= skilldounum.Length)
                        return dou[index];//如果没找到就是单纯的显示而已
                    // With no skill selected the value reads as 0, boxed as an int rather than a
                    // double.
                    if (cmbboxs[i].SelectedItem == null)
                        return 0;
                    gridviewskillitem gi = (gridviewskillitem)cmbboxs[i].SelectedItem;
                    // Convert.ToInt32 rounds the stored double to the nearest integer, ties to
                    // even, before the masks below are applied.
                    double realvalue = dou[index];//读取数据用的缓存接口，参考读取表格模块
                    /*偏移值 显示方法  修改形式    最小值  最大值
                      "技能修改实例","偏移值","修改方式","修改形式","修改下限","修改上限"          
                    */
                    switch (gi.way)//获得该数据是怎么保存的
                    {
                        case 0:
                            realvalue = Convert.ToDouble(Convert.ToInt32(realvalue) & 0xFF);
                            break;
                        case 1:
                            realvalue = Convert.ToDouble(Convert.ToInt32(realvalue) & 0xFFFF);
                            break;
                        case 2:
                            // Example with width 2: raw 65456 keeps its low 16 bits, and shifting
                            // left then right by 16 sign-extends it to -80; code 4 then divides by
                            // 8 and shows -10.
                            i = Convert.ToInt32(realvalue) & 0xFFFF;
                            i <<= 16;
                            i >>= 16;
                            realvalue = Convert.ToDouble(i);
                            break;
                        // Widths other than 0 to 2 read as 0; the table uses only 0, 1 and 2.
                        default:
                            realvalue = 0;
                            break;
                    }
                    // Codes 2, 3, 4, 10, 11 and 12 divide by 2, 4, 8, 16, 256 and 10; code 5
                    // divides by 100; codes 6, 7 and 14 multiply by 32, 128 and 25. Codes without
                    // a case, such as 0, and codes 15 to 21 show the raw value. Example: offset 42
                    // uses code 6 with max 8160, which is raw 255 times 32.
                    switch (gi.change)//获得该数据显示时的方式
                    {
                        case 2:
                            realvalue /= 2;
                            break;
                        case 3:
                            realvalue /= 4;
                            break;
                        case 4:
                            realvalue /= 8;
                            break;
                        case 5:
                            realvalue /= 100;
                            break;
                        case 6:
                            realvalue *= 32;
                            break;
                        case 7:
                            realvalue *= 128;
                            break;
                        case 8:
                            // Divides by (1 << 18) / 1000.0 = 262.144. Example: showing 100 is
                            // stored as 26214, since the setter rounds 26214.4, and that raw value
                            // reads back as about 99.998.
                            realvalue /= (1 << 18) / 1000.0;
                            break;
                        case 9:
                            // Shows 120 minus raw / 256: raw 5120 shows 100 and raw 0 shows 120,
                            // matching the row's range of 0 to 120.
                            realvalue = 120 - realvalue / 256;
                            break;
                        case 10:
                            realvalue /= 16;
                            break;
                        case 11:
                            realvalue /= 256;
                            break;
                        case 12:
                            realvalue /= 10;
                            break;
                        case 13:
                            // Reversed scale: raw 29500 shows as 500.
                            realvalue = 30000 - realvalue;
                            break;
                        case 14:
                            realvalue *= 25;
                            break;
                        case 22:
                            realvalue--; //继续
                            break;
                        case 23:
                            // Codes 23, 24 and 25 keep the low 5, 2 or 3 bits; the setter adds 128
                            // on write, and these masks drop it again when reading.
                            realvalue = Convert.ToDouble(Convert.ToInt32(realvalue) & 0x1f);
                            if (realvalue > 17) realvalue = 17;
                            break;
                        case 24:
                            realvalue = Convert.ToDouble(Convert.ToInt32(realvalue) & 0x3);
                            if (realvalue > 2) realvalue = 2;
                            break;
                        case 25:
                            realvalue = Convert.ToDouble(Convert.ToInt32(realvalue) & 0x7);
                            if (realvalue > 7) realvalue = 7;
                            break;
                        case 26:
                            realvalue = -realvalue;
                            break;
                        case 27:
                            realvalue = -realvalue/256;
                            break;
                        case 28:
                            realvalue = Convert.ToDouble(Convert.ToInt32(realvalue) & 3);
                            break;
                        case 29:
                            realvalue /= 8;
                            break;
                        // Code 100 shows only the low 10 bits, leaving bits 10 and up to the
                        // CheckBoxes of offset 78.
                        case 100:
                            //特攻间隔
                            realvalue = Convert.ToDouble(Convert.ToInt32(realvalue) & 0x3ff);
                            break;
                        // Code 101 shows bits 4 and 5, the field edited through attackhp for
                        // offset 54.
                        case 101:
                            //无视障碍
                            realvalue = Convert.ToDouble((Convert.ToInt32(realvalue) >> 4) & 3);
                            break;
                        case 15:
                            break;
                        case 16:
                            break;
                        case 17:
                            break;
                        case 18:
                            break;
                        case 19:
                            break;
                        case 20:
                            break;
                        case 21:
                            break;
                    }
                    return realvalue;
                }
                // Setter, the reverse path: the conversion code first turns the display value into
                // a raw number, then the storage width masks it to 8 or 16 bits before it is
                // stored. Writes to indexes from dou.Length + 64 on are ignored.
                set
                {
                    if (index >= dou.Length + skilldounum.Length * 16)
                        return;
                    if (index >= dou.Length)
                    {
                        // Bit write: clear the target bit in the low 16 bits of the slot value,
                        // then OR in the new bit. Example: slot 0 holding 44, unchecking bit 3
                        // gives 0xffff ^ 8 = 0xfff7, 0xfff7 & 44 = 36, OR 0 = 36. Bits above 15
                        // are dropped by the 0xffff mask.
                        int bit = 1;//代表保存bool数据的方式
                        int low = 0xffff;
                        bit <<= (index - dou.Length) & 0xf;//左移位数
                        low ^= bit;//反掩码
                        low &= Convert.ToInt32(dou[skilldounum[(index - dou.Length) >> 4] + 1]);//原数据
                        // null and false both clear the bit.
                        bit = ((Nullable<bool>)value == true) ? 1 : 0;//新数据
                        bit <<= (index - dou.Length) & 0xf;//左移位数
                        low = bit | low;//或操作
                        dou[skilldounum[(index - dou.Length) >> 4] + 1] = Convert.ToDouble(low);//搬运数据
                        return;
                    }
                    //以下代表常规映射值修改方式
                    int i = 0;
                    for (; i < skilldounum.Length; i++)
                    {//获得技能偏移值
                        if (index == skilldounum[i] + 1)
                        {
                            break;
                        }
                    }
                    // Offsets (dou[0], dou[2], dou[4], dou[6]) and any other non-slot doubles are
                    // stored as given.
                    if (i >= skilldounum.Length)//没找到就退出
                    {
                        dou[index] = Convert.ToDouble(value);
                        return;
                    }
                    gridviewskillitem gi = (gridviewskillitem)cmbboxs[i].SelectedItem;//语句简写
                    double old = dou[index];//读取数据用的缓存接口，参考读取表格模块
                    double val = Convert.ToDouble(value);
                    // Each code undoes the getter's display conversion, e.g. code 4 multiplies by
                    // 8 and code 5 by 100.
                    switch (gi.change)//获得该数据显示时的方式
                    {
                        case 2:
                            val *= 2;
                            break;
                        case 3:
                            val *= 4;
                            break;
                        case 4:
                            val *= 8;
                            break;
                        case 5:
                            val *= 100;
                            break;
                        case 6:
                            val /= 32;
                            break;
                        case 7:
                            val /= 128;
                            break;
                        case 8:
                            // Example: 100 becomes 26214.4, which the width-1 mask below rounds to
                            // 26214.
                            val *= (1 << 18) / 1000.0;
                            break;
                        case 9:
                            // Inverse of the getter's 120 - raw / 256: showing 100 stores (120 -
                            // 100) * 256 = 5120.
                            val = (120 - val) * 256;
                            break;
                        case 10:
                            val *= 16;
                            break;
                        case 11:
                            val *= 256;
                            break;
                        case 12:
                            val *= 10;
                            break;
                        case 13:
                            val = 30000 - val;
                            break;
                        case 14:
                            val /= 25;
                            break;
                        case 22:
                            val++; //继续
                            break;
                        case 23:
                            val = Convert.ToDouble(Convert.ToInt32(val) & 0x1f);
                            if (val > 17) val = 17;
                            // Codes 23, 24, 25 and 28 mask and cap the choice, then add 128; the
                            // getter masks the 128 away, so item 5 stored under code 23 is 133 and
                            // reads back as 5.
                            val += 128;
                            break;
                        case 24:
                            val = Convert.ToDouble(Convert.ToInt32(val) & 0x3);
                            if (val > 2) val = 2;
                            val += 128;
                            break;
                        case 25:
                            val = Convert.ToDouble(Convert.ToInt32(val) & 0x7);
                            if (val > 7) val = 7;
                            val += 128;
                            break;
                        case 26:
                            val = -val;
                            break;
                        case 27:
                            val = -val * 256;
                            break;
                        case 28:
                            val = Convert.ToDouble(Convert.ToInt32(val) & 3);
                            val += 128;
                            break;
                        case 29:
                            val *= 8;
                            break;
                        // Code 100 merges the new low 10 bits with bits 10 to 15 of the old raw
                        // value, so choosing entry 3 when the old value is 0x1C05 stores 0x1C03.
                        case 100:
                            //特攻间隔
                            val = Convert.ToDouble(Convert.ToInt32(val) & 0x3ff | Convert.ToInt32(old) & 0xfc00);
                            break;
                        // Code 101 writes bits 4 and 5 and keeps the other low 16 bits of the old
                        // value through the mask 0xffcf.
                        case 101:
                            //无视障碍
                            val = Convert.ToDouble(((Convert.ToInt32(val) & 3) << 4) | Convert.ToInt32(old) & 0xffcf);
                            break;
                        case 15:
                            break;
                        case 16:
                            break;
                        case 17:
                            break;
                        case 18:
                            break;
                        case 19:
                            break;
                        case 20:
                            break;
                        case 21:
                            break;
                    }

                    // Width 2 is masked like width 1, so a negative display value is stored as its
                    // 16-bit two's complement: -80 becomes 65456, which the getter sign-extends
                    // back. Width 0 keeps only 8 bits, so raw values above 255 wrap.
                    switch (gi.way)//获得该数据是怎么保存的
                    {
                        case 0:
                            val = Convert.ToDouble(Convert.ToInt32(val) & 0xFF);
                            break;
                        case 1:
                            val = Convert.ToDouble(Convert.ToInt32(val) & 0xFFFF);
                            break;
                        case 2:
                            val = Convert.ToDouble(Convert.ToInt32(val) & 0xFFFF);
                            break;
                        default:
                            val = 0;
                            break;
                    }
                    dou[index] = val;
                    return;
                }
            }
        }
        /// <summary>
        /// Nullable-bool store copied from the caller; its indexer returns null for indexes past
        /// the end and ignores writes there.
        /// </summary>
        public class boos
        {
            public Nullable<bool> this[int index]//无输入
            {
                get
                {
                    if (index >= boo.Length)
                        return null;
                    else
                        return boo[index];
                }
                set
                {
                    if (index < boo.Length)
                        boo[index] = value;
                }
            }
            /// <summary>
            /// Sized by learnedskills.boolnum.
            /// </summary>
            public Nullable<bool>[] boo = new Nullable<bool>[learnedskills.boolnum];
        }
        /// <summary>
        /// String store behind str0 and str1, which the constructor binds to indexes 0 and 1.
        /// Reading past the end returns an empty string; writes there are ignored.
        /// </summary>
        public class strs//无输入
        {
            public string this[int index]
            {
                get
                {
                    if (index >= str.Length)
                        return "";
                    else
                        return str[index];
                }
                set
                {
                    if (index < str.Length)
                        str[index] = value;
                }
            }
            /// <summary>
            /// Sized by learnedskills.stringnum.
            /// </summary>
            public string[] str = new string[learnedskills.stringnum];
        }
        //gridview模块
        #region 各类文本说明
        public class gridviewitem
        {
            public gridviewitem(int n, string s)
            {
                num = n;
                name = s;
            }
            //编号
            public int num { get; set; }
            //词名称
            public string name { get; set; }
        }

        /// <summary>
        /// Item type for the value ComboBoxes that changeskill builds; its members are properties
        /// so DisplayMemberPath = "name" can read them.
        /// </summary>
        public class gridviewskillwayitem
        {
            /// <summary>
            /// num is the value written into the slot when the item is chosen, name the shown text,
            /// and set the skillset row whose panel lists this item.
            /// </summary>
            public gridviewskillwayitem(int n, string s, int se)
            {
                num = n;
                name = s;
                set = se;
            }
            //编号
            public int num { get; set; }
            //词名称
            public string name { get; set; }
            //所需的选择
            public int set { get; set; }
        }
        public class gridviewskillitem
        {
            /// <summary>
            /// Copies one skillset row plus its name; num is the row index and offs the offset
            /// compared with stored slot offsets. way, change, min and max drive the dous indexer
            /// and the TextBox clamp.
            /// </summary>
            public gridviewskillitem(int n, int off,string s,int ways,int changes,int mins,int maxs)
            {
                num = n;
                name = s;
                offs = off;
                way = ways;
                change = changes;
                min = mins;
                max = maxs;
            }
            //编号
            public int num { get; set; }
            //词名称
            public string name { get; set; }
            //词偏移
            public int offs { get; set; }
            //修改方式
            public int way { get; set; }
            //修改形式
            public int change { get; set; }
            //修改下限
            public int min { get; set; }
            //修改上限
            public int max {get; set; }
        }
        #endregion
    }

}

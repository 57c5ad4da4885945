/*
 * Edits copies of the main window's double, nullable bool and string settings in a dialog, and
 * records in flg whether it was closed through the confirm button. The constructor copies the
 * incoming arrays into indexer wrappers, builds the item lists for the combo boxes and binds check
 * boxes and text boxes to the wrappers by index paths such as "[3]". Numeric text boxes are
 * guarded twice. KeyDown refuses keys other than digits and a leading minus, and TextChanged
 * strips other characters and clamps the number to its row in limit. Combo box selection handlers
 * write the chosen item's num back into doubles[15] and doubles[17] to doubles[23].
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
    /// caps_window.xaml 的交互逻辑
    /// </summary>
    public partial class caps_window : Window
    {
        //双精度浮点数限制表(上下界)
        public static double[,] limit ={{0,100},{-200,200},{-200,200},{-200,200},{-200,200},
                                 {-200,200},{-200,200},{-200,200},{-200,200},{0,100},
                                 {0,100},{0,100},{0,4},{-1000*1000,1000*1000},{-1000*1000,1000*1000},
                                 {0,4},{0,7},{0,300},{0,300},{0,300},
                                 {0,300},{0,300},{0,300},{0,300}};
        /// <summary>
        /// Wraps the double array so that a binding path like "[4]" reaches it through the indexer.
        /// It raises no change notifications, so controls read a value when the binding is made,
        /// and TwoWay bindings write edits back through the setter.
        /// </summary>
        public class dous
        {
            public double[] dou = new double[caps.doublenum];
            public double this[int index]
            {
                get
                {
                    // A read at or past the array's length returns -1 instead of throwing.
                    if (index >= dou.Length) { return -1; }
                    return dou[index];
                }
                set
                {
                    // Writes at or past the length are dropped without error.
                    if (index < dou.Length) { dou[index] = value; }
                }
            }
        }
        public class boos
        {
            /// <summary>
            /// Holds bool? to match CheckBox.IsChecked, so an unset entry shows as null.
            /// </summary>
            public bool?[] boo = new bool?[caps.boolnum];
            public bool? this[int index]
            {
                get
                {
                    // Out-of-range reads give null, the same as an unset entry.
                    if (index >= boo.Length) { return null; }
                    return boo[index];
                }
                set
                {
                    if (index < boo.Length) { boo[index] = value; }
                }
            }
        }
        public class strs
        {
            public string[] str = new string[caps.stringnum];
            public string this[int index]
            {
                get
                {
                    // Out-of-range reads give an empty string, and the setter below ignores writes
                    // past the end.
                    if (index >= str.Length) { return ""; }
                    return str[index];
                }
                set
                {
                    if (index < str.Length) { str[index] = value; }
                }
            }
        }
        public bool chflg = false;//（避免回调再次执行，防无限递归）
        /// <summary>
        /// Set only by the confirm button just before closing, so cancelling or closing the window
        /// any other way leaves it false.
        /// </summary>
        public bool flg = false;  //确认提交标志位
        /// <summary>
        /// Set true as the constructor's last step, after every binding and handler is in place.
        /// </summary>
        public bool initflg = false; //初始化完成标志位
        //通用操作量
        public boos bools = new boos();
        public dous doubles = new dous();
        public strs strings = new strs();


        /// <summary>
        /// Holds dou0 to dou14 and then dou16, 16 boxes in all, so position 15 maps to limit row
        /// 16. Both the constructor and TextChanged rely on this order.
        /// </summary>
        private List<TextBox> txtboxs = new List<TextBox>();//大数据数量双精度浮点文本框
        /// <summary>
        /// Holds dou17 to dou23 in order, so position i writes doubles[17 + i]. dou15 is kept out
        /// because it has its own handler.
        /// </summary>
        private List<ComboBox> cbboxs = new List<ComboBox>();//大数据数量双精度浮点选框
        //大选框项目绑定数据
        public class gridviewitem
        {
            /// <summary>
            /// Pairs the value stored into doubles (num) with the text the combo box shows (name).
            /// </summary>
            private int numValue;
            private string nameValue;
            public gridviewitem(int n, string s)
            {
                num = n;
                name = s;
            }
            public int num
            {
                get { return numValue; }
                set { numValue = value; }
            }
            public string name 
            {
                get { return nameValue; }
                set { nameValue = value; }
            }
        }
        /// <summary>
        /// One item per caps.citysname entry, with num equal to its index; this is the list for
        /// dou15.
        /// </summary>
        private List<gridviewitem> range=new List<gridviewitem >();
        /// <summary>
        /// One item per MainWindow.mw.itemitems entry, shared as the ItemsSource of all seven boxes
        /// dou17 to dou23.
        /// </summary>
        private List<gridviewitem> rangeset = new List<gridviewitem>();
        /// <summary>
        /// True while TextChanged is rewriting the text itself, so the TextChanged raised by that
        /// rewrite returns at once.
        /// </summary>
        public bool chtxtflg = false;//文本框回调标志位
        /// <summary>
        /// Array.CopyTo throws if a source array is longer than the matching caps count. A shorter
        /// source leaves the remaining slots at their defaults (0, null, null).
        /// </summary>
        public caps_window(double[] doui,bool?[] booi,string[] stri)
        {
            //来自主窗口的值
            doui.CopyTo(doubles.dou, 0);
            booi.CopyTo(bools.boo, 0);
            stri.CopyTo(strings.str, 0);
            //生成大选框列表
            for (int i = 0; i < caps.citysname.Length; i++) { range.Add(new gridviewitem(i, caps.citysname[i])); }
            for (int i = 0; i < MainWindow.mw.itemitems.Count; i++) 
            {
                // Blank names are shown as their index, so an unnamed item at position 5 shows
                // "5".
                if (MainWindow.mw.itemitems[i].name != "") { rangeset.Add(new gridviewitem(i, MainWindow.mw.itemitems[i].name)); }
                else { rangeset.Add(new gridviewitem(i, Convert.ToString(i))); }//空白项目标记为编号
            }
            //组件初始化
            InitializeComponent();
            //布尔值绑定
            wrapPanel0.DataContext = bools;
            // Both panels share one boos instance, so check boxes in either panel edit the same
            // array.
            wrapPanel1.DataContext = bools;
            //双浮点数绑定
            wrapPanel2.DataContext = doubles;
            //双精度浮点数绑定（文本框/同步不回调）
            Binding b = new Binding("[0]");
            // The binding has no Source, so the path "[n]" resolves against the control's
            // inherited DataContext and calls the indexer with n.
            b.Mode = BindingMode.TwoWay;
            dou0.SetBinding(TextBox.TextProperty, b);
            b= new Binding("[1]");
            b.Mode = BindingMode.TwoWay;
            dou1.SetBinding(TextBox.TextProperty, b);
            b = new Binding("[2]");
            b.Mode = BindingMode.TwoWay;
            dou2.SetBinding(TextBox.TextProperty, b);
            b = new Binding("[3]");
            b.Mode = BindingMode.TwoWay;
            dou3.SetBinding(TextBox.TextProperty, b);
            b = new Binding("[4]");
            b.Mode = BindingMode.TwoWay;
            dou4.SetBinding(TextBox.TextProperty, b);
            b = new Binding("[5]");
            b.Mode = BindingMode.TwoWay;
            dou5.SetBinding(TextBox.TextProperty, b);
            b = new Binding("[6]");
            b.Mode = BindingMode.TwoWay;
            dou6.SetBinding(TextBox.TextProperty, b);
            b = new Binding("[7]");
            b.Mode = BindingMode.TwoWay;
            dou7.SetBinding(TextBox.TextProperty, b);
            b = new Binding("[8]");
            b.Mode = BindingMode.TwoWay;
            dou8.SetBinding(TextBox.TextProperty, b);
            b = new Binding("[9]");
            b.Mode = BindingMode.TwoWay;
            dou9.SetBinding(TextBox.TextProperty, b);
            b = new Binding("[10]");
            b.Mode = BindingMode.TwoWay;
            dou10.SetBinding(TextBox.TextProperty, b);
            b = new Binding("[11]");
            b.Mode = BindingMode.TwoWay;
            dou11.SetBinding(TextBox.TextProperty, b);
            b = new Binding("[12]");
            b.Mode = BindingMode.TwoWay;
            dou12.SetBinding(TextBox.TextProperty, b);
            b = new Binding("[13]");
            dou13.SetBinding(TextBox.TextProperty, b);
            b = new Binding("[14]");
            b.Mode = BindingMode.TwoWay;
            dou14.SetBinding(TextBox.TextProperty, b);
            // Index 15 is skipped here because dou15 is a combo box; dou16 binds to index 16.
            b = new Binding("[16]");
            b.Mode = BindingMode.TwoWay;
            dou16.SetBinding(TextBox.TextProperty, b);
            //大数据数量双精度浮点数绑定（大选框）
            dou15.ItemsSource = range;
            //foreach循环显示当前值
            foreach (gridviewitem gv in range)
            {
                // Selection matches num against the stored double, so a stored 3.0 selects the
                // item with num 3. A fractional or out-of-list value leaves nothing selected.
                if (gv.num == doubles.dou[15]) { dou15.SelectedItem = gv; }
            }
            dou17.ItemsSource = rangeset;
            foreach (gridviewitem gv in rangeset)
            {
                if (gv.num== doubles.dou[17]){ dou17.SelectedItem = gv; }
            }
            dou18.ItemsSource = rangeset;
            foreach (gridviewitem gv in rangeset)
            {
                if (gv.num == doubles.dou[18]) { dou18.SelectedItem = gv; }
            }
            dou19.ItemsSource = rangeset;
            foreach (gridviewitem gv in rangeset)
            {
                if (gv.num == doubles.dou[19]) { dou19.SelectedItem = gv; }
            }
            dou20.ItemsSource = rangeset;
            foreach (gridviewitem gv in rangeset)
            {
                if (gv.num == doubles.dou[20]) { dou20.SelectedItem = gv; }
            }
            dou21.ItemsSource = rangeset;
            foreach (gridviewitem gv in rangeset)
            {
                if (gv.num == doubles.dou[21]) { dou21.SelectedItem = gv; }
            }
            dou22.ItemsSource = rangeset;
            foreach (gridviewitem gv in rangeset)
            {
                if (gv.num == doubles.dou[22]) { dou22.SelectedItem = gv; }
            }
            dou23.ItemsSource = rangeset;
            foreach (gridviewitem gv in rangeset)
            {
                if (gv.num == doubles.dou[23]) { dou23.SelectedItem = gv; }
            }

            //布尔量绑定（多选框）
            b = new Binding("[0]");
            b.Mode = BindingMode.TwoWay;
            boo0.SetBinding(CheckBox.IsCheckedProperty, b);
            b = new Binding("[1]");
            b.Mode = BindingMode.TwoWay;
            boo1.SetBinding(CheckBox.IsCheckedProperty, b);
            b = new Binding("[2]");
            b.Mode = BindingMode.TwoWay;
            boo2.SetBinding(CheckBox.IsCheckedProperty, b);
            b = new Binding("[3]");
            b.Mode = BindingMode.TwoWay;
            boo3.SetBinding(CheckBox.IsCheckedProperty, b);
            b = new Binding("[4]");
            b.Mode = BindingMode.TwoWay;
            boo4.SetBinding(CheckBox.IsCheckedProperty, b);
            b = new Binding("[5]");
            b.Mode = BindingMode.TwoWay;
            boo5.SetBinding(CheckBox.IsCheckedProperty, b);
            b = new Binding("[6]");
            b.Mode = BindingMode.TwoWay;
            boo6.SetBinding(CheckBox.IsCheckedProperty, b);
            b = new Binding("[7]");
            b.Mode = BindingMode.TwoWay;
            boo7.SetBinding(CheckBox.IsCheckedProperty, b);
            b = new Binding("[8]");
            b.Mode = BindingMode.TwoWay;
            boo8.SetBinding(CheckBox.IsCheckedProperty, b);
            // This order fixes the box-to-index mapping used in dou2_SelectionChanged.
            cbboxs.Add(dou17);
            cbboxs.Add(dou18);
            cbboxs.Add(dou19);
            cbboxs.Add(dou20);
            cbboxs.Add(dou21);
            cbboxs.Add(dou22);
            cbboxs.Add(dou23);
            txtboxs.Add(dou0);//双精度浮点数组
            txtboxs.Add(dou1);//双精度浮点数组
            txtboxs.Add(dou2);//双精度浮点数组
            txtboxs.Add(dou3);//双精度浮点数组
            txtboxs.Add(dou4);//双精度浮点数组
            txtboxs.Add(dou5);//双精度浮点数组
            txtboxs.Add(dou6);//双精度浮点数组
            txtboxs.Add(dou7);//双精度浮点数组
            txtboxs.Add(dou8);//双精度浮点数组
            txtboxs.Add(dou9);//双精度浮点数组
            txtboxs.Add(dou10);//双精度浮点数组
            txtboxs.Add(dou11);//双精度浮点数组
            txtboxs.Add(dou12);//双精度浮点数组
            txtboxs.Add(dou13);//双精度浮点数组
            txtboxs.Add(dou14);//双精度浮点数组
            txtboxs.Add(dou16);//操作符    ***不含大文本框***
            // The tooltip shows the clamping range. For example, dou1 shows "-200—200", and dou16
            // at position 15 shows row 16, "0—7".
            for (int i = 0; i < 16; i++) 
            {
                txtboxs[i].ToolTip = Convert.ToString(limit[i < 15 ? i : 16, 0]) + "—" + Convert.ToString(limit[i < 15 ? i : 16, 1]);
                txtboxs[i].TextChanged +=new TextChangedEventHandler(textBox_dou_TextChanged);
            }
            
            //数据初始化
            initflg = true;
        }
        //屏蔽数字以外字符回调防无限递归
        private void textBox_dou_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Skips while the handler itself is changing txt.Text, since each assignment raises
            // TextChanged again.
            if (chtxtflg == false) 
            {
                TextBox txt = sender as TextBox;
                char[] str = txt.Text.ToCharArray();
                char[] num = new char[str.Length];
                int tali = 0;
                //判断是否是数字和减号
                for (int i = 0; i < str.Length; i++)
                {
                    // A minus is kept only as the first character, and decimal points are dropped,
                    // so only integers survive. For example, "-1a2.5-" becomes "-125".
                    if ((str[i] == '-') && (i == 0)) { num[tali] = str[i]; tali++; continue; }
                    else if(str[i] >= '0' && str[i] <= '9') { num[tali] = str[i]; tali++; continue; }                  
                }
                // Copies exactly tali kept characters, so the new string carries none of the
                // unused trailing slots of num.
                char[] result = new char[tali];
                for (int i = 0; i < tali; i++) { result[i] = num[i]; }
                // Set before writing Text so the nested TextChanged calls from this write and the
                // clamps below do nothing; it is cleared at the end.
                chtxtflg = true;
                txt.Text = new string(result);
                //判断上下界限制
                if ((txt.Text != "")&&(txt.Text != "-"))
                {
                    int min = 0;
                    int max = 0;
                    // limit is laid out by dou number, so the row is the box's position in
                    // txtboxs except for dou16 at position 15, which uses row 16, {0,7}.
                    for (int i = 0; i < txtboxs.Count; i++) { if (txt.Equals(txtboxs[i])) { min = Convert.ToInt32(limit[i < 15 ? i : 16, 0]); max = Convert.ToInt32(limit[i < 15 ? i : 16, 1]); } }
                    // Clamp examples: "350" in dou1 (row {-200,200}) becomes "200", and "-5" in
                    // dou0 (row {0,100}) becomes "0". Empty text or a lone "-" skips the clamp, so
                    // a negative number can still be typed digit by digit.
                    if (Convert.ToDouble(txt.Text) > max) { txt.Text = Convert.ToString(max); }
                    if (Convert.ToDouble(txt.Text) < min) { txt.Text = Convert.ToString(min); }
                }
                chtxtflg = false;
            }
        }
        //屏蔽非数字键
        private void textBox_dou_KeyDown(object sender, KeyEventArgs e)
        {
            // Numpad digits and unshifted top-row digits pass. The minus key passes only when the
            // caret is at position 0 and either the text has no '-' or the existing '-' lies
            // inside the selection, as when the first character of "-12" is selected. Every other
            // key is marked handled, so the TextBox ignores it.
            TextBox txt = sender as TextBox;
            //小键盘数字键
            if ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9))
            {
                // Leaving Handled false lets the TextBox insert the digit.
                e.Handled = false;
            }
            //非小键盘数字键
            else if ((e.Key >= Key.D0) && (e.Key <= Key.D9) && (e.KeyboardDevice.Modifiers != ModifierKeys.Shift))
            {
                // Shift is excluded because shifted top-row digit keys type symbols, not digits.
                e.Handled = false;
            }
            //主键盘和小键盘的减号键
            else if ((e.Key == Key.Subtract) || ((e.Key == Key.OemMinus) && (e.KeyboardDevice.Modifiers != ModifierKeys.Shift)))
            {
                //只能有一个负号,首位添加为负号
                if ((txt.SelectionStart == 0) && (txt.Text.IndexOf("-") == -1)) { e.Handled = false; }//没有负号添加负号
                else if ((txt.SelectionStart == 0) && (txt.Text.IndexOf("-") < txt.SelectionLength)) { e.Handled = false; }//替换负号
                else { e.Handled = true; }//防无脑输入
            }
            else { e.Handled = true; }
        }
        
        //选框
        private void enter_Click(object sender, RoutedEventArgs e)
        { flg = true; Close(); }

        /// <summary>
        /// Closes without touching flg, so flg stays false.
        /// </summary>
        private void cancel_Click(object sender, RoutedEventArgs e)
        { Close(); }
        private void dou1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reads dou15 directly rather than the sender. Picking the fourth city, for example,
            // writes 3.0 into doubles[15].
            doubles[15]=Convert.ToDouble( ((gridviewitem)dou15.SelectedItem).num);
        }

        private void dou2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            // cbboxs is filled only after the constructor has preset every selection, so selection
            // changes raised during that preset return here without writing.
            if (cbboxs.Count != 7) { return; }
            // Finds which box fired by its position. For example, dou19 is cbboxs[2], so its
            // choice lands in doubles[19].
            for (int i = 0; i < 7; i++) { if (cb.Equals(cbboxs[i])) { doubles[17 + i] = Convert.ToDouble(((gridviewitem)cb.SelectedItem).num); } }
        }

    }
}

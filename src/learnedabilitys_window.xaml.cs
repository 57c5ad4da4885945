/*
 * Opens a dialog that edits private copies of three arrays: doubles, nullable bools and strings,
 * each sized by learnedabilitys constants. Combo boxes list abilities from
 * MainWindow.mw.abilitysname in four banks of 256 names, and the value chosen in dou5 decides
 * which bank feeds dou2, dou3 and dou4. Two text boxes, dou1 and dou6, are bound to doubles,
 * filtered as the user types and clamped to the matching row of limit. Clicking enter sets flg
 * before closing, so flg is true only when the dialog closed through enter.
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
    /// learnedabilitys_window.xaml 的交互逻辑
    /// </summary>
    public partial class learnedabilitys_window : Window
    {
        /// <summary>
        /// Wraps the double array for index-path binding: a read at or past the end returns -1 and
        /// a write there is dropped. Only the upper end is checked, so a negative index goes
        /// straight to the array.
        /// </summary>
        public class dous
        {
            public double[] dou = new double[learnedabilitys.doublenum];
            public double this[int index]
            {
                get
                {
                    if (index >= dou.Length) return -1;
                    return dou[index];
                }
                set
                {
                    if (index < dou.Length) dou[index] = value;
                }
            }
        }

        /// <summary>
        /// One row per text box, in txtboxs order (row 0 for dou1, row 1 for dou6). Column 0 is the
        /// lower bound, left at 0 by new double(), and column 1 is the upper bound. Both the
        /// tooltips and the clamp in textBox_dou_TextChanged read it.
        /// </summary>
        static public double[,]
            limit = { { new double(), 100},//等级
                     { new double(), 31}};//攻击累积

        /// <summary>
        /// Same bounds rule as dous, with null as the read fallback.
        /// </summary>
        public class boos
        {
            public bool?[] boo = new bool?[learnedabilitys.boolnum];
            public bool? this[int index]
            {
                get
                {
                    if (index >= boo.Length) return null;
                    return boo[index];
                }
                set
                {
                    if (index < boo.Length) boo[index] = value;
                }
            }
        }

        /// <summary>
        /// Same bounds rule, returning an empty string past the end.
        /// </summary>
        public class strs
        {
            public String[] str = new String[learnedabilitys.stringnum];
            public String this[int index]
            {
                get
                {
                    if (index >= str.Length) return "";
                    return str[index];
                }
                set
                {
                    if (index < str.Length) str[index] = value;
                }
            }
        }
        public bool chflg = false;
        /// <summary>
        /// Set only by enter_Click, so it stays false when the window is closed any other way.
        /// </summary>
        public bool flg = false;
        public bool initflg = false;

        public boos bools = new boos();
        public dous doubles = new dous();
        public strs strings = new strs();

        /// <summary>
        /// Points at whichever bank list dou2, dou3 and dou4 currently share; it is reassigned, not
        /// copied, when doubles[5] changes.
        /// </summary>
        List<gridviewitem> _extraabilitys = new List<gridviewitem>();

        List<TextBox> txtboxs = new List<TextBox>();

        List<gridviewitem> _abilitynum = new List<gridviewitem>();
        List<gridviewitem> _abilitys = new List<gridviewitem>();
        List<gridviewitem> _extraabilitys1 = new List<gridviewitem>();
        List<gridviewitem> _extraabilitys2 = new List<gridviewitem>();
        List<gridviewitem> _extraabilitys3 = new List<gridviewitem>();

        public learnedabilitys_window(double[] doui, bool?[] booi, String[] stri)
        {
            // CopyTo throws if a source array is longer than its destination, and a shorter one
            // leaves the remaining slots at their defaults. Edits made in the window land in these
            // copies, not in the arrays passed in.
            doui.CopyTo(doubles.dou, 0);
            booi.CopyTo(bools.boo, 0);
            stri.CopyTo(strings.str, 0);

            for (int a = 0; a < learnedabilitys.abilitysnumname.Length; a++)
            {
                _abilitynum.Add(new gridviewitem(a, learnedabilitys.abilitysnumname[a]));
            }
            // Each bank list holds 256 entries: num -1 labeled 无 first, then num 0 to 254. An
            // empty name falls back to the number as text.
            for (int a = -1; a < 255; a++)
            {
                if (a == -1) _abilitys.Add(new gridviewitem(a, "无"));
                else
                {
                    if (MainWindow.mw.abilitysname[a] != "")
                        _abilitys.Add(new gridviewitem(a, MainWindow.mw.abilitysname[a]));
                    else
                        _abilitys.Add(new gridviewitem(a, Convert.ToString(a)));
                }
            }
            // num stays within 0..254 while the name comes from index num + 256, so the number
            // later stored in doubles is bank-relative. For example, a = 3 shows abilitysname[259]
            // but stores 3, and its fallback label is the absolute 259.
            for (int a = -1; a < 255; a++)
            {
                if (a == -1) _extraabilitys1.Add(new gridviewitem(a, "无"));
                else
                {
                    if (MainWindow.mw.abilitysname[a + 256] != "")
                        _extraabilitys1.Add(new gridviewitem(a, MainWindow.mw.abilitysname[a + 256]));
                    else
                        _extraabilitys1.Add(new gridviewitem(a, Convert.ToString(a + 256)));
                }
            }
            // Same scheme with offset 512, and in the next loop with offset 768.
            for (int a = -1; a < 255; a++)
            {
                if (a == -1) _extraabilitys2.Add(new gridviewitem(a, "无"));
                else
                {
                    if (MainWindow.mw.abilitysname[a + 512] != "")
                        _extraabilitys2.Add(new gridviewitem(a, MainWindow.mw.abilitysname[a + 512]));
                    else
                        _extraabilitys2.Add(new gridviewitem(a, Convert.ToString(a + 512)));
                }
            }
            for (int a = -1; a < 255; a++)
            {
                if (a == -1) _extraabilitys3.Add(new gridviewitem(a, "无"));
                else
                {
                    if (MainWindow.mw.abilitysname[a + 768] != "")
                        _extraabilitys3.Add(new gridviewitem(a, MainWindow.mw.abilitysname[a + 768]));
                    else
                        _extraabilitys3.Add(new gridviewitem(a, Convert.ToString(a + 768)));
                }
            }

            InitializeComponent();

            // wrapPanel0 carries the nullable bools and the other three panels the doubles; child
            // controls pick these objects up as their binding source.
            wrapPanel0.DataContext = bools;
            wrapPanel1.DataContext = doubles;
            wrapPanel2.DataContext = doubles;
            wrapPanel3.DataContext = doubles;



            dou0.ItemsSource = _abilitys;
            // Selects the entry whose int num equals the stored double, so 7.0 selects num 7. With
            // no match the combo box is left without a selection.
            foreach (gridviewitem q in _abilitys)
            {
                if (q.num == doubles.dou[0])
                    dou0.SelectedItem = q;
            }

            dou5.ItemsSource = _abilitynum;
            foreach (gridviewitem y in _abilitynum)
            {
                if (y.num == doubles.dou[5])
                {
                    dou5.SelectedItem = y;
                }
            }
            // Values 1, 2 and 3 pick the matching extra bank; any other value, 0 included, reuses
            // the base list. dou5_SelectionChanged repeats this choice.
            if (doubles.dou[5] == 1) _extraabilitys = _extraabilitys1;
            else if (doubles.dou[5] == 2) _extraabilitys = _extraabilitys2;
            else if (doubles.dou[5] == 3) _extraabilitys = _extraabilitys3;
            else _extraabilitys = _abilitys;

            dou2.ItemsSource = _extraabilitys;
            foreach (gridviewitem r in _extraabilitys)
            {
                if (r.num == doubles.dou[2])
                {
                    dou2.SelectedItem = r;
                }
            }
            dou3.ItemsSource = _extraabilitys;
            foreach (gridviewitem t in _extraabilitys)
            {
                if (t.num == doubles.dou[3])
                {
                    dou3.SelectedItem = t;
                }
            }
            dou4.ItemsSource = _extraabilitys;
            foreach (gridviewitem u in _extraabilitys)
            {
                if (u.num == doubles.dou[4])
                {
                    dou4.SelectedItem = u;
                }
            }


            // Paths like [0] resolve through the wrapper indexers, so a path past the array end
            // reads the fallback value and its writes are dropped.
            Binding b;
            b = new Binding("[0]");
            b.Mode = BindingMode.TwoWay;
            boo0.SetBinding(CheckBox.IsCheckedProperty, b);

            b = new Binding("[1]");
            b.Mode = BindingMode.TwoWay;
            boo1.SetBinding(CheckBox.IsCheckedProperty, b);

            b = new Binding("[1]");
            b.Mode = BindingMode.TwoWay;
            dou1.SetBinding(TextBox.TextProperty, b);

            b = new Binding("[6]");
            b.Mode = BindingMode.TwoWay;
            dou6.SetBinding(TextBox.TextProperty, b);

            // This order must match the rows of limit: index 0 is dou1 and index 1 is dou6. The
            // tooltip then reads like 0—100.
            txtboxs.Add(dou1);
            txtboxs.Add(dou6);
            for (int a = 0; a < 2; a++)
            {
                txtboxs[a].ToolTip = Convert.ToString(limit[a, 0]) + "—" + Convert.ToString(limit[a, 1]);
                txtboxs[a].TextChanged += textBox_dou_TextChanged;
            }
        }

        /// <summary>
        /// Raised while textBox_dou_TextChanged rewrites Text, because that assignment raises
        /// TextChanged again; the nested call sees the flag and does nothing.
        /// </summary>
        private bool chtxtflg = false;


        private void textBox_dou_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!chtxtflg)
            {
                TextBox textbox = sender as TextBox;
                char[] text_old = textbox.Text.ToCharArray();
                char[] text_new = new char[text_old.Length];
                int x = 0;
                bool flag = false;
                // Keeps a '-' only at position 0 of the typed text, a single '.' only after at
                // least one kept character, and digits; everything else is dropped. For example,
                // a-1.2.3 becomes 1.23: the letter goes, the '-' at position 1 goes, and the
                // second '.' is skipped.
                for (int a = 0; a < text_old.Length; a++)
                {
                    if (text_old[a] == '-' && a == 0)
                    {
                        text_new[x] = text_old[a];
                        x++;
                        continue;
                    }
                    if (text_old[a] == '.' && x != 0 && flag == false)
                    {
                        text_new[x] = text_old[a];
                        flag = true;
                        x++;
                        continue;
                    }
                    if (text_old[a] >= '0' && text_old[a] <= '9')
                    {
                        text_new[x] = text_old[a];
                        x++;
                        continue;
                    }
                }
                text_old = new char[x];
                for (int a = 0; a < x; a++)
                {
                    text_old[a] = text_new[a];
                }
                chtxtflg = true;
                textbox.Text = new string(text_old);
                if (textbox.Text != "" && textbox.Text != "-" && textbox.Text != "-.")
                {
                    int lower = 0, upper = 0;
                    // Finds the sender's row in limit. A box not in txtboxs keeps both bounds at
                    // 0, so any number it holds clamps to 0.
                    for (int a = 0; a < 2; a++)
                        if (textbox.Equals(txtboxs[a]))
                        {
                            lower = Convert.ToInt32(limit[a, 0]);
                            upper = Convert.ToInt32(limit[a, 1]);
                        }
                    // For example, 150 in dou1 becomes 100, 40 in dou6 becomes 31, and -0.5
                    // becomes 0. These rewrites also pass through the chtxtflg guard and are not
                    // filtered again.
                    if (Convert.ToDouble(textbox.Text) > upper)
                    {
                        textbox.Text = Convert.ToString(upper);
                    }
                    if (Convert.ToDouble(textbox.Text) < lower)
                    {
                        textbox.Text = Convert.ToString(lower);
                    }
                }
                chtxtflg = false;
            }
        }

        /// <summary>
        /// Screens keys before they reach the text: Handled set to false lets a key through, and
        /// true swallows it.
        /// </summary>
        private void textBox_dou_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                e.Handled = false;
            }
            else
                if (e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
                {
                    e.Handled = false;
                }
                else
                    if (e.Key == Key.Subtract || e.Key == Key.OemMinus && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
                    {
                        if ((textbox.SelectionStart == 0 && textbox.Text.IndexOf("-") == -1)) e.Handled = false;
                        else if (textbox.SelectionStart == 0 && textbox.Text.IndexOf("-") < textbox.SelectionLength) e.Handled = false;
                        else e.Handled = true;
                    }
                    else
                        if (e.Key == Key.Decimal || e.Key == Key.OemPeriod && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
                        {
                            if ((textbox.SelectionStart > 0 && textbox.Text.IndexOf("-") != textbox.SelectionStart - 1 && textbox.Text.IndexOf(".") == -1)) e.Handled = false;
                            else if (textbox.SelectionStart <= textbox.Text.IndexOf(".") && textbox.Text.IndexOf(".") < textbox.SelectionStart + textbox.SelectionLength) e.Handled = false;
                            else e.Handled = true;
                        }
                        else
                        {
                            e.Handled = true;
                        }
        }


        /// <summary>
        /// Clearing ItemsSource in dou5_SelectionChanged empties the selection and raises this
        /// event with SelectedItem null. The check keeps doubles[2] unchanged so that it can be
        /// reselected in the new bank.
        /// </summary>
        private void dou2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dou2.SelectedItem != null)
                doubles[2] = Convert.ToDouble(((gridviewitem)dou2.SelectedItem).num);
        }

        private void dou3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dou3.SelectedItem != null)
                doubles[3] = Convert.ToDouble(((gridviewitem)dou3.SelectedItem).num);
        }

        private void dou4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dou4.SelectedItem != null)
                doubles[4] = Convert.ToDouble(((gridviewitem)dou4.SelectedItem).num);
        }


        /// <summary>
        /// Stores the chosen bank, detaches the three extra-ability combo boxes, swaps their shared
        /// list and reselects each by its stored number. The same number then names the entry in
        /// the new bank: doubles[2] = 3 moves from index 259 to 515 when the bank changes from 1 to
        /// 2. If a number has no entry, that box stays empty.
        /// </summary>
        private void dou5_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            doubles[5] = Convert.ToDouble(((gridviewitem)dou5.SelectedItem).num);

            dou2.ItemsSource = null;
            dou3.ItemsSource = null;
            dou4.ItemsSource = null;
            if (doubles.dou[5] == 1) _extraabilitys = _extraabilitys1;
            else if (doubles.dou[5] == 2) _extraabilitys = _extraabilitys2;
            else if (doubles.dou[5] == 3) _extraabilitys = _extraabilitys3;
            else _extraabilitys = _abilitys;

            dou2.ItemsSource = _extraabilitys;
            foreach (gridviewitem r in _extraabilitys)
            {
                if (r.num == doubles.dou[2])
                {
                    dou2.SelectedItem = r;
                }
            }
            dou3.ItemsSource = _extraabilitys;
            foreach (gridviewitem t in _extraabilitys)
            {
                if (t.num == doubles.dou[3])
                {
                    dou3.SelectedItem = t;
                }
            }
            dou4.ItemsSource = _extraabilitys;
            foreach (gridviewitem u in _extraabilitys)
            {
                if (u.num == doubles.dou[4])
                {
                    dou4.SelectedItem = u;
                }
            }
        }

        /// <summary>
        /// Writes the chosen ability number into doubles[0], with -1 for the 无 entry.
        /// </summary>
        private void dou0_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            doubles[0] = Convert.ToDouble(((gridviewitem)dou0.SelectedItem).num);
        }

        /// <summary>
        /// flg is set before Close, so it already reads true once the window has closed.
        /// </summary>
        private void enter_Click(object sender, RoutedEventArgs e)
        {
            flg = true;
            this.Close();
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// One combo-box entry: num is the value written back into doubles, and name is the text
        /// that labels it.
        /// </summary>
        public class gridviewitem
        {
            public int num
            {
                get;
                set;
            }
            public string name
            {
                get;
                set;
            }
            public gridviewitem(int n, string s)
            {
                num = n;
                name = s;
            }
        }
    }
}

/*
 * Provides a dialog that edits one record held in three parallel arrays of doubles, nullable bools
 * and strings, and copies the caller's arrays into indexer-backed holders. WPF bindings with paths
 * such as "[3]" read and write those holders through their indexers. Three combo boxes store the
 * original array index of the chosen name, not the list position. TextChanged handlers filter and
 * clamp numeric boxes against the limit table and trim string boxes to a width budget, and a
 * shared flag stops each handler's own Text writes from re-entering it. After the window closes,
 * flg tells whether OK was pressed and chflg whether defaults were restored.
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
    /// abilitys_window.xaml 的交互逻辑
    /// </summary>
    public partial class abilitys_window : Window
    {
        /// <summary>
        /// Rows follow the order of the txtboxs list, not the dou index. Row 0 is dou0, rows 1 to
        /// 20 are dou3 to dou22, and row 21 is dou24, so row 4 {-128, 127} limits dou6. Column 0 is
        /// the minimum and column 1 the maximum, used for tooltips and clamping.
        /// </summary>
        public static double[,] limit = new double[,]
        {
           {  0,               255            },
           {  0,              1000000         },
           {  0,              1000000         },
           {  0,              1000000         },
           { -128,             127            },
           { -128,             127            },
           { -128,             127            },
           { -128,             127            },
           { -128,             127            },
           { -128,             127            },
           { -128,             127            },
           { -128,             127            },
           {  0,               127            },
           {  0,               127            },
           { -128,             127            },
           {  0,               127            },
           { -999,             999            },
           { -9999,            9999           },
           {  0,               9              },
           {  0,              500000          },
           {  0,              500000          },
           {  0,               127            }
        };

        public class dous
        {
            /// <summary>
            /// The "[n]" binding paths go through this indexer. A read at or past the end gives -1
            /// instead of throwing, and a write there is ignored.
            /// </summary>
            public double this[int index]
            {
                get
                {
                    if (index >= dou.Length)
                        return -1;
                    else
                        return dou[index];
                }
                set
                {
                    if (index < dou.Length) dou[index] = value;
                }
            }
            /// <summary>
            /// No change notification is raised, so writing dou directly does not refresh bound
            /// controls; initial_Click updates the controls itself for that reason.
            /// </summary>
            public double[] dou = new double[abilitys.doublenum];
        }

        public class boos
        {
            /// <summary>
            /// Nullable so that a CheckBox's three-state IsChecked maps onto it directly. A read
            /// past the end gives null.
            /// </summary>
            public bool? this[int index]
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
                    if (index < boo.Length) boo[index] = value;
                }
            }
            public bool?[] boo = new bool?[abilitys.boolnum];
        }

        public class strs
        {
            public string this[int index]
            {
                get
                {
                    // A read past the end gives an empty string rather than throwing.
                    if (index >= str.Length)
                        return "";
                    else
                        return str[index];
                }
                set
                {
                    if (index < str.Length) str[index] = value;
                }
            }
            public string[] str = new string[abilitys.stringnum];
        }
        
        /// <summary>
        /// Pairs a display name with its index in the source name array. Empty names are skipped
        /// when lists are built, so num can differ from the item's list position.
        /// </summary>
        public class gridviewitem
        {
            private int _num;
            private string _name;
            public int num
            {
                set
                { _num = value; }
                get
                { return _num; }
            }
            public string name
            {
                set
                { _name = value; }
                get
                { return _name; }
            }
            public gridviewitem(int n, string s)
            {
                num = n;
                name = s;
            }
        }
        
        /// <summary>
        /// Set only by initial_Click, so that after closing the dialog it shows that defaults were
        /// restored.
        /// </summary>
        public bool chflg = false;
        /// <summary>
        /// Becomes true only through the OK button. Closing by cancel or by the window frame leaves
        /// it false.
        /// </summary>
        public bool flg = false;
        public bool initflg = false;
        public boos bools = new boos();
        public dous doubles = new dous();
        public strs strings = new strs();
        private List<TextBox> txtboxs = new List<TextBox>();
        private List<gridviewitem> range = new List<gridviewitem>();
        private List<gridviewitem> rangeset = new List<gridviewitem>();
        private List<gridviewitem> damage = new List<gridviewitem>();
        /// <summary>
        /// Raised around each handler's own Text writes so that the TextChanged event those writes
        /// cause passes straight through without filtering again.
        /// </summary>
        public bool chtxtflg = false;

        /// <summary>
        /// Array.CopyTo throws if an input is longer than its holder array. A shorter input leaves
        /// the holder's remaining slots at their defaults (0, null, null).
        /// </summary>
        public abilitys_window(double[] doui,bool?[] booi, string[] stri)
        {
            doui.CopyTo(doubles.dou, 0);
            booi.CopyTo(bools.boo, 0);
            stri.CopyTo(strings.str, 0);
            // Blank names are left out, but i is kept as num so that the chosen item maps back to
            // its original index.
            for(int i=0;i< abilitys.range.Length; i++)
            {
                if (abilitys.range[i] != "") range.Add(new gridviewitem(i, abilitys.range[i]));
            }
            for (int i = 0; i < abilitys.rangeset.Length; i++)
            {
                if (abilitys.rangeset[i] != "") rangeset.Add(new gridviewitem(i, abilitys.rangeset[i]));

            }
            for (int i = 0; i < abilitys.damage.Length; i++)
            {
                if (abilitys.damage[i] != "") damage.Add(new gridviewitem(i, abilitys.damage[i]));
            }

            // Must run before any named control is touched, because it creates the controls
            // referenced below.
            InitializeComponent();
            // The bindings below give a path and no source, so each one resolves "[n]" against the
            // DataContext the control inherits from its panel.
            wrapPanel1.DataContext = strings;
            wrapPanel2.DataContext = strings;
            wrapPanel3.DataContext = bools;
            wrapPanel4.DataContext = bools;
            wrapPanel5.DataContext = doubles;
            wrapPanel6.DataContext = bools;
            wrapPanel7.DataContext = bools;

            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("[0]");
            binding.Mode = BindingMode.TwoWay;
            dou0.SetBinding(TextBox.TextProperty, binding);

            // Preselects the item whose num equals the stored value. If none matches, nothing is
            // selected and the stored value stays untouched.
            dou1.ItemsSource = range;
            foreach (gridviewitem n in range)
            {
                if (n.num == doubles.dou[1])
                    dou1.SelectedItem = n;
            }
            dou2.ItemsSource = rangeset;
            foreach (gridviewitem n in rangeset)
            {
                if (n.num == doubles.dou[2])
                    dou2.SelectedItem = n;
            }

            binding = new System.Windows.Data.Binding("[3]");
            binding.Mode = BindingMode.TwoWay;
            dou3.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[4]");
            binding.Mode = BindingMode.TwoWay;
            dou4.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[5]");
            binding.Mode = BindingMode.TwoWay;
            dou5.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[6]");
            binding.Mode = BindingMode.TwoWay;
            dou6.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[7]");
            binding.Mode = BindingMode.TwoWay;
            dou7.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[8]");
            binding.Mode = BindingMode.TwoWay;
            dou8.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[9]");
            binding.Mode = BindingMode.TwoWay;
            dou9.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[10]");
            binding.Mode = BindingMode.TwoWay;
            dou10.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[11]");
            binding.Mode = BindingMode.TwoWay;
            dou11.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[12]");
            binding.Mode = BindingMode.TwoWay;
            dou12.SetBinding(TextBox.TextProperty, binding);

            // No mode is set here, but TextBox.Text binds two-way by default, so this box writes
            // back like the others.
            binding = new System.Windows.Data.Binding("[13]");
            dou13.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[14]");
            binding.Mode = BindingMode.TwoWay;
            dou14.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[15]");
            binding.Mode = BindingMode.TwoWay;
            dou15.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[16]");
            binding.Mode = BindingMode.TwoWay;
            dou16.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[17]");
            binding.Mode = BindingMode.TwoWay;
            dou17.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[18]");
            binding.Mode = BindingMode.TwoWay;
            dou18.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[19]");
            binding.Mode = BindingMode.TwoWay;
            dou19.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[20]");
            binding.Mode = BindingMode.TwoWay;
            dou20.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[21]");
            binding.Mode = BindingMode.TwoWay;
            dou21.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[22]");
            binding.Mode = BindingMode.TwoWay;
            dou22.SetBinding(TextBox.TextProperty, binding);

            // Same preselection as dou1 and dou2: the match is on num, the original index in the
            // damage names.
            dou23.ItemsSource = damage;
            foreach (gridviewitem n in damage)
            {
                if (n.num == doubles.dou[23])
                    dou23.SelectedItem = n;
            }

            binding = new System.Windows.Data.Binding("[24]");
            binding.Mode = BindingMode.TwoWay;
            dou24.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[0]");
            binding.Mode = BindingMode.TwoWay;
            boo0.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[1]");
            binding.Mode = BindingMode.TwoWay;
            boo1.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[2]");
            binding.Mode = BindingMode.TwoWay;
            boo2.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[3]");
            binding.Mode = BindingMode.TwoWay;
            boo3.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[4]");
            binding.Mode = BindingMode.TwoWay;
            boo4.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[5]");
            binding.Mode = BindingMode.TwoWay;
            boo5.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[6]");
            binding.Mode = BindingMode.TwoWay;
            boo6.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[7]");
            binding.Mode = BindingMode.TwoWay;
            boo7.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[8]");
            binding.Mode = BindingMode.TwoWay;
            boo8.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[9]");
            binding.Mode = BindingMode.TwoWay;
            boo9.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[10]");
            binding.Mode = BindingMode.TwoWay;
            boo10.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[11]");
            binding.Mode = BindingMode.TwoWay;
            boo11.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[12]");
            binding.Mode = BindingMode.TwoWay;
            boo12.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[13]");
            binding.Mode = BindingMode.TwoWay;
            boo13.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[14]");
            binding.Mode = BindingMode.TwoWay;
            boo14.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[15]");
            binding.Mode = BindingMode.TwoWay;
            boo15.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[16]");
            binding.Mode = BindingMode.TwoWay;
            boo16.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new System.Windows.Data.Binding("[0]");
            binding.Mode = BindingMode.TwoWay;
            str0.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding("[1]");
            binding.Mode = BindingMode.TwoWay;
            str1.SetBinding(TextBox.TextProperty, binding);

            // The order of this list fixes which limit row each box uses. Inserting or reordering
            // boxes shifts every later row.
            txtboxs.Add(dou0);
            txtboxs.Add(dou3);
            txtboxs.Add(dou4);
            txtboxs.Add(dou5);
            txtboxs.Add(dou6);
            txtboxs.Add(dou7);
            txtboxs.Add(dou8);
            txtboxs.Add(dou9);
            txtboxs.Add(dou10);
            txtboxs.Add(dou11);
            txtboxs.Add(dou12);
            txtboxs.Add(dou13);
            txtboxs.Add(dou14);
            txtboxs.Add(dou15);
            txtboxs.Add(dou16);
            txtboxs.Add(dou17);
            txtboxs.Add(dou18);
            txtboxs.Add(dou19);
            txtboxs.Add(dou20);
            txtboxs.Add(dou21);
            txtboxs.Add(dou22);
            txtboxs.Add(dou24);
            // 22 is both the number of boxes added above and the number of limit rows. The
            // handlers are attached after the bindings have filled in the text, so the starting
            // values are neither filtered nor clamped.
            for (int i=0;i< 22; i++)
            {
                txtboxs[i].ToolTip = Convert.ToString(limit[i, 0]) + "—" + Convert.ToString(limit[i, 1]);
                txtboxs[i].TextChanged += textBox_dou_TextChanged;
            }
            initflg = true;

            // These handlers are also attached after binding, so starting strings longer than the
            // budget stay as they are until edited. Each tooltip states the half-width character
            // limit in Chinese.
            str0.TextChanged += textBox_str_TextChanged;
            str0.ToolTip = "最多10个半角字符";
            str1.TextChanged += textBox_str_TextChanged;
            str1.ToolTip = "最多49个半角字符";
        }

        /// <summary>
        /// Limits text to a width budget in which a char above 255 costs 2 and any other costs 1.
        /// The budget is 10 for str0 and 49 for str1, and 0 for any other sender. Text after the
        /// caret is kept first, then text from the start fills what is left, so overflow is cut
        /// just before the caret, where new input usually lands. Example: with budget 10 and
        /// "abcdefghij" plus a typed "k" at the end, the prefix scan stops at 10 and "k" is
        /// dropped.
        /// </summary>
        private void textBox_str_TextChanged(object sender,TextChangedEventArgs e)
        {
            if (chtxtflg == false)
            {
                TextBox txtbox = sender as TextBox;
                // Read before any rebuild, because replacing Text moves the caret. This is the
                // caret position after the edit.
                int selstart = txtbox.SelectionStart;
                int len = 0;
                if (txtbox.Equals(str0)) len = 10;
                else if (txtbox.Equals(str1)) len = 49;
                char[] arrch = txtbox.Text.ToCharArray();
                int len0 = 0;
                int i;
                int flag = 0;
                int j = 0;
                // First pass: spend the budget on the text from the caret to the end. A char that
                // would go past the budget ends the scan without being counted. Example: at width
                // 9 of 10, a wide char is refused.
                for (i = selstart; i < arrch.Length; i++)
                {
                    if (arrch[i] > 255)
                    {
                        // Landing exactly on the limit still sets flag, so the text is rebuilt. The
                        // i++ keeps the char that filled the budget.
                        if (len0 + 2 <  len) len0 += 2;
                        else if (len0 + 2 == len)
                        {
                            len0 = len;
                            i++;
                            flag = 1;
                            break;
                        }
                        else
                        {
                            flag = 1;
                            break;
                        }
                    }
                    else
                    {
                        if (len0 + 1 < len) len0++;
                        else if (len0 + 1 == len)
                        {
                            len0 = len;
                            i++;
                            flag = 1;
                            break;
                        }
                        else
                        {
                            flag = 1;
                            break;
                        }
                    }
                }
                // j is the number of chars kept from the caret onward.
                j = i - selstart;
                i = 0;
                // The prefix is scanned only if the suffix stayed under budget. If the suffix
                // alone reached the budget, i stays 0 and everything before the caret is dropped.
                if (flag == 0)
                {
                    // Second pass: continues the same running width over the text before the
                    // caret, and stops at the first char that meets or passes the budget.
                    for (i = 0; i < selstart; i++)
                    {
                        if (arrch[i] > 255)
                        {
                            if (len0 + 2 < len) len0 += 2;
                            else if (len0 + 2 == len)
                            {
                                len0 = len;
                                i++;
                                flag = 1;
                                break;
                            }
                            else
                            {
                                flag = 1;
                                break;
                            }
                        }
                        else
                        {
                            if (len0 + 1 < len) len0++;
                            else if (len0 + 1 == len)
                            {
                                len0 = len;
                                i++;
                                flag = 1;
                                break;
                            }
                            else
                            {
                                flag = 1;
                                break;
                            }
                        }
                    }
                }
                // Without flag, the whole text fits below the budget and is left as typed. With
                // flag, the text is rebuilt even when it fits exactly, in which case the content
                // is unchanged.
                if (flag == 1)
                {
                    // New text is the first i chars followed by the j chars from the caret, so the
                    // chars between index i and the caret are the ones removed.
                    char[] arr1 = new char[j + i];
                    for(int k = 0; k< i; k++)
                    {
                        arr1[k] = arrch[k];
                    }
                    for (int k = 0; k < j; k++)
                    {
                        arr1[k + i] = arrch[k + selstart];
                    }
 
                    chtxtflg = true;
                    txtbox.Text = new string(arr1);
                    chtxtflg = false;
                    // Puts the caret at the join point, right after the kept prefix.
                    txtbox.SelectionStart = i;
                }
            }
        }

        /// <summary>
        /// KeyDown does not cover every way text can enter the box, so the text is filtered again
        /// here. Only a '-' in first place and the digits 0 to 9 survive. A decimal point
        /// is dropped, so these fields hold whole numbers.
        /// </summary>
        private void textBox_dou_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (chtxtflg == false)
            { 
                TextBox txtbox = sender as TextBox;
                char[] arrch = txtbox.Text.ToCharArray();
                char[] arr1 = new char[arrch.Length];
                int j = 0;
                for (int i = 0; i < arrch.Length; i++)
                {
                    // The test uses the position in the incoming text, so a '-' survives only if
                    // it was the very first char. A '-' typed anywhere else is removed.
                    if (arrch[i] == '-' && i == 0) { arr1[j] = arrch[i]; j++; }
                    else if (arrch[i] >= '0' && arrch[i] <= '9') { arr1[j] = arrch[i]; j++; }
                }
                arrch = new char[j];
                for (int i = 0; i < j; i++)
                {
                    arrch[i] = arr1[i];
                }
                // The flag stays up until the end, so the filtered write and the clamp writes
                // below all skip this handler.
                chtxtflg = true;
                txtbox.Text = new string(arrch);
                // A lone "-" or empty text is left unclamped, so a minus sign can be typed before
                // the digits.
                if (txtbox.Text != "" && txtbox.Text != "-")
                {
                    int min = 0;
                    int max = 0;
                    // Finds the sender's position in txtboxs, which is its limit row. A box not in
                    // the list keeps min = max = 0 and is clamped to 0.
                    for(int i=0;i<txtboxs.Count;i++)
                    {
                        if (txtbox.Equals(txtboxs[i]))
                        {
                            min = Convert.ToInt32(limit[i, 0]);
                            max = Convert.ToInt32(limit[i, 1]);
                        }
                    }
                    // Max is checked first, then min. Example: "300" in dou0 (row 0, 0 to 255)
                    // becomes "255", and "-5" there becomes "0".
                    if (Convert.ToDouble(txtbox.Text) > max)
                    {
                        txtbox.Text = Convert.ToString(max);
                    }
                    if (Convert.ToDouble(txtbox.Text) < min)
                    {
                        txtbox.Text = Convert.ToString(min);
                    }
                }
                chtxtflg = false;
            }
        }

        /// <summary>
        /// Lets only digits from the number pad and the top row (top row without Shift) and a minus
        /// sign through. Any other key that reaches this handler is marked handled, so it adds no
        /// text. The TextChanged filter catches text that arrives by other means.
        /// </summary>
        private void textBox_dou_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;
            }
            else if (e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                e.Handled = false;
            }
            //负号
            else if (e.Key == Key.Subtract || (e.Key == Key.OemMinus && e.KeyboardDevice.Modifiers != ModifierKeys.Shift))
            {
                // A minus is accepted only with the caret at the start, and then only if the text
                // has no '-' yet or the selection covers the existing '-' so the new one replaces
                // it. Example: for "-12" with the first char selected, IndexOf gives 0 < 1, so the
                // key passes; with nothing selected it is blocked.
                if (txtbox.SelectionStart == 0 && txtbox.Text.IndexOf("-") == -1) e.Handled = false;
                else if (txtbox.SelectionStart == 0 && txtbox.Text.IndexOf("-") < txtbox.SelectionLength) e.Handled = false;
                else e.Handled = true;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Marks the dialog as accepted before closing, so the caller can read flg and the holders
        /// afterwards.
        /// </summary>
        private void enter_Click(object sender, RoutedEventArgs e)
        {
            flg = true;
            this.Close();
        }

        /// <summary>
        /// Closes without touching flg, so the edits in the holders are there but the dialog is not
        /// marked accepted.
        /// </summary>
        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Stores the chosen item's original index (num), not the combo position. A null
        /// SelectedItem would make the cast throw.
        /// </summary>
        private void dou1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            doubles[1] = Convert.ToDouble(((gridviewitem)dou1.SelectedItem).num);
        }

        private void dou2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            doubles[2] = Convert.ToDouble(((gridviewitem)dou2.SelectedItem).num);
        }

        private void dou23_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            doubles[23] = Convert.ToDouble(((gridviewitem)dou23.SelectedItem).num);
        }

        /// <summary>
        /// Resets the holders first, then rewrites each control, because the holders raise no
        /// change notification and bound controls would otherwise still show the old values.
        /// </summary>
        private void initial_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < bools.boo.Length; i++) bools.boo[i] = false;
            for (int i = 0; i < doubles.dou.Length; i++) doubles.dou[i] = 0;
            // The shared reset loop zeroes every slot, and then slot 1 gets 3 as its default.
            doubles.dou[1] = 3;
            for (int i=0;i<22;i++)
            {
                // Each write passes through textBox_dou_TextChanged. Every minimum in limit is at
                // most 0, so "0" is never clamped.
                txtboxs[i].Text = "0";
            }
            boo0.IsChecked = false;
            boo1.IsChecked = false;
            boo2.IsChecked = false;
            boo3.IsChecked = false;
            boo4.IsChecked = false;
            boo5.IsChecked = false;
            boo6.IsChecked = false;
            boo7.IsChecked = false;
            boo8.IsChecked = false;
            boo9.IsChecked = false;
            boo10.IsChecked = false;
            boo11.IsChecked = false;
            boo12.IsChecked = false;
            boo13.IsChecked = false;
            boo14.IsChecked = false;
            boo15.IsChecked = false;
            boo16.IsChecked = false;
            // The selection handlers write back the num of the selected item. dou1 gets the fourth
            // listed name's original index, which is 3 only if no blank names come before it. If
            // the selection is already at that index, no event fires and the values set above
            // remain.
            dou1.SelectedIndex = 3;
            dou2.SelectedIndex = 0;
            dou23.SelectedIndex = 0;
            // Recorded after all controls are reset, for the caller to read once the window
            // closes.
            chflg = true;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace welnolor
{
    /// <summary>
    /// The item batch-edit dialog (物品编辑), opened by items.selectitem.window().
    /// </summary>
    public partial class items_window : Window
    {
        /// <summary>
        /// learnedskills_window's slot encoding over items' twelve numbers. The four type/value
        /// pairs sit at the same positions (its skilldounum), and 8 to 11 pass through its indexer
        /// unchanged. Flag bits start at dou.Length, so at 12 here.
        /// </summary>
        public class dous : learnedskills_window.dous
        {
            public dous() { dou = new double[items.doublenum]; }
        }
        public class boos : learnedskills_window.boos
        {
            public boos() { boo = new bool?[items.boolnum]; }
        }
        public class strs : learnedskills_window.strs
        {
            public strs() { str = new string[items.stringnum]; }
        }

        // Set only by 确定; the caller reads the copies only then.
        public bool flg = false;
        public boos bools = new boos();
        public dous doubles = new dous();
        public strs strings = new strs();
        // Set while textBox_dou_TextChanged rewrites Text.
        public bool chtxtflg = false;
        // Value panels in slot order, so panels[i] belongs to doubles.cmbboxs[i].
        StackPanel[] panels;
        List<learnedskills_window.gridviewskillitem> wskills = new List<learnedskills_window.gridviewskillitem>();
        List<learnedskills_window.gridviewitem> range = new List<learnedskills_window.gridviewitem>();
        List<learnedskills_window.gridviewitem> rangeset = new List<learnedskills_window.gridviewitem>();

        /// <summary>
        /// The inputs are copied, so the caller's arrays are untouched.
        /// </summary>
        public items_window(double[] doui, bool?[] booi, string[] stri)
        {
            doui.CopyTo(doubles.dou, 0);
            booi.CopyTo(bools.boo, 0);
            stri.CopyTo(strings.str, 0);

            for (int i = 0; i < learnedskills_window.skillname.Length; i++)
            {
                wskills.Add(new learnedskills_window.gridviewskillitem(i, learnedskills_window.skillset[i, 0], learnedskills_window.skillname[i], learnedskills_window.skillset[i, 1], learnedskills_window.skillset[i, 2], learnedskills_window.skillset[i, 3], learnedskills_window.skillset[i, 4]));
            }
            for (int i = 0; i < items.range.Length; i++)
            {
                range.Add(new learnedskills_window.gridviewitem(i, items.range[i]));
            }
            for (int i = 0; i < items.rangeset.Length; i++)
            {
                rangeset.Add(new learnedskills_window.gridviewitem(i, items.rangeset[i]));
            }

            InitializeComponent();
            // Every control binds to doubles through index paths.
            DataContext = doubles;
            panels = new StackPanel[] { StackPanel1, StackPanel3, StackPanel5, StackPanel7 };
            // cmbboxs is filled first, because the indexer decodes a value by its slot's combo.
            doubles.cmbboxs.AddRange(new ComboBox[] { dou0, dou2, dou4, dou6 });
            for (int i = 0; i < doubles.cmbboxs.Count; i++)
            {
                // A match leaves the loaded pair as it is. With no match, row 0 is selected and
                // its handler zeroes the pair, as in learnedskills_window.
                doubles.cmbboxs[i].ItemsSource = wskills;
                foreach (learnedskills_window.gridviewskillitem it in wskills)
                {
                    if (it.offs == doubles.dou[learnedskills_window.skilldounum[i]])
                        doubles.cmbboxs[i].SelectedItem = it;
                }
                if (doubles.cmbboxs[i].SelectedItem == null)
                    doubles.cmbboxs[i].SelectedItem = wskills[0];
                changeskill(doubles.cmbboxs[i], panels[i], i);
            }

            Binding bd = new Binding("[11]");
            bd.Mode = BindingMode.TwoWay;
            dou11.SetBinding(TextBox.TextProperty, bd);
            // Attached after the binding has pushed the loaded value, as in armyattributes_window.
            dou11.ToolTip = Convert.ToString(items.itemsset[11, 4]) + "—" + Convert.ToString(items.itemsset[11, 5]);
            dou11.TextChanged += textBox_dou_TextChanged;

            // Setting SelectedItem raises SelectionChanged, which writes the same num back. If no
            // item matches, nothing is selected and the value is kept.
            dou8.ItemsSource = range;
            foreach (learnedskills_window.gridviewitem gvi in range)
            {
                if (gvi.num == doubles.dou[8])
                    dou8.SelectedItem = gvi;
            }
            // dou9's handler fills the 习得项 list and selects dou[10] in it.
            dou9.ItemsSource = rangeset;
            foreach (learnedskills_window.gridviewitem gvi in rangeset)
            {
                if (gvi.num == doubles.dou[9])
                    dou9.SelectedItem = gvi;
            }
        }

        /// <summary>
        /// Builds the value controls for the type chosen in cb, as learnedskills_window.changeskill
        /// does, with items' option lists. Lists write through skill_SelectionChanged, check boxes
        /// bind to one bit of the value (index dou.Length + num × 16 + bit), and any other type
        /// but 0 gets a number box bound to the value.
        /// </summary>
        public void changeskill(ComboBox cb, StackPanel sp, int num)
        {
            sp.Children.Clear();
            if (cb.SelectedItem == null) return;
            learnedskills_window.gridviewskillitem gs = (learnedskills_window.gridviewskillitem)cb.SelectedItem;
            string text = "";
            string[] list = null;
            string[] bits = new string[16];
            switch (gs.offs)
            {
                case 54: text = "直接攻击体力"; list = learnedskills_window.attackhp; bits[2] = "致伤无效"; bits[3] = "捕缚无效"; bits[6] = "体力下降无效"; bits[7] = "自动归阵"; break;
                case 55: text = "特攻教师属性"; list = items.attributes; break;
                case 57: text = "普攻教师属性"; list = items.attributes; break;
                case 59: text = "战法教师属性"; list = items.attributes; break;
                case 61: text = "异常教师属性"; list = items.attributes; break;
                case 78: text = "自动战法"; list = MainWindow.mw.abilitysname; bits[10] = "有战法图"; bits[11] = "有信息条"; bits[12] = "敌人发动"; break;
                case 115: bits = new string[] { "原战法", "连锁1", "连锁2", "连锁3", "自动战法" }; break;
                case 28: text = "强制兵种"; list = items.arms; break;
                case 29: text = "强制系统"; list = items.syss; break;
                case 37: text = "强制特攻"; list = items.attaract; break;
                default:
                    // Offsets 122 to 127 each own eight names of lastskillsname.
                    if (gs.offs > 121 && gs.offs < 128)
                        for (int i = 0; i < 8; i++) bits[i] = Convert.ToString(i) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + i];
                    else if (gs.offs != 0)
                        text = "修改值";
                    break;
            }
            if (text != "")
            {
                TextBlock temptxbk = new TextBlock();
                temptxbk.VerticalAlignment = VerticalAlignment.Center;
                temptxbk.Text = text;
                sp.Children.Add(temptxbk);
            }
            if (list != null)
            {
                ComboBox tempcmb = new ComboBox();
                tempcmb.Height = 20;
                tempcmb.Width = 80;
                tempcmb.DisplayMemberPath = "name";
                List<learnedskills_window.gridviewskillwayitem> ways = new List<learnedskills_window.gridviewskillwayitem>();
                for (int i = 0; i < list.Length; i++)
                {
                    ways.Add(new learnedskills_window.gridviewskillwayitem(i, list[i], gs.num));
                }
                tempcmb.ItemsSource = ways;
                // Preselected before the handler is attached, so showing the value writes nothing.
                foreach (learnedskills_window.gridviewskillwayitem way in ways)
                {
                    if (way.num == (double)doubles[learnedskills_window.skilldounum[num] + 1])
                        tempcmb.SelectedItem = way;
                }
                tempcmb.SelectionChanged += skill_SelectionChanged;
                sp.Children.Add(tempcmb);
            }
            else if (text != "")
            {
                TextBox tempbox = new TextBox();
                tempbox.Width = 80;
                tempbox.Height = 20;
                tempbox.KeyDown += textBox_dou_KeyDown;
                // Text passes through the indexer's decode and encode for the slot's type.
                Binding bd = new Binding("[" + Convert.ToString(learnedskills_window.skilldounum[num] + 1) + "]");
                bd.Mode = BindingMode.TwoWay;
                tempbox.SetBinding(TextBox.TextProperty, bd);
                tempbox.TextChanged += textBox_dou_TextChanged;
                tempbox.ToolTip = Convert.ToString(gs.min) + "—" + Convert.ToString(gs.max);
                sp.Children.Add(tempbox);
            }
            for (int i = 0; i < bits.Length; i++)
            {
                if (bits[i] == null) continue;
                CheckBox cbbk = new CheckBox();
                cbbk.Height = 16;
                cbbk.Content = bits[i];
                Binding bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + i) + "]");
                bd.Mode = BindingMode.TwoWay;
                cbbk.SetBinding(CheckBox.IsCheckedProperty, bd);
                sp.Children.Add(cbbk);
            }
        }

        private void skill_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An option list is matched to its slot by the panel that contains it; writing
            // through the indexer encodes the item's num for the slot's type.
            ComboBox tempcmb = sender as ComboBox;
            if (tempcmb.SelectedItem == null) return;
            for (int i = 0; i < panels.Length; i++)
            {
                if (tempcmb.Parent == panels[i])
                    doubles[learnedskills_window.skilldounum[i] + 1] = Convert.ToDouble(((learnedskills_window.gridviewskillwayitem)tempcmb.SelectedItem).num);
            }
        }

        private void skilltype_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // On a real type change the old value is zeroed first, so the new type does not
            // decode the old type's bits, and the value controls are rebuilt.
            int i = doubles.cmbboxs.IndexOf(sender as ComboBox);
            if (i < 0 || doubles.cmbboxs[i].SelectedItem == null) return;
            learnedskills_window.gridviewskillitem tempitem = (learnedskills_window.gridviewskillitem)doubles.cmbboxs[i].SelectedItem;
            if (doubles.dou[learnedskills_window.skilldounum[i]] != tempitem.offs)
            {
                doubles.dou[learnedskills_window.skilldounum[i] + 1] = 0;
                doubles.dou[learnedskills_window.skilldounum[i]] = tempitem.offs;
                changeskill(doubles.cmbboxs[i], panels[i], i);
            }
        }

        private void dou8_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            doubles[8] = Convert.ToDouble(((learnedskills_window.gridviewitem)dou8.SelectedItem).num);
        }

        /// <summary>
        /// Stores 类型 and refills 习得项 with the 50 learned abilities (0) or skills (1), labelled
        /// as items.item's indexer labels them, then selects the stored 习得项 in the new list.
        /// </summary>
        private void dou9_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            doubles[9] = Convert.ToDouble(((learnedskills_window.gridviewitem)dou9.SelectedItem).num);
            List<learnedskills_window.gridviewitem> learned = new List<learnedskills_window.gridviewitem>();
            for (int i = 0; i < 50; i++)
            {
                if (doubles.dou[9] == 0)
                    learned.Add(new learnedskills_window.gridviewitem(i, Convert.ToString(i) + "-" + MainWindow.mw.learnedabilityitems[i][1] + "-" + MainWindow.mw.learnedabilityitems[i][3] + "-" + MainWindow.mw.learnedabilityitems[i][4] + "-" + MainWindow.mw.learnedabilityitems[i][5]));
                else if (MainWindow.mw.learnedskillitems[i].str[0] != "")
                    learned.Add(new learnedskills_window.gridviewitem(i, MainWindow.mw.learnedskillitems[i].str[0]));
                else
                    learned.Add(new learnedskills_window.gridviewitem(i, Convert.ToString(i)));
            }
            // The new source clears the selection, which dou10's handler ignores, so dou[10] keeps
            // its value.
            dou10.ItemsSource = learned;
            foreach (learnedskills_window.gridviewitem gvi in learned)
            {
                if (gvi.num == doubles.dou[10])
                    dou10.SelectedItem = gvi;
            }
        }

        private void dou10_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dou10.SelectedItem != null)
                doubles[10] = Convert.ToDouble(((learnedskills_window.gridviewitem)dou10.SelectedItem).num);
        }

        /// <summary>
        /// Filters and clamps a number box. A value box keeps a leading minus, one dot and digits,
        /// clamped to its slot's type; 习得率 keeps a leading minus and digits, clamped to
        /// items.itemsset row 11, as in armyattributes_window.
        /// </summary>
        private void textBox_dou_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (chtxtflg) return;
            TextBox txb = sender as TextBox;
            int bottom = items.itemsset[11, 4], roof = items.itemsset[11, 5];
            for (int i = 0; i < panels.Length; i++)
            {
                if (txb.Parent == panels[i])
                {
                    bottom = ((learnedskills_window.gridviewskillitem)doubles.cmbboxs[i].SelectedItem).min;
                    roof = ((learnedskills_window.gridviewskillitem)doubles.cmbboxs[i].SelectedItem).max;
                }
            }
            char[] ch = txb.Text.ToCharArray(), cr = new char[ch.Length];
            int j = 0;
            bool dotchecks = txb.Equals(dou11);
            for (int i = 0; i < ch.Length; i++)
            {
                if ((ch[i] == '-' && i == 0) || (ch[i] == '.' && j != 0 && !dotchecks) || (ch[i] >= '0' && ch[i] <= '9'))
                {
                    if (ch[i] == '.') dotchecks = true;
                    cr[j] = ch[i];
                    j++;
                }
            }
            // Setting Text raises TextChanged again, and the flag makes that nested call do nothing.
            chtxtflg = true;
            txb.Text = new string(cr, 0, j);
            // "", "-" and "-." cannot be converted yet, so they are left as typed.
            if (txb.Text != "" && txb.Text != "-" && txb.Text != "-.")
            {
                if (Convert.ToDouble(txb.Text) > roof)
                    txb.Text = Convert.ToString(roof);
                if (Convert.ToDouble(txb.Text) < bottom)
                    txb.Text = Convert.ToString(bottom);
            }
            chtxtflg = false;
        }

        private void textBox_dou_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tempbox = sender as TextBox;
            // Digits, a minus at the start and, except in 习得率, one dot after the first position;
            // every other key is refused. Pasted text still reaches the TextChanged filter.
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;
            }
            else if (e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                e.Handled = false;
            }
            else if (e.Key == Key.Subtract || (e.Key == Key.OemMinus && e.KeyboardDevice.Modifiers != ModifierKeys.Shift))
            {
                if (tempbox.SelectionStart == 0 && tempbox.Text.IndexOf("-") == -1)
                    e.Handled = false;
                else if (tempbox.SelectionStart == 0 && tempbox.Text.IndexOf("-") < tempbox.SelectionLength)
                    e.Handled = false;
                else
                    e.Handled = true;
            }
            else if ((e.Key == Key.Decimal || (e.Key == Key.OemPeriod && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)) && !tempbox.Equals(dou11))
            {
                if (tempbox.SelectionStart > 0 && tempbox.Text.IndexOf("-") != tempbox.SelectionStart - 1 && tempbox.Text.IndexOf(".") == -1)
                    e.Handled = false;
                else if (tempbox.SelectionStart <= tempbox.Text.IndexOf(".") && tempbox.Text.IndexOf(".") < tempbox.SelectionStart + tempbox.SelectionLength)
                    e.Handled = false;
                else
                    e.Handled = true;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void enter_Click(object sender, RoutedEventArgs e)
        {
            // Edits are written into the copies as they happen, so the caller reads them only
            // when flg is true.
            flg = true;
            this.Close();
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

/*
 * A WPF dialog for editing one army's attribute values. The constructor copies the caller's
 * double, bool? and string arrays into wrapper objects whose indexers tolerate indices past the
 * end. Combo boxes dou0–dou2 store a chosen attribute slot number in doubles[0..2]. Text boxes
 * dou3–dou10 are bound two-way to doubles[3..10]; keystrokes are filtered, and the text is cleaned
 * and clamped to limit. Only the enter button sets flg before closing, so flg stays false when the
 * dialog is cancelled or closed any other way.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace welnolor{
    /// <summary>
    /// armyattributes_window.xaml 的交互逻辑
    /// </summary>
    public partial class armyattributes_window : Window{
        /// <summary>
        /// Wraps the bool? array; reading past the end gives null and writing past the end is
        /// ignored, while a negative index still throws.
        /// </summary>
        public class boos{
            public bool? this[int index]{
                get{
                    if (index >= boo.Length) return null;
                    return boo[index];
                }
                set{
                    if (index < boo.Length) boo[index] = value;
                }
            }
            public bool?[] boo = new bool?[armyattributes.boolnum];
        }

        /// <summary>
        /// Reading past the end gives -1 and writing past the end is ignored. Bindings go through
        /// this indexer, which raises no change notifications.
        /// </summary>
        public class dous{
            public double this[int index]{
                get{
                    if (index >= dou.Length) return -1;
                    else return dou[index];
                }
                set{
                    if (index < dou.Length) dou[index] = value;
                }
            }
            public double[] dou = new double[armyattributes.doublenum];
        }

        /// <summary>
        /// Reading past the end gives an empty string and writing past the end is ignored.
        /// </summary>
        public class strs{
            public string this[int index]{
                get{
                    if (index >= str.Length) return "";
                    return str[index];
                }
                set{
                    if (index < str.Length)
                        str[index] = value;
                }
            }
            public string[] str = new string[armyattributes.stringnum];
        }

        /// <summary>
        /// Row i holds the {min, max} for text box txtboxs[i] (dou3 + i). It feeds both the tooltip
        /// and the clamping in textBox_dou_TextChanged.
        /// </summary>
        static public double[,] limit = new double[,]{ { -100, 100 }, { -100, 100 },
                                                       { -100, 100 }, { -100, 100 },
                                                       { -100, 100 }, { -100, 100 },
                                                       { -100, 100 }, { -100, 100 } };

        public bool chflg = false;
        public bool flg = false;
        public bool initflg = false;
        public boos bools = new boos();
        public dous doubles = new dous();
        public strs strings = new strs();
        List<TextBox> txtboxs = new List<TextBox>();
        List<TextBlock> txtblocks = new List<TextBlock>();
        List<gridviewitem> range = new List<gridviewitem>();
        /// <summary>
        /// Set while textBox_dou_TextChanged rewrites Text, so the TextChanged raised by its own
        /// assignments returns at once instead of recursing.
        /// </summary>
        public bool chtxtflg = false;

        /// <summary>
        /// Each input array must be no longer than its target wrapper array or CopyTo throws;
        /// shorter inputs leave the remaining slots at their defaults.
        /// </summary>
        public armyattributes_window(double[] doui,bool?[] booi,string[] stri) {
            doui.CopyTo(doubles.dou, 0);
            booi.CopyTo(bools.boo, 0);
            stri.CopyTo(strings.str, 0);

            InitializeComponent();

            //txtblocks设置
            txtblocks.Add(textBlock_dou3);
            txtblocks.Add(textBlock_dou4);
            txtblocks.Add(textBlock_dou5);
            txtblocks.Add(textBlock_dou6);
            txtblocks.Add(textBlock_dou7);
            txtblocks.Add(textBlock_dou8);
            txtblocks.Add(textBlock_dou9);
            txtblocks.Add(textBlock_dou10);

            //txtboxs设置
            txtboxs.Add(dou3);
            txtboxs.Add(dou4);
            txtboxs.Add(dou5);
            txtboxs.Add(dou6);
            txtboxs.Add(dou7);
            txtboxs.Add(dou8);
            txtboxs.Add(dou9);
            txtboxs.Add(dou10);

            //下拉菜单初始化
            for (int i = 0; i < 8; i++) {
                if (i == 0) range.Add(new gridviewitem(0, "无"));
                if (MainWindow.mw.attributeitems[i]._name != "") {
                    range.Add(new gridviewitem(i + 1, MainWindow.mw.attributeitems[i]._name));
                    txtblocks[i].Text = MainWindow.mw.attributeitems[i]._name+"吸收";
                }
                else {
                    range.Add(new gridviewitem(i + 1, "属性" + Convert.ToString(i)));
                    txtblocks[i].Text = "属性" + Convert.ToString(i) + "吸收";
                }
            }
            // With doubles as DataContext, a path such as "[3]" resolves through the dous indexer,
            // so dou3 shows and writes doubles.dou[3].
            wrapPanel.DataContext = doubles;
            Binding mybinder2;
            mybinder2 = new Binding("[3]"); 
            mybinder2.Mode = BindingMode.TwoWay;
            dou3.SetBinding(TextBox.TextProperty, mybinder2);

            mybinder2 = new Binding("[4]");
            mybinder2.Mode = BindingMode.TwoWay;
            dou4.SetBinding(TextBox.TextProperty, mybinder2);

            mybinder2 = new Binding("[5]"); 
            mybinder2.Mode = BindingMode.TwoWay;
            dou5.SetBinding(TextBox.TextProperty, mybinder2);

            mybinder2 = new Binding("[6]");
            mybinder2.Mode = BindingMode.TwoWay;
            dou6.SetBinding(TextBox.TextProperty, mybinder2);

            mybinder2 = new Binding("[7]"); 
            mybinder2.Mode = BindingMode.TwoWay;
            dou7.SetBinding(TextBox.TextProperty, mybinder2);

            mybinder2 = new Binding("[8]");
            mybinder2.Mode = BindingMode.TwoWay;
            dou8.SetBinding(TextBox.TextProperty, mybinder2);

            mybinder2 = new Binding("[9]"); 
            mybinder2.Mode = BindingMode.TwoWay;
            dou9.SetBinding(TextBox.TextProperty, mybinder2);

            mybinder2 = new Binding("[10]");
            mybinder2.Mode = BindingMode.TwoWay;
            dou10.SetBinding(TextBox.TextProperty, mybinder2);

            // The index i pairs txtboxs[i] with limit row i; the order in which boxes were added
            // above decides which limits apply.
            for (int i = 0; i < 8; i++) {
                txtboxs[i].ToolTip = Convert.ToString(limit[i, 0]) + "—" + Convert.ToString(limit[i, 1]);
                txtboxs[i].TextChanged += new TextChangedEventHandler(textBox_dou_TextChanged);
            }
            
            // All three combo boxes share the same range list. The entry whose num equals the
            // stored value is selected, and if none matches nothing is selected. Selecting an
            // entry raises SelectionChanged, which writes the same number back.
            dou0.ItemsSource = range;
            foreach (gridviewitem gvi in range) {
                if (gvi.num == doubles.dou[0])
                    dou0.SelectedItem = gvi;
            }
            dou1.ItemsSource = range;
            foreach (gridviewitem gvi in range) {
                if (gvi.num == doubles.dou[1])
                    dou1.SelectedItem = gvi;
            }
            dou2.ItemsSource = range;
            foreach (gridviewitem gvi in range) {
                if (gvi.num == doubles.dou[2])
                    dou2.SelectedItem = gvi;
            }

            initflg = true;
        }

        /// <summary>
        /// Keeps only digits and a '-' in the first position, so "-1a2" becomes "-12", "1-2"
        /// becomes "12", and "1.5" becomes "15". The result is then clamped to this box's limit
        /// row. For limits {-100,100}, "150" becomes "100". An empty string or a lone "-" is left
        /// unclamped so the user can keep typing.
        /// </summary>
        private void textBox_dou_TextChanged(object sender, TextChangedEventArgs e) {
            if (chtxtflg==false) {
                TextBox txb = sender as TextBox;
                char[] ch = txb.Text.ToCharArray(), cr = new char[ch.Length];
                int j=0;
                for (int i = 0; i < ch.Length; i++) {
                    if (ch[i] == '-' && i == 0) {
                        cr[j] = ch[i];
                        j++;
                    }
                    else if (ch[i] >= '0' && ch[i] <= '9') {
                        cr[j] = ch[i];
                        j++;
                    }
                }
                ch = new char[j];
                for (int i = 0; i < j; i++) {
                    ch[i] = cr[i];
                }
                // Guard is raised before any Text assignment below, since each assignment
                // re-enters this handler.
                chtxtflg = true;
                txb.Text =new string(ch);
                if(txb.Text!="" && txb.Text!="-") {
                    int bottom=0,roof = 0;
                    for (int i = 0; i < txtboxs.Count; i++){
                        if (txb.Equals(txtboxs[i])) {
                            bottom = Convert.ToInt32(limit[i, 0]);
                            roof = Convert.ToInt32(limit[i , 1]);
                        }
                    }
                    if (Convert.ToDouble(txb.Text) > roof) {
                        txb.Text = Convert.ToString(roof);
                    }
                    if (Convert.ToDouble(txb.Text) < bottom) {
                        txb.Text = Convert.ToString(bottom);
                    }
                }
                 chtxtflg = false;
            }
        }

        /// <summary>
        /// Lets through digit keys (top-row digits only without Shift, which would produce symbols)
        /// and a minus sign. Every other key is marked handled.
        /// </summary>
        private void textBox_dou_KeyDown(object sender, KeyEventArgs e){
            TextBox txb = sender as TextBox;
            
            
            if ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9)) { //数字
                e.Handled = false;
            }
            else if ((e.Key >= Key.D0) && (e.Key <= Key.D9)
                && e.KeyboardDevice.Modifiers != ModifierKeys.Shift) {
                e.Handled = false;
            }
            else if ((e.Key == Key.Subtract) || ((e.Key == Key.OemMinus)
                && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)) { //负号（在第一个位置并且之前没有
                // Minus is accepted only with the caret at position 0 and either no '-' present or
                // the existing '-' inside the selection about to be replaced. For example, with
                // text "-5" and the first character selected, IndexOf gives 0 < 1, so the key is
                // allowed.
                if (txb.SelectionStart == 0 && txb.Text.IndexOf("-") == -1) e.Handled = false;
                else if (txb.SelectionStart == 0 && txb.Text.IndexOf("-") < txb.SelectionLength) e.Handled = false;
                else e.Handled = true;
            }
            else {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Stores the chosen entry's num (0 for "无", otherwise slot index + 1) as a double in slot
        /// 0; dou1 and dou2 do the same for slots 1 and 2.
        /// </summary>
        private void dou0_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            doubles[0] = Convert.ToDouble(((gridviewitem)(dou0.SelectedItem)).num);
        }

        private void dou1_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            doubles[1] = Convert.ToDouble(((gridviewitem)(dou1.SelectedItem)).num);
        }

        private void dou2_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            doubles[2] = Convert.ToDouble(((gridviewitem)(dou2.SelectedItem)).num);
        }

        /// <summary>
        /// flg marks a confirmed edit; the caller can read doubles, bools and strings after the
        /// window closes.
        /// </summary>
        private void enter_Click(object sender, RoutedEventArgs e) {
            flg = true;
            this.Close();
        }

        private void cancel_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        /// <summary>
        /// A number/name pair shown as one choice in the dou0–dou2 combo boxes.
        /// </summary>
        public class gridviewitem{
            int num_;
            string name_;
            public int num { get { return num_; } set { num_ = value; } }
            public string name { get { return name_; } set { name_ = value; } }
            public gridviewitem(int n, string s) {
                this.num = n;
                this.name = s;
            }
        }

    }
}

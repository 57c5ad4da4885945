using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace welnolor{
    /// <summary>
    /// characts_window.xaml 的交互逻辑
    /// </summary>
    public partial class characts_window : Window{
        /// <summary>
        /// armyattributes_window's bound arrays, sized for the character table. The number boxes
        /// and check boxes bind through their indexers.
        /// </summary>
        public class boos : armyattributes_window.boos{
            public boos() { boo = new bool?[characts.boolnum]; }
        }
        public class dous : armyattributes_window.dous{
            public dous() { dou = new double[characts.doublenum]; }
        }
        public class strs : armyattributes_window.strs{
            public strs() { str = new string[characts.stringnum]; }
        }

        /// <summary>
        /// Read before any dialog exists, by loadcharacts and the find dialog too; built with the
        /// other column tables in characts.
        /// </summary>
        static public int[,] dox = characts.charactsdox;

        public bool flg = false;
        public boos bools = new boos();
        public dous doubles = new dous();
        public strs strings = new strs();
        /// <summary>
        /// Set while textBox_dou_TextChanged rewrites Text, so the TextChanged raised by its own
        /// assignments returns at once.
        /// </summary>
        bool chtxtflg = false;

        /// <summary>
        /// The inputs are copied, so the caller's arrays are untouched. Each column gets its
        /// controls on the tab its group maps to, in column order.
        /// </summary>
        public characts_window(double[] doui,bool?[] booi,string[] stri) {
            doui.CopyTo(doubles.dou, 0);
            booi.CopyTo(bools.boo, 0);
            stri.CopyTo(strings.str, 0);

            InitializeComponent();

            WrapPanel[] panels = { wrapPanel0, wrapPanel1, wrapPanel2, wrapPanel3, wrapPanel4, wrapPanel5, wrapPanel6, wrapPanel7,
                                   wrapPanel8, wrapPanel9, wrapPanel10, wrapPanel11, wrapPanel12, wrapPanel13, wrapPanel14, wrapPanel15 };
            for (int x = 0; x < characts.totalnum; x++) {
                // Same tab order as the main window: 0X全局, then 基本, 特攻, 战法, 普攻, 状态 for
                // 1X, 2X and 3X.
                int g = dox[x, 0], tab = 0;
                if (g < 300) {
                    int r = g % 100;
                    tab = 1 + g / 100 * 5 + (r < 14 ? 0 : r < 20 ? 1 : r < 27 ? 2 : r < 34 ? 3 : 4);
                }
                Binding bind = new Binding("[" + Convert.ToString(characts.charactset[x, 1]) + "]");
                bind.Mode = BindingMode.TwoWay;
                if (characts.charactset[x, 0] == 1) {
                    // A timed skill: named after the skill when it has a name.
                    CheckBox cb = new CheckBox();
                    cb.Width = 120; cb.Margin = new Thickness(5); cb.VerticalAlignment = VerticalAlignment.Center;
                    if (!string.IsNullOrEmpty(MainWindow.mw.lastskillsname[x % 280 - 232])) cb.Content = MainWindow.mw.lastskillsname[x % 280 - 232];
                    else cb.Content = characts.charactsname[x];
                    cb.DataContext = bools;
                    cb.SetBinding(CheckBox.IsCheckedProperty, bind);
                    panels[tab].Children.Add(cb);
                }
                else {
                    TextBlock tb = new TextBlock();
                    tb.Width = 60; tb.Margin = new Thickness(5); tb.VerticalAlignment = VerticalAlignment.Center;
                    tb.Text = characts.charactsname[x];
                    TextBox txb = new TextBox();
                    txb.Width = 50; txb.Margin = new Thickness(5);
                    txb.DataContext = doubles;
                    txb.SetBinding(TextBox.TextProperty, bind);
                    // Tag keeps the column, so textBox_dou_TextChanged finds its limits in dox.
                    txb.Tag = x;
                    txb.ToolTip = Convert.ToString(dox[x, 1]) + "—" + Convert.ToString(dox[x, 2]);
                    txb.KeyDown += new KeyEventHandler(textBox_dou_KeyDown);
                    // Attached after the binding has pushed the loaded value, so that value is
                    // shown without filtering or clamping.
                    txb.TextChanged += new TextChangedEventHandler(textBox_dou_TextChanged);
                    panels[tab].Children.Add(tb);
                    panels[tab].Children.Add(txb);
                }
            }
        }

        /// <summary>
        /// Keeps only digits and a minus in first place, then clamps to the column's limits in
        /// dox. For example, "1a-2" becomes "12" and "300" in a byte column becomes "255".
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
                chtxtflg = true;
                txb.Text =new string(ch);
                // An empty box or a lone "-" is a partial entry that can't be parsed, so it is
                // left as typed.
                if(txb.Text!="" && txb.Text!="-") {
                    int bottom = dox[(int)txb.Tag, 1], roof = dox[(int)txb.Tag, 2];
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
        /// First filter on typed keys. Setting Handled to true refuses the key. Pasted text still
        /// reaches the TextChanged filter.
        /// </summary>
        private void textBox_dou_KeyDown(object sender, KeyEventArgs e){
            TextBox txb = sender as TextBox;

            if ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9)) {
                e.Handled = false;
            }
            else if ((e.Key >= Key.D0) && (e.Key <= Key.D9)
                && e.KeyboardDevice.Modifiers != ModifierKeys.Shift) {
                e.Handled = false;
            }
            else if ((e.Key == Key.Subtract) || ((e.Key == Key.OemMinus)
                && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)) {
                // A minus is accepted at the caret's start only when there is no minus yet, or
                // when the existing one lies inside the selection that the keystroke will replace.
                if (txb.SelectionStart == 0 && txb.Text.IndexOf("-") == -1) e.Handled = false;
                else if (txb.SelectionStart == 0 && txb.Text.IndexOf("-") < txb.SelectionLength) e.Handled = false;
                else e.Handled = true;
            }
            else {
                e.Handled = true;
            }
        }

        private void enter_Click(object sender, RoutedEventArgs e) {
            // Edits are written into doubles and bools as they happen, so the caller must check
            // flg to tell confirm from cancel.
            flg = true;
            this.Close();
        }

        private void cancel_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }
    }
}

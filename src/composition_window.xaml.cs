/*
 * A WPF dialog that copies caller-supplied double, nullable-bool and string arrays into wrapper
 * objects and binds two checkboxes two-way to the first two bool slots. The dialog edits those
 * wrapper copies, not the caller's arrays. flg records whether the dialog was closed through the
 * enter button.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace welnolor {
    /// <summary>
    /// composition_window.xaml の相互作用ロジック
    /// </summary>
    public partial class compositions_window : Window {
        /// <summary>
        /// The arrays are copied before InitializeComponent. CopyTo throws if a source is longer
        /// than compositions' fixed size. A shorter source leaves the remaining slots at their
        /// defaults: 0, null or null.
        /// </summary>
        public compositions_window(double[] doui, Nullable<bool>[] booi, string[] stri) {
            doui.CopyTo(doubles.dou, 0);
            booi.CopyTo(bools.boo, 0);
            stri.CopyTo(strings.str, 0);
            InitializeComponent();
            // Setting the data context to bools lets the "[0]" and "[1]" binding paths resolve
            // through the boos indexer.
            wrapPanel.DataContext = bools;

            // TwoWay writes each checkbox change straight back into bools.boo.
            boo0.SetBinding(CheckBox.IsCheckedProperty, new Binding("[0]") { Mode = BindingMode.TwoWay });
            boo1.SetBinding(CheckBox.IsCheckedProperty, new Binding("[1]") { Mode = BindingMode.TwoWay });
            initflg = true;
        }

        public class dous {
            public double[] dou = new double[compositions.doublenum];
            /// <summary>
            /// A read past the end returns -1 and a write past the end is ignored. For example,
            /// with length 4, this[4] gives -1. Negative indexes still throw.
            /// </summary>
            public double this[int index] {
                get { if (index >= dou.Length) return -1; return dou[index]; }
                set { if (index < dou.Length) dou[index] = value; }
            }
        }
        public class boos {
            public Nullable<bool>[] boo = new Nullable<bool>[compositions.boolnum];
            public Nullable<bool> this[int index] {
                // Out-of-range reads give null, so a bound checkbox shows the indeterminate state.
                get { if (index >= boo.Length) return null; return boo[index]; }
                set { if (index < boo.Length) boo[index] = value; }
            }
        }
        public class strs {
            public string[] str = new string[compositions.stringnum];
            public string this[int index] {
                get { if (index >= str.Length) return ""; return str[index]; }
                set { if (index < str.Length) str[index] = value; }
            }
        }

        public bool chflg = false;
        /// <summary>
        /// Set only by enter_Click, so cancel leaves it false.
        /// </summary>
        public bool flg = false;
        public bool initflg = false;

        public boos bools = new boos();
        public dous doubles = new dous();
        public strs strings = new strs();


        //テキストボックス格納用
        private List<TextBox> txtboxs = new List<TextBox>();

        public class gridviewitem {
            public gridviewitem(int n, string s) { num = n; name = s; }
            private int _num;
            public int num {
                get { return _num; }
                set { _num = value; }
            }
            private string _name;
            public string name {
                get { return _name; }
                set { _name = value; }
            }
        }
        private List<gridviewitem> range = new List<gridviewitem>();
        private List<gridviewitem> rangeset = new List<gridviewitem>();
        private List<gridviewitem> damage = new List<gridviewitem>();

        private void enter_Click(object sender, RoutedEventArgs e) {
            flg = true;
            Close();
        }
        private void cancel_Click(object sender, RoutedEventArgs e) {
            Close();
        }
    }
}

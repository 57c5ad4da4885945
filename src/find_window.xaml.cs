/*
 * Shows a search dialog over a ListView owned by another window, and selects the rows whose chosen
 * column contains the typed text. The constructor turns the caller's column captions into combo
 * box entries, each keeping its position in that array. It also stores which editor (tb1),
 * sub-table (tb2) and column view (tb3) the list belongs to. On a click, the handler picks the row
 * type and column layout from tb1 and tb2, and for 武将编辑 it remaps the combo position to an
 * absolute column using characts_window.dox. It then replaces the list's selection with every
 * matching row and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace welnolor
{
    public partial class find_Window : Window
    {
        /// <summary>
        /// Combo box entry pairing a column position with its caption; button1_Click reads num, not
        /// the combo's SelectedIndex, as the column to search.
        /// </summary>
        public class gridviewitem
        { //本类作用是提供listview显示内容
            private int n;
            public int num { get { return this.n; } set { this.n = value; } }
            private string s;
            public string name { get { return this.s; } set { this.s = value; } }

            public gridviewitem(int n, string s)
            {
                this.num = n;
                this.name = s;
            }
        }
        /// <summary>
        /// Filled once in the constructor and bound as the combo box's ItemsSource, so its order is
        /// the order in which the captions are shown.
        /// </summary>
        private List<find_Window.gridviewitem> viewitems = new List<find_Window.gridviewitem>();//本列表用于提供列表内容
        /// <summary>
        /// The caller's captions, read only in the constructor; the first null ends the list, so
        /// any entries after it never appear.
        /// </summary>
        private string[] used;
        /// <summary>
        /// tb1 chooses the editor branch in button1_Click; tb2 is checked only under 其他修改 and tb3
        /// only under 武将编辑.
        /// </summary>
        private string tb1;
        private string tb2;
        private string tb3;
        /// <summary>
        /// The list being searched; the handler changes its selection directly, and each branch's
        /// foreach casts every item to that branch's row type, so the caller must pass a list
        /// holding only that type.
        /// </summary>
        private System.Windows.Controls.ListView List;
        #region 构造函数，提供列表查询的可索引内容
        //根据不同列表内容，提供不同可以查询的子条目
        public find_Window(string tbi1, string tbi2, string tbi3,
                           System.Windows.Controls.ListView Listi, string[] usedi)
        {
            // The fields are set before InitializeComponent and the combo is bound after it,
            // because comboBox1 only exists once the XAML has been loaded.
            this.tb1 = tbi1;
            this.tb2 = tbi2;
            this.tb3 = tbi3;
            this.List = Listi;
            this.used = usedi;
            int i;
            // num is the array index i, and because the loop stops at the first null it also
            // equals the entry's position in the combo, e.g. used = {"a","b",null,"c"} gives
            // entries 0 and 1, and "c" is dropped.
            for (i = 0; i < used.Length; ++i)
            {
                if (used[i] == null) break;
                else this.viewitems.Add(new find_Window.gridviewitem(i, used[i]));
            }
            InitializeComponent();
            this.comboBox1.ItemsSource = viewitems;
        }
        #endregion

/// <summary>
/// Runs one search per click and keeps nothing between clicks: each branch reads the column
/// position n and the text s, exits on missing input, then tests every row with a substring match
/// on the string form of one field.
/// </summary>
private void button1_Click(object sender, RoutedEventArgs e)
        {
            int k, n=-1;
            string s="";
            // Only this editor remaps n through tb3; every other branch uses the combo position as
            // it stands.
            if(tb1=="武将编辑")
            {
                // With no field chosen n is -1, and the search closes below.
                // Positions 0 and 1 mean the same column in every view, so only n above 1 is
                // remapped. A tb3 matching no case leaves n as picked.
                n = ((this.comboBox1.SelectedItem as find_Window.gridviewitem)?.num ?? -1);//条件
                //根据条件修正序号
                if(n>1 )
                switch (tb3)
                {
                    // Walks absolute columns 0 to 867 and counts n down once for each column this
                    // view shows; the column that brings n to -1 becomes the new n. Here all of
                    // columns 0 to 7 are shown, and a column k from 8 on is shown when dox[k-8,0]
                    // is over 299. E.g. with n=9, k=0..7 take n to 1, and if dox[0,0] and dox[1,0]
                    // are both over 299, k=8 takes it to 0 and k=9 to -1, so n becomes 9.
                    case "0X全局":
                        for(k=0;k<868;++k)
                        {
                            if (k < 8) n--;
                            else { if (welnolor.characts_window.dox[k - 8, 0] > 299) n--; }
                            if (n == -1) { n=k; break; }
                        }
                        break;
                    // Same countdown, but of the first eight columns only 0 and 1 are counted;
                    // e.g. n=3 with dox[0,0] and dox[1,0] both below 14: k=0 and k=1 leave n at 1,
                    // k=2..7 are skipped, k=8 gives 0 and k=9 gives -1, so n becomes 9.
                    case "1X基本":
                        for (k = 0; k < 868; ++k)
                        {
                            // In the 基本 views only columns 0 and 1 count among the first eight,
                            // as in the views below. The dox range is below 14 here, 100 to 113
                            // for 2X, and 200 to 213 for 3X.
                            if (k < 2) n--;
                            else if (k > 7) { if (welnolor.characts_window.dox[k - 8, 0] < 14) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                    // The remaining cases differ only in their dox band: 14 to 19 here, 20 to 26
                    // for 战法, 27 to 33 for 普攻, 34 to 41 for 状态, and the same five bands shifted by
                    // 100 for 2X and by 200 for 3X.
                    case "1X特攻":
                        for (k = 0; k < 868; ++k)
                        {
                            if (k < 2) n--;
                            else if(k > 7) { if (welnolor.characts_window.dox[k - 8, 0] > 13 && welnolor.characts_window.dox[k - 8, 0] < 20) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                    case "1X战法":
                        for (k = 0; k < 868; ++k)
                        {
                            if (k < 2) n--;
                            else if (k > 7) { if (welnolor.characts_window.dox[k - 8, 0] > 19 && welnolor.characts_window.dox[k - 8, 0] < 27) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                    case "1X普攻":
                        for (k = 0; k < 868; ++k)
                        {
                            if (k < 2) n--;
                            else if (k > 7) { if (welnolor.characts_window.dox[k - 8, 0] > 26 && welnolor.characts_window.dox[k - 8, 0] < 34) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                    case "1X状态":
                        for (k = 0; k < 868; ++k)
                        {
                            if (k < 2) n--;
                            else if (k > 7) { if (welnolor.characts_window.dox[k - 8, 0] > 33 && welnolor.characts_window.dox[k - 8, 0] < 42) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                    case "2X基本":
                        for (k = 0; k < 868; ++k)
                        {
                            if (k < 2) n--;
                            else if (k > 7) { if (welnolor.characts_window.dox[k - 8, 0] > 99 && welnolor.characts_window.dox[k - 8, 0] < 114) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                    case "2X特攻":
                        for (k = 0; k < 868; ++k)
                        {
                            if (k < 2) n--;
                            else if (k > 7) { if (welnolor.characts_window.dox[k - 8, 0] > 113 && welnolor.characts_window.dox[k - 8, 0] < 120) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                    case "2X战法":
                        for (k = 0; k < 868; ++k)
                        {
                            if (k < 2) n--;
                            else if (k > 7) { if (welnolor.characts_window.dox[k - 8, 0] > 119 && welnolor.characts_window.dox[k - 8, 0] < 127) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                    case "2X普攻":
                        for (k = 0; k < 868; ++k)
                        {
                            if (k < 2) n--;
                            else if (k > 7) { if (welnolor.characts_window.dox[k - 8, 0] > 126 && welnolor.characts_window.dox[k - 8, 0] < 134) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                    case "2X状态":
                        for (k = 0; k < 868; ++k)
                        {
                            if (k < 2) n--;
                            else if (k > 7) { if (welnolor.characts_window.dox[k - 8, 0] > 133 && welnolor.characts_window.dox[k - 8, 0] < 142) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                    case "3X基本":
                        for (k = 0; k < 868; ++k)
                        {
                            if (k < 2) n--;
                            else if (k > 7) { if (welnolor.characts_window.dox[k - 8, 0] > 199 && welnolor.characts_window.dox[k - 8, 0] < 214) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                    case "3X特攻":
                        for (k = 0; k < 868; ++k)
                        {
                            if (k < 2) n--;
                            else if (k > 7) { if (welnolor.characts_window.dox[k - 8, 0] > 213 && welnolor.characts_window.dox[k - 8, 0] < 220) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                    case "3X战法":
                        for (k = 0; k < 868; ++k)
                        {
                            if (k < 2) n--;
                            else if (k > 7) { if (welnolor.characts_window.dox[k - 8, 0] > 219 && welnolor.characts_window.dox[k - 8, 0] < 227) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                    case "3X普攻":
                        for (k = 0; k < 868; ++k)
                        {
                            if (k < 2) n--;
                            else if (k > 7) { if (welnolor.characts_window.dox[k - 8, 0] > 226 && welnolor.characts_window.dox[k - 8, 0] < 234) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                    case "3X状态":
                        for (k = 0; k < 868; ++k)
                        {
                            if (k < 2) n--;
                            else if (k > 7) { if (welnolor.characts_window.dox[k - 8, 0] > 233 && welnolor.characts_window.dox[k - 8, 0] < 242) n--; }
                            if (n == -1) { n = k; break; }
                        }
                        break;
                }
                // The empty-text test below matters because IndexOf with an empty string returns
                // 0, which would match every row.
                s = textBox1.Text;//查询内容
                // The early exit comes before SelectedItems.Clear, so no field, empty search text
                // or an empty list leaves the previous selection untouched.
                if (n == -1 || s=="" || List.HasItems == false) { Close(); return; }
                List.SelectedItems.Clear();//条目有效再清除其他条目
                int flag = 1;
                // Column choice by n: 0 is num, 1 is name, 2 to 5 are ability1 to ability4, 6 is
                // armys, 7 is abilitys, and from 8 on the row indexer is read at n-8. That is the
                // same offset the dox lookups above use with k-8, so a remapped n reads the column
                // that the dox row describes.
                foreach (welnolor.characts.charact a in List.Items)
                {
                    // Convert.ToString turns each field into text, so numbers are matched on their
                    // digits as a case-sensitive substring test; e.g. searching 12 matches num 112
                    // and 120 alike.
                    if (n == 0) k = Convert.ToString(a.num).IndexOf(s);
                    else if (n == 1) k = Convert.ToString(a.name).IndexOf(s);
                    else if (n == 2) k = Convert.ToString((a.ability1)).IndexOf(s);
                    else if (n == 3) k = Convert.ToString(a.ability2).IndexOf(s);
                    else if (n == 4) k = Convert.ToString(a.ability3).IndexOf(s);
                    else if (n == 5) k = Convert.ToString(a.ability4).IndexOf(s);
                    else if (n == 6) k = Convert.ToString(a.armys).IndexOf(s);
                    else if (n == 7) k = Convert.ToString(a.abilitys).IndexOf(s);
                    else k = Convert.ToString(a[n - 8]).IndexOf(s);
                    // Only -1 means no match; any other k, including 0 for a match at the very
                    // start, selects the row.
                    if (k == -1) continue;
                    List.SelectedItems.Add(a);
                    // flag lets only the first match in list order also be assigned as
                    // SelectedItem; later matches are only added to SelectedItems.
                    if (flag == 1)
                    {
                        flag = 0;
                        List.SelectedItem = a;
                    }
                }
            }
            else if (tb1 == "物品编辑")
            {
                // Items use no view remapping: 0 is num, 1 is name, and every later position reads
                // the indexer at n-2, so e.g. position 5 reads a[3].
                n = ((this.comboBox1.SelectedItem as find_Window.gridviewitem)?.num ?? -1);//编号
                s = textBox1.Text;//内容
                if (n == -1 || s == "" || List.HasItems==false) { Close(); return; }
                List.SelectedItems.Clear();
                int flag = 1;
                foreach (welnolor.items.item a in List.Items)
                {
                    if (n == 0) k = Convert.ToString(a.num).IndexOf(s);
                    else if (n == 1) k = Convert.ToString(a.name).IndexOf(s);
                    else k = Convert.ToString(a[n - 2]).IndexOf(s);
                    if (k == -1) continue;
                    List.SelectedItems.Add(a);
                    if (flag == 1)
                    {
                        flag = 0;
                        List.SelectedItem = a;
                    }
                }
            }
            else if (tb1 == "其他修改")
            {
                // Under 其他修改, tb2 picks the sub-table and its row type; a tb2 matching no case
                // searches nothing and falls through to Close.
                if (tb2 == "额外战法")
                {
                    n = ((this.comboBox1.SelectedItem as find_Window.gridviewitem)?.num ?? -1);//编号
                    s = textBox1.Text;//内容
                    if (n == -1 || s == "" || List.HasItems == false) { Close(); return; }
                    List.SelectedItems.Clear();
                    int flag = 1;
                    foreach (welnolor.abilitys.ability a in List.Items)
                    {
                        // This table has one fixed field, numadd at position 0, so the indexer
                        // starts at position 1: position 4 reads a[3].
                        if (n == 0) k = Convert.ToString(a.numadd).IndexOf(s);
                        else k = Convert.ToString(a[n - 1]).IndexOf(s);
                        if (k == -1) continue;
                        List.SelectedItems.Add(a);
                        if (flag == 1)
                        {
                            flag = 0;
                            List.SelectedItem = a;
                        }
                    }
                }
                else if (tb2 == "延时特技")
                {
                    n = ((this.comboBox1.SelectedItem as find_Window.gridviewitem)?.num ?? -1);//编号
                    s = textBox1.Text;//内容
                    if (n == -1 || s == "" || List.HasItems == false) { Close(); return; }
                    List.SelectedItems.Clear();
                    int flag = 1;
                    foreach (welnolor.lastskills.lastskill a in List.Items)
                    {
                        // Two fixed fields, num and name, so the indexer offset is 2, as for
                        // items.
                        if (n == 0) k = Convert.ToString(a.num).IndexOf(s);
                        else if (n == 1) k = Convert.ToString(a.name).IndexOf(s);
                        else k = Convert.ToString(a[n - 2]).IndexOf(s);
                        if (k == -1) continue;
                        List.SelectedItems.Add(a);
                        if (flag == 1)
                        {
                            flag = 0;
                            List.SelectedItem = a;
                        }
                    }
                }
                else if (tb2 == "习得特技")
                {
                    n = ((this.comboBox1.SelectedItem as find_Window.gridviewitem)?.num ?? -1);//编号
                    s = textBox1.Text;//内容
                    if (n == -1 || s == "" || List.HasItems == false) { Close(); return; }
                    List.SelectedItems.Clear();
                    int flag = 1;
                    foreach (welnolor.learnedskills.learnedskill a in List.Items)
                    {
                        // One fixed field, num, so the indexer offset is 1.
                        if (n == 0) k = Convert.ToString(a.num).IndexOf(s);
                        else k = Convert.ToString(a[n - 1]).IndexOf(s);
                        if (k == -1) continue;
                        List.SelectedItems.Add(a);
                        if (flag == 1)
                        {
                            flag = 0;
                            List.SelectedItem = a;
                        }
                    }
                }
                else if (tb2 == "习得战法")
                {
                    n = ((this.comboBox1.SelectedItem as find_Window.gridviewitem)?.num ?? -1);//编号
                    s = textBox1.Text;//内容
                    if (n == -1 || s == "" || List.HasItems == false) { Close(); return; }
                    List.SelectedItems.Clear();
                    int flag = 1;
                    foreach (welnolor.learnedabilitys.learnedability a in List.Items)
                    {
                        // Same layout as 习得特技: num at 0, then a[n-1].
                        if (n == 0) k = Convert.ToString(a.num).IndexOf(s);
                        else k = Convert.ToString(a[n - 1]).IndexOf(s);
                        if (k == -1) continue;
                        List.SelectedItems.Add(a);
                        if (flag == 1)
                        {
                            flag = 0;
                            List.SelectedItem = a;
                        }
                    }
                }
                else if (tb2 == "属性设置")
                {
                    n = ((this.comboBox1.SelectedItem as find_Window.gridviewitem)?.num ?? -1);//编号
                    s = textBox1.Text;//内容
                    if (n == -1 || s == "" || List.HasItems == false) { Close(); return; }
                    List.SelectedItems.Clear();
                    int flag = 1;
                    foreach (welnolor.attributes.attribute a in List.Items)
                    {
                        // num at 0, name at 1, then a[n-2]; 兵种属性 and 叠加设定 below share this layout.
                        if (n == 0) k = Convert.ToString(a.num).IndexOf(s);
                        else if (n == 1) k = Convert.ToString(a.name).IndexOf(s);
                        else k = Convert.ToString(a[n - 2]).IndexOf(s);
                        if (k == -1) continue;
                        List.SelectedItems.Add(a);
                        if (flag == 1)
                        {
                            flag = 0;
                            List.SelectedItem = a;
                        }
                    }
                }
                else if (tb2 == "兵种属性")
                {
                    n = ((this.comboBox1.SelectedItem as find_Window.gridviewitem)?.num ?? -1);//编号
                    s = textBox1.Text;//内容
                    if (n == -1 || s == "" || List.HasItems == false) { Close(); return; }
                    List.SelectedItems.Clear();
                    int flag = 1;
                    // Same offsets as 属性设置, but the rows are armyattributes.armyattribute.
                    foreach (welnolor.armyattributes.armyattribute a in List.Items)
                    {
                        if (n == 0) k = Convert.ToString(a.num).IndexOf(s);
                        else if (n == 1) k = Convert.ToString(a.name).IndexOf(s);
                        else k = Convert.ToString(a[n - 2]).IndexOf(s);
                        if (k == -1) continue;
                        List.SelectedItems.Add(a);
                        if (flag == 1)
                        {
                            flag = 0;
                            List.SelectedItem = a;
                        }
                    }
                }
                else if (tb2 == "城数影响")
                {
                    n = ((this.comboBox1.SelectedItem as find_Window.gridviewitem)?.num ?? -1);//编号
                    s = textBox1.Text;//内容
                    if (n == -1 || s == "" || List.HasItems == false) { Close(); return; }
                    List.SelectedItems.Clear();
                    int flag = 1;
                    // num at 0, then a[n-1]; e.g. position 1 reads a[0].
                    foreach (welnolor.citysnums.citysnum a in List.Items)
                    {
                        if (n == 0) k = Convert.ToString(a.num).IndexOf(s);
                        else k = Convert.ToString(a[n - 1]).IndexOf(s);
                        if (k == -1) continue;
                        List.SelectedItems.Add(a);
                        if (flag == 1)
                        {
                            flag = 0;
                            List.SelectedItem = a;
                        }
                    }
                }
                else if (tb2 == "叠加设定")
                {
                    n = ((this.comboBox1.SelectedItem as find_Window.gridviewitem)?.num ?? -1);//编号
                    s = textBox1.Text;//内容
                    if (n == -1 || s == "" || List.HasItems == false) { Close(); return; }
                    List.SelectedItems.Clear();
                    int flag = 1;
                    foreach (welnolor.compositions.composition a in List.Items)
                    {
                        // As in 属性设置: num, name, then the indexer at n-2.
                        if (n == 0) k = Convert.ToString(a.num).IndexOf(s);
                        else if (n == 1) k = Convert.ToString(a.name).IndexOf(s);
                        else k = Convert.ToString(a[n - 2]).IndexOf(s);
                        if (k == -1) continue;
                        List.SelectedItems.Add(a);
                        if (flag == 1)
                        {
                            flag = 0;
                            List.SelectedItem = a;
                        }
                    }
                }
            }
            // Reached after every completed search and whenever tb1 matches no branch; the early
            // exits call Close themselves and return before this point.
            Close();
        }
    }
}

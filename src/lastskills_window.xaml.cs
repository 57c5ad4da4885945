/*
 * Edits one record of doubles, nullable bools and strings plus a name, which are copied into the
 * nested dous, boos and strs holders when the window is built. Three slots each keep a field id in
 * dou[4], dou[6] or dou[8] and a value word in the next element. The dous indexer decodes that
 * word for display and encodes writes using the way and change codes of the slot's selected field.
 * It also exposes each word's low 16 bits as bool indices past the end of dou. changeskill
 * rebuilds a slot's panel when its field changes, text handlers filter and clamp input, and OK
 * sets flg before closing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Runtime.InteropServices;

namespace welnolor
{
	/// <summary>
	/// lastskills_window.xaml 的交互逻辑
	/// </summary>
	public partial class lastskills_window : Window
	{
		/// <summary>
		/// Fills the holders, builds every option list, then wires the controls. The slot combos
		/// are registered in cmbboxs before changeskill runs. That order matters because the
		/// bindings in the built panels go through the dous indexer, which reads cmbboxs to decode
		/// each slot's value.
		/// </summary>
		public lastskills_window(double[] doui, Nullable<bool>[] booi, string[] stri, string namei)
		{
			// The inputs are copied element by element, so later edits land only in doubles, bools
			// and strings. CopyTo throws if an input array is longer than its holder, and
			// string.Copy throws on a null name.
			doui.CopyTo(doubles.dou, 0);
			booi.CopyTo(bools.boo, 0);
			stri.CopyTo(strings.str, 0);
			strings.names = string.Copy(namei);

			// One entry per name in skillname. Row i of skillset supplies offs, way, change, min
			// and max in that order, so skillset needs at least as many rows as skillname has
			// names.
			for(int i = 0; i < skillname.Length; i++)
			{
				wskills.Add(new gridviewskillitem(i, skillset[i, 0], skillname[i], skillset[i,1], skillset[i,2], skillset[i,3], skillset[i,4]));
			}

			for (int i = 0; i < attackhp.Length; i++)
			{
				// Each option's num is its position in the source array, and that position is the
				// code the indexer stores, so the array order is the value mapping. The third
				// argument goes into the item's set property.
				atthp.Add(new gridviewskillwayitem(i, attackhp[i],39));
			}

			// The options for offs 78 come from abilitysname on MainWindow.mw.
			for (int i = 0; i < MainWindow.mw.abilitysname.Length; i++)
			{
				abili.Add(new gridviewskillwayitem(i, MainWindow.mw.abilitysname[i],53));
			}

			for (int i = 0; i < lastskills.arms.Length; i++)
			{
				armys.Add(new gridviewskillwayitem(i, lastskills.arms[i], 13));
			}

			for (int i = 0; i < lastskills.syss.Length; i++)
			{
				syss0.Add(new gridviewskillwayitem(i, lastskills.syss[i], 14));
			}

			// The four attribute lists hold the same names but are separate objects, one each for
			// offs 55, 57, 59 and 61, so each of those panels' combos gets its own list.
			for (int i = 0; i < lastskills.attributes.Length; i++)
			{
				attri0.Add(new gridviewskillwayitem(i, lastskills.attributes[i], 40));
			}

			for (int i = 0; i < lastskills.attributes.Length; i++)
			{
				attri1.Add(new gridviewskillwayitem(i, lastskills.attributes[i], 42));
			}

			for (int i = 0; i < lastskills.attributes.Length; i++)
			{
				attri2.Add(new gridviewskillwayitem(i, lastskills.attributes[i], 44));
			}

			for (int i = 0; i < lastskills.attributes.Length; i++)
			{
				attri3.Add(new gridviewskillwayitem(i, lastskills.attributes[i], 46));
			}

			for (int i = 0; i < lastskills.attaract.Length; i++)
			{
				attac.Add(new gridviewskillwayitem(i, lastskills.attaract[i], 22));
			}

			InitializeComponent();
			
			// Controls that changeskill adds to StackPanel1, 3 and 5 inherit doubles as their
			// context, so their "[n]" binding paths go through the dous indexer rather than the
			// raw array.
			wrapPanel1.DataContext = doubles;
			wrapPanel0.DataContext = strings;
			StackPanel1.DataContext = doubles;
			StackPanel3.DataContext = doubles;
			StackPanel5.DataContext = doubles;


			// The name box uses the shared static width filter, and its two-way binding path names
			// matches the property on strs.
			nam.TextChanged += textBox_str_TextChanged;
			nam.ToolTip = "最多10个半角字符";
			Binding bd2=new Binding("names");
			bd2.Mode=BindingMode.TwoWay;
			nam.SetBinding(TextBox.TextProperty,bd2);
			


			dou4.ItemsSource = wskills;

			// Selects the entry whose offs equals the field id stored for slot 0. If none matches,
			// for example when dou[4] holds an id that no skillset row has, the first entry (offs
			// 0) is chosen and its panel stays empty.
			foreach (var it in wskills)
			{
				if (it.offs == doubles.dou[4])
					this.dou4.SelectedItem = it;
			}
			if (this.dou4.SelectedItem == null)
				this.dou4.SelectedItem = this.wskills[0];

			// All three slot combos share wskills as their ItemsSource, and each keeps its own
			// selection.
			dou6.ItemsSource = wskills;

			foreach (var it in wskills)
			{
				if (it.offs == doubles.dou[6])
					this.dou6.SelectedItem = it;
			}
			if (this.dou6.SelectedItem == null)
				this.dou6.SelectedItem = this.wskills[0];

			dou8.ItemsSource = wskills;

			foreach (var it in wskills)
			{
				if (it.offs == doubles.dou[8])
					this.dou8.SelectedItem = it;
			}
			if (this.dou8.SelectedItem == null)
				this.dou8.SelectedItem = this.wskills[0];

			// Order matters here. cmbboxs[i] must be the combo for slot i, in line with
			// skilldounum[i] and the panel order in skill_SelectionChanged, because the indexer
			// decodes dou[skilldounum[i] + 1] with cmbboxs[i]'s selected field.
			this.doubles.cmbboxs.Add(this.dou4);
			this.doubles.cmbboxs.Add(this.dou6);
			this.doubles.cmbboxs.Add(this.dou8);
			
			// Builds each slot's detail panel now that the selections and cmbboxs are in place.
			changeskill(dou4, StackPanel1, 0);
			changeskill(dou6, StackPanel3, 1);
			changeskill(dou8, StackPanel5, 2);

			// Paths "[0]" to "[3]" address dou[0] to dou[3]. Those indices are not 5, 7 or 9, so
			// the indexer passes them through without decoding.
			Binding bd4 = new Binding("[0]");
			bd4.Mode = BindingMode.TwoWay;
			this.dou0.SetBinding(TextBox.TextProperty, bd4);

			Binding bd5 = new Binding("[1]");
			bd5.Mode = BindingMode.TwoWay;
			this.dou1.SetBinding(TextBox.TextProperty, bd5);

			Binding bd6 = new Binding("[2]");
			bd6.Mode = BindingMode.TwoWay;
			this.dou2.SetBinding(TextBox.TextProperty, bd6);

			Binding bd7 = new Binding("[3]");
			bd7.Mode = BindingMode.TwoWay;
			this.dou3.SetBinding(TextBox.TextProperty, bd7);

			// A box's position in txtboxs selects the row of limit used both for its tooltip and
			// for the clamp in textBox_dou_TextChanged, so dou0 to dou3 must be added in this
			// order.
			txtboxs.Add(dou0);
			txtboxs.Add(dou1);
			txtboxs.Add(dou2);
			txtboxs.Add(dou3);
			for (int i = 0; i < txtboxs.Count; i++)
			{
				txtboxs[i].ToolTip = Convert.ToString(limit[i, 0]) + "—" + Convert.ToString(limit[i, 1]);
				txtboxs[i].TextChanged += textBox_dou_TextChanged;
			}

			// initflg turns true only after all bindings and handlers are in place.
			initflg = true;
		}

		

		/// <summary>
		/// Rebuilds panel sp for slot num (0 to 2) from the field chosen in cb. Enumerated fields
		/// get a combo whose starting item has num equal to the decoded value
		/// doubles[skilldounum[num] + 1]. Flag fields get checkboxes bound to bit indices
		/// dou.Length + num * 16 + k, which the indexer maps to bit k of that slot's value word.
		/// Other fields get a number box. Controls are recreated on every call, so the values live
		/// only in doubles.
		/// </summary>
		public void changeskill(ComboBox cb,StackPanel sp,int num)
		{
			// Old controls are removed first. With no selection the panel stays empty.
			sp.Children.Clear();
			if (cb.SelectedItem == null)
				return;
			gridviewskillitem gs = (gridviewskillitem)cb.SelectedItem;

			switch(gs.offs)
			{
				// Offs 54 uses change code 101, so its combo reads and writes bits 4 and 5 of the
				// value word. Its checkboxes use bits 2, 3, 6 and 7, which the 101 setter keeps
				// intact. Example: a word of 0x0C (bits 2 and 3 set) with level 2 chosen is stored
				// as (2 << 4) | 0x0C = 0x2C.
				case 54:
					TextBlock tb5 = new TextBlock();
					tb5.VerticalAlignment = System.Windows.VerticalAlignment.Center;
					tb5.Text = "直接攻击体力";
					sp.Children.Add(tb5);
					ComboBox comb5 = new ComboBox();
					comb5.Height = 20;
					comb5.Width = 80;
					comb5.DisplayMemberPath = "name";
					comb5.ItemsSource = atthp;
					foreach (var it in atthp)
					{
						// The indexer returns an object, so the value is converted to double
						// before it is compared with the integer num.
						if(it.num==Convert.ToDouble(doubles[skilldounum[num] + 1]))
							comb5.SelectedItem=it;
					}
					comb5.SelectionChanged += skill_SelectionChanged;
					sp.Children.Add(comb5);

					CheckBox chb5 = new CheckBox();
					chb5.Height = 16;
					chb5.Content = "致伤无效";
					// For slot num = 1, this path is dou.Length + 18, which the indexer maps to
					// bit 2 of dou[7].
					Binding chb5bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 2) + "]");
					chb5bd.Mode = BindingMode.TwoWay;
					chb5.SetBinding(CheckBox.IsCheckedProperty, chb5bd);
					sp.Children.Add(chb5);
					CheckBox chb6 = new CheckBox();
					chb6.Height = 16;
					chb6.Content = "捕缚无效";
					Binding chb6bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 3) + "]");
					chb6bd.Mode = BindingMode.TwoWay;
					chb6.SetBinding(CheckBox.IsCheckedProperty, chb6bd);
					sp.Children.Add(chb6);
					CheckBox chb7 = new CheckBox();
					chb7.Height = 16;
					chb7.Content = "体力下降无效";
					Binding chb7bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 6) + "]");
					chb7bd.Mode = BindingMode.TwoWay;
					chb7.SetBinding(CheckBox.IsCheckedProperty, chb7bd);
					sp.Children.Add(chb7);
					CheckBox chb8 = new CheckBox();
					chb8.Height = 16;
					chb8.Content = "自动归阵";
					Binding chb8bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 7) + "]");
					chb8bd.Mode = BindingMode.TwoWay;
					chb8.SetBinding(CheckBox.IsCheckedProperty, chb8bd);
					sp.Children.Add(chb8);
					break;
				// Offs 55, 57, 59 and 61 all use change code 28. The shown value is the low two
				// bits of the word, and a write stores the chosen code plus 128.
				case 55:

					TextBlock tb0 = new TextBlock();
					tb0.VerticalAlignment = System.Windows.VerticalAlignment.Center;
					tb0.Text = "特攻教师属性";
					sp.Children.Add(tb0);
					ComboBox comb0 = new ComboBox();
					comb0.Height = 20;
					comb0.Width = 80;
					comb0.DisplayMemberPath = "name";
					comb0.ItemsSource = attri0;
					foreach (var it in attri0)
					{
						if (it.num == Convert.ToDouble(doubles[skilldounum[num] + 1]))
							comb0.SelectedItem = it;
					}
					comb0.SelectionChanged += skill_SelectionChanged;
					sp.Children.Add(comb0);

					break;
				case 57:

					TextBlock tb1 = new TextBlock();
					tb1.VerticalAlignment = System.Windows.VerticalAlignment.Center;
					tb1.Text = "普攻教师属性";
					sp.Children.Add(tb1);
					ComboBox comb1 = new ComboBox();
					comb1.Height = 20;
					comb1.Width = 80;
					comb1.DisplayMemberPath = "name";
					comb1.ItemsSource = attri1;
					foreach (var it in attri1)
					{
						if (it.num == Convert.ToDouble(doubles[skilldounum[num] + 1]))
							comb1.SelectedItem = it;
					}
					comb1.SelectionChanged += skill_SelectionChanged;
					sp.Children.Add(comb1);

					break;
				case 59:

					TextBlock tb2 = new TextBlock();
					tb2.VerticalAlignment = System.Windows.VerticalAlignment.Center;
					tb2.Text = "战法教师属性";
					sp.Children.Add(tb2);
					ComboBox comb2 = new ComboBox();
					comb2.Height = 20;
					comb2.Width = 80;
					comb2.DisplayMemberPath = "name";
					comb2.ItemsSource = attri2;
					foreach (var it in attri2)
					{
						if (it.num == Convert.ToDouble(doubles[skilldounum[num] + 1]))
							comb2.SelectedItem = it;
					}
					comb2.SelectionChanged += skill_SelectionChanged;
					sp.Children.Add(comb2);

					break;
				case 61:

					TextBlock tb3 = new TextBlock();
					tb3.VerticalAlignment = System.Windows.VerticalAlignment.Center;
					tb3.Text = "异常教师属性";
					sp.Children.Add(tb3);
					ComboBox comb3 = new ComboBox();
					comb3.Height = 20;
					comb3.Width = 80;
					comb3.DisplayMemberPath = "name";
					comb3.ItemsSource = attri3;
					foreach (var it in attri3)
					{
						if (it.num == Convert.ToDouble(doubles[skilldounum[num] + 1]))
							comb3.SelectedItem = it;
					}
					comb3.SelectionChanged += skill_SelectionChanged;
					sp.Children.Add(comb3);

					break;
				// Offs 78 uses change code 100. The combo holds the low 10 bits of the word, and
				// the setter keeps bits 10 to 15, which is where these checkboxes live (bits 10,
				// 11 and 12).
				case 78:

					TextBlock tb6 = new TextBlock();
					tb6.VerticalAlignment = System.Windows.VerticalAlignment.Center;
					tb6.Text = "自动战法";
					sp.Children.Add(tb6);
					ComboBox comb6 = new ComboBox();
					comb6.Height = 20;
					comb6.Width = 80;
					comb6.DisplayMemberPath = "name";
					comb6.ItemsSource = abili;
					foreach (var it in abili)
					{
						if (it.num == Convert.ToDouble(doubles[skilldounum[num] + 1]))
							comb6.SelectedItem = it;
					}
					comb6.SelectionChanged +=skill_SelectionChanged;
					sp.Children.Add(comb6);

					CheckBox chb30 = new CheckBox();
					chb30.Height = 16;
					chb30.Content = "有战法图";
					Binding chb30bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 10) + "]");
					chb30bd.Mode = BindingMode.TwoWay;
					chb30.SetBinding(CheckBox.IsCheckedProperty, chb30bd);
					sp.Children.Add(chb30);
					CheckBox chb31 = new CheckBox();
					chb31.Height = 16;
					chb31.Content = "有信息条";
					Binding chb31bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 11) + "]");
					chb31bd.Mode = BindingMode.TwoWay;
					chb31.SetBinding(CheckBox.IsCheckedProperty, chb31bd);
					sp.Children.Add(chb31);
					CheckBox chb32 = new CheckBox();
					chb32.Height = 16;
					chb32.Content = "敌人发动";
					Binding chb32bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 12) + "]");
					chb32bd.Mode = BindingMode.TwoWay;
					chb32.SetBinding(CheckBox.IsCheckedProperty, chb32bd);
					sp.Children.Add(chb32);
					break;

				// Offs 115 keeps five flags in bits 0 to 4, which matches its 0 to 31 range. Its
				// change code 0 leaves the word unscaled.
				case 115://规则变化
					CheckBox chbc = new CheckBox();
					chbc.Height = 16;
					chbc.Content = "原战法";
					Binding chbcbd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16) + "]");
					chbcbd.Mode = BindingMode.TwoWay;
					chbc.SetBinding(CheckBox.IsCheckedProperty, chbcbd);
					sp.Children.Add(chbc);
					CheckBox chbc1 = new CheckBox();
					chbc1.Height = 16;
					chbc1.Content = "连锁1";
					Binding chbc1bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 1) + "]");
					chbc1bd.Mode = BindingMode.TwoWay;
					chbc1.SetBinding(CheckBox.IsCheckedProperty, chbc1bd);
					sp.Children.Add(chbc1);
					CheckBox chbc2 = new CheckBox();
					chbc2.Height = 16;
					chbc2.Content = "连锁2";
					Binding chbc2bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 2) + "]");
					chbc2bd.Mode = BindingMode.TwoWay;
					chbc2.SetBinding(CheckBox.IsCheckedProperty, chbc2bd);
					sp.Children.Add(chbc2);
					CheckBox chbc3 = new CheckBox();
					chbc3.Height = 16;
					chbc3.Content = "连锁3";
					Binding chbc3bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 3) + "]");
					chbc3bd.Mode = BindingMode.TwoWay;
					chbc3.SetBinding(CheckBox.IsCheckedProperty, chbc3bd);
					sp.Children.Add(chbc3);
					CheckBox chbc4 = new CheckBox();
					chbc4.Height = 16;
					chbc4.Content = "自动战法";
					Binding chbc4bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 4) + "]");
					chbc4bd.Mode = BindingMode.TwoWay;
					chbc4.SetBinding(CheckBox.IsCheckedProperty, chbc4bd);
					sp.Children.Add(chbc4);
					break;
				// Offs 122 to 127 each expose bits 0 to 7 of the word. Each checkbox is labelled
				// with its bit number and a name from lastskillsname, taken in blocks of eight:
				// offs 124 uses names 16 to 23.
				case 122:
				case 123:
				case 124:
				case 125:
				case 126:
				case 127:
					// These reuse the locals declared under case 115. Switch sections in C# share
					// one scope, so the variables only need new assignments here.
					chbc = new CheckBox();
					chbc.Height = 16;
					chbc.Content = Convert.ToString(0)+"_"+MainWindow.mw.lastskillsname[(gs.offs - 122) * 8];
					chbcbd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16) + "]");
					chbcbd.Mode = BindingMode.TwoWay;
					chbc.SetBinding(CheckBox.IsCheckedProperty, chbcbd);
					sp.Children.Add(chbc);
					chbc1 = new CheckBox();
					chbc1.Height = 16;
					chbc1.Content = Convert.ToString(1) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8+1];
					chbc1bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 1) + "]");
					chbc1bd.Mode = BindingMode.TwoWay;
					chbc1.SetBinding(CheckBox.IsCheckedProperty, chbc1bd);
					sp.Children.Add(chbc1);
					chbc2 = new CheckBox();
					chbc2.Height = 16;
					chbc2.Content = Convert.ToString(2) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 2];
					chbc2bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 2) + "]");
					chbc2bd.Mode = BindingMode.TwoWay;
					chbc2.SetBinding(CheckBox.IsCheckedProperty, chbc2bd);
					sp.Children.Add(chbc2);
					chbc3 = new CheckBox();
					chbc3.Height = 16;
					chbc3.Content = Convert.ToString(3) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 3];
					chbc3bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 3) + "]");
					chbc3bd.Mode = BindingMode.TwoWay;
					chbc3.SetBinding(CheckBox.IsCheckedProperty, chbc3bd);
					sp.Children.Add(chbc3);
					chbc4 = new CheckBox();
					chbc4.Height = 16;
					chbc4.Content = Convert.ToString(4) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 4];
					chbc4bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 4) + "]");
					chbc4bd.Mode = BindingMode.TwoWay;
					chbc4.SetBinding(CheckBox.IsCheckedProperty, chbc4bd);
					sp.Children.Add(chbc4);
					CheckBox chbc5 = new CheckBox();
					chbc5.Height = 16;
					chbc5.Content = Convert.ToString(5) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 5];
					Binding chbc5bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 5) + "]");
					chbc5bd.Mode = BindingMode.TwoWay;
					chbc5.SetBinding(CheckBox.IsCheckedProperty, chbc5bd);
					sp.Children.Add(chbc5);
					chbc = new CheckBox();
					chbc.Height = 16;
					chbc.Content = Convert.ToString(6) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 6];
					chbcbd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 6) + "]");
					chbcbd.Mode = BindingMode.TwoWay;
					chbc.SetBinding(CheckBox.IsCheckedProperty, chbcbd);
					sp.Children.Add(chbc);
					chbc1 = new CheckBox();
					chbc1.Height = 16;
					chbc1.Content = Convert.ToString(7) + "_" + MainWindow.mw.lastskillsname[(gs.offs - 122) * 8 + 7];
					chbc1bd = new Binding("[" + Convert.ToString(doubles.dou.Length + num * 16 + 7) + "]");
					chbc1bd.Mode = BindingMode.TwoWay;
					chbc1.SetBinding(CheckBox.IsCheckedProperty, chbc1bd);
					sp.Children.Add(chbc1);
					break;

				// Offs 28, 29 and 37 use change codes 23, 24 and 25. These mask the value to 5, 2
				// and 3 bits, cap it at 17, 2 and 7, and add 128 on write. For example, choosing
				// option 5 for offs 28 stores 133, which reads back as 133 & 31 = 5.
				case 28:

					TextBlock tb7 = new TextBlock();
					tb7.VerticalAlignment = System.Windows.VerticalAlignment.Center;
					tb7.Text = "强制兵种";
					sp.Children.Add(tb7);
					ComboBox comb7 = new ComboBox();
					comb7.Height = 20;
					comb7.Width = 80;
					comb7.DisplayMemberPath = "name";
					comb7.ItemsSource = armys;
					foreach (var it in armys)
					{
						if (it.num == Convert.ToDouble(doubles[skilldounum[num] + 1]))
							comb7.SelectedItem = it;
					}
					comb7.SelectionChanged += skill_SelectionChanged;
					sp.Children.Add(comb7);

					break;
				case 29:

					TextBlock tb8 = new TextBlock();
					tb8.VerticalAlignment = System.Windows.VerticalAlignment.Center;
					tb8.Text = "强制系统";
					sp.Children.Add(tb8);
					ComboBox comb8 = new ComboBox();
					comb8.Height = 20;
					comb8.Width = 80;
					comb8.DisplayMemberPath = "name";
					comb8.ItemsSource = syss0;
					foreach (var it in syss0)
					{
						if (it.num == Convert.ToDouble(doubles[skilldounum[num] + 1]))
							comb8.SelectedItem = it;
					}
					comb8.SelectionChanged += skill_SelectionChanged;
					sp.Children.Add(comb8);
					break;
				case 37:

					TextBlock tb9 = new TextBlock();
					tb9.VerticalAlignment = System.Windows.VerticalAlignment.Center;
					tb9.Text = "强制特攻";
					sp.Children.Add(tb9);
					ComboBox comb9 = new ComboBox();
					comb9.Height = 20;
					comb9.Width = 80;
					comb9.DisplayMemberPath = "name";
					comb9.ItemsSource = attac;
					foreach (var it in attac)
					{
						if (it.num == Convert.ToDouble(doubles[skilldounum[num] + 1]))
							comb9.SelectedItem = it;
					}
					comb9.SelectionChanged += skill_SelectionChanged;
					sp.Children.Add(comb9);
					break;
				// Every other nonzero field gets a free number box bound to its decoded value.
				// Offs 0, the first entry, gets nothing.
				default:

					if (gs.offs != 0)
					{
						TextBlock tb0a = new TextBlock();
						tb0a.VerticalAlignment = System.Windows.VerticalAlignment.Center;
						tb0a.Text = "修改值";
						sp.Children.Add(tb0a);
						TextBox txb0a = new TextBox();
						txb0a.Width = 80;
						// Keys are screened before the text changes, and the slot's TextChanged
						// handler then clamps the text to this field's min and max.
						txb0a.KeyDown += textBox_dou_KeyDown;
						txb0a.Height = 20;
						// TextBox.Text updates its source when focus leaves by default, so the
						// indexer receives text that has already been filtered and clamped.
						Binding bd0a = new Binding("[" + Convert.ToString(skilldounum[num] + 1) + "]");
						bd0a.Mode = BindingMode.TwoWay;
						txb0a.SetBinding(TextBox.TextProperty, bd0a);
						// Each slot gets its own handler because each handler reads the field's
						// range from its own cmbboxs entry.
						if (num == 1)
							txb0a.TextChanged += skill1_TextChanged;
						else if (num == 2)
							txb0a.TextChanged += skill2_TextChanged;
						else
							txb0a.TextChanged += skill0_TextChanged;
						txb0a.ToolTip = Convert.ToString(gs.min) + "—" + Convert.ToString(gs.max);
						sp.Children.Add(txb0a);
					}
					break;
			}

		}

		/// <summary>
		/// Handles the combos built by changeskill. The slot is found from the combo's parent
		/// panel, or from the combo being a slot combo itself. The chosen num is then written
		/// through the indexer so it is encoded for that slot's field. Example: num 2 picked in a
		/// combo inside StackPanel3 sets doubles[7] = 2, which for offs 54 lands in bits 4 and 5 of
		/// dou[7].
		/// </summary>
		private void skill_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ComboBox comboBox = sender as ComboBox;
			if (comboBox.SelectedItem != null)
			{
				gridviewskillwayitem gi = (gridviewskillwayitem)comboBox.SelectedItem;
				// panels[i] must line up with cmbboxs[i] and skilldounum[i].
				StackPanel[] panels = new StackPanel[] { StackPanel1, StackPanel3, StackPanel5 };

				for (int i = 0; i < doubles.cmbboxs.Count; i++)
				{
					if (comboBox.Equals(doubles.cmbboxs[i]) || comboBox.Parent == panels[i])
					{
						doubles[skilldounum[i] + 1] = Convert.ToDouble(gi.num);
					}
				}
			}

		}

		/// <summary>
		/// On a new field for slot 0, the value word dou[5] is cleared before the new id is stored
		/// and the panel is rebuilt. This makes the new controls start at 0 instead of
		/// reinterpreting the old field's encoding. Writing dou directly bypasses the indexer, so
		/// no encoding is applied. Choosing the field that is already stored changes nothing.
		/// </summary>
		private void skill0_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (dou4.SelectedItem != null)
			{
				gridviewskillitem gi = (gridviewskillitem)dou4.SelectedItem;
				if (!(doubles.dou[4] == gi.offs))
				{
					doubles.dou[5] = 0;
					doubles.dou[4] = gi.offs;
					changeskill(dou4, StackPanel1, 0);
				}
			}
		}

		/// <summary>
		/// Same as skill0_SelectionChanged, but for slot 1: the id is in dou[6], the value in
		/// dou[7], and the panel is StackPanel3.
		/// </summary>
		private void skill1_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (dou6.SelectedItem != null)
			{
				gridviewskillitem gi = (gridviewskillitem)dou6.SelectedItem;
				if (!(doubles.dou[6] == gi.offs))
				{
					doubles.dou[7] = 0;
					doubles.dou[6] = gi.offs;
					changeskill(dou6, StackPanel3, 1);
				}
			}
		}

		/// <summary>
		/// Same as skill0_SelectionChanged, but for slot 2: the id is in dou[8], the value in
		/// dou[9], and the panel is StackPanel5.
		/// </summary>
		private void skill2_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (dou8.SelectedItem != null)
			{
				gridviewskillitem gi = (gridviewskillitem)dou8.SelectedItem;
				if (!(doubles.dou[8] == gi.offs))
				{
					doubles.dou[9] = 0;
					doubles.dou[8] = gi.offs;
					changeskill(dou8, StackPanel5, 2);
				}
			}
		}

		/// <summary>
		/// Filters the slot 0 number box to a signed decimal, then clamps it to the range of the
		/// field selected in cmbboxs[0]. A '-' is kept only as the first character, a single '.'
		/// only after a kept character, and digits always. Everything else is dropped. So "1a2.3.4"
		/// becomes "12.34", ".5" becomes "5", and "--3" becomes "-3".
		/// </summary>
		private void skill0_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (!chtxtflg)
			{
				TextBox txt = sender as TextBox;
				gridviewskillitem gs = (gridviewskillitem)doubles.cmbboxs[0].SelectedItem;
				char[] nums = txt.Text.ToCharArray();
				char[] nums2 = new char[nums.Length];
				int num = 0;
				bool dot = false;
				for (int i = 0; i < nums.Length; i++)
				{
					if (nums[i] == '-' && i == 0)
					{
						nums2[num] = nums[i];
						num++;
					}
					else if (nums[i] == '.' && num != 0 && !dot)
					{
						nums2[num] = nums[i];
						dot = true;
						num++;
					}
					else if (nums[i] >= '0' && nums[i] <= '9')
					{
						nums2[num] = nums[i];
						num++;
					}
				}
				nums = new char[num];
				for (int i = 0; i < num; i++)
				{
					nums[i] = nums2[i];
				}
				// chtxtflg is set before Text is written so the TextChanged raised by this write
				// returns at once. The clamp writes below are covered by the same flag.
				chtxtflg = true;
				txt.Text = new string(nums);
				// Partial input such as "", "-" or "-." cannot be parsed, so it is left unclamped
				// until more is typed. Example: for a field with range -300 to 300, a typed "450"
				// becomes "300".
				if (txt.Text != "" && txt.Text != "-" && txt.Text != "-.")
				{
					int min = gs.min;
					int max = gs.max;
					if (Convert.ToDouble(txt.Text) > max)
					{
						txt.Text = Convert.ToString(max);
					}
					if (Convert.ToDouble(txt.Text) < min)
					{
						txt.Text = Convert.ToString(min);
					}
				}
				chtxtflg = false;
			}

		}

		/// <summary>
		/// Same as skill0_TextChanged, but for slot 1, with the range read from cmbboxs[1].
		/// </summary>
		private void skill1_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (!chtxtflg)
			{
				TextBox txt = sender as TextBox;
				gridviewskillitem gs = (gridviewskillitem)doubles.cmbboxs[1].SelectedItem;
				char[] nums = txt.Text.ToCharArray();
				char[] nums2 = new char[nums.Length];
				int num = 0;
				bool dot = false;
				for (int i = 0; i < nums.Length; i++)
				{
					if (nums[i] == '-' && i == 0)
					{
						nums2[num] = nums[i];
						num++;
					}
					else if (nums[i] == '.' && num != 0 && !dot)
					{
						nums2[num] = nums[i];
						dot = true;
						num++;
					}
					else if (nums[i] >= '0' && nums[i] <= '9')
					{
						nums2[num] = nums[i];
						num++;
					}
				}
				nums = new char[num];
				for (int i = 0; i < num; i++)
				{
					nums[i] = nums2[i];
				}
				chtxtflg = true;
				txt.Text = new string(nums);
				if (txt.Text != "" && txt.Text != "-" && txt.Text != "-.")
				{
					int min = gs.min;
					int max = gs.max;
					if (Convert.ToDouble(txt.Text) > max)
					{
						txt.Text = Convert.ToString(max);
					}
					if (Convert.ToDouble(txt.Text) < min)
					{
						txt.Text = Convert.ToString(min);
					}
				}
				chtxtflg = false;
			}
		}

		/// <summary>
		/// Same as skill0_TextChanged, but for slot 2, with the range read from cmbboxs[2].
		/// </summary>
		private void skill2_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (!chtxtflg)
			{
				TextBox txt = sender as TextBox;
				gridviewskillitem gs = (gridviewskillitem)doubles.cmbboxs[2].SelectedItem;
				char[] nums = txt.Text.ToCharArray();
				char[] nums2 = new char[nums.Length];
				int num = 0;
				bool dot = false;
				for (int i = 0; i < nums.Length; i++)
				{
					if (nums[i] == '-' && i == 0)
					{
						nums2[num] = nums[i];
						num++;
					}
					else if (nums[i] == '.' && num != 0 && !dot)
					{
						nums2[num] = nums[i];
						dot = true;
						num++;
					}
					else if (nums[i] >= '0' && nums[i] <= '9')
					{
						nums2[num] = nums[i];
						num++;
					}
				}
				nums = new char[num];
				for (int i = 0; i < num; i++)
				{
					nums[i] = nums2[i];
				}
				chtxtflg = true;
				txt.Text = new string(nums);
				if (txt.Text != "" && txt.Text != "-" && txt.Text != "-.")
				{
					int min = gs.min;
					int max = gs.max;
					if (Convert.ToDouble(txt.Text) > max)
					{
						txt.Text = Convert.ToString(max);
					}
					if (Convert.ToDouble(txt.Text) < min)
					{
						txt.Text = Convert.ToString(min);
					}
				}
				chtxtflg = false;
			}

		}

		/// <summary>
		/// Limits the name to 10 width units: characters above 255 count as 2, the others as 1. The
		/// text from the caret rightwards is measured first, then the text from the start up to the
		/// caret. What doesn't fit is dropped from just before the caret, which is the text that
		/// was just typed. attributes_window filters its name box with it too.
		/// </summary>
		public static void textBox_str_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (!chnamflg)
			{
				TextBox txt = sender as TextBox;
				int index = txt.SelectionStart;
				int maxmojis = 10;//最大10个半角字符

				char[] txbox = txt.Text.ToCharArray();
				int dmojis = 0;//目前宽度
				int ms = 0;//显示错误指示字符
				int i = 0;
				int length = 0;

				// Each character either fits under the limit, fills it exactly, or would overflow.
				// If it fills the limit exactly, it is kept, i moves past it, and ms marks the
				// limit as reached. If it would overflow, it is not kept. Either way, i ends at
				// the first character not kept.
				for (i = index; i < txbox.Length; i++)//先看右边
				{
					if (txbox[i] > 255)
					{
						if (dmojis + 2 < maxmojis)
							dmojis += 2;
						else if (dmojis + 2 == maxmojis)
						{
							dmojis = maxmojis;
							i++;
							ms = 1;
							break;
						}
						else
						{
							ms = 1;
							break;
						}
					}
					else
					{
						if (dmojis + 1 < maxmojis)
							dmojis += 1;
						else if (dmojis + 1 == maxmojis)
						{
							dmojis = maxmojis;
							i++;
							ms = 1;
							break;
						}
						else
						{
							ms = 1;
							break;
						}
					}
				}
				// length counts the characters kept from the caret rightwards.
				length = i - index;

				i = 0;
				// The left side is scanned only if the right side left room. Otherwise i stays 0,
				// and all text before the caret is dropped.
				if (ms == 0)//若右边有容纳空间
				{
					// Example: for "abcdefghijk" with the caret at 11, there is nothing to the
					// right, and 'j' brings the width to 10, so i ends at 10 and 'k' is dropped.
					// With five characters above 255 (width 10) and "a" typed after them, the
					// fifth wide character reaches 10 and "a" is dropped.
					for (i = 0; i < index; i++)//看左边
					{
						if (txbox[i] > 255)
						{
							if (dmojis + 2 < maxmojis)
								dmojis += 2;
							else if (dmojis + 2 == maxmojis)
							{
								dmojis = maxmojis;
								i++;
								ms = 1;
								break;
							}
							else
							{
								ms = 1;
								break;
							}
						}
						else
						{
							if (dmojis + 1 < maxmojis)
								dmojis += 1;
							else if (dmojis + 1 == maxmojis)
							{
								dmojis = maxmojis;
								i++;
								ms = 1;
								break;
							}
							else
							{
								ms = 1;
								break;
							}
						}
					}
				}
				// ms is also set when the width is exactly 10, so a name that exactly fills the
				// limit is rewritten too, with its text unchanged.
				if (ms == 0)
					return;

				// The new text is the first i characters before the caret, followed by the length
				// characters starting at the caret.
				char[] txboxes = new char[length + i];
				int j = 0;
				for (j = 0; j < i; j++)
				{
					txboxes[j] = txbox[j];
				}
				for (j = 0; j < length; j++)
				{
					txboxes[j + i] = txbox[j + index];
				}
				chnamflg = true;
				txt.Text = new string(txboxes);
				chnamflg = false;
				// This puts the caret after the kept left part.
				txt.SelectionStart = i;
			}

		}

		/// <summary>
		/// Applies the same filter as the slot handlers, for dou0 to dou3. The range is the limit
		/// row at the box's position in txtboxs. Example: dou2 (limit 0 to 100) turns a typed "150"
		/// into "100", and "-5" in any of these boxes becomes "0".
		/// </summary>
		private void textBox_dou_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (!chtxtflg)
			{
				TextBox txt = sender as TextBox;
				char[] nums = txt.Text.ToCharArray();
				char[] nums2 = new char[nums.Length];
				int num = 0;
				bool dot = false;
				for (int i = 0; i < nums.Length; i++)
				{
					if (nums[i] == '-' && i == 0)
					{
						nums2[num] = nums[i];
						num++;
					}
					else if (nums[i] == '.' && num != 0 && !dot)
					{
						nums2[num] = nums[i];
						dot = true;
						num++;
					}
					else if (nums[i] >= '0' && nums[i] <= '9')
					{
						nums2[num] = nums[i];
						num++;
					}
				}
				nums = new char[num];
				for (int i = 0; i < num; i++)
				{
					nums[i] = nums2[i];
				}
				chtxtflg = true;
				txt.Text = new string(nums);

				if (txt.Text != "" && txt.Text != "-" && txt.Text != "-.")
				{
					// If the sender is not in txtboxs, min and max stay 0, and any number is
					// clamped to 0.
					int min = 0;
					int max = 0;
					for (int i = 0; i < txtboxs.Count; i++)
					{
						if (txt.Equals(txtboxs[i]))
						{
							min = Convert.ToInt32(limit[i, 0]);
							max = Convert.ToInt32(limit[i, 1]);
						}
					}
					if (Convert.ToDouble(txt.Text) > max)
					{
						txt.Text = Convert.ToString(max);
					}
					if (Convert.ToDouble(txt.Text) < min)
					{
						txt.Text = Convert.ToString(min);
					}
				}
				chtxtflg = false;
			}

		}

		/// <summary>
		/// Attached to the number boxes that changeskill creates. It sets e.Handled to false only
		/// for digits (top row without Shift, or numpad), for a minus placed at the start, and for
		/// a decimal point where one can be valid. Every other key is marked handled.
		/// </summary>
		private void textBox_dou_KeyDown(object sender, KeyEventArgs e)
		{
			TextBox txb = sender as TextBox;
			if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)//小键盘0 - 9
			{
				e.Handled = false;
			}
			else if (e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)//主键盘0 - 9
			{
				e.Handled = false;
			}
			else if ((e.Key == Key.Subtract) || (e.Key == Key.OemMinus && e.KeyboardDevice.Modifiers != ModifierKeys.Shift))//数字键盘-OemMinus
			{
				// A minus is allowed at position 0 when the text has no minus yet. It is also
				// allowed when the selection starts at 0 and covers the existing minus, which the
				// typed one then replaces.
				if (txb.SelectionStart == 0 && txb.Text.IndexOf("-") == -1)
					e.Handled = false;
				else if (txb.SelectionStart == 0 && txb.Text.IndexOf("-") < txb.SelectionLength)
					e.Handled = false;
				else
					e.Handled = true;
			}
			else if (e.Key == Key.Decimal || (e.Key == Key.OemPeriod && e.KeyboardDevice.Modifiers != ModifierKeys.Shift))
			{
				// A point is allowed when there is none yet, the caret is past the first
				// character, and the caret is not right after a leading minus. It is also allowed
				// when the selection covers the existing point.
				if (txb.SelectionStart > 0 && txb.Text.IndexOf("-") != txb.SelectionStart - 1 && txb.Text.IndexOf(".") == -1)
					e.Handled = false;
				else if (txb.SelectionStart <= txb.Text.IndexOf(".") && txb.Text.IndexOf(".") < txb.SelectionStart + txb.SelectionLength)
					e.Handled = false;
				else
					e.Handled = true;
			}
			else
				e.Handled = true;

		}

		private void enter_Click(object sender, RoutedEventArgs e)
		{
			// flg becomes true only here, so after the window closes it tells OK apart from Cancel
			// or any other way of closing.
			flg = true;
			Close();
		}

		private void cancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		public bool chflg = false;

		public bool flg = false;

		public bool initflg = false;

		/// <summary>
		/// Shared guard for the other text handlers: true while a handler is rewriting a box, so the
		/// rewrite isn't filtered again.
		/// </summary>
		public bool chtxtflg = false;

		/// <summary>
		/// The guard of textBox_str_TextChanged, which is static so that other dialogs can use it.
		/// </summary>
		static bool chnamflg = false;

		/// <summary>
		/// These holders are public so the edited values can be read after the window closes.
		/// </summary>
		public boos bools = new boos();

		public dous doubles = new dous();

		public strs strings = new strs();

		/// <summary>
		/// Filled in the constructor with dou0 to dou3, in the order of limit's rows.
		/// </summary>
		private List<TextBox> txtboxs = new List<TextBox>();

		
		private List<gridviewskillwayitem> atthp = new List<gridviewskillwayitem>();
		private List<gridviewskillwayitem> abili = new List<gridviewskillwayitem>();
		private List<gridviewskillwayitem> attri0 = new List<gridviewskillwayitem>();
		private List<gridviewskillwayitem> attri1 = new List<gridviewskillwayitem>();
		private List<gridviewskillwayitem> attri2 = new List<gridviewskillwayitem>();
		private List<gridviewskillwayitem> attri3 = new List<gridviewskillwayitem>();
		private List<gridviewskillwayitem> syss0 = new List<gridviewskillwayitem>();
		private List<gridviewskillwayitem> armys = new List<gridviewskillwayitem>();
		private List<gridviewskillwayitem> attac = new List<gridviewskillwayitem>();
		/// <summary>
		/// Shared by the three slot combos.
		/// </summary>
		private List<gridviewskillitem> wskills = new List<gridviewskillitem>();


		/// <summary>
		/// Display names for the slot combos. Index i pairs with row i of skillset.
		/// </summary>
		public static string[] skillname = { 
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
                                               "战法对敌延时"};
		/// <summary>
		/// Each row is {offs, way, change, min, max}. offs is the id stored in dou[4], dou[6] or
		/// dou[8], and it picks the panel in changeskill. way and change pick the decoding in the
		/// dous indexer, and min and max bound the number box. Example: for row {80,1,8,-200,200},
		/// the shown value is the signed 16-bit word divided by 262.144.
		/// </summary>
		public static int[,] skillset = {{0,0,0,0,0},
										  {4,2,4,-4095,4095},
										  {6,2,4,-4095,4095},
										  {8,2,4,-4095,4095},
										  {10,2,4,-4095,4095},
										  {12,2,4,-4095,4095},
										  {14,2,4,-4095,4095},
										  {16,2,4,-4095,4095},
										  {18,2,4,-4095,4095},
										  {20,2,4,-4095,4095},
										  {22,2,4,-4095,4095},
										  {24,1,5,-300,300},
										  {26,1,5,-300,300},
										  {28,0,23,0,17},
										  {29,0,24,0,2},
										  {30,0,  0,-300,300},
                                          {31,0,  0,-300,300},
                                          {32,0,  0,-300,300},
                                          {33,0,  0,-300,300},
                                          {34,0,  0,-300,300},
                                          {35,0,  2,-300,300},
                                          {36,0,  2,-300,300},
                                          {37,0, 25, 0, 7},
                                          {38,0,  2,-300,300},
                                          {39,0,  2,-300,300},
                                          {40,0,  2,-300,300},
                                          {41,0,  2,-300,300},
                                          {42,0,  6,-10000,10000},
                                          {43,0,  7,-40000,40000},
                                          {44,0,  0,-300,300},
                                          {45,0,  2,-300,300},
                                          {46,0,  2,-300,300},
                                          {47,0,  6,-10000,10000},
                                          {48,0,  0,-300,300},
                                          {49,0,  2,-300,300},
                                          {50,0,  2,-300,300},
                                          {51,0,  7,-40000,40000},
                                          {52,0,  2,-300,300},
                                          {53,0,  2,-300,300},
                                          {54,0,101,0,255},
                                          {55,0, 28,0,  3},
                                          {56,0,  2,-300,300},
                                          {57,0, 28,0,  3},
                                          {58,0,  2,-300,300},
                                          {59,0, 28,0,  3},
                                          {60,0,  2,-300,300},
                                          {61,0, 28,0,  3},
                                          {62,0,  2,-300,300},
                                          {68,1, 5, 0,100},
                                          {70,1, 5, -300,300},
                                          {72,1, 5, -300,300},
                                          {74,1, 5, -300,300},
                                          {76,1,  0, -30000,30000},
                                          {78,1,100, 0,8191},
                                          {80,1,  8, -200,200},
                                          {82,1,  9, -120,120},
                                          {84,1, 10,-2000,2000},
                                          {86,1, 10,-2000,2000},
                                          {88,1, 10,-2000,2000},
                                          {90,1, 11,-200,200},
                                          {92,1, 11,-200,200},
                                          {94,1, 11,-200,200},
                                          {96,1,  5, -300,300},
                                          {98,1,  0, -30000,30000},
                                          {100,1, 0, -30000,30000},
                                          {102,1, 5, -300,300},
                                          {104,1,12, -300,300},
                                          {106,1, 5, -300,300},
                                          {108,1, 5, -300,300},
                                          {110,1,13, -30000,30000},
                                          {112,0, 0, -300,300},
                                          {113,0, 7, -40000,40000},
                                          {114,0, 0, -300,300},
                                          {115,0, 0, 0,31},
                                          {116,0, 0, -300,300},
                                          {117,0,14, -10000,10000},
                                          {118,0,14, -10000,10000},
                                          {119,0, 2, -300,300},
                                          {120,0, 2, -300,300},
                                          {121,0, 2, -300,300},
										  {122,0, 0,0,255},
										  {123,0, 0,0,255},
										  {124,0, 0,0,255},
										  {125,0, 0,0,255},
										  {126,0, 0,0,255},
										  {127,0, 0,0,255}};
		
										   
		/// <summary>
		/// Options for offs 54. Positions 0 to 3 are the codes stored in bits 4 and 5.
		/// </summary>
		public static string[] attackhp = { "无", "等级1", "等级2", "等级3" };
		/// <summary>
		/// The dou index of each slot's field id. The slot's value word is at the next index.
		/// </summary>
		public static int[] skilldounum = {4,6,8};
		/// <summary>
		/// Rows are {min, max} for dou0 to dou3, in txtboxs order.
		/// </summary>
		public static double[,] limit = { { 0, 255 }, { 0, 255 }, { 0, 100 }, { 0, 6000 } };
			
		/// <summary>
		/// Holds the record's doubles and the three slot combos, and maps binding indices onto
		/// them. Indices below dou.Length are elements of dou; those at skilldounum + 1 (5, 7 and
		/// 9) are decoded. The next 48 indices are bits 0 to 15 of those three words, 16 per slot.
		/// </summary>
		public class dous
		{
			/// <summary>
			/// Sized by lastskills.doublenum. Bit indices start at this length, so they never
			/// collide with element indices.
			/// </summary>
			public double[] dou = new double[lastskills.doublenum];
			/// <summary>
			/// Filled by the constructor in slot order. The indexer decodes slot j with
			/// cmbboxs[j]'s selected field.
			/// </summary>
			public List<ComboBox> cmbboxs = new List<ComboBox>();

			public Object this[int index]
			{
				get
				{
					// Indices at or past the last bit index read as -1.
					if (!(index < dou.Length + skilldounum.Length * 16))
					{
						return -1;
					}
					// Bit index example: index dou.Length + 19 gives slot 19 / 16 = 1, so the word
					// is dou[7] and the bit is 19 % 16 = 3.
					if (index >= dou.Length)
					{
						return (Convert.ToInt32(dou[skilldounum[(index - dou.Length) / 16] + 1]) >> ((index - dou.Length) % 16) & 1) == 0 ? false : true;
					}
					else
					{
						// Checks whether index is a slot value word. If j reaches
						// skilldounum.Length, it is an ordinary element.
						int j = 0;
						for (j = 0; j < skilldounum.Length; j++)
						{
							if (index == skilldounum[j] + 1)
							{
								break;
							}
						}
						if (j >= skilldounum.Length)
						{
							return dou[index];
						}
						else
						{
							// With no field chosen, the value reads as 0.
							if (cmbboxs[j].SelectedItem == null)
								return 0;
							else
							{
								gridviewskillitem gi = (gridviewskillitem)cmbboxs[j].SelectedItem;
								double outs = dou[index];
								// Ways 0 to 2 read the word as signed 16-bit: the low 16 bits are
								// masked, shifted to the top, then shifted back arithmetically.
								// Example: 0xFF00 becomes -256, and 0xFFFF becomes -1. Any other
								// way reads as 0.
								switch (gi.way)
								{
									case 0:
										j = Convert.ToInt32(outs);
										j &= 65535;
										j <<= 16;
										j >>= 16;
										outs = Convert.ToDouble(j);
										break;
									case 1:
										j = Convert.ToInt32(outs);
										j &= 65535;
										j <<= 16;
										j >>= 16;
										outs = Convert.ToDouble(j);
										break;
									case 2:
										j = Convert.ToInt32(outs);
										j &= 65535;
										j <<= 16;
										j >>= 16;
										outs = Convert.ToDouble(j);
										break;
									default:
										outs = 0;
										break;
								}
								// The change code then scales the value for display. Codes 15 to
								// 22 and unlisted codes leave it unchanged. Example for offs 82
								// (change 9): a stored 0xFF00 gives -256, then -(-256) / 256 = 1.
								switch (gi.change)
								{
									case 2:
										outs /= 2;
										break;
									case 3:
										outs /= 4;
										break;
									case 4:
										outs /= 8;
										break;
									case 5:
										outs /= 100;
										break;
									case 6:
										outs *= 32;
										break;
									case 7:
										outs *= 128;
										break;
									case 8:
										outs /= 262.144;
										break;
									case 9:
										outs = -outs / 256;
										break;
									case 10:
										outs /= 16;
										break;
									case 11:
										outs /= 256;
										break;
									case 12:
										outs /= 10;
										break;
									case 13:
										outs = -outs;
										break;
									case 14:
										outs *= 25;
										break;
										
									// Codes 23, 24, 25 and 28 strip the 128 that the setter adds,
									// keeping 5, 2, 3 and 2 bits respectively.
									case 23:
										outs = Convert.ToDouble(Convert.ToInt32(outs) & 31);
										if (outs > 17)
											outs = 17;
										break;
									case 24:
										outs = Convert.ToDouble(Convert.ToInt32(outs) & 3);
										if (outs > 2)
											outs = 2;
										break;
									case 25:
										outs = Convert.ToDouble(Convert.ToInt32(outs) & 7);
										if (outs > 7)
											outs = 7;
										break;
									case 26:
										outs = -outs;
										break;
									case 27:
										outs = -outs / 256;
										break;
									case 28:
										outs = Convert.ToDouble(Convert.ToInt32(outs) & 3);
										break;
									case 29:
										outs /= 8;
										break;

									// Code 100 is the low 10 bits of the word, and code 101 is
									// bits 4 and 5.
									case 100:
										outs = Convert.ToDouble(Convert.ToInt32(outs) & 1023);
										break;
									case 101:
										outs = Convert.ToDouble((Convert.ToInt32(outs) >> 4) & 3);
										break;
				

									case 15:
									case 16:
									case 17:
									case 18:
									case 19:
									case 20:
									case 21:
									case 22:
										break;		
									default:
										
										break;

								}
								return outs;
							}
						}
					}
				}
				set
				{
					if (!(index < dou.Length + skilldounum.Length * 16))
					{
						return;
					}
					if (index >= dou.Length)
					{
						// Bit write: the target bit is cleared within the low 16 bits of the word,
						// then set if value is true. A null or false value leaves it clear, and
						// bits above 15 are dropped. Example: clearing bit 3 of word 0x2C gives
						// 0xFFF7 & 0x2C = 0x24.
						int bit = 1;
						int low = 0xffff;
						bit <<= (index - dou.Length) % 16;
						low ^= bit;
						low &= Convert.ToInt32(dou[skilldounum[(index - dou.Length) / 16] + 1]);
						if (true == (Nullable<bool>)value)
							bit = 1;
						else
							bit = 0;
						bit <<= (index - dou.Length) % 16;
						low = bit | low;
						dou[skilldounum[(index - dou.Length) / 16] + 1] = Convert.ToDouble(low);
					}
					else
					{
						int i = 0;
						for (i = 0; i < skilldounum.Length; i++)
						{
							if (index == skilldounum[i] + 1)
							{
								break;
							}
						}
						// Ordinary elements are stored as given, with no encoding or range check.
						if (i >= skilldounum.Length)
						{
							dou[index] = Convert.ToDouble(value);
						}
						else
						{
							// The slot's selected field picks the encoding. It is applied in the
							// reverse order of the getter: change first, then way.
							gridviewskillitem gi = (gridviewskillitem)cmbboxs[i].SelectedItem;
							// old is the previously stored word. Only 100 and 101 use it, to keep
							// the bits outside their field.
							double old = dou[index];
							double val = Convert.ToDouble(value);
							// Each code inverts its getter counterpart, and codes 23, 24, 25 and
							// 28 also add 128. Example for change 9: a shown 1 becomes -256, and
							// the way mask below stores it as 65280 (0xFF00).
							switch (gi.change)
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
									val *= 262.144;
									break;
								case 9:
									val = -(val) * 256;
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
									val = -val;
									break;
								case 14:
									val /= 25;
									break;

								case 23:
									val = Convert.ToDouble(Convert.ToInt32(val) & 31);
									if (val > 17)
										val = 17;
									val += 128;
									break;
								case 24:
									val = Convert.ToDouble(Convert.ToInt32(val) & 3);
									if (val > 2)
										val = 2;
									val += 128;
									break;
								case 25:
									val = Convert.ToDouble(Convert.ToInt32(val) & 7);
									if (val > 7)
										val = 7;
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
									val *=  8;
									break;
								case 100:
									val = Convert.ToDouble((Convert.ToInt32(val) & 1023) | (Convert.ToInt32(old) & 64512));
									break;
								case 101:
									val = Convert.ToDouble(((Convert.ToInt32(val) & 3) << 4) | (Convert.ToInt32(old) & 0xffcf));
									break;

								case 15:
								case 16:
								case 17:
								case 18:
								case 19:
								case 20:
								case 21:
								case 22:
									break;
								

								default:

									break;


							}
							// Ways 0 to 2 keep the low 16 bits of the rounded value, which turns
							// negatives into two's complement, so -1 is stored as 65535.
							// Convert.ToInt32 rounds to the nearest integer with ties to even, so
							// a shown 1.3 for a change 2 field is stored as 3. Other ways store 0.
							switch (gi.way)
							{

								case 0:
									val = Convert.ToDouble(Convert.ToInt32(val) & 65535);
									break;
								case 1:
									val = Convert.ToDouble(Convert.ToInt32(val) & 65535);
									break;
								case 2:
									val = Convert.ToDouble(Convert.ToInt32(val) & 65535);
									break;
								default:
									val = 0;
									break;
							}
							dou[index] = val;
						}
					}
				}
			}
		}

		/// <summary>
		/// Bounds-checked wrapper over the record's nullable bools. Indices past the end read as
		/// null, and writes there are ignored.
		/// </summary>
		public class boos
		{
			/// <summary>
			/// Sized by lastskills.boolnum. The constructor copies the caller's array into it.
			/// </summary>
			public Nullable<bool>[] boo = new Nullable<bool>[lastskills.boolnum];

			public Nullable<bool> this[int index]
			{
				get
				{
					if (!(index < boo.Length))
					{
						return null;
					}
					return boo[index];
				}
				set
				{
					if (index < boo.Length)
						boo[index] = value;
					else
						return;
				}
			}
		}

		/// <summary>
		/// Bounds-checked wrapper over the record's strings, returning "" past the end, plus the
		/// name bound to the nam box.
		/// </summary>
		public class strs
		{
			public string[] str = new string[lastskills.stringnum];
			private string name;

			public string this[int index]
			{
				get
				{
					if (!(index < str.Length))
					{
						return "";
					}
					return str[index];
				}
				set
				{
					if (index < str.Length)
						str[index] = value;
					else
						return;
				}
			}
			/// <summary>
			/// Backs the nam box's two-way binding. The constructor seeds it with a copy of namei.
			/// </summary>
			public string names
			{
				set { name = value; }
				get { return name; }
			}
		}


		/// <summary>
		/// A plain pair of num and name.
		/// </summary>
		public class gridviewitem
		{
			private int _num;
			private string _name;

			public int num
			{
				set { _num = value; }
				get { return _num; }
			}
			public string name
			{
				set { _name = value; }
				get { return _name; }
			}

			public gridviewitem(int n, string s)
			{
				num = n;
				name = s;
			}
		}

		/// <summary>
		/// An option in an enumerated combo. name is displayed through DisplayMemberPath, and num
		/// is the code compared with and written to the slot value.
		/// </summary>
		public class gridviewskillwayitem
		{
			private int _num;
			private string _name;
			private int _set;

			public int num
			{
				set { _num = value; }
				get { return _num; }
			}
			public string name
			{
				set { _name = value; }
				get { return _name; }
			}

			public int set
			{
				set { _set = value; }
				get { return _set; }
			}

			public gridviewskillwayitem(int n, string s, int se)
			{
				num = n;
				name = s;
				set = se;
				
			}
		}

		/// <summary>
		/// One selectable field for a slot, built from a skillname entry and a skillset row. num is
		/// the row index.
		/// </summary>
		public class gridviewskillitem
		{
			private int _num;
			private string _name;
			private int _offs;
			private int _way;
			private int _change;
			private int _min;
			private int _max;

			public int num
			{
				set { _num = value; }
				get { return _num; }
			}
			public string name
			{
				set { _name = value; }
				get { return _name; }
			}

			public int offs
			{
				set { _offs = value; }
				get { return _offs; }
			}

			public int way
			{
				set { _way = value; }
				get { return _way; }
			}

			public int change
			{
				set { _change = value; }
				get { return _change; }
			}

			public int min
			{
				set { _min = value; }
				get { return _min; }
			}

			public int max
			{
				set { _max = value; }
				get { return _max; }
			}

			/// <summary>
			/// The offs argument comes before the name. way, change, min and max then follow in
			/// skillset's column order.
			/// </summary>
			public gridviewskillitem(int n, int off,string s, int ways, int changes,int mins,int maxs)
			{
				num = n;
				name = s;
				offs = off;
				way = ways;
				change = changes;
				min = mins;
				max = maxs;
				
			}
		}

		
	}
}

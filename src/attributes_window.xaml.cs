using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace welnolor
{
	/// <summary>
	/// attributes_window.xaml 的交互逻辑
	/// </summary>
	public partial class attributes_window : Window
	{
		/// <summary>
		/// Copies the entry into the dialog's own arrays. doui, booi and stri must fit
		/// attributes.doublenum, boolnum and stringnum, or CopyTo throws. A null namei is shown
		/// and returned as "", since the name also becomes the "吸收" column headers.
		/// </summary>
		public attributes_window(double[] doui, Nullable<bool>[] booi, string[] stri, string namei)
		{
			doui.CopyTo(doubles.dou, 0);
			booi.CopyTo(bools.boo, 0);
			stri.CopyTo(strings.str, 0);
			strings.names = namei ?? "";

			InitializeComponent();

			wrapPanel1.DataContext = doubles;
			wrapPanel0.DataContext = strings;

			nam.TextChanged += lastskills_window.textBox_str_TextChanged;
			nam.ToolTip = "最多10个半角字符";
			Binding bd2 = new Binding("names");
			bd2.Mode = BindingMode.TwoWay;
			nam.SetBinding(TextBox.TextProperty, bd2);

			txtblocks.Add(textBlock_dou0);
			txtblocks.Add(textBlock_dou1);
			txtblocks.Add(textBlock_dou2);
			txtblocks.Add(textBlock_dou3);
			txtblocks.Add(textBlock_dou4);
			txtblocks.Add(textBlock_dou5);

			txtboxs.Add(dou0);
			txtboxs.Add(dou1);
			txtboxs.Add(dou2);
			txtboxs.Add(dou3);
			txtboxs.Add(dou4);
			txtboxs.Add(dou5);
			// Box i edits dou[i] through the "[i]" path and is labelled attributesname[i]. The
			// filter is attached after the binding has pushed the loaded value.
			for (int i = 0; i < 6; i++)
			{
				txtblocks[i].Text = attributes.attributesname[i];
				Binding bd = new Binding("[" + Convert.ToString(i) + "]");
				bd.Mode = BindingMode.TwoWay;
				txtboxs[i].SetBinding(TextBox.TextProperty, bd);
				txtboxs[i].ToolTip = Convert.ToString(limit[i, 0]) + "—" + Convert.ToString(limit[i, 1]);
				txtboxs[i].TextChanged += textBox_dou_TextChanged;
			}
		}

		/// <summary>
		/// Keeps only digits and a minus in first place, then clamps to the box's limit row. For
		/// example, "1a-2" becomes "12" and "300" becomes "254".
		/// </summary>
		private void textBox_dou_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (!chtxtflg)
			{
				TextBox txt = sender as TextBox;
				char[] nums = txt.Text.ToCharArray();
				char[] nums2 = new char[nums.Length];
				int num = 0;
				for (int i = 0; i < nums.Length; i++)
				{
					if (nums[i] == '-' && i == 0)
					{
						nums2[num] = nums[i];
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

				// An empty box or a lone "-" is a partial entry that can't be parsed, so it is
				// left as typed.
				if (txt.Text != "" && txt.Text != "-")
				{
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
		/// Lets through only digits (keypad, or main row without Shift) and a minus. This handler
		/// marks every other key as handled.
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
				// A minus is allowed only at caret 0, and only if there is no '-' yet or the
				// selection covers the existing one.
				if (txb.SelectionStart == 0 && txb.Text.IndexOf("-") == -1)
					e.Handled = false;
				else if (txb.SelectionStart == 0 && txb.Text.IndexOf("-") < txb.SelectionLength)
					e.Handled = false;
				else
					e.Handled = true;
			}
			else
				e.Handled = true;

		}

		private void enter_Click(object sender, RoutedEventArgs e)
		{
			// flg is set only here, so it tells 确定 apart from 取消 and from closing the window.
			flg = true;
			Close();
		}

		private void cancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		public bool flg = false;

		/// <summary>
		/// True while textBox_dou_TextChanged is rewriting a box, so the rewrite isn't filtered
		/// again.
		/// </summary>
		public bool chtxtflg = false;

		public boos bools = new boos();

		public dous doubles = new dous();

		public strs strings = new strs();

		private List<TextBox> txtboxs = new List<TextBox>();

		private List<TextBlock> txtblocks = new List<TextBlock>();

		/// <summary>
		/// Min and max for dou0 to dou5, in txtboxs order. Every field is a byte read with method
		/// 22 (stored value minus 1), so stored 0 to 255 shows as -1 to 254.
		/// </summary>
		public static double[,] limit = { { -1, 254 }, { -1, 254 }, { -1, 254 }, { -1, 254 }, { -1, 254 }, { -1, 254 } };

		/// <summary>
		/// armyattributes_window's bound numbers, sized for the attribute table.
		/// </summary>
		public class dous : armyattributes_window.dous
		{
			public dous() { dou = new double[attributes.doublenum]; }
		}

		public class boos
		{
			public Nullable<bool>[] boo = new Nullable<bool>[attributes.boolnum];
		}

		public class strs
		{
			public string[] str = new string[attributes.stringnum];
			private string name;

			public string names
			{
				set { name = value; }
				get { return name; }
			}
		}
	}
}

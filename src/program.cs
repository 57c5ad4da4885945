using System;
using System.IO;
using System.Windows.Threading;
using System.Runtime;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace welnolor
{
  public class memabilitys
  {
    static public string[] memabilitysname = new string[44] { "名称", "说明", "战士", "骑士", "射手", "衝车", "投石", "枪兵", "骑兵", "弓兵", "消費采配", "範囲", "範囲種類", "範囲縦半径", "範囲横半径", "範囲距離", "統率", "武力", "知力", "戦闘力", "攻击", "防御", "機動力", "破壊", "射程", "视野", "lp69", "兵力", "反增减益", "伤害系数", "基础伤害", "効果类型", "基礎効果時間", "効果時間係数", "ダメージ系統", "战法封印", "人中吕布", "回复", "伏兵", "挑发", "兵击封印", "全军兵击", "特殊效果", "継続" };
    static public int[,] memabilityset = new int[,] { { 2, 0 }, { 2, 1 }, { 1, 0 }, { 1, 1 }, { 1, 2 }, { 1, 3 }, { 1, 4 }, { 1, 5 }, { 1, 6 }, { 1, 7 }, { 0, 0 }, { 0, 1 }, { 0, 2 }, { 0, 3 }, { 0, 4 }, { 0, 5 }, { 0, 6 }, { 0, 7 }, { 0, 8 }, { 0, 9 }, { 0, 10 }, { 0, 11 }, { 0, 12 }, { 0, 13 }, { 0, 14 }, { 0, 15 }, { 0, 16 }, { 0, 17 }, { 1, 8 }, { 0, 18 }, { 0, 19 }, { 0, 20 }, { 0, 21 }, { 0, 22 }, { 0, 23 }, { 1, 9 }, { 1, 10 }, { 1, 11 }, { 1, 12 }, { 1, 13 }, { 1, 14 }, { 1, 15 }, { 1, 16 }, { 0, 24 } };
    static public string[] range = new string[8] { "友方", "敌方", "全体", "自部队", "", "", "", "无" };
    static public string[] rangeset = new string[16] { "自部队", "圆状", "", "", "", "", "", "", "", "", "", "", "", "", "", "无" };
    static public string[] damage = new string[4] { "武力", "智力", "", "无" };
    //ty==0 double ty==1 bool ty==2 string
    static public int[,] blockset = new int[,] { { 0x00000000, 0x00000124 }, { 0x0006AEF0, 0x0000004C }, { 0x00070800, 0x000000A8 } };
    static public int[,] memabilitysset = new int[,]
        { { 2, 0x00000004, 0x0000000B, 0, 0, 0x00000000, 0, 0x00000021 }, 
          { 2, 0x0000001E, 0x00000031, 0, 0, 0x00000000, 0, 0x00000021 }, 
          { 2, 0x00000074, 0x00000000, -1, 0, 0x00000001, 0, 0x00000001 }, 
          { 2, 0x00000078, 0x00000000, -1, 0, 0x00000001, 0, 0x00000001 }, 
          { 2, 0x0000007C, 0x00000000, -1, 0, 0x00000001, 0, 0x00000001 }, 
          { 2, 0x00000080, 0x00000000, -1, 0, 0x00000001, 0, 0x00000001 }, 
          { 2, 0x00000084, 0x00000000, -1, 0, 0x00000001, 0, 0x00000001 }, 
          { 2, 0x0000008C, 0x00000000, -1, 0, 0x00000001, 0, 0x00000001 }, 
          { 2, 0x00000090, 0x00000000, -1, 0, 0x00000001, 0, 0x00000001 }, 
          { 2, 0x00000094, 0x00000000, -1, 0, 0x00000001, 0, 0x00000001 }, 
          { 2, 0x00000050, 0x00000000, 0x000000FF, 0, 0x000000FF, 0x00000014, 0x00000000 }, 
          { 2, 0x00000051, 0x00000001, 0x00000007, 0, 0x00000007, 0x00000003, 0x00000000 }, 
          { 2, 0x00000051, 0x00000004, 0x0000000F, 0, 0x0000000F, 0x00000000, 0x00000000 }, 
          { 2, 0x00000054, 0x00000000, -1, 0, 0x000FFFFF, 0x00000000, 0x00000000 }, 
          { 2, 0x00000058, 0x00000000, -1, 0, 0x000FFFFF, 0x00000000, 0x00000000 }, 
          { 2, 0x0000005C, 0x00000000, 0x001FFFFF, -1, 0x000FFFFF, 0x00000000, 0x00000000 }, 
          { 2, 0x0000005E, 0x00000005, 0x000000FF, -128, 0x0000007F, 0x00000000, 0x00000000 }, 
          { 2, 0x00000060, 0x00000000, 0x000000FF, -128, 0x0000007F, 0x00000000, 0x00000000 }, 
          { 2, 0x00000061, 0x00000000, 0x000000FF, -128, 0x0000007F, 0x00000000, 0x00000000 }, 
          { 2, 0x00000062, 0x00000000, 0x000000FF, -128, 0x0000007F, 0x00000000, 0x00000000 }, 
          { 2, 0x00000063, 0x00000000, 0x000000FF, -128, 0x0000007F, 0x00000000, 0x00000000 }, 
          { 2, 0x00000064, 0x00000000, 0x000000FF, -128, 0x0000007F, 0x00000000, 0x00000000 }, 
          { 2, 0x00000065, 0x00000000, 0x000000FF, -128, 0x0000007F, 0x00000000, 0x00000000 }, 
          { 2, 0x00000066, 0x00000000, 0x000000FF, -128, 0x0000007F, 0x00000000, 0x00000000 }, 
          { 2, 0x00000067, 0x00000000, 0x000000FF, -128, 0x0000007F, 0x00000000, 0x00000000 }, 
          { 2, 0x00000068, 0x00000000, 0x000000FF, -128, 0x0000007F, 0x00000000, 0x00000000 }, 
          { 2, 0x00000069, 0x00000000, 0x000000FF, -128, 0x0000007F, 0x00000000, 0x00000000 }, 
          { 2, 0x0000006A, 0x00000000, 0x000000FF, -128, 0x0000007F, 0x00000000, 0x00000000 }, 
          { 2, 0x00000012, 0x00000000, 0x000000FF, 0, 0x000000FF, 0x00000000, 0x0000001F }, 
          { 2, 0x00000013, 0x00000004, 0x00000000, -999, 0x000003E7, 0x00000000, 0x00000020 }, 
          { 2, 0x00000017, 0x00000005, 0x00000000, -9999, 0x0000270F, 0x00000000, 0x00000020 }, 
          { 2, 0x00000089, 0x00000000, 0x0000001F, -1, 0x00000009, 0x00000000, 0x00000000 }, 
          { 2, 0x0000006C, 0x00000000, -1, 0, 0x0007A120, 0, 0x00000000 }, 
          { 2, 0x00000070, 0x00000000, 0x000FFFFF, -500000, 500000, 0, 0 }, 
          { 2, 0x00000072, 0x00000004, 0x00000003, 0, 0x00000003, 0x00000000, 0x00000000 }, 
          { 2, 0x00000072, 0x00000006, 0x00000001, 0, 0x00000001, 0x00000000, 0x00000001 }, 
          { 2, 0x00000072, 0x00000007, 0x00000001, 0, 0x00000001, 0x00000000, 0x00000001 }, 
          { 2, 0x00000073, 0x00000000, 0x00000001, 0, 0x00000001, 0x00000000, 0x00000001 }, 
          { 2, 0x00000073, 0x00000001, 0x00000001, 0, 0x00000001, 0x00000000, 0x00000001 }, 
          { 2, 0x00000073, 0x00000002, 0x00000001, 0, 0x00000001, 0x00000000, 0x00000001 }, 
          { 2, 0x00000073, 0x00000003, 0x00000001, 0, 0x00000001, 0x00000000, 0x00000001 }, 
          { 2, 0x00000073, 0x00000004, 0x00000001, 0, 0x00000001, 0x00000000, 0x00000001 }, 
          { 2, 0x00000073, 0x00000005, 0x00000001, 0, 0x00000001, 0x00000000, 0x00000001 }, 
          { 2, 0x00000088, 0x00000000, 0x000000FF, -1, 0x0000007F, 0x00000000, 0x00000000 } };
    static public int totalnum = 44;
    static public int doublenum = 25;
    static public int boolnum = 17;
    static public int stringnum = 2;

    public class selectitem
    {
      public ObservableCollection<memability> mySelectedItems;
      public double[] dou = new double[doublenum];
      public bool?[] boo = new bool?[boolnum];
      public string[] str = new string[stringnum];
      public void window()
      {
        abilitys_window _abilitys_window = new abilitys_window(dou, boo, str);
        _abilitys_window.ShowDialog();
        if (!_abilitys_window.flg)
          return;
        for (int i = 0; i < dou.Length; i++)
        {
          if (_abilitys_window.chflg || dou[i] != _abilitys_window.doubles.dou[i])
          {
            dou[i] = _abilitys_window.doubles.dou[i];
            foreach (memability lvi in mySelectedItems)
              lvi.dou[i] = _abilitys_window.doubles.dou[i];
          }
        }
        for (int i = 0; i < boo.Length; i++)
        {
          if (_abilitys_window.chflg || boo[i] != _abilitys_window.bools.boo[i])
          {
            boo[i] = _abilitys_window.bools.boo[i];
            foreach (memability lvi in mySelectedItems)
              lvi.boo[i] = _abilitys_window.bools.boo[i];
          }
        }
        for (int i = 0; i < str.Length; i++)
        {
          if (str[i] != _abilitys_window.strings.str[i])
          {
            str[i] = _abilitys_window.strings.str[i];
            foreach (memability lvi in mySelectedItems)
              lvi.str[i] = _abilitys_window.strings.str[i];
          }
        }
        foreach (memability lvi in mySelectedItems)
        {
          lvi.RaisePropertyChanged("");
          MainWindow.mw.abilitysname[lvi.num] = lvi.str[0];
        }
      }
    }

    public class memability : INotifyPropertyChanged
    {
      public void RaisePropertyChanged(string PropertyName)
      {
        if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(PropertyName)); }
      }

      public event PropertyChangedEventHandler PropertyChanged;
      public int _num;
      public int num { get { return _num; } set { _num = value; } }
      public double[] dou = new double[doublenum];
      public bool?[] boo = new bool?[boolnum];
      public string[] str = new string[stringnum];
      public object this[int index]
      {
        get
        {
          if (index >= totalnum) return null;
          if (memabilityset[index, 0] == 1)
          {
            if (boo[memabilityset[index, 1]] == true)
              return "○";
            else
              return "×";
          }
          else if (memabilityset[index, 0] == 2)
            return str[memabilityset[index, 1]];

          if (memabilitysname[index] == "範囲")
          {
            if (dou[memabilityset[index, 1]] < range.Length)
              return range[(int)dou[memabilityset[index, 1]]];
            else
              return "";
          }
          else if (memabilitysname[index] == "範囲種類")
          {
            if (dou[memabilityset[index, 1]] < rangeset.Length)
              return rangeset[(int)dou[memabilityset[index, 1]]];
            else
              return "";
          }
          else if (memabilitysname[index] == "ダメージ系統")
          {
            if (dou[memabilityset[index, 1]] < damage.Length)
              return damage[(int)dou[memabilityset[index, 1]]];
            else
              return "";
          }
          else
            return dou[memabilityset[index, 1]];
        }
      }
      public void getdata(rulesdata _rulesdata)
      {
        double num1;
        bool? flag;
        string chars;
        int type;

        for (int i = 0; i < totalnum; i++)
        {
          int address = memabilitysset[i, 1] + blockset[memabilitysset[i, 0], 0] + blockset[memabilitysset[i, 0], 1] * num;
          _rulesdata.memreaddata(address, memabilitysset[i, 2], memabilitysset[i, 3], memabilitysset[i, 4], memabilitysset[i, 5], memabilitysset[i, 7], out num1, out flag, out chars, out type);
          switch (type)
          {
            case 0:
              dou[memabilityset[i, 1]] = num1;
              break;
            case 1:
              boo[memabilityset[i, 1]] = flag;
              break;
            case 2:
              str[memabilityset[i, 1]] = chars;
              break;
          }
        }
      }

      public void setdata(rulesdata _rulesdata)
      {
        for (int i = 0; i < totalnum; i++)
        {
          double num1 = 0;
          bool? flag = false;
          string chars = "";
          int address = memabilitysset[i, 1] + blockset[memabilitysset[i, 0], 0] + blockset[memabilitysset[i, 0], 1] * num;
          if (memabilityset[i, 0] > 2)
            return;
          switch (memabilityset[i, 0])
          {
            case 0:
              num1 = dou[memabilityset[i, 1]];
              break;
            case 1:
              flag = boo[memabilityset[i, 1]];
              break;
            case 2:
              chars = str[memabilityset[i, 1]];
              break;
          }
          _rulesdata.memwritedata(address, memabilitysset[i, 2], memabilitysset[i, 3], memabilitysset[i, 4], memabilitysset[i, 5], memabilitysset[i, 7], num1, flag, chars);
        }
      }
      public memability(int nums, rulesdata _rulesdatas)
      {
        num = nums;
        getdata(_rulesdatas);
      }
    }
  }

  /// <summary>
  /// yooo.xaml 的交互逻辑
  /// </summary>
  public partial class yooo : Window
  {
    public string exefile = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
    public string picfile = System.Environment.CurrentDirectory + "\\real.rules";
    public string picfile2 = System.Environment.CurrentDirectory + "\\birth.bmp";
    public string exefile2 = System.Environment.CurrentDirectory + "\\三日月改.exe";
    byte[] tmp_data;
    int picdata_length = 859040;
    int pichead_length = 54;
    int exe_length = 753664;
    public yooo()
    {
      using (FileStream fs = System.IO.File.OpenRead(picfile))
      {
        this.tmp_data = new byte[fs.Length];
        int bytesRead = 0;
        while (bytesRead < tmp_data.Length)
        {
          fs.Seek(0, SeekOrigin.Begin);
          bytesRead = fs.Read(tmp_data, 0, tmp_data.Length);
        }
      }
      byte[] pic_byte = new byte[picdata_length + pichead_length];
      byte[] exe_byte = new byte[exe_length];
      for (int i = 0; i < picdata_length; i++)
        pic_byte[i + pichead_length] = tmp_data[i];
      for (int i = 0; i < pichead_length; i++)
        pic_byte[i] = tmp_data[i + picdata_length];

      for (int i = 0; i < exe_length; i++)
        exe_byte[i] = tmp_data[i + picdata_length + pichead_length];

      using (FileStream fs2 = System.IO.File.Create(picfile2))
      {
        do
        {
          fs2.Seek(0, SeekOrigin.Begin);
          fs2.Write(pic_byte, 0, pic_byte.Length);
        } while (fs2.Length != pic_byte.Length);
      }
      using (FileStream fs3 = System.IO.File.Create(exefile2))
      {
        do
        {
          fs3.Seek(0, SeekOrigin.Begin);
          fs3.Write(exe_byte, 0, exe_byte.Length);
        } while (fs3.Length != exe_byte.Length);
      }

      
      System.Windows.Media.Imaging.BitmapImage btn_imageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(picfile2, UriKind.Absolute));
      InitializeComponent();
      img.Source = btn_imageSource;
    }

    private void imgLogo1_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      System.Diagnostics.Process.Start(exefile2);
      this.Close();
    }
  }
}

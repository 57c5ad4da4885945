/*
 * A menu command reads a rules file into the shared rulesdata object, and each load method then
 * builds a ListView's columns and fills an ObservableCollection with row objects constructed from
 * that object. Header clicks sort a list. Selection handlers pass the chosen rows, plus the first
 * row's dou, boo and str, to a selectitem holder whose window() edits them. switchtb gives the
 * search dialog a tab's list and header names. Saving calls setdata on every row in collection
 * order, then asks rulesdata to write. Load order matters, because some headers and row names come
 * from arrays that earlier steps fill.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace welnolor {
    public partial class MainWindow : Window {

        /// <summary>
        /// Set to this window by the constructor before InitializeComponent. Because it is public
        /// and static, other code can reach this window's public tables, name arrays and counts
        /// through the type without being handed a reference.
        /// </summary>
        public static MainWindow mw;

        /// <summary>
        /// Every row constructor and every setdata call in this window is passed this one instance.
        /// The open and save handlers check its flags (rlflagn, rmflagn, rmnflag, rmflag, rlflag)
        /// before they load or write, and the constructor opens its transtbl tables.
        /// </summary>
        private rulesdata _rulesdata = new rulesdata ();
        //名称文件读取
        names namez = new names ();

        /// <summary>
        /// Header text of the tab selected in the first tab control, set by
        /// tabControl1_SelectionChanged. switchtb switches on it and find_Click passes it to the
        /// search dialog. It stays null until that handler first runs, and until then switchtb
        /// matches no case.
        /// </summary>
        public string tb1 ;
        /// <summary>
        /// Header text of the selected tab in the second tab control. switchtb reads it only when
        /// tb1 is the 其他修改 tab; it keeps its last value while other tabs are showing.
        /// </summary>
        public string tb2 ;
        /// <summary>
        /// Header text of the selected tab in the third tab control. switchtb reads it only when
        /// tb1 is the 武将编辑 tab, to pick one of the sixteen character lists.
        /// </summary>
        public string tb3 ;

        /// <summary>
        /// One collection is the ItemsSource of all sixteen character lists, so every tab shows the
        /// same row objects through a different set of columns, and an edit made through one tab
        /// shows in the others.
        /// </summary>
        public ObservableCollection<characts.charact> charactitems;
        /// <summary>
        /// Seed values per character, one row for each of up to 1500 characters. Column 0 becomes
        /// the row name, and columns 1 to 4 are parsed by Convert.ToInt32 into the four ability
        /// values. Columns 5 and 6 pass through as strings. A null cell parses to 0, but an empty
        /// or non-numeric cell makes loadcharacts throw.
        /// </summary>
        public string[,] charactsname = new string[1500,7];
        /// <summary>
        /// Header text of each character grid's columns in display order, with 100 slots per grid.
        /// loadcharacts fills them and switchtb hands one to the search dialog. They stay null
        /// until the first load, and a grid that received more than 100 columns would run past its
        /// array.
        /// </summary>
        public string[] gridView_characts0name, gridView_characts1name, gridView_characts2name, gridView_characts3name,
                        gridView_characts4name, gridView_characts5name, gridView_characts6name, gridView_characts7name,
                        gridView_characts8name, gridView_characts9name, gridView_characts10name, gridView_characts11name,
                        gridView_characts12name, gridView_characts13name, gridView_characts14name, gridView_characts15name;

        /// <summary>
        /// Headers of the eight leading character columns, k = 0 to 7 in loadcharacts. All eight
        /// appear in grid 0, and only the first two (编号 and 姓名) also head grids 1 to 15.
        /// </summary>
        public static string[] gridViewname_charactsX = {"编号","姓名","统率","武力","智力","政治","兵种","战法"};

        /// <summary>
        /// Re-entrancy guard for listView_characts_SelectionChanged. While the handler copies one
        /// list's selection into the other fifteen, the SelectionChanged events those lists raise
        /// see the flag set and return at once instead of mirroring again.
        /// </summary>
        public bool flgselectchange = false;
        /// <summary>
        /// Selection holder for the character lists. It is refilled on each user selection change
        /// and opened by a double-click on a list or by the menu item.
        /// </summary>
        public characts.selectitem charactselectitems = new characts.selectitem();
        /// <summary>
        /// Number of character rows built by loadcharacts and written back by savecharacts. It must
        /// not exceed the 1500 rows of charactsname, which the row loop indexes with it.
        /// </summary>
        public int charactsnum = 1500;
        public int charactnum = 862;

        /// <summary>
        /// Rows of the item table, bound to listView_items. saveitems writes them back by position.
        /// </summary>
        public ObservableCollection<items.item> itemitems;
        /// <summary>
        /// Item names by row, with 300 slots. loaditems names row i from entry i, and loadmemitems
        /// fills the slots from each memitem's str[0].
        /// </summary>
        public string[] itemsname = new string[300];
        /// <summary>
        /// Item headers. Column 0 binds num, column 1 binds name, and each later column k binds the
        /// row indexer [k-2], so the twelve data columns read indexes 0 to 11. The search dialog
        /// receives this same array.
        /// </summary>
        public static string[] gridViewname_items = {"编号","名称","1x特技项","1x修改值","2x特技项","2x修改值","3x特技项","3x修改值",
                            "4x特技项","4x修改值","作用","类型","习得项","习得率"};
        /// <summary>
        /// Holds the current item selection and the first selected row's values for the item edit
        /// window.
        /// </summary>
        public items.selectitem itemselectitems = new items.selectitem();
        /// <summary>
        /// Count of item rows built and saved. It must not exceed the 300 slots of itemsname, since
        /// row i reads itemsname[i].
        /// </summary>
        public int itemsnum = 300;
        public int itemnum = 14;

        /// <summary>
        /// Rows of the ability table. getabilityname reads them to refill abilitysname by each
        /// row's numadd.
        /// </summary>
        public ObservableCollection<abilitys.ability> abilityitems;
        /// <summary>
        /// Ability names indexed by numadd rather than by row position, with 1024 slots.
        /// loadmemabilitys writes the first 255, and getabilityname then overwrites the slot of
        /// every loaded row.
        /// </summary>
        public string[] abilitysname = new string[1024];
        /// <summary>
        /// Ability headers. Column 0 binds numadd and each later column k binds [k-1], so the 44
        /// data columns read indexes 0 to 43. There is no name binding: the 名称 column shows indexer
        /// 0, the same value getabilityname copies out.
        /// </summary>
        public static string[] gridViewname_abilitys = {"编号","名称","说明","战士","骑士","射手","衝车","投石","枪兵","骑兵","弓兵","消費采配","範囲",
                            "範囲種類","範囲縦半径","範囲横半径","範囲距離","統率","武力","知力","戦闘力","攻击","防御","機動力",
                            "破壊","射程","视野","lp69","兵力","反增减益","伤害系数","基础伤害","効果类型","基礎効果時間",
                            "効果時間係数","ダメージ系統","战法封印","人中吕布","回复","伏兵","挑发","兵击封印","全军兵击","特殊效果",
                            "継続"};
        /// <summary>
        /// Selection holder for the ability list, refilled by listView_abilitys_SelectionChanged
        /// and opened by double-click or menu.
        /// </summary>
        public abilitys.selectitem abilityselectitems = new abilitys.selectitem();
        /// <summary>
        /// Ability rows built and saved. Each row's numadd must fall within the 1024 slots of
        /// abilitysname for getabilityname to succeed.
        /// </summary>
        public int abilitysnum = 768;
        public int abilitynum = 45;

        /// <summary>
        /// Rows of the lastskill table, bound to listView_lastskills. namesave_Click copies their
        /// names back into lastskillsname.
        /// </summary>
        public ObservableCollection<lastskills.lastskill> lastskillitems;
        /// <summary>
        /// Eight attribute names. loadattributes names row i from entry i, and the character and
        /// army-attribute grids head their absorption columns with the entry followed by 吸收.
        /// namesave_Click copies edited row names back into this array.
        /// </summary>
        public string[] attributesname = new string[8];
        /// <summary>
        /// The 48 lastskill names. Row i takes entry i, and loadcharacts also heads three 48-column
        /// blocks of character columns with them. namesave_Click refreshes the entries from the
        /// rows before writing.
        /// </summary>
        public string[] lastskillsname = new string[48];
        /// <summary>
        /// Lastskill headers: num, then name, then indexer [k-2] for the remaining ten columns,
        /// which covers indexes 0 to 9.
        /// </summary>
        public static string[] gridViewname_lastskills = {"编号","名称","叠加次数","持续时间","发生概率","范围","1x特技项","1x修改值",
                            "2x特技项","2x修改值","3x特技项","3x修改值"};
        /// <summary>
        /// Selection holder for the lastskill list. Unlike most holders, it also receives the first
        /// selected row's name.
        /// </summary>
        public lastskills.selectitem lastskillselectitems = new lastskills.selectitem();
        /// <summary>
        /// Count of lastskill rows. It must not exceed the 48 slots of lastskillsname, since row i
        /// reads lastskillsname[i].
        /// </summary>
        public int lastskillsnum = 48;
        public int lastskillnum = 12;

        /// <summary>
        /// Rows of the learned skill table, bound to listView_learnedskills and written back by
        /// position in savelearnedskills.
        /// </summary>
        public ObservableCollection<learnedskills.learnedskill> learnedskillitems;
        /// <summary>
        /// Learned skill headers. Column 0 binds num and each column k binds [k-1], so the 名称 and
        /// 说明 columns read indexers 0 and 1 rather than a name property.
        /// </summary>
        public static string[] gridViewname_learnedskills = {"编号","名称","说明","1x特技项","1x修改值","2x特技项","2x修改值","3x特技项","3x修改值",
                            "4x特技项","4x修改值"};
        /// <summary>
        /// Selection holder for the learned skill list.
        /// </summary>
        public learnedskills.selectitem learnedskillselectitems = new learnedskills.selectitem();
        /// <summary>
        /// Number of learned skill rows built by loadlearnedskills and saved by savelearnedskills.
        /// </summary>
        public int learnedskillsnum = 50;
        public int learnedskillnum = 11;

        /// <summary>
        /// Rows of the learned ability table, bound to listView_learnedabilitys.
        /// </summary>
        public ObservableCollection<learnedabilitys.learnedability> learnedabilityitems;
        /// <summary>
        /// Learned ability headers. Column 0 binds num, and the nine others bind indexers [0] to
        /// [8].
        /// </summary>
        public static string[] gridViewname_learnedabilitys = {"编号","启用","基础战法","连锁率","连锁1","连锁2","连锁3",
                            "连锁组号","是否为组合","连锁优先级"};
        /// <summary>
        /// Selection holder for the learned ability list.
        /// </summary>
        public learnedabilitys.selectitem learnedabilityselectitems = new learnedabilitys.selectitem();
        /// <summary>
        /// Number of learned ability rows built and saved.
        /// </summary>
        public int learnedabilitysnum = 50;
        public int learnedabilitynum = 10;

        /// <summary>
        /// Rows of the attribute table. Their name values are copied back into attributesname by
        /// namesave_Click.
        /// </summary>
        public ObservableCollection<attributes.attribute> attributeitems;
        /// <summary>
        /// Attribute headers: num, name, then indexers [0] to [5] for the six remaining columns.
        /// </summary>
        public static string[] gridViewname_attributes = {"编号","名称","普攻动画","普攻音效","特攻动画","特攻音效","战法动画","战法音效"};
        /// <summary>
        /// Selection holder for the attribute list. It also receives the first selected row's name.
        /// </summary>
        public attributes.selectitem attributeselectitems = new attributes.selectitem();
        /// <summary>
        /// Attribute row count. loadattributes and namesave_Click both index attributesname up to
        /// this count, so it must stay within that array's eight slots.
        /// </summary>
        public int attributesnum = 8;
        public int attributenum = 8;

        /// <summary>
        /// Rows of the army attribute table, one per entry of arms.
        /// </summary>
        public ObservableCollection<armyattributes.armyattribute> armyattributeitems;
        /// <summary>
        /// Army attribute headers. The first five are fixed. For k from 5 to 12, loadarmyattributes
        /// replaces the default with the attribute name in slot k-5 followed by 吸收 when that name
        /// is not empty. The bindings stay num, name and [k-2].
        /// </summary>
        public static string[] gridViewname_armyattributes = {"编号","兵种","普攻属性","特攻属性","战法属性","属性1吸收","属性2吸收","属性3吸收","属性4吸收",
                            "属性5吸收","属性6吸收","属性7吸收","属性8吸收"};
        /// <summary>
        /// Row names for the 18 army attribute rows, passed by position to each row constructor.
        /// </summary>
        public static string[] arms = {"战士","骑士","射手","冲车","投石","剑士","圣骑","狙击手","勇者","龙骑","机甲","火枪手","乐队","冰甲","战车",
                            "驯兽师","装甲","魔女"};
        /// <summary>
        /// Selection holder for the army attribute list.
        /// </summary>
        public armyattributes.selectitem armyattributeselectitems = new armyattributes.selectitem();
        /// <summary>
        /// Army attribute row count. It must not exceed the 18 names in arms, since row i reads
        /// arms[i].
        /// </summary>
        public int armyattributesnum = 18;
        public int armyattributenum = 13;

        /// <summary>
        /// The eight absorption columns (k from 5 to 12) of the army attribute grid. They are held
        /// as the same column objects that sit in the grid, so a change made through this list
        /// shows in the grid. loadarmyattributes clears and refills it on every load.
        /// </summary>
        public System.Collections.Generic.List<GridViewColumn> gridView_armyattributes_Columns = new System.Collections.Generic.List<GridViewColumn>();
        
        /// <summary>
        /// Rows of the city-count table, bound to listView_citysnums.
        /// </summary>
        public ObservableCollection<citysnums.citysnum> citysnumitems;
        /// <summary>
        /// City-count headers. Column 0 binds num, and the five others bind indexers [0] to [4].
        /// </summary>
        public static string[] gridViewname_citysnums = {"编号","特技项","修改值","城市系数","城市阈值","高于阈值存在"};
        /// <summary>
        /// Selection holder for the city-count list.
        /// </summary>
        public citysnums.selectitem citysnumselectitems = new citysnums.selectitem();
        /// <summary>
        /// Number of city-count rows built and saved.
        /// </summary>
        public int citysnumsnum = 32;
        public int citysnumnum = 6;

        /// <summary>
        /// Rows of the composition table, one per entry of compositionskillname.
        /// </summary>
        public ObservableCollection<compositions.composition> compositionitems;
        /// <summary>
        /// Composition headers: num, name, then indexers [0] and [1].
        /// </summary>
        public static string[] gridViewname_compositions = {"编号","名称","延时特技不可叠加","物品特技不可叠加"};

        /// <summary>
        /// The 85 composition names. Entry j names row j and is paired with row j of
        /// compositionskillset, so both arrays must keep the same length and order.
        /// </summary>
        public static string[] compositionskillname = {"统率","武力","智力","战斗力","攻击","防御","机动","破坏","视野","射程",
                            "混乱率","静止率","强制兵种","强制系统","兵击增加等级","统判定","武判定","智判定","挑衅静止时间","战法挑衅抵抗率",
                            "减0.1气率","强制特攻","战法混乱免疫率","战法混乱最低时间","伏兵混乱免疫率","伏兵混乱最低时间 ","战法范围增加",
                            "特攻最低伤害","特攻溅射伤害百分比","特攻混乱率","特攻致伤率","普攻最低伤害","普攻溅射伤害百分比","普攻混乱率",
                            "普攻致伤率","战法最低伤害","战法致伤率","捕缚率","致伤捕缚等","教师特攻增加类","教师特攻增加率","教师普攻增加类",
                            "教师普攻增加率","教师战法增加类","教师战法增加率","教师混乱挑衅增加类","教师混乱挑衅增加率","连锁概率","伏兵率","战法混乱时间抵抗率",
                            "伏兵混乱时间抵抗率","后摇增加比率","自动战法号","特攻间隔百分比","连击间隔倍数","特攻伤害增加百分比","普攻伤害百分比","战法伤害百分比",
                            "特攻防御百分比","普攻防御百分比","战法防御百分比","采配上升0.1率","战法混乱时间增加率","伏兵混乱时间增加率","后摇减少百分比","特攻间隔减少百分比",
                            "普攻自动战法概率","特攻自动战法概率","前摇百分比","教师上限增加","暴击上限增加","吸血率","战法触发延时阶段号","伤害反弹率",
                            "特攻溅射范围","普攻溅射范围","特攻减3气率","普攻减1气率","战法减5气率","普攻对己延时","普攻对敌延时","特攻对己延时",
                            "特攻对敌延时","战法对己延时","战法对敌延时"};
        /// <summary>
        /// One row per composition entry: 85 rows of five numbers, in the same order as
        /// compositionskillname. This window reads only column 0, which becomes the number passed
        /// to the composition constructor. For example, row 10 gives 24 together with the name 混乱率.
        /// </summary>
        public static int[,] compositionskillset = {{4,2,4,-4095,4095},{6,2,4,-4095,4095},{8,2,4,-4095,4095},{10,2,4,-4095,4095},{12,2,4,-4095,4095},
                    {14,2,4,-4095,4095},{16,2,4,-4095,4095},{18,2,4,-4095,4095},{20,2,4,-4095,4095},{22,2,4,-4095,4095},{24,1,5,0,100},{26,1,5,0,100},
                    {28,0,23,0,17},{29,0,24,0,2},{30,0,0,0,2},{31,0,0,0,255},{32,0,0,0,255},{33,0,0,0,255},{34,0,0,0,255},{35,0,2,0,100},{36,0,2,0,100},
                    {37,0,25,0,7},{38,0,2,0,100},{39,0,2,0,255},{40,0,2,0,100},{41,0,2,0,255},{42,0,6,0,8160},{43,0,7,0,32640},{44,0,0,0,255},{45,0,2,0,100},
                    {46,0,2,0,100},{47,0,6,0,8160},{48,0,0,0,255},{49,0,2,0,100},{50,0,2,0,100},{51,0,7,0,32640},{52,0,2,0,100},{53,0,2,0,100},{54,0,0,0,255},
                    {55,0,28,0,2},{56,0,2,0,100},{57,0,28,0,2},{58,0,2,0,100},{59,0,28,0,2},{60,0,2,0,100},{61,0,28,0,2},{62,0,2,0,100},{68,1,5,0,100},
                    {70,1,5,0,100},{72,1,5,0,100},{74,1,5,0,100},{76,1,0,0,30000},{78,1,0,0,8191},{80,1,8,0,200},{82,1,9,0,120},{84,1,10,0,2000},{86,1,10,0,2000},
                    {88,1,10,0,2000},{90,1,11,0,100},{92,1,11,0,100},{94,1,11,0,100},{96,1,5,0,100},{98,1,0,0,30000},{100,1,0,0,30000},{102,1,5,0,100},
                    {104,1,12,0,100},{106,1,5,0,100},{108,1,5,0,100},{110,1,13,0,30000},{112,0,0,0,255},{113,0,7,0,32640},{114,0,0,0,255},{115,0,0,0,31},
                    {116,0,0,0,255},{117,0,14,0,6375},{118,0,14,0,6375},{119,0,2,0,100},{120,0,2,0,100},{121,0,2,0,100},{122,0,0,0,255},{123,0,0,0,255},
                    {124,0,0,0,255},{125,0,0,0,255},{126,0,0,0,255},{127,0,0,0,255}};
        /// <summary>
        /// Selection holder for the composition list.
        /// </summary>
        public compositions.selectitem compositionselectitems = new compositions.selectitem();
        /// <summary>
        /// Composition row count. It must not exceed the 85 rows shared by compositionskillset and
        /// compositionskillname.
        /// </summary>
        public int compositionsnum = 85;
        public int compositionnum = 4;
        
        /// <summary>
        /// The single cap row, bound to listView_caps and opened directly through
        /// capitems[0].window().
        /// </summary>
        public ObservableCollection<caps.cap> capitems;
        /// <summary>
        /// The 33 cap headers. Column k binds indexer [k], with no num or name column.
        /// </summary>
        public static string[] gridViewname_caps = {"小兵全女化开关","兵种顺逆相克开关","结婚补丁开关","异族出征兵种开关","习得特技战法概率",
                            "募兵量COST绑定开关","COST他多主军增加值","COST他多全军增加值","COST我多主军增加值","COST我多全军增加值","COST玩家主军值","COST玩家全军值",
                            "COST电脑主军值","COST电脑全军值","1直接攻击体力概率","2直接攻击体力概率","3直接攻击体力概率","玩家城市乘方数","玩家城市比例除法系数",
                            "玩家城市比例乘法系数","玩家城市数特技","山贼召唤需集合物品数","物品1","物品2","物品3","物品4","物品5","物品6","物品7",
                            "登人界面是否显示·替换状态","一特技是否显示·替换身分","二特技是否显示·替换状态","三特技是否显示·替换性别"};

        /// <summary>
        /// One cap row is built. The double-click and menu handlers open capitems[0].
        /// </summary>
        public int capsnum = 1;
        public int capnum = 33;

        /// <summary>
        /// Number of memcharact rows loadmemcharacts builds. It matches the 1500 rows of
        /// charactsname, which the same method fills.
        /// </summary>
        private int memcharactsnum = 1500;
        /// <summary>
        /// Number of memitem rows loadmemitems builds. It matches the 300 slots of itemsname.
        /// </summary>
        private int memitemsnum = 300;
        /// <summary>
        /// Only 255 ability names come from memability rows, though abilitysname has 1024 slots.
        /// getabilityname later fills slots by numadd.
        /// </summary>
        private int memabilitysnum = 255;
        /// <summary>
        /// Filled and read by loadmemcharacts to copy names and values into charactsname.
        /// </summary>
        private ObservableCollection<memcharacts.memcharact> memcharactitems;
        /// <summary>
        /// Filled and read by loadmemitems to copy names into itemsname.
        /// </summary>
        private ObservableCollection<memitems.memitem> memitemitems;
        /// <summary>
        /// Filled and read by loadmemabilitys to copy names into abilitysname.
        /// </summary>
        private ObservableCollection<memabilitys.memability> memabilityitems;
    
        //窗口操作
        public MainWindow () {
            // Assigned before InitializeComponent, so anything the XAML load triggers can already
            // find this window through mw.
            mw = this;

            InitializeComponent ();
            // The transtbl tables are prepared once per window, before any menu command can read
            // or write a file.
            _rulesdata.transtbl.openJIS2GBK();
            _rulesdata.transtbl.openGBK2JIS();
            _rulesdata.transtbl.openJIS2GBK_on ();
        }

        /// <summary>
        /// Header-click handler shared by all sixteen character lists. It works on sender, so the
        /// sort applies to the list that was clicked. Clicks that do not originate on a column
        /// header are ignored.
        /// </summary>
        private void listView_characts_Click(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is GridViewColumnHeader)
            {
                GridViewColumn gridViewColumn = (e.OriginalSource as GridViewColumnHeader).Column;
                if (gridViewColumn != null)
                {
                    // The sort key is the column's binding path, such as num, name or an indexer
                    // like [12], so rows sort by the bound value and not by the header text.
                    string sortBy = ((gridViewColumn.DisplayMemberBinding as Binding).Path).Path;

                    ListView list = (ListView)sender;
                    // All sixteen lists take charactitems as ItemsSource and so share its default
                    // collection view. A sort set through one list therefore shows in every
                    // character tab.
                    SortDescriptionCollection sdc = list.Items.SortDescriptions;
                    ListSortDirection sortDirection = ListSortDirection.Ascending;
                    if (sdc.Count > 0)
                    {
                        // Ascending is 0 and Descending is 1, so (d + 1) % 2 flips the previous
                        // direction: a list sorted Ascending becomes Descending. The flip uses the
                        // old sort even when a different column is clicked, so the first click on
                        // a new column may sort descending.
                        sortDirection = (ListSortDirection)(((int)sdc[0].Direction + 1) % 2);
                        // Only one sort key is kept at a time; the old one is removed before the
                        // new one is added.
                        sdc.Clear();
                    }
                    // With no previous sort, the first click sorts ascending by the clicked
                    // column.
                    sdc.Add(new SortDescription(sortBy, sortDirection));
                }
            }
        }
        /// <summary>
        /// Handles a selection change in any character list and copies that selection into the
        /// fifteen others, so every character tab shows the same rows selected. It also refreshes
        /// the shared selection holder.
        /// </summary>
        private void listView_characts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs only for a change that did not come from this handler's own mirroring; the
            // nested events raised by the lines below see the flag and return.
            if (!flgselectchange)
            {
                flgselectchange = true;
                // A new collection on every change, so the holder never keeps rows from an earlier
                // selection.
                charactselectitems.mySelectedItems = new ObservableCollection<characts.charact>();
                ListView lv = (ListView) sender;
                
                foreach (characts.charact item in lv.SelectedItems)
                {
                    charactselectitems.mySelectedItems.Add(item);
                }
                // When nothing is selected, the other lists keep their previous selection and the
                // holder keeps its old dou, boo and str.
                if (charactselectitems.mySelectedItems.Count > 0)
                {
                    // Each other list receives the same selection: SelectedItems is cleared,
                    // SelectedItem is set to the first row, then every selected row is added. The
                    // list that raised the event is skipped because it already holds the
                    // selection.
                    if (!lv.Equals(listView_characts0))
                    {
                        listView_characts0.SelectedItems.Clear();
                        listView_characts0.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts0.SelectedItems.Add(item);
                        }
                    }
                    if (!lv.Equals(listView_characts1))
                    {
                        listView_characts1.SelectedItems.Clear();
                        listView_characts1.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts1.SelectedItems.Add(item);
                        }
                    }
                    if (!lv.Equals(listView_characts2))
                    {
                        listView_characts2.SelectedItems.Clear();
                        listView_characts2.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts2.SelectedItems.Add(item);
                        }
                    }
                    if (!lv.Equals(listView_characts3))
                    {
                        listView_characts3.SelectedItems.Clear();
                        listView_characts3.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts3.SelectedItems.Add(item);
                        }
                    }
                    if (!lv.Equals(listView_characts4))
                    {
                        listView_characts4.SelectedItems.Clear();
                        listView_characts4.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts4.SelectedItems.Add(item);
                        }
                    }
                    if (!lv.Equals(listView_characts5))
                    {
                        listView_characts5.SelectedItems.Clear();
                        listView_characts5.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts5.SelectedItems.Add(item);
                        }
                    }
                    if (!lv.Equals(listView_characts6))
                    {
                        listView_characts6.SelectedItems.Clear();
                        listView_characts6.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts6.SelectedItems.Add(item);
                        }
                    }
                    if (!lv.Equals(listView_characts7))
                    {
                        listView_characts7.SelectedItems.Clear();
                        listView_characts7.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts7.SelectedItems.Add(item);
                        }
                    }
                    if (!lv.Equals(listView_characts8))
                    {
                        listView_characts8.SelectedItems.Clear();
                        listView_characts8.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts8.SelectedItems.Add(item);
                        }
                    }
                    if (!lv.Equals(listView_characts9))
                    {
                        listView_characts9.SelectedItems.Clear();
                        listView_characts9.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts9.SelectedItems.Add(item);
                        }
                    }
                    if (!lv.Equals(listView_characts10))
                    {
                        listView_characts10.SelectedItems.Clear();
                        listView_characts10.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts10.SelectedItems.Add(item);
                        }
                    }
                    if (!lv.Equals(listView_characts11))
                    {
                        listView_characts11.SelectedItems.Clear();
                        listView_characts11.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts11.SelectedItems.Add(item);
                        }
                    }
                    if (!lv.Equals(listView_characts12))
                    {
                        listView_characts12.SelectedItems.Clear();
                        listView_characts12.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts12.SelectedItems.Add(item);
                        }
                    }
                    if (!lv.Equals(listView_characts13))
                    {
                        listView_characts13.SelectedItems.Clear();
                        listView_characts13.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts13.SelectedItems.Add(item);
                        }
                    }
                    if (!lv.Equals(listView_characts14))
                    {
                        listView_characts14.SelectedItems.Clear();
                        listView_characts14.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts14.SelectedItems.Add(item);
                        }
                    }
                    // The last of the sixteen mirroring blocks. A new character tab would need its
                    // own block here to stay in step.
                    if (!lv.Equals(listView_characts15))
                    {
                        listView_characts15.SelectedItems.Clear();
                        listView_characts15.SelectedItem = charactselectitems.mySelectedItems[0];
                        foreach (characts.charact item in charactselectitems.mySelectedItems)
                        {
                            listView_characts15.SelectedItems.Add(item);
                        }
                    }
                    // The holder's dou, boo and str come from the first selected row only. Values
                    // of the other selected rows are not copied.
                    charactselectitems.dou = charactselectitems.mySelectedItems[0].dou;
                    charactselectitems.boo = charactselectitems.mySelectedItems[0].boo;
                    charactselectitems.str = charactselectitems.mySelectedItems[0].str;
                }
                // Cleared before the status text is set, so the next user selection is mirrored
                // again.
                flgselectchange = false;
                // Reports the count of the list that raised the event; after mirroring, the other
                // lists normally hold the same rows.
                textBlock.Text = "当前列表已选中" + System.Convert.ToString(lv.SelectedItems.Count) + "项";
            }
        }
        /// <summary>
        /// A double-click on any character list opens the edit window for the current holder.
        /// </summary>
        private void listView_characts_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            charactselectitems.window();
        }
        /// <summary>
        /// The menu entry opens the same window as a double-click, with whatever selection the
        /// holder has.
        /// </summary>
        private void menuItem_characts_Click(object sender, RoutedEventArgs e)
        {
            charactselectitems.window();
        }
        /// <summary>
        /// Builds the 868 character columns across sixteen grids and the character rows. It reads
        /// attributesname, lastskillsname, charactsname and characts_window.dox, so those must be
        /// ready first. Grid 0 receives the eight leading columns, and grids 1 to 15 receive num,
        /// name and the data columns routed to them.
        /// </summary>
        private void loadcharacts() {
            charactitems = new ObservableCollection<characts.charact>();
            // Each grid's header list is recreated with room for 100 headers, so names from a
            // previous load are dropped.
            gridView_characts0name = new string[100];
            gridView_characts1name = new string[100];
            gridView_characts2name = new string[100];
            gridView_characts3name = new string[100];
            gridView_characts4name = new string[100];
            gridView_characts5name = new string[100];
            gridView_characts6name = new string[100];
            gridView_characts7name = new string[100];
            gridView_characts8name = new string[100];
            gridView_characts9name = new string[100];
            gridView_characts10name = new string[100];
            gridView_characts11name = new string[100];
            gridView_characts12name = new string[100];
            gridView_characts13name = new string[100];
            gridView_characts14name = new string[100];
            gridView_characts15name = new string[100];
            // c[n] counts the headers written for grid n and is the next free slot in its name
            // array.
            int[] c = new int[16];

            //特技列表数据绑定（特技表格数据，包括表头和绑定项）
            gridView_characts0.Columns.Clear();
            // Columns from an earlier load are removed first, so reopening a file rebuilds the
            // grids instead of appending to them.
            gridView_characts1.Columns.Clear();
            gridView_characts2.Columns.Clear();
            gridView_characts3.Columns.Clear();
            gridView_characts4.Columns.Clear();
            gridView_characts5.Columns.Clear();
            gridView_characts6.Columns.Clear();
            gridView_characts7.Columns.Clear();
            gridView_characts8.Columns.Clear();
            gridView_characts9.Columns.Clear();
            gridView_characts10.Columns.Clear();
            gridView_characts11.Columns.Clear();
            gridView_characts12.Columns.Clear();
            gridView_characts13.Columns.Clear();
            gridView_characts14.Columns.Clear();
            gridView_characts15.Columns.Clear();
            // k covers 8 fixed columns and 860 data columns. Data column k maps to row indexer k -
            // 8, giving 0 to 859.
            for (int k = 0; k < 868; k++) {
                //添加相应列
                GridViewColumn gvccX = new GridViewColumn();
                // Header choice: fixed names for k below 8, attribute names for the last eight
                // columns, lastskill names for three blocks, and otherwise the built-in name for
                // index k - 8.
                if (k < 8) {
                    gvccX.Header = gridViewname_charactsX[k];
                } else if (k > 859) {
                    if (attributesname[k - 860] != ""){
                    gvccX.Header = attributesname[k - 860]+"吸收";} else {
                    gvccX.Header = characts.charactsname[k - 8];}
                } else {
                    // Three 48-column blocks, at indexes 232–279, 512–559 and 792–839 and spaced
                    // 280 apart, take lastskill names, since ((k - 8) % 280) - 232 gives 0 to 47.
                    // For k = 530, index 522 % 280 = 242, and 242 minus 232 gives name 10. An
                    // empty name falls back to the built-in header.
                    if ((k > 239 && k < 288) || (k > 519 && k < 568) || (k > 799 && k < 848)) {
                        if (lastskillsname[((k - 8) % 280) - 232] != ""){
                        gvccX.Header = lastskillsname[((k - 8) % 280) - 232];} else {
                        gvccX.Header = characts.charactsname[k - 8];}
                    } else {
                        gvccX.Header = characts.charactsname[k - 8];}
                }
                // The eight fixed columns bind named properties, and every data column binds the
                // row indexer; for example, k = 100 binds [92].
                if (k == 0) {
                    gvccX.DisplayMemberBinding = new Binding("num");
                } else if (k == 1) {
                    gvccX.DisplayMemberBinding = new Binding("name");
                } else if (k == 2) {
                    gvccX.DisplayMemberBinding = new Binding("ability1");
                } else if (k == 3) {
                    gvccX.DisplayMemberBinding = new Binding("ability2");
                } else if (k == 4) {
                    gvccX.DisplayMemberBinding = new Binding("ability3");
                } else if (k == 5) {
                    gvccX.DisplayMemberBinding = new Binding("ability4");
                } else if (k == 6) {
                    gvccX.DisplayMemberBinding = new Binding("armys");
                } else if (k == 7) {
                    gvccX.DisplayMemberBinding = new Binding("abilitys");
                } else {
                    gvccX.DisplayMemberBinding = new Binding("[" + System.Convert.ToString(k - 8) + "]");
                }

                // num and name are repeated in every grid so each tab identifies its rows. Grid 0
                // keeps gvccX, while grids 1 to 15 each get their own column object with the same
                // header and binding.
                if (k < 2) {
                    GridViewColumn gvcc1 = new GridViewColumn();
                    GridViewColumn gvcc2 = new GridViewColumn();
                    GridViewColumn gvcc3 = new GridViewColumn();
                    GridViewColumn gvcc4 = new GridViewColumn();
                    GridViewColumn gvcc5 = new GridViewColumn();
                    GridViewColumn gvcc6 = new GridViewColumn();
                    GridViewColumn gvcc7 = new GridViewColumn();
                    GridViewColumn gvcc8 = new GridViewColumn();
                    GridViewColumn gvcc9 = new GridViewColumn();
                    GridViewColumn gvcc10 = new GridViewColumn();
                    GridViewColumn gvcc11 = new GridViewColumn();
                    GridViewColumn gvcc12 = new GridViewColumn();
                    GridViewColumn gvcc13 = new GridViewColumn();
                    GridViewColumn gvcc14 = new GridViewColumn();
                    GridViewColumn gvcc15 = new GridViewColumn();
                    gvcc1.Header = gridViewname_charactsX[k];
                    gvcc2.Header = gridViewname_charactsX[k];
                    gvcc3.Header = gridViewname_charactsX[k];
                    gvcc4.Header = gridViewname_charactsX[k];
                    gvcc5.Header = gridViewname_charactsX[k];
                    gvcc6.Header = gridViewname_charactsX[k];
                    gvcc7.Header = gridViewname_charactsX[k];
                    gvcc8.Header = gridViewname_charactsX[k];
                    gvcc9.Header = gridViewname_charactsX[k];
                    gvcc10.Header = gridViewname_charactsX[k];
                    gvcc11.Header = gridViewname_charactsX[k];
                    gvcc12.Header = gridViewname_charactsX[k];
                    gvcc13.Header = gridViewname_charactsX[k];
                    gvcc14.Header = gridViewname_charactsX[k];
                    gvcc15.Header = gridViewname_charactsX[k];
                    if (k == 0) {
                        gvcc1.DisplayMemberBinding = new Binding("num");
                        gvcc2.DisplayMemberBinding = new Binding("num");
                        gvcc3.DisplayMemberBinding = new Binding("num");
                        gvcc4.DisplayMemberBinding = new Binding("num");
                        gvcc5.DisplayMemberBinding = new Binding("num");
                        gvcc6.DisplayMemberBinding = new Binding("num");
                        gvcc7.DisplayMemberBinding = new Binding("num");
                        gvcc8.DisplayMemberBinding = new Binding("num");
                        gvcc9.DisplayMemberBinding = new Binding("num");
                        gvcc10.DisplayMemberBinding = new Binding("num");
                        gvcc11.DisplayMemberBinding = new Binding("num");
                        gvcc12.DisplayMemberBinding = new Binding("num");
                        gvcc13.DisplayMemberBinding = new Binding("num");
                        gvcc14.DisplayMemberBinding = new Binding("num");
                        gvcc15.DisplayMemberBinding = new Binding("num");
                    } else if (k == 1) {
                        gvcc1.DisplayMemberBinding = new Binding("name");
                        gvcc2.DisplayMemberBinding = new Binding("name");
                        gvcc3.DisplayMemberBinding = new Binding("name");
                        gvcc4.DisplayMemberBinding = new Binding("name");
                        gvcc5.DisplayMemberBinding = new Binding("name");
                        gvcc6.DisplayMemberBinding = new Binding("name");
                        gvcc7.DisplayMemberBinding = new Binding("name");
                        gvcc8.DisplayMemberBinding = new Binding("name");
                        gvcc9.DisplayMemberBinding = new Binding("name");
                        gvcc10.DisplayMemberBinding = new Binding("name");
                        gvcc11.DisplayMemberBinding = new Binding("name");
                        gvcc12.DisplayMemberBinding = new Binding("name");
                        gvcc13.DisplayMemberBinding = new Binding("name");
                        gvcc14.DisplayMemberBinding = new Binding("name");
                        gvcc15.DisplayMemberBinding = new Binding("name");
                    }
                    gridView_characts0.Columns.Add(gvccX);
                    gridView_characts1.Columns.Add(gvcc1);
                    gridView_characts2.Columns.Add(gvcc2);
                    gridView_characts3.Columns.Add(gvcc3);
                    gridView_characts4.Columns.Add(gvcc4);
                    gridView_characts5.Columns.Add(gvcc5);
                    gridView_characts6.Columns.Add(gvcc6);
                    gridView_characts7.Columns.Add(gvcc7);
                    gridView_characts8.Columns.Add(gvcc8);
                    gridView_characts9.Columns.Add(gvcc9);
                    gridView_characts10.Columns.Add(gvcc10);
                    gridView_characts11.Columns.Add(gvcc11);
                    gridView_characts12.Columns.Add(gvcc12);
                    gridView_characts13.Columns.Add(gvcc13);
                    gridView_characts14.Columns.Add(gvcc14);
                    gridView_characts15.Columns.Add(gvcc15);
                    // Header names are recorded in the order the columns are added, which keeps
                    // each name array aligned with its grid's columns for the search dialog.
                    gridView_characts0name[c[0]] = (string)gvccX.Header;
                    c[0]++;
                    gridView_characts1name[c[1]] = (string)gvccX.Header;
                    c[1]++;
                    gridView_characts2name[c[2]] = (string)gvccX.Header;
                    c[2]++;
                    gridView_characts3name[c[3]] = (string)gvccX.Header;
                    c[3]++;
                    gridView_characts4name[c[4]] = (string)gvccX.Header;
                    c[4]++;
                    gridView_characts5name[c[5]] = (string)gvccX.Header;
                    c[5]++;
                    gridView_characts6name[c[6]] = (string)gvccX.Header;
                    c[6]++;
                    gridView_characts7name[c[7]] = (string)gvccX.Header;
                    c[7]++;
                    gridView_characts8name[c[8]] = (string)gvccX.Header;
                    c[8]++;
                    gridView_characts9name[c[9]] = (string)gvccX.Header;
                    c[9]++;
                    gridView_characts10name[c[10]] = (string)gvccX.Header;
                    c[10]++;
                    gridView_characts11name[c[11]] = (string)gvccX.Header;
                    c[11]++;
                    gridView_characts12name[c[12]] = (string)gvccX.Header;
                    c[12]++;
                    gridView_characts13name[c[13]] = (string)gvccX.Header;
                    c[13]++;
                    gridView_characts14name[c[14]] = (string)gvccX.Header;
                    c[14]++;
                    gridView_characts15name[c[15]] = (string)gvccX.Header;
                    c[15]++;
                } else if (k < 8) {
                    gridView_characts0.Columns.Add(gvccX);
                    gridView_characts0name[c[0]] = (string)gvccX.Header;
                    c[0]++;
                } else {
                    // Data columns are routed by the first entry of their characts_window.dox row:
                    // below 14 to grid 1, 14–19 grid 2, 20–26 grid 3, 27–33 grid 4, 34–41 grid 5,
                    // 42–113 grid 6, 114–119 grid 7, 120–126 grid 8, 127–133 grid 9, 134–141 grid
                    // 10, 142–213 grid 11, 214–219 grid 12, 220–226 grid 13, 227–233 grid 14,
                    // 234–241 grid 15. For example, 118 lands in grid 7.
                    if (characts_window.dox[k - 8, 0] < 14) {
                        gridView_characts1.Columns.Add(gvccX);
                        gridView_characts1name[c[1]] = (string)gvccX.Header;
                        c[1]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] < 20) {
                        gridView_characts2.Columns.Add(gvccX);
                        gridView_characts2name[c[2]] = (string)gvccX.Header;
                        c[2]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] < 27) {
                        gridView_characts3.Columns.Add(gvccX);
                        gridView_characts3name[c[3]] = (string)gvccX.Header;
                        c[3]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] < 34) {
                        gridView_characts4.Columns.Add(gvccX);
                        gridView_characts4name[c[4]] = (string)gvccX.Header;
                        c[4]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] < 42) {
                        gridView_characts5.Columns.Add(gvccX);
                        gridView_characts5name[c[5]] = (string)gvccX.Header;
                        c[5]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] < 114) {
                        gridView_characts6.Columns.Add(gvccX);
                        gridView_characts6name[c[6]] = (string)gvccX.Header;
                        c[6]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] < 120) {
                        gridView_characts7.Columns.Add(gvccX);
                        gridView_characts7name[c[7]] = (string)gvccX.Header;
                        c[7]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] < 127) {
                        gridView_characts8.Columns.Add(gvccX);
                        gridView_characts8name[c[8]] = (string)gvccX.Header;
                        c[8]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] < 134) {
                        gridView_characts9.Columns.Add(gvccX);
                        gridView_characts9name[c[9]] = (string)gvccX.Header;
                        c[9]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] < 142) {
                        gridView_characts10.Columns.Add(gvccX);
                        gridView_characts10name[c[10]] = (string)gvccX.Header;
                        c[10]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] < 214) {
                        gridView_characts11.Columns.Add(gvccX);
                        gridView_characts11name[c[11]] = (string)gvccX.Header;
                        c[11]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] < 220) {
                        gridView_characts12.Columns.Add(gvccX);
                        gridView_characts12name[c[12]] = (string)gvccX.Header;
                        c[12]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] < 227) {
                        gridView_characts13.Columns.Add(gvccX);
                        gridView_characts13name[c[13]] = (string)gvccX.Header;
                        c[13]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] < 234) {
                        gridView_characts14.Columns.Add(gvccX);
                        gridView_characts14name[c[14]] = (string)gvccX.Header;
                        c[14]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] < 242) {
                        gridView_characts15.Columns.Add(gvccX);
                        gridView_characts15name[c[15]] = (string)gvccX.Header;
                        c[15]++;
                    } else 
                    if (characts_window.dox[k - 8, 0] > 299) {
                        gridView_characts0.Columns.Add(gvccX);
                        gridView_characts0name[c[0]] = (string)gvccX.Header;
                        c[0]++;
                    }
                }                
            }
            //显示项内容数据
            for (int i = 0; i < charactsnum; i++) {
                // Columns 1 to 4 of charactsname are parsed as integers for the four ability
                // values. The row also receives its index, the shared rulesdata, the name, and
                // columns 5 and 6 as strings.
                int ability1 = System.Convert.ToInt32(charactsname[i,1]);
                int ability2 = System.Convert.ToInt32(charactsname[i,2]);
                int ability3 = System.Convert.ToInt32(charactsname[i,3]);
                int ability4 = System.Convert.ToInt32(charactsname[i,4]);
                charactitems.Add(new characts.charact(i,_rulesdata,charactsname[i,0],ability1,ability2,ability3,ability4,charactsname[i,5],charactsname[i,6]));
            }
            //特技列表绑定数据
            listView_characts0.ItemsSource = charactitems;
            // The same collection goes to every character list, so all sixteen tabs show the same
            // row objects and share one collection view.
            listView_characts1.ItemsSource = charactitems;
            listView_characts2.ItemsSource = charactitems;
            listView_characts3.ItemsSource = charactitems;
            listView_characts4.ItemsSource = charactitems;
            listView_characts5.ItemsSource = charactitems;
            listView_characts6.ItemsSource = charactitems;
            listView_characts7.ItemsSource = charactitems;
            listView_characts8.ItemsSource = charactitems;
            listView_characts9.ItemsSource = charactitems;
            listView_characts10.ItemsSource = charactitems;
            listView_characts11.ItemsSource = charactitems;
            listView_characts12.ItemsSource = charactitems;
            listView_characts13.ItemsSource = charactitems;
            listView_characts14.ItemsSource = charactitems;
            listView_characts15.ItemsSource = charactitems;
        }
        /// <summary>
        /// Writes the rows back by position. Sorting changes only the collection view, not the
        /// collection, so charactitems[i] is still the row built for index i.
        /// </summary>
        private void savecharacts() {
            for (int i = 0; i < charactsnum; i++) {
                charactitems[i].setdata(_rulesdata);
            }
        }
        /// <summary>
        /// Same direction toggle as the character handler, but tied to listView_items instead of
        /// sender.
        /// </summary>
        private void listView_items_Click(object sender, RoutedEventArgs e) {
            if (e.OriginalSource is GridViewColumnHeader) {
                GridViewColumn gridViewColumn = (e.OriginalSource as GridViewColumnHeader).Column;
                if (gridViewColumn != null) {
                    string sortBy = ((gridViewColumn.DisplayMemberBinding as Binding).Path).Path;

                    SortDescriptionCollection sdc = listView_items.Items.SortDescriptions;
                    ListSortDirection sortDirection = ListSortDirection.Ascending;
                    if (sdc.Count > 0) {
                        sortDirection = (ListSortDirection)(((int)sdc[0].Direction + 1) % 2);
                        sdc.Clear();
                    }
                    sdc.Add(new SortDescription(sortBy, sortDirection));
                }
            }
        }
        /// <summary>
        /// Rebuilds the item holder from listView_items. An empty selection returns early, leaving
        /// dou, boo, str and the status text as they were.
        /// </summary>
        private void listView_items_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            itemselectitems.mySelectedItems = new ObservableCollection<items.item>();
            foreach (items.item item in listView_items.SelectedItems) {
                itemselectitems.mySelectedItems.Add(item);
            }
            if (itemselectitems.mySelectedItems.Count < 1) return;
            itemselectitems.dou = itemselectitems.mySelectedItems[0].dou;
            itemselectitems.boo = itemselectitems.mySelectedItems[0].boo;
            itemselectitems.str = itemselectitems.mySelectedItems[0].str;
            textBlock.Text = "当前列表已选中" + System.Convert.ToString(listView_items.SelectedItems.Count) + "项";
        }
        /// <summary>
        /// A double-click opens the item edit window for the current holder.
        /// </summary>
        private void listView_items_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            itemselectitems.window();
        }
        private void menuItem_items_Click(object sender, RoutedEventArgs e) {
            itemselectitems.window();
        }
        /// <summary>
        /// Rebuilds the item grid's columns and creates one row per item from the shared rulesdata
        /// and itemsname.
        /// </summary>
        private void loaditems() {
            itemitems = new ObservableCollection<items.item>();
            gridView_items.Columns.Clear();
            for (int k = 0; k < gridViewname_items.Length; k++) {
                GridViewColumn gvcc = new GridViewColumn();
                gvcc.Header = gridViewname_items[k];
                if (k == 0) {
                    gvcc.DisplayMemberBinding = new Binding("num");
                } else if (k == 1) {
                    gvcc.DisplayMemberBinding = new Binding("name");
                } else {
                    gvcc.DisplayMemberBinding = new Binding("[" + System.Convert.ToString(k - 2) + "]");
                }
                gridView_items.Columns.Add(gvcc);
            }
            // Row i takes itemsname[i] as its name, so itemsname must be filled before this runs.
            for (int i = 0; i < itemsnum; i++) {
                itemitems.Add(new items.item(i,_rulesdata,itemsname[i]));
            }
            listView_items.ItemsSource = itemitems;
        }
        /// <summary>
        /// Pushes each item row back into rulesdata in collection order; sorting the list does not
        /// change that order.
        /// </summary>
        private void saveitems() {
            for (int i = 0; i < itemsnum; i++) {
                itemitems[i].setdata(_rulesdata);
            }
        }

        /// <summary>
        /// Header-click sort for the ability list, using the same single-key direction toggle.
        /// </summary>
        private void listView_abilitys_Click(object sender, RoutedEventArgs e) {
            if (e.OriginalSource is GridViewColumnHeader) {
                GridViewColumn gridViewColumn = (e.OriginalSource as GridViewColumnHeader).Column;
                if (gridViewColumn != null) {
                    string sortBy = ((gridViewColumn.DisplayMemberBinding as Binding).Path).Path;

                    SortDescriptionCollection sdc = listView_abilitys.Items.SortDescriptions;
                    ListSortDirection sortDirection = ListSortDirection.Ascending;
                    if (sdc.Count > 0) {
                        sortDirection = (ListSortDirection)(((int)sdc[0].Direction + 1) % 2);
                        sdc.Clear();
                    }
                    sdc.Add(new SortDescription(sortBy, sortDirection));
                }
            }
        }
        /// <summary>
        /// Refills the ability holder from the current selection; an empty selection leaves the
        /// holder and status text unchanged.
        /// </summary>
        private void listView_abilitys_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            abilityselectitems.mySelectedItems = new ObservableCollection<abilitys.ability>();
            foreach (abilitys.ability item in listView_abilitys.SelectedItems) {
                abilityselectitems.mySelectedItems.Add(item);
            }
            if (abilityselectitems.mySelectedItems.Count < 1) return;
            abilityselectitems.dou = abilityselectitems.mySelectedItems[0].dou;
            abilityselectitems.boo = abilityselectitems.mySelectedItems[0].boo;
            abilityselectitems.str = abilityselectitems.mySelectedItems[0].str;
            textBlock.Text = "当前列表已选中" + System.Convert.ToString(listView_abilitys.SelectedItems.Count) + "项";
        }
        private void listView_abilitys_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            abilityselectitems.window();
        }
        private void menuItem_abilitys_Click(object sender, RoutedEventArgs e) {
            abilityselectitems.window();
        }
        /// <summary>
        /// Ability rows take no name from an array. The name lives in indexer 0, which
        /// getabilityname later copies out.
        /// </summary>
        private void loadabilitys() {
            abilityitems = new ObservableCollection<abilitys.ability>();
            gridView_abilitys.Columns.Clear();
            for (int k = 0; k < gridViewname_abilitys.Length; k++) {
                GridViewColumn gvcc = new GridViewColumn();
                gvcc.Header = gridViewname_abilitys[k];
                if (k == 0) {
                    gvcc.DisplayMemberBinding = new Binding("numadd");
                } else {
                    gvcc.DisplayMemberBinding = new Binding("[" + System.Convert.ToString(k - 1) + "]");
                }
                gridView_abilitys.Columns.Add(gvcc);
            }
            // Rows are built for indexes 0 to 767. getabilityname uses each row's own numadd, not
            // i, as the name slot.
            for (int i = 0; i < abilitysnum; i++) {
                abilityitems.Add(new abilitys.ability(i,_rulesdata));
            }
            listView_abilitys.ItemsSource = abilityitems;
        }
        /// <summary>
        /// Writes every ability row back by position.
        /// </summary>
        private void saveabilitys() {
            for (int i = 0; i < abilitysnum; i++) {
                abilityitems[i].setdata(_rulesdata);
            }
        }

        /// <summary>
        /// Header-click sort for the lastskill list.
        /// </summary>
        private void listView_lastskills_Click(object sender, RoutedEventArgs e) {
            if (e.OriginalSource is GridViewColumnHeader) {
                GridViewColumn gridViewColumn = (e.OriginalSource as GridViewColumnHeader).Column;
                if (gridViewColumn != null) {
                    string sortBy = ((gridViewColumn.DisplayMemberBinding as Binding).Path).Path;

                    SortDescriptionCollection sdc = listView_lastskills.Items.SortDescriptions;
                    ListSortDirection sortDirection = ListSortDirection.Ascending;
                    if (sdc.Count > 0) {
                        sortDirection = (ListSortDirection)(((int)sdc[0].Direction + 1) % 2);
                        sdc.Clear();
                    }
                    sdc.Add(new SortDescription(sortBy, sortDirection));
                }
            }
        }
        /// <summary>
        /// Refills the lastskill holder from the current selection.
        /// </summary>
        private void listView_lastskills_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            lastskillselectitems.mySelectedItems = new ObservableCollection<lastskills.lastskill>();
            foreach (lastskills.lastskill item in listView_lastskills.SelectedItems) {
                lastskillselectitems.mySelectedItems.Add(item);
            }
            if (lastskillselectitems.mySelectedItems.Count < 1) return;
            // Besides dou, boo and str, the lastskill holder receives the first selected row's
            // name.
            lastskillselectitems.names = lastskillselectitems.mySelectedItems[0].name;
            lastskillselectitems.dou = lastskillselectitems.mySelectedItems[0].dou;
            lastskillselectitems.boo = lastskillselectitems.mySelectedItems[0].boo;
            lastskillselectitems.str = lastskillselectitems.mySelectedItems[0].str;
            textBlock.Text = "当前列表已选中" + System.Convert.ToString(listView_lastskills.SelectedItems.Count) + "项";
        }
        private void listView_lastskills_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            lastskillselectitems.window();
        }
        private void menuItem_lastskills_Click(object sender, RoutedEventArgs e) {
            lastskillselectitems.window();
        }
        /// <summary>
        /// Rebuilds the lastskill columns and rows, with row names from lastskillsname.
        /// </summary>
        private void loadlastskills() {
            lastskillitems = new ObservableCollection<lastskills.lastskill>();
            gridView_lastskills.Columns.Clear();
            for (int k = 0; k < gridViewname_lastskills.Length; k++) {
                GridViewColumn gvcc = new GridViewColumn();
                gvcc.Header = gridViewname_lastskills[k];
                if (k == 0) {
                    gvcc.DisplayMemberBinding = new Binding("num");
                } else if (k == 1) {
                    gvcc.DisplayMemberBinding = new Binding("name");
                } else {
                    gvcc.DisplayMemberBinding = new Binding("[" + System.Convert.ToString(k - 2) + "]");
                }
                gridView_lastskills.Columns.Add(gvcc);
            }
            // Row i takes lastskillsname[i]. loadcharacts, which runs just before this in both
            // open paths, has already read the same array for its headers, so character headers
            // follow the array and not these rows.
            for (int i = 0; i < lastskillsnum; i++) {
                lastskillitems.Add(new lastskills.lastskill(i,_rulesdata,lastskillsname[i]));
            }
            listView_lastskills.ItemsSource = lastskillitems;
        }
        /// <summary>
        /// Writes each lastskill row back by position.
        /// </summary>
        private void savelastskills() {
            for (int i = 0; i < lastskillsnum; i++) {
                lastskillitems[i].setdata(_rulesdata);
            }
        }

        /// <summary>
        /// Header-click sort for the learned skill list.
        /// </summary>
        private void listView_learnedskills_Click(object sender, RoutedEventArgs e) {
            if (e.OriginalSource is GridViewColumnHeader) {
                GridViewColumn gridViewColumn = (e.OriginalSource as GridViewColumnHeader).Column;
                if (gridViewColumn != null) {
                    string sortBy = ((gridViewColumn.DisplayMemberBinding as Binding).Path).Path;

                    SortDescriptionCollection sdc = listView_learnedskills.Items.SortDescriptions;
                    ListSortDirection sortDirection = ListSortDirection.Ascending;
                    if (sdc.Count > 0) {
                        sortDirection = (ListSortDirection)(((int)sdc[0].Direction + 1) % 2);
                        sdc.Clear();
                    }
                    sdc.Add(new SortDescription(sortBy, sortDirection));
                }
            }
        }
        /// <summary>
        /// Refills the learned skill holder; an empty selection returns before the status text
        /// changes.
        /// </summary>
        private void listView_learnedskills_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            learnedskillselectitems.mySelectedItems = new ObservableCollection<learnedskills.learnedskill>();
            foreach (learnedskills.learnedskill item in listView_learnedskills.SelectedItems) {
                learnedskillselectitems.mySelectedItems.Add(item);
            }
            if (learnedskillselectitems.mySelectedItems.Count < 1) return;
            learnedskillselectitems.dou = learnedskillselectitems.mySelectedItems[0].dou;
            learnedskillselectitems.boo = learnedskillselectitems.mySelectedItems[0].boo;
            learnedskillselectitems.str = learnedskillselectitems.mySelectedItems[0].str;
            textBlock.Text = "当前列表已选中" + System.Convert.ToString(listView_learnedskills.SelectedItems.Count) + "项";
        }
        private void listView_learnedskills_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            learnedskillselectitems.window();
        }
        private void menuItem_learnedskills_Click(object sender, RoutedEventArgs e) {
            learnedskillselectitems.window();
        }
        /// <summary>
        /// Rebuilds the learned skill columns and rows; the rows need only their index and
        /// rulesdata.
        /// </summary>
        private void loadlearnedskills() {
            learnedskillitems = new ObservableCollection<learnedskills.learnedskill>();
            gridView_learnedskills.Columns.Clear();
            for (int k = 0; k < gridViewname_learnedskills.Length; k++) {
                GridViewColumn gvcc = new GridViewColumn();
                gvcc.Header = gridViewname_learnedskills[k];
                if (k == 0) {
                    gvcc.DisplayMemberBinding = new Binding("num");
                } else {
                    gvcc.DisplayMemberBinding = new Binding("[" + System.Convert.ToString(k - 1) + "]");
                }
                gridView_learnedskills.Columns.Add(gvcc);
            }
            for (int i = 0; i < learnedskillsnum; i++) {
                learnedskillitems.Add(new learnedskills.learnedskill(i,_rulesdata));
            }
            listView_learnedskills.ItemsSource = learnedskillitems;
        }
        /// <summary>
        /// Writes each learned skill row back by position.
        /// </summary>
        private void savelearnedskills() {
            for (int i = 0; i < learnedskillsnum; i++) {
                learnedskillitems[i].setdata(_rulesdata);
            }
        }

        /// <summary>
        /// Header-click sort for the learned ability list.
        /// </summary>
        private void listView_learnedabilitys_Click(object sender, RoutedEventArgs e) {
            if (e.OriginalSource is GridViewColumnHeader) {
                GridViewColumn gridViewColumn = (e.OriginalSource as GridViewColumnHeader).Column;
                if (gridViewColumn != null) {
                    string sortBy = ((gridViewColumn.DisplayMemberBinding as Binding).Path).Path;

                    SortDescriptionCollection sdc = listView_learnedabilitys.Items.SortDescriptions;
                    ListSortDirection sortDirection = ListSortDirection.Ascending;
                    if (sdc.Count > 0) {
                        sortDirection = (ListSortDirection)(((int)sdc[0].Direction + 1) % 2);
                        sdc.Clear();
                    }
                    sdc.Add(new SortDescription(sortBy, sortDirection));
                }
            }
        }
        /// <summary>
        /// Refills the learned ability holder from the current selection.
        /// </summary>
        private void listView_learnedabilitys_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            learnedabilityselectitems.mySelectedItems = new ObservableCollection<learnedabilitys.learnedability>();
            foreach (learnedabilitys.learnedability item in listView_learnedabilitys.SelectedItems) {
                learnedabilityselectitems.mySelectedItems.Add(item);
            }
            if (learnedabilityselectitems.mySelectedItems.Count < 1) return;
            learnedabilityselectitems.dou = learnedabilityselectitems.mySelectedItems[0].dou;
            learnedabilityselectitems.boo = learnedabilityselectitems.mySelectedItems[0].boo;
            learnedabilityselectitems.str = learnedabilityselectitems.mySelectedItems[0].str;
            textBlock.Text = "当前列表已选中" + System.Convert.ToString(listView_learnedabilitys.SelectedItems.Count) + "项";
        }
        private void listView_learnedabilitys_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            learnedabilityselectitems.window();
        }
        private void menuItem_learnedabilitys_Click(object sender, RoutedEventArgs e) {
            learnedabilityselectitems.window();
        }
        /// <summary>
        /// Rebuilds the learned ability columns and rows.
        /// </summary>
        private void loadlearnedabilitys() {
            learnedabilityitems = new ObservableCollection<learnedabilitys.learnedability>();
            gridView_learnedabilitys.Columns.Clear();
            for (int k = 0; k < gridViewname_learnedabilitys.Length; k++) {
                GridViewColumn gvcc = new GridViewColumn();
                gvcc.Header = gridViewname_learnedabilitys[k];
                if (k == 0) {
                    gvcc.DisplayMemberBinding = new Binding("num");
                } else {
                    gvcc.DisplayMemberBinding = new Binding("[" + System.Convert.ToString(k - 1) + "]");
                }
                gridView_learnedabilitys.Columns.Add(gvcc);
            }
            for (int i = 0; i < learnedabilitysnum; i++) {
                learnedabilityitems.Add(new learnedabilitys.learnedability(i,_rulesdata));
            }
            listView_learnedabilitys.ItemsSource = learnedabilityitems;
        }
        /// <summary>
        /// Writes each learned ability row back by position.
        /// </summary>
        private void savelearnedabilitys() {
            for (int i = 0; i < learnedabilitysnum; i++) {
                learnedabilityitems[i].setdata(_rulesdata);
            }
        }

        /// <summary>
        /// Header-click sort for the attribute list.
        /// </summary>
        private void listView_attributes_Click(object sender, RoutedEventArgs e) {
            if (e.OriginalSource is GridViewColumnHeader) {
                GridViewColumn gridViewColumn = (e.OriginalSource as GridViewColumnHeader).Column;
                if (gridViewColumn != null) {
                    string sortBy = ((gridViewColumn.DisplayMemberBinding as Binding).Path).Path;

                    SortDescriptionCollection sdc = listView_attributes.Items.SortDescriptions;
                    ListSortDirection sortDirection = ListSortDirection.Ascending;
                    if (sdc.Count > 0) {
                        sortDirection = (ListSortDirection)(((int)sdc[0].Direction + 1) % 2);
                        sdc.Clear();
                    }
                    sdc.Add(new SortDescription(sortBy, sortDirection));
                }
            }
        }
        /// <summary>
        /// Refills the attribute holder; like the lastskill holder, it also takes the first row's
        /// name.
        /// </summary>
        private void listView_attributes_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            attributeselectitems.mySelectedItems = new ObservableCollection<attributes.attribute>();
            foreach (attributes.attribute item in listView_attributes.SelectedItems) {
                attributeselectitems.mySelectedItems.Add(item);
            }
            if (attributeselectitems.mySelectedItems.Count < 1) return;
            attributeselectitems.names = attributeselectitems.mySelectedItems[0].name;
            attributeselectitems.dou = attributeselectitems.mySelectedItems[0].dou;
            attributeselectitems.boo = attributeselectitems.mySelectedItems[0].boo;
            attributeselectitems.str = attributeselectitems.mySelectedItems[0].str;
            textBlock.Text = "当前列表已选中" + System.Convert.ToString(listView_attributes.SelectedItems.Count) + "项";
        }
        private void listView_attributes_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            attributeselectitems.window();
        }
        private void menuItem_attributes_Click(object sender, RoutedEventArgs e) {
            attributeselectitems.window();
        }
        /// <summary>
        /// Rebuilds the attribute columns and rows, with row names from attributesname.
        /// </summary>
        private void loadattributes() {
            attributeitems = new ObservableCollection<attributes.attribute>();
            gridView_attributes.Columns.Clear();
            for (int k = 0; k < gridViewname_attributes.Length; k++) {
                GridViewColumn gvcc = new GridViewColumn();
                gvcc.Header = gridViewname_attributes[k];
                if (k == 0) {
                    gvcc.DisplayMemberBinding = new Binding("num");
                } else if (k == 1) {
                    gvcc.DisplayMemberBinding = new Binding("name");
                } else {
                    gvcc.DisplayMemberBinding = new Binding("[" + System.Convert.ToString(k - 2) + "]");
                }
                gridView_attributes.Columns.Add(gvcc);
            }
            for (int i = 0; i < attributesnum; i++) {
                // Row i is named from attributesname[i]; rows beyond its eight slots would throw.
                attributeitems.Add(new attributes.attribute(i,_rulesdata,attributesname[i]));
            }
            listView_attributes.ItemsSource = attributeitems;
        }
        /// <summary>
        /// Writes each attribute row back by position.
        /// </summary>
        private void saveattributes() {
            for (int i = 0; i < attributesnum; i++) {
                attributeitems[i].setdata(_rulesdata);
            }
        }

        /// <summary>
        /// Header-click sort for the army attribute list.
        /// </summary>
        private void listView_armyattributes_Click(object sender, RoutedEventArgs e) {
            if (e.OriginalSource is GridViewColumnHeader) {
                GridViewColumn gridViewColumn = (e.OriginalSource as GridViewColumnHeader).Column;
                if (gridViewColumn != null) {
                    string sortBy = ((gridViewColumn.DisplayMemberBinding as Binding).Path).Path;

                    SortDescriptionCollection sdc = listView_armyattributes.Items.SortDescriptions;
                    ListSortDirection sortDirection = ListSortDirection.Ascending;
                    if (sdc.Count > 0) {
                        sortDirection = (ListSortDirection)(((int)sdc[0].Direction + 1) % 2);
                        sdc.Clear();
                    }
                    sdc.Add(new SortDescription(sortBy, sortDirection));
                }
            }
        }
        /// <summary>
        /// Refills the army attribute holder from the current selection.
        /// </summary>
        private void listView_armyattributes_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            armyattributeselectitems.mySelectedItems = new ObservableCollection<armyattributes.armyattribute>();
            foreach (armyattributes.armyattribute item in listView_armyattributes.SelectedItems) {
                armyattributeselectitems.mySelectedItems.Add(item);
            }
            if (armyattributeselectitems.mySelectedItems.Count < 1) return;
            armyattributeselectitems.dou = armyattributeselectitems.mySelectedItems[0].dou;
            armyattributeselectitems.boo = armyattributeselectitems.mySelectedItems[0].boo;
            armyattributeselectitems.str = armyattributeselectitems.mySelectedItems[0].str;
            textBlock.Text = "当前列表已选中" + System.Convert.ToString(listView_armyattributes.SelectedItems.Count) + "项";
        }
        private void listView_armyattributes_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            armyattributeselectitems.window();
        }
        private void menuItem_armyattributes_Click(object sender, RoutedEventArgs e) {
            armyattributeselectitems.window();
        }
        /// <summary>
        /// Rebuilds the army attribute columns, using attribute names for the absorption headers,
        /// and creates one row per entry of arms.
        /// </summary>
        private void loadarmyattributes() {
            armyattributeitems = new ObservableCollection<armyattributes.armyattribute>();
            gridView_armyattributes.Columns.Clear();
            // Cleared along with the grid, so it never holds columns from an earlier load.
            gridView_armyattributes_Columns.Clear();
            for (int k = 0; k < gridViewname_armyattributes.Length; k++) {
                GridViewColumn gvcc = new GridViewColumn();
                if (k < 5) {
                    gvcc.Header = gridViewname_armyattributes[k];
                } else {
                    // For example, k = 5 with a non-empty attribute name 0 gives the header name
                    // followed by 吸收 and the binding [3]. An empty name keeps the default 属性1吸收.
                    if(attributesname[k - 5] != ""){
                    gvcc.Header = attributesname[k - 5]+"吸收";} else {
                    gvcc.Header = gridViewname_armyattributes[k];}
                }
                if (k == 0) {
                    gvcc.DisplayMemberBinding = new Binding("num");
                } else if (k == 1) {
                    gvcc.DisplayMemberBinding = new Binding("name");
                } else {
                    gvcc.DisplayMemberBinding = new Binding("[" + System.Convert.ToString(k - 2) + "]");
                }                
                gridView_armyattributes.Columns.Add(gvcc);
                // Only the absorption columns, k from 5 to 12, are also kept in
                // gridView_armyattributes_Columns.
                if (k >= 5) gridView_armyattributes_Columns.Add(gvcc);
            }
            for (int i = 0; i < armyattributesnum; i++) {
                // Row i takes arms[i] as its name.
                armyattributeitems.Add(new armyattributes.armyattribute(i,_rulesdata,arms[i]));
            }
            listView_armyattributes.ItemsSource = armyattributeitems;
        }
        /// <summary>
        /// Writes each army attribute row back by position.
        /// </summary>
        private void savearmyattributes() {
            for (int i = 0; i < armyattributesnum; i++) {
                armyattributeitems[i].setdata(_rulesdata);
            }
        }

        /// <summary>
        /// Header-click sort for the city-count list.
        /// </summary>
        private void listView_citysnums_Click(object sender, RoutedEventArgs e) {
            if (e.OriginalSource is GridViewColumnHeader) {
                GridViewColumn gridViewColumn = (e.OriginalSource as GridViewColumnHeader).Column;
                if (gridViewColumn != null) {
                    string sortBy = ((gridViewColumn.DisplayMemberBinding as Binding).Path).Path;

                    SortDescriptionCollection sdc = listView_citysnums.Items.SortDescriptions;
                    ListSortDirection sortDirection = ListSortDirection.Ascending;
                    if (sdc.Count > 0) {
                        sortDirection = (ListSortDirection)(((int)sdc[0].Direction + 1) % 2);
                        sdc.Clear();
                    }
                    sdc.Add(new SortDescription(sortBy, sortDirection));
                }
            }
        }
        /// <summary>
        /// Refills the city-count holder from the current selection.
        /// </summary>
        private void listView_citysnums_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            citysnumselectitems.mySelectedItems = new ObservableCollection<citysnums.citysnum>();
            foreach (citysnums.citysnum item in listView_citysnums.SelectedItems) {
                citysnumselectitems.mySelectedItems.Add(item);
            }
            if (citysnumselectitems.mySelectedItems.Count < 1) return;
            citysnumselectitems.dou = citysnumselectitems.mySelectedItems[0].dou;
            citysnumselectitems.boo = citysnumselectitems.mySelectedItems[0].boo;
            citysnumselectitems.str = citysnumselectitems.mySelectedItems[0].str;
            textBlock.Text = "当前列表已选中" + System.Convert.ToString(listView_citysnums.SelectedItems.Count) + "项";
        }
        private void listView_citysnums_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            citysnumselectitems.window();
        }
        private void menuItem_citysnums_Click(object sender, RoutedEventArgs e) {
            citysnumselectitems.window();
        }
        /// <summary>
        /// Rebuilds the city-count columns and rows.
        /// </summary>
        private void loadcitysnums() {
            citysnumitems = new ObservableCollection<citysnums.citysnum>();
            gridView_citysnums.Columns.Clear();
            for (int k = 0; k < gridViewname_citysnums.Length; k++) {
                GridViewColumn gvcc = new GridViewColumn();
                gvcc.Header = gridViewname_citysnums[k];
                if (k == 0) {
                    gvcc.DisplayMemberBinding = new Binding("num");
                } else {
                    gvcc.DisplayMemberBinding = new Binding("[" + System.Convert.ToString(k - 1) + "]");
                }                
                gridView_citysnums.Columns.Add(gvcc);
            }
            for (int i = 0; i < citysnumsnum; i++) {
                citysnumitems.Add(new citysnums.citysnum(i,_rulesdata));
            }
            listView_citysnums.ItemsSource = citysnumitems;
        }
        /// <summary>
        /// Writes each city-count row back by position.
        /// </summary>
        private void savecitysnums() {
            for (int i = 0; i < citysnumsnum; i++) {
                citysnumitems[i].setdata(_rulesdata);
            }
        }

        /// <summary>
        /// Header-click sort for the composition list.
        /// </summary>
        private void listView_compositions_Click(object sender, RoutedEventArgs e) {
            if (e.OriginalSource is GridViewColumnHeader) {
                GridViewColumn gridViewColumn = (e.OriginalSource as GridViewColumnHeader).Column;
                if (gridViewColumn != null) {
                    string sortBy = ((gridViewColumn.DisplayMemberBinding as Binding).Path).Path;

                    SortDescriptionCollection sdc = listView_compositions.Items.SortDescriptions;
                    ListSortDirection sortDirection = ListSortDirection.Ascending;
                    if (sdc.Count > 0) {
                        sortDirection = (ListSortDirection)(((int)sdc[0].Direction + 1) % 2);
                        sdc.Clear();
                    }
                    sdc.Add(new SortDescription(sortBy, sortDirection));
                }
            }
        }
        /// <summary>
        /// Refills the composition holder from the current selection.
        /// </summary>
        private void listView_compositions_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            compositionselectitems.mySelectedItems = new ObservableCollection<compositions.composition>();
            foreach (compositions.composition item in listView_compositions.SelectedItems) {
                compositionselectitems.mySelectedItems.Add(item);
            }
            if (compositionselectitems.mySelectedItems.Count < 1) return;
            compositionselectitems.dou = compositionselectitems.mySelectedItems[0].dou;
            compositionselectitems.boo = compositionselectitems.mySelectedItems[0].boo;
            compositionselectitems.str = compositionselectitems.mySelectedItems[0].str;
            textBlock.Text = "当前列表已选中" + System.Convert.ToString(listView_compositions.SelectedItems.Count) + "项";
        }
        private void listView_compositions_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            compositionselectitems.window();
        }
        private void menuItem_compositions_Click(object sender, RoutedEventArgs e) {
            compositionselectitems.window();
        }
        /// <summary>
        /// Rebuilds the composition columns and creates one row per composition entry.
        /// </summary>
        private void loadcompositions() {
            compositionitems = new ObservableCollection<compositions.composition>();
            gridView_compositions.Columns.Clear();
            for (int i = 0; i < gridViewname_compositions.Length; i++) {
                GridViewColumn gvcc = new GridViewColumn();
                gvcc.Header = gridViewname_compositions[i];
                if (i == 0) {
                    gvcc.DisplayMemberBinding = new Binding("num");
                } else if (i == 1) {
                    gvcc.DisplayMemberBinding = new Binding("name");
                } else {
                    gvcc.DisplayMemberBinding = new Binding("[" + System.Convert.ToString(i - 2) + "]");
                }
                gridView_compositions.Columns.Add(gvcc);
            }
            for (int j = 0; j < compositionsnum; j++) {
                // Row j takes compositionskillset[j,0] as its number and compositionskillname[j]
                // as its name; for example, j = 10 gives 24 and 混乱率.
                compositionitems.Add(new compositions.composition(compositionskillset[j,0],_rulesdata,compositionskillname[j]));
            }
            listView_compositions.ItemsSource = compositionitems;
        }
        /// <summary>
        /// Writes each composition row back by position.
        /// </summary>
        private void savecompositions() {
            for (int i = 0; i < compositionsnum; i++) {
                compositionitems[i].setdata(_rulesdata);
            }
        }
        /// <summary>
        /// Opens the window of the single cap row. capitems is created by loadcaps, so a file must
        /// have been opened first.
        /// </summary>
        private void listView_caps_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            capitems[0].window();
        }
        private void menuItem_caps_Click(object sender, RoutedEventArgs e) {
            capitems[0].window();
        }
        /// <summary>
        /// Rebuilds the cap columns and the single cap row.
        /// </summary>
        private void loadcaps() {
            capitems = new ObservableCollection<caps.cap>();
            gridView_caps.Columns.Clear();
            for (int i = 0; i < gridViewname_caps.Length; i++) {
                GridViewColumn gvcc = new GridViewColumn();
                gvcc.Header = gridViewname_caps[i];
                // No num or name columns: column i binds [i] directly, from 0 to 32.
                gvcc.DisplayMemberBinding = new Binding("[" + System.Convert.ToString(i ) + "]");
                gridView_caps.Columns.Add(gvcc);
            }
            for (int i = 0; i < capsnum; i++) {
                // Cap rows take no index; with capsnum at 1, exactly one row is built.
                capitems.Add(new caps.cap(_rulesdata));
            }
            listView_caps.ItemsSource = capitems;
        }
        /// <summary>
        /// Writes the cap row back into rulesdata.
        /// </summary>
        private void savecaps() {
            for (int i = 0; i < capsnum; i++) {
                capitems[i].setdata(_rulesdata);
            }
        }

        /// <summary>
        /// Reads 1500 memcharact rows and copies their values into charactsname, which loadcharacts
        /// then parses. Ropen runs this only when rmnflag is non-zero, and before loadcharacts.
        /// </summary>
        private void loadmemcharacts() {
            memcharactitems = new ObservableCollection<memcharacts.memcharact>();
            for (int i = 0; i < memcharactsnum; i++) {
                memcharactitems.Add(new memcharacts.memcharact(i,_rulesdata));
            }
            for(int i = 0; i < memcharactsnum; i++) {
                // The name is str[1] followed by str[0], joined with nothing between them.
                charactsname[i,0] = memcharactitems[i].str[1]+memcharactitems[i].str[0];
                charactsname[i,1] = System.Convert.ToString(System.Convert.ToDouble(memcharactitems[i][2]));
                charactsname[i,2] = System.Convert.ToString(System.Convert.ToDouble(memcharactitems[i][3]));
                charactsname[i,3] = System.Convert.ToString(System.Convert.ToDouble(memcharactitems[i][4]));
                charactsname[i,4] = System.Convert.ToString(System.Convert.ToDouble(memcharactitems[i][5]));
                charactsname[i,5] = System.Convert.ToString(memcharactitems[i][6]);
                charactsname[i,6] = System.Convert.ToString(memcharactitems[i][7]);
            }
        }
        /// <summary>
        /// Builds 300 memitem rows and copies each one's str[0] into itemsname, ready for
        /// loaditems.
        /// </summary>
        private void loadmemitems() {
            memitemitems = new ObservableCollection<memitems.memitem>();
            for (int i = 0; i < memitemsnum; i++) {
                memitemitems.Add(new memitems.memitem(i,_rulesdata));
            }
            for (int i = 0; i < memitemsnum; i++) {
                itemsname[i] = memitemitems[i].str[0];
            }
        }
        /// <summary>
        /// Builds 255 memability rows and copies each one's str[0] into the first 255 slots of
        /// abilitysname.
        /// </summary>
        private void loadmemabilitys() {
            memabilityitems = new ObservableCollection<memabilitys.memability>();
            for (int i = 0; i < memabilitysnum; i++) {
                memabilityitems.Add(new memabilitys.memability(i,_rulesdata));
            }
            
            for (int i = 0; i < memabilitysnum; i++) {
                abilitysname[i] = memabilityitems[i].str[0];
            }
        }
        
        
        
        //菜单栏
        private void open_Click(object sender, RoutedEventArgs e)
        {
            // Name files are read before the rules file so the name arrays are ready when the load
            // methods build headers and rows. They are read even if the rules read below is
            // abandoned.
            namez.readcharact();
            namez.readitem();
            namez.readability();
            namez.readlastskill();
            namez.readattribute();

            _rulesdata.rlread();
            // A zero rlflagn stops here: the lists keep what they showed before, and the save
            // commands are left as they were.
            if (_rulesdata.rlflagn == 0) return;
            // Order matters: attributes come before armyattributes and characts (absorption
            // headers), abilitys before getabilityname, and every name array before the tables
            // that read it.
            loadcompositions();
            loadattributes();
            loadarmyattributes();
            loadabilitys();
            getabilityname();
            loadlearnedskills();
            loadlearnedabilitys();
            loaditems();
            loadcharacts();
            loadlastskills();
            loadcitysnums();
            loadcaps();
            // The save commands are enabled only after every table has loaded.
            save.IsEnabled = true;
            Rsave.IsEnabled = true;
        }
        /// <summary>
        /// Always executable; the open handler itself checks the read result.
        /// </summary>
        private void CommandBinding_CanExecute_open(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e){
            e.CanExecute = true;
        }
        private void CommandBinding_Executed_open(object sender, System.Windows.Input.ExecutedRoutedEventArgs e){
            // Runs the menu handler with a null event argument, which the handler does not read.
            open_Click(this,null);
        }

        private void save_Click(object sender, RoutedEventArgs e) {
            // Nothing is written when both rmflag and rlflag are zero.
            if (_rulesdata.rmflag == 0 && _rulesdata.rlflag == 0) return;
            // Every table pushes its rows into rulesdata before the single write. This handler
            // calls rlwrite(false), while othersave_Click calls rlwrite(true).
            savecompositions();
            saveattributes();
            savearmyattributes();
            saveabilitys();
            savelearnedskills();
            savelearnedabilitys();
            saveitems();
            savecharacts();
            savelastskills();
            savecitysnums();
            savecaps();
            _rulesdata.rlwrite(false);
        }
        /// <summary>
        /// Always executable; save_Click checks the flags itself.
        /// </summary>
        private void CommandBinding_CanExecute_save(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e){
            e.CanExecute = true;
        }
        private void CommandBinding_Executed_save(object sender, System.Windows.Input.ExecutedRoutedEventArgs e){
            save_Click(this,null);
        }

        /// <summary>
        /// Alternate open path using pmread. Lastskill and attribute names always come from the
        /// name files. Character, item and ability names come from those files when rmnflag is
        /// zero, and otherwise from the loaded data through the loadmem methods.
        /// </summary>
        private void Ropen_Click(object sender, RoutedEventArgs e)
        {            
            namez.readlastskill();
            namez.readattribute();

            _rulesdata.pmread();
            // A zero rmflagn abandons the load after the two name files have been read.
            if (_rulesdata.rmflagn == 0) return;
            if (_rulesdata.rmnflag == 0) {
                namez.readcharact();
                namez.readitem();
                namez.readability();

            } else {
                // Ability and item names are copied out before loadabilitys and loaditems use
                // them.
                loadmemabilitys();
                loadmemitems();
            }

            loadcompositions();
            loadattributes();
            loadarmyattributes();
            loadabilitys();
            getabilityname();
            loadlearnedskills();
            loadlearnedabilitys();
            
            // loadmemcharacts fills charactsname, so it must run after rulesdata is read and
            // before loadcharacts.
            if (_rulesdata.rmnflag != 0) {
                loadmemcharacts();
            }
            loaditems();
            loadcharacts();
            loadlastskills();
            loadcitysnums();
            loadcaps();
            save.IsEnabled = true;
            Rsave.IsEnabled = true;
        }
        /// <summary>
        /// Always executable; Ropen_Click checks the read flags itself.
        /// </summary>
        private void CommandBinding_CanExecute_Ropen(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e){
            e.CanExecute = true;
        }
        private void CommandBinding_Executed_Ropen(object sender, System.Windows.Input.ExecutedRoutedEventArgs e){
            Ropen_Click(this,null);
        }

        /// <summary>
        /// Same flag check and setdata pass as save_Click, but the data is written with pmwrite.
        /// </summary>
        private void Rsave_Click(object sender, RoutedEventArgs e)
        {
            if (_rulesdata.rmflag == 0 && _rulesdata.rlflag == 0) return;
            savecompositions();
            saveattributes();
            savearmyattributes();
            saveabilitys();
            savelearnedskills();
            savelearnedabilitys();
            saveitems();
            savecharacts();
            savelastskills();
            savecitysnums();
            savecaps();
            _rulesdata.pmwrite();
            
        }
        private void CommandBinding_CanExecute_Rsave(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e){
            e.CanExecute = true;
        }
        private void CommandBinding_Executed_Rsave(object sender, System.Windows.Input.ExecutedRoutedEventArgs e){
            Rsave_Click(this,null);
        }

        /// <summary>
        /// Copies edited attribute and lastskill names from their rows back into the name arrays,
        /// then writes all five name files. The character, item and ability arrays are written as
        /// they stand. The row collections must exist, so a file must have been opened.
        /// </summary>
        private void namesave_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < attributesnum; i++) {
                attributesname[i] = attributeitems[i].name;
            }
            for (int i = 0; i < lastskillsnum; i++) {
                lastskillsname[i] = lastskillitems[i].name;
            }
            
            namez.writecharact();
            namez.writeitem();
            namez.writeability();
            namez.writelastskill();
            namez.writeattribute();
            textBlock.Text = "保存名称完毕";
        }

        /// <summary>
        /// Same flag check and setdata pass as save_Click, but it calls rlwrite(true).
        /// </summary>
        private void othersave_Click(object sender, RoutedEventArgs e)
        {
            if (_rulesdata.rmflag == 0 && _rulesdata.rlflag == 0) return;
            savecompositions();
            saveattributes();
            savearmyattributes();
            saveabilitys();
            savelearnedskills();
            savelearnedabilitys();
            saveitems();
            savecharacts();
            savelastskills();
            savecitysnums();
            savecaps();
            _rulesdata.rlwrite(true);
        }

        private void exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens the search dialog for the list on the current tab, with that list's header names.
        /// </summary>
        private void find_Click(object sender, RoutedEventArgs e) {
            string[] used;
            ListView lv;
            // switchtb picks the list and header names from the three saved tab headers.
            switchtb(out used, out lv);
            // An empty array marks a tab without search. A null array, as for the character tabs
            // before loadcharacts has run, skips this test and falls to the empty-list check,
            // because those lists have no items yet.
            if (used != null && used.Length == 0) {
                System.Windows.MessageBox.Show("请切换至可搜索列表！");
            } else if (!lv.HasItems) {
                System.Windows.MessageBox.Show("列表是空的！");
            } else {
                // The dialog receives the three tab headers, the list and its header names, and
                // runs modally. Afterwards the status text reports how many items the list has
                // selected.
                find_Window fw = new find_Window(tb1, tb2, tb3, lv, used);
                fw.ShowDialog();
                textBlock.Text = "已搜索到" + System.Convert.ToString(lv.SelectedItems.Count) + "条符合项";
            }
        }
        /// <summary>
        /// Always executable; find_Click reports unsearchable or empty lists itself.
        /// </summary>
        private void CommandBinding_CanExecute_find(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e){
            e.CanExecute = true;
        }
        private void CommandBinding_Executed_find(object sender, System.Windows.Input.ExecutedRoutedEventArgs e){
            find_Click(this,null);
        }

        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // The header must be a string, since the cast fails for any other header content.
            tb1 = (string)((TabItem)tabControl1.SelectedItem).Header;
            string[] used;
            ListView lv;
            switchtb(out used, out lv);
            // An unrecognised tab yields a new ListView with no selection, so the default text
            // appears.
            if (lv.SelectedItems.Count == 0) {
                textBlock.Text = "⑨⑨⑧泄矢青蛙子吧—萌战无双月见⑨⑨⑧";
            } else {
                textBlock.Text = "当前列表已选中" + System.Convert.ToString(lv.SelectedItems.Count) + "项";
            }
        }
        private void tabControl2_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Saves the second control's header and refreshes the status text for the list it now
            // points to.
            tb2 = (string)((TabItem)tabControl2.SelectedItem).Header;
            string[] used;
            ListView lv;
            switchtb(out used, out lv);
            if (lv.SelectedItems.Count == 0) {
                textBlock.Text = "⑨⑨⑧泄矢青蛙子吧—萌战无双月见⑨⑨⑧";
            } else {
                textBlock.Text = "当前列表已选中" + System.Convert.ToString(lv.SelectedItems.Count) + "项";
            }
        }
        private void tabControl3_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Saves the third control's header and refreshes the status text for the character
            // list it now points to.
            tb3 = (string)((TabItem)tabControl3.SelectedItem).Header;
            string[] used;
            ListView lv;
            switchtb(out used, out lv);
            if (lv.SelectedItems.Count == 0) {
                textBlock.Text = "⑨⑨⑧泄矢青蛙子吧—萌战无双月见⑨⑨⑧";
            } else {
                textBlock.Text = "当前列表已选中" + System.Convert.ToString(lv.SelectedItems.Count) + "项";
            }
        }

        /// <summary>
        /// Maps the current tab header text to that tab's header names and list. The defaults are
        /// an empty array and a new unattached ListView; the empty array marks a tab without
        /// search. The character tabs return null until loadcharacts has built their arrays.
        /// </summary>
        public void switchtb(out string[] used, out ListView lv) {
            // These defaults are kept when no case matches, including when tb1 matches but tb2 or
            // tb3 does not.
            used = new string[0];
            lv = new ListView();
            switch (tb1) {
                case "武将编辑": {
                        // tb3 holds the last character sub-tab chosen, even while another tab of
                        // the first control is showing; it only matters when tb1 is 武将编辑.
                        switch (tb3) {
                            case "0X全局": {
                                    used = gridView_characts0name;
                                    lv = listView_characts0;
                                    break;
                                }
                            case "1X基本": {
                                    used = gridView_characts1name;
                                    lv = listView_characts1;
                                    break;
                                }
                            case "1X特攻": {
                                    used = gridView_characts2name;
                                    lv = listView_characts2;
                                    break;
                                }
                            case "1X战法": {
                                    used = gridView_characts3name;
                                    lv = listView_characts3;
                                    break;
                                }
                            case "1X普攻": {
                                    used = gridView_characts4name;
                                    lv = listView_characts4;
                                    break;
                                }
                            case "1X状态": {
                                    used = gridView_characts5name;
                                    lv = listView_characts5;
                                    break;
                                }
                            case "2X基本": {
                                    used = gridView_characts6name;
                                    lv = listView_characts6;
                                    break;
                                }
                            case "2X特攻": {
                                    used = gridView_characts7name;
                                    lv = listView_characts7;
                                    break;
                                }
                            case "2X战法": {
                                    used = gridView_characts8name;
                                    lv = listView_characts8;
                                    break;
                                }
                            case "2X普攻": {
                                    used = gridView_characts9name;
                                    lv = listView_characts9;
                                    break;
                                }
                            case "2X状态": {
                                    used = gridView_characts10name;
                                    lv = listView_characts10;
                                    break;
                                }
                            case "3X基本": {
                                    used = gridView_characts11name;
                                    lv = listView_characts11;
                                    break;
                                }
                            case "3X特攻": {
                                    used = gridView_characts12name;
                                    lv = listView_characts12;
                                    break;
                                }
                            case "3X战法": {
                                    used = gridView_characts13name;
                                    lv = listView_characts13;
                                    break;
                                }
                            case "3X普攻": {
                                    used = gridView_characts14name;
                                    lv = listView_characts14;
                                    break;
                                }
                            case "3X状态": {
                                    used = gridView_characts15name;
                                    lv = listView_characts15;
                                    break;
                                }
                        }
                        break;
                    }
                // Items have no sub-tabs, so tb2 and tb3 are ignored here.
                case "物品编辑": {
                        used = gridViewname_items;
                        lv = listView_items;
                        break;
                    }
                case "其他修改": {
                        // tb2 picks among the eight tables of the 其他修改 tab; the cap table has no
                        // case and falls to the defaults.
                        switch (tb2) {
                            case "额外战法": {
                                    used = gridViewname_abilitys;
                                    lv = listView_abilitys;
                                    break;
                                }
                            case "延时特技": {
                                    used = gridViewname_lastskills;
                                    lv = listView_lastskills;
                                    break;
                                }
                            case "习得特技": {
                                    used = gridViewname_learnedskills;
                                    lv = listView_learnedskills;
                                    break;
                                }
                            case "习得战法": {
                                    used = gridViewname_learnedabilitys;
                                    lv = listView_learnedabilitys;
                                    break;
                                }
                            case "属性设置": {
                                    used = gridViewname_attributes;
                                    lv = listView_attributes;
                                    break;
                                }
                            case "兵种属性": {
                                    used = gridViewname_armyattributes;
                                    lv = listView_armyattributes;
                                    break;
                                }
                            case "城数影响": {
                                    used = gridViewname_citysnums;
                                    lv = listView_citysnums;
                                    break;
                                }
                            case "叠加设定": {
                                    used = gridViewname_compositions;
                                    lv = listView_compositions;
                                    break;
                                }
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// Copies indexer 0 of every ability row into abilitysname at slot numadd; a numadd outside
        /// 0 to 1023 would throw. It is called right after loadabilitys in both open paths and
        /// overwrites anything loadmemabilitys put in the same slot.
        /// </summary>
        public void getabilityname() {
            foreach (abilitys.ability a in abilityitems) {
                abilitysname[a.numadd] = (string)a[0];
            }
        }
    }
}

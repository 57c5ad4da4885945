/*
 * Holds one fixed-size block of rule bytes, loaded from a user-chosen file or from another running
 * process's memory, and converts single fields in it to and from values a caller can show and
 * edit. pmread starts from an example file of exactly rllength bytes, overlays the address ranges
 * in memset read from the process named in ProcessID.ini, copies the result into rules_data, and
 * then gathers three pointer-indexed groups of name records into name_data. pmwrite copies those
 * same memset ranges from rules_data back into the process, while rlread and rlwrite load
 * rules_data from a file and save it with backups. readdata/writedata decode and encode one field
 * of rules_data, and memreaddata/memwritedata do the same for name_data; the method code picks a
 * packed bit field, signed decimal text or a GBK/JIS-converted string. The rlflag, rmflag and
 * rmnflag fields record which source the current buffers came from, and rlwrite relies on rlflag.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace welnolor
{
    public class rulesdata
    {
        /// <summary>
        /// Set to 1 by rlread once a rules file has loaded and back to 0 by pmread; while it is 0,
        /// rlwrite shows its not-opened message and writes nothing.
        /// </summary>
        public int rlflag = 0;
        /// <summary>
        /// Set to 1 by pmread once rules_data has been filled from process memory, and cleared by
        /// rlread.
        /// </summary>
        public int rmflag = 0;
        /// <summary>
        /// Becomes 1 only after all three name groups have been read into name_data; any failed
        /// pointer or record read in pmread sets it back to 0.
        /// </summary>
        public int rmnflag = 0;
        /// <summary>
        /// Cleared at the start of rlread and set to 1 only when a file of the right size has been
        /// read completely.
        /// </summary>
        public int rlflagn = 0;
        /// <summary>
        /// Cleared at the start of pmread and set to 1 only after every memset range has been
        /// copied out of the process.
        /// </summary>
        public int rmflagn = 0;
        /// <summary>
        /// Path of the last rules file opened or chosen for saving; rlwrite writes to it when
        /// called with false.
        /// </summary>
        public string fileName;
        /// <summary>
        /// Supplies every byte of the buffer that no memset range covers, so pmread needs it even
        /// though the memory reads overwrite most of it.
        /// </summary>
        public string expName = Environment.CurrentDirectory + "\\rules.example";
        /// <summary>
        /// The first line of this file is the name passed to getprocess by both pmread and pmwrite.
        /// </summary>
        public string proid = Environment.CurrentDirectory + "\\ProcessID.ini";

        /// <summary>
        /// Converts two-byte characters in string fields: GBK to JIS when writing methods 33 and
        /// 34, and JIS to GBK when reading them.
        /// </summary>
        public jis_gbk transtbl = new jis_gbk();
        /// <summary>
        /// Exact byte count required of both the example file and any rules file; offsets computed
        /// from memset assume this layout.
        /// </summary>
        public static long rllength = 1810432;
        /// <summary>
        /// The working rule bytes that readdata and writedata edit and that pmwrite and rlwrite
        /// send out.
        /// </summary>
        public byte[] rules_data;
        /// <summary>
        /// Scratch buffer filled from a file; it is copied into rules_data only after every step
        /// that could fail has passed.
        /// </summary>
        public byte[] tmp_data;
        /// <summary>
        /// Allocated by pmread; memreaddata and memwritedata read and change it, and nothing in
        /// this class writes it back to the process.
        /// </summary>
        public byte[] name_data;
        /// <summary>
        /// Each row is {process address, byte count}; subtracting memorg gives the offset in
        /// rules_data. Example: {926335744, 1152000} maps to offset 926335744 - 926310400 = 25344.
        /// The last row maps to 1684560 and ends at 1685472, inside the 1810432-byte buffer.
        /// </summary>
        public int[,] memset = new[,] { { 926310400, 18048 }, { 926335744, 1152000 }, { 927512688, 8 }, { 927513088, 130304 }, { 927646720, 480 }, { 927648432, 5408 }, { 927653872, 306016 }, { 927960192, 2400 }, { 927964288, 25440 }, { 927989760, 4456 }, { 927994960, 912 } };
        /// <summary>
        /// Process address that corresponds to offset 0 of rules_data; it equals the first memset
        /// address.
        /// </summary>
        public int memorg = 926310400;
        /// <summary>
        /// Each row is {start offset in name_data, record size} for one name group. Group 0 holds
        /// 1500 records of 292 bytes, 438000 bytes, ending where group 1 starts; group 1 holds 300
        /// records of 76 bytes, ending at 460800 where group 2 starts; group 2's 255 records of 168
        /// bytes end at 503640.
        /// </summary>
        public static int[,] blockset = new[,] { { 0, 292 }, { 438000, 76 }, { 460800, 168 } };
        /// <summary>
        /// Each row is {address of a table of record pointers, distance in bytes between pointers}
        /// for the group with the same index in blockset. Reading begins 4 bytes past the listed
        /// address.
        /// </summary>
        public static int[,] memset2 = new[,] { { 59576200, 12 }, { 59485144, 12 }, { 60278776, 8 } };
        /// <summary>
        /// Holds one memset range or one name record while it is copied between the process and a
        /// buffer.
        /// </summary>
        public byte[] memtmp_data;

        /// <summary>
        /// Holds one 4-byte record pointer read from a memset2 table.
        /// </summary>
        public byte[] memtmp_data2;

        /// <summary>
        /// Runs in order: example file into tmp_data, memset ranges over it, the copy into
        /// rules_data, then the three name groups. Each failure shows a message or sets the status
        /// text and returns, so later steps are skipped. A failed name read leaves rules_data and
        /// rmflag from memory in place.
        /// </summary>
        public void pmread()
        {
            // Cleared first so it stays 0 unless the whole memset copy below succeeds.
            rmflagn = 0;

            if (File.Exists(expName))
            {
                using (FileStream fs = File.OpenRead(expName))
                {
                    // A wrong size stops here, because a shorter buffer could not take the range
                    // copies at address minus memorg.
                    if (fs.Length != rllength)
                    {
                        MessageBox.Show("示例文件大小错误！");
                        return;
                    }

                    tmp_data = new byte[fs.Length];
                    int len = 0;
                    int count = 0;
                    // Each pass seeks back to the start and reads the whole buffer in one call;
                    // the loop ends once a single Read returns the full length, and the message
                    // appears when the counter reaches 99.
                    while (len < tmp_data.Length && count < 99)
                    {
                        fs.Seek(0, SeekOrigin.Begin);
                        len = fs.Read(tmp_data, 0, tmp_data.Length);
                        count++;
                        if (len < 0 || count >= 99)
                        {
                            MessageBox.Show("示例文件读取失败！");
                            return;
                        }
                    }
                }

                // An empty result means ProcessID.ini does not exist.
                var id = readproid();
                if (id == "")
                {
                    MessageBox.Show("进程名文件读取失败！");
                }
                else
                {
                    var parr = ProcessMemoryWorkApi.getprocess(id);
                    var phandle = ProcessMemoryWorkApi.gethandle(parr);
                    // IntPtr.Zero is the only failure checked here; nothing after it runs without
                    // a handle.
                    if (phandle == IntPtr.Zero)
                    {
                        MessageBox.Show("进程获取失败！");
                    }
                    else
                    {
                        // A one-element array because ReadProcessMemory reports the number of
                        // bytes it transferred through it.
                        var len = new int[1];
                        int count;
                        for (int i = 0; i < memset.GetLength(0); i++)
                        {
                            memtmp_data = new byte[memset[i, 1]];
                            count = 5;
                            // Each range gets up to 5 attempts, ending as soon as the reported
                            // count equals the range size; a fresh len array each time keeps an
                            // earlier count from being mistaken for success.
                            while (len[0] != memset[i, 1] && count > 0)
                            {
                                len = new int[1];
                                ProcessMemoryWorkApi.ReadProcessMemory(phandle, (IntPtr)memset[i, 0], memtmp_data, memset[i, 1], len);
                                count--;
                            }
                            // One short range aborts everything; rules_data is not touched because
                            // the copy into it comes later.
                            if (len[0] != memset[i, 1])
                            {
                                MessageBox.Show("进程读取失败！");
                                return;
                            }
                            // Copies the range to tmp_data at address - memorg; bytes outside all
                            // ranges keep the example file's content.
                            for (int j = 0; j < memtmp_data.Length; j++)
                                tmp_data[j + memset[i, 0] - memorg] = memtmp_data[j];

                        }

                        // Copying only after every range has succeeded means rules_data holds
                        // either the previous content or a complete memory image.
                        rules_data = new byte[tmp_data.Length];
                        for (int i = 0; i < tmp_data.Length; i++)
                        {
                            rules_data[i] = tmp_data[i];
                        }

                        // rlflag drops to 0 here, so rlwrite will not save this memory image until
                        // a file is opened again with rlread.
                        rlflag = 0;
                        rmflagn = 1;
                        rmflag = 1;


                        // i2 picks the matching row of both memset2 and blockset for the group
                        // being read.
                        int i2 = 0;
                        // The first pointer sits 4 bytes past the table address; later pointers
                        // follow at the stride in memset2[i2, 1].
                        IntPtr pos = (IntPtr)(memset2[i2, 0] + 4);

                        int tmpos = 0;
                        // Large enough for all three groups, which end at 503640.
                        name_data = new byte[503808];

                        // Group 0: for each of 1500 records, read a 4-byte pointer from the table,
                        // step to the next pointer, then read a 292-byte record from the address
                        // that pointer holds.
                        for (int i = 0; i < 1500; i++)
                        {
                            memtmp_data2 = new byte[4];
                            len = new int[1];
                            // Up to 3 attempts to read the 4-byte pointer.
                            count = 3;
                            while (len[0] != 4 && count > 0)
                            {
                                len = new int[1];
                                ProcessMemoryWorkApi.ReadProcessMemory(phandle, pos, memtmp_data2, 4, len);
                                count--;
                            }
                            if (len[0] != 4)
                            {
                                // Only the status text reports this; no message box, and
                                // rules_data from memory is kept.
                                MainWindow.mw.textBlock.Text = "打开内存成功！内存名称读取不成功!";
                                rmnflag = 0;
                                return;
                            }
                            // Pointer bytes are read little-endian, so bytes 00 10 20 30 become
                            // 0x30201000.
                            int recaddr = readint(0, memtmp_data2);

                            // Stride 12 for group 0: the next pointer is read 12 bytes further on.
                            pos += memset2[i2, 1];

                            memtmp_data = new byte[blockset[i2, 1]];
                            len = new int[1];
                            count = 3;
                            while (len[0] != 4 && count > 0)
                            {
                                len = new int[1];
                                ProcessMemoryWorkApi.ReadProcessMemory(phandle, (IntPtr)recaddr, memtmp_data, blockset[i2, 1], len);
                                count--;
                            }
                            // Success means the full record size was transferred, not just the
                            // first bytes.
                            if (len[0] != blockset[i2, 1])
                            {
                                MainWindow.mw.textBlock.Text = "打开内存成功！内存名称读取不成功!";
                                rmnflag = 0;
                                return;
                            }
                            // Record i lands at blockset[i2, 0] + i * size; for example record 2
                            // of group 0 starts at 0 + 2 * 292 = 584.
                            for (int j = 0; j < memtmp_data.Length; j++)
                                name_data[j + blockset[i2, 0] + tmpos] = memtmp_data[j];
                            // tmpos counts the bytes already stored for this group and restarts at
                            // 0 for each group.
                            tmpos += blockset[i2, 1];

                        }
                        // Group 1: 300 pointers at stride 12 from memset2[1], each leading to a
                        // 76-byte record stored from offset 438000.
                        i2 = 1;
                        pos = (IntPtr)(memset2[i2, 0] + 4);
                        tmpos = 0;
                        for (int i = 0; i < 300; i++)
                        {
                            memtmp_data2 = new byte[4];
                            len = new int[1];
                            count = 3;
                            while (len[0] != 4 && count > 0)
                            {
                                len = new int[1];
                                ProcessMemoryWorkApi.ReadProcessMemory(phandle, pos, memtmp_data2, 4, len);
                                count--;
                            }
                            if (len[0] != 4)
                            {
                                MainWindow.mw.textBlock.Text = "打开内存成功！内存名称读取不成功!";
                                rmnflag = 0;
                                return;
                            }
                            int recaddr = readint(0, memtmp_data2);

                            pos += memset2[i2, 1];

                            memtmp_data = new byte[blockset[i2, 1]];
                            len = new int[1];
                            count = 3;
                            while (len[0] != 4 && count > 0)
                            {
                                len = new int[1];
                                ProcessMemoryWorkApi.ReadProcessMemory(phandle, (IntPtr)recaddr, memtmp_data, blockset[i2, 1], len);
                                count--;
                            }
                            if (len[0] != blockset[i2, 1])
                            {
                                MainWindow.mw.textBlock.Text = "打开内存成功！内存名称读取不成功!";
                                rmnflag = 0;
                                return;
                            }
                            for (int j = 0; j < memtmp_data.Length; j++)
                                name_data[j + blockset[i2, 0] + tmpos] = memtmp_data[j];
                            tmpos += blockset[i2, 1];

                        }
                        // Group 2: 255 pointers at stride 8 from memset2[2], each leading to a
                        // 168-byte record stored from offset 460800.
                        i2 = 2;
                        pos = (IntPtr)(memset2[i2, 0] + 4);
                        tmpos = 0;
                        for (int i = 0; i < 255; i++)
                        {
                            memtmp_data2 = new byte[4];
                            len = new int[1];
                            count = 3;
                            while (len[0] != 4 && count > 0)
                            {
                                len = new int[1];
                                ProcessMemoryWorkApi.ReadProcessMemory(phandle, pos, memtmp_data2, 4, len);
                                count--;
                            }
                            if (len[0] != 4)
                            {
                                MainWindow.mw.textBlock.Text = "打开内存成功！内存名称读取不成功!";
                                rmnflag = 0;
                                return;
                            }
                            int recaddr = readint(0, memtmp_data2);

                            pos += memset2[i2, 1];

                            memtmp_data = new byte[blockset[i2, 1]];
                            len = new int[1];
                            count = 3;
                            while (len[0] != 4 && count > 0)
                            {
                                len = new int[1];
                                ProcessMemoryWorkApi.ReadProcessMemory(phandle, (IntPtr)recaddr, memtmp_data, blockset[i2, 1], len);
                                count--;
                            }
                            if (len[0] != blockset[i2, 1])
                            {
                                MainWindow.mw.textBlock.Text = "打开内存成功！内存名称读取不成功!";
                                rmnflag = 0;
                                return;
                            }
                            for (int j = 0; j < memtmp_data.Length; j++)
                                name_data[j + blockset[i2, 0] + tmpos] = memtmp_data[j];
                            tmpos += blockset[i2, 1];


                        }
                        // Reached only after all 1500 + 300 + 255 = 2055 records have been read.
                        MainWindow.mw.textBlock.Text = "打开内存成功！内存名称读取成功!";
                        rmnflag = 1;
                    }
                }
            }
            else
            {
                // With no example file, nothing is read from the process.
                MessageBox.Show("示例文件不存在！");
            }
        }

        /// <summary>
        /// Copies each memset range from rules_data to the same address in the process, in memset
        /// order. rules_data must already hold a full rllength buffer from rlread or pmread.
        /// name_data is never written back here.
        /// </summary>
        public void pmwrite()
        {
            // The same process lookup as in pmread.
            var id = readproid();
            if (id == "")
            {
                MessageBox.Show("进程名文件读取失败！");
            }
            else
            {
                var parr = ProcessMemoryWorkApi.getprocess(id);
                var phandle = ProcessMemoryWorkApi.gethandle(parr);
                if (phandle == IntPtr.Zero)
                {
                    MessageBox.Show("进程获取失败！");
                }
                else
                {
                    // len starts at 0, so the first range is always attempted.
                    var len = new int[1];
                    int count;
                    for (int i = 0; i < memset.GetLength(0); i++)
                    {
                        memtmp_data = new byte[memset[i, 1]];
                        // Takes the slice of rules_data at address - memorg, the reverse of the
                        // copy in pmread.
                        for (int j = 0; j < memtmp_data.Length; j++)
                            memtmp_data[j] = rules_data[j + memset[i, 0] - memorg];
                        count = 5;
                        // Up to 5 write attempts per range, ending once the reported count equals
                        // the range size.
                        while (len[0] != memset[i, 1] && count > 0)
                        {
                            len = new int[1];
                            ProcessMemoryWorkApi.WriteProcessMemory(phandle, (IntPtr)memset[i, 0], memtmp_data, memset[i, 1], len);
                            count--;
                        }
                        // Stops at the first range that fails; ranges written before it stay
                        // changed in the process.
                        if (len[0] != memset[i, 1])
                        {
                            MessageBox.Show("内存保存失败！");
                            return;
                        }

                        // Set after every range, so the success text can show even when a later
                        // range then fails with a message.
                        MainWindow.mw.textBlock.Text = "内存保存成功！";
                    }
                }
            }
        }

        /// <summary>
        /// Returns "" when the file is missing, otherwise the first line decoded as GB2312; the
        /// callers treat "" as failure.
        /// </summary>
        public string readproid()
        {
            if (!File.Exists(proid))
                return "";
            using (StreamReader sr = new StreamReader(proid, System.Text.Encoding.GetEncoding("gb2312")))
            {
                return sr.ReadLine();
            }

        }

        /// <summary>
        /// Encodes one value into name_data at byteoffs; it mirrors writedata. For bit fields,
        /// bitoffs is the shift and bitnums the unshifted mask. For methods 32 to 34, bitoffs is
        /// the field length in bytes, and bitnums, min and max are reused as local variables.
        /// </summary>
        public void memwritedata(int byteoffs, int bitoffs, int bitnums, int min, int max, int method, double num1, bool? num2, string num3)
        {
            int data = 0;

            // Method 32 is a signed decimal text field: a '+' (0x2b) or '-' (0x2d) byte and then
            // bitoffs - 1 zero-padded ASCII digits. Example: bitoffs 4 and num1 -7 give bytes 2d
            // 30 30 37.
            if (method == 32)
            {
                // Zero fills the whole field with zero bytes instead of writing "+000";
                // memreaddata reads that back as 0 because the first byte is not a sign.
                if (num1 == 0)
                {
                    for (int i2 = 0; i2 < bitoffs; i2++)
                    {
                        name_data[byteoffs] = 0;
                        byteoffs++;
                    }
                }
                else
                {
                    // Clamped to min..max before the sign is split off, so the limits apply to the
                    // signed value.
                    if (num1 > max)
                        num1 = max;
                    if (num1 < min)
                        num1 = min;
                    if (num1 > 0)
                        name_data[byteoffs] = 0x2b;
                    else
                    {
                        name_data[byteoffs] = 0x2d;
                        num1 = -num1;
                    }
                    byteoffs++;
                    bitoffs--;
                    // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                    // one, so 2.5 is written as 2.
                    data = Convert.ToInt32(num1);
                    // PadLeft only adds zeros, and the loop below copies exactly bitoffs - 1
                    // bytes, so a longer digit string contributes only its leading digits.
                    var str = Convert.ToString(data).PadLeft(bitoffs, '0');
                    var byarr = System.Text.Encoding.Default.GetBytes(str);
                    for (int i = 0; i < bitoffs; i++)
                    {
                        name_data[byteoffs] = byarr[i];
                        byteoffs++;
                    }
                }
            }
            else if (method == 33)
            {
                // Method 33 stores a string of at most bitoffs - 1 bytes plus a zero terminator.
                // An empty string changes nothing.
                var byarr = System.Text.Encoding.Default.GetBytes(num3);
                if (byarr.Length <= 0)
                    return;
                byte bt = 0xff;
                byte bt2 = 0xff;
                max = byarr.Length;
                bitnums = 0;
                min = 0;

                // Stops at the byte limit, at the end of the input, or after a converted zero
                // byte.
                while (bitnums < (bitoffs - 1) && bitnums < max && bt != 0)
                {
                    bt = byarr[bitnums];
                    // The trail byte passed in is 0 when it would fall past the input or into the
                    // last two bytes of the field.
                    if (bitnums + 1 >= max || bitnums + 2 >= bitoffs)
                        bt2 = 0;
                    else
                        bt2 = byarr[bitnums + 1];
                    // A nonzero result makes the loop store both bytes and advance by two; zero
                    // stores one byte and advances by one.
                    min = transtbl.Transform_GBK2JIS(ref bt, ref bt2);
                    if (min == 0)
                    {
                        name_data[bitnums + byteoffs] = bt;
                        bitnums++;
                    }
                    else
                    {
                        name_data[bitnums + byteoffs] = bt;
                        name_data[bitnums + byteoffs + 1] = bt2;
                        bitnums += 2;
                    }
                }
                // Terminator placed right after the last byte written.
                name_data[bitnums + byteoffs] = 0;


            }
            else if (method == 34)
            {
                // Method 34 is like 33, but the text may take all bitoffs bytes, and the
                // terminator is written only if room is left.
                var byarr = System.Text.Encoding.Default.GetBytes(num3);
                if (byarr.Length <= 0)
                    return;
                byte bt = 0xff;
                byte bt2 = 0xff;
                max = byarr.Length;
                bitnums = 0;
                min = 0;

                // Example: bitoffs 4 and "ABCD" fill all four bytes, and the check below then
                // writes no zero.
                while (bitnums < bitoffs && bitnums < max && bt != 0)
                {
                    bt = byarr[bitnums];
                    if (bitnums + 1 >= max || bitnums + 1 >= bitoffs)
                        bt2 = 0;
                    else
                        bt2 = byarr[bitnums + 1];
                    min = transtbl.Transform_GBK2JIS(ref bt, ref bt2);
                    if (min == 0)
                    {
                        name_data[bitnums + byteoffs] = bt;
                        bitnums++;
                    }
                    else
                    {
                        name_data[bitnums + byteoffs] = bt;
                        name_data[bitnums + byteoffs + 1] = bt2;
                        bitnums += 2;
                    }
                }

                if (bitnums < bitoffs)
                    name_data[bitnums + byteoffs] = 0;
            }
            else
            {

                // Every other method is a packed bit field: the switch turns the value into a raw
                // integer, and the code after it merges that into the 32-bit word.
                switch (method)
                {
                    case 0:
                        data = Convert.ToInt32(num1);
                        break;
                    case 1:
                        if (num2 == true)
                            data = 1;
                        else
                            data = 0;
                        break;
                    case 2:
                        // Stores halves: 2.5 becomes raw 5, and memreaddata divides by 2 again.
                        data = Convert.ToInt32(num1 * 2);
                        break;
                    case 3:
                        data = Convert.ToInt32(num1 * 4);
                        break;
                    case 4:
                        data = Convert.ToInt32(num1 * 8);
                        break;
                    case 5:
                        data = Convert.ToInt32(num1 * 100);
                        break;
                    case 6:
                        data = Convert.ToInt32(num1 / 32);
                        break;
                    case 7:
                        data = Convert.ToInt32(num1 / 128);
                        break;
                    case 8:
                        // Not an exact round trip: 1 becomes raw 262, which reads back as 262 /
                        // 262.144, about 0.99945.
                        data = Convert.ToInt32(num1 * 262.144);
                        break;
                    case 9:
                        // 30720 = 120 * 256, so reading back gives 120 - raw / 256. Example: 20
                        // becomes 30720 - 5120 = 25600, which reads back as 120 - 100 = 20.
                        data = 30720 - Convert.ToInt32(num1 * 256);
                        break;
                    case 10:
                        data = Convert.ToInt32(num1 * 16);
                        break;
                    case 11:
                        data = Convert.ToInt32(num1 * 256);
                        break;
                    case 12:
                        data = Convert.ToInt32(num1 * 10);
                        break;
                    case 13:
                        // Reversed scale: 100 is stored as 29900, and reading back gives 30000 -
                        // 29900 = 100.
                        data = 30000 - Convert.ToInt32(num1);
                        break;
                    case 14:
                        data = Convert.ToInt32(num1 / 25);
                        break;
                    case 15:
                        data = Convert.ToInt32(num1);
                        break;
                    case 16:
                        data = Convert.ToInt32(num1);
                        break;
                    case 17:
                        data = Convert.ToInt32(num1);
                        break;
                    case 18:
                        data = Convert.ToInt32(num1);
                        break;
                    case 19:
                        data = Convert.ToInt32(num1);
                        break;
                    case 20:
                        data = Convert.ToInt32(num1);
                        break;
                    case 21:
                        data = Convert.ToInt32(num1);
                        break;
                    case 22:
                        // Stored one higher than shown; reading subtracts the 1 again.
                        data = Convert.ToInt32(num1) + 1;
                        break;
                    case 23:
                        // Clamped to 0..17, then 128 is added so bit 7 is set; memreaddata masks
                        // the low 5 bits back out. Example: 5 becomes 133 (0x85), and 0x85 & 0x1f
                        // = 5.
                        if (num1 > 17)
                            num1 = 17;
                        if (num1 < 0)
                            num1 = 0;
                        num1 += 128;
                        data = Convert.ToInt32(num1);
                        break;
                    case 24:
                        // Same pattern with a limit of 2; reading keeps the low 2 bits.
                        if (num1 > 2)
                            num1 = 2;
                        if (num1 < 0)
                            num1 = 0;
                        num1 += 128;
                        data = Convert.ToInt32(num1);
                        break;
                    case 25:
                        // Same pattern with a limit of 7; reading keeps the low 3 bits.
                        if (num1 > 7)
                            num1 = 7;
                        if (num1 < 0)
                            num1 = 0;
                        num1 += 128;
                        data = Convert.ToInt32(num1);
                        break;
                    case 26:
                        // Negated and scaled by 256: 3 becomes -768, and reading divides by -256.
                        data = Convert.ToInt32(num1) * -256;
                        break;
                    case 27:
                        data = Convert.ToInt32(num1) * -1;
                        break;
                    case 28:
                        // Same 128 offset with a limit of 3; reading keeps the low 2 bits and so
                        // drops the added 128.
                        if (num1 > 3)
                            num1 = 3;
                        if (num1 < 0)
                            num1 = 0;
                        num1 += 128;
                        data = Convert.ToInt32(num1);
                        break;
                    case 29:
                        data = Convert.ToInt32(num1 * 8);
                        break;
                    case 30:
                        data = Convert.ToInt32(num1);
                        break;
                    case 31:
                        // True becomes 0x31, the value memreaddata tests for as 49.
                        if (num2 == true)
                            data = 0x31;
                        else
                            data = 0;
                        break;
                    case 35:
                        // 0 to 24 become 'A' to 'Y' (65 to 89), 25 to 49 become 'a' to 'y' (97 to
                        // 121), and anything above 49 becomes 'Z'. Example: 30 becomes 97 + 5 =
                        // 102.
                        if (num1 > 49)
                            data = 0x5a;
                        else if (num1 > 24)
                            data = Convert.ToInt32(num1 - 25) + 97;
                        else
                            data = Convert.ToInt32(num1) + 65;
                        break;
                    case 36:
                        // True becomes 0x2f, the exact value memreaddata compares with.
                        if (num2 == true)
                            data = 0x2f;
                        else
                            data = 0;
                        break;
                    default:
                        data = Convert.ToInt32(num1);
                        break;
                }
                // min and max are in raw units, since they are applied after scaling.
                if (data < min)
                    data = min;
                if (data > max)
                    data = max;
                // Read-modify-write of the little-endian 32-bit word at byteoffs, so byteoffs + 3
                // must be inside the array. Example with bitoffs 4 and bitnums 0xF: data 9 becomes
                // 0x90, the mask becomes 0xF0, -0xF0 - 1 equals ~0xF0, so d keeps every bit except
                // 4 to 7, and 0x90 is ORed in.
                int d = readint(byteoffs, name_data);
                data &= bitnums;
                data <<= (bitoffs);
                bitnums <<= bitoffs;
                bitnums = -bitnums - 1;
                d &= bitnums;
                data |= d;
                writeint(byteoffs, name_data, data);
            }

        }

        /// <summary>
        /// Decodes one field of name_data at byteoffs; it mirrors readdata. way tells the caller
        /// which output is meaningful: 0 for num1, 1 for num2, 2 for num3. The other outputs are
        /// set to 0, false or "".
        /// </summary>
        public void memreaddata(int byteoffs, int bitoffs, int bitnums, int min, int max, int method, out double num1, out bool? num2, out string num3, out int way)
        {

            if (method == 32)
            {
                // A first byte that is neither '-' nor '+' is how the all-zero field written for
                // value 0 is recognised; it reads as 0.
                byte sign = name_data[byteoffs];
                if (sign != 0x2d && sign != 0x2b)
                {
                    way = 0;
                    num1 = 0;
                    num2 = false;
                    num3 = "";
                    return;
                }
                // Reads the bitoffs - 1 digit bytes after the sign. Example: 2d 30 30 37 gives
                // "007" and then -7.
                byte[] byarr = new byte[bitoffs];
                byteoffs++;
                bitoffs--;
                for (int i = 0; i < bitoffs; i++)
                {
                    byarr[i] = name_data[byteoffs];
                    byteoffs++;
                }
                num1 = Convert.ToDouble(System.Text.Encoding.Default.GetString(byarr));
                if (sign == 0x2d)
                    num1 = -num1;
                way = 0;
                num2 = false;
                num3 = "";
                return;
            }
            else if (method == 33)
            {
                // Method 33: converts JIS pairs to GBK over at most bitoffs - 1 bytes, stopping
                // after a zero byte, then keeps only the bytes before the first zero.
                byte[] byarr = new byte[bitoffs];
                byte bt = 0xff;
                byte bt2 = 0xff;
                bitnums = 0;
                min = 0;
                while (bitnums < (bitoffs - 1) && bt != 0)
                {
                    bt = name_data[bitnums + byteoffs];
                    // As when writing, the trail byte is taken as 0 in the last two bytes of the
                    // field.
                    if (bitnums + 2 >= bitoffs)
                        bt2 = 0;
                    else
                        bt2 = name_data[bitnums + byteoffs + 1];
                    min = transtbl.Transform_JIS2GBK(ref bt, ref bt2);
                    if (min == 0)
                    {
                        byarr[bitnums] = bt;
                        bitnums++;
                    }
                    else
                    {
                        byarr[bitnums] = bt;
                        byarr[bitnums + 1] = bt2;
                        bitnums += 2;
                    }
                }
                // min is reused as the length of the text: the index of the first zero byte, or
                // bitoffs if there is none.
                for (min = 0; min < bitoffs; min++)
                {
                    if (byarr[min] == 0)
                        break;
                }
                byte[] byarr2 = new byte[min];
                for (int i = 0; i < min; i++)
                {
                    byarr2[i] = byarr[i];
                }
                num3 = System.Text.Encoding.Default.GetString(byarr2);

                way = 2;
                num1 = 0;
                num2 = false;
                return;
            }
            else if (method == 34)
            {
                // One byte longer than the field, so a field filled to the end by method 34 still
                // has a zero byte after it for the length scan.
                byte[] byarr = new byte[bitoffs + 1];
                byte bt = 0xff;
                byte bt2 = 0xff;
                bitnums = 0;
                min = 0;
                while (bitnums < bitoffs && bt != 0)
                {
                    bt = name_data[bitnums + byteoffs];
                    // The trail byte is taken as 0 at the last byte of the field so the read never
                    // reaches past it.
                    if (bitnums + 1 >= bitoffs)
                        bt2 = 0;
                    else
                        bt2 = name_data[bitnums + byteoffs + 1];
                    min = transtbl.Transform_JIS2GBK(ref bt, ref bt2);
                    if (min == 0)
                    {
                        byarr[bitnums] = bt;
                        bitnums++;
                    }
                    else
                    {
                        byarr[bitnums] = bt;
                        byarr[bitnums + 1] = bt2;
                        bitnums += 2;
                    }
                }
                for (min = 0; min < (bitoffs + 1); min++)
                {
                    if (byarr[min] == 0)
                        break;
                }
                byte[] byarr2 = new byte[min];
                for (int i = 0; i < min; i++)
                {
                    byarr2[i] = byarr[i];
                }
                num3 = System.Text.Encoding.Default.GetString(byarr2);

                way = 2;
                num1 = 0;
                num2 = false;
                return;
            }
            else
            {

                // Bit field: shift the little-endian word right by bitoffs, then mask with
                // bitnums. Because data is an int, the shift is arithmetic, but the mask then
                // clears any copied sign bits.
                int data = readint(byteoffs, name_data);

                data >>= bitoffs;
                data &= bitnums;
                int count = 0;

                // A negative min marks the field as signed. count becomes the bit width of the
                // mask, and shifting left then arithmetically right by 32 - count sign-extends.
                // Example: mask 0xFF and raw 0xFE give count 8, and 0xFE << 24 >> 24 = -2.
                if (min < 0)
                {
                    // A negative mask such as -1 covers all 32 bits; count 32 makes both shifts 0,
                    // and the value stays as read.
                    if (bitnums <= -1)
                        count = 32;
                    else
                    {
                        while (bitnums != 0)
                        {
                            count++;
                            bitnums >>= 1;
                        }
                    }
                    count = 32 - count;
                    data <<= count;
                    data >>= count;
                }
                // Defaults so every out parameter is assigned whichever case runs.
                num1 = 0;
                num2 = false;
                num3 = "";
                way = 0;

                switch (method)
                {
                    case 0:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 1:
                        // Any nonzero raw value reads as true.
                        if (data == 0)
                            num2 = false;
                        else
                            num2 = true;
                        way = 1;
                        break;
                    case 2:
                        num1 = Convert.ToDouble(data) / 2;
                        way = 0;
                        break;
                    case 3:
                        num1 = Convert.ToDouble(data) / 4;
                        way = 0;
                        break;
                    case 4:
                        num1 = Convert.ToDouble(data) / 8;
                        way = 0;
                        break;
                    case 5:
                        num1 = Convert.ToDouble(data) / 100;
                        way = 0;
                        break;
                    case 6:
                        num1 = Convert.ToDouble(data) * 32;
                        way = 0;
                        break;
                    case 7:
                        num1 = Convert.ToDouble(data) * 128;
                        way = 0;
                        break;
                    case 8:
                        num1 = Convert.ToDouble(data) / 262.144;
                        way = 0;
                        break;
                    case 9:
                        // Inverse of write method 9: raw 25600 gives 120 - 100 = 20.
                        num1 = 120 - Convert.ToDouble(data) / 256;
                        way = 0;
                        break;
                    case 10:
                        num1 = Convert.ToDouble(data) / 16;
                        way = 0;
                        break;
                    case 11:
                        num1 = Convert.ToDouble(data) / 256;
                        way = 0;
                        break;
                    case 12:
                        num1 = Convert.ToDouble(data) / 10;
                        way = 0;
                        break;
                    case 13:
                        num1 = 30000 - Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 14:
                        num1 = Convert.ToDouble(data) * 25;
                        way = 0;
                        break;
                    case 15:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 16:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 17:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 18:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 19:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 20:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 21:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 22:
                        num1 = Convert.ToDouble(data) - 1;
                        way = 0;
                        break;
                    case 23:
                        // Dropping bit 7 and the bits above bit 4 removes the 128 that the writer
                        // added; results above 17 are capped at 17.
                        data &= 0x1f;
                        if (data > 17)
                            data = 17;
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 24:
                        data &= 3;
                        if (data > 2)
                            data = 2;
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 25:
                        data &= 7;
                        if (data > 7)
                            data = 7;
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 26:
                        num1 = Convert.ToDouble(data) / -256;
                        way = 0;
                        break;
                    case 27:
                        num1 = Convert.ToDouble(data) / -1;
                        way = 0;
                        break;
                    case 28:
                        data &= 3;
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 29:
                        num1 = Convert.ToDouble(data) / 8;
                        way = 0;
                        break;
                    case 30:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 31:
                        // Only 49, the 0x31 the writer uses, counts as true.
                        if (data == 49)
                            num2 = true;
                        else
                            num2 = false;
                        way = 1;
                        break;
                    case 35:

                        // Accepts 65 to 89 and 97 to 121 only; anything else, 'Z' (90) included,
                        // reads as 50, the value the writer maps to 'Z'.
                        if (data > 0x79 || data < 65 || (data < 97 && data > 89))
                        {
                            num1 = 50;
                            way = 0;
                        }
                        else
                        {
                            num1 = Convert.ToDouble(data);
                            // Removes the 7-code gap between 'Y' (89) and 'a' (97) so 'a' maps to
                            // 25. Example: 102 - 7 - 65 = 30.
                            if (num1 >= 97)
                                num1 -= 7;
                            num1 -= 65;
                            way = 0;
                        }
                        break;
                    case 36:
                        if (data == 0x2f)
                            num2 = true;
                        else
                            num2 = false;
                        way = 1;
                        break;
                    default:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Asks the user for a rules file, which must be exactly rllength bytes. It copies the file
        /// into rules_data, sets rlflag and rlflagn, clears rmflag and remembers the path for
        /// rlwrite. Cancelling the dialog leaves everything unchanged except rlflagn.
        /// </summary>
        public void rlread()
        {
            rlflagn = 0;

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Title = "选择文件";    // 窗口左上方显示的字符
            openFileDialog1.Filter = "规则文件|*.dc|所有文件|*.*";
            openFileDialog1.FileName = string.Empty;
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;
            openFileDialog1.DefaultExt = "dc";
            if (openFileDialog1.ShowDialog() == true)
            {
                if (File.Exists(openFileDialog1.FileName))
                {
                    using (FileStream fs = File.OpenRead(openFileDialog1.FileName))
                    {
                        // A wrong size stops here, before rules_data is replaced, so the previous
                        // content stays.
                        if (fs.Length != rllength)
                        {
                            MessageBox.Show("规则文件大小错误！");
                            return;
                        }

                        tmp_data = new byte[fs.Length];
                        int len = 0;
                        int count = 0;

                        // Same whole-file retry loop as in pmread.
                        while (len < tmp_data.Length && count < 99)
                        {
                            fs.Seek(0, SeekOrigin.Begin);
                            len = fs.Read(tmp_data, 0, tmp_data.Length);
                            count++;
                            if (len < 0 || count >= 99)
                            {
                                MessageBox.Show("规则文件读取失败！");
                                return;
                            }
                        }
                        // rules_data is replaced only after the whole file has been read in one
                        // call.
                        rules_data = new byte[tmp_data.Length];
                        for (int i = 0; i < tmp_data.Length; i++)
                        {
                            rules_data[i] = tmp_data[i];
                        }

                        // These flags mark the buffer as file-backed, which lets rlwrite save it.
                        rlflag = 1;
                        rlflagn = 1;
                        rmflag = 0;
                        fileName = openFileDialog1.FileName;
                    }

                    MainWindow.mw.textBlock.Text = "打开配置文件成功！";
                }
                else
                {
                    MessageBox.Show("规则文件不存在！");
                }
            }


        }

        /// <summary>
        /// With flg true a save dialog picks a new path first, and cancelling it returns without
        /// writing; with false the last path from rlread or this dialog is reused.
        /// </summary>
        public void rlwrite(bool flg)
        {
            if (flg == true)
            {
                var saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Title = "保存文件";    // 窗口左上方显示的字符
                saveFileDialog1.Filter = "规则文件|*.dc|所有文件|*.*";
                saveFileDialog1.FileName = string.Empty;
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.RestoreDirectory = true;
                saveFileDialog1.DefaultExt = "dc";
                if (saveFileDialog1.ShowDialog() == true)
                    fileName = saveFileDialog1.FileName;
                else
                    return;
            }
            // rlflag is 1 only after rlread, so a buffer from pmread is refused here even when a
            // path was just chosen.
            if (fileName == "" || rlflag == 0)
            {
                MessageBox.Show("尚未打开文件！");
            }
            else
            {
                // Example: for rules.dc the backups are rules.dc.ori.bak and rules.dc.bak.
                var oriName = fileName + ".ori.bak";
                var bakName = fileName + ".bak";
                if (File.Exists(fileName))
                {
                    // The .ori.bak copy is made only once and so keeps the oldest content; the
                    // .bak copy is refreshed with the previous content on every save.
                    if (!File.Exists(oriName))
                        File.Copy(fileName, oriName, true);
                    File.Copy(fileName, bakName, true);
                }
                // File.Create truncates an existing file, so the backups above must be made before
                // this line.
                using (FileStream fs = File.Create(fileName))
                {
                    fs.Write(rules_data, 0, rules_data.Length);
                    // The length check runs while the stream is still open, right after the write.
                    if (fs.Length < rules_data.Length)
                    {
                        MessageBox.Show("写入规则文件错误！");
                        return;
                    }
                }
                MainWindow.mw.textBlock.Text = "写入配置文件成功！";

            }
        }

        /// <summary>
        /// Encodes one value into rules_data at byteoffs, using the same method codes and bit-field
        /// merge as memwritedata. writedata is used for the rules buffer that pmwrite and rlwrite
        /// send out. min and max limit the value in the units used after the switch.
        /// </summary>
        public void writedata(int byteoffs, int bitoffs, int bitnums, int min, int max, int method, double num1, bool? num2, string num3)
        {
            int data = 0;

            if (method == 32)
            {
                // As in memwritedata, zero clears the field rather than writing a sign and zeros.
                if (num1 == 0)
                {
                    for (int i2 = 0; i2 < bitoffs; i2++)
                    {
                        rules_data[byteoffs] = 0;
                        byteoffs++;
                    }
                }
                else
                {
                    // Example: min -99, max 99, bitoffs 3 and num1 150 are clamped to 99 and
                    // stored as 2b 39 39.
                    if (num1 > max)
                        num1 = max;
                    if (num1 < min)
                        num1 = min;
                    if (num1 > 0)
                        rules_data[byteoffs] = 0x2b;
                    else
                    {
                        rules_data[byteoffs] = 0x2d;
                        num1 = -num1;
                    }
                    byteoffs++;
                    bitoffs--;
                    data = Convert.ToInt32(num1);
                    var str = Convert.ToString(data).PadLeft(bitoffs, '0');
                    var byarr = System.Text.Encoding.Default.GetBytes(str);
                    for (int i = 0; i < bitoffs; i++)
                    {
                        rules_data[byteoffs] = byarr[i];
                        byteoffs++;
                    }
                }
            }
            else if (method == 33)
            {
                // The string arrives in Encoding.Default bytes and goes through transtbl pair by
                // pair before being stored.
                var byarr = System.Text.Encoding.Default.GetBytes(num3);
                if (byarr.Length <= 0)
                    return;
                byte bt = 0xff;
                byte bt2 = 0xff;
                max = byarr.Length;
                bitnums = 0;
                min = 0;

                // At most bitoffs - 1 bytes of text, which leaves room for the terminator written
                // after the loop.
                while (bitnums < (bitoffs - 1) && bitnums < max && bt != 0)
                {
                    bt = byarr[bitnums];
                    if (bitnums + 1 >= max || bitnums + 2 >= bitoffs)
                        bt2 = 0;
                    else
                        bt2 = byarr[bitnums + 1];
                    min = transtbl.Transform_GBK2JIS(ref bt, ref bt2);
                    if (min == 0)
                    {
                        rules_data[bitnums + byteoffs] = bt;
                        bitnums++;
                    }
                    else
                    {
                        rules_data[bitnums + byteoffs] = bt;
                        rules_data[bitnums + byteoffs + 1] = bt2;
                        bitnums += 2;
                    }
                }
                // Written even when the text was cut short by the byte limit.
                rules_data[bitnums + byteoffs] = 0;


            }
            else if (method == 34)
            {
                var byarr = System.Text.Encoding.Default.GetBytes(num3);
                if (byarr.Length <= 0)
                    return;
                byte bt = 0xff;
                byte bt2 = 0xff;
                max = byarr.Length;
                bitnums = 0;
                min = 0;

                // Method 34 allows the text to use every byte of the field.
                while (bitnums < bitoffs && bitnums < max && bt != 0)
                {
                    bt = byarr[bitnums];
                    if (bitnums + 1 >= max || bitnums + 1 >= bitoffs)
                        bt2 = 0;
                    else
                        bt2 = byarr[bitnums + 1];
                    min = transtbl.Transform_GBK2JIS(ref bt, ref bt2);
                    if (min == 0)
                    {
                        rules_data[bitnums + byteoffs] = bt;
                        bitnums++;
                    }
                    else
                    {
                        rules_data[bitnums + byteoffs] = bt;
                        rules_data[bitnums + byteoffs + 1] = bt2;
                        bitnums += 2;
                    }
                }

                // The terminator is added only when bytes remain in the field; a full field has no
                // zero byte.
                if (bitnums < bitoffs)
                    rules_data[bitnums + byteoffs] = 0;
            }
            else
            {

                switch (method)
                {
                    case 0:
                        data = Convert.ToInt32(num1);
                        break;
                    // A null num2 counts as false.
                    case 1:
                        if (num2 == true)
                            data = 1;
                        else
                            data = 0;
                        break;
                    case 2:
                        // Example: 1.25 becomes raw 3, since 2.5 rounds to the even integer 2? No:
                        // 1.25 * 2 = 2.5, which Convert.ToInt32 rounds to 2.
                        data = Convert.ToInt32(num1 * 2);
                        break;
                    case 3:
                        data = Convert.ToInt32(num1 * 4);
                        break;
                    case 4:
                        data = Convert.ToInt32(num1 * 8);
                        break;
                    case 5:
                        data = Convert.ToInt32(num1 * 100);
                        break;
                    case 6:
                        // Coarse scale: 100 becomes raw 3 (100 / 32 = 3.125), which reads back as
                        // 96.
                        data = Convert.ToInt32(num1 / 32);
                        break;
                    case 7:
                        data = Convert.ToInt32(num1 / 128);
                        break;
                    case 8:
                        data = Convert.ToInt32(num1 * 262.144);
                        break;
                    case 9:
                        // 30720 = 120 * 256; a value of 120 is stored as raw 0.
                        data = 30720 - Convert.ToInt32(num1 * 256);
                        break;
                    case 10:
                        data = Convert.ToInt32(num1 * 16);
                        break;
                    case 11:
                        data = Convert.ToInt32(num1 * 256);
                        break;
                    case 12:
                        data = Convert.ToInt32(num1 * 10);
                        break;
                    case 13:
                        data = 30000 - Convert.ToInt32(num1);
                        break;
                    case 14:
                        // 60 becomes raw 2 (60 / 25 = 2.4), which reads back as 50.
                        data = Convert.ToInt32(num1 / 25);
                        break;
                    case 15:
                        data = Convert.ToInt32(num1);
                        break;
                    case 16:
                        data = Convert.ToInt32(num1);
                        break;
                    case 17:
                        data = Convert.ToInt32(num1);
                        break;
                    case 18:
                        data = Convert.ToInt32(num1);
                        break;
                    case 19:
                        data = Convert.ToInt32(num1);
                        break;
                    case 20:
                        data = Convert.ToInt32(num1);
                        break;
                    case 21:
                        data = Convert.ToInt32(num1);
                        break;
                    case 22:
                        data = Convert.ToInt32(num1) + 1;
                        break;
                    case 23:
                        if (num1 > 17)
                            num1 = 17;
                        if (num1 < 0)
                            num1 = 0;
                        num1 += 128;
                        // The clamp keeps the value at most 17, so the raw result is between 128
                        // and 145.
                        data = Convert.ToInt32(num1);
                        break;
                    case 24:
                        if (num1 > 2)
                            num1 = 2;
                        if (num1 < 0)
                            num1 = 0;
                        num1 += 128;
                        data = Convert.ToInt32(num1);
                        break;
                    case 25:
                        if (num1 > 7)
                            num1 = 7;
                        if (num1 < 0)
                            num1 = 0;
                        num1 += 128;
                        data = Convert.ToInt32(num1);
                        break;
                    case 26:
                        data = Convert.ToInt32(num1) * -256;
                        break;
                    case 27:
                        data = Convert.ToInt32(num1) * -1;
                        break;
                    case 28:
                        if (num1 > 3)
                            num1 = 3;
                        if (num1 < 0)
                            num1 = 0;
                        num1 += 128;
                        data = Convert.ToInt32(num1);
                        break;
                    case 29:
                        data = Convert.ToInt32(num1 * 8);
                        break;
                    case 30:
                        data = Convert.ToInt32(num1);
                        break;
                    case 31:
                        if (num2 == true)
                            data = 0x31;
                        else
                            data = 0;
                        break;
                    case 35:
                        // 49 becomes 25 + 97 - 1 + 1 = 121 ('y'), the highest lower-case letter
                        // that readdata accepts.
                        if (num1 > 49)
                            data = 0x5a;
                        else if (num1 > 24)
                            data = Convert.ToInt32(num1 - 25) + 97;
                        else
                            data = Convert.ToInt32(num1) + 65;
                        break;
                    case 36:
                        if (num2 == true)
                            data = 0x2f;
                        else
                            data = 0;
                        break;
                    default:
                        data = Convert.ToInt32(num1);
                        break;
                }
                // This clamp applies to the scaled raw value, after the switch.
                if (data < min)
                    data = min;
                if (data > max)
                    data = max;
                // Same mask-and-merge as in memwritedata: only the bits selected by bitnums <<
                // bitoffs change in the 32-bit word.
                int d = readint(byteoffs, rules_data);
                data &= bitnums;
                data <<= (bitoffs);
                // The shift moves the mask into place; -x - 1 equals ~x in two's complement, so
                // the next line keeps all bits outside the field.
                bitnums <<= bitoffs;
                bitnums = -bitnums - 1;
                d &= bitnums;
                data |= d;
                writeint(byteoffs, rules_data, data);
            }

        }

        /// <summary>
        /// Decodes one field of rules_data at byteoffs into num1, num2 or num3 and reports which
        /// one through way (0 for number, 1 for boolean, 2 for text). It uses the same method codes
        /// as writedata.
        /// </summary>
        public void readdata(int byteoffs, int bitoffs, int bitnums, int min, int max, int method, out double num1, out bool? num2, out string num3, out int way)
        {

            if (method == 32)
            {
                // A field cleared by writedata for value 0 has no sign byte and reads as 0.
                byte sign = rules_data[byteoffs];
                if (sign != 0x2d && sign != 0x2b)
                {
                    way = 0;
                    num1 = 0;
                    num2 = false;
                    num3 = "";
                    return;
                }
                byte[] byarr = new byte[bitoffs];
                byteoffs++;
                bitoffs--;
                for (int i = 0; i < bitoffs; i++)
                {
                    byarr[i] = rules_data[byteoffs];
                    byteoffs++;
                }
                // The digit bytes are parsed as a number with the current culture, and the sign is
                // applied afterwards.
                num1 = Convert.ToDouble(System.Text.Encoding.Default.GetString(byarr));
                if (sign == 0x2d)
                    num1 = -num1;
                way = 0;
                num2 = false;
                num3 = "";
                return;
            }
            else if (method == 33)
            {
                byte[] byarr = new byte[bitoffs];
                byte bt = 0xff;
                byte bt2 = 0xff;
                bitnums = 0;
                min = 0;
                // Conversion stops after the first zero byte, so bytes after a terminator are
                // never passed to Transform_JIS2GBK.
                while (bitnums < (bitoffs - 1) && bt != 0)
                {
                    bt = rules_data[bitnums + byteoffs];
                    if (bitnums + 2 >= bitoffs)
                        bt2 = 0;
                    else
                        bt2 = rules_data[bitnums + byteoffs + 1];
                    min = transtbl.Transform_JIS2GBK(ref bt, ref bt2);
                    if (min == 0)
                    {
                        byarr[bitnums] = bt;
                        bitnums++;
                    }
                    else
                    {
                        byarr[bitnums] = bt;
                        byarr[bitnums + 1] = bt2;
                        bitnums += 2;
                    }
                }
                // Length of the text up to the first zero; a missing zero gives the full bitoffs.
                for (min = 0; min < bitoffs; min++)
                {
                    if (byarr[min] == 0)
                        break;
                }
                byte[] byarr2 = new byte[min];
                for (int i = 0; i < min; i++)
                {
                    byarr2[i] = byarr[i];
                }
                num3 = System.Text.Encoding.Default.GetString(byarr2);

                way = 2;
                num1 = 0;
                num2 = false;
                return;
            }
            else if (method == 34)
            {
                // The extra byte always stays zero when the text fills the field exactly, so the
                // length scan stops there.
                byte[] byarr = new byte[bitoffs + 1];
                byte bt = 0xff;
                byte bt2 = 0xff;
                bitnums = 0;
                min = 0;
                while (bitnums < bitoffs && bt != 0)
                {
                    bt = rules_data[bitnums + byteoffs];
                    if (bitnums + 1 >= bitoffs)
                        bt2 = 0;
                    else
                        bt2 = rules_data[bitnums + byteoffs + 1];
                    min = transtbl.Transform_JIS2GBK(ref bt, ref bt2);
                    if (min == 0)
                    {
                        byarr[bitnums] = bt;
                        bitnums++;
                    }
                    else
                    {
                        byarr[bitnums] = bt;
                        byarr[bitnums + 1] = bt2;
                        bitnums += 2;
                    }
                }
                for (min = 0; min < (bitoffs + 1); min++)
                {
                    if (byarr[min] == 0)
                        break;
                }
                byte[] byarr2 = new byte[min];
                for (int i = 0; i < min; i++)
                {
                    byarr2[i] = byarr[i];
                }
                num3 = System.Text.Encoding.Default.GetString(byarr2);

                way = 2;
                num1 = 0;
                num2 = false;
                return;
            }
            else
            {

                // Same little-endian word read as readint; the field lies at bit bitoffs with
                // width given by bitnums.
                int data = readint(byteoffs, rules_data);

                data >>= bitoffs;
                data &= bitnums;
                int count = 0;

                // Example: a 4-bit signed field, mask 0xF and raw 0xC, gives count 4; 0xC << 28 >>
                // 28 = -4.
                if (min < 0)
                {
                    if (bitnums <= -1)
                        count = 32;
                    else
                    {
                        while (bitnums != 0)
                        {
                            count++;
                            bitnums >>= 1;
                        }
                    }
                    count = 32 - count;
                    data <<= count;
                    data >>= count;
                }
                num1 = 0;
                num2 = false;
                num3 = "";
                way = 0;

                switch (method)
                {
                    case 0:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 1:
                        if (data == 0)
                            num2 = false;
                        else
                            num2 = true;
                        way = 1;
                        break;
                    case 2:
                        // Inverse of write method 2: raw 5 reads as 2.5.
                        num1 = Convert.ToDouble(data) / 2;
                        way = 0;
                        break;
                    case 3:
                        num1 = Convert.ToDouble(data) / 4;
                        way = 0;
                        break;
                    case 4:
                        num1 = Convert.ToDouble(data) / 8;
                        way = 0;
                        break;
                    case 5:
                        num1 = Convert.ToDouble(data) / 100;
                        way = 0;
                        break;
                    case 6:
                        num1 = Convert.ToDouble(data) * 32;
                        way = 0;
                        break;
                    case 7:
                        num1 = Convert.ToDouble(data) * 128;
                        way = 0;
                        break;
                    case 8:
                        num1 = Convert.ToDouble(data) / 262.144;
                        way = 0;
                        break;
                    case 9:
                        // Example: raw 0 reads as 120 and raw 30720 reads as 0.
                        num1 = 120 - Convert.ToDouble(data) / 256;
                        way = 0;
                        break;
                    case 10:
                        num1 = Convert.ToDouble(data) / 16;
                        way = 0;
                        break;
                    case 11:
                        num1 = Convert.ToDouble(data) / 256;
                        way = 0;
                        break;
                    case 12:
                        num1 = Convert.ToDouble(data) / 10;
                        way = 0;
                        break;
                    case 13:
                        // Raw 29900 reads as 100.
                        num1 = 30000 - Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 14:
                        num1 = Convert.ToDouble(data) * 25;
                        way = 0;
                        break;
                    case 15:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 16:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 17:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 18:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 19:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 20:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 21:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 22:
                        // Removes the 1 that writedata added.
                        num1 = Convert.ToDouble(data) - 1;
                        way = 0;
                        break;
                    case 23:
                        data &= 0x1f;
                        if (data > 17)
                            data = 17;
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 24:
                        // Keeps the low 2 bits, which drops the 128 added when writing, and caps
                        // the result at 2.
                        data &= 3;
                        if (data > 2)
                            data = 2;
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 25:
                        // The low 3 bits can never exceed 7, so the cap on the next line never
                        // changes the value.
                        data &= 7;
                        if (data > 7)
                            data = 7;
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 26:
                        // Inverse of write method 26: raw -768 reads as 3.
                        num1 = Convert.ToDouble(data) / -256;
                        way = 0;
                        break;
                    case 27:
                        num1 = Convert.ToDouble(data) / -1;
                        way = 0;
                        break;
                    case 28:
                        // Keeps only the low 2 bits, giving 0 to 3.
                        data &= 3;
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 29:
                        num1 = Convert.ToDouble(data) / 8;
                        way = 0;
                        break;
                    case 30:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                    case 31:
                        if (data == 49)
                            num2 = true;
                        else
                            num2 = false;
                        way = 1;
                        break;
                    case 35:

                        // Letters map back as 'A' to 'Y' = 0 to 24 and 'a' to 'y' = 25 to 49;
                        // other codes give 50.
                        if (data > 0x79 || data < 65 || (data < 97 && data > 89))
                        {
                            num1 = 50;
                            way = 0;
                        }
                        else
                        {
                            num1 = Convert.ToDouble(data);
                            if (num1 >= 97)
                                num1 -= 7;
                            num1 -= 65;
                            way = 0;
                        }
                        break;
                    case 36:
                        // Only the exact 0x2f written by writedata counts as true.
                        if (data == 0x2f)
                            num2 = true;
                        else
                            num2 = false;
                        way = 1;
                        break;
                    default:
                        num1 = Convert.ToDouble(data);
                        way = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Assembles a little-endian 32-bit int from array[offs] to array[offs + 3]. Example: bytes
        /// 78 56 34 12 give 0x12345678; a top byte of 0x80 or more makes the result negative.
        /// Shifts never raise overflow, and each addition lands in a zeroed low byte.
        /// </summary>
        private int readint(int offs, byte[] array)
        {
            int b = array[offs + 3];
            b = b << 8;
            b = (b + array[offs + 2]) << 8;
            b = (b + array[offs + 1]) << 8;
            b = b + array[offs];
            return b;
        }

        /// <summary>
        /// Stores data little-endian at offs to offs + 3, the inverse of readint. The &gt;&gt; is
        /// arithmetic for negative values, but &amp; 0xff keeps only the byte wanted, so -2 is
        /// written as FE FF FF FF.
        /// </summary>
        private void writeint(int offs, byte[] array, int data)
        {

            array[offs] = (byte)(data & 0xff);
            array[offs + 1] = (byte)((data >> 8) & 0xff);
            array[offs + 2] = (byte)((data >> 16) & 0xff);
            array[offs + 3] = (byte)((data >> 24) & 0xff);


        }
    }
}

using welnolor;
using Xunit;

namespace welnolor.Tests
{
    /// <summary>
    /// The tables whose row classes were missing: timed skills, attributes, characters and the
    /// character names read from the game.
    /// </summary>
    public class NewTablesTests
    {
        [Fact]
        public void TimedSkillFieldsLandInBlockTenAndReadBack()
        {
            rulesdata r = TextTests.Image();
            // A null names argument must come back as an empty name.
            lastskills.lastskill s = new lastskills.lastskill(3, r, null);
            // 范围 6000 is stored as 240, one unit per step of 25, and reads back as 6000.
            s.dou = new double[] { 5, 200, 100, 6000, 0x0b, 250, 0x70, 0x12, 0, 0 };
            s.setdata(r);
            int at = 0x145400 + 0x10 * 3;
            // Each 16-bit value is little-endian, and bytes 5, 9 and 0x0d are left zero.
            Assert.Equal(new byte[] { 5, 200, 100, 240, 0x0b, 0, 250, 0, 0x70, 0, 0x12, 0 }, Slice(r, at, 12));
            lastskills.lastskill back = new lastskills.lastskill(3, r, null);
            Assert.Equal(s.dou, back.dou);
            Assert.Equal("", back.name);
        }

        [Fact]
        public void AttributeValuesAreStoredPlusOne()
        {
            rulesdata r = TextTests.Image();
            attributes.attribute a = new attributes.attribute(2, r, "火");
            // The range is -1 to 254 so that the stored byte, value plus one, covers 0 to 255.
            a.dou = new double[] { -1, 0, 7, 100, 200, 254 };
            a.setdata(r);
            Assert.Equal(new byte[] { 0, 1, 8, 101, 201, 255 }, Slice(r, 0x193E80 + 0x10 * 2, 6));
            Assert.Equal(a.dou, new attributes.attribute(2, r, "火").dou);
        }

        [Fact]
        public void GameNamesAreReadFromTheCharacterNameTable()
        {
            rulesdata r = TextTests.Image();
            r.name_data = new byte[503808];
            int at = 292 * 7;
            // The rest of each 13-byte field is zero, and the name read back holds only this
            // character.
            r.name_data[at + 0x04] = 0x89; r.name_data[at + 0x05] = 0x48;   // 羽
            r.name_data[at + 0x11] = 0x8A; r.name_data[at + 0x12] = 0xD6;   // 関
            // Bytes 0x1E to 0x21 are 统率, 武力, 智力 and 政治, read into dou slots 0 to 3.
            r.name_data[at + 0x1E] = 95; r.name_data[at + 0x1F] = 97;
            r.name_data[at + 0x20] = 75; r.name_data[at + 0x21] = 62;
            memcharacts.memcharact m = new memcharacts.memcharact(7, r);
            Assert.Equal("羽", m.str[0]);
            Assert.Equal("関", m.str[1]);
            Assert.Equal(new double[] { 95, 97, 75, 62 }, new[] { m.dou[0], m.dou[1], m.dou[2], m.dou[3] });
            // One past the last column reads as null.
            Assert.Null(new memitems.memitem(7, r)[memitems.totalnum]);
        }

        [Fact]
        public void CharacterSectionsFlagsAndAbsorbValuesLandWhereTheTableSays()
        {
            rulesdata r = TextTests.Image();
            characts.charact c = new characts.charact(7, r, "关羽", 95, 97, 75, 62, "骑士", "突击");
            c.dou[5] = 200;          // column 5: section 1 byte 5
            c.boo[48 * 2 + 13] = true;  // column 560 + 232 + 13: section 3 timed skill 13
            c.dou[715 - 7] = -5;     // column 852: the first absorb value
            c.setdata(r);
            int rec = 0x300 * 7;
            Assert.Equal(200, r.rules_data[0x6300 + rec + 5]);
            // Timed skill 13 is bit 13 of the 0xE8 area, which is byte 13 / 8 = 1, bit 13 % 8 = 5.
            Assert.Equal(1 << 5, r.rules_data[0x6500 + rec + 0xE8 + 1]);
            // -5 is stored as the byte 0xFB, its two's complement.
            Assert.Equal(0xFB, r.rules_data[0x194020 + 0x10 * 7 + 8]);
            characts.charact back = new characts.charact(7, r, "关羽", 95, 97, 75, 62, "骑士", "突击");
            Assert.Equal(200, back.dou[5]);
            Assert.True(back.boo[48 * 2 + 13]);
            // The neighbouring bit stays clear, so the write touched one bit only.
            Assert.False(back.boo[48 * 2 + 12]);
            Assert.Equal(-5, back.dou[715 - 7]);
        }

        /// <summary>
        /// loadcharacts and find map a column's group to one of 16 tabs with 100 header slots
        /// each; groups in the gaps fall on different tabs in the two.
        /// </summary>
        [Fact]
        public void EveryCharacterColumnFallsOnATabWithRoom()
        {
            int[] limits = { 14, 20, 27, 34, 42, 114, 120, 127, 134, 142, 214, 220, 227, 234, 242 };
            int[] count = new int[16];
            // Tab 0 starts at 8 and the others at 2 before columns are added. Each tab must end
            // with 3 to 100.
            count[0] = 8;
            for (int t = 1; t < 16; t++) count[t] = 2;
            for (int x = 0; x < characts.totalnum; x++)
            {
                int g = characts.charactsdox[x, 0];
                // Groups 42 to 99 of each hundred below 300 fall between tabs and are rejected.
                Assert.False(g % 100 >= 42 && g < 300, "column " + x + " has group " + g);
                // The first limit above g gives the tab. For example, group 115 is below 120 at
                // index 6, so it goes on tab 7. A g of 242 or more finds none, -1 + 1, and lands
                // on tab 0.
                int tab = System.Array.FindIndex(limits, l => g < l) + 1;
                count[tab]++;
            }
            Assert.All(count, n => Assert.InRange(n, 3, 100));
        }

        static byte[] Slice(rulesdata r, int at, int n)
        {
            byte[] b = new byte[n];
            System.Array.Copy(r.rules_data, at, b, 0, n);
            return b;
        }
    }
}

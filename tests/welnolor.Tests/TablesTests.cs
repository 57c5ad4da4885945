using welnolor;
using Xunit;

namespace welnolor.Tests
{
    /// <summary>
    /// Each table row writes its fields with setdata and a new row built as MainWindow builds it
    /// reads them back; the bytes are checked at the record address the table's blockset gives.
    /// </summary>
    public class TablesTests
    {
        [Fact]
        public void ItemSkillsAndLearningLandInTheirTwoRecords()
        {
            rulesdata r = TextTests.Image();
            items.item it = new items.item(3, r, "青龙刀");
            it.dou = new double[] { 0x05, 0xFFF8, 0, 0, 0, 0, 0, 0, 2, 1, 49, 7500 };
            it.setdata(r);
            Assert.Equal(new byte[] { 0x05, 0, 0xF8, 0xFF }, Slice(r, 0x146AB0 + 0x10 * 3, 4));
            Assert.Equal(new byte[] { 2, 1, 49, 0, 0x4C, 0x1D, 0, 0 }, Slice(r, 0x192C80 + 8 * 3, 8));
            Assert.Equal(it.dou, new items.item(3, r, "青龙刀").dou);
        }

        [Fact]
        public void AbilityNameFlagAndSignedDigitsRoundTrip()
        {
            rulesdata r = TextTests.Image();
            abilitys.ability a = new abilitys.ability(700, r);
            a.str[0] = "落雷";
            a.boo[8] = true;
            a.dou[18] = -25;
            a.setdata(r);
            Assert.Equal(new byte[] { 0x31, 0x2D, 0x30, 0x32, 0x35 }, Slice(r, 1202688 + 168 * 700 + 18, 5));
            abilitys.ability back = new abilitys.ability(700, r);
            Assert.Equal("落雷", back.str[0]);
            Assert.True(back.boo[8]);
            Assert.Equal(-25, back.dou[18]);
        }

        /// <summary>
        /// Names are 4-byte fields packed back to back, so a full name has no terminator and the
        /// next name keeps its first byte.
        /// </summary>
        [Fact]
        public void LearnedSkillNameFillsItsFieldAndValueLandsInBlockEleven()
        {
            rulesdata r = TextTests.Image();
            r.rules_data[0x19A320 + 4 * 3] = 0x41;
            learnedskills.learnedskill s = new learnedskills.learnedskill(2, r);
            s.str[0] = "关羽";
            s.dou[1] = 0x1234;
            s.setdata(r);
            Assert.Equal(0x41, r.rules_data[0x19A320 + 4 * 3]);
            Assert.Equal(new byte[] { 0x34, 0x12 }, Slice(r, 0x19A000 + 0x10 * 2 + 2, 2));
            learnedskills.learnedskill back = new learnedskills.learnedskill(2, r);
            Assert.Equal("关羽", back.str[0]);
            Assert.Equal(0x1234, back.dou[1]);
        }

        [Fact]
        public void LearnedAbilityRateChainAndPackedByteRoundTrip()
        {
            rulesdata r = TextTests.Image();
            learnedabilitys.learnedability l = new learnedabilitys.learnedability(5, r);
            l.boo = new bool?[] { true, true };
            l.dou = new double[] { 0, 12.34, 10, 0, 0, 2, 17 };
            l.setdata(r);
            // 连锁率 is stored times 100, the chains plus 1, and byte 7 packs group 2, flag bit 2
            // and priority 17 << 3.
            Assert.Equal(new byte[] { 1, 0, 0xD2, 0x04, 11, 1, 1, 0x8E }, Slice(r, 0x19B450 + 8 * 5, 8));
            learnedabilitys.learnedability back = new learnedabilitys.learnedability(5, r);
            Assert.Equal(l.boo, back.boo);
            Assert.Equal(l.dou, back.dou);
        }

        /// <summary>
        /// MainWindow's statics cannot be loaded under Mono (its type needs PresentationFramework),
        /// so the row arguments of loadarmyattributes and loadcompositions are written out here.
        /// </summary>
        [Fact]
        public void ArmyAttributeAbsorbIsASignedByte()
        {
            rulesdata r = TextTests.Image();
            armyattributes.armyattribute a = new armyattributes.armyattribute(4, r, "投石");
            a.dou[0] = 8;
            a.dou[3] = -5;
            a.setdata(r);
            Assert.Equal(new byte[] { 8, 0, 0, 0xFB }, Slice(r, 1654528 + 16 * 4, 4));
            armyattributes.armyattribute back = new armyattributes.armyattribute(4, r, "投石");
            Assert.Equal(8, back.dou[0]);
            Assert.Equal(-5, back.dou[3]);
        }

        [Fact]
        public void CityCountFactorAndFlagRoundTrip()
        {
            rulesdata r = TextTests.Image();
            citysnums.citysnum c = new citysnums.citysnum(31, r);
            c.dou[2] = 30000;
            c.boo[0] = true;
            c.setdata(r);
            Assert.Equal(new byte[] { 0x30, 0x75, 0, 1 }, Slice(r, 1683560 + 8 * 31 + 4, 4));
            citysnums.citysnum back = new citysnums.citysnum(31, r);
            Assert.Equal(30000, back.dou[2]);
            Assert.True(back.boo[0]);
        }

        [Fact]
        public void CompositionFlagsUseTheSkillCodeAsRecord()
        {
            rulesdata r = TextTests.Image();
            // loadcompositions numbers row j by compositionskillset[j, 0]: row 12 is record 28.
            compositions.composition c = new compositions.composition(28, r, "强制兵种");
            c.boo[1] = true;
            c.setdata(r);
            Assert.Equal(new byte[] { 0, 1 }, Slice(r, 1653888 + 4 * 28, 2));
            compositions.composition back = new compositions.composition(28, r, "强制兵种");
            Assert.Equal(new bool?[] { false, true }, back.boo);
        }

        [Fact]
        public void CapsRateCostAndSecondBlockSwitchRoundTrip()
        {
            rulesdata r = TextTests.Image();
            caps.cap c = new caps.cap(r);
            c.dou[0] = 12.5;
            c.dou[1] = -150;
            c.boo[5] = true;
            c.setdata(r);
            Assert.Equal(new byte[] { 0xE2, 0x04, 0, 0, 0, 0, 0, 0, 0x6A, 0xFF, 0xFF, 0xFF }, Slice(r, 0x147D90, 12));
            Assert.Equal(1, r.rules_data[0x147FF0]);
            caps.cap back = new caps.cap(r);
            Assert.Equal(12.5, back.dou[0]);
            Assert.Equal(-150, back.dou[1]);
            Assert.True(back.boo[5]);
        }

        public static byte[] Slice(rulesdata r, int at, int n)
        {
            byte[] b = new byte[n];
            System.Array.Copy(r.rules_data, at, b, 0, n);
            return b;
        }
    }
}

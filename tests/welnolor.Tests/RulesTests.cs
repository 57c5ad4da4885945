using welnolor;
using Xunit;

namespace welnolor.Tests
{
    /// <summary>
    /// The encodings of rulesdata.writedata/readdata that every table rests on.
    /// </summary>
    public class RulesTests
    {
        const int At = 1000;

        static rulesdata Image()
        {
            rulesdata r = new rulesdata();
            r.rules_data = new byte[rulesdata.rllength];
            return r;
        }

        static double Num(rulesdata r, int shift, int mask, int min, int method)
        {
            double d; bool? b; string s; int way;
            // max is 0 here yet reads such as 253 pass, so readdata applies no max.
            r.readdata(At, shift, mask, min, 0, method, out d, out b, out s, out way);
            // way 0 is a number result and 1 is a flag.
            Assert.Equal(0, way);
            return d;
        }

        static bool? Flag(rulesdata r, int method)
        {
            double d; bool? b; string s; int way;
            r.readdata(At, 0, 255, 0, 255, method, out d, out b, out s, out way);
            Assert.Equal(1, way);
            return b;
        }

        /// <summary>
        /// A signed 16-bit field, as the items' modify values use, so that 26 and 27 read back.
        /// </summary>
        [Theory]
        [InlineData(0, 7, 7, 7)]
        [InlineData(2, 3.5, 7, 3.5)]
        [InlineData(3, 1.25, 5, 1.25)]
        [InlineData(4, 1.5, 12, 1.5)]
        [InlineData(5, 12.34, 1234, 12.34)]
        [InlineData(6, 100, 3, 96)]
        [InlineData(7, 300, 2, 256)]
        [InlineData(8, 1, 262, 262 / 262.144)]
        [InlineData(9, 1.5, 30336, 1.5)]
        [InlineData(10, 2.5, 40, 2.5)]
        [InlineData(11, 0.5, 128, 0.5)]
        [InlineData(12, 4.5, 45, 4.5)]
        [InlineData(13, 100, 29900, 100)]
        [InlineData(14, 250, 10, 250)]
        [InlineData(22, 5, 6, 5)]
        [InlineData(26, 3, -768, 3)]
        [InlineData(27, 9, -9, 9)]
        [InlineData(29, 0.625, 5, 0.625)]
        [InlineData(30, 42, 42, 42)]
        [InlineData(35, 25, 97, 25)]
        public void ScalingStoresTheIntegerAndReadsTheValueBack(int method, double value, int stored, double back)
        {
            rulesdata r = Image();
            // The full 16-bit range keeps clamping out of these cases.
            r.writedata(At, 0, 0xFFFF, -32768, 32767, method, value, false, "");
            // ToInt16 reads the two bytes as signed, so -768 and -9 show as stored.
            Assert.Equal(stored, System.BitConverter.ToInt16(r.rules_data, At));
            // This compares to 10 decimal places. For methods 6, 7 and 8 back differs from value,
            // so those encodings lose precision.
            Assert.Equal(back, Num(r, 0, 0xFFFF, -32768, method), 10);
            // The game's memory is decoded the same way.
            r.name_data = r.rules_data;
            double d; bool? b; string s; int way;
            r.memreaddata(At, 0, 0xFFFF, -32768, 0, method, out d, out b, out s, out way);
            Assert.Equal(back, d, 10);
        }

        [Fact]
        public void BitFieldChangesOnlyItsBitsAndReadsPastItsNeighbours()
        {
            rulesdata r = Image();
            for (int i = 0; i < 4; i++) r.rules_data[At + i] = 0xFF;
            // Example: 5 is binary 101 in bits 4 to 6. Of 0xFF only bit 5 clears, which gives
            // 0xDF.
            r.writedata(At, 4, 7, 0, 7, 0, 5, false, "");
            Assert.Equal(new byte[] { 0xDF, 0xFF, 0xFF, 0xFF }, TablesTests.Slice(r, At, 4));
            Assert.Equal(5, Num(r, 4, 7, 0, 0));
        }

        [Fact]
        public void NegativeMinReadsTheFieldAsSigned()
        {
            rulesdata r = Image();
            // Example: -3 masks to 0xFD, and shifted left 5 it is 0x1FA0, stored as A0 1F, so the
            // field crosses into the next byte.
            r.writedata(At, 5, 255, -128, 127, 0, -3, false, "");
            Assert.Equal(new byte[] { 0xA0, 0x1F, 0, 0 }, TablesTests.Slice(r, At, 4));
            Assert.Equal(-3, Num(r, 5, 255, -128, 0));
            // With min 0 the same bits read as unsigned 253.
            Assert.Equal(253, Num(r, 5, 255, 0, 0));
        }

        /// <summary>
        /// min and max bound the stored integer after scaling, and the mask then cuts it.
        /// </summary>
        [Fact]
        public void ClampActsOnTheStoredIntegerAndTheMaskCutsWhatIsLeft()
        {
            rulesdata r = Image();
            // 300 clamps to 200, and -5 to 10.
            r.writedata(At, 0, 255, 10, 200, 0, 300, false, "");
            Assert.Equal(200, r.rules_data[At]);
            r.writedata(At, 0, 255, 10, 200, 0, -5, false, "");
            Assert.Equal(10, r.rules_data[At]);
            // Method 2 doubles first, so 150 becomes 300, clamps to 200 and reads back as 100.
            r.writedata(At, 0, 255, 10, 200, 2, 150, false, "");
            Assert.Equal(100, Num(r, 0, 255, 0, 2));
            r.rules_data[At] = 0;
            // 9 passes the 0 to 100 clamp, then mask 7 cuts binary 1001 to 1.
            r.writedata(At, 0, 7, 0, 100, 0, 9, false, "");
            Assert.Equal(1, r.rules_data[At]);
        }

        [Fact]
        public void DigitsFieldHasASignByteAndZeroIsBlank()
        {
            rulesdata r = Image();
            // Shift 4 is the field width: a sign byte, '-' or '+', then three ASCII digits.
            r.writedata(At, 4, 0, -999, 999, 32, -25, false, "");
            Assert.Equal(new byte[] { 0x2D, 0x30, 0x32, 0x35 }, TablesTests.Slice(r, At, 4));
            Assert.Equal(-25, Num(r, 4, 0, -999, 32));
            // 7000 clamps to 999.
            r.writedata(At, 4, 0, -999, 999, 32, 7000, false, "");
            Assert.Equal(new byte[] { 0x2B, 0x39, 0x39, 0x39 }, TablesTests.Slice(r, At, 4));
            Assert.Equal(999, Num(r, 4, 0, -999, 32));
            // Zero writes no sign and no digits, so all four bytes are zero.
            r.writedata(At, 4, 0, -999, 999, 32, 0, false, "");
            Assert.Equal(new byte[4], TablesTests.Slice(r, At, 4));
            Assert.Equal(0, Num(r, 4, 0, -999, 32));
        }

        /// <summary>
        /// Method 1 reads any nonzero byte as set; 31 and 36 only their own code.
        /// </summary>
        [Theory]
        [InlineData(1, 1, true)]
        [InlineData(31, 0x31, false)]
        [InlineData(36, 0x2F, false)]
        public void FlagStoresItsCodeAndNullStoresZero(int method, int code, bool otherIsSet)
        {
            rulesdata r = Image();
            // True writes the method's code, and null writes zero.
            r.writedata(At, 0, 255, 0, 255, method, 0, true, "");
            Assert.Equal(code, r.rules_data[At]);
            Assert.True(Flag(r, method));
            r.writedata(At, 0, 255, 0, 255, method, 0, null, "");
            Assert.Equal(0, r.rules_data[At]);
            Assert.False(Flag(r, method));
            // A byte that is neither zero nor the code counts as set only for method 1.
            r.rules_data[At] = 2;
            Assert.Equal(otherIsSet, Flag(r, method));
        }
    }
}

using System.Linq;
using welnolor;
using Xunit;

namespace welnolor.Tests
{
    /// <summary>
    /// Text fields (method 33) go through jis_gbk: Shift-JIS in the rule data, GBK in the editor.
    /// </summary>
    public class TextTests
    {
        public static rulesdata Image()
        {
            rulesdata r = new rulesdata();
            r.rules_data = new byte[rulesdata.rllength];
            r.transtbl.openJIS2GBK();
            r.transtbl.openGBK2JIS();
            r.transtbl.openJIS2GBK_on();
            return r;
        }

        static string Read(rulesdata r, int at, int width)
        {
            double d; bool? b; string s; int way;
            r.readdata(at, width, 0, 0, 0, 33, out d, out b, out s, out way);
            Assert.Equal(2, way);
            return s;
        }

        [Fact]
        public void NamesAreStoredAsShiftJisAndReadBackAsWritten()
        {
            rulesdata r = Image();
            r.writedata(100, 13, 0, 0, 0, 33, 0, false, "漢字A1");
            Assert.Equal(new byte[] { 0x8A, 0xBF, 0x8E, 0x9A, 0x41, 0x31, 0 }, r.rules_data.Skip(100).Take(7).ToArray());
            Assert.Equal("漢字A1", Read(r, 100, 13));
            r.writedata(200, 13, 0, 0, 0, 33, 0, false, "关羽");
            Assert.Equal("关羽", Read(r, 200, 13));
        }

        [Fact]
        public void LongTextStaysInsideItsFieldAndEmptyTextLeavesItAlone()
        {
            rulesdata r = Image();
            r.rules_data[113] = 0x77;
            // 'A' shifts the pairs by one, so the last pair would need bytes 11 and 12; its trail
            // byte is withheld and the terminator takes byte 12.
            r.writedata(100, 13, 0, 0, 0, 33, 0, false, "A漢字漢字漢字");
            Assert.Equal(0, r.rules_data[112]);
            Assert.Equal(0x77, r.rules_data[113]);
            Assert.StartsWith("A漢字漢字", Read(r, 100, 13));

            r.writedata(100, 13, 0, 0, 0, 33, 0, false, "");
            Assert.StartsWith("A漢字漢字", Read(r, 100, 13));
        }
    }
}

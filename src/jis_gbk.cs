using System.Text;

namespace welnolor
{
    /// <summary>
    /// Converts two-byte characters between Shift-JIS, in which the rule data holds its text, and
    /// GBK, in which the editor shows and takes it. The pair tables are built from the framework's
    /// code pages 932 and 936 and are indexed by lead byte * 256 + trail byte; 0 means no
    /// counterpart.
    /// </summary>
    public class jis_gbk
    {
        public int[] jis2gbk = new int[0x10000];
        public int[] gbk2jis = new int[0x10000];

        /// <summary>
        /// Every double-byte Shift-JIS code (lead 0x81–0x9F, 0xE0–0xFC; trail 0x40–0x7E,
        /// 0x80–0xFC) whose character has a GBK pair.
        /// </summary>
        public void openJIS2GBK()
        {
            Encoding jis = Encoding.GetEncoding(932);
            Encoding gbk = Encoding.GetEncoding(936);
            for (int lead = 0x81; lead <= 0xFC; lead++)
            {
                if (lead > 0x9F && lead < 0xE0) continue;
                for (int trail = 0x40; trail <= 0xFC; trail++)
                {
                    if (trail == 0x7F) continue;
                    jis2gbk[(lead << 8) | trail] = pair(jis, gbk, lead, trail);
                }
            }
        }

        /// <summary>
        /// Every double-byte GBK code (lead 0x81–0xFE; trail 0x40–0xFE except 0x7F) whose
        /// character has a Shift-JIS pair.
        /// </summary>
        public void openGBK2JIS()
        {
            Encoding jis = Encoding.GetEncoding(932);
            Encoding gbk = Encoding.GetEncoding(936);
            for (int lead = 0x81; lead <= 0xFE; lead++)
            {
                for (int trail = 0x40; trail <= 0xFE; trail++)
                {
                    if (trail == 0x7F) continue;
                    gbk2jis[(lead << 8) | trail] = pair(gbk, jis, lead, trail);
                }
            }
        }

        /// <summary>
        /// Runs after both tables are built: a JIS pair that the GBK-to-JIS table produces reads
        /// back as the GBK pair it came from, so text the editor writes returns as the same bytes.
        /// </summary>
        public void openJIS2GBK_on()
        {
            for (int i = 0; i < gbk2jis.Length; i++)
            {
                if (gbk2jis[i] != 0) jis2gbk[gbk2jis[i]] = i;
            }
        }

        /// <summary>
        /// Returns 0 when bt is a one-byte character, or when bt2 is 0 because the caller withholds
        /// the trail byte; bt is then left as it is. Otherwise replaces the pair with its GBK pair
        /// (unchanged when there is none) and returns 1.
        /// </summary>
        public int Transform_JIS2GBK(ref byte bt, ref byte bt2)
        {
            if (bt < 0x80 || (bt >= 0xA1 && bt <= 0xDF) || bt2 == 0) return 0;
            return swap(jis2gbk, ref bt, ref bt2);
        }

        /// <summary>
        /// As Transform_JIS2GBK, from GBK to Shift-JIS; bytes below 0x81 are one-byte characters.
        /// </summary>
        public int Transform_GBK2JIS(ref byte bt, ref byte bt2)
        {
            if (bt < 0x81 || bt2 == 0) return 0;
            return swap(gbk2jis, ref bt, ref bt2);
        }

        private static int swap(int[] table, ref byte bt, ref byte bt2)
        {
            int code = table[(bt << 8) | bt2];
            if (code != 0)
            {
                bt = (byte)(code >> 8);
                bt2 = (byte)(code & 0xFF);
            }
            return 1;
        }

        /// <summary>
        /// The code of the same character in the other code page, or 0 when the pair is not one
        /// character there or the character does not survive the trip both ways.
        /// </summary>
        private static int pair(Encoding from, Encoding to, int lead, int trail)
        {
            byte[] src = { (byte)lead, (byte)trail };
            string s = from.GetString(src);
            if (s.Length != 1) return 0;
            byte[] back = from.GetBytes(s);
            byte[] dst = to.GetBytes(s);
            if (back.Length != 2 || back[0] != src[0] || back[1] != src[1]) return 0;
            if (dst.Length != 2 || to.GetString(dst) != s) return 0;
            return (dst[0] << 8) | dst[1];
        }
    }
}

/*
 * Supplies the static conversions the library uses around Modbus frames: a CRC16 checksum,
 * single-bit get/set/clear on 8- and 16-bit values, hex text to bytes and back, ASCII text, dotted
 * IPv4 text and in-place 16-bit byte swapping. Hex parsing runs in three stages.
 * GetStringWithoutSpace strips separators, ValidHexString rejects any other non-hex character, and
 * the private HexStringToByte pairs digits through HexStringToHex. Malformed text is reported
 * through return values such as null, an empty string, false or 0xFFFF.
 */
using System.Text;

namespace RfidLib
{
    /*************************************************************************************
     * Class:		Tool
     * Description:	常用转换工具
    *************************************************************************************/
    public class Tool
    {
        // CRC16半字节查找表
        private static readonly ushort[] CrcTable = new ushort[]
        {
            0x0000, 0xCC01, 0xD801, 0x1400, 0xF001, 0x3C00, 0x2800, 0xE401,
            0xA001, 0x6C00, 0x7800, 0xB401, 0x5000, 0x9C01, 0x8801, 0x4400
        };

        /// <summary>
        /// 计算CRC16校验值
        /// </summary>
        public static ushort CalcCRC16(byte[] data, int offset, int len)
        {
            // The CRC starts from 0xFFFF and takes each byte in two 4-bit steps, low nibble first.
            // Each step shifts crc right by 4 and XORs in the table entry picked by the nibble XOR
            // the low four bits of crc. A len of 0 returns 0xFFFF, and data[offset] to data[offset
            // + len - 1] must exist.
            ushort crc = 0xFFFF;

            for (int i = offset; i < offset + len; i++)
            {
                byte value = data[i];
                crc = (ushort)(CrcTable[(value ^ crc) & 0x0F] ^ (crc >> 4));
                crc = (ushort)(CrcTable[((value >> 4) ^ crc) & 0x0F] ^ (crc >> 4));
            }

            return crc;
        }

        // 清除16位数据的指定位
        public static ushort ResetBit16(ref ushort data, int bit)
        {
            // The method changes the caller's variable through ref and also returns the new value;
            // for example, 0x00FF with bit 0 gives 0x00FE.
            data = (ushort)(data & ~(1 << bit));
            return data;
        }

        // 置位16位数据的指定位
        public static ushort SetBit16(ref ushort data, int bit)
        {
            data = (ushort)(data | (1 << bit));
            return data;
        }

        // 获取16位数据的指定位
        public static bool GetBit16(ushort data, int bit)
        {
            // Bit 0 is the least significant bit.
            return ((data >> bit) & 1) == 1;
        }

        // 清除8位数据的指定位
        public static byte ResetBit8(ref byte data, int bit)
        {
            data = (byte)(data & ~(1 << bit));
            return data;
        }

        // 置位8位数据的指定位
        public static byte SetBit8(ref byte data, int bit)
        {
            data = (byte)(data | (1 << bit));
            return data;
        }

        /// <summary>
        /// 字节数组转换为十六进制字符串
        /// </summary>
        public static string ByteToHexString(byte[] data, int offset, int len, string space = " ")
        {
            // Each byte becomes two uppercase digits, with the separator only between bytes:
            // {0x0A, 0xFF} gives "0A FF", and len 0 gives "".
            string str = "";

            for (int i = offset; i < offset + len; i++)
            {
                str += data[i].ToString("X2");
                if (i < offset + len - 1)
                    str += space;
            }

            return str;
        }

        // 去掉字符串中的空格、冒号和横线
        private static string GetStringWithoutSpace(string str, int pos)
        {
            string result = "";

            for (int i = pos; i < str.Length; i++)
            {
                // Separators are dropped, so "01:02-03 04" becomes "01020304". Characters before
                // pos are skipped as well.
                if (str[i] != ' ' && str[i] != ':' && str[i] != '-')
                {
                    result += str[i].ToString();
                }
            }

            return result;
        }

        // 检查是否为合法的十六进制字符串
        private static bool ValidHexString(string str)
        {
            // An empty string passes, which lets empty input yield an empty array rather than
            // null.
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                bool isHex = (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
                if (!isHex)
                {
                    return false;
                }
            }

            return true;
        }

        // 单个十六进制字符转换为数值
        private static byte HexStringToHex(string str, int pos)
        {
            byte value = 0;

            // A position past the end of the string reads as 0, and so does any non-hex character.
            if (str.Length <= pos)
                return value;

            char c = str[pos];
            if (c >= '0' && c <= '9')
            {
                value = (byte)(c - '0');
            }
            else if (c >= 'a' && c <= 'f')
            {
                value = (byte)(c - 'a' + 10);
            }
            else if (c >= 'A' && c <= 'F')
            {
                value = (byte)(c - 'A' + 10);
            }

            return value;
        }

        private static byte[] HexStringToByte(string str, int pos, int cnt)
        {
            // Non-hex text is rejected, and so is a string too short to give cnt bytes from pos.
            if (!ValidHexString(str) || ((str.Length - pos + 1) >> 1) < cnt)
            {
                return null;
            }

            // 奇数长度时在前面补0
            if (str.Length % 2 != 0)
            {
                // Padding at the front keeps the last digit in a low nibble: "ABC" becomes "0ABC"
                // and yields {0x0A, 0xBC}.
                str = "0" + str;
            }

            byte[] result = new byte[cnt];
            for (int i = 0; i < cnt; i++)
            {
                result[i] = (byte)(HexStringToHex(str, 2 * i + pos) * 16 + HexStringToHex(str, 2 * i + pos + 1));
            }

            return result;
        }

        /// <summary>
        /// 十六进制字符串转换为字节数组
        /// </summary>
        public static byte[] HexStringToByte(string str, int pos)
        {
            string hexStr = GetStringWithoutSpace(str, pos);
            // The byte count rounds up, so three digits ask for (3 + 1) >> 1 = 2 bytes.
            return HexStringToByte(hexStr, 0, (hexStr.Length + 1) >> 1);
        }

        /// <summary>
        /// 十六进制字符串转换为16位无符号数，失败返回0xFFFF
        /// </summary>
        public static ushort HexStringToUshort(string str, int pos)
        {
            byte[] bytes = HexStringToByte(str, pos);
            // Only one or two bytes are accepted: "12" gives 0x0012 and "1234" gives 0x1234, while
            // "12345" (three bytes) or an empty string gives 0xFFFF.
            if (bytes == null || bytes.Length == 0 || bytes.Length > 2)
                return 0xFFFF;

            ushort value = bytes[0];
            if (bytes.Length > 1)
                return (ushort)((value << 8) | bytes[1]);

            return value;
        }

        // 字符串转换为ASCII字节
        public static byte[] StringToAscii(string str)
        {
            char[] chars = str.ToCharArray();
            ASCIIEncoding ascii = new ASCIIEncoding();
            // ASCIIEncoding replaces characters outside 0–127 with '?'.
            byte[] bytes = ascii.GetBytes(chars);
            return bytes;
        }

        // ASCII字节转换为字符串，遇到0结束
        public static string AsciiToString(byte[] Ascii, int offset, int len)
        {
            string str = "";

            try
            {
                // Reading stops at the first zero byte, at offset + len, or at the array end,
                // whichever comes first. A zero-padded fixed-width field therefore returns only
                // its text.
                for (int i = offset; i < Ascii.Length && i < offset + len; i++)
                {
                    if (Ascii[i] == 0)
                        break;

                    str += Encoding.ASCII.GetString(Ascii, i, 1);
                }
            }
            catch
            {
                // A null array ends up here and yields an empty string.
                return string.Empty;
            }

            return str;
        }

        // 字节数组转换为IP地址字符串
        public static string ByteToIpString(byte[] data, int offset)
        {
            string str = "";

            if (data.Length >= offset + 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    str += data[offset + i].ToString();
                    if (i < 3)
                    {
                        str += ".";
                    }
                }
            }

            return str;
        }

        // 按16位交换高低字节
        public static bool DataSwap(ref byte[] data, int off, int cnt)
        {
            // Returns false on null, too few bytes after off, or an odd cnt. Otherwise it swaps
            // each pair in place, so {0x12, 0x34} becomes {0x34, 0x12}.
            if (data == null || data.Length - off < cnt || (cnt & 1) == 1)
                return false;

            for (int i = 0; i < cnt; i += 2)
            {
                byte tmp = data[off + i];
                data[off + i] = data[off + i + 1];
                data[off + i + 1] = tmp;
            }

            return true;
        }
    }
}

/*
 * Static helpers that slice byte arrays and render big-endian integers, IPv4 addresses, hex and
 * printable text. The packet parsers build their field values from these.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MelbeTra
{
    class ByteConvert
    {
        /// <summary>
        /// Returns a copy of length bytes starting at index. Throws ArgumentException when index is
        /// at or past the end (even for length 0), when the range runs past the end, or when length
        /// is negative.
        /// </summary>
        public static byte[] getSubByteArry(byte[] byteArry, int index,int length)
        {
            if(byteArry.Length<=index||byteArry.Length<index+length||length<0)
            {
                throw new ArgumentException("无效的参数！");
            }
            return byteArry.ToList().GetRange(index,length).ToArray();
        }
        public static int ToInt32(byte[] value)
        {
            return (int) FromBytes(value, 4);
        }
        public static UInt16 ToInt16(byte[] value)
        {
            return (UInt16) FromBytes(value, 2);
        }
        /// <summary>
        /// Reads big-endian: bytes 00 00 01 2C give 300. Needs at least bytesToConvert bytes, or
        /// indexing throws. ToInt32 casts the long unchecked by default, so FF FF FF FF gives -1.
        /// </summary>
        protected static long FromBytes(byte[] buffer,int bytesToConvert)
        {
            long ret = 0;
            for (int i = 0;i<bytesToConvert;i++)
            {
                ret = (ret << 8) | buffer[i];
            }
            return ret;
        }
        /// <summary>
        /// Keeps bytes 33 to 126 and turns every other byte, space included, into '.', so the
        /// output is always as long as the input.
        /// </summary>
        public static string ToASCIIString(byte[] values)
        {
            string str = "";
            foreach(var value in values)
            {
                if(value>=33&&value<=0x7e)
                {
                    str += Encoding.ASCII.GetString(new[] { value });
                }
                else
                {
                    str += ".";
                }
            }
            return str;
        }
        /// <summary>
        /// Takes bytes from offset through the first zero, or to the end if there is none. The zero
        /// shows as '.', so the length equals the bytes consumed: 03 61 62 63 00 gives ".abc.".
        /// </summary>
        public static string getNameEnd(byte[] rawData,int offset)
        {
            List<byte> data= rawData.Skip(offset).ToList();
            int i = 0;
            for (; i < data.Count && data[i] != 0; i++) ;
            data = data.Take(i + 1).ToList();
            return ByteConvert.ToASCIIString(data.ToArray());
        }
        /// <summary>
        /// Dotted decimal from four bytes at offset; fewer than four bytes throws.
        /// </summary>
        public static string getIPv4Address(byte[] rawData,int offset)
        {
            StringBuilder stb = new StringBuilder();
            stb.Append(rawData[offset]+".");
            stb.Append(rawData[offset+1]+".");
            stb.Append(rawData[offset+2]+".");
            stb.Append(rawData[offset+3]);
            return stb.ToString();
        }
        public static int GetDnsTimeToLive(byte[] rawData,int offset)
        {
            return ByteConvert.ToInt32(rawData.Skip(offset).Take(4).ToArray());
        }
        /// <summary>
        /// Uppercase hex with no separators: 0A FF gives "0AFF".
        /// </summary>
        public static string getArryString(byte[] data)
        {
            String str = "";
            foreach(byte b in data)
            {
                str += b.ToString("X2");
            }
           return str;
        }
    }
}

/*
 * Parses one DNS question entry: a zero-terminated name, then big-endian type and class. It
 * reports the number of bytes consumed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelbeTra.DNS
{
    public class DnsQuery
    {
        /// <summary>
        /// This is static, so each CreatQuery call overwrites the one value that all instances
        /// share with the offset just past the question it parsed.
        /// </summary>
        public static int Postion = 0;
        public int Length;
        /*
         *  all types are byte arry
         *  Type:2B
         *  Class:2B
         */ 
        public static DnsQuery CreatQuery(byte[] rawData,int postion)
        {
            // Keeps the start so that Length is end minus start. A 5-byte name at 12 plus 4 bytes
            // of type and class gives Length 9 and Postion 21.
            int tmp = postion;
            List<byte> name = new List<byte>();
            int type = 0;
            int Class = 0;
            byte tmpData = 0;
            // A name with no zero byte runs off the array and throws IndexOutOfRangeException.
            while((tmpData=rawData[postion])!=0)
            {
                name.Add(tmpData);
                postion++;
            }
            name.Add((byte)0);
            postion += 1;
            // C# evaluates operands left to right, so the first byte read becomes the high byte.
            type = (rawData[postion++] << 8) | rawData[postion++];
            Class = (rawData[postion++] << 8) | rawData[postion++];
            Postion = postion;
            return new DnsQuery()
            {
                name = ByteConvert.ToASCIIString(name.ToArray()),
                DnsType = (DnsType)type,
                DnsClass = (DnsClass)Class,
                Length = postion - tmp
            };
        }
        public string name { get; set; }
        public DnsType DnsType { get; set; }
        public DnsClass DnsClass { get; set; }
    }
}

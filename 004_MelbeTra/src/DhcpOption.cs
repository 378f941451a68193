/*
 * Walks the DHCP option area as type-length-value triples and returns each option with its value
 * as hex.
 */
using System;
using System.Collections.Generic;

namespace MelbeTra
{
    public class DhcpOption
    {
        public DhcpOptionType Type { get; set; }
        public int Length { get; set; }
        public string value { get; set; }
        public static List<DhcpOption> CreatOption(byte[] rawData,int postion)
        {
            List<DhcpOption> options = new List<DhcpOption>();
            // Pad bytes (0) are skipped; 0xFF or the end of the data stops the walk.
            while(postion<rawData.Length&&rawData[postion]!=0xff)
            {
                if(rawData[postion]==0)
                {
                    postion++;
                    continue;
                }
                // Stops when the length byte or the value would run past the end, so
                // getSubByteArry only ever gets a complete option. Example: 35 01 05 gives type
                // byte 0x35, Length 1 and value "05".
                if(postion+2>=rawData.Length||postion+2+rawData[postion+1]>rawData.Length)
                {
                    break;
                }
                DhcpOption option = new DhcpOption();
                option.Type = (DhcpOptionType) rawData[postion];
                option.Length = rawData[++postion];
                option.value = ByteConvert.getArryString(
                    ByteConvert.getSubByteArry(rawData,++postion,option.Length));
                options.Add(option);
                postion += option.Length;
            }
            return options;
        }
    }
}

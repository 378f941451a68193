/*
 * Parses consecutive 20-byte RIP route entries into address family, route tag, IPv4 address, mask,
 * next hop and metric. The setters are protected, so the values come from CreatRouterItem.
 */
using System;
using System.Collections.Generic;

namespace MelbeTra
{
    public class RipRouterItem
    {
        public UInt16 AddressFamily { get; protected set; }
        public UInt16 RouteTag { get; protected set; }
        public string IPaddress { get; protected set; }
        public string NetMask { get; protected set; }
        public string NextHop { get; protected set; }
        public int Metric { get; protected set; }
        public static List<RipRouterItem> CreatRouterItem(byte[] rawData,int postion)
        {
            List<RipRouterItem> routerItems = new List<RipRouterItem>();
            // Stops once fewer than 20 bytes remain and ignores what is left. Starting at offset
            // 4, 44 bytes give 2 entries, and 50 bytes also give 2.
            while (postion + 20 <= rawData.Length)
            {
                RipRouterItem item = new RipRouterItem();
                item.AddressFamily = ByteConvert.ToInt16(ByteConvert.getSubByteArry(rawData,postion,2));
                postion += 2;
                item.RouteTag = ByteConvert.ToInt16(ByteConvert.getSubByteArry(rawData, postion, 2));
                postion += 2;
                item.IPaddress = ByteConvert.getIPv4Address(rawData, postion);
                postion += 4;
                item.NetMask = ByteConvert.getIPv4Address(rawData, postion);
                postion += 4;
                item.NextHop = ByteConvert.getIPv4Address(rawData, postion);
                postion += 4;
                // Big-endian 4 bytes; values above 0x7FFFFFFF come out negative.
                item.Metric = ByteConvert.ToInt32(ByteConvert.getSubByteArry(rawData, postion, 4));
                postion += 4;
                routerItems.Add(item);
            }
            return routerItems;
        }
     }
}

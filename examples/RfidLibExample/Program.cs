using System;
using RfidLib;

namespace RfidLibExample
{
    /// <summary>
    /// Connects to the reader at args[0] ("COM…" or an IP address, optional args[1] baud rate or
    /// port), prints its device info and the HF tag's UID, and disconnects.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: RfidLibExample.exe <COM…|IP> [baud|port]");
                return 2;
            }
            RfidReader reader = new RfidReader();
            bool connected = args.Length > 1 ? reader.RfidConnect(args[0], int.Parse(args[1])) : reader.RfidConnect(args[0]);
            if (!connected)
            {
                Console.WriteLine("Connection failed: " + args[0]);
                return 1;
            }

            DeviceInfo info = new DeviceInfo();
            ModbusErrEnum res = reader.RfidGetDeviceInfo(ref info);
            Console.WriteLine("Device info: {0}", res);
            Console.WriteLine("  Vendor {0}, product {1}, version {2}, SN {3}", info.VendorName, info.ProductCode, info.Version, info.SN);
            Console.WriteLine("  MAC {0}, IP {1}, mask {2}, gateway {3}, id {4}", info.MAC, info.IPAddr, info.Mask, info.GateWay, info.DeviceId);

            TagInfo tag = new TagInfo();
            res = reader.RfidGetTagInfo(0, ref tag);
            Console.WriteLine(res == ModbusErrEnum.MODBUS_ERR_NONE ? "Tag UID: " + tag.UidStr : "No tag: " + res);

            reader.RfidDisconnect();
            return 0;
        }
    }
}

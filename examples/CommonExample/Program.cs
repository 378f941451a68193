/*
 * Prints three configuration values through Config and then the status, reply size and round-trip
 * time of a local ping made through NetTool.
 */
using System;
using System.Net.NetworkInformation;
using Common;

namespace CommonExample
{
    // Prints the settings of CommonExample.exe.config (from App.config) and pings 127.0.0.1.
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Greeting: " + Config.GetCfgStr("Greeting"));
            Console.WriteLine("SqlConnectStr: " + Config.SqlConnectStr);
            Console.WriteLine("SqlIp: " + Config.SqlIp);
            PingReply reply = NetTool.Ping("127.0.0.1", 32, 1000);
            Console.WriteLine("Ping 127.0.0.1: {0}, {1} bytes, {2} ms", reply.Status, reply.Buffer.Length, reply.RoundtripTime);
        }
    }
}

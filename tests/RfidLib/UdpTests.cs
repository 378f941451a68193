/*
 * Talks to both readers with Modbus over UDP, without a TCP session. It finds them by discovery,
 * reads their device-info registers, moves reader A to another IP by its MAC and back, and resets
 * it. InfoOf and IpIn are shared with RuleTests, which uses them to read each reader's current IP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using RfidLib;
using Xunit;

namespace Tests.RfidLib
{
    /// <summary>RfidReaderUdp (Modbus over UDP 503) against both stand-ins, in the test network.</summary>
    public class UdpTests
    {
        const ModbusErrEnum OK = ModbusErrEnum.MODBUS_ERR_NONE;

        /// <summary>The device-info registers of the reader at ip, read over UDP.</summary>
        internal static byte[] InfoOf(string ip)
        {
            byte[] v = null;
            // 40 registers from 0xF100 give 80 bytes, with the MAC at bytes 56..61 and the IP at
            // 64..67.
            Assert.Equal(OK, RfidReaderUdp.ReadRegisters(ip, 0xF100, 40, ref v));
            return v;
        }

        internal static string IpIn(byte[] info) { return new IPAddress(info.Skip(64).Take(4).ToArray()).ToString(); }

        [Fact]
        public void DiscoveryRegistersNetAddressByMacAndReset()
        {
            string macA = StandIn.Env("STANDIN_A_MAC"), macB = StandIn.Env("STANDIN_B_MAC");
            string mask = StandIn.Env("STANDIN_A_MASK"), gw = StandIn.Env("STANDIN_A_GATEWAY");
            RfidReader r = StandIn.Connect(StandIn.IpA);
            // The local address of a TCP connection to A, with port 0, is what the overloads
            // taking a local end are given; the connection is closed right away.
            IPEndPoint local = new IPEndPoint(IPAddress.Parse(r.GetLocalAddr()), 0);
            r.RfidDisconnect();

            Action<List<DeviceInfo>> bothFound = l =>
            {
                Assert.Contains(l, d => d.MAC == macA && d.IPAddr == StandIn.IpA);
                Assert.Contains(l, d => d.MAC == macB && d.IPAddr == StandIn.IpB);
            };
            // Each discovery form must find both readers with the MAC and IP named in the
            // environment.
            bothFound(RfidReaderUdp.RfidGetDeviceInfo());
            bothFound(RfidReaderUdp.RfidGetDeviceInfo(local));
            bothFound(RfidReader.RfidGetDeviceInfo());
            Assert.Equal(StandIn.Hex(macB), InfoOf(StandIn.IpB).Skip(56).Take(6));

            int timeout = RfidReader.GetTimeout();
            bool moved = false;
            try
            {
                // By MAC, to the broadcast address, as the IP settings window sends it.
                Assert.Equal(OK, RfidReaderUdp.RfidSetNetAddress("255.255.255.255", macA, "10.77.0.60", mask, gw));
                // moved stays true until the move back succeeds, so finally returns A to its
                // address if anything in between fails.
                moved = true;
                Assert.Equal("10.77.0.60", IpIn(InfoOf(StandIn.IpA)));
                Assert.Equal(OK, RfidReaderUdp.RfidSetNetAddress(local, "255.255.255.255", macA, StandIn.IpA, mask, gw));
                moved = false;
                Assert.Equal(StandIn.IpA, IpIn(InfoOf(StandIn.IpA)));

                RfidReader.SetTimeout(300);		// a resetting reader does not answer
                int resets = StandIn.Printed("A", "reset");
                Assert.Equal(OK, RfidReaderUdp.Reset(StandIn.IpA));
                Assert.Equal(OK, RfidReaderUdp.Reset(local, StandIn.IpA));
                // Both reset forms are counted, so the printed count rises by two.
                Assert.Equal(resets + 2, StandIn.Printed("A", "reset"));
            }
            finally
            {
                RfidReader.SetTimeout(timeout);
                if (moved) RfidReaderUdp.RfidSetNetAddress("255.255.255.255", macA, StandIn.IpA, mask, gw);
            }
        }
    }
}

/*
 * Checks the rules RfidLib calls follow before or instead of a normal reply. Every call on a
 * disconnected reader returns MODBUS_ERR_DISCONNECTED, and so do the UDP helpers given an unusable
 * address. A read with no tag present returns MODBUS_ERR_TAG_NORESP over both TCP and RTU, and
 * antenna 4 is refused with MODBUS_ERR_PARAM. A UDP address change for an unknown MAC times out
 * and changes no reader.
 */
using System;
using System.Linq;
using RfidLib;
using Xunit;

namespace Tests.RfidLib
{
    /// <summary>The rules RfidLib's calls rest on: disconnected, exception replies, antenna range, MAC match.</summary>
    public class RuleTests
    {
        const ModbusErrEnum DISCONNECTED = ModbusErrEnum.MODBUS_ERR_DISCONNECTED;

        static string E(string name) { return StandIn.Env("STANDIN_" + name); }

        [Fact]
        public void CallsWithoutConnectionReturnDisconnected()
        {
            RfidReader r = StandIn.Connect(StandIn.IpA);
            // The reader was connected and then disconnected, so the calls below meet a closed
            // connection rather than one that was never opened.
            r.RfidDisconnect();
            DeviceInfo info = null;
            byte[] buf = null;
            int len = 0;
            Assert.Equal(DISCONNECTED, r.RfidGetDeviceInfo(ref info));
            Assert.Equal(DISCONNECTED, r.GWRfidReadUID(RfidNum.RFID_1, ref buf, ref len));
            Assert.Equal(DISCONNECTED, r.Reset(0));					// checked by the transport
            Assert.Equal(DISCONNECTED, r.UhfRfidWriteEpc(0, 0x3000, new byte[12], 0));	// after the antenna check
            Assert.Equal(DISCONNECTED, RfidReaderUdp.Reset("not-an-ip"));				// UDP: cannot be sent
            Assert.Equal(DISCONNECTED, RfidReaderUdp.Reset(new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0), "not-an-ip"));
        }

        [Fact]
        public void NoTagExceptionReplyGivesTagNoResp()
        {
            RfidReader tcp = null, rtu = null;
            // The tag is removed before connecting, so both transports get the no-tag reply.
            // finally puts the tag back with the UID from STANDIN_A_UID.
            StandIn.TagA(null);
            try
            {
                TagInfo tag = null;
                tcp = StandIn.Connect(StandIn.IpA);
                Assert.Equal(ModbusErrEnum.MODBUS_ERR_TAG_NORESP, tcp.RfidGetTagInfo(0, ref tag));
                rtu = StandIn.Connect(StandIn.Com);
                Assert.Equal(ModbusErrEnum.MODBUS_ERR_TAG_NORESP, rtu.RfidGetTagInfo(0, ref tag));
            }
            finally
            {
                StandIn.TagA(E("A_UID"));
                tcp?.RfidDisconnect();
                rtu?.RfidDisconnect();
            }
        }

        [Fact]
        public void AntennaOutOfRangeGivesParam()
        {
            const ModbusErrEnum PARAM = ModbusErrEnum.MODBUS_ERR_PARAM;
            const byte ant = 4;		// antennas are 0..3
            RfidReader r = StandIn.Connect(StandIn.IpB);
            try
            {
                byte[] d = new byte[8];
                // The reader is connected, so PARAM here shows that each UHF call refuses antenna
                // 4 on its own.
                Assert.Equal(PARAM, r.UhfRfidWriteEpc(0, ant, 0x3000, new byte[12], 0));
                Assert.Equal(PARAM, r.UhfRfidReadUserData(0, ant, 0, 4, ref d));
                Assert.Equal(PARAM, r.UhfRfidWriteUserData(0, ant, 0, 4, d));
                Assert.Equal(PARAM, r.UhfRfidReadTID(0, ant, 0, 4, ref d));
                Assert.Equal(PARAM, r.UhfRfidLock(0, ant, UhfLockArea.EPC, UhfLockType.LOCK));
                Assert.Equal(PARAM, r.UhfRfidReadReservedData(0, ant, 0, 4, ref d));
                Assert.Equal(PARAM, r.UhfRfidWriteReservedData(0, ant, 0, 4, d));
            }
            finally
            {
                r.RfidDisconnect();
            }
        }

        [Fact]
        public void UdpSetNetAddressForAnotherMacChangesNothing()
        {
            byte[] mac = StandIn.Hex(E("A_MAC"));
            // Flipping every bit of the last MAC byte gives an address that differs from A's in
            // that byte.
            mac[5] ^= 0xFF;			// neither A's nor B's
            string[] ips = { StandIn.IpA, StandIn.IpB }, now;
            int timeout = RfidReader.GetTimeout();
            ModbusErrEnum res;
            try
            {
                RfidReader.SetTimeout(300);
                // With the timeout at 300 ms, the broadcast to an unknown MAC gets no answer and
                // returns MODBUS_ERR_TIMEOUT after that wait.
                res = RfidReaderUdp.RfidSetNetAddress("255.255.255.255", BitConverter.ToString(mac).Replace("-", ":"), "10.77.0.61",
                    E("A_MASK"), E("A_GATEWAY"));
            }
            finally
            {
                RfidReader.SetTimeout(timeout);
                // The addresses are read back in finally so they can be restored first. The
                // assertions sit after the try block, so a failing one still runs after the
                // restore.
                now = ips.Select(ip => UdpTests.IpIn(UdpTests.InfoOf(ip))).ToArray();
                for (int i = 0; i < 2; i++)		// put back what should not have changed
                    if (now[i] != ips[i]) RfidReaderUdp.RfidSetNetAddress(ips[i], E("AB"[i] + "_MAC"), ips[i], E("AB"[i] + "_MASK"), E("AB"[i] + "_GATEWAY"));
            }
            Assert.Equal(ModbusErrEnum.MODBUS_ERR_TIMEOUT, res);
            Assert.Equal(ips, now);
        }
    }
}

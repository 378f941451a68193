/*
 * Exercises RfidReader's HF calls against the reader at StandIn.IpA, over Modbus TCP and, in one
 * test, over the serial line. Most tests run inside StandIn.On, which hands the body a reader and
 * a keep callback naming the register ranges the body writes. The other tests connect on their own
 * and disconnect in finally. RfidReader.SetTimeout is static, so every test that shortens it saves
 * GetTimeout first and restores it in finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using RfidLib;
using Xunit;

namespace Tests.RfidLib
{
    /// <summary>RfidReader's HF jobs against stand-in A, over Modbus TCP and over RTU on the serial line.</summary>
    public class ReaderTests
    {
        const ModbusErrEnum OK = ModbusErrEnum.MODBUS_ERR_NONE;

        /// <summary>
        /// Reads the environment value named STANDIN_ followed by name, so E("A_MAC") reads
        /// STANDIN_A_MAC.
        /// </summary>
        static string E(string name) { return StandIn.Env("STANDIN_" + name); }

        [Fact]
        public void TcpConnectStateProtocolTimeoutAndDisconnect()
        {
            RfidReader r = new RfidReader();
            int timeout = RfidReader.GetTimeout();
            try
            {
                Assert.False(r.RfidConnect(StandIn.IpA, RfidReader.DefaultUdpPort));	// nothing listens on TCP 503
                Assert.False(r.GetConnectionStat());
                Assert.True(r.RfidConnect(StandIn.IpA));
                Assert.True(r.GetConnectionStat());
                Func<string, uint> bits = ip => BitConverter.ToUInt32(IPAddress.Parse(ip).GetAddressBytes(), 0);
                Func<string, uint> net = ip => bits(ip) & bits(E("A_MASK"));
                Assert.Equal(net(StandIn.IpA), net(r.GetLocalAddr()));	// the local end is in A's subnet

                // RTU framing on the TCP stream: no MBAP header before unit 0, function 3
                r.SetCommuProtocol(ModbusProtocolEnum.MODBUS_PROTOCOL_RTU);
                DeviceInfo info = null;
                Assert.Equal(OK, r.RfidGetDeviceInfo(ref info));
                // In the captured request, 00 is the unit, 03 the function and F1 00 the first
                // register, 0xF100, the same block UdpTests.InfoOf reads for device info.
                Assert.StartsWith("00 03 F1 00", r.LastReqFrame);
                Assert.Equal(E("A_MAC"), info.MAC);
                r.SetCommuProtocol(ModbusProtocolEnum.MODBUS_PROTOCOL_TCP);

                // a unit that does not answer times out after the time set
                RfidReader.SetTimeout(300);
                Stopwatch sw = Stopwatch.StartNew();
                // Unit 0x55 is addressed on the same connection. With no reply, the call waits out
                // the 300 ms set above and returns MODBUS_ERR_TIMEOUT.
                Assert.Equal(ModbusErrEnum.MODBUS_ERR_TIMEOUT, r.RfidGetDeviceInfo(0x55, ref info));
                // The upper bound leaves 900 ms of slack above the timeout, yet still catches a
                // call that waits far past the value set.
                Assert.InRange(sw.ElapsedMilliseconds, 300, 1200);

                r.RfidDisconnect();
                Assert.False(r.GetConnectionStat());
            }
            finally
            {
                RfidReader.SetTimeout(timeout);
                r.RfidDisconnect();
            }
        }

        [Fact]
        public void RtuOnSerialLineReadsIdentityAndMovesDeviceId()
        {
            RfidReader r = StandIn.Connect(StandIn.Com);
            // moved is id % MaxDeviceId + 1, which differs from id for any id below MaxDeviceId
            // and wraps to 1 when id equals it. For example, id 5 gives 6.
            byte id = byte.Parse(E("A_ID")), moved = (byte)(id % RfidReader.MaxDeviceId + 1);
            // away is true while the reader answers at moved, so finally moves it back only when
            // the second RfidSetDeviceId has not run.
            bool away = false;
            try
            {
                Assert.Equal(OK, r.RfidSetDeviceId(id, moved));
                away = true;
                DeviceInfo info = null;
                Assert.Equal(OK, r.RfidGetDeviceInfo(moved, ref info));
                Assert.Equal(new object[] { moved, E("A_MAC") }, new object[] { info.DeviceId, info.MAC });
                Assert.Equal(OK, r.RfidSetDeviceId(moved, id));
                away = false;
                Assert.Equal(OK, r.RfidGetDeviceInfo(id, ref info));
                Assert.Equal(id, info.DeviceId);
            }
            finally
            {
                if (away) r.RfidSetDeviceId(moved, id);
                r.RfidDisconnect();
            }
        }

        [Fact]
        public void IdentityOfReaderModuleAndProtocolStack()
        {
            StandIn.On(StandIn.IpA, (r, keep) =>
            {
                DeviceInfo info = null, module = null;
                Assert.Equal(OK, r.RfidGetDeviceInfo(ref info));
                Assert.Equal(new object[] { E("A_VERSION"), E("A_MAC"), E("A_IP"), E("A_MASK"), E("A_GATEWAY"), byte.Parse(E("A_ID")) },
                    new object[] { info.Version, info.MAC, info.IPAddr, info.Mask, info.GateWay, info.DeviceId });
                Assert.Equal(OK, r.RfidGetDeviceInfo(0x10, ref module));	// the gateway's first RF module
                Assert.Equal(E("A_MODULE_VERSION"), module.Version);

                // as a reader holds them: [version][SN 16]; [4 x u16 version][station id][name length][name]
                keep(0, 0xF600, 10);
                keep(0, 0xF700, 70);
                byte[] m = new byte[20], s = new byte[140];
                // The version's digits, with the dots removed, are parsed as hex into the first
                // bytes, and the serial number text starts at byte 4, after the version field.
                StandIn.Hex(module.Version.Replace(".", "")).CopyTo(m, 0);
                Encoding.ASCII.GetBytes("MOD-0042").CopyTo(m, 4);
                Assert.Equal(OK, r.ModbusWriteMultiRegisters(0, 0xF600, 10, m));
                ModuleInfo mi = null;
                Assert.Equal(OK, r.RfidGetModuleInfo(ref mi));
                Assert.Equal(new[] { module.Version, "MOD-0042" }, new[] { mi.ModuleVer, mi.ModuleSn });
                // Bytes 0..7 hold four big-endian u16 values of 2, 1, 0 and 1*256+44=300, giving
                // version 2.1.0.300. Bytes 8..9 hold station id 7, and bytes 10..11 hold name
                // length 6, the length of gate-1 written at byte 12.
                s[1] = 2; s[3] = 1; s[6] = 1; s[7] = 44; s[9] = 7; s[11] = 6;
                Encoding.ASCII.GetBytes("gate-1").CopyTo(s, 12);
                Assert.Equal(OK, r.ModbusWriteMultiRegisters(0, 0xF700, 70, s));
                ProtocolStackInfo si = null;
                Assert.Equal(OK, r.RfidGetProtoStackInfo(ref si));
                Assert.Equal(new object[] { "2.1.0.300", (ushort)7, "gate-1" }, new object[] { si.StackVer, si.EcsStationID, si.PnsStationName });
            });
        }

        [Fact]
        public void SettingsWrittenAreReadBack()
        {
            StandIn.On(StandIn.IpA, (r, keep) =>
            {
                keep(0, 0xF200, 7);
                keep(0, 0xF300, 1);
                keep(0, 0xF120, 8);
                WorkModeCfg set = new WorkModeCfg { Mode = WorkModeEnum.RFID_WORKMODE_ACTIVE, CacheTime = 300,
                    Bank = BankEnum.BANK_USER, ReadAddress = 0x10, ReadCount = 4, DataEndian = DataEndianEnum.ENDIAN_BIG,
                    ReadCheck = true, WriteCheck = true }, got = null;
                Assert.Equal(OK, r.RfidSetWorkmode(0, set));
                Assert.Equal(OK, r.RfidGetWorkMode(0, ref got));
                Assert.Equal(new object[] { set.Mode, set.CacheTime, set.Bank, set.ReadAddress, set.ReadCount, set.DataEndian, set.ReadCheck, set.WriteCheck },
                    new object[] { got.Mode, got.CacheTime, got.Bank, got.ReadAddress, got.ReadCount, got.DataEndian, got.ReadCheck, got.WriteCheck });

                Assert.Equal(OK, r.SetRfidProtocol(0, RfidProtocolEnum.RFID_PROTOCOL_14443A));
                RfidStat st = null;
                Assert.Equal(OK, r.RfidGetStat(0, ref st));
                Assert.True(st.IsProtocol14443);

                DeviceInfo before = null, info = null;
                Assert.Equal(OK, r.RfidGetDeviceInfo(ref before));
                // Writing the current baud rate plus 3 makes the read-back below prove that the
                // value changed.
                Assert.Equal(OK, r.RfidSetBaudrate(0, before.Baudrate + 3));
                Assert.Equal(OK, r.RfidSetNetAddress("10.77.0.50", "255.255.0.0", "10.77.0.1"));
                Assert.Equal(OK, r.RfidGetDeviceInfo(ref info));
                Assert.Equal(new object[] { "10.77.0.50", "255.255.0.0", "10.77.0.1", before.Baudrate + 3 },
                    new object[] { info.IPAddr, info.Mask, info.GateWay, info.Baudrate });
                // The original addresses come from before, read ahead of the changes, and the last
                // read confirms they are back.
                Assert.Equal(OK, r.RfidSetNetAddress(before.DeviceId, before.IPAddr, before.Mask, before.GateWay));
                Assert.Equal(OK, r.RfidGetDeviceInfo(ref info));
                Assert.Equal(new[] { before.IPAddr, before.Mask, before.GateWay }, new[] { info.IPAddr, info.Mask, info.GateWay });
            });
        }

        [Fact]
        public void HfTagStateCachedDataAnd14443Records()
        {
            StandIn.On(StandIn.IpA, (r, keep) =>
            {
                keep(0, 0xF200, 7);
                keep(0, 0x0100, 4);
                keep(0, 0xE100, 42);
                byte[] data = StandIn.RandomBytes(8);
                Assert.Equal(OK, r.RfidWriteUserData(0, 0x0100, 4, data));
                // Active mode reads the same 4 registers at 0x0100 that were just written, so the
                // cached data must equal data.
                Assert.Equal(OK, r.RfidSetWorkmode(0, new WorkModeCfg { Mode = WorkModeEnum.RFID_WORKMODE_ACTIVE,
                    Bank = BankEnum.BANK_USER, ReadAddress = 0x0100, ReadCount = 4 }));
                RfidStat st = null;
                Assert.Equal(OK, r.RfidGetStat(0, ref st));
                Assert.True(st.TagPresent && st.DataCached && st.Mode == WorkModeEnum.RFID_WORKMODE_ACTIVE);
                Assert.Equal(BitConverter.ToString(data).Replace("-", " "), st.CachedDataHex);
                TagInfo tag = null;
                Assert.Equal(OK, r.RfidGetTagInfo(0, ref tag));
                Assert.Equal(E("A_UID"), tag.UidStr);

                // 14443A tag info, then records, each [0][SAK][0][UID length][UID 10]
                byte[] regs = StandIn.RandomBytes(42);
                // Each block is 14 bytes, so 42 bytes hold three: the tag info at 0 and records at
                // 14 and 28. Byte 3 of each block is the UID length, set to 7, 4 and 7; the other
                // bytes stay random.
                for (int i = 0; i < 3; i++) regs[14 * i + 3] = (byte)(i == 1 ? 4 : 7);
                Assert.Equal(OK, r.ModbusWriteMultiRegisters(0, 0xE100, 21, regs));
                TagInfo_14443A a = null;
                Assert.Equal(OK, r.RfidGetTagInfo_14443A(0, ref a));
                Assert.Equal(regs[1], a.SAK);
                Assert.Equal(regs.Skip(4).Take(7), a.UidByt);
                TagInfo_14443A[] recs = r.RfidGetTagRecord_14443A(0, 2);
                Assert.Equal(new[] { regs[15], regs[29] }, recs.Select(x => x.SAK));
                // The first record's UID starts at 14+4=18 and is 4 bytes long because of its
                // length byte. The second record's SAK is at 28+1=29 and its UID starts at 32.
                Assert.Equal(BitConverter.ToString(regs, 18, 4).Replace("-", ""), recs[0].UidStr);
                Assert.Equal(regs.Skip(32).Take(7), recs[1].UidByt);
            });
        }

        [Fact]
        public void HfUserMemoryStandardAndLanralor()
        {
            StandIn.On(StandIn.IpA, (r, keep) =>
            {
                // Nine registers from 0x0200 cover both the plain range 0x0200..0x0203 and the
                // shifted range 0x0205..0x0208.
                keep(0, 0x0200, 9);
                byte[] a = StandIn.RandomBytes(8), b = StandIn.RandomBytes(8), c = StandIn.RandomBytes(8), got = null;
                Assert.Equal(OK, r.RfidWriteUserData(0, 0x0200, 4, a));
                Assert.Equal(OK, r.ModbusReadMultiRegisters(0, 0x0200, 4, ref got));
                Assert.Equal(a, got.Take(8));
                // Lanralor: user data sits 5 registers higher
                Assert.Equal(OK, r.ModbusWriteMultiRegisters(0, 0x0205, 4, b));
                // SetCust keeps its setting on r until the later SetCust call restores Standard.
                // The read at 0x0200 therefore returns b, which was written at 0x0205.
                r.SetCust(Customized.Lanralor);
                Assert.Equal(OK, r.RfidReadUserData(0, 0x0200, 4, ref got));
                Assert.Equal(b, got.Take(8));
                Assert.Equal(OK, r.RfidWriteUserData(0, 0x0200, 4, c));
                r.SetCust(Customized.Standard);
                // Reading at 0x0205 in Standard mode sees c, which was written through Lanralor at
                // 0x0200, so the shift applies to writes as well.
                Assert.Equal(OK, r.RfidReadUserData(0, 0x0205, 4, ref got));
                Assert.Equal(c, got.Take(8));
            });
        }

        [Fact]
        public void UpgradeImagesArriveWholeAndResetsAreAccepted()
        {
            RfidReader r = StandIn.Connect(StandIn.IpA);
            int timeout = RfidReader.GetTimeout();
            try
            {
                // 128-byte packets 1..3 between the start (0) and end (9999) packets
                byte[] img = StandIn.RandomBytes(3 * 128), img1 = StandIn.RandomBytes(76 + 20);
                UpgradePara p = new UpgradePara();
                // Index 0 opens, 1..3 carry the image and 9999 closes. p is reused, so the start
                // and end packets carry whatever its buffer holds at that point.
                foreach (ushort i in new ushort[] { 0, 1, 2, 3, 9999 })
                {
                    p.BufIndex = i;
                    // Packet i takes image bytes (i-1)*128 up to i*128, so packet 3 takes bytes
                    // 256..383.
                    if (i >= 1 && i <= 3) Array.Copy(img, (i - 1) * 128, p.Buffer, 0, 128);
                    Assert.Equal(OK, r.Upgrade(0, p));
                }
                Assert.Equal(img, File.ReadAllBytes(E("A_IMG")));

                // RF module 0x10 as the upgrade window sends it: header, 76-byte packets, rest as 9999
                p.BufIndex = 0;
                // The last argument matches registers: 76 bytes go with 38, and the final 20 bytes
                // go with 10.
                Assert.Equal(OK, r.Upgrade(0x10, p, 3));
                p.BufIndex = 1;
                Array.Copy(img1, 0, p.Buffer, 0, 76);
                Assert.Equal(OK, r.Upgrade(0x10, p, 38));
                p.BufIndex = 9999;
                Array.Copy(img1, 76, p.Buffer, 0, 20);
                // The 9999 packet carries the last 20 of img1's 96 bytes, so the file must be the
                // 76-byte packet followed by these 20 bytes.
                Assert.Equal(OK, r.Upgrade(0x10, p, 10));
                Assert.Equal(img1, File.ReadAllBytes(E("A_IMG") + ".1"));

                RfidReader.SetTimeout(300);		// a resetting reader does not answer
                int toUpgrade = StandIn.Printed("A", "reset to upgrade"), resets = StandIn.Printed("A", "reset");
                Assert.Equal(OK, r.Reset2Upgrade(0x10));
                Assert.Equal(OK, r.Reset(0));
                Assert.Equal(new[] { toUpgrade + 1, resets + 1 }, new[] { StandIn.Printed("A", "reset to upgrade"), StandIn.Printed("A", "reset") });
            }
            finally
            {
                RfidReader.SetTimeout(timeout);
                r.RfidDisconnect();
            }
        }
    }
}

/*
 * Drives RfidReader's gateway calls over Modbus TCP. It sets the bus work mode and the gateway
 * auto-read settings and checks each by reading it back. It then starts the sync thread and drives
 * RF channel 1 through GateWayStat and the GW read and write calls. The keep calls name the
 * register ranges the test writes. The sync thread must be running before any channel is used, and
 * the finally block restores the tag, the control mode and the channel before calling
 * StopGateWaySync.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using RfidLib;
using Xunit;

namespace Tests.RfidLib
{
    /// <summary>The gateway calls of RfidReader against stand-in A (version 40.x), over Modbus TCP.</summary>
    public class GatewayTests
    {
        const ModbusErrEnum OK = ModbusErrEnum.MODBUS_ERR_NONE;

        /// <summary>
        /// Polls done every 10 ms and returns false once more than 5000 ms have passed, so a
        /// condition that never holds fails its Assert.True instead of hanging the test.
        /// </summary>
        static bool Until(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done()) { if (sw.ElapsedMilliseconds > 5000) return false; Thread.Sleep(10); }
            return true;
        }

        [Fact]
        public void GatewaySettingsSyncAndChannelCommands()
        {
            string uidA = StandIn.Env("STANDIN_A_UID");
            StandIn.On(StandIn.IpA, (r, keep) =>
            {
                keep(0xFF, 0xF400, 1);
                keep(0xFF, 0xF128, 5);
                // Register 0x0180 times two bytes is 0x300, and 20 registers are 40 bytes, the
                // span used by the 40-byte write and read below.
                keep(0, 0x0180, 20);		// tag bytes 0x300..0x327
                Assert.Equal(OK, r.CMWorkModeSet(CMWorkMode.CM_WORK_MODE_BUS));
                byte[] reg = null;
                Assert.Equal(OK, r.ModbusReadMultiRegisters(0xFF, 0xF400, 1, ref reg));
                // A Modbus register comes back as two bytes with the high byte first, so the mode
                // value sits in reg[1].
                Assert.Equal((byte)CMWorkMode.CM_WORK_MODE_BUS, reg[1]);

                GWAutoMode auto = new GWAutoMode { Enable = true, ReadAddr = 0x20, ReadCnt = 8, CacheTime = 500 }, got = null;
                auto.RFEable[2] = true;
                Assert.Equal(OK, r.GWAutoModeSet(auto));
                Assert.Equal(OK, r.GWAutoModeGet(ref got));
                Assert.Equal(new object[] { auto.Enable, auto.ReadAddr, auto.ReadCnt, auto.CacheTime }, new object[] { got.Enable, got.ReadAddr, got.ReadCnt, got.CacheTime });
                Assert.Equal(auto.RFEable, got.RFEable);

                try
                {
                    // Control mode: the sync thread exchanges the I/O image; channel 1 sees the tag.
                    Assert.True(r.StartGateWaySync(true));
                    r.GWEnableRfid(new[] { true });
                    Rfid_In ch = r.GateWayStat.RfidIn[0];
                    Assert.True(Until(() => ch.Ready && ch.Uid != null && BitConverter.ToString(ch.Uid).Replace("-", "") == uidA));
                    byte[] uid = null, data = StandIn.RandomBytes(40), back = null;
                    int len = 0;
                    Assert.Equal(OK, r.GWRfidReadUID(RfidNum.RFID_1, ref uid, ref len));
                    // The comparison takes only len bytes of uid, the length GWRfidReadUID
                    // reported.
                    Assert.Equal(StandIn.Hex(uidA), uid.Take(len));
                    Assert.Equal(OK, r.GWRfidWrite(RfidNum.RFID_1, 0x300, 40, data));	// more than one frame each way
                    Assert.Equal(OK, r.GWRfidRead(RfidNum.RFID_1, 0x300, 40, ref back));
                    Assert.Equal(data, back.Take(40));

                    // Read-only mode: the inputs still follow the field (read over UDP).
                    Assert.True(r.StartGateWaySync(false));
                    StandIn.TagA(null);
                    Assert.True(Until(() => !ch.TP));
                    StandIn.TagA(uidA);
                    Assert.True(Until(() => ch.TP));
                }
                finally
                {
                    StandIn.TagA(uidA);
                    r.StartGateWaySync(true);
                    r.GWEnableRfid(new[] { false });
                    Until(() => !r.GateWayStat.RfidIn[0].Ready);
                    r.StopGateWaySync();
                }
            });
        }
    }
}

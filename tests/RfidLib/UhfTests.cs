/*
 * Checks the UHF calls of RfidReader against reader B over Modbus TCP. Configuration, extended
 * per-antenna configuration and frequency settings are written and read back. Tags are then
 * inventoried per antenna and across antennas, and EPC, user, TID and reserved memory, lock and
 * access password are written or read. Settings are compared through Fields, which flattens a
 * UHFCfg into comparable values.
 */
using System;
using System.Linq;
using RfidLib;
using Xunit;

namespace Tests.RfidLib
{
    /// <summary>RfidReader's UHF jobs against stand-in B, over Modbus TCP.</summary>
    public class UhfTests
    {
        const ModbusErrEnum OK = ModbusErrEnum.MODBUS_ERR_NONE;

        static string Hex(byte[] b) { return BitConverter.ToString(b).Replace("-", ""); }

        static object[] Fields(UHFCfg c)
        {
            // Only the first ChannelListCnt channels are turned to hex, so unused entries of
            // ChannelList do not affect the comparison.
            return new object[] { c.power.power_r, c.power.power_w, c.freq.Region, Hex(c.freq.ChannelList.Take(c.freq.ChannelListCnt).ToArray()),
                c.BaseBand.Speed, c.BaseBand.QValue, c.BaseBand.Session, c.BaseBand.Flag, c.filter.RepeatTime, c.filter.RssiThreshold };
        }

        [Fact]
        public void UhfConfigAndFrequenciesWrittenAreReadBack()
        {
            StandIn.On(StandIn.IpB, (r, keep) =>
            {
                keep(0, 0xF301, 42);
                UHFCfg set = new UHFCfg();
                set.power.power_r = 2600; set.power.power_w = 2750;
                set.freq.Region = UhfFreq.UHF_REGION.FCC;
                set.freq.ChannelListCnt = 3;
                set.freq.ChannelList[0] = 3; set.freq.ChannelList[1] = 17; set.freq.ChannelList[2] = 42;
                set.BaseBand.Speed = UHFBaseBand.UHF_SPEED.TARI25_320K_M4; set.BaseBand.QValue = 5;
                set.BaseBand.Session = UHFBaseBand.UHF_SESSION.SESSION_2; set.BaseBand.Flag = UHFBaseBand.UHF_FLAG.AB;
                set.filter.RepeatTime = 400; set.filter.RssiThreshold = 60;
                Assert.Equal(OK, r.UhfRfidSetCfg(0, set));
                UHFCfg got = null;
                Assert.Equal(OK, r.UhfRfidGetCfg(0, ref got));
                Assert.Equal(Fields(set), Fields(got));

                // Antennas 2-4 with powers above 255.
                UHFCfgEx ex = new UHFCfgEx { BaseCfg = set, AntEnable = new[] { true, false, true, true } }, gotEx = null;
                // power_w starts at 0x1234, which is 4660, so a value cut to one byte would not
                // read back equal.
                for (int j = 0; j < 3; j++) ex.powerEx[j] = new UhfPower { power_r = (ushort)(300 + j), power_w = (ushort)(0x1234 + j) };
                Assert.Equal(OK, r.UhfRfidSetCfg(0, ex));
                Assert.Equal(OK, r.UhfRfidGetCfg(0, ref gotEx));
                Assert.Equal(Fields(set), Fields(gotEx.BaseCfg));
                Assert.Equal(ex.AntEnable, gotEx.AntEnable);
                // rw packs read power into the high 16 bits and write power into the low 16, so
                // one comparison checks both. For example, 300 and 0x1234 give 0x012C1234.
                Func<UhfPower, int> rw = p => p.power_r << 16 | p.power_w;
                Assert.Equal(ex.powerEx.Select(rw), gotEx.powerEx.Select(rw));

                UhfFreq f = new UhfFreq { Region = UhfFreq.UHF_REGION.ETSI, ChannelListCnt = 2 }, gotF = null;
                f.ChannelList[0] = 1; f.ChannelList[1] = 3;
                Assert.Equal(OK, r.UhfRfidSetFreq(0, f));
                Assert.Equal(OK, r.UhfRfidGetFreq(0, ref gotF));
                // AutoHopping is never set, so this checks that its default survives the round
                // trip.
                Assert.Equal(new object[] { f.Region, f.AutoHopping, f.ChannelListCnt }, new object[] { gotF.Region, gotF.AutoHopping, gotF.ChannelListCnt });
                Assert.Equal(f.ChannelList.Take(2), gotF.ChannelList.Take(2));
            });
        }

        [Fact]
        public void UhfTagsInventoryEpcMemoryLockAndPassword()
        {
            string[] epcs = StandIn.Env("STANDIN_B_EPCS").Split(' ');	// the i-th tag is at antenna i % 4
            StandIn.On(StandIn.IpB, (r, keep) =>
            {
                keep(0, 0x2010, 4);		// user memory of antenna 3
                keep(0, 0xE320, 4);		// TID of antenna 2
                keep(0, 0xE38C, 4);		// reserved memory of antenna 4
                keep(0, 0x7F85, 1);		// lock of antenna 2
                keep(0, 0xF32B, 2);		// access password
                // The one-argument inventory returns epcs[0], the tag at antenna 0, and antenna 1
                // returns epcs[1], matching the i % 4 placement.
                UhfEpc[] ant0 = r.UhfRfidInventory(0);
                Assert.Equal(new[] { epcs[0] }, ant0.Select(e => e.EpcStr));
                Assert.Equal(new[] { epcs[1] }, r.UhfRfidInventory(0, 1).Select(e => e.EpcStr));
                // Both sides are sorted, because the order of the multi-antenna results is not
                // checked.
                Assert.Equal(epcs.OrderBy(e => e), r.UhfRfidInventoryMultiAnt(0).Select(e => e.EpcStr).OrderBy(e => e));

                // The new EPC keeps the old length, so the PC word read from the inventory still
                // fits it.
                byte[] epc = StandIn.RandomBytes(ant0[0].EpcLen);
                try
                {
                    Assert.Equal(OK, r.UhfRfidWriteEpc(0, ant0[0].PC, epc, 0));
                    Assert.Equal(Hex(epc), r.UhfRfidInventory(0)[0].EpcStr);
                }
                finally
                {
                    // finally writes the original PC and EPC back through the overload with
                    // antenna 0, so a failed check still leaves the tag as it was found.
                    Assert.Equal(OK, r.UhfRfidWriteEpc(0, 0, ant0[0].PC, ant0[0].EPC, 0));
                }
                Assert.Equal(epcs[0], r.UhfRfidInventory(0)[0].EpcStr);

                byte[] d = StandIn.RandomBytes(8), got = null;
                // Antenna arguments count from 0, while the keep comments above count from 1, so
                // index 2 here is antenna 3.
                Assert.Equal(OK, r.UhfRfidWriteUserData(0, 2, 0x10, 4, d));
                Assert.Equal(OK, r.UhfRfidReadUserData(0, 2, 0x10, 4, ref got));
                Assert.Equal(d, got.Take(8));
                d = StandIn.RandomBytes(8);
                // Writing the TID registers directly sets what UhfRfidReadTID must return for
                // index 1.
                Assert.Equal(OK, r.ModbusWriteMultiRegisters(0, 0xE320, 4, d));
                Assert.Equal(OK, r.UhfRfidReadTID(0, 1, 0, 4, ref got));
                Assert.Equal(d, got.Take(8));
                d = StandIn.RandomBytes(8);
                Assert.Equal(OK, r.UhfRfidWriteReservedData(0, 3, 0, 4, d));
                Assert.Equal(OK, r.UhfRfidReadReservedData(0, 3, 0, 4, ref got));
                Assert.Equal(d, got.Take(8));
                Assert.Equal(OK, r.UhfRfidLock(0, 1, UhfLockArea.USER, UhfLockType.PERMA_LOCK));
                Assert.Equal(OK, r.ModbusReadMultiRegisters(0, 0x7F85, 1, ref got));
                // The lock register holds the area byte first, then the lock type.
                Assert.Equal(new[] { (byte)UhfLockArea.USER, (byte)UhfLockType.PERMA_LOCK }, got.Take(2));

                uint pwd = BitConverter.ToUInt32(StandIn.RandomBytes(4), 0), gotPwd = 0;
                Assert.Equal(OK, r.UhfRfidSetAccPwdReader(0, pwd));
                Assert.Equal(OK, r.UhfRfidGetAccPwdReader(0, ref gotPwd));
                Assert.Equal(pwd, gotPwd);
            });
        }
    }
}

using System;
using System.IO;
using RfidLib;
using Xunit;

namespace Tests.RfidLib
{
    /// <summary>How a reply on the link is taken, and where the info blocks are read from.</summary>
    public class FramingTests
    {
        /// <summary>A link that takes every request and hands back one given reply, or throws on read.</summary>
        class Link : _Communication
        {
            public byte[] Reply;
            public bool Fails;
            public Link(ModbusProtocolEnum protocol) { ModbusProtocol = protocol; }
            public override bool GetConnectStat() { return true; }
            public override int Write(byte[] data, int off, int cnt) { return cnt; }
            public override int Read(ref byte[] data, int off, int cnt)
            {
                if (Fails) throw new IOException("link lost");
                byte[] r = Reply;
                Reply = null;
                if (r == null) return 0;
                Array.Copy(r, 0, data, off, r.Length);
                return r.Length;
            }
        }

        static ModbusErrEnum Read2(Link link, ref byte[] val)
        {
            return _ModCmdExec.ModbusReadRegisters(link, 1, 0xF000, 2, ref val);
        }

        [Fact]
        public void OnlyAWholeMatchingReplyIsSuccess()
        {
            byte[] val = null;
            // Modbus TCP: another unit's reply is not this request's answer.
            Link tcp = new Link(ModbusProtocolEnum.MODBUS_PROTOCOL_TCP) { Reply = new byte[] { 0, 1, 0, 0, 0, 7, 2, 0x03, 4, 1, 2, 3, 4 } };
            Assert.Equal(ModbusErrEnum.MODBUS_ERR_TIMEOUT, Read2(tcp, ref val));
            // A byte count other than twice the register count is a frame error.
            tcp.Reply = new byte[] { 0, 1, 0, 0, 0, 5, 1, 0x03, 2, 1, 2 };
            Assert.Equal(ModbusErrEnum.MODBUS_ERR_FRAME, Read2(tcp, ref val));
            // The link failing while the reply is read is no success.
            tcp.Fails = true;
            Assert.Equal(ModbusErrEnum.MODBUS_ERR_DISCONNECTED, Read2(tcp, ref val));

            // RTU: a stray byte before the reply is skipped and the reply's own CRC checked.
            byte[] rtu = { 0xAA, 1, 0x03, 4, 0x12, 0x34, 0x56, 0x78, 0, 0 };
            ushort crc = Tool.CalcCRC16(rtu, 1, 7);
            rtu[8] = (byte)crc;
            rtu[9] = (byte)(crc >> 8);
            Assert.Equal(ModbusErrEnum.MODBUS_ERR_NONE, Read2(new Link(ModbusProtocolEnum.MODBUS_PROTOCOL_RTU) { Reply = rtu }, ref val));
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, val);
        }

        [Fact]
        public void InfoBlocksAreReadAtTheirOffset()
        {
            byte[] buf = new byte[300];
            byte[] module = { 0x41, 0x00, 0x02, 0x00, (byte)'S', (byte)'N', (byte)'1' };
            Array.Copy(module, 0, buf, 7, module.Length);
            ModuleInfo mi = null;
            ReaderParaConvert.ConvertArrayToModuleInfo(buf, 7, ref mi);
            Assert.Equal("41.00.02.00", mi.ModuleVer);
            Assert.StartsWith("SN1", mi.ModuleSn);

            buf = new byte[300];
            byte[] stack = { 0, 1, 0, 2, 0, 0, 0, 5, 0x01, 0x02, 0, 3, (byte)'a', (byte)'b', (byte)'c' };
            Array.Copy(stack, 0, buf, 9, stack.Length);
            ProtocolStackInfo si = null;
            ReaderParaConvert.ConvertArrayToStackInfo(buf, 9, ref si);
            Assert.Equal("1.2.0.5", si.StackVer);
            Assert.Equal(0x0102, si.EcsStationID);
            Assert.Equal("abc", si.PnsStationName);
        }
    }
}

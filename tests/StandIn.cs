using System;
using System.IO;
using System.Linq;
using System.Threading;
using RfidLib;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The two reader stand-ins that tests/run starts in the test network (its header lists the
    /// STANDIN_* variables): A, an HF gateway that also serves the serial line; B, a UHF reader.
    /// </summary>
    static class StandIn
    {
        public static string Env(string name)
        {
            string v = Environment.GetEnvironmentVariable(name);
            if (string.IsNullOrEmpty(v)) throw new InvalidOperationException(name + " is not set: run the tests through tests/run");
            return v;
        }

        public static string IpA { get { return Env("STANDIN_A_IP"); } }
        public static string IpB { get { return Env("STANDIN_B_IP"); } }
        public static string Com { get { return Env("STANDIN_COM"); } }

        /// <summary>Puts an HF tag with this UID into A's field, or empties the field (null).</summary>
        public static void TagA(string uid)
        {
            File.WriteAllText(Env("STANDIN_A_IN"), uid == null ? "notag\n" : "tag " + uid + "\n");
            Thread.Sleep(300);
        }

        /// <summary>How many times a stand-in ("A" or "B") has printed this line, e.g. "reset".</summary>
        public static int Printed(string which, string line)
        {
            return File.ReadAllLines(Env("STANDIN_" + which + "_LOG")).Count(l => l == line);
        }

        /// <summary>Bytes of a hex string as the STANDIN_* variables give them ("1C:E3:…", "1122…").</summary>
        public static byte[] Hex(string s)
        {
            s = s.Replace(":", "");
            byte[] b = new byte[s.Length / 2];
            for (int i = 0; i < b.Length; i++) b[i] = Convert.ToByte(s.Substring(2 * i, 2), 16);
            return b;
        }

        static readonly Random Rnd = new Random();

        /// <summary>n random bytes: data to write and read back.</summary>
        public static byte[] RandomBytes(int n) { byte[] b = new byte[n]; Rnd.NextBytes(b); return b; }

        /// <summary>A reader connected with RfidConnect (Modbus TCP, or RTU for a "…COM…" path).</summary>
        public static RfidReader Connect(string addr)
        {
            RfidReader r = new RfidReader();
            Assert.True(r.RfidConnect(addr), "RfidConnect " + addr);
            return r;
        }

        /// <summary>Runs a test body on a reader connected to addr; registers read by keep(unit, reg, cnt)
        /// are written back afterwards as they were, then the reader disconnects.</summary>
        public static void On(string addr, Action<RfidReader, Action<byte, ushort, ushort>> body)
        {
            RfidReader r = Connect(addr);
            Action restore = null;
            try
            {
                body(r, (unit, reg, cnt) =>
                {
                    byte[] v = null;
                    Assert.Equal(ModbusErrEnum.MODBUS_ERR_NONE, r.ModbusReadMultiRegisters(unit, reg, cnt, ref v));
                    restore += () => r.ModbusWriteMultiRegisters(unit, reg, cnt, v);
                });
            }
            finally
            {
                restore?.Invoke();
                r.RfidDisconnect();
            }
        }
    }
}

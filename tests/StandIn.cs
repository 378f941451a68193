using System;
using System.IO;
using System.Threading;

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
    }
}

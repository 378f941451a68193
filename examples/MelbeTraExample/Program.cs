using System;
using System.Linq;
using MelbeTra;

namespace MelbeTraExample
{
    // Parses a DNS message (hex on the command line, or the sample below) and prints its question and answers.
    class Program
    {
        // Response to "example.com A IN": one A answer, its name a pointer to the question.
        const string Sample = "1A2B81800001000100000000076578616D706C6503636F6D0000010001"
            + "C00C0001000100000E1000045DB8D822";

        static void Main(string[] args)
        {
            string hex = string.Concat((args.Length > 0 ? string.Concat(args) : Sample).Where(c => !char.IsWhiteSpace(c)));
            byte[] data = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
            var dns = new DnsPacket(data);
            Console.WriteLine("ID 0x{0:X4}  flags 0x{1:X4}  QR {2}  rCode {3}", dns.ID, dns.Flags, dns.QR, dns.rCode);
            if (dns.Query != null)
                Console.WriteLine("Question: {0} {1} {2}", dns.Query.name, dns.Query.DnsType, dns.Query.DnsClass);
            foreach (var a in dns.Answers)
                Console.WriteLine("Answer: {0} {1} {2} TTL {3} {4}", a.name, a.dnsType, a.dnsClass, a.TTL, a.rescData);
        }
    }
}

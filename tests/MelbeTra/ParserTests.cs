/*
 * Tests the MelbeTra packet parsers by building raw packets in wire format and checking the fields
 * each parser exposes. Hex, Name and Cat assemble the bytes, and the expected values are the
 * decoded numbers. The DNS, DHCP, GRE, PPP and RIP cases read fixed binary headers. The HTTP and
 * FTP cases check the heads built from text lines and the byte offset each one starts at. The
 * tests after "The mends" pin down particular parsing rules: two-byte type and class, per-packet
 * record offsets, flag bits, 14-bit name pointers, uncompressed names, and GRE header length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelbeTra;
using MelbeTra.DNS;
using Xunit;

namespace Tests.MelbeTra
{
    // Packets are written here in wire format: hex, and DNS names as length-prefixed labels.
    public class ParserTests
    {
        /// <summary>
        /// Spaces are removed first, so groups such as "1A2B 8180" can be written for readability.
        /// An odd trailing digit is dropped by the integer division.
        /// </summary>
        static byte[] Hex(string s)
        {
            s = s.Replace(" ", "");
            return Enumerable.Range(0, s.Length / 2).Select(i => Convert.ToByte(s.Substring(2 * i, 2), 16)).ToArray();
        }

        /// <summary>
        /// Encodes "example.com" as 7,"example",3,"com",0, which is 13 bytes. Each label length is
        /// cast to a byte, so labels must be shorter than 256 characters.
        /// </summary>
        static byte[] Name(string dotted)
        {
            var b = new List<byte>();
            foreach (string label in dotted.Split('.'))
            {
                b.Add((byte)label.Length);
                b.AddRange(Encoding.ASCII.GetBytes(label));
            }
            b.Add(0);
            return b.ToArray();
        }

        static byte[] Cat(params byte[][] parts) { return parts.SelectMany(p => p).ToArray(); }

        /// <summary>
        /// Flattens the heads to their Content strings so that a whole list can be compared at
        /// once.
        /// </summary>
        static string[] Contents(List<CommandTypeHead> heads) { return heads.Select(h => h.Content).ToArray(); }

        // Response 0x1A2B (QR, RD, RA): question example.com A IN; one A answer whose name is a pointer to 0x0C.
        static readonly byte[] DnsA = Cat(Hex("1A2B 8180 0001 0001 0000 0000"), Name("example.com"), Hex("0001 0001"),
            Hex("C00C 0001 0001 00000E10 0004 5DB8D822"));

        [Fact]
        public void DnsResponseGivesQuestionAndAnswer()
        {
            var p = new DnsPacket(DnsA);
            Assert.Equal(0x1A2B, p.ID);
            Assert.Equal(0x8180, p.Flags);
            Assert.Equal(".example.com.", p.Query.name);
            Assert.Equal(DnsType.A, p.Query.DnsType);
            Assert.Equal(DnsClass.AN, p.Query.DnsClass);
            var a = Assert.Single(p.Answers);
            Assert.Equal(".example.com.", a.name);
            Assert.Equal(DnsType.A, a.dnsType);
            Assert.Equal(DnsClass.AN, a.dnsClass);
            Assert.Equal(3600, a.TTL);
            Assert.Equal("93.184.216.34", a.rescData);
            Assert.Empty(p.Authority);
            Assert.Empty(p.Additional);
        }

        [Fact]
        public void DhcpDiscoverGivesFieldsAndOptions()
        {
            // The fixed fields are op, htype, hlen, hops, xid, secs and flags. Sixteen zero bytes
            // give the four client, your, server and gateway addresses. The 6-byte MAC is followed
            // by 10 + 64 + 128 zeros: the rest of chaddr, then sname and file. After the magic
            // cookie come options 0x35, 0x3D and 0x37 in type-length-value form, and 0xFF ends the
            // list.
            var p = new DhcpPackets(Cat(Hex("01010600 3903F326 0000 8000"), new byte[16], Hex("000B8201FC42"),
                new byte[10 + 64 + 128], Hex("63825363 350101 3D0701000B8201FC42 37040103062A FF")));
            Assert.Equal(1, p.OP);
            Assert.Equal(HardLayers.Ethernet, p.HType);
            Assert.Equal(6, p.HLen);
            Assert.Equal("0x3903F326", p.XID);
            Assert.Equal(0x8000, p.Flags);
            Assert.Equal("0.0.0.0", p.CiAddr);
            Assert.Equal("00:0B:82:01:FC:42", p.CHaddr);
            // An all-zero sname field is reported as "not given" instead of an empty string.
            Assert.Equal("not given", p.SName);
            Assert.Equal(new[] { DhcpOptionType.DhcpMessageType, DhcpOptionType.ClientIdentifier, DhcpOptionType.ParameterRequestList },
                p.Option.Select(o => o.Type).ToArray());
            // Each option value is the hex of its value bytes alone, with the type and length
            // bytes left out.
            Assert.Equal(new[] { "01", "01000B8201FC42", "0103062A" }, p.Option.Select(o => o.value));
        }

        [Fact]
        public void GreV0HeaderGivesFlagsAndProtocol()
        {
            // 0xB2 = 1011 0010 gives C=1, R=0, K=1, S=1, s=0 and a three-bit recursion field of
            // 010 = 2. 0x0800 in the protocol field is IPv4.
            var p = new GREv0Packet(Hex("B200 0800 0000 0000"));
            Assert.Equal(new[] { 1, 0, 1, 1, 0, 2 }, new int[] { p.C, p.R, p.K, p.S, p.s, p.Recur });
            Assert.Equal(GREVersion.GREv0, p.Version);
            Assert.Equal(EthernetProtocolType.IPv4, p.Protocol);
        }

        [Fact]
        public void GreV1GivesPptpFieldsAndPayload()
        {
            // 0x3081 has K, S and A set and version 1. The header is then 8 fixed bytes, plus 4
            // for the sequence number and 4 for the acknowledgment number, which is 16. The
            // payload length of 0004 matches the four DEADBEEF bytes.
            var p = new GREv1Packet(Hex("3081 880B 0004 1234 00000007 00000003 DEADBEEF"));
            Assert.Equal(GREVersion.GREv1, p.Version);
            Assert.Equal(EthernetProtocolType.PPP, p.Protocol);
            Assert.Equal(4, p.PayloadLength);
            Assert.Equal(0x1234, p.CallID);
            Assert.Equal(7, p.SequenceNumber);
            Assert.Equal(3, p.AcknowledgmentNumber);
            Assert.Equal(16, p.HeadLength);
            Assert.Equal(Hex("DEADBEEF"), p.PayloadData);
        }

        /// <summary>
        /// PPP protocol field compression: 0xC0 is even, so a second byte follows and C021 is LCP.
        /// 0x21 is odd, so that one byte is the whole field and means IPv4.
        /// </summary>
        [Theory]
        [InlineData("C021 0101", PPPProType.LCP, 2)]
        [InlineData("21 4500", PPPProType.IPv4, 1)]
        public void PppProtocolFieldOfTwoOrOneBytes(string hex, PPPProType protocol, int head)
        {
            byte[] raw = Hex(hex);
            var p = new PPPPacket(raw);
            Assert.Equal(protocol, p.Protocol);
            Assert.Equal(head, p.HeadLength);
            Assert.Equal(raw.Skip(head), p.PayloadData);
        }

        [Fact]
        public void Ripv2ResponseGivesItsRoutes()
        {
            // The header is command 2 (response), version 2 and two unused bytes. Each 20-byte
            // entry holds address family, route tag, address, mask, next hop and metric. The
            // second entry has route tag 0007 and metric 2.
            var p = new RipPacket(Hex("0202 0000 0002 0000 C0000200 FFFFFF00 00000000 00000001"
                + " 0002 0007 C6336400 FFFFFF00 C0000201 00000002"));
            Assert.Equal(RipCommandType.Response, p.Command);
            Assert.Equal(2, p.Version);
            Assert.Equal(new[] { "192.0.2.0", "198.51.100.0" }, p.RouterItem.Select(r => r.IPaddress));
            Assert.Equal(new[] { "255.255.255.0", "255.255.255.0" }, p.RouterItem.Select(r => r.NetMask));
            Assert.Equal(new[] { "0.0.0.0", "192.0.2.1" }, p.RouterItem.Select(r => r.NextHop));
            Assert.Equal(new[] { 1, 2 }, p.RouterItem.Select(r => r.Metric));
            Assert.Equal(new[] { 0, 7 }, p.RouterItem.Select(r => (int)r.RouteTag));
            Assert.All(p.RouterItem, r => Assert.Equal(2, r.AddressFamily));
        }

        [Fact]
        public void HttpRequestGivesLinesAndBody()
        {
            var heads = new HttpPacket(Encoding.ASCII.GetBytes("POST /f HTTP/1.1\r\nHost: h\r\n\r\nname=value&x=1234")).CreatHeadList();
            Assert.Equal(new[] { "POST /f HTTP/1.1\r", "Host: h", "\\r\\n", "Data:name=value&x=1234" }, Contents(heads));
            // The offsets trace the text: "POST /f HTTP/1.1" is 16 characters and CRLF moves to
            // 18. "Host: h" ends at 25 and its CRLF moves to 27. The blank line's CRLF at 27 puts
            // the body at 29.
            Assert.Equal(new[] { 0, 18, 27, 29 }, heads.Select(h => h.Postion));
        }

        [Fact]
        public void FtpCommandsGiveOneHeadALine()
        {
            var heads = new FtpPacket(Encoding.ASCII.GetBytes("USER anonymous\r\nPASS guest\r\n")).CreatHeadList();
            Assert.Equal(new[] { "USER anonymous\r", "PASS guest\r" }, Contents(heads));
            // "USER anonymous" plus CRLF is 16 bytes, so the second command starts at offset 16.
            Assert.Equal(new[] { 0, 16 }, heads.Select(h => h.Postion));
        }

        // The mends.

        [Fact]
        public void DnsTypeAndClassJoinTheirTwoBytes()
        {
            // CAA (257) in class 0x8001, in the question and in the answer
            var p = new DnsPacket(Cat(Hex("0001 8180 0001 0001 0000 0000"), Name("example.com"), Hex("0101 8001"),
                Hex("C00C 0101 8001 00000000 0000")));
            // 0x0101 read as one big-endian value is 257. Taking a single byte would give 1 for
            // the type and 1 for the class instead.
            Assert.Equal((DnsType)257, p.Query.DnsType);
            Assert.Equal((DnsClass)0x8001, p.Query.DnsClass);
            Assert.Equal((DnsType)257, p.Answers[0].dnsType);
            Assert.Equal((DnsClass)0x8001, p.Answers[0].dnsClass);
        }

        [Fact]
        public void DnsRecordsStartAfterThisPacketsOwnQuestion()
        {
            // another packet's (longer) question is read last; this packet's answers are read first
            var other = new DnsPacket(Cat(Hex("0000 0100 0001 0000 0000 0000"), Name("a.much-longer-name.example"), Hex("0001 0001")));
            // The first packet is parsed only so that a question longer than DnsA's has been read
            // before DnsA. Assert.Single then needs exactly DnsA's one answer with its address.
            Assert.NotNull(other.Query);
            Assert.Equal("93.184.216.34", Assert.Single(new DnsPacket(DnsA).Answers).rescData);
        }

        [Fact]
        public void DnsFlagBitsReadBeforeFlags()
        {
            // 0x9783: QR 1, OpCode 2, AA 1, TC 1, RD 1, RA 1, rCode 3
            var p = new DnsPacket(Hex("0000 9783 0000 0000 0000 0000"));
            // 0x9783 = 1001 0111 1000 0011. From the top bit down, this reads QR 1, OpCode 0010,
            // then AA, TC, RD and RA each 1, three zero bits, and rCode 0011.
            Assert.Equal(new[] { 1, 2, 1, 1, 1, 1, 3 }, new[] { p.QR, p.OpCode, p.AA, p.TC, p.RD, p.RA, p.rCode });
        }

        [Fact]
        public void DnsNamePointerTakesAll14Bits()
        {
            // a TXT answer holds www.example.com past offset 255; the second answer's name points there
            byte[] head = Cat(Hex("0000 8180 0001 0002 0000 0000"), Name("example.com"), Hex("0010 0001"));
            byte[] target = Name("www.example.com");
            // The header and question take 12 + 13 + 4 = 29 bytes, and the TXT record adds 12
            // fixed bytes and 230 zeros before the target. So at = 271, which is past 255.
            int at = head.Length + 12 + 230;
            byte[] txt = Cat(Hex("C00C 0010 0001 00000000 00"), new[] { (byte)(230 + target.Length) }, new byte[230], target);
            // For 271 the pointer is 0xC0 | 1 = 0xC1 followed by 0x0F. A parser that kept only the
            // low byte would follow offset 15 instead.
            byte[] a = Cat(new[] { (byte)(0xC0 | at >> 8), (byte)at }, Hex("0001 0001 00000000 0004 5DB8D822"));
            Assert.Equal(".www.example.com.", new DnsPacket(Cat(head, txt, a)).Answers[1].name);
        }

        [Fact]
        public void DnsUncompressedAnswerNameIsReadInPlace()
        {
            // the first answer writes its name out in full; the second, a pointer, follows it
            var p = new DnsPacket(Cat(Hex("0000 8180 0001 0002 0000 0000"), Name("example.com"), Hex("0001 0001"),
                Name("example.com"), Hex("0001 0001 00000E10 0004 5DB8D822"), Hex("C00C 0001 0001 00000E10 0004 C0000201")));
            // Both answers name the question's domain, one written out in full and one through a
            // pointer to offset 12. Their distinct addresses show that the second record was read
            // from just after the first.
            Assert.Equal(new[] { ".example.com.", ".example.com." }, p.Answers.Select(a => a.name));
            Assert.Equal(new[] { 3600, 3600 }, p.Answers.Select(a => a.TTL));
            Assert.Equal(new[] { "93.184.216.34", "192.0.2.1" }, p.Answers.Select(a => a.rescData));
        }

        /// <summary>
        /// Each case has K set. S and A each add a 4-byte field to the 8-byte base header, and C
        /// and R are clear, so the payload ABCD follows the header directly.
        /// </summary>
        [Theory]
        [InlineData("3001 880B 0002 0007 00000009 ABCD", 12)] // S only
        [InlineData("2081 880B 0002 0007 00000009 ABCD", 12)] // A only
        [InlineData("2001 880B 0002 0007 ABCD", 8)]           // neither
        public void GreV1HeadCountsSAndAFieldsEach4Bytes(string hex, int head)
        {
            var p = new GREv1Packet(Hex(hex));
            Assert.Equal(head, p.HeadLength);
            Assert.Equal(Hex("ABCD"), p.PayloadData);
        }
    }
}

// ReaderStandIn: a STAND-IN for the RFID reader device (see Device.cs), not part of the product.
// This file: options, the transports (Modbus TCP, UDP 503, RTU on a pty) and the framing.
//
//   mono ReaderStandIn.exe [--tcp PORT(502)] [--listen IP] [--serial PATH] [--mac 1C:E3:E8:00:00:01]
//     [--ip A.B.C.D] [--mask A.B.C.D] [--gateway A.B.C.D] [--version 40.00.01.00] [--id N]
//     [--vendor TEXT] [--product TEXT] [--sn HEX] [--module-version VER] [--baud N]
//     [--uid HEX] [--epc HEX]... [--image-out FILE]
// TCP listens on --listen (default any). UDP: one socket on 0.0.0.0:503 (broadcasts) and, with
// --listen, one on --listen:503 (its unicast), both SO_REUSEADDR, so two stand-ins with different
// --listen addresses each get their own unicast and both hear broadcasts; replies go to the sender
// (from the --listen socket when there is one). Every stream or datagram request may be RTU (CRC
// checked first) or MBAP; the reply uses the request's framing, in one write. Prints "ready" once
// everything listens. stdin lines "tag HEX" / "notag" change the field; EOF on stdin is ignored.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ReaderStandIn
{
	static class Program
	{
		static Device dev;

		static int Main(string[] args)
		{
			string[] known = { "--tcp", "--listen", "--serial", "--mac", "--ip", "--mask", "--gateway", "--version", "--id",
				"--vendor", "--product", "--sn", "--module-version", "--baud", "--uid", "--epc", "--image-out" };
			Dictionary<string, string> o = new Dictionary<string, string>();
			List<byte[]> epcs = new List<byte[]>();
			for (int i = 0; i < args.Length; i += 2)
			{
				if (Array.IndexOf(known, args[i]) < 0 || i + 1 >= args.Length)
				{
					Console.Error.WriteLine("usage: ReaderStandIn [" + string.Join(" V] [", known) + " V]");
					return 2;
				}
				if (args[i] == "--epc") epcs.Add(Hex(args[i + 1]));
				else o[args[i]] = args[i + 1];
			}
			Func<string, string, string> opt = (k, d) => o.ContainsKey(k) ? o[k] : d;
			int port = int.Parse(opt("--tcp", "502"));
			string version = opt("--version", "10.00.01.00");

			byte[] info = new byte[80];
			Put(info, 0, Encoding.ASCII.GetBytes(opt("--vendor", "StandIn")), 20);
			Put(info, 20, Encoding.ASCII.GetBytes(opt("--product", "Reader")), 20);
			Put(info, 40, Version(version), 4);
			Put(info, 44, Hex(opt("--sn", "")), 12);
			Put(info, 56, Hex(opt("--mac", "1C:E3:E8:00:00:01")), 6);
			info[62] = (byte)(port >> 8); info[63] = (byte)port;
			Put(info, 64, IPAddress.Parse(opt("--ip", "10.77.0.2")).GetAddressBytes(), 4);
			Put(info, 68, IPAddress.Parse(opt("--mask", "255.255.255.0")).GetAddressBytes(), 4);
			Put(info, 72, IPAddress.Parse(opt("--gateway", "0.0.0.0")).GetAddressBytes(), 4);
			info[77] = byte.Parse(opt("--id", "1"));
			int baud = int.Parse(opt("--baud", "0"));
			info[78] = (byte)(baud >> 8); info[79] = (byte)baud;
			dev = new Device(info, Version(opt("--module-version", version)), o.ContainsKey("--uid") ? Hex(o["--uid"]) : null,
				epcs, opt("--image-out", null));

			IPAddress listen = o.ContainsKey("--listen") ? IPAddress.Parse(o["--listen"]) : null;
			TcpListener tcp = new TcpListener(listen ?? IPAddress.Any, port);
			tcp.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			tcp.Start();
			Start(() => { while (true) { Socket s = tcp.AcceptSocket(); Start(() => Stream(s)); } });	// one thread a connection
			Socket any = Udp(IPAddress.Any), one = listen == null ? null : Udp(listen);
			Start(() => Datagrams(any, one ?? any));
			if (one != null) Start(() => Datagrams(one, one));
			if (o.ContainsKey("--serial")) Start(() => Serial(o["--serial"]));
			Start(() =>
			{
				TextReader stdin = new StreamReader(Console.OpenStandardInput());
				while (true)
				{
					string line = stdin.ReadLine();
					if (line == null) Thread.Sleep(100);
					else if (line.Trim() != "")
						try { dev.Field(line); }
						catch (FormatException) { Console.Error.WriteLine("stdin: bad hex: " + line); }
				}
			});
			Console.WriteLine("ready");
			Console.Out.Flush();
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		static void Start(ThreadStart f) { new Thread(f) { IsBackground = true }.Start(); }

		public static byte[] Hex(string s)
		{
			s = s.Replace(":", "").Replace("-", "").Replace(" ", "");
			byte[] b = new byte[s.Length / 2];
			for (int i = 0; i < b.Length; i++) b[i] = Convert.ToByte(s.Substring(2 * i, 2), 16);
			return b;
		}

		/// <summary>"40.00.01.00" -> 40 00 01 00 (each part hex, shown back as "AA.BB.CC.DD").</summary>
		static byte[] Version(string v)
		{
			string[] p = v.Split('.');
			byte[] b = new byte[4];
			for (int i = 0; i < 4 && i < p.Length; i++) b[i] = Convert.ToByte(p[i], 16);
			return b;
		}

		static void Put(byte[] dst, int off, byte[] src, int max) { Array.Copy(src, 0, dst, off, Math.Min(src.Length, max)); }

		static Socket Udp(IPAddress ip)
		{
			Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			s.Bind(new IPEndPoint(ip, 503));
			return s;
		}

		static ushort Crc(byte[] b, int n)
		{
			ushort crc = 0xFFFF;
			for (int i = 0; i < n; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (ushort)((crc & 1) != 0 ? crc >> 1 ^ 0xA001 : crc >> 1);
			}
			return crc;
		}

		/// <summary>RTU request length by function code; 0 = not known yet, -1 = no such request.</summary>
		static int RtuLen(byte[] b, int n)
		{
			if (n < 2) return 0;
			switch (b[1])
			{
				case 0x01: case 0x03: case 0x05: case 0x06: return 8;
				case 0x0F: case 0x10: return n < 7 ? 0 : 9 + b[6];
				case 0x15: return n < 3 ? 0 : 5 + b[2];
			}
			return -1;
		}

		/// <summary>Length of the request at b[0..n): &gt;0 a whole frame (rtu tells which), 0 need more, -1 garbage.</summary>
		static int Frame(byte[] b, int n, out bool rtu)
		{
			int need = RtuLen(b, n);
			rtu = need > 0 && n >= need && Crc(b, need - 2) == (b[need - 2] | b[need - 1] << 8);
			if (rtu) return need;
			int len = n >= 6 && b[2] == 0 && b[3] == 0 ? b[4] << 8 | b[5] : 0;
			if (len >= 2 && len <= 254) return n >= 6 + len ? 6 + len : 0;
			return need == 0 || need > n || (need < 0 && n < 6) ? 0 : -1;
		}

		/// <summary>Serves one frame; returns the reply frame, or null for no reply.</summary>
		static byte[] Reply(byte[] b, int len, bool rtu)
		{
			int h = rtu ? 1 : 7;
			byte unit = b[h - 1];
			byte[] pdu = new byte[len - h - (rtu ? 2 : 0)];
			Array.Copy(b, h, pdu, 0, pdu.Length);
			byte[] r = dev.Handle(unit, pdu);
			if (r == null) return null;
			byte[] f = new byte[r.Length + (rtu ? 3 : 7)];
			Array.Copy(b, f, h);
			Array.Copy(r, 0, f, h, r.Length);
			if (rtu)
			{
				ushort crc = Crc(f, f.Length - 2);
				f[f.Length - 2] = (byte)crc; f[f.Length - 1] = (byte)(crc >> 8);
			}
			else { f[4] = (byte)((r.Length + 1) >> 8); f[5] = (byte)(r.Length + 1); }
			return f;
		}

		/// <summary>Frames requests out of a byte stream; gapMs &gt; 0 drops a partial frame after that silence (RTU).</summary>
		class Framer
		{
			byte[] buf = new byte[1024];
			int n;
			DateTime last = DateTime.Now;

			public void Feed(byte[] data, int cnt, int gapMs, Action<byte[]> send)
			{
				if (gapMs > 0 && (DateTime.Now - last).TotalMilliseconds > gapMs) n = 0;
				last = DateTime.Now;
				if (n + cnt > buf.Length) n = 0;
				Array.Copy(data, 0, buf, n, cnt);
				n += cnt;
				while (n > 0)
				{
					bool rtu;
					int len = Frame(buf, n, out rtu);
					if (len == 0) break;
					if (len > 0)
					{
						byte[] f = Reply(buf, len, rtu);
						if (f != null) send(f);
					}
					else len = 1;
					Array.Copy(buf, len, buf, 0, n - len);
					n -= len;
				}
			}
		}

		static void Stream(Socket s)
		{
			Framer fr = new Framer();
			byte[] b = new byte[512];
			try
			{
				int k;
				while ((k = s.Receive(b)) > 0) fr.Feed(b, k, 0, f => s.Send(f));
			}
			catch (SocketException) { }
			s.Close();
		}

		static void Datagrams(Socket rx, Socket tx)
		{
			byte[] b = new byte[1024];
			while (true)
			{
				try
				{
					EndPoint from = new IPEndPoint(IPAddress.Any, 0);
					int k = rx.ReceiveFrom(b, ref from);
					bool rtu;
					int len = Frame(b, k, out rtu);
					byte[] f = len > 0 ? Reply(b, len, rtu) : null;
					if (f != null) tx.SendTo(f, from);
				}
				catch (SocketException) { }	// e.g. an ICMP port unreachable for an earlier reply
			}
		}

		/// <summary>RTU on the pty end at path; reopened when it fails (e.g. socat restarted).</summary>
		static void Serial(string path)
		{
			byte[] b = new byte[512];
			while (true)
			{
				try
				{
					using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
					{
						Framer fr = new Framer();
						int k;
						while ((k = fs.Read(b, 0, b.Length)) > 0) fr.Feed(b, k, 100, f => { fs.Write(f, 0, f.Length); fs.Flush(); });
					}
				}
				catch (IOException) { }
				catch (UnauthorizedAccessException) { }
				Thread.Sleep(200);
			}
		}
	}
}

// ReaderStandIn is a STAND-IN for the RFID reader device, not part of the product: a small Modbus
// server that keeps the reader's registers in memory and does the little that the program's own code
// (RfidLib and the forms) needs a reader to do. It is written from RfidLib's callers and framing; it
// does not use RfidLib (it is the device side). What it answers is what was written to it or given
// at its start (Program.cs: options, transports, framing).
//
// Rules (what a test can rely on):
// - Units answered: 0, 0xFF and its own id (low byte of 0xF126, so RfidSetDeviceId changes it); a
//   gateway (version 40/41/42) also answers its RF modules 0x10/0x20/0x30/0x40. Others: no reply.
// - Plain store: every register 0x0000-0xFFFF reads back what was last written, except:
//   0xF000-0xF003 status, computed on each read: bit0 Ready, bits1-2 mode (0xF200), bit4
//     TagPresent, bit5 DataCached, bit11 14443 (0xF300 == 1); F001 = 0, F002/F003 = F203/F204. In
//     ACTIVE mode (0xF200 == 1) with a tag in the field, user memory [F203, +min(F204,120)) is
//     copied to 0xF004.. and DataCached is set. The cache time is not modelled.
//   0xE000-0xE004 HF tag: UID (8 bytes) and user memory size in bytes (0x8000); with no HF tag in
//     the field any read touching them answers exception 0x0B.
//   Inventory at 0xE200/0xE400/0xE500/0xE600 (antennas 0-3) and 0xEB00 (all antennas): base+1
//     tag count, base+2 record byte count, records from base+3 (PC, EPC, 0, RSSI 0). The tag list
//     is per antenna: the i-th --epc tag sits at antenna i % 4. A 0x10 write at 0x7F00+0x21*ant
//     ([PC][EPC]) rewrites the first tag of that antenna (exception 0x0B if it has none).
//   Gateway (40/41/42: 65 regs, 6x/7x: 64 regs): a 0x03/0x10 at 0x0000 with exactly that count is
//     the I/O image (reads give the input image, writes deliver the output image); any other access
//     to 0x0000.. is user memory. See GatewayWrite for the per-channel handshake.
//   A 0x10 write starting at 0xF11C (set-net-address) applies only if its first 6 bytes are the
//     stand-in's own MAC; otherwise there is no reply. The listening addresses do not change.
// - User memory is the plain store 0x0000-0x3FFF (UHF antenna n at 0x1000*n); byte b (gateway
//   0x11/0x12) is the high (even b) or low (odd b) byte of register b/2.
// - The field: --uid gives the HF tag, --epc the UHF tags; stdin "tag HEX" puts an HF tag with that
//   UID (and the UHF tags) in the field, "notag" empties the field (the EPC list is kept for the
//   next "tag"). All gateway channels and antennas see the same field.
// - Upgrade: 0x15 file 1, record number = packet index: 0 clears, others are kept by index (a
//   repeat replaces), 9999 adds its data and writes all records in index order to --image-out (the
//   modules 0x10..0x40 to FILE.1..FILE.4). Reply: the request PDU echoed.
// - Coil 0xFFFF (Reset) / 0xFFFE (Reset2Upgrade): no reply, state kept, a line "reset" / "reset to
//   upgrade" on stdout. Other coils: echoed.
using System;
using System.Collections.Generic;
using System.IO;

namespace ReaderStandIn
{
	class Unit
	{
		public ushort[] Info = new ushort[40];	// 0xF100..0xF127 of an RF module
		public SortedDictionary<int, byte[]> Records = new SortedDictionary<int, byte[]>();
		public string ImagePath;
	}

	class Tag { public ushort Pc; public byte[] Epc; }

	class Channel
	{
		public bool Busy, Done, Err, IToggle, LastTrig, LastOToggle;
		public byte[] Req, Resp, Data = new byte[30];
		public int ReqGot, RespSent;
	}

	class Device
	{
		readonly ushort[] R = new ushort[0x10000];
		readonly Unit main = new Unit();
		readonly Unit[] modules;
		readonly int ioRegs, ioBase;
		readonly byte[] gwOut = new byte[130];
		readonly Channel[] ch = { new Channel(), new Channel(), new Channel(), new Channel() };
		byte[] uid;
		readonly List<Tag> tags = new List<Tag>();
		bool present;
		static readonly ushort[] EpcR = { 0xE200, 0xE400, 0xE500, 0xE600 };

		/// <summary>info: the 80-byte device-info block (0xF100 x 40) as given at start.</summary>
		public Device(byte[] info, byte[] moduleVersion, byte[] hfUid, List<byte[]> epcs, string imageOut)
		{
			for (int i = 0; i < 40; i++) R[0xF100 + i] = (ushort)(info[2 * i] << 8 | info[2 * i + 1]);
			main.ImagePath = imageOut;
			int v = info[40];
			if (v == 0x40 || v == 0x41 || v == 0x42) { ioRegs = 65; ioBase = 1; }
			else if (v >> 4 == 6 || v >> 4 == 7) ioRegs = 64;
			modules = new Unit[ioRegs == 65 ? 4 : 0];
			for (int m = 0; m < modules.Length; m++)
			{
				modules[m] = new Unit { ImagePath = imageOut == null ? null : imageOut + "." + (m + 1) };
				Array.Copy(R, 0xF100, modules[m].Info, 0, 40);
				modules[m].Info[20] = (ushort)(moduleVersion[0] << 8 | moduleVersion[1]);
				modules[m].Info[21] = (ushort)(moduleVersion[2] << 8 | moduleVersion[3]);
				modules[m].Info[38] = (ushort)((m + 1) << 4);
			}
			uid = hfUid;
			foreach (byte[] e in epcs) tags.Add(MakeTag(e));
			present = uid != null || tags.Count > 0;
		}

		static Tag MakeTag(byte[] epc)
		{
			byte[] e = new byte[(epc.Length + 1) & ~1];
			Array.Copy(epc, e, epc.Length);
			return new Tag { Pc = (ushort)(e.Length / 2 << 11), Epc = e };
		}

		bool HfPresent { get { return present && uid != null; } }
		bool TagPresent { get { return present && (uid != null || tags.Count > 0); } }

		/// <summary>stdin: "tag HEX" / "notag".</summary>
		public void Field(string line)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			lock (this)
			{
				if (w.Length == 2 && w[0] == "tag") { uid = Program.Hex(w[1]); present = true; }
				else if (w.Length == 1 && w[0] == "notag") present = false;
				else Console.Error.WriteLine("stdin: expected 'tag HEX' or 'notag': " + line);
			}
		}

		int Module(byte unit)
		{
			return modules.Length > 0 && (unit == 0x10 || unit == 0x20 || unit == 0x30 || unit == 0x40) ? (unit >> 4) - 1 : -1;
		}

		ushort Get(int m, int a) { return m >= 0 && a >= 0xF100 && a < 0xF128 ? modules[m].Info[a - 0xF100] : R[a]; }

		void Set(int m, int a, ushort v)
		{
			if (m >= 0 && a >= 0xF100 && a < 0xF128) modules[m].Info[a - 0xF100] = v;
			else R[a] = v;
		}

		static int BE(byte[] p, int i) { return p[i] << 8 | p[i + 1]; }

		static byte[] Ex(byte fc, byte code) { return new[] { (byte)(fc | 0x80), code }; }

		static byte[] Head(byte[] p, int n) { byte[] r = new byte[n]; Array.Copy(p, r, n); return r; }

		/// <summary>Serves one request PDU for a unit; returns the reply PDU, or null for no reply.</summary>
		public byte[] Handle(byte unit, byte[] p)
		{
			int m = Module(unit);
			if (unit != 0 && unit != 0xFF && unit != (R[0xF126] & 0xFF) && m < 0) return null;
			lock (this)
			{
				try { return Serve(m, p); }
				catch (IOException) { return Ex(p[0], 4); }		// --image-out not writable
				catch (Exception) { return Ex(p[0], 3); }		// request shorter than its fields
			}
		}

		byte[] Serve(int m, byte[] p)
		{
			byte fc = p[0];
			int a = BE(p, 1), n;
			switch (fc)
			{
				case 0x03:
					n = BE(p, 3);
					if (n < 1 || n > 125 || a + n > 0x10000) return Ex(fc, 2);
					Refresh();
					if (a < 0xE005 && a + n > 0xE000 && !HfPresent) return Ex(fc, 0x0B);
					byte[] r = new byte[2 + 2 * n];
					r[0] = fc; r[1] = (byte)(2 * n);
					if (ioRegs > 0 && a == 0 && n == ioRegs) Swap(GatewayRead(), 0, r, 2, 2 * n);
					else for (int i = 0; i < n; i++) { ushort v = Get(m, a + i); r[2 + 2 * i] = (byte)(v >> 8); r[3 + 2 * i] = (byte)v; }
					return r;
				case 0x06:
					Set(m, a, (ushort)BE(p, 3));
					return Head(p, 5);
				case 0x10:
					n = BE(p, 3);
					if (n < 1 || p[5] != 2 * n || p.Length < 6 + 2 * n || a + n > 0x10000) return Ex(fc, 3);
					if (a == 0xF11C && (n < 3 || BE(p, 6) != R[0xF11C] || BE(p, 8) != R[0xF11D] || BE(p, 10) != R[0xF11E])) return null;
					if (ioRegs > 0 && a == 0 && n == ioRegs)
					{
						byte[] img = new byte[2 * n];
						Swap(p, 6, img, 0, 2 * n);
						GatewayWrite(img);
						return Head(p, 5);
					}
					for (int ant = 0; ant < 4; ant++)
						if (a == 0x7F00 + 0x21 * ant && !WriteEpc(ant, p, 6, 2 * n)) return Ex(fc, 0x0B);
					for (int i = 0; i < n; i++) Set(m, a + i, (ushort)BE(p, 6 + 2 * i));
					return Head(p, 5);
				case 0x15:
					return WriteFile(m < 0 ? main : modules[m], p);
				case 0x05:
					if (a != 0xFFFF && a != 0xFFFE) return Head(p, 5);
					Console.WriteLine(a == 0xFFFF ? "reset" : "reset to upgrade");	// what a reboot shows
					return null;
			}
			return Ex(fc, 1);
		}

		/// <summary>Register pairs swapped: the host swaps each register's two bytes of the I/O image.</summary>
		static void Swap(byte[] src, int so, byte[] dst, int d, int cnt)
		{
			for (int i = 0; i < cnt; i += 2) { dst[d + i] = src[so + i + 1]; dst[d + i + 1] = src[so + i]; }
		}

		/// <summary>Writes the state-driven registers (status, HF tag, inventory) into the store.</summary>
		void Refresh()
		{
			int st = 1 | (R[0xF200] & 3) << 1 | (TagPresent ? 0x10 : 0) | ((R[0xF300] & 0xFF) == 1 ? 0x800 : 0);
			if ((R[0xF200] & 0xFF) == 1 && TagPresent)
			{
				int ra = R[0xF203], rc = Math.Min((int)R[0xF204], 120);
				for (int i = 0; i < rc; i++) R[0xF004 + i] = R[(ra + i) & 0xFFFF];
				st |= 0x20;
			}
			R[0xF000] = (ushort)st; R[0xF001] = 0; R[0xF002] = R[0xF203]; R[0xF003] = R[0xF204];
			if (HfPresent)
			{
				for (int i = 0; i < 4; i++) R[0xE000 + i] = (ushort)(Byte(uid, 2 * i) << 8 | Byte(uid, 2 * i + 1));
				R[0xE004] = 0x8000;
			}
			for (int ant = 0; ant < 4; ant++) Inventory(EpcR[ant], ant);
			Inventory(0xEB00, -1);
		}

		static int Byte(byte[] b, int i) { return i < b.Length ? b[i] : 0; }

		void Inventory(int b, int ant)
		{
			List<byte> rec = new List<byte>();
			int cnt = 0;
			for (int i = 0; TagPresent && i < tags.Count; i++)
			{
				if (ant >= 0 && i % 4 != ant) continue;
				rec.Add((byte)(tags[i].Pc >> 8)); rec.Add((byte)tags[i].Pc);
				rec.AddRange(tags[i].Epc);
				rec.Add(0); rec.Add(0);			// reserved byte, RSSI
				cnt++;
			}
			R[b + 1] = (ushort)cnt; R[b + 2] = (ushort)rec.Count;
			for (int i = 0; i < rec.Count && i < 2 * 0xFC; i += 2) R[b + 3 + i / 2] = (ushort)(rec[i] << 8 | rec[i + 1]);
		}

		bool WriteEpc(int ant, byte[] p, int off, int len)
		{
			if (!TagPresent || ant >= tags.Count) return false;	// the first tag at antenna ant is tags[ant]
			ushort pc = (ushort)BE(p, off);
			byte[] e = new byte[Math.Min(pc >> 11 << 1, len - 2)];
			Array.Copy(p, off + 2, e, 0, e.Length);
			tags[ant] = new Tag { Pc = pc, Epc = e };
			return true;
		}

		byte[] WriteFile(Unit u, byte[] p)
		{
			int bc = p[1];
			if (bc < 7 || p[2] != 6) return Ex(0x15, 3);
			if (BE(p, 3) != 1) return Ex(0x15, 2);
			int idx = BE(p, 5);
			byte[] d = new byte[Math.Min(2 * BE(p, 7), bc - 7)];
			Array.Copy(p, 9, d, 0, d.Length);
			if (idx == 0) u.Records.Clear();
			else u.Records[idx] = d;
			if (idx == 9999 && u.ImagePath != null)
			{
				MemoryStream ms = new MemoryStream();
				foreach (byte[] rec in u.Records.Values) ms.Write(rec, 0, rec.Length);
				File.WriteAllBytes(u.ImagePath, ms.ToArray());
			}
			return Head(p, 2 + bc);
		}

		int UserByte(int b) { return (b & 1) == 0 ? R[b >> 1] >> 8 : R[b >> 1] & 0xFF; }

		void SetUserByte(int b, byte v)
		{
			R[b >> 1] = (ushort)((b & 1) == 0 ? (R[b >> 1] & 0xFF) | v << 8 : (R[b >> 1] & 0xFF00) | v);
		}

		// ---- Gateway I/O image (byte offsets in the host's order, i.e. after its per-register swap).
		// Channel n starts at ioBase + 32n: [status][byte 1][30 data]. Input status: bit0 Ready
		// (= Enable), bit1 TagPresent (Enable and an HF tag in the field), bit2 Busy (collecting a
		// request), bit3 Done, bit4 Err, bit5 iToggle. Output status: bit0 Enable, bit1 oToggle,
		// bit2 Trigger, bit3 mode. An idle enabled channel with a tag shows [0][len][UID] as data.

		byte[] GatewayRead()
		{
			byte[] img = new byte[2 * ioRegs];
			for (int n = 0; n < 4; n++)
			{
				int off = ioBase + 32 * n;
				Channel c = ch[n];
				if ((gwOut[off] & 1) == 0) { img[off] = (byte)(c.IToggle ? 0x20 : 0); continue; }
				img[off] = (byte)(1 | (HfPresent ? 2 : 0) | (c.Req != null ? 4 : 0) | (c.Done ? 8 : 0) | (c.Err ? 0x10 : 0) | (c.IToggle ? 0x20 : 0));
				if (c.Busy) Array.Copy(c.Data, 0, img, off + 2, 30);
				else if (HfPresent)
				{
					img[off + 3] = (byte)Math.Min(uid.Length, 28);
					Array.Copy(uid, 0, img, off + 4, img[off + 3]);
				}
			}
			return img;
		}

		/// <summary>
		/// The handshake RfidReader.GWCmdExec expects, run on each output image written: on Trigger
		/// rising take the request's first 30 bytes (0x01: 1 byte, 0x11 [addr len]: 4, 0x12 [addr len
		/// data]: 4+len); while more is needed flip iToggle and take the next 30 on each oToggle
		/// change. Then execute: Err with data[0] = code (0x0B no tag, 0x02 address, 0x01 command),
		/// or Done with data = [0][L][first 28 bytes]; the rest goes 30 bytes a time, each on an
		/// oToggle change with an iToggle flip. Trigger falling (or Enable off) clears Done/Err.
		/// </summary>
		void GatewayWrite(byte[] img)
		{
			Array.Copy(img, gwOut, img.Length);
			for (int n = 0; n < 4; n++)
			{
				Channel c = ch[n];
				int off = ioBase + 32 * n;
				bool en = (gwOut[off] & 1) != 0, ot = (gwOut[off] & 2) != 0, trig = (gwOut[off] & 4) != 0;
				if (!en || (!trig && c.LastTrig)) { c.Busy = c.Done = c.Err = false; c.Req = c.Resp = null; }
				else if (trig && !c.LastTrig)
				{
					int cmd = gwOut[off + 2];
					c.Req = new byte[cmd == 0x11 ? 4 : cmd == 0x12 ? 4 + gwOut[off + 5] : 1];
					c.ReqGot = 0; c.Busy = true; c.Done = c.Err = false;
					Take(c, off);
				}
				else if (trig && c.Busy && ot != c.LastOToggle)
				{
					if (c.Req != null) Take(c, off);
					else if (c.Resp != null && c.RespSent < c.Resp.Length)
					{
						int k = Math.Min(30, c.Resp.Length - c.RespSent);
						Array.Clear(c.Data, 0, 30);
						Array.Copy(c.Resp, c.RespSent, c.Data, 0, k);
						c.RespSent += k;
						c.IToggle = !c.IToggle;
					}
				}
				c.LastTrig = trig; c.LastOToggle = ot;
			}
		}

		void Take(Channel c, int off)
		{
			int k = Math.Min(30, c.Req.Length - c.ReqGot);
			Array.Copy(gwOut, off + 2, c.Req, c.ReqGot, k);
			c.ReqGot += k;
			if (c.ReqGot < c.Req.Length) { c.IToggle = !c.IToggle; return; }
			byte[] q = c.Req;
			c.Req = null;
			byte err = 0;
			byte[] resp = new byte[0];
			int a = q.Length >= 4 ? BE(q, 1) : 0, len = q.Length >= 4 ? q[3] : 0;
			if (!HfPresent) err = 0x0B;
			else if (q[0] == 0x01) resp = uid;
			else if ((q[0] != 0x11 && q[0] != 0x12)) err = 0x01;
			else if (a + len > 0x8000) err = 0x02;
			else if (q[0] == 0x11) { resp = new byte[len]; for (int i = 0; i < len; i++) resp[i] = (byte)UserByte(a + i); }
			else for (int i = 0; i < len; i++) SetUserByte(a + i, q[4 + i]);
			Array.Clear(c.Data, 0, 30);
			if (err != 0) { c.Err = true; c.Data[0] = err; return; }
			c.Resp = resp;
			c.Data[1] = (byte)resp.Length;
			c.RespSent = Math.Min(28, resp.Length);
			Array.Copy(resp, 0, c.Data, 2, c.RespSent);
			c.Done = true;
		}
	}
}

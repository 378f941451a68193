/*
 * Converts the gateway auto-read settings to and from a fixed 10-byte block. The block holds a
 * reserved byte, an enable byte using bit 0, a reserved byte, and a byte whose bits 0 to 3 enable
 * the four RF ports. These are followed by the big-endian 16-bit read address, read count and
 * cache time. ConvertFromArray fills an instance, creating one if needed, and ConvertToAyyay
 * writes one into a caller's buffer at an offset.
 */
using System;

namespace RfidLib
{
	// auto mode
	// 1. rfu(1)/enable(1)/rfu(1)/rfen(1)/raddr(2)/rlen(2)/cachetm(2)
	public class GWAutoMode
	{
		const int RFPortCnt = 4;

		public Boolean Enable { get; set;}
		public bool[] RFEable = new bool[RFPortCnt];
		public UInt16 ReadAddr { get; set;}
		public UInt16 ReadCnt { get; set;}
		public UInt16 CacheTime { get; set;}

		/// <summary>
		/// Returns false and leaves auto_mode untouched when fewer than 10 bytes follow offset; a
		/// null auto_mode is replaced by a new instance before parsing.
		/// </summary>
		public static Boolean ConvertFromArray(byte[] datas, int offset, ref GWAutoMode auto_mode)
		{
			int j = offset;

			if ((datas == null) || (datas.Length < (offset + 10))) return false;

			if (auto_mode == null)
				auto_mode = new GWAutoMode();

			j++;
			auto_mode.Enable = (datas[j++] & 0x01) == 0x01;
			j++;

			for (int i = 0; i < RFPortCnt; i++)
			{
				auto_mode.RFEable[i] = ((datas[j] >> i) & 0x01) == 0x01;
			}
			j++;

			auto_mode.ReadAddr = datas[j++];
			auto_mode.ReadAddr = (ushort)((auto_mode.ReadAddr << 8) | datas[j++]);
			auto_mode.ReadCnt = datas[j++];
			auto_mode.ReadCnt = (ushort)((auto_mode.ReadCnt << 8) | datas[j++]);
			auto_mode.CacheTime = datas[j++];
			auto_mode.CacheTime = (ushort)((auto_mode.CacheTime << 8) | datas[j++]);

			return true;
		}

		public static Boolean ConvertToAyyay(ref byte[] datas, int offset, GWAutoMode auto_mode)
		{
			if ((datas == null) || (datas.Length < (offset + 10))) return false;

			int j = offset;

			datas[j++] = 0;
			datas[j++] = (byte)(auto_mode.Enable ? 0x01 : 0x00); // bit0 enable
			datas[j++] = 0;
			// The port byte is cleared first because each port bit is ORed in; for example, ports
			// 0 and 2 enabled give 0x05.
			datas[j] = 0;
			for (int i = 0; i < RFPortCnt; i++)
			{
				datas[j] = (byte)(datas[j] | (auto_mode.RFEable[i] ? 0x01 : 0) << i); // bit[0:3] rfid00 - rfid03 rsv[4:7]
			}
			j++;
			datas[j++] = (byte)((auto_mode.ReadAddr >> 8) & 0xFF);
			datas[j++] = (byte)(auto_mode.ReadAddr & 0xFF);
			datas[j++] = (byte)((auto_mode.ReadCnt >> 8) & 0xFF);
			datas[j++] = (byte)(auto_mode.ReadCnt & 0xFF);
			datas[j++] = (byte)((auto_mode.CacheTime >> 8) & 0xFF);
			datas[j++] = (byte)(auto_mode.CacheTime & 0xFF);

			return true;
		}
	}
}

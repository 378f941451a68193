/*
 * Holds one EPC tag read; GetEpcLen takes the PC's top five bits as words, so PC 0x3000 gives 12
 * bytes.
 */
using System;

namespace RfidLib
{
	public class UhfEpc
	{
		public UInt16 PC { get; set; }
		public int EpcLen { get; set; }
		public byte[] EPC;
		public string EpcStr { get; set; }
		public byte RSSI { get; set; }
		public static int GetEpcLen(UInt16 pc) { return ((pc >> 11) << 1); } // 读EPC区返回的长度是word的，字节数需要乘以2
	}
}

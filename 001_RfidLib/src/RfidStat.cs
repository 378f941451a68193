/*
 * Holds one RF channel's decoded status. SetStat unpacks a 16-bit status word into the flags, mode
 * and RSSI level. It does not touch the error code, read window or cached data fields.
 */
using System;

namespace RfidLib
{
	// RF State
	public class RfidStat
	{
		public bool Ready { get; set; }
		public WorkModeEnum Mode { get; set; }
		public bool Hidden { get; set; }
		public bool TagPresent { get; set; }
		public bool DataCached { get; set; }
		public bool Busy { get; set; }
		public bool Done { get; set; }
		public bool Error { get; set; }
		public int RssiLevel { get; set; }
		public bool IsProtocol14443 { get; set; }
		public bool IsProtocol18K6C { get; set; }
		public UInt16 ErrCode { get; set; }
		public UInt16 ReadAddr { get; set; }
		public UInt16 ReadCnt { get; set; }
		public string CachedDataHex { get; set; }

		/// <summary>
		/// Each flag reads the single bit whose position RfidStatBits names. Mode and RssiLevel
		/// each take two bits starting at their low-bit position, so both range from 0 to 3.
		/// </summary>
		public void SetStat(UInt16 Stat)
		{
			Ready = Tool.GetBit16(Stat, (int)RfidStatBits.BIT_READY);
			Mode = (WorkModeEnum)((Stat >> (int)RfidStatBits.BIT_MODE_L) & 0x3);
			Hidden = Tool.GetBit16(Stat, (int)RfidStatBits.BIT_HIDDEN);
			TagPresent = Tool.GetBit16(Stat, (int)RfidStatBits.BIT_TAG_PRESENT);
			DataCached = Tool.GetBit16(Stat, (int)RfidStatBits.BIT_CACHE_DATA);
			Busy = Tool.GetBit16(Stat, (int)RfidStatBits.BIT_BUSY);
			Done = Tool.GetBit16(Stat, (int)RfidStatBits.BIT_DONE);
			Error = Tool.GetBit16(Stat, (int)RfidStatBits.BIT_ERROR);
			RssiLevel = ((Stat >> (int)RfidStatBits.BIT_RSSI_L) & 0x3);
			IsProtocol14443 = Tool.GetBit16(Stat, (int)RfidStatBits.BIT_IS_EMV);
			// The two protocol flags are always opposite, so exactly one is true after SetStat.
			IsProtocol18K6C = !IsProtocol14443; // hf is 14443, lf or uhf is 18k6c
		}
	}
}

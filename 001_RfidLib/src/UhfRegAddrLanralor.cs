using System;

namespace RfidLib
{
	/// <summary>
	/// Register addresses of the Lanralor customization, indexed 0 to 3 for antennas 1 to 4; user
	/// data is shifted up by 5 registers.
	/// </summary>
	public class UhfRegAddrLanralor
	{
		// READ
		public static UInt16[] REG_ADDR_EPC_R = UhfRegAddr.REG_ADDR_EPC_R;
		public static UInt16[] REG_ADDR_USER = new UInt16[] {
			0x0005, /* 天线1长度 */ 0x1005, /* 天线2长度 */ 0x2005, /* 天线3长度 */ 0x3005, /* 天线4长度 */ 
		};
		public static UInt16 REG_ADDR_EPC_MULTI_ANT = 0xEB00; // 60160
	}
}

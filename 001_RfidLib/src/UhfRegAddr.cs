using System;

namespace RfidLib
{
	/// <summary>
	/// Register addresses per antenna, indexed 0 to 3 for antennas 1 to 4.
	/// </summary>
	public class UhfRegAddr
	{
		const int ANT_CNT = 4;

		// WRITE
		public static UInt16[] REG_ADDR_EPC_W = new UInt16[] {
			0x7F00, /* 天线1 */ 0x7F21, /* 天线2 */ 0x7F42, /* 天线3 */ 0x7F63, /* 天线4 */
		};

		// READ
		public static UInt16[] REG_ADDR_EPC_R = new UInt16[] {
			0xE200, /* 天线1长度 */ 0xE400, /* 天线2长度 */ 0xE500, /* 天线3长度 */ 0xE600, /* 天线4长度 */ 
		};
		/// <summary>
		/// TID read addresses are 0x20 apart per antenna.
		/// </summary>
		public static UInt16[] REG_ADDR_TID_R = new UInt16[] {
			0xE300, /* 天线1长度 */ 0xE320, /* 天线2长度 */ 0xE340, /* 天线3长度 */ 0xE360, /* 天线4长度 */ 
		};
		/// <summary>
		/// User memory takes a 0x1000 block per antenna.
		/// </summary>
		public static UInt16[] REG_ADDR_USER = new UInt16[] {
			0x0000, /* 天线1长度 */ 0x1000, /* 天线2长度 */ 0x2000, /* 天线3长度 */ 0x3000, /* 天线4长度 */ 
		};
		public static UInt16 REG_ADDR_EPC_MULTI_ANT = 0xEB00; // 60160
		// LOCK
		public static UInt16[] REG_ADDR_LOCK = new UInt16[] {
			0x7F84, /* 天线1 */ 0x7F85, /* 天线2 */ 0x7F86, /* 天线3 */ 0x7F87, /* 天线4 */
		};
		// RESERVED
		public static UInt16[] REG_ADDR_ACCESS = new UInt16[] {
			0xE380, /* 天线1 */ 0xE384, /* 天线2 */ 0xE388, /* 天线3 */ 0xE38C, /* 天线4 */
		};
		public static UInt16 REG_ADDR_ACCPWD = 0xF32B; // 读写器访问密码

		/// <summary>
		/// The first three words of the EPC area are skipped.
		/// </summary>
		public const UInt16 FIRST_EPC_OFF = 3; // EPC 区域前三个字为PC、CRC
	}
}

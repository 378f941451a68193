namespace RfidLib
{
	public class UHFBaseBand
	{
		/// <summary>
		/// Numeric values are written to the device as they stand; do not renumber them.
		/// </summary>
		/// <remarks>
		/// Forward link Tari and reverse link rate plus encoding for each setting.
		/// </remarks>
		public enum UHF_SPEED : ushort
		{
			TARI25_40K_FM0 = 0,  // 正向链路25us,反向链路40Kbps,FM0
			TARI25_250K_M4 = 1,  // 正向链路25us,反向链路250Kbps,Miller mode 4
			TARI25_300K_M4 = 2,  // 正向链路25us,反向链路300Kbps,Miller mode 4
			TARI6_25_400K_FM0 = 3,  // 正向链路6.25us,反向链路400Kbps,FM0
			TARI25_320K_M4 = 4,  // 正向链路25us,反向链路320Kbps,Miller mode 4
		}

		/// <summary>
		/// Comments give how long a tag keeps its inventoried flag in each session.
		/// </summary>
		public enum UHF_SESSION : ushort
		{
			SESSION_0 = 0,  // Whenever pwr cycled
			SESSION_1 = 1,  // 0.5～5s
			SESSION_2 = 2,  // >2s
			SESSION_3 = 3,  // >2s
		}

		/// <summary>
		/// Inventory target flag; values are device codes.
		/// </summary>
		public enum UHF_FLAG : ushort
		{
			A = 0,  // A
			B = 1,  // B
			AB = 2,  // AB
		}

		public UHF_SPEED Speed { get; set; } // param 0x0702: LinkFrequency
		public UHF_SESSION Session { get; set; } // param 0x0700: InventorySession
		public UHF_FLAG Flag { get; set; } // param 0x0700: 		flag = 0 disable flag, 1 flag = 1, 2 flag = 0
		public ushort QValue { get; set; } // param 0x0700:
	}
}

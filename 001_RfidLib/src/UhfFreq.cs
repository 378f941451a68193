namespace RfidLib
{
	public class UhfFreq
	{   
		/// <summary>
		/// Values match the region codes the device expects.
		/// </summary>
		public enum UHF_REGION : ushort
		{
			CHINA = 0x00, // PRC
			FCC = 0x03,
			ETSI = 0x04,
			RUS = 0x08
		}
		
		// PRC
		public const int CHANNEL_CNT_PRC = 16; // 16 Channel for PRC
		/// <summary>
		/// Channel n of a region lies at the first channel plus n times the bandwidth, e.g. PRC
		/// channel 2 at 920625 + 2*250 = 921125 kHz.
		/// </summary>
		public const int FIRST_CHANNEL_PRC = 920625; // Unit: Khz 920.625Mhz
		public const int BANDPASS_PRC = 250; // Unit: Khz
		public const int BANDWIDTH_PRC = 250; // Unit: Khz
		// FCC
		public const int CHANNEL_CNT_FCC = 50; // 50 Channel for FCC
		public const int FIRST_CHANNEL_FCC = 902750; // Unit: Khz 902.75Mhz
		public const int BANDPASS_FCC = 500; // Unit: Khz
		public const int BANDWIDTH_FCC = 500; // Unit: Khz
		// ETSI
		public const int CHANNEL_CNT_ETSI = 4; // 4 Channel for ETSI
		public const int FIRST_CHANNEL_ETSI = 865700; // Unit: Khz	
		public const int BANDWIDTH_ETSI = 600; // Unit: Khz
		// RUS
		public const int CHANNEL_CNT_RUS = 5; // 5 Channel for RUS
		public const int FIRST_CHANNEL_RUS = 866600; // Unit: Khz	
		public const int BANDWIDTH_RUS = 200; // Unit: Khz

		/// <summary>
		/// Equals the largest region's channel count (FCC), which sizes ChannelList.
		/// </summary>
		public const int CHANNEL_CNT_MAX = 50;

		public UHF_REGION Region { get; set; }
		public bool AutoHopping { get; set; }
		/// <summary>
		/// Holds channel indexes, not frequencies, so a byte is enough; only the first
		/// ChannelListCnt entries count.
		/// </summary>
		public byte[] ChannelList = new byte[CHANNEL_CNT_MAX]; // channle list, only pointer to channel array, so uchar 
		public int ChannelListCnt { get; set; }
	}
}

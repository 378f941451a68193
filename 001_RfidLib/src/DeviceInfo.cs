using System;

namespace RfidLib
{
	// device info
	/// <summary>
	/// Text values are for display; SN_B and MAC_B keep the raw bytes.
	/// </summary>
	public class DeviceInfo
	{
		public string VendorName { get; set; }
		public string ProductCode { get; set; }
		public string Version { get; set; }
		public string SN { get; set; }

		public string MAC { get; set; }
		public int Port { get; set; }
		public string IPAddr { get; set; } // Internet Protocol Address
		public string Mask { get; set; } // SubNet Mask
		public string GateWay { get; set; }

		public byte DeviceId { get; set; }
		public int Baudrate { get; set; } // Device Serial Port Baudrate

		/// <summary>
		/// Serial number and MAC in raw form, 12 and 6 bytes.
		/// </summary>
		public byte[] SN_B = new byte[12];
		public byte[] MAC_B = new byte[6];
	}
}

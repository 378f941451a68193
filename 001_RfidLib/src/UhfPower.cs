/*
 * Holds read and write power gains, with defaults of 12 and 18.
 */
namespace RfidLib
{
	public class UhfPower
	{
		public const int DEFAULT_POWER_R = 12;
		public const int DEFAULT_POWER_W = 18;

		public ushort power_r { get; set; } // read gain
		public ushort power_w { get; set; } // write gain
	}
}

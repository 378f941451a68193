namespace RfidLib
{
	//UHF filter
	/// <summary>
	/// RepeatTime and RssiThreshold filter repeated and weak tag reads.
	/// </summary>
	public class UHFFilter
	{
		public ushort RepeatTime { get; set; }
		public byte RssiThreshold { get; set; }
	}
}

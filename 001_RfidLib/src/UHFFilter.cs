namespace RfidLib
{
	//UHF filter
	public class UHFFilter
	{
		/// <summary>
		/// RepeatTime and RssiThreshold filter repeated and weak tag reads.
		/// </summary>
		public ushort RepeatTime { get; set; }
		public byte RssiThreshold { get; set; }
	}
}

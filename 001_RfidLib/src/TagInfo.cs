namespace RfidLib
{
	// EMV Tag Info
	public class TagInfo
	{
		/// <summary>
		/// UID as hex text with raw bytes beside it in UidByt.
		/// </summary>
		public string UidStr { get; set; }					// UID string, max len 13 + 1(0)
		public int UserMemSize { get; set; }				// user memory size

		public byte[] UidByt = new byte[8];
	}
}

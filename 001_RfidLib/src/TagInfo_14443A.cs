namespace RfidLib
{
	// EMV HELPER
	public class TagInfo_14443A
	{
		// read from tag
		public string UidStr { get; set; }					// UID string, max length = 7 byte * 2(byte to hex string) = 14
		/// <summary>
		/// SAK byte as read from the tag.
		/// </summary>
		public byte SAK { get; set; }						// SAK

		// EMV level use
		public byte[] UidByt = null;
	}
}

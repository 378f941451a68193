using System;

namespace RfidLib
{
	// Work Mode Config
	public class WorkModeCfg
	{
		public DataEndianEnum DataEndian { get; set; }				// data endian
		public WorkModeEnum Mode { get; set; }						// work mode
		/// <summary>
		/// 0 disables caching; other values are milliseconds.
		/// </summary>
		public UInt16 CacheTime { get; set; }						// cache time, 0 disable, 1-65535ms
		public BankEnum Bank { get; set; }							// bank memory to read, RSVD/TID/EPC/User
		public UInt16 ReadAddress { get; set; }						// read addr
		public UInt16 ReadCount { get; set; }						// read count
		/// <summary>
		/// Whether read and write results are read back to verify them.
		/// </summary>
		public Boolean ReadCheck { get; set; }						// read back write
		public Boolean WriteCheck { get; set; }						// read back write
	}
}

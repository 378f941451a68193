/*
 * Holds the protocol stack version plus a station ID and station name.
 */
using System;

namespace RfidLib
{
	public class ProtocolStackInfo
	{
		public const int PNS_NAME_LEN_MAX = 128;

		public string StackVer { get; set; }

		public UInt16 EcsStationID { get; set; }
		public string PnsStationName { get; set; }
	}
}

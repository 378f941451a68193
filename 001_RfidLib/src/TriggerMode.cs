using System;

namespace RfidLib
{
	public class TriggerMode
	{
		/// <summary>
		/// Trigger input setting, Gpi selects the input.
		/// </summary>
		public Boolean Enable {get; set;}
		public int Gpi { get; set; }
	}
}

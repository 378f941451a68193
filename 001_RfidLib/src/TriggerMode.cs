/*
 * Holds whether a GPI input trigger is enabled and which input.
 */
using System;

namespace RfidLib
{
	public class TriggerMode
	{
		public Boolean Enable {get; set;}
		public int Gpi { get; set; }
	}
}

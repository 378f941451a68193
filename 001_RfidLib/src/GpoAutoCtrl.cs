namespace RfidLib
{
	// gpo auto ctrl
	/// <summary>
	/// Settings for driving a GPO automatically, with a timeout.
	/// </summary>
	public class GpoAutoCtrl
	{
		public bool Enable { get; set; }
		public int Gpo { get; set; }
		public int Timeout { get; set; }
	}
}

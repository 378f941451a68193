namespace RfidLib
{
	// gpo auto ctrl
	public class GpoAutoCtrl
	{
		/// <summary>
		/// Settings for driving a GPO automatically, with a timeout.
		/// </summary>
		public bool Enable { get; set; }
		public int Gpo { get; set; }
		public int Timeout { get; set; }
	}
}

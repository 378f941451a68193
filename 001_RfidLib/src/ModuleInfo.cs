/*
 * Holds a module's version and serial number strings for display.
 */
namespace RfidLib
{
	// module info
	public class ModuleInfo
	{
		public const int MODULE_SN_LEN = 16;

		public string ModuleVer { get; set; }
		public string ModuleSn { get; set; }
	}
}

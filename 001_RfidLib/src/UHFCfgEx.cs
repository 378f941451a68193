/*
 * Adds four antenna flags and three power slots, initially null, to UHFCfg.
 */
namespace RfidLib
{
	public class UHFCfgEx
	{
		public UHFCfg BaseCfg = new UHFCfg();

		public bool[] AntEnable = new bool[4];
		public UhfPower[] powerEx = new UhfPower[3];
	}
}

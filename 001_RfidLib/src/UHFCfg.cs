namespace RfidLib
{
	// UHF 
	/// <summary>
	/// Groups the UHF settings; every part is created up front so it is never null.
	/// </summary>
	public class UHFCfg
	{
		public UhfPower power = new UhfPower();
		public UhfFreq freq = new UhfFreq();
		public UHFBaseBand BaseBand = new UHFBaseBand();
		public UHFFilter filter = new UHFFilter();
	}
}

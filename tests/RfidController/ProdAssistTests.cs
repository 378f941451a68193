/*
 * Maps firmware version strings to product types through their first five characters. Strings
 * shorter than five characters, null, and unknown prefixes all give TYP_MAX.
 */
using RfidController;
using Xunit;

namespace Tests.RfidController
{
    public class ProdAssistTests
    {
        // The lists come from the appSettings HF_VER, UHF_VER, P4_VER, P2_VER (five-character prefixes).
        [Theory]
        [InlineData("20.00.01.00", "RFID_HF")]
        [InlineData("88.00.01.00", "RFID_UHF")]
        [InlineData("40.00.01.00", "CM_P4")]
        [InlineData("42.00.03.00", "CM_P2")]
        [InlineData("99.00.01.00", "TYP_MAX")]
        [InlineData("40.0", "TYP_MAX")]
        [InlineData(null, "TYP_MAX")]
        public void ProductTypeComesFromTheVersionPrefix(string version, string type)
        {
            Assert.Equal(type, ProdAssist.GetProdType(version).ToString());
        }
    }
}

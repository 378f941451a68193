/*
 * Checks that Config returns a setting's value, null for a key it lacks, and the expected SQL
 * connection string and server address.
 */
using Common;
using Xunit;

namespace Tests.Common
{
    // The settings come from tests/App.config, which the build copies to Tests.dll.config.
    public class ConfigTests
    {
        [Fact]
        public void SettingsAndConnectionStringsComeFromTheAssemblysConfig()
        {
            Assert.Equal("from Tests.dll.config", Config.GetCfgStr("TestSetting"));
            // A missing key gives null rather than an exception.
            Assert.Null(Config.GetCfgStr("NoSuchKey"));
            Assert.Equal("Data Source=localhost;Initial Catalog=Rfid;Integrated Security=True", Config.SqlConnectStr);
            Assert.Equal("127.0.0.1", Config.SqlIp);
        }
    }
}

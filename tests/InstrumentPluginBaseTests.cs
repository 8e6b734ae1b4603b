/*
 * Checks how an instrument plug-in reads its install state and version from the devices registry
 * key: the first of its names that has a Version value decides, and a key with only a Description
 * does not count as installed.
 */
using Brimerel.Agent.InstrumentPlugin.Agilent;
using Brimerel.Agent.InstrumentPlugin.LCDevices;
using Xunit;

namespace Brimerel.Agent.InstrumentPlugin.Tests
{
    public class InstrumentPluginBaseTests : AgentTest
    {
        [Fact]
        public void FirstFoundationNameWithAVersionGivesVersionAndSystemInfo()
        {
            // Both keys carry a Version, and the expected B.07 shows that the bin pump name is
            // checked before the TCC name.
            SetValue(Devices + "Agilent1290 G4220 Bin Pump", "Version", "B.07");
            SetValue(Devices + "Agilent1290 G1316 TCC", "Version", "T.02");
            var plugin = new Agilent1290_G4226_HipAlsPlugin();

            Assert.True(plugin.IsInstalled);
            Assert.Equal("B.07", plugin.InstrumentVersion);
            // Called without a name, the system info is expected to carry the same version as
            // InstrumentVersion.
            Assert.Equal("B.07", plugin.RequestInstrumentSystemInfo().DriverVersion);
        }

        [Fact]
        public void NotInstalledWithoutAVersion()
        {
            // A Description is set but no Version.
            SetValue(Devices + "Proxeon_EASY-nLC", "Description", "EASY-nLC 1200");

            Assert.False(new ProxeonEasyNlcPlugin().IsInstalled);
        }
    }
}

/*
 * Checks that the registry gives exactly five plug-in types in a fixed order. The class does not
 * derive from AgentTest, so it runs without the emptied registry and work folder.
 */
using System.Linq;
using Brimerel.Agent.InstrumentPlugin.Agilent;
using Brimerel.Agent.InstrumentPlugin.Exactive;
using Brimerel.Agent.InstrumentPlugin.Kalia;
using Brimerel.Agent.InstrumentPlugin.LCDevices;
using Brimerel.Agent.InstrumentPlugin.SimulationMS;
using Brimerel.Agent.InstrumentPlugin.Util;
using Xunit;

namespace Brimerel.Agent.InstrumentPlugin.Tests
{
    public class PluginRegistryTests
    {
        [Fact]
        public void GivesTheFiveRegisteredPlugins()
        {
            var types = PluginRegistry.GetAllRegisteredPlugins().Select(p => p.GetType());

            // Assert.Equal compares the two sequences element by element, so adding, dropping or
            // reordering a registration fails this test.
            Assert.Equal(new[] { typeof(QExactivePlugin), typeof(Kalia_Tsq8000Plugin), typeof(MSSimulatorPlugin), typeof(Agilent1290_G4226_HipAlsPlugin), typeof(ProxeonEasyNlcPlugin) }, types);
        }
    }
}

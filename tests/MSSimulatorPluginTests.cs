/*
 * Tests the MS simulator plug-in. The driver version is the second space-separated word of the
 * installed Description, and firmware is "n/a". The tune date is the current UTC time, and
 * shutdown raises a notification.
 */
using System;
using Brimerel.Agent.InstrumentPlugin.SimulationMS;
using Xunit;

namespace Brimerel.Agent.InstrumentPlugin.Tests
{
    public class MSSimulatorPluginTests : AgentTest
    {
        [Fact]
        public void VersionIsTheSecondWordOfTheInstalledDescription()
        {
            // "SimulationMS 2.4.1" splits into "SimulationMS" and "2.4.1", and the second word is
            // the one expected.
            SetValue(@"SOFTWARE\Wow6432Node\Daltelix\XCalibur\Installed Version Info\SimulationMS\Main", "Description", "SimulationMS 2.4.1");

            var info = new MSSimulatorPlugin().RequestInstrumentSystemInfo("SimulationMS");

            Assert.Equal("2.4.1", info.DriverVersion);
            Assert.Equal("n/a", info.FirmwareVersion);
        }

        [Fact]
        public void TunedNow()
        {
            var before = DateTime.UtcNow;

            // The date must fall between the moment taken before the call and the assertion, so it
            // is taken when GetTuneInfo runs.
            Assert.InRange(new MSSimulatorPlugin().GetTuneInfo().LastTuneDate.Value, before, DateTime.UtcNow);
        }

        [Fact]
        public void ShutdownIsNotified()
        {
            var plugin = new MSSimulatorPlugin();
            plugin.Startup(Services);

            plugin.Shutdown();

            WaitForNotification("MS Simulator plugin shutdown");
        }
    }
}

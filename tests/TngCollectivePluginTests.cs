/*
 * Tests the TNG plug-in's system info. With registry version 3.1.0 and after Startup, the model
 * and serial come from the heartbeat. With 3.0.9 and no Startup, it returns null and sends a
 * notification.
 */
using Brimerel.Agent.Host;
using Brimerel.Agent.InstrumentPlugin.Tng;
using Xunit;

namespace Brimerel.Agent.InstrumentPlugin.Tests
{
    public class TngCollectivePluginTests : AgentTest
    {
        /// <summary>
        /// The factory returns null for every device type, so only the heartbeat supplies the model
        /// and serial.
        /// </summary>
        private readonly TNG_CollectivePlugin _plugin = new TNG_CollectivePlugin(deviceType => null, new TngHeartBeat("Orbitrap Exploris 480", "EX-10001"));

        [Fact]
        public void FromVersion310TheHeartBeatGivesModelAndSerial()
        {
            SetValue(Devices + "TNG-Calcium", "Version", "3.1.0");
            _plugin.Startup(Services);

            var info = _plugin.RequestInstrumentSystemInfo("TNG-Calcium");

            Assert.Equal("Orbitrap Exploris 480", info.ModelName);
            Assert.Equal("EX-10001", info.SerialNumber);
            _plugin.Shutdown();
        }

        [Fact]
        public void OlderAndNotStartedWarnsAndGivesNothing()
        {
            // Below 3.1.0, and Startup is never called in this test.
            SetValue(Devices + "TNG-Calcium", "Version", "3.0.9");

            Assert.Null(_plugin.RequestInstrumentSystemInfo("TNG-Calcium"));
            WaitForNotification("_fusionMonitor is null, unable to report instrument metadata");
        }
    }
}

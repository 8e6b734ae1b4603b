/*
 * Plugin for a simulated instrument that delegates system info to MSSimulatorLogic, reports the
 * current UTC time as its last tune date and only sends a notification on shutdown. IsInstalled
 * and InstrumentVersion still use the base lookup of the Version value under its single name's
 * devices key. That is a different key from the one MSSimulatorLogic reads.
 */
using Brimerel.Agent.InstrumentPlugin.Util;
using Brimerel.Agent.PluginInterface;
using Brimerel.Agent.PluginInterface.Model;

namespace Brimerel.Agent.InstrumentPlugin.SimulationMS
{
    [IInstrumentPluginAttribute("SimulationMS")]
    public class MSSimulatorPlugin : InstrumentPluginBase, IInstrumentPlugin
    {
        private readonly MSSimulatorLogic _msSimulatorLogic = new MSSimulatorLogic();

        private string MSSimulatorEventSource = "MS Simulator";

        public MSSimulatorPlugin()
        {
            PluginBaseName.Add(new InstrumentPluginName() {FoundationInstrumentName = "SimulationMS", DisplayName = "MS Simulator"});
        }

        public override void Shutdown()
        {
            // _pluginServices is set only by Startup, so a shutdown before startup sends nothing.
            _pluginServices?.PluginNotifier.RaiseNotify(MSSimulatorEventSource, "MS Simulator plugin shutdown", null);
        }

        /// <summary>
        /// The requested name is ignored.
        /// </summary>
        public override InstrumentSystemInfo RequestInstrumentSystemInfo(string foundationName =null)
        {
            return _msSimulatorLogic.GetSimulationMSMetadata();
        }

        public override TuneInfo GetTuneInfo()
        {
            return new TuneInfo()
            {
                LastTuneDate = System.DateTime.UtcNow,
            };
        }
    }
}

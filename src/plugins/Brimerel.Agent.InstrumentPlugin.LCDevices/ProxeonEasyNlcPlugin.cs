/*
 * Plugin for a single instrument name that adds nothing to the base class. Its installed check and
 * version read the Version value under that name's devices key, and every other member keeps the
 * base default.
 */
using Brimerel.Agent.InstrumentPlugin.Util;
using Brimerel.Agent.PluginInterface;
using Brimerel.Agent.PluginInterface.Model;

namespace Brimerel.Agent.InstrumentPlugin.LCDevices
{
    [IInstrumentPluginAttribute("Proxeon_EASY-nLC")]
    public class ProxeonEasyNlcPlugin : InstrumentPluginBase, IInstrumentPlugin
    {
        public ProxeonEasyNlcPlugin()
        {
            PluginBaseName.Add(new InstrumentPluginName(){FoundationInstrumentName = "Proxeon_EASY-nLC", DisplayName= "Proxeon_EASY-nLC"});
        }
    }
}

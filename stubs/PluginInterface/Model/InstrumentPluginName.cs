// Stands in for the Brimerel Agent host's plug-in contract.
namespace Brimerel.Agent.PluginInterface.Model
{
    public class InstrumentPluginName
    {
        public string FoundationInstrumentName { get; set; }

        public string DisplayName { get; set; }
    }
}

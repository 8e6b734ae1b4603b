// Stands in for the Brimerel Agent host's plug-in contract.
namespace Brimerel.Agent.PluginInterface
{
    public class LayeredAppVersion
    {
        public string Version { get; set; }

        public string AppDetail { get; set; }
    }
}

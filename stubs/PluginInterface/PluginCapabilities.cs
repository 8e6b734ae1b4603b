// Stands in for the Brimerel Agent host's plug-in contract.
namespace Brimerel.Agent.PluginInterface
{
    public enum PluginCapabilities
    {
        None
    }
}

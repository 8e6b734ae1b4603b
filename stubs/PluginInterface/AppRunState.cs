// Stands in for the Brimerel Agent host's plug-in contract.
namespace Brimerel.Agent.PluginInterface
{
    public class AppRunState
    {
        public bool IsRunning { get; set; }

        public string Message { get; set; }
    }
}

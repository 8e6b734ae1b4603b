// Stands in for the Brimerel Agent host's plug-in contract.
namespace Brimerel.Agent.PluginInterface
{
    public interface ILayerdAppPlugin
    {
        string DisplayName { get; }

        bool IsInstalled();

        LayeredAppVersion GetAppVersion();

        AppRunState IsRunning();

        string GetProcessingStatus();
    }
}

// Stands in for the Brimerel Agent host's plug-in contract.
namespace Brimerel.Agent.PluginInterface
{
    public interface IPluginServices
    {
        PluginProgressNotifier PluginNotifier { get; }

        T LoadConfig<T>() where T : new();

        void SaveConfig<T>(T config);
    }
}

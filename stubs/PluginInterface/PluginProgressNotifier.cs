// Stands in for the Brimerel Agent host's plug-in contract: hands every notification to whoever listens.
using System;

namespace Brimerel.Agent.PluginInterface
{
    public class PluginProgressNotifier
    {
        public static PluginProgressNotifier Instance { get; } = new PluginProgressNotifier();

        public event Action<string, string, Exception, string, string> Notify;

        public void RaiseNotify(string eventSource, string message, Exception exception = null, string filePath = null, string fileAction = null)
        {
            Notify?.Invoke(eventSource, message, exception, filePath, fileAction);
        }
    }
}

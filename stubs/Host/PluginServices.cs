// Stands in for the Brimerel Agent host's plug-in services: the shared notifier, and each config type as an XML file in one folder, read and written one at a time.
using System.IO;
using System.Xml.Serialization;
using Brimerel.Agent.PluginInterface;

namespace Brimerel.Agent.Host
{
    public class PluginServices : IPluginServices
    {
        private readonly string _configFolder;
        private readonly object _configLock = new object();

        public PluginServices(string configFolder)
        {
            _configFolder = configFolder;
        }

        public PluginProgressNotifier PluginNotifier => PluginProgressNotifier.Instance;

        public T LoadConfig<T>() where T : new()
        {
            var path = ConfigPath<T>();
            lock (_configLock)
            {
                if (!File.Exists(path))
                {
                    return new T();
                }

                using (var stream = File.OpenRead(path))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
            }
        }

        public void SaveConfig<T>(T config)
        {
            Directory.CreateDirectory(_configFolder);
            lock (_configLock)
            {
                using (var stream = File.Create(ConfigPath<T>()))
                {
                    new XmlSerializer(typeof(T)).Serialize(stream, config);
                }
            }
        }

        private string ConfigPath<T>()
        {
            return Path.Combine(_configFolder, typeof(T).Name + ".xml");
        }
    }
}

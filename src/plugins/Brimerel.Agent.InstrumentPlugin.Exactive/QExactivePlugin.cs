/*
 * Plugin for two instrument names that gets its installed check and version from the base class
 * and also starts a QExactiveWatcher on startup. It replaces the base system-info lookup with a
 * scan of every subkey under the devices registry key. Values are taken from each subkey whose
 * path contains the requested name. Shutdown only stops the watcher.
 */
using Microsoft.Win32;
using Brimerel.Agent.InstrumentPlugin.Util;
using Brimerel.Agent.PluginInterface;
using Brimerel.Agent.PluginInterface.Model;

namespace Brimerel.Agent.InstrumentPlugin.Exactive
{
    [IInstrumentPluginAttribute("Q-Exactive", "Brimerel Exactive")]
    public class QExactivePlugin : InstrumentPluginBase, IInstrumentPlugin
    {
        private QExactiveWatcher _qExactiveWatcher;

        public QExactivePlugin()
        {
            PluginBaseName.Add(new InstrumentPluginName() {FoundationInstrumentName = "Q-Exactive", DisplayName = "Q-Exactive"});
            PluginBaseName.Add(new InstrumentPluginName() {FoundationInstrumentName = "Brimerel Exactive", DisplayName = "Exactive"});
            _buildNumberRegistryKeyValueName = "Version";
        }

        public override void Startup(IPluginServices services)
        {
            // Services are stored in the base first; every call then creates and starts a new
            // watcher.
            base.Startup(services);
            _qExactiveWatcher = new QExactiveWatcher();
            _qExactiveWatcher.StartWatch(services);
        }

        public override void Shutdown()
        {
            // The null-conditional call makes Shutdown before Startup do nothing.
            _qExactiveWatcher?.StopWatching();
        }

        /// <summary>
        /// Fields stay null when the devices key is missing or no subkey matches; Description is
        /// read null-tolerantly, Version is not.
        /// </summary>
        public override InstrumentSystemInfo RequestInstrumentSystemInfo(string foundationName)
        {
            var res = new InstrumentSystemInfo();
            using (var devicesKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Daltelix\XCalibur\Devices"))
            {
                if (devicesKey != null)
                {
                    var subKeyNames = devicesKey.GetSubKeyNames();
                    foreach (var subKeyName in subKeyNames)
                    {
                        using (var subKey = devicesKey.OpenSubKey(subKeyName))
                        {
                            // Substring match on the full key path, ignoring case. If several
                            // subkeys match, the last one in enumeration order sets the result;
                            // for example, a short name contained in two subkey names matches
                            // both.
                            if (subKey.Name.IndexOf(foundationName, System.StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                res.Description = subKey?.GetValue("Description")?.ToString();
                                res.DriverVersion = subKey.GetValue("Version").ToString();
                            }
                        }
                    }
                }
            }

            return res;
        }
    }
}

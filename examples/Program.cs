/*
 * A console host that starts every registered instrument plug-in, plus a TNG plug-in whose
 * heartbeat reports the model name and serial number given on the command line. For each plug-in
 * it prints the install state, the version, the system info for each instrument name and the last
 * tune. It then prints the layered application's install, version and running state. It waits for
 * Enter before shutting the instrument plug-ins down. Config files are kept in a "config" folder
 * under the working directory.
 */
using System;
using System.IO;
using System.Linq;
using Brimerel.Agent.Host;
using Brimerel.Agent.InstrumentPlugin.ApplicationPlugins.TraceFinder;
using Brimerel.Agent.InstrumentPlugin.Tng;
using Brimerel.Agent.InstrumentPlugin.Util;
using Brimerel.Agent.PluginInterface;

namespace Brimerel.Agent.Examples
{
    public class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: mono ExampleHost.exe <TNG model name> <TNG serial number>");
                return;
            }

            // The subscription is made before any Startup call, so messages raised while the
            // plug-ins start are printed too; the error text is added only when an exception comes
            // with the message.
            PluginProgressNotifier.Instance.Notify += (eventSource, message, exception, filePath, fileAction) =>
                Console.WriteLine("[{0}] {1}{2}", eventSource, message, exception == null ? "" : " (error: " + exception.Message + ")");

            var services = new PluginServices(Path.GetFullPath("config"));
            var plugins = PluginRegistry.GetAllRegisteredPlugins();
            // The factory returns null for every device type, so only the heartbeat supplies
            // device data, with args[0] as the model and args[1] as the serial.
            plugins.Add(new TNG_CollectivePlugin(deviceType => null, new TngHeartBeat(args[0], args[1])));
            foreach (var plugin in plugins)
            {
                plugin.Startup(services);
                Console.WriteLine("{0}: installed {1}, version {2}", string.Join(", ", plugin.PluginBaseName.Select(n => n.DisplayName)), plugin.IsInstalled, plugin.InstrumentVersion);
                foreach (var name in plugin.PluginBaseName)
                {
                    var info = plugin.RequestInstrumentSystemInfo(name.FoundationInstrumentName);
                    // The null-conditional reads print empty fields when a plug-in returns no info
                    // for a name, instead of throwing.
                    Console.WriteLine("  {0}: driver {1}, firmware {2}, serial {3}, model {4}, description {5}", name.FoundationInstrumentName, info?.DriverVersion, info?.FirmwareVersion, info?.SerialNumber, info?.ModelName, info?.Description);
                }

                var tune = plugin.GetTuneInfo();
                Console.WriteLine("  last tune {0} {1}", tune?.LastTuneDate, tune?.Message);
            }

            var traceFinder = new TraceFinderPlugin();
            var appVersion = traceFinder.GetAppVersion();
            Console.WriteLine("{0}: installed {1}, version {2}, details {3}, running {4}", traceFinder.DisplayName, traceFinder.IsInstalled(), appVersion.Version, appVersion.AppDetail, traceFinder.IsRunning().IsRunning);

            Console.WriteLine("Watching; press Enter to shut down.");
            // The started plug-ins keep watching in the background until a line is read here.
            Console.ReadLine();
            // Only the instrument plug-ins are shut down; the layered-application interface has no
            // Startup or Shutdown.
            plugins.ForEach(p => p.Shutdown());
        }
    }
}

/*
 * Tests the Q Exactive plug-in. System info comes only from the device key named in the call. Once
 * started, the plug-in watches the Exactive log folder and picks a parser by file extension. It
 * saves the default parser config at startup and is expected to use later saved edits. A file that
 * failed to parse is parsed again when it is rewritten, and a missing folder is reported.
 */
using System.IO;
using Brimerel.Agent.InstrumentPlugin.Exactive;
using Brimerel.Agent.InstrumentPlugin.Utility;
using Xunit;

namespace Brimerel.Agent.InstrumentPlugin.Tests
{
    public class QExactivePluginTests : AgentTest
    {
        private const string LogFolder = @"C:\Xcalibur\System\Exactive\log";
        /// <summary>
        /// A tab-delimited header and one row, with 4e-9 in the fourth column, Vacuum.
        /// </summary>
        private const string VacuumLog = "Time\tA\tB\tVacuum\n1\t2\t3\t4e-9\n";

        [Fact]
        public void SystemInfoComesFromTheMatchingDeviceKey()
        {
            SetValue(Devices + "Q-Exactive", "Version", "2.11");
            SetValue(Devices + "Q-Exactive", "Description", "Q Exactive Orbitrap");
            // The TSQ8 key also carries a Version, so the assertions show that nothing is taken
            // from a key other than Q-Exactive.
            SetValue(Devices + "TSQ8", "Version", "3.1");

            var info = new QExactivePlugin().RequestInstrumentSystemInfo("Q-Exactive");

            Assert.Equal("2.11", info.DriverVersion);
            Assert.Equal("Q Exactive Orbitrap", info.Description);
        }

        [Fact]
        public void StartedPluginParsesLogFilesWithTheDefaultParsersSavedOnce()
        {
            Directory.CreateDirectory(LogFolder);
            var plugin = new QExactivePlugin();
            plugin.Startup(Services);

            WaitForNotification("Sending metricType 'vacuum1HVmbar' to Endurance API. 2 of 2", LogFolder, "vacuum.log", VacuumLog);
            var config = Services.LoadConfig<FileWatcherConfig>();
            // The defaults saved at startup are three parsers, for .log, .csv and .txt in that
            // order.
            Assert.Equal(new[] { ".log", ".csv", ".txt" }, config.Parsers.ConvertAll(p => p.FileExtension));

            // The .log parser's metric type is changed and saved, and the next .log file is
            // expected to be reported under the new name.
            config.Parsers[0].DelimitedConfig.MetricType = "vacuumFromConfig";
            Services.SaveConfig(config);
            WaitForNotification("Sending metricType 'vacuumFromConfig'", LogFolder, "again.log", VacuumLog);
            plugin.Shutdown();
        }

        [Fact]
        public void WatcherParsesEachFileByItsExtension()
        {
            Directory.CreateDirectory(LogFolder);
            var plugin = new QExactivePlugin();
            plugin.Startup(Services);

            // The .csv lines are separated by semicolons, with the event type "MC" in the third
            // column.
            WaitForNotification("Sending eventType 'MC' to Endurance API. 2 of 2", LogFolder, "events.csv", "Date-Time;UTC Time;Event Type;Message\n08.03.2022-06:34:57.931;08.03.2022-05:34:57.931;MC;Mass calibration successfully completed.\n");
            // The .txt line holds a bracketed stamp and then "name with value: n".
            WaitForNotification("Sending metrictype '(3) CentrifugationSpeed'", LogFolder, "CURRENT.txt", "[202203-09_09] (3) CentrifugationSpeed with value: 5895\n");
            // No parser exists for .xml, so the reason "Parser not found" is expected.
            WaitForNotification("reason:Parser not found", LogFolder, "other.xml", "<log/>\n");
            plugin.Shutdown();
        }

        [Fact]
        public void FileThatFailedToParseIsParsedWhenWrittenAgain()
        {
            Directory.CreateDirectory(LogFolder);
            var plugin = new QExactivePlugin();
            plugin.Startup(Services);
            WaitForNotification("Finished parsing log file", LogFolder, "vacuum.log", VacuumLog);

            var growingLog = Path.Combine(LogFolder, "growing.log");
            // The content stops partway through the row, so the row has fewer fields than the
            // header, and the index error is expected.
            File.WriteAllText(growingLog, "Time\tA\tB\tVacuum\n1\t2");
            WaitForNotification("Index was outside the bounds of the array");
            // The same file name, now written with the whole log, must be parsed although it
            // failed before.
            File.WriteAllText(growingLog, VacuumLog);
            WaitForNotification("Finished parsing log file growing.log");
            plugin.Shutdown();
        }

        [Fact]
        public void MissingLogFolderIsReported()
        {
            // No log folder is created in this test.
            var plugin = new QExactivePlugin();
            plugin.Startup(Services);

            WaitForNotification(@"Watch directory C:\Xcalibur\System\Exactive\log not found, unable to monitor events.");
            plugin.Shutdown();
        }
    }
}

/*
 * Starts the TSQ tune watcher and the LC-device watcher on their folders and writes a file into
 * each folder until the expected notification arrives.
 */
using System.IO;
using Brimerel.Agent.InstrumentPlugin.Kalia;
using Brimerel.Agent.InstrumentPlugin.LCDevices;
using Xunit;

namespace Brimerel.Agent.InstrumentPlugin.Tests
{
    public class ObsoleteWatcherTests : AgentTest
    {
        [Fact]
        public void TsqWatcherReportsAFileNameWithoutADate()
        {
            const string folder = @"C:\Xcalibur\System\TsqTuneDir";
            Directory.CreateDirectory(folder);
            var watcher = new TsqWatcher();
            watcher.StartWatch(Services);

            // The file name "tune.txt" holds no date, so the watcher is expected to report that it
            // cannot report the calibration.
            WaitForNotification("Unable to Report TSQ Calibration, date not found in file name", folder, "tune.txt", "tuned\n");
            // The watcher is stopped so it does not outlive the test.
            watcher.StopWatching();
        }

        [Fact]
        public void LcDeviceWatcherReportsTheMixtureMetric()
        {
            const string folder = @"C:\Xcalibur\System\LcDevices";
            Directory.CreateDirectory(folder);
            var watcher = new LCDeviceWatcher();
            watcher.StartWatch(Services);

            // The tab-delimited content has a header and one row, with 0.5 in the Mixture column.
            WaitForNotification("Sending metricType 'mixture' to Endurance API. 2 of 2", folder, "mixture.txt", "Time\tPump\tMixture\n1\t2\t0.5\n");
            watcher.StopWatching();
        }
    }
}

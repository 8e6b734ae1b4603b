/*
 * Tests the TSQ8 plug-in. Its version and driver version come from BuildNumber rather than
 * Version, and its serial is InstId with an "InstID:" prefix. Its tune date is parsed from the
 * newest AutoTune file name, and when only an ISQ is installed the date is read from the ISQ tune
 * folder instead.
 */
using System;
using System.IO;
using Brimerel.Agent.InstrumentPlugin.Kalia;
using Xunit;

namespace Brimerel.Agent.InstrumentPlugin.Tests
{
    public class KaliaTsq8000PluginTests : AgentTest
    {
        private const string TuneFolder = @"C:\Users\Public\Documents\BrimerelTSQ8\TuneResults";

        [Fact]
        public void VersionIsTheBuildNumberAndSerialTheInstId()
        {
            // Version is set next to BuildNumber, so the expected 3.1.279 shows that BuildNumber
            // takes precedence.
            SetValue(Devices + "TSQ8", "Version", "1.0");
            SetValue(Devices + "TSQ8", "BuildNumber", "3.1.279");
            SetValue(Devices + "TSQ8", "InstId", "80001");
            var plugin = new Kalia_Tsq8000Plugin();

            var info = plugin.RequestInstrumentSystemInfo("TSQ8");

            Assert.Equal("3.1.279", plugin.InstrumentVersion);
            Assert.Equal("3.1.279", info.DriverVersion);
            Assert.Equal("InstID:80001", info.SerialNumber);

            // The ISQ key holds only InstId, and the serial is still built from it with the same
            // prefix.
            SetValue(Devices + "ISQ", "InstId", "70007");
            Assert.Equal("InstID:70007", plugin.RequestInstrumentSystemInfo("ISQ").SerialNumber);
        }

        [Fact]
        public void TuneDateComesFromTheNewestAutoTuneFileName()
        {
            var plugin = new Kalia_Tsq8000Plugin();
            // No tune folder exists yet, so the message is expected to end with the folder path
            // and " not found".
            Assert.EndsWith(TuneFolder + " not found", plugin.GetTuneInfo().Message);

            Directory.CreateDirectory(TuneFolder);
            // The Manual file further down has the latest date but is expected to be skipped; of
            // the two AutoTune names, 2026-12-01-08-30-00 is the newer and gives 1 Dec 2026
            // 08:30:00.
            File.WriteAllText(Path.Combine(TuneFolder, "AutoTune_EI_2025-06-30-23-59-59.tsq8tuneres"), "");
            File.WriteAllText(Path.Combine(TuneFolder, "AutoTune_EI_2026-12-01-08-30-00.tsq8tuneres"), "");
            File.WriteAllText(Path.Combine(TuneFolder, "Manual_2027-01-01-00-00-00.tsq8tuneres"), "");
            Assert.Equal(new DateTime(2026, 12, 1, 8, 30, 0), plugin.GetTuneInfo().LastTuneDate);

            // After an AutoTune file whose name holds no date is added, the expected result is a
            // message naming that file instead of a date.
            File.WriteAllText(Path.Combine(TuneFolder, "AutoTune_EI_latest.tsq8tuneres"), "");
            Assert.Equal("Tune file found, but unable to parse tune date from file name. File name: AutoTune_EI_latest.tsq8tuneres", plugin.GetTuneInfo().Message);
        }

        [Fact]
        public void IsqTuneDateComesFromTheIsqFolderWhenOnlyAnIsqIsInstalled()
        {
            const string isqTuneFolder = @"C:\Users\Public\Documents\BrimerelISQ\TuneResults";
            // Only the ISQ key is set and there is no TSQ8 key, which is the "only an ISQ
            // installed" case.
            SetValue(Devices + "ISQ", "BuildNumber", "2.0.100");
            Directory.CreateDirectory(isqTuneFolder);
            File.WriteAllText(Path.Combine(isqTuneFolder, "AutoTune_EI_2026-11-02-10-00-00.isqtuneres"), "");

            Assert.Equal(new DateTime(2026, 11, 2, 10, 0, 0), new Kalia_Tsq8000Plugin().GetTuneInfo().LastTuneDate);
        }
    }
}

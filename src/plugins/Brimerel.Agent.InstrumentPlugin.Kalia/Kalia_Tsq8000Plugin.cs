/*
 * Plugin for two instrument names. It reads its driver version from the BuildNumber registry value
 * and its serial number from the InstId value. It also finds the latest auto-tune result file to
 * report a tune date. The tune lookup chooses one of two public-documents folders and file
 * extensions by probing the same two registry keys the version lookup uses. The date comes from a
 * stamp embedded in the file name, not from file timestamps.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Brimerel.Agent.InstrumentPlugin.Util;
using Brimerel.Agent.PluginInterface;
using Brimerel.Agent.PluginInterface.Model;

namespace Brimerel.Agent.InstrumentPlugin.Kalia
{
    [ExcludeFromCodeCoverage]
    [IInstrumentPluginAttribute("TSQ8", "ISQ")]
    public class Kalia_Tsq8000Plugin : InstrumentPluginBase, IInstrumentPlugin
    {
        public Kalia_Tsq8000Plugin()
        {
            PluginBaseName.Add(new InstrumentPluginName(){FoundationInstrumentName = "TSQ8", DisplayName = "TSQ 8000"});
            PluginBaseName.Add(new InstrumentPluginName(){FoundationInstrumentName = "ISQ", DisplayName = "ISQ"});

            // In Kalia, we need to use the BuildNumber property which is additional
            _buildNumberRegistryKeyValueName = "BuildNumber";
        }

        /// <summary>
        /// The driver version uses the base lookup. The serial number is read from the requested
        /// name's key, or from the first registered name's key when no name is given, and is
        /// prefixed with "InstID:". A blank or missing value leaves SerialNumber null.
        /// </summary>
        public override InstrumentSystemInfo RequestInstrumentSystemInfo(string foundationName = null)
        {
            var res = new InstrumentSystemInfo();

            res.FirmwareVersion = null;
            res.DriverVersion = GetDriverVersionFromRegistry();

            var serialNumber = RegHelper.GetRegKeyValue(@"SOFTWARE\Wow6432Node\Daltelix\XCalibur\Devices\" + (foundationName ?? PluginBaseName[0].FoundationInstrumentName), "InstId");
            if (!string.IsNullOrWhiteSpace(serialNumber))
            {
                res.SerialNumber = "InstID:" + serialNumber;
            }

            return res;
        }

        public override TuneInfo GetTuneInfo()
        {
            return GetLatestTuneDate();
        }

        /// <summary>
        /// Matches a four-digit year followed by two digits each for month, day, hour, minute and
        /// second, separated by '-'; splitting on '-' gives six numeric parts.
        /// </summary>
        private static readonly Regex _regex = new Regex(@"\d\d\d\d-\d\d-\d\d-\d\d-\d\d-\d\d");

        public TuneInfo GetLatestTuneDate()
        {
            if (PluginBaseName[0].FoundationInstrumentName != "TSQ8" && PluginBaseName[0].FoundationInstrumentName != "ISQ")
            {
                return null;
            }

            // the TSQ8's tunes unless only an ISQ is installed, as for the version
            var isTsq8 = RegHelper.GetRegKeyValue(@"SOFTWARE\Wow6432Node\Daltelix\XCalibur\Devices\TSQ8", BuildNumberRegistryKeyValueName) != null
                || RegHelper.GetRegKeyValue(@"SOFTWARE\Wow6432Node\Daltelix\XCalibur\Devices\ISQ", BuildNumberRegistryKeyValueName) == null;

            var res = new TuneInfo();

            // The first folder and extension are used when the first name's key has the value, or
            // when neither key has it; the second are used only when just the second name's key
            // has it.
            var tunePath = @"C:\Users\Public\Documents\" + (isTsq8 ? @"BrimerelTSQ8\TuneResults" : @"BrimerelISQ\TuneResults");
            var tuneFileExt = isTsq8 ? ".tsq8tuneres" : ".isqtuneres";

            var tuneDir = new DirectoryInfo(tunePath);
            if (!tuneDir.Exists)
            {
                res.Message = "tune directory " + tuneDir.FullName + " not found";
                return res;
            }

            // Takes the auto-tune file whose name sorts last; when no file matches, both
            // LastTuneDate and Message stay unset.
            var lastTune = tuneDir.GetFileSystemInfos("AutoTune_EI*" + tuneFileExt).OrderByDescending(m => m.Name).FirstOrDefault();

            if (lastTune != null)
            {
                var match = _regex.Match(lastTune.Name);

                if (match.Success)
                {
                    var tuneDateTime = match.Value.Split('-');

                    // Each part is all digits by the pattern, so int.Parse succeeds. An
                    // out-of-range part, such as month 13, makes the DateTime constructor throw,
                    // and nothing here catches it.
                    res.LastTuneDate = new DateTime(int.Parse(tuneDateTime[0]), int.Parse(tuneDateTime[1]), int.Parse(tuneDateTime[2]), int.Parse(tuneDateTime[3]), int.Parse(tuneDateTime[4]), int.Parse(tuneDateTime[5]));
                }
                else
                {
                    res.Message = "Tune file found, but unable to parse tune date from file name. File name: " + lastTune.Name;
                }
            }

            return res;
        }
    }
}

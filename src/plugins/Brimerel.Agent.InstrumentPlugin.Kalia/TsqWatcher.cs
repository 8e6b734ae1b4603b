/*
 * Watcher for a fixed tune directory that only checks whether each changed file's name contains a
 * year-month-day date and notifies when it does not. It returns success to the base in every case,
 * so each path is handled once per watcher instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.RegularExpressions;
using Brimerel.Agent.InstrumentPlugin.Utility;

namespace Brimerel.Agent.InstrumentPlugin.Kalia
{
    [ExcludeFromCodeCoverage]
    [System.Obsolete("TngDbMonitor shall no longer be used, as we have integrated with TNG APIs with min supported version as 3.1.0")]
    public class TsqWatcher : WatcherBase
    {
        private readonly Regex _regex = new Regex(@"\d\d\d\d-\d\d-\d\d");

        public override void StartWatch(Brimerel.Agent.PluginInterface.IPluginServices services)
        {
            // Both values must be set before base.StartWatch, which uses them right away for its
            // first notification and its directory check.
            EventSource = "TSQ";
            this.WatchDirectory = @"C:\Xcalibur\System\TsqTuneDir";
            base.StartWatch(services);
        }

        protected override string ParseFileAndUpload(string logFileFullPath)
        {
            var fileName = new FileInfo(logFileFullPath);
            var match = _regex.Match(fileName.Name);
            if (!match.Success)
            {
                // The notification is the only effect; null is still returned, so the file stays
                // marked as processed.
                _services.PluginNotifier.RaiseNotify(EventSource, "Unable to Report TSQ Calibration, date not found in file name " + fileName.Name, new Exception("Unable to Report TSQ Calibration"));
            }

            return null;
        }
    }
}

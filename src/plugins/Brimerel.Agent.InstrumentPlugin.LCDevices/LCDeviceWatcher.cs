/*
 * Watcher for a fixed device-log directory that parses each changed file with the parser
 * configured for its extension. When the stored configuration has no parser list, it creates a
 * default entry for tab-separated text files and saves it. Later loads then return that saved
 * list.
 */
using System.Diagnostics.CodeAnalysis;
using Brimerel.Agent.InstrumentPlugin.Utility;

namespace Brimerel.Agent.InstrumentPlugin.LCDevices
{
    [ExcludeFromCodeCoverage]
    [System.Obsolete("Usage of older LC Watcher.")]
    public class LCDeviceWatcher : WatcherBase
    {
        public override void StartWatch(Brimerel.Agent.PluginInterface.IPluginServices services)
        {
            this.WatchDirectory = "C:\\Xcalibur\\System\\LcDevices";
            this.EventSource = "LCDevice";
            base.StartWatch(services);
        }

        protected override string ParseFileAndUpload(string logFileFullPath)
        {
            // Null here means the read failed with an IOException; returning a reason releases the
            // file so the next change retries it.
            var lines = ParseFile(logFileFullPath);
            if (lines == null)
            {
                return "Log file is empty";
            }

            var config = _services.LoadConfig<FileWatcherConfig>();
            // Only a null list gets the defaults. An empty list is kept as it is, so no extension
            // matches and every file fails with the not-found reason.
            if (config.Parsers == null)
            {
                InitDefaultParsers(config);
                _services.SaveConfig(config);
            }

            var parser = config.GetParserByFileExtension(logFileFullPath);
            if (parser == null)
            {
                return "Parser not found for FileExtension";
            }

            if (parser.DelimitedConfig != null)
            {
                this.ParseDelimitedFile(lines, parser.DelimitedConfig);
                return null;
            }

            // Files matched by a special parser are accepted without parsing and stay marked as
            // processed.
            return null;
        }

        private void InitDefaultParsers(FileWatcherConfig config)
        {
            config.Parsers = new System.Collections.Generic.List<FileParserConfig>();
            // Default entry: .txt files, tab-separated, with the third column (index 2) read as
            // the value and labelled mixture.
            config.Parsers.Add(new FileParserConfig()
            {
                FileExtension = ".txt",
                DelimitedConfig = new DelimitedParserConfig()
                {
                    Delimeter = '\t',
                    MetricType = "mixture", 
                    MetricValueIndex = 2
                }
            });
        }
    }
}

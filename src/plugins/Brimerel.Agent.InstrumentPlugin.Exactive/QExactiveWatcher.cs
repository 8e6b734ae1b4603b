/*
 * Watches the Q Exactive log folder and turns log lines into progress notifications. StartWatch
 * sets the event source and folder before handing over to the base watcher. ParseFileAndUpload
 * reads a file, picks a parser by file extension from the stored config, and writes a default
 * parser list first when the config has none. It then sends the lines either to the base delimited
 * parser or to one of two named special parsers. A returned string says why a file was not
 * handled, and null means it was processed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Brimerel.Agent.InstrumentPlugin.Utility;
using Brimerel.Agent.PluginInterface;

namespace Brimerel.Agent.InstrumentPlugin.Exactive
{
    [ExcludeFromCodeCoverage]
    public class QExactiveWatcher : WatcherBase
    {
        public override void StartWatch(IPluginServices services)
        {
            // Both values are assigned before the base call, so they are in place when it runs.
            EventSource = "QE";
            WatchDirectory = @"C:\Xcalibur\System\Exactive\log";
            base.StartWatch(services);
        }

        protected override string ParseFileAndUpload(string logFileFullPath)
        {
            string[] lines = this.ParseFile(logFileFullPath);
            // Only a null result counts as an empty file. An empty array carries on to parsing and
            // yields no notifications.
            if (lines == null) return "Log file is empty";

            FileWatcherConfig config = _services.LoadConfig<FileWatcherConfig>();
            // Defaults are created and saved only when Parsers is null. An empty list is kept as
            // it is, so every later lookup finds no parser.
            if (config.Parsers == null)
            {
                InitDefaultParsers(config);
                _services.SaveConfig(config);
            }

            FileParserConfig parser = config.GetParserByFileExtension(logFileFullPath);
            if (parser == null) return "Parser not found for FileExtension ";
            
            // When a parser has both configs, the delimited one is used and the special one is
            // ignored.
            if (parser.DelimitedConfig != null)
            {
                base.ParseDelimitedFile(lines, parser.DelimitedConfig);
                return null;
            }
            else if (parser.SpecialConfig != null)
            {
                // Special parsers are chosen by exact, case-sensitive name.
                if (parser.SpecialConfig.Name == "QExactiveEventCsv") return SpecialParserCsvEvents(lines);
                if (parser.SpecialConfig.Name == "QExactiveMetricsTxt") return SpecialParserMetricsTxt(lines, parser.SpecialConfig.CustomData);

                return "Special parser not found: " + parser.SpecialConfig.Name;
            }
            return "parser found, but invalid for FileExtension: " + parser.FileExtension;
        }

        /// <summary>
        ///   Format of the csv containes
        ///    Date-Time;UTC Time;Event Type;Message;Start Time;Delta Time;ERROR CODE\n
        ///   For example
        ///    08.03.2022-06:34:57.931;08.03.2022-05:34:57.931;MC;Mass calibration successfully completed.;08.03.2022-06:34:57.925;0.006000000;0\n
        /// </summary>
        string SpecialParserCsvEvents(string[] lines)
        {
            int index = 0;
            foreach (string line in lines)
            {
                index++;
                // Every line, including a header, must have at least four ';'-separated fields.
                // Otherwise the column indexing throws IndexOutOfRangeException.
                string[] columns = line.Split(';');
                string time = columns[0];
                string eventType = columns[2];
                string message = columns[3];
                if (index != 1 && index % 10 != 0 && index != lines.Length) continue;
                PluginProgressNotifier.Instance.RaiseNotify(EventSource, string.Format("Sending eventType '{0}' to Endurance API. {1} of {2}", eventType, index, lines.Length));
            }
            return null;
        }

        /// <summary>
        ///    [202203-09_09] Using log file G:\20220309_team4_8h_Ref04\20220309_QE-22012-P_012_team4-8hrrefchk_Ref04_batch00\log\CURRENT.txt
        /// </summary>
        string SpecialParserMetricsTxt(string[] lines, string metricNameToLog)
        {
            foreach (string line in lines)
            {
                if (!line.Contains("with value:") ) continue;

                // The part before the first ']' is the time without its brackets, and the part
                // after it is split on "with value:". A line "[t] Speed with value: 12" gives name
                // "Speed" and value "12". A line without ']' throws when tokens[1] is read.
                string[] tokens = line.Split(']');
                string sTime = tokens[0].Trim('['); // "202203-09_09"
                string[] tokens2 = tokens[1].Split(new string[] { "with value:" }, StringSplitOptions.None);
                string metricName = tokens2[0].Trim();
                string metricValue = tokens2[1].Trim();
                //eg. [202203-09_09] Example of additional info (3) CentrifugationSpeed 120 with value: 5895
                if (metricName == metricNameToLog)
                {
                    // A notification is raised only when the trimmed name equals CustomData
                    // exactly.
                    PluginProgressNotifier.Instance.RaiseNotify(EventSource, string.Format("Sending metrictype '{0}' to Endurance API.", metricName));
                }
            }
            return null;
        }

        void InitDefaultParsers(FileWatcherConfig config)
        {
            // Replaces any existing list with three defaults keyed by extension. ".log" is
            // tab-delimited, reads index 3 as vacuum1HVmbar, and the special parsers handle ".csv"
            // and ".txt".
            config.Parsers = new List<FileParserConfig>();

            config.Parsers.Add(new FileParserConfig()
            {
                FileExtension = ".log",
                DelimitedConfig = new DelimitedParserConfig()
                {
                    Delimeter = '\t',
                    MetricValueIndex = 3,
                    MetricType = "vacuum1HVmbar",
                }
            });

            //just a fake one for now, because we may not have to process data in these csv
            //This is suppose to filer by File extension, which is not meant to parse 1 csv to 3 metrics. 
            config.Parsers.Add(new FileParserConfig()
            {
                FileExtension = ".csv",
                SpecialConfig = new SpecialParserConfig() { Name = "QExactiveEventCsv" }
            });

            //This is also a fake one, but more specific
            config.Parsers.Add(new FileParserConfig()
            {
                FileExtension = ".txt",
                SpecialConfig = new SpecialParserConfig() { Name = "QExactiveMetricsTxt", CustomData= "(3) CentrifugationSpeed" }
            });
        }
    }
}

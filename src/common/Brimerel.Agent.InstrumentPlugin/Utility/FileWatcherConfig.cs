/*
 * Configuration model, loaded and saved through plugin services, that maps file extensions to a
 * parser description. The description is either a delimited layout (separator character, column
 * index and metric label) or a named special parser with free-form data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Brimerel.Agent.InstrumentPlugin.Utility
{
    [ExcludeFromCodeCoverage]
    public class FileWatcherConfig
    {
        public List<FileParserConfig> Parsers { get; set; }

        public FileParserConfig GetParserByFileExtension(string fileName)
        {
            if (Parsers == null || fileName == null)
            {
                return null;
            }

            // Suffix match that ignores case, where the first entry in list order wins; for
            // example ".txt" matches a path ending in "run.TXT". A null file name or a null list
            // returns null.
            return Parsers.FirstOrDefault(m => fileName.EndsWith(m.FileExtension, StringComparison.OrdinalIgnoreCase));
        }
    }

    [ExcludeFromCodeCoverage]
    public class FileParserConfig
    {
        public string FileExtension { get; set; }

        public DelimitedParserConfig DelimitedConfig { get; set; }

        public SpecialParserConfig SpecialConfig { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class DelimitedParserConfig
    {
        /// <summary>
        /// Character each data line is split on.
        /// </summary>
        public char Delimeter { get; set; }

        /// <summary>
        /// Zero-based index of the column read from each split line.
        /// </summary>
        public int MetricValueIndex { get; set; }

        public string MetricType { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class SpecialParserConfig
    {
        public string Name { get; set; }

        public string CustomData { get; set; }
    }
}

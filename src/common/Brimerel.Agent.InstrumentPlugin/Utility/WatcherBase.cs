/*
 * Watches one directory and hands each changed file to a subclass's ParseFileAndUpload, reporting
 * progress through the plugin notifiers. A subclass sets WatchDirectory and EventSource and then
 * calls StartWatch, which creates the FileSystemWatcher on a background task. Each Changed event
 * is handled on its own task. The _filesProcessed set, guarded by _fileProcessedLock, stops a path
 * from being parsed twice: a path is claimed before parsing and released again if parsing fails or
 * throws, so a later change retries it. ParseFile and ParseDelimitedFile are helpers that
 * subclasses call from their parse override.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using Brimerel.Agent.PluginInterface;

namespace Brimerel.Agent.InstrumentPlugin.Utility
{
    [ExcludeFromCodeCoverage]
    public class WatcherBase
    {
        /// <summary>
        /// Full paths already claimed by a handler; shared by concurrent event tasks, so read and
        /// change it only while holding _fileProcessedLock.
        /// </summary>
        protected HashSet<string> _filesProcessed = new HashSet<string>();
        protected object _fileProcessedLock = new object();
        protected string _lastFileProcessed;

        protected IPluginServices _services;
        private FileSystemWatcher _watcher;

        protected string EventSource { get; set; }

        /// <summary>
        /// path to watch
        /// </summary>
        protected string WatchDirectory { get; set; }

        public virtual void StartWatch(IPluginServices services)
        {
            _services = services;
            // The services must be non-null, because this call and every later event handler use
            // _services.
            _services.PluginNotifier.RaiseNotify(EventSource, "Starting " + EventSource + " watcher",null, WatchDirectory, "open");
#pragma warning disable 4014
            // Fire-and-forget: StartWatch returns before the watcher exists, and errors here
            // surface only as notifications.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // A missing directory is reported and no watcher is created; a later
                    // StartWatch call checks again.
                    if (Directory.Exists(WatchDirectory) == false)
                    {
                        PluginProgressNotifier.Instance.RaiseNotify(EventSource, "Watch directory " + WatchDirectory + " not found, unable to monitor events.");
                        return;
                    }

                    // The watcher is reused across repeated StartWatch calls, so the Changed
                    // handler is attached at most once.
                    if (_watcher == null)
                    {
                        _watcher = new FileSystemWatcher();
                        _watcher.Path = WatchDirectory;
                        _watcher.Filter = "*.*";
                        // Only Changed is subscribed; created, renamed and deleted events never
                        // reach the handler.
                        _watcher.Changed += WatcherChangedOrCreated;
                    }

                    _watcher.EnableRaisingEvents = true;
                }
                catch (Exception ex)
                {
                    PluginProgressNotifier.Instance.RaiseNotify(EventSource, ex.Message, ex);
                }
            });
#pragma warning restore 4014
        }

        [ExcludeFromCodeCoverage]
        public void StopWatching()
        {
            if (_watcher != null)
            {
                // Leaves the watcher and its handler in place, so StartWatch can switch events
                // back on.
                _watcher.EnableRaisingEvents = false;
            }
        }

        private void WatcherChangedOrCreated(object sender, FileSystemEventArgs e)
        {
#pragma warning disable 4014
            // Every event gets its own task, so several handlers for the same path can run at
            // once; the claim below lets only one of them parse it.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // A path that no longer exists is reported without being claimed, so a later
                    // event for it can still be processed.
                    if (File.Exists(e.FullPath) == false)
                    {
                        PluginProgressNotifier.Instance.RaiseNotify(EventSource,
                            "Did not parse log file " + e.Name + ", reason: file does not exist", new Exception());
                        return;
                    }

                    lock (_fileProcessedLock)
                    {
                        // The check and the add happen under one lock, so two tasks cannot both
                        // claim a path. After a successful parse the path stays in the set for the
                        // life of this object, so later changes to the same file are skipped.
                        if (_filesProcessed.Contains(e.FullPath))
                        {
                            return;
                        }

                        _filesProcessed.Add(e.FullPath);
                    }

                    _services.PluginNotifier.RaiseNotify(EventSource, "Parsing file " + Path.GetFileName(e.FullPath));

                    // Null means success; any other string is the failure reason.
                    var failureReason = ParseFileAndUpload(e.FullPath);
                    if (failureReason == null)
                    {
                        PluginProgressNotifier.Instance.RaiseNotify(EventSource, "Finished parsing log file " + e.Name);
                    }
                    else
                    {
                        lock (_fileProcessedLock)
                        {
                            // Releasing the claim lets the next Changed event for this path try
                            // again.
                            _filesProcessed.Remove(e.FullPath);
                        }

                        var messageWithReason = "Did not parse log file " + e.Name + ", reason:" + failureReason;
                        PluginProgressNotifier.Instance.RaiseNotify(EventSource, messageWithReason, new Exception(messageWithReason));
                    }
                }
                catch (Exception ex)
                {
                    // An exception from parsing also releases the claim before it is reported.
                    lock (_fileProcessedLock)
                    {
                        _filesProcessed.Remove(e.FullPath);
                    }

                    PluginProgressNotifier.Instance.RaiseNotify(
                        EventSource,
                        ex.Message,
                        ex);
                }
            });
#pragma warning restore 4014
        }

        /// <summary>
        /// The default returns a failure reason, so a subclass that does not override it never
        /// keeps a file marked as processed.
        /// </summary>
        protected virtual string ParseFileAndUpload(string logFileFullPath)
        {
            return "ParseFileAndUpload not implimented";
        }

        /// <summary>
        /// Returns every line, or reports and returns null when the read fails with an IOException;
        /// other exceptions reach the event handler's catch.
        /// </summary>
        protected string[] ParseFile(string logFileFullPath)
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(logFileFullPath);
            }
            catch (IOException e)
            {
                PluginProgressNotifier.Instance.RaiseNotify(EventSource, "ParseFileAndUpload error while accessing file", e);
                return null;
            }

            return lines;
        }

        protected void ParseDelimitedFile(string[] lines, DelimitedParserConfig config)
        {
            // lineCount is one-based, so the first line is treated as a header and skipped.
            var lineCount = 0;
            foreach (var line in lines)
            {
                lineCount++;
                if (lineCount == 1) //header 
                {
                    continue;
                }
                // A line with fewer than MetricValueIndex + 1 columns throws
                // IndexOutOfRangeException; the event handler catches it and releases the file.
                var metricValue = line.Split(config.Delimeter)[config.MetricValueIndex];

                //first one, second one, or one every 10 logged rows
                if (lineCount == 2 || lineCount % 10 == 0 || lineCount == lines.Length)
                {
                    PluginProgressNotifier.Instance.RaiseNotify(EventSource, string.Format("Sending metricType '{0}' to Endurance API. {1} of {2}",
                        config.MetricType, lineCount, lines.Length));
                }
            }
        }
    }
}

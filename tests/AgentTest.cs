using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Brimerel.Agent.Host;
using Brimerel.Agent.PluginInterface;
using Microsoft.Win32;
using Xunit;

namespace Brimerel.Agent.InstrumentPlugin.Tests
{
    /// <summary>
    ///   Gives each test an empty registry (Mono's, in a temporary folder), a working directory without the
    ///   instruments' Windows-named folders, its own config folder, and the notifications raised meanwhile.
    /// </summary>
    [Collection("Agent")]
    public abstract class AgentTest : IDisposable
    {
        /// <summary>
        /// Ends in a backslash so a device name can be appended directly.
        /// </summary>
        protected const string Devices = @"SOFTWARE\Wow6432Node\Daltelix\XCalibur\Devices\";
        /// <summary>
        /// Static, so one folder serves the whole test run. Each test instance still gets its own
        /// config folder inside it.
        /// </summary>
        private static readonly string _workFolder = Path.Combine(Path.GetTempPath(), "brimerel-agent-tests-" + Guid.NewGuid());
        private readonly List<string> _messages = new List<string>();

        protected readonly PluginServices Services = new PluginServices(Path.Combine(_workFolder, "config-" + Guid.NewGuid()));

        /// <summary>
        /// MONO_REGISTRY_PATH must be set before Registry is first used. The working directory is
        /// set so that paths starting with "C:" become folders inside the work folder.
        /// </summary>
        static AgentTest()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_workFolder, "registry"));
            Directory.CreateDirectory(_workFolder);
            Environment.CurrentDirectory = _workFolder;
        }

        protected AgentTest()
        {
            // Every test starts with an empty SOFTWARE key; false means no error when it is
            // absent. Collection("Agent") stops these tests from running in parallel, since they
            // share the registry, the folders and the notifier.
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE", false);
            foreach (var folder in Directory.GetDirectories(_workFolder, "C:*"))
            {
                Directory.Delete(folder, true);
            }

            // Subscribed per test. Dispose removes it so later tests do not record into this list.
            PluginProgressNotifier.Instance.Notify += Record;
        }

        public void Dispose()
        {
            PluginProgressNotifier.Instance.Notify -= Record;
        }

        protected static void SetValue(string keyPath, string name, string value)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(keyPath))
            {
                key.SetValue(name, value);
            }
        }

        /// <summary>
        ///   Waits, ten seconds at most, for a notification containing the text. Until then, where a folder is given,
        ///   writes the file into it again under a new name each time: a watcher starts in the background and sees
        ///   only what is written after, and it parses each file once.
        /// </summary>
        protected void WaitForNotification(string text, string folder = null, string fileName = null, string content = null)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            lock (_messages)
            {
                // Each pass writes a fresh name, such as "0vacuum.log" then "1vacuum.log", so the
                // watcher sees a new file each time.
                for (var attempt = 0; !_messages.Any(m => m.Contains(text)); attempt++)
                {
                    // Fails once ten seconds have passed without a matching message.
                    Assert.True(DateTime.UtcNow < deadline, "no notification containing: " + text);
                    if (folder != null)
                    {
                        File.WriteAllText(Path.Combine(folder, attempt + fileName), content);
                    }

                    // Wait releases the lock so Record can add a message. It wakes on a pulse or
                    // after 200 ms.
                    Monitor.Wait(_messages, 200);
                }
            }
        }

        private void Record(string eventSource, string message, Exception exception, string filePath, string fileAction)
        {
            lock (_messages)
            {
                _messages.Add(message);
                Monitor.PulseAll(_messages);
            }
        }
    }
}

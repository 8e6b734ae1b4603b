/*
 * Tests the layered-application plug-in. Install state, version and details come from subkeys
 * under one vendor registry key, and the running state comes from whether a process with the
 * application's name exists.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Brimerel.Agent.InstrumentPlugin.ApplicationPlugins.TraceFinder;
using Microsoft.Win32;
using Xunit;

namespace Brimerel.Agent.InstrumentPlugin.Tests
{
    public class TraceFinderPluginTests : AgentTest
    {
        private const string Vendor = @"SOFTWARE\Wow6432Node\Brimerel Fisher Scientific Inc.\";

        [Fact]
        public void VersionAndDetailsComeFromTheVendorKeys()
        {
            var plugin = new TraceFinderPlugin();
            Assert.False(plugin.IsInstalled());

            // Only the two subkeys whose names begin with the application name are expected in the
            // details, and the 5.1 version is taken from the first key's subkey; the last key is
            // left out.
            foreach (var key in new[] { @"Thermo TraceFinder\5.1", "TraceFinder 5.1 General", "TraceFinder Clinical", "Xcalibur" })
            {
                Registry.LocalMachine.CreateSubKey(Vendor + key).Close();
            }

            var version = plugin.GetAppVersion();
            Assert.True(plugin.IsInstalled());
            Assert.Equal("5.1", version.Version);
            // The details are lowercased, split on commas and sorted before the comparison, so
            // neither case nor the order of the list matters.
            Assert.Equal(new[] { "tracefinder 5.1 general", "tracefinder clinical" }, version.AppDetail.ToLowerInvariant().Split(',').OrderBy(d => d));
        }

        [Fact]
        public void RunningWhileATraceFinderProcessRuns()
        {
            var plugin = new TraceFinderPlugin();
            Assert.False(plugin.IsRunning().IsRunning);

            var program = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "TraceFinder");
            Directory.CreateDirectory(Path.GetDirectoryName(program));
            // The copy of /bin/sleep, named like the application, runs as a process of that name
            // for 30 seconds; this needs a Unix system.
            File.Copy("/bin/sleep", program);
            using (var process = Process.Start(program, "30"))
            {
                // The process may not be listed at once, so the check is polled for up to ten
                // seconds.
                Assert.True(SpinWait.SpinUntil(() => plugin.IsRunning().IsRunning, TimeSpan.FromSeconds(10)));
                // The process is killed inside the using block so the sleep does not outlive the
                // test.
                process.Kill();
            }
        }
    }
}

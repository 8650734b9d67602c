/*
 * Loads HelloPlugin.dll from the test folder through PluginWatcher and PluginRegistry and checks
 * that plug-ins are keyed by their display name. PluginWatcherTests pass their own dictionary to
 * LoadPlugin. PluginRegistryTests go through the shared Instance, so its constructor copies the
 * plug-in file into place before the registry is first touched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using Zalbemex.SqlProfiler.Plugin.Framework;

namespace Zalbemex.SqlProfiler.Tests
{
    /// <summary>
    /// The example's plug-in, HelloPlugin.dll, lies in the test's folder beside the test assembly.
    /// </summary>
    public class PluginWatcherTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test starts with an empty
        /// dictionary.
        /// </summary>
        readonly Dictionary<string, IPlugin> plugins = new Dictionary<string, IPlugin>();

        [Fact]
        public void LoadPluginAddsTheDllsPluginUnderItsDisplayName()
        {
            new PluginWatcher().LoadPlugin("HelloPlugin.dll", plugins);
            Assert.Equal("HelloPlugin.HelloPlugin", plugins["Hello plug-in"].GetType().FullName);
        }

        [Fact]
        public void AFileThatCannotBeLoadedIsSkippedAndADuplicateDisplayNameThrows()
        {
            PluginWatcher watcher = new PluginWatcher();
            // A file that cannot be loaded leaves the dictionary empty rather than throwing, while
            // loading the same plug-in twice throws ArgumentException, as adding a duplicate
            // Dictionary key does.
            watcher.LoadPlugin("Missing.dll", plugins);
            Assert.Empty(plugins);
            watcher.LoadPlugin("HelloPlugin.dll", plugins);
            Assert.Throws<ArgumentException>(() => watcher.LoadPlugin("HelloPlugin.dll", plugins));
        }
    }

    public class PluginRegistryTests
    {
        /// <summary>
        /// Places the plug-in under one of the six names that the registry loads, before its first use.
        /// </summary>
        public PluginRegistryTests()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Overwrite is on, so each test instance can repeat the copy over an earlier one.
            File.Copy(Path.Combine(folder, "HelloPlugin.dll"), Path.Combine(folder, "Plugin_LockLogger.dll"), true);
        }

        [Fact]
        public void TheRegistryLoadsTheNamedPluginFilesThatAreThereAndFindsThemByDisplayName()
        {
            IPlugin plugin = PluginRegistry.Instance["Hello plug-in"];
            Assert.Equal("HelloPlugin.HelloPlugin", plugin.GetType().FullName);
            Assert.Equal(new[] { plugin }, PluginRegistry.Instance.Plugins);
        }

        [Fact]
        public void AnUnknownNameThrowsAndPluginsIsACopy()
        {
            Assert.Throws<KeyNotFoundException>(() => PluginRegistry.Instance["Lock logger"]);
            // Plugins hands out a fresh array on each call, so writing null into it leaves the
            // registry's own list untouched.
            IPlugin[] copy = PluginRegistry.Instance.Plugins;
            copy[0] = null;
            Assert.NotNull(PluginRegistry.Instance.Plugins[0]);
        }
    }
}

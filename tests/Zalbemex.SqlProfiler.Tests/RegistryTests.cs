/*
 * Exercises RegistryStorageManager, which keeps a most-recently-used list of RecentFilesNode
 * items, saves it as one registry subkey per item, loads it back and mirrors it into a menu. It
 * also exercises RegistrySettingsProvider, which keeps settings under the analyzer's settings key.
 * The recent-files tests work under a test key in HKEY_CURRENT_USER that Dispose deletes after
 * each test, so each test starts with no saved list. The settings test writes under both
 * HKEY_CURRENT_USER and HKEY_LOCAL_MACHINE and removes both in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Zalbemex.SqlProfiler.Common;

namespace Zalbemex.SqlProfiler.Tests
{
    public class RegistryTests : IDisposable
    {
        const string TestKey = @"Software\Zalbemex\SqlProfiler\Tests";
        const string RecentKey = TestKey + @"\RecentFiles";
        const string SettingsKey = @"Software\Zalbemex\SqlProfiler\1.0\Analyzer\Settings";

        /// <summary>
        /// RecentItemType tells Load which type to create for each saved item.
        /// </summary>
        readonly RegistryStorageManager recent = new RegistryStorageManager { RecentItemType = typeof(RecentFilesNode) };

        public void Dispose()
        {
            // Passing false stops DeleteSubKeyTree from throwing when a test never created the
            // key.
            Registry.CurrentUser.DeleteSubKeyTree(TestKey, false);
        }

        void Add(params string[] files)
        {
            foreach (string file in files)
            {
                recent.Add(new RecentFilesNode { FileName = file });
            }
        }

        static string[] Names(IEnumerable items)
        {
            return items.Cast<object>().Select(item => item.ToString()).ToArray();
        }

        [Fact]
        public void ARecentFilesListIsSavedAndLoadedBackAsRecentFilesNodes()
        {
            Add("a.sql", "b.sql");
            recent.Save(RecentKey);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RecentKey))
            {
                // Save writes Item1 and Item2, and Item1 holds the newest file, b.sql; subkey
                // names are compared ignoring case.
                Assert.Equal(new[] { "Item1", "Item2" }, key.GetSubKeyNames().OrderBy(n => n), StringComparer.OrdinalIgnoreCase);
                Assert.Equal("b.sql", key.OpenSubKey("Item1").GetValue("FileName"));
            }
            RegistryStorageManager loaded = new RegistryStorageManager { RecentItemType = typeof(RecentFilesNode) };
            loaded.Load(RecentKey);
            Assert.All(loaded.Items.Cast<object>(), item => Assert.IsType<RecentFilesNode>(item));
            // The names are sorted before the comparison, so this test ignores order; the next
            // test checks the order.
            Assert.Equal(new[] { "a.sql", "b.sql" }, Names(loaded.Items).OrderBy(n => n));
        }

        [Fact]
        public void LoadGivesTheItemsBackInTheOrderThatSaveWroteThem()
        {
            // Twelve items give two-digit subkey names, Item10 to Item12, which a sort by name
            // would place before Item2, so the loaded order must come from more than the names.
            recent.MruListCount = 12;
            Add(Enumerable.Range(1, 12).Select(i => i + ".sql").ToArray());
            recent.Save(RecentKey);
            RegistryStorageManager loaded = new RegistryStorageManager { RecentItemType = typeof(RecentFilesNode) };
            loaded.Load(RecentKey);
            Assert.Equal(Names(recent.Items), Names(loaded.Items));
        }

        [Fact]
        public void AReAddedFileMovesToTheTopAndTheListIsCutToMruListCount()
        {
            int added = 0;
            recent.RecentItemAdded += delegate { added++; };
            // Re-adding a.sql moves it to the front without making a duplicate, leaving a, b. With
            // a limit of 3, adding c and d gives d, c, a, b, which is cut to d, c, a. Lowering the
            // limit to 2 trims the list at once. The event fires 5 times, once for each Add,
            // including the re-add.
            Add("a.sql", "b.sql", "a.sql");
            Assert.Equal(new[] { "a.sql", "b.sql" }, Names(recent.Items));
            recent.MruListCount = 3;
            Add("c.sql", "d.sql");
            Assert.Equal(new[] { "d.sql", "c.sql", "a.sql" }, Names(recent.Items));
            recent.MruListCount = 2;
            Assert.Equal(new[] { "d.sql", "c.sql" }, Names(recent.Items));
            Assert.Equal(5, added);
        }

        [Fact]
        public void LoadDropsValuesThatAreNoPropertyOfTheItemTypeAndEmptiesTheListForAMissingKey()
        {
            // Writes a saved item by hand, with one value, Colour, that RecentFilesNode has no
            // property for.
            using (RegistryKey item = Registry.CurrentUser.CreateSubKey(RecentKey + @"\Item1"))
            {
                item.SetValue("FileName", "a.sql");
                item.SetValue("Colour", "red");
            }
            recent.Load(RecentKey);
            RecentFilesNode node = (RecentFilesNode)Assert.Single(recent.Items.Cast<object>());
            Assert.Equal("a.sql", node.FileName);
            // The unknown value does not reach the node, and loading from a missing key empties
            // the earlier list instead of failing.
            Assert.Null(node["Colour"]);
            recent.Load(RecentKey + @"\Missing");
            Assert.Empty(recent.Items);
        }

        [Fact]
        public void TheMenuListsTheFilesWithTheirTagAndHandlerAndIsDisabledWhenEmpty()
        {
            List<object> clicked = new List<object>();
            // Each menu entry's Tag is the item it shows, and the handler receives the entry as
            // sender.
            recent.MruItemClick = delegate(object sender, EventArgs e) { clicked.Add(((ToolStripItem)sender).Tag); };
            ToolStripMenuItem menu = new ToolStripMenuItem("Recent files");
            recent.MenuItem = menu;
            Assert.False(menu.Enabled);
            // The newest file, 10.sql, becomes entry "&1", and the tenth entry is "1&0", so its
            // mnemonic falls on the last digit.
            Add("1.sql", "2.sql", "3.sql", "4.sql", "5.sql", "6.sql", "7.sql", "8.sql", "9.sql", "10.sql");
            Assert.True(menu.Enabled);
            string[] texts = menu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
            Assert.Equal("&1 10.sql", texts[0]);
            Assert.Equal("1&0 1.sql", texts[9]);
            menu.DropDownItems[1].PerformClick();
            Assert.Same(recent.Items[1], Assert.Single(clicked));
        }

        /// <summary>
        /// The attribute sends this class's settings through RegistrySettingsProvider.
        /// </summary>
        [SettingsProvider(typeof(RegistrySettingsProvider))]
        class ProfilerSettings : ApplicationSettingsBase
        {
            [UserScopedSetting, DefaultSettingValue("(none)")]
            public string LastServer
            {
                get { return (string)this["LastServer"]; }
                set { this["LastServer"] = value; }
            }

            [ApplicationScopedSetting, DefaultSettingValue("http://localhost/help")]
            public string HelpAddress
            {
                get { return (string)this["HelpAddress"]; }
            }
        }

        [Fact]
        public void SettingsMarkedWithTheProviderAreKeptUnderTheAnalyzersKey()
        {
            try
            {
                ProfilerSettings settings = new ProfilerSettings();
                settings.LastServer = "sql01";
                settings.Save();
                // A saved user-scoped value shows up under the settings key in HKEY_CURRENT_USER
                // and is read back by a new instance.
                Assert.Equal("sql01", Registry.CurrentUser.OpenSubKey(SettingsKey).GetValue("LastServer"));
                Assert.Equal("sql01", new ProfilerSettings().LastServer);

                // An application-scoped value is read from the same key path under
                // HKEY_LOCAL_MACHINE and takes the place of the default.
                Registry.LocalMachine.CreateSubKey(SettingsKey).SetValue("HelpAddress", "http://localhost/analyzer");
                Assert.Equal("http://localhost/analyzer", new ProfilerSettings().HelpAddress);
            }
            finally
            {
                // Both trees are removed even when an assertion fails, so a later run starts from
                // the defaults.
                Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
                Registry.LocalMachine.DeleteSubKeyTree(SettingsKey, false);
            }
        }
    }
}

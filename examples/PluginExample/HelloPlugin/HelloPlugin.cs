/*
 * A minimal viewer plug-in, registered through the assembly attribute, whose window is one label
 * showing a greeting that either Init overload replaces.
 */
using System.Data.Common;
using System.Windows.Forms;
using System.Xml;
using Zalbemex.SqlProfiler.Plugin.Framework;

[assembly: Plugin("Hello plug-in", PluginTypes.Viewer, "1.0")]

namespace HelloPlugin
{
    /// <summary>
    /// The example's plug-in: its window is a label with the greeting that Init sets.
    /// </summary>
    public class HelloPlugin : IPlugin
    {
        private string greeting = "Hello";
        private Label window;

        public string DisplayName
        {
            get { return "Hello plug-in"; }
        }

        public void Init(XmlNode node)
        {
            // The node must carry a greeting attribute; without one the indexer gives null and
            // reading Value throws.
            greeting = node.Attributes["greeting"].Value;
        }

        public void Init(DbConnection connection)
        {
            greeting = "Hello, " + connection.Database;
        }

        public void Close()
        {
            Close(window);
        }

        /// <summary>
        /// Disposes whatever control it is given, then forgets the stored label, so the next
        /// GetWindow makes a new one.
        /// </summary>
        public void Close(Control control)
        {
            if (control != null)
            {
                control.Dispose();
            }
            window = null;
        }

        public Control GetWindow()
        {
            return GetWindow(false);
        }

        public Control GetWindow(bool isRefreshNeeded)
        {
            // The label is made once and reused, so a greeting changed by a later Init appears
            // only when a refresh is asked for.
            if (window == null || isRefreshNeeded)
            {
                window = new Label { Text = greeting, AutoSize = true };
            }
            return window;
        }

        public bool IsSimpleConnect()
        {
            return true;
        }
    }
}

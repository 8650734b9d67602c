/*
 * Contract each plugin type implements: a display name that keys the registry, setup from an XML
 * node or a database connection, and a Windows Forms window.
 */
using System.Windows.Forms;

namespace Zalbemex.SqlProfiler.Plugin.Framework
{
    /// <summary>
    /// interface IPlugin
    /// </summary>
    public interface IPlugin
    {
        string DisplayName { get; }
        void Init(System.Xml.XmlNode node);
        void Init(System.Data.Common.DbConnection connection);
        void Close();
        void Close(Control control);
        Control GetWindow();
        Control GetWindow(bool isRefreshNeeded);
        bool IsSimpleConnect();
    }
}

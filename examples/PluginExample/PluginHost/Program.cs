/*
 * Loads HelloPlugin.dll into a dictionary, then walks each plug-in through a host's order of
 * calls: Init with an XML settings node, GetWindow, then both Close overloads. Last, it lists what
 * the shared PluginRegistry loaded from the program's folder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Zalbemex.SqlProfiler.Plugin.Framework;

// Loads the example's plug-in from the program's folder and uses it as a host would.
static class Program
{
    static void Main()
    {
        Dictionary<string, IPlugin> plugins = new Dictionary<string, IPlugin>();
        new PluginWatcher().LoadPlugin("HelloPlugin.dll", plugins);
        foreach (IPlugin plugin in plugins.Values)
        {
            Console.WriteLine("Loaded HelloPlugin.dll: " + plugin.DisplayName);
            XmlDocument settings = new XmlDocument();
            settings.LoadXml("<plugin greeting=\"Hello from the host\"/>");
            plugin.Init(settings.DocumentElement);
            Control window = plugin.GetWindow();
            Console.WriteLine("Its window: " + window.GetType().Name + " \"" + window.Text + "\"");
            // Close(window) disposes the label and clears the plug-in's reference, so the
            // following Close() passes null and disposes nothing.
            plugin.Close(window);
            plugin.Close();
        }

        IPlugin[] registered = PluginRegistry.Instance.Plugins;
        Console.WriteLine("PluginRegistry.Instance.Plugins holds " + registered.Length + " (of the six plug-in files it names, those in "
            + AppDomain.CurrentDomain.BaseDirectory + ")");
        foreach (IPlugin plugin in registered)
        {
            Console.WriteLine("    " + plugin.DisplayName);
        }
    }
}

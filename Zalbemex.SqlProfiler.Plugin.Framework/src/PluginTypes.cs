/*
 * Bit flags describing a plugin's role; Both is Analyzer | Viewer, value 3.
 */
using System;

namespace Zalbemex.SqlProfiler.Plugin.Framework
{
    /// <summary>
    /// enum PluginTypes
    /// </summary>
    [Flags]
    public enum PluginTypes
    {
        None = 0,
        Analyzer = 1,
        Viewer = 2,
        Both = Analyzer | Viewer,
    }
}

namespace Zalbemex.SqlProfiler.Plugin.Framework
{
    /// <summary>
    /// class PluginLoader
    /// </summary>
    public sealed class PluginLoader
    {
    }
}

using System.Data.Common;

namespace Zalbemex.SqlProfiler.Plugin.Framework
{
    /// <summary>
    /// class IntrusionBag
    /// </summary>
    public sealed class IntrusionBag
    {
    }
}

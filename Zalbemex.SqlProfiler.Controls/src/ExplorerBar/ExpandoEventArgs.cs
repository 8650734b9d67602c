using System;

namespace Zalbemex.SqlProfiler.Controls.ExplorerBar
{
    /// <summary>
    /// Arguments of ExpandoEventHandler; no caller reads a member of its own.
    /// </summary>
    public class ExpandoEventArgs : EventArgs
    {
    }
}

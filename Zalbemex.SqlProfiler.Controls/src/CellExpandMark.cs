/*
 * Marks whether a cell shows no expand sign, expanded, or collapsed.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Zalbemex.SqlProfiler.Controls
{
    public enum CellExpandMark
    {
        None = 0,
        Expanded,
        Collapsed,
    }
}

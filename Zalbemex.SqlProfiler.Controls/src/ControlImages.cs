/*
 * Loads the expanded and collapsed bitmaps once, in the static constructor, and turns their
 * magenta pixels transparent. Every caller then gets the same two shared instances.
 */
using System.Drawing;

namespace Zalbemex.SqlProfiler.Controls
{
    internal class ControlImages
    {
        static Bitmap _expanded;
        static Bitmap _collapsed;

        static ControlImages()
        {
            _expanded = new Bitmap(Images.Expanded);
            _expanded.MakeTransparent(Color.Magenta);

            _collapsed = new Bitmap(Images.Collapsed);
            _collapsed.MakeTransparent(Color.Magenta);
        }

        internal static Bitmap ExpandedBmp
        {
            get { return _expanded; }
        }

        internal static Bitmap CollapsedBmp
        {
            get { return _collapsed; }
        }
    }
}

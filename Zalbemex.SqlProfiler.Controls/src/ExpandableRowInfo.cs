using System.Windows.Forms;


namespace Zalbemex.SqlProfiler.Controls
{
    // Stores info about an expandable row
    internal class ExpandableRowInfo
    {
        /// <summary>
        /// Holds the expanded flag and a caller-supplied tag for one expandable row; neither
        /// property changes anything else.
        /// </summary>
        private bool _expanded;// 'expanded' flag
        private object _tag;	// user-defined value associated with row

        internal object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        internal bool Expanded
        {
            get { return _expanded; }
            set { _expanded = value; }
        }

    }
};

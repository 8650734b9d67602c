/*
 * Contract for a grid cell that can show an optional button, link and expand mark, and reports
 * button clicks, expansion and collapse as row events.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zalbemex.SqlProfiler.Controls
{
    public interface ICellWithButton
    {
        string ButtonToolTip
        {
            get;
            set;
        }

        Image ButtonImage
        {
            get;
            set;
        }

        string ButtonText
        {
            get;
            set;
        }

        event DataGridViewRowEventHandler ButtonClick;

        bool ShowButton
        {
            get;
            set;
        }

        /// <summary>
        /// Which expand sign, if any, the cell shows.
        /// </summary>
        CellExpandMark ExpandMark
        {
            get;
            set;
        }

        event DataGridViewRowEventHandler Collapse;
        event DataGridViewRowEventHandler Expand;
        bool LinkVisible { get; set; } 
    }
}

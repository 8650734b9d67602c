/*
 * Does for DataGridViewTextButtonCell, on top of a text box column, what
 * DataGridViewLinkButtonColumn does for link cells. It stores button text, width, height and dock,
 * and it accepts only that cell type as its template, throwing ArgumentException for any other.
 */
using System;
using System.Windows.Forms;


namespace Zalbemex.SqlProfiler.Controls
{
    public class DataGridViewTextButtonColumn : DataGridViewTextBoxColumn, IColumnWithButton
    {
        // Private fields
        private string _buttonText = "";
        /// <summary>
        /// These 20-pixel defaults are the same as in DataGridViewLinkButtonColumn.
        /// </summary>
        private int _buttonWidth = 20;
        private int _buttonHeight = 20;
        private DockStyle _buttonDockStyle = DockStyle.Right;

        public DataGridViewTextButtonColumn()
        {
            CellTemplate = new DataGridViewTextButtonCell();
        }

        public override DataGridViewCell CellTemplate
        {
            get
            { 
                return base.CellTemplate; 
            }
            set
            {
                if(value is DataGridViewTextButtonCell) 
                    base.CellTemplate = value;
                else 
                    throw new ArgumentException("Invalid cell template type.");
            }
        }

        public string ButtonText
        {
            get
            { 
                return _buttonText; 
            }
            set
            {
                // Only ButtonText repaints the whole grid when it changes. Width, height and dock
                // take effect at the next repaint.
                _buttonText = value;
                if(DataGridView != null) 
                    DataGridView.Invalidate();
            }
        }

        public int ButtonWidth
        {
            get
            { 
                return _buttonWidth; 
            }
            set
            { 
                _buttonWidth = value; 
            }
        }

        public int ButtonHeight
        {
            get
            { 
                return _buttonHeight; 
            }
            set
            { 
                _buttonHeight = value; 
            }
        }

        public DockStyle ButtonDock
        {
            get
            { 
                return _buttonDockStyle; 
            }
            set
            { 
                _buttonDockStyle = value; 
            }
        }
    }
}

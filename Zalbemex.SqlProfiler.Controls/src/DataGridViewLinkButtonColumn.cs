/*
 * Declares the column that hosts DataGridViewLinkButtonCell. It holds the button settings its
 * cells share: fallback text, width and dock, which each cell reads through its Column property
 * while painting and hit testing. The CellTemplate setter throws ArgumentException for any other
 * cell type, so every cell the grid makes for this column can reach these settings. Sorting is set
 * to automatic.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalbemex.SqlProfiler.Controls
{
    public class DataGridViewLinkButtonColumn : DataGridViewLinkColumn, IColumnWithButton
    {
        // Private fields
        private string _buttonText = "";
        /// <summary>
        /// ButtonWidth sets both the painted button width and the area PointInsideButton accepts.
        /// Unlike ButtonText, changing it does not repaint the grid.
        /// </summary>
        private int _buttonWidth = 20;
        private int _buttonHeight = 20;
        private DockStyle _buttonDockStyle = DockStyle.Right;

        public DataGridViewLinkButtonColumn()
        {
            CellTemplate = new DataGridViewLinkButtonCell();
            SortMode = DataGridViewColumnSortMode.Automatic;
            
        }

        public override DataGridViewCell CellTemplate
        {
            get
            { 
                return base.CellTemplate; 
            }
            set
            {
                if(value is DataGridViewLinkButtonCell) 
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
        
        /// <summary>
        /// Declared again so the designer treats Automatic, which the constructor sets, as the
        /// default rather than the inherited default.
        /// </summary>
        [     DefaultValue        (DataGridViewColumnSortMode.Automatic)    ]
        new public DataGridViewColumnSortMode SortMode
        {
            get
            { 
                return base.SortMode; 
            }
            set
            { 
                base.SortMode = value; 
            }
        }

    }
 }

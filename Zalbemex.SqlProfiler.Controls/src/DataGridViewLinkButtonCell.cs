/*
 * Extends a link cell so that one cell can also show a small push button at its right edge and a
 * 16-pixel expand/collapse mark at its left edge. The base class paints the link text into the
 * narrowed remainder, and Paint draws the button and the mark itself. Button width and dock come
 * from the owning column through Column, which is null if the cell sits in any other column type.
 * Mouse and key overrides keep a ButtonState per cell: a press ORs in Checked, a release clears it
 * and raises ButtonClick, and each change invalidates the cell so Paint redraws it. A left click
 * on the mark raises Expand or Collapse but does not change ExpandMark, so a handler must set it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zalbemex.SqlProfiler.Controls
{
    public class DataGridViewLinkButtonCell : DataGridViewLinkCell, ICellWithButton
    {
    
        // Private fields
        private Image _image = null;
        /// <summary>
        /// Normal while idle. Checked is ORed in while the left mouse button or Return/Space is
        /// held over the button. OnMouseUp raises ButtonClick only when the state is exactly
        /// Checked.
        /// </summary>
        private ButtonState _buttonState = ButtonState.Normal;
        /// <summary>
        /// An empty value makes EffectiveButtonText fall back to the column's ButtonText.
        /// </summary>
        private string _buttonText = "";
        /// <summary>
        /// The tooltip shown while the pointer is in the cell. _defaultTT holds the cell's earlier
        /// tooltip so that OnMouseLeave can put it back.
        /// </summary>
        private string _buttonTT = "";
        private string _defaultTT = "";
        /// <summary>
        /// When _showButton is false and _expandMark is None, Paint hands the whole job to the base
        /// link cell.
        /// </summary>
        private bool _showButton = true;
        private CellExpandMark _expandMark = CellExpandMark.None;
        /// <summary>
        /// Only stored here; the LinkVisible setter applies the matching colors and underline
        /// behavior.
        /// </summary>
        private bool _linkVisible = true;
        
// Event Handlers
        private DataGridViewRowEventHandler ButtonClickHandler;
        /// <summary>
        /// These delegates back the Expand and Collapse events. OnExpand and OnCollapse call them
        /// only when at least one handler is attached.
        /// </summary>
        private DataGridViewRowEventHandler ExpandHandler;
        private DataGridViewRowEventHandler CollapseHandler;

   

        public DataGridViewLinkButtonCell() : base()
        {
        }




        /// <summary>
        /// Example with a cell 100 wide, ButtonWidth 20, dock Right and an expand mark: the text
        /// starts 16 pixels in and is 100 - 21 - 16 = 63 wide. The button area covers the rightmost
        /// 22 pixels, and the mark covers pixels 1 to 16.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if(!_showButton && _expandMark == CellExpandMark.None)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            }
            else
            {               
                Rectangle thisCellBounds = new Rectangle(cellBounds.Location, cellBounds.Size);
                if(_showButton)
                {
                    // Paint value
                    thisCellBounds = new Rectangle(cellBounds.Location, cellBounds.Size);
                    // Only a right-docked button narrows the text area; for other DockStyle values
                    // the text keeps the full width. The extra 1 leaves room for the button's
                    // border line.
                    if(Column.ButtonDock == DockStyle.Right)
                        thisCellBounds.Width -= Column.ButtonWidth + 1; 
                        //  -1 for extra line
                        //  see below for the button and its border drawings ($$)
                }

                // Cover up basic paint cases
                if(paintParts == DataGridViewPaintParts.SelectionBackground || 
                    paintParts == DataGridViewPaintParts.Border || 
                    paintParts == DataGridViewPaintParts.ContentBackground || 
                    paintParts == DataGridViewPaintParts.Background)
                {
                    // When the grid asks for exactly one of these background or border parts, the
                    // full cell bounds go to the base, so the background spans under the button
                    // and mark areas. Any other combination, content included, takes the else
                    // branch.
                    base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                }
                else
                {
                    // cover up plus shift to the right by 16 for plus minus sign
                    if(_expandMark != CellExpandMark.None)
                    {
                        // Moves the text right past the 16-pixel mark so that the base does not
                        // paint under it.
                        thisCellBounds.X += 16;
                        thisCellBounds.Width -= 16;
                    }
                    base.Paint(graphics, clipBounds, thisCellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                    if(_expandMark != CellExpandMark.None)
                    {
                        // Puts the rectangle back to its unshifted value. The drawing below works
                        // from cellBounds.
                        thisCellBounds.X -= 16;
                        thisCellBounds.Width += 16;
                    }

                    // Paints borders and handles drawing the button
                    Pen p = new Pen(Column.DataGridView.GridColor);
                    // The button and mark areas get the selection color when the whole row is
                    // selected, so they match the base-painted background. This reads the row by
                    // rowIndex, so the cell must belong to a grid.
                    SolidBrush fill = new SolidBrush(this.DataGridView.Rows[rowIndex].Selected ? cellStyle.SelectionBackColor : cellStyle.BackColor);

                    if(_showButton)
                    {
                        // Paint Border
                        Rectangle ButtonRect = 
                            new Rectangle
                            (
                                cellBounds.Right - Column.ButtonWidth - 2, 
                                cellBounds.Y, 
                                Column.ButtonWidth + 2, 
                                cellBounds.Height - 1 
                            );
                        // Clears the button area, then draws only its right and bottom edges in
                        // the grid color. The left side gets no line.
                        graphics.FillRectangle(fill, ButtonRect);								
                        graphics.DrawLine(p, ButtonRect.Right - 1, ButtonRect.Top, ButtonRect.Right - 1, ButtonRect.Bottom);	// right border
                        graphics.DrawLine(p, ButtonRect.Right - 1, ButtonRect.Bottom, ButtonRect.Left - 1, ButtonRect.Bottom);	// bottom border				
                            
                        // Paint Button
                        Rectangle buttonRectangle = ButtonRect;
                        // The glyph area is ButtonWidth wide and starts one pixel in from the
                        // filled area's left edge.
                        buttonRectangle.X = buttonRectangle.X + 1;
                        buttonRectangle.Width = Column.ButtonWidth;
                        if(_image != null)
                        {
                            // Centers the image. With a 22-pixel-high button and a 16-pixel image,
                            // y = Top + 11 - 8 = Top + 3.
                            int x = buttonRectangle.Left + buttonRectangle.Width/2 - _image.Width/2;
                            int y = buttonRectangle.Top + buttonRectangle.Height/2 - _image.Height/2;
                            graphics.DrawImage(_image, x, y);
                        }
                        else
                        {
                            // With no image, the text is centered. A measured width above
                            // ButtonWidth - 2 is clamped, so cx is at least 1. Example:
                            // ButtonWidth 20 and text 30 wide give s.Width 18 and cx 1.
                            Size s = TextRenderer.MeasureText(EffectiveButtonText, cellStyle.Font);
                            if(s.Width > Column.ButtonWidth - 2) 
                                s.Width = Column.ButtonWidth -2;
                            int cx = (Column.ButtonWidth - s.Width)/2;
                            int cy = (cellBounds.Height - s.Height)/2;
                            graphics.DrawString(EffectiveButtonText, cellStyle.Font, SystemBrushes.ControlText, buttonRectangle.Left + cx, cellBounds.Top + cy);
                        }
                    }

                    // paint expand element
                    if(_expandMark != CellExpandMark.None)
                    {
                        // The mark fills a 16-pixel strip that starts one pixel inside the cell,
                        // which matches the 16-pixel text shift. A grid-colored line runs along
                        // its bottom.
                        Rectangle expandRectangle = 
                            new Rectangle
                            (
                                cellBounds.X + 1, 
                                cellBounds.Y, 
                                16, 
                                cellBounds.Height
                            );
                        graphics.FillRectangle(fill, expandRectangle);

                        graphics.DrawLine(p, expandRectangle.X + 1, expandRectangle.Bottom - 1, expandRectangle.X + 15, expandRectangle.Bottom - 1);

                        // The bitmap follows the current ExpandMark: Expanded shows ExpandedBmp,
                        // and every other value that is not None shows CollapsedBmp.
                        if (_expandMark == CellExpandMark.Expanded)
                        {
                            graphics.DrawImage(ControlImages.ExpandedBmp, cellBounds.X + 1, cellBounds.Y + 1);
                        }
                        else
                        {
                            graphics.DrawImage(ControlImages.CollapsedBmp, cellBounds.X + 1, cellBounds.Y + 1);
                        }
                    }
                    p.Dispose();
                    fill.Dispose();
                }
            }
        }

        /// <summary>
        /// Return or Space with no modifier key shows the button as pressed. The click itself is
        /// raised in OnKeyUp.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
        {
            if(this.DataGridView == null)
                return;

            if ((e.KeyCode == Keys.Return || e.KeyCode == Keys.Space) && 
                !e.Alt && 
                !e.Control && 
                !e.Shift)
            {
                UpdateButtonState(ButtonState | ButtonState.Checked, rowIndex);
                e.Handled = true;
            }
        }
        protected override void OnKeyUp(KeyEventArgs e, int rowIndex)
        { 
            if(this.DataGridView == null)
                return;

            // Check for a click operation.
            if( e.KeyCode == Keys.Return ||
                e.KeyCode == Keys.Space)
            {
                // The release always clears Checked, even with modifiers held, so the button never
                // stays pressed. ButtonClick is raised only when Alt, Control and Shift are all
                // up, whatever the earlier state was.
                UpdateButtonState(ButtonState & (~ButtonState.Checked), rowIndex);
                if( !e.Alt && 
                    !e.Control && 
                    !e.Shift)
                {
                    DataGridViewRowEventArgs evnt = new DataGridViewRowEventArgs(this.DataGridView.Rows[this.RowIndex]);
                    this.OnButtonClick(evnt);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// OnMouseDown sets this when a left press lands on the expand mark. OnContentClick and
        /// AllowContentsActivation read it so that the same click does not also activate the link.
        /// </summary>
        private bool _mouseClickedOverExpandButton = false;
        public bool AllowContentsActivation { get{ return !_mouseClickedOverExpandButton; } }

        /// <summary>
        /// Clears the flag on every press, so a value left over from an earlier click on the mark
        /// is dropped. A left press inside the mark raises Collapse when ExpandMark is Expanded and
        /// Expand otherwise. A left press inside the button then marks it Checked for OnMouseUp.
        /// </summary>
        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {           
            if(this.DataGridView == null)
                return;
            
            _mouseClickedOverExpandButton = false;
            
            // Expand Cell
            if(e.Button == MouseButtons.Left && 
                PointInsideExpandMark(e.Location) && 
                _expandMark != CellExpandMark.None)
            {
                if(_expandMark == CellExpandMark.Expanded)
                    OnCollapse();
                else
                    OnExpand();
                
                _mouseClickedOverExpandButton = true;
            }
            
            // Click Button
            if(e.Button == MouseButtons.Left && PointInsideButton(e.Location))
                UpdateButtonState(ButtonState | ButtonState.Checked, e.RowIndex);
        
        }

        protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseMove(e);

            if(this.DataGridView == null)
                return;

            // Update Tool Tip            
            if(e.Button == MouseButtons.Left && PointInsideButton(e.Location))
                ToolTipText = _buttonTT;
        }


        /// <summary>
        /// Swallows the content click that follows a press on the expand mark. The flag stays set
        /// on that path until the next OnMouseDown clears it.
        /// </summary>
        protected override void OnContentClick(DataGridViewCellEventArgs e)
        {
            // Handle case where click is made on expand button
            if(_mouseClickedOverExpandButton)
            {
             return;   
            }
            else
            {
                base.OnContentClick(e);
                _mouseClickedOverExpandButton = false;
            }
        }

        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
        {
            if(this.DataGridView == null)
                return;

            // Press Button
            if(e.Button == MouseButtons.Left)
            {
                // Any left release first resets the state to Normal. ButtonClick is raised only if
                // the state before was exactly Checked. If OnMouseLeave has already reset the
                // state, no click fires.
                ButtonState oldBS = ButtonState;
                UpdateButtonState(ButtonState.Normal, e.RowIndex);
                if(oldBS == ButtonState.Checked)
                {   
                    OnButtonClick(new DataGridViewRowEventArgs(this.DataGridView.Rows[this.RowIndex]));
                }
            }
        }

        /// <summary>
        /// Drops any pressed state when the cell loses focus, so no click fires later from a stale
        /// Checked.
        /// </summary>
        protected override void OnLeave(int rowIndex, bool throughMouseClick)
        {
            if(this.DataGridView != null && ButtonState != ButtonState.Normal)
            {
                UpdateButtonState(ButtonState.Normal, rowIndex);
            }
        }   

        protected override void OnMouseEnter(int rowIndex)
        {
            if(this.DataGridView != null)
            {
                if(this.ColumnIndex >= 0 && rowIndex >= 0 && rowIndex < this.DataGridView.Rows.Count)
                    this.DataGridView.InvalidateCell(this.ColumnIndex, rowIndex);
                
                // Entering with the left button held presses the button again, so dragging back
                // onto the cell brings back the pressed look. The current tooltip is saved in
                // _defaultTT before the button tooltip replaces it.
                if (Control.MouseButtons == MouseButtons.Left)
                    UpdateButtonState(ButtonState | ButtonState.Checked, rowIndex);

                _defaultTT = this.ToolTipText;
                this.ToolTipText = _buttonTT;
            }
        }
        protected override void OnMouseLeave(int rowIndex)
        {
            if(this.DataGridView != null)
            {               
                if(this.ColumnIndex >= 0 && rowIndex >= 0 && rowIndex < DataGridView.Rows.Count)
                    DataGridView.InvalidateCell(ColumnIndex, rowIndex);
                
                // Releases any pressed state and restores the saved tooltip before the base class
                // handles the leave.
                if(ButtonState != ButtonState.Normal) 
                    UpdateButtonState(ButtonState.Normal, rowIndex);

                ToolTipText = _defaultTT;
            }
            
            base.OnMouseLeave(rowIndex);


            
        }
        /// <summary>
        /// Returns ButtonToolTip when the pointer is over the button and defaultToolTip otherwise.
        /// The screen position is turned into grid-client coordinates and then made cell-relative
        /// by subtracting the cell's display rectangle. Example: a cell shown at (200, 40) with the
        /// pointer at client (285, 50) gives (85, 10).
        /// </summary>
        public string RefreshToolTip(string defaultToolTip)
        {
            // Get the current mouse position
            Point loc = Control.MousePosition;
            
            // Which cell are we in now?
            Rectangle cellRect = this.DataGridView.GetCellDisplayRectangle(
                this.ColumnIndex,
                this.RowIndex,
                true);
            
            // Convert mouse position (in screen coords) to 
            //  - cell-relative
            //  - grid-control-relative
            Point clientLoc = DataGridView.PointToClient(loc);
            Point cellLoc = new Point(clientLoc.X - cellRect.Left, clientLoc.Y - cellRect.Top);

            if(PointInsideButton(cellLoc))
            {                        
                // Return 
                return ButtonToolTip;
            }
            else
                return defaultToolTip;
        }


        // Events and invokes
        public event DataGridViewRowEventHandler ButtonClick
        {
            add
            {
                ButtonClickHandler += value;
            }
            remove
            {
                ButtonClickHandler -= value;
            }
        }
        public event DataGridViewRowEventHandler Expand
        {
            add
            {
                ExpandHandler += value;
            }
            remove
            {
                ExpandHandler -= value;
            }
        }
        public event DataGridViewRowEventHandler Collapse
        {
            add
            {
                CollapseHandler += value;
            }
            remove
            {
                CollapseHandler -= value;
            }
        }



        /// <summary>
        /// Raises ButtonClick with this cell as sender and does nothing when no handler is
        /// attached.
        /// </summary>
        internal void OnButtonClick(DataGridViewRowEventArgs e)
        {
            if(ButtonClickHandler != null)
                ButtonClickHandler(this, e);
        }

        /// <summary>
        /// Builds the event arguments from this cell's own row, so the cell must belong to a grid
        /// row.
        /// </summary>
        internal void OnExpand()
        {
            if(ExpandHandler != null)
            {
                DataGridViewRowEventArgs evnt = new DataGridViewRowEventArgs(this.DataGridView.Rows[this.RowIndex]);
                ExpandHandler(this, evnt);
            }
        }
        internal void OnCollapse()
        {
            if(CollapseHandler != null)
            {
                DataGridViewRowEventArgs evnt = new DataGridViewRowEventArgs(this.DataGridView.Rows[this.RowIndex]);
                CollapseHandler(this, evnt);
            }
        }

        /// <summary>
        /// Hit test in cell-relative coordinates. X must lie strictly between 1 and 14, and Y
        /// between 1 and the cell height, which keeps the point inside the 16-pixel mark strip.
        /// </summary>
        public bool PointInsideExpandMark(Point p)
        {
            return p.X > 1 && p.X < 14 && p.Y > 1 && p.Y < Size.Height;
        }

        /// <summary>
        /// Measures from the column width, not the cell bounds. With a column 100 wide and
        /// ButtonWidth 20, X must be 81 to 98. The test matches a right-docked button.
        /// </summary>
        public bool PointInsideButton(Point p)
        {
            return p.X > Column.Width - Column.ButtonWidth && p.X < Column.Width - 1 && p.Y > 1 && p.Y < Size.Height;
        }

        /// <summary>
        /// Setting the state it already has does nothing, which avoids extra repaints. A row index
        /// outside the grid's rows still stores the state but skips invalidation.
        /// </summary>
        public void UpdateButtonState(ButtonState newButtonState, int rowIndex)
        {
            if(ButtonState != newButtonState)
            {
                ButtonState = newButtonState;
                if(rowIndex >= 0 && rowIndex < this.DataGridView.Rows.Count)
                {
                    DataGridView.InvalidateCell(ColumnIndex, rowIndex);
                }
            }
        }


        /// <summary>
        /// Null when the owning column is not a DataGridViewLinkButtonColumn. Paint,
        /// EffectiveButtonText and PointInsideButton all read through it.
        /// </summary>
        public DataGridViewLinkButtonColumn Column
        {
            get
            {
                return OwningColumn as DataGridViewLinkButtonColumn;
            }
        }

        public ButtonState ButtonState
        {
            get
            { 
                return _buttonState; 
            }
            set
            {
               _buttonState = value; 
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
            }
        }

        /// <summary>
        /// Empty per-cell text falls back to the column's ButtonText. ButtonText must not be null
        /// here, since Length is read.
        /// </summary>
        public string EffectiveButtonText
        {
            get
            { 
                if(ButtonText.Length == 0) 
                    return Column.ButtonText; 
                else
                    return ButtonText;
            }
        }

        public string ButtonToolTip
        {
            get
            { 
                return _buttonTT; 
            }
            set
            { 
                _buttonTT = value; 
            }
        }

        /// <summary>
        /// When this is set, Paint draws the image centered in the button instead of
        /// EffectiveButtonText.
        /// </summary>
        public Image ButtonImage
        {
            get
            { 
                return _image; 
            }
            set
            { 
                _image = value; 
            }
        }

        /// <summary>
        /// Changing ShowButton or ExpandMark does not invalidate the cell, so the new look appears
        /// at the next repaint.
        /// </summary>
        public bool ShowButton
        {
            get
            { 
                return _showButton; 
            }
            set
            { 
                _showButton = value; 
            }
        }
        
        public CellExpandMark ExpandMark
        {
            get
            { 
                return _expandMark; 
            }
            set
            { 
                _expandMark = value; 
            }
        }

        public bool LinkVisible
        {
            get
            {
                return _linkVisible;
            }
            set
            {
                _linkVisible = value;
                // Hiding the link makes it look like plain window text with no underline. Showing
                // it restores blue with an underline on hover. Both paths set this cell's own
                // Style, so they override column-level colors for this cell.
                if(!_linkVisible)
                {
                    LinkBehavior = LinkBehavior.NeverUnderline;
                    LinkColor = SystemColors.WindowText;
                    ActiveLinkColor = SystemColors.WindowText;
                    this.Style.ForeColor = SystemColors.WindowText;
                }
                else
                {
                    LinkBehavior = LinkBehavior.HoverUnderline;
                    LinkColor = Color.Blue;
                    ActiveLinkColor = Color.Blue;
                    this.Style.ForeColor = Color.Blue;
                }            
            }
        }

 
    }


}

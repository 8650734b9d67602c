using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalbemex.SqlProfiler.Controls
{
    /// <summary>
    /// A text cell that can display a button and an expand/collapse mark.
    /// </summary>
    public class DataGridViewTextButtonCell : DataGridViewTextBoxCell, ICellWithButton
    {
        #region Fields
        ButtonState _buttonState = ButtonState.Normal;
        string _buttonText = "";
        string _buttonTT = "";
        string _defaultTT = "";
        bool _showButton = true;
        Image _image;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DataGridViewTextButtonCell class.
        /// </summary>
        public DataGridViewTextButtonCell() : base()
        {
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when the user clicks on the button in the cell
        /// </summary>
        public event DataGridViewRowEventHandler ButtonClick;
        /// <summary>
        /// Occurs when the user clicks on the expand/collapse mark in the cell
        /// </summary>
        public event DataGridViewRowEventHandler Expand;
        /// <summary>
        /// Occurs when the user clicks on the expand/collapse mark in the cell
        /// </summary>
        public event DataGridViewRowEventHandler Collapse;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the (read-only) Column in which this cell resides
        /// </summary>
        public DataGridViewTextButtonColumn Column { get { return OwningColumn as DataGridViewTextButtonColumn; } }
        /// <summary>
        /// Gets or sets the ButtonState of the button
        /// </summary>
        public ButtonState ButtonState 
        {
            get { return _buttonState; }
            set { _buttonState = value; }
        }
        /// <summary>
        /// Gets or sets the ButtonText for this cell
        /// </summary>
        public string ButtonText
        {
            get { return _buttonText;}
            set { _buttonText = value; }
        }
        /// <summary>
        /// Gets the effective ButtonText for this cell
        /// </summary>
        public string EffectiveButtonText
        {
            get
            {
                // Empty button text falls back to the column's text. ButtonText must not be null,
                // because its Length is read here.
                if (ButtonText.Length == 0)
                {
                    return Column.ButtonText;
                }
                return ButtonText;
            }
        }
        /// <summary>
        /// Gets or sets the Button tooltip text for this cell
        /// </summary>
        public string ButtonToolTip { get { return _buttonTT; } set { _buttonTT = value; } }
        /// <summary>
        /// Gets or sets the Button image (if any) for this cell
        /// </summary>
        public Image ButtonImage { get { return _image; } set { _image = value; } }
        /// <summary>
        /// Gets or sets whether the button is displayed in the cell
        /// </summary>
        public bool ShowButton { get { return _showButton; } set { _showButton = value; } }
        private CellExpandMark _expandMark = CellExpandMark.None;
        /// <summary>
        /// Gets or sets the expand/collapse mark to display in the cell
        /// </summary>
        public CellExpandMark ExpandMark { get { return _expandMark; } set { _expandMark = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether or not the link is visible within the cell
        /// </summary>
        /// <remarks>
        /// This implementation always returns true
        /// </remarks>
        public bool LinkVisible { get { return true; } set { } }

        #endregion

        #region Overrides

        /// <summary>
        /// Overrides DataGridViewCell.Paint to paint this cell
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // With neither a button nor a mark there is nothing extra to draw, so the cell paints
            // exactly like a plain text box cell.
            if (!_showButton && _expandMark == CellExpandMark.None)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value,
                                                formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            }
            else
            {
                Rectangle cellRect = new Rectangle(cellBounds.Location, cellBounds.Size);
                if (_showButton)
                {
                    // When the button is docked right, the text area gives up ButtonWidth + 1
                    // pixels on the right. For example, a 120-wide cell with a 20-wide button
                    // leaves 99 for text.
                    cellRect = new Rectangle(cellBounds.Location, cellBounds.Size);
                    if (Column.ButtonDock == DockStyle.Right)
                    {
                        cellRect.Width -= Column.ButtonWidth + 1;
                    }
                }
                // These are whole-value comparisons, not flag tests. Only a call whose paintParts
                // is exactly one of these four single parts takes the plain path at the bottom.
                // Any combined set, including All, draws the button and mark.
                if (paintParts != DataGridViewPaintParts.SelectionBackground &&
                    paintParts != DataGridViewPaintParts.Border &&
                    paintParts != DataGridViewPaintParts.ContentBackground &&
                    paintParts != DataGridViewPaintParts.Background)
                {
                    // Shrink rectangle by mark width
                    if (_expandMark != CellExpandMark.None)
                    {
                        // The expand mark takes a fixed 16-pixel strip at the left. Moving the
                        // text area right by that much keeps the base text clear of it. For
                        // example, X 0, width 99 becomes X 16, width 83.
                        cellRect.Width -= 16;
                        cellRect.X += 16;
                    }
                    // Paint the base content
                    base.Paint(graphics, clipBounds, cellRect, rowIndex, cellState, value,
                                                    formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                    // Restore shrink of cell boundary
                    if (_expandMark != CellExpandMark.None)
                    {
                        // Undoes the shift above, so cellRect again holds the unshifted text
                        // bounds.
                        cellRect.Width += 16;
                        cellRect.X -= 16;
                    }
                    Pen linePen = new Pen(Column.DataGridView.GridColor);
                    // The button and mark backgrounds follow the row's selection colour, so they
                    // blend with the rest of the selected row.
                    bool rowSelected = DataGridView.Rows[rowIndex].Selected;

                    Rectangle buttonRect;
                    Rectangle markRect;
                    // Draw the button
                    if (_showButton)
                    {
                        // The button strip is ButtonWidth + 2 wide, ending at the cell's right
                        // edge. It is one pixel short in height so the grid's bottom line stays
                        // visible. For example, Right 200 and ButtonWidth 20 give X 178 and width
                        // 22.
                        buttonRect = new Rectangle(cellBounds.Right - Column.ButtonWidth - 2, cellBounds.Y, Column.ButtonWidth+2, cellBounds.Height-1);
                        using (SolidBrush buttonBrush = new SolidBrush(rowSelected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                        {
                            graphics.FillRectangle(buttonBrush, buttonRect);
                        }
                        // The mark strip is cleared here as well, before its own fill further
                        // down.
                        if (_expandMark != CellExpandMark.None)
                        {
                            markRect = new Rectangle(cellBounds.Left, cellBounds.Y, 16, cellBounds.Height - 1);
                            using(SolidBrush buttonBrush = new SolidBrush(rowSelected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                            {
                                graphics.FillRectangle(buttonBrush, markRect);
                            }
                        }
                        // Draws the right and bottom edges in the grid colour, so the button looks
                        // like a separate box inside the cell.
                        graphics.DrawLine(linePen, buttonRect.Right - 1, buttonRect.Top, buttonRect.Right - 1, buttonRect.Bottom);
                        graphics.DrawLine(linePen, buttonRect.Right - 1, buttonRect.Bottom, buttonRect.Left - 1, buttonRect.Bottom);
                        
                        Rectangle textRect = buttonRect;
                        textRect.X += 1;
                        textRect.Width = Column.ButtonWidth;
                        if (_image != null)
                        {
                            // Centres the image in the button area without scaling it. For
                            // example, Left 179, Width 20 and a 16-wide image give x = 179 + 10 -
                            // 8 = 181. An image larger than the button spills past its edges.
                            int x = textRect.Left + textRect.Width/2 - _image.Width/2;
                            int y = textRect.Top + textRect.Height/2 - _image.Height/2;
                            graphics.DrawImage(_image, x, y);
                        }
                        else
                        {
                            Size textSize = TextRenderer.MeasureText(EffectiveButtonText, cellStyle.Font);
                            // Clamps the measured width so the centring offset below never goes
                            // negative. For example, ButtonWidth 20 and text 30 wide become 18,
                            // giving x = 1. The string itself is drawn unclipped.
                            if (textSize.Width> Column.ButtonWidth - 2) textSize.Width = Column.ButtonWidth - 2;
                            int x = (Column.ButtonWidth - textSize.Width)/2;
                            int y = (cellBounds.Height - textSize.Height)/2;
                            graphics.DrawString(EffectiveButtonText, cellStyle.Font, SystemBrushes.ControlText, textRect.Left + x, cellBounds.Top + y);
                        }
                    }
                    // Draw the expand/collapse marker
                    if (_expandMark != CellExpandMark.None)
                    {
                        // The mark background covers a 16-pixel strip one pixel in from the left
                        // edge. The bitmap is then drawn at that same offset.
                        markRect = new Rectangle(cellBounds.X + 1, cellBounds.Y, 16, cellBounds.Height);
                        using (SolidBrush buttonBrush = new SolidBrush(rowSelected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                        {
                            graphics.FillRectangle(buttonBrush, markRect);
                        }
                        // Redraws the bottom grid line under the mark, because the fill above
                        // covers the full cell height.
                        graphics.DrawLine(linePen, markRect.X + 1, markRect.Bottom - 1, markRect.X + 15, markRect.Bottom - 1);

                        if (_expandMark == CellExpandMark.Expanded)
                        {
                            graphics.DrawImage(ControlImages.ExpandedBmp, cellBounds.X + 1, cellBounds.Y + 1);
                        }
                        else
                        {
                            graphics.DrawImage(ControlImages.CollapsedBmp, cellBounds.X + 1, cellBounds.Y + 1);
                        }

                    }
                    linePen.Dispose();
                }
                else
                {
                    base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value,
                                                    formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                }
            }
        }
        /// <summary>
        /// Overrides DataGridViewCell.OnKeyDown
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
        {
            if (this.DataGridView == null) return;
            if ((e.KeyCode == Keys.Enter || e.KeyCode == Keys.Space) && !e.Alt && !e.Control && !e.Shift)
            {
                // OR-ing Checked keeps any other state flags and marks the button as pressed while
                // the key is held.
                UpdateButtonState(ButtonState | ButtonState.Checked, rowIndex);
                e.Handled = true;
            }
        }
        /// <summary>
        /// Overrides DataGridViewCell.OnKeyUp
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e, int rowIndex)
        {
            if (this.DataGridView == null) return;
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Space)
            {
                // Releasing the key always clears the pressed look. The click is raised only when
                // no modifier is held, matching the key-down condition.
                UpdateButtonState(ButtonState & ~ButtonState.Checked, rowIndex);
                if (!e.Alt && !e.Control && !e.Shift)
                {
                    // The row is taken from this cell's RowIndex, not from the rowIndex argument.
                    DataGridViewRowEventArgs args = new DataGridViewRowEventArgs(this.DataGridView.Rows[this.RowIndex]);
                    this.OnButtonClick(args);
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Overrides DataGridViewCell.OnMouseDown
        /// </summary>
        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            if (this.DataGridView == null) return;
            // The mark and button tests are independent. A left press can fire Expand or Collapse
            // and also press the button if the two areas overlapped.
            if (e.Button == MouseButtons.Left &&
                PointInsideExpandMark(e.Location) && 
                _expandMark != CellExpandMark.None)
            {
                // The event raised is the opposite of the current mark. The mark itself is not
                // changed here, so handlers are expected to set ExpandMark.
                if (_expandMark == CellExpandMark.Expanded)
                {
                    OnCollapse();
                }
                else
                {
                    OnExpand();
                }
            }
            if (e.Button == MouseButtons.Left && PointInsideButton(e.Location))
                UpdateButtonState(_buttonState | ButtonState.Checked, e.RowIndex);
        }
        /// <summary>
        /// Overrides DataGridViewCell.OnMouseMove
        /// </summary>
        protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseMove (e);
            if (this.DataGridView == null) return;
            if (e.Button == MouseButtons.Left && PointInsideButton(e.Location)) 
                this.ToolTipText = _buttonTT;
        }
        /// <summary>
        /// Overrides DataGridViewCell.OnMouseUp
        /// </summary>
        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
        {
            if (this.DataGridView == null) return;
            if (e.Button == MouseButtons.Left)
            {
                // The state is captured before the reset, because the reset overwrites the value
                // the click check depends on.
                ButtonState oldBs = _buttonState;
                UpdateButtonState(ButtonState.Normal, e.RowIndex);
                // A click is raised only when the state was exactly Checked. A press combined with
                // other flags resets the button but raises no click.
                if (oldBs == ButtonState.Checked)
                {
                    this.OnButtonClick(new DataGridViewRowEventArgs(DataGridView.Rows[RowIndex]));
                }
            }
        }
        /// <summary>
        /// Overrides DataGridViewCell.OnLeave
        /// </summary>
        protected override void OnLeave(int rowIndex, bool throughMouseClick)
        {
            if (this.DataGridView == null) return;
            if (_buttonState != ButtonState.Normal)
            {
                UpdateButtonState(ButtonState.Normal, rowIndex);
            }
        }
        /// <summary>
        /// Overrides DataGridViewCell.OnMouseEnter
        /// </summary>
        protected override void OnMouseEnter(int rowIndex)
        {
            if (this.DataGridView == null) return;
            // The row bounds are checked because InvalidateCell rejects indexes outside the grid,
            // such as -1 for a shared row.
            if (this.ColumnIndex >= 0 && rowIndex >= 0 && rowIndex < this.DataGridView.Rows.Count)
                this.DataGridView.InvalidateCell(this.ColumnIndex, rowIndex);
            // If the mouse button is still pressed when entering the cell,
            // show the button as pressed.
            if (Control.MouseButtons == MouseButtons.Left)
                UpdateButtonState(this.ButtonState | ButtonState.Checked, rowIndex);
            // Show the tooltip for the button
            _defaultTT = this.ToolTipText;
            this.ToolTipText = ButtonToolTip;
        }
        /// <summary>
        /// Overrides DataGridViewCell.OnMouseLeave
        /// </summary>
        protected override void OnMouseLeave(int rowIndex)
        {
            if (this.DataGridView == null) return;
            if (this.ColumnIndex >= 0 && rowIndex >= 0 && rowIndex < this.DataGridView.Rows.Count)
                this.DataGridView.InvalidateCell(this.ColumnIndex, rowIndex);
            // Leaving the cell drops the pressed state, so a release outside the cell raises no
            // click.
            if (ButtonState != ButtonState.Normal)
                UpdateButtonState(ButtonState.Normal, rowIndex);
            this.ToolTipText = _defaultTT;
        }
        #endregion

        #region ICellWithButton Members
        /// <summary>
        /// Allows the cell to inform the ICellWithButton interface of the tooltip to use
        /// at the present time.
        /// </summary>
        /// <remarks>
        /// The implementation of this method should determine if the mouse pointer is
        /// over the button and return the value of the ToolTip for the button, if so
        /// Otherwise return the defaultToolTip.
        /// </remarks>
        /// <param name="defaultToolTip">The default tool tip for the cell</param>
        public string RefreshToolTip(string defaultToolTip)
        {
            // Control.MousePosition is in screen coordinates, so it is converted to the grid's
            // client coordinates, then to the cell's, before the hit test.
            Point mp = Control.MousePosition;
            Point p = DataGridView.PointToClient(mp);
            Rectangle cellRect = DataGridView.GetCellDisplayRectangle(ColumnIndex, RowIndex, true);
            p.Offset(-cellRect.Left, -cellRect.Top);
            if (PointInsideButton(p))
                return ButtonToolTip;
            return defaultToolTip;
        }
        internal void OnButtonClick(DataGridViewRowEventArgs e)
        {
            // The null check covers the case with no subscribers. With none, the click is silently
            // ignored.
            if (ButtonClick != null)
            {
                ButtonClick(this, e);
            }
        }
        /// <summary>
        /// Checks to see if the given point is within the button part of the cell
        /// </summary>
        /// <param name="p">A Point to test that is relative to the cell's origin</param>
        /// <returns>true if the point is within the button part of the cell, false otherwise</returns>
        public bool PointInsideButton(Point p)
        {
            // The test is made against Column.Width, not the cell's position. Both bounds are
            // exclusive. For example, Width 100 and ButtonWidth 20 accept X from 81 to 98 and Y
            // from 2 up to the cell height minus 1.
            return p.X > Column.Width - Column.ButtonWidth
                && p.X < Column.Width-1
                && p.Y > 1
                && p.Y < this.Size.Height;
        }
        /// <summary>
        /// Checks to see if the mouse location is within the expand/collapse mark
        /// </summary>
        /// <param name="p">A Point to test that is relative to the DataGridView origin</param>
        /// <returns>true if the point is within the expand/collapse mark part of the cell, false otherwise</returns>
        public bool PointInsideExpandMark(Point p)
        {
            // Accepts X from 2 to 13 inside the 16-pixel mark strip, so clicks on the strip's
            // outer pixels are ignored.
            return p.X > 1
                && p.X < 14
                && p.Y > 1
                && p.Y < this.Size.Height;
        }
        /// <summary>
        /// Provides a common method to update the button state
        /// </summary>
        public void UpdateButtonState(ButtonState newButtonState, int rowIndex)
        {
            // Setting the same state again does nothing, which avoids repeated repaints during
            // mouse moves and key repeats.
            if (ButtonState != newButtonState)
            {
                ButtonState = newButtonState;
                // Out-of-range rows, including -1 for shared rows, update the state without a
                // repaint.
                if (rowIndex >= 0 && rowIndex < this.DataGridView.Rows.Count)
                {
                    this.DataGridView.InvalidateCell(this.ColumnIndex, rowIndex);
                }
            }
        }

        internal void OnExpand()
        {
            // Expand and Collapse take the row from RowIndex. The cell must belong to a grid row
            // when they are raised.
            if (Expand != null)
            {
                Expand(this, new DataGridViewRowEventArgs(DataGridView.Rows[RowIndex]));
            }
        }

        internal void OnCollapse()
        {
            if (Collapse != null)
            {
                Collapse(this, new DataGridViewRowEventArgs(DataGridView.Rows[RowIndex]));
            }
        }

        #endregion
    }
}

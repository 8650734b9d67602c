using System.Windows.Forms;
using System.Drawing;

namespace Zalbemex.SqlProfiler.Controls
{
    /// <summary>
    /// Paints a red-to-background gradient bar in numeric cells, sized to the cell's share of the
    /// column maximum, and colours summary rows yellow.
    /// </summary>
    public class CustomCellPainter
    {
        /// <summary>
        /// A maxValue of 0 means "use the column's MaxValue extended property"; if that can't be
        /// read the cell is painted normally.
        /// </summary>
        public static void OnCellPainting(DataGridView grid, DataGridViewCellPaintingEventArgs e, double maxValue)
        {
            // Header row: nothing to paint here.
            if (e.RowIndex == -1) return;
            System.Data.DataRowView rowView = null;
            try
            {
                // Indexing or reading DataBoundItem can throw while the grid is being rebound, so
                // a failure just leaves rowView null.
                rowView = grid.Rows[e.RowIndex].DataBoundItem as System.Data.DataRowView;
            }
            catch
            { // Ignore errors
            }
            // Rows flagged "(All)" in RowError are summary rows; they get a yellow back colour and
            // no bar, including the first column.
            if ((rowView != null) && (rowView.Row != null) && (rowView.Row.RowError == "(All)"))
            {
                e.CellStyle.BackColor = Color.Yellow;
                return;
            }
            // The first column never gets a bar.
            if (e.ColumnIndex <= 0) return;
            if ((maxValue == 0) && (grid.DataSource != null))
            {
                try
                {
                    System.Data.DataTable data = grid.DataSource as System.Data.DataTable;
                    // Throws if the source isn't a DataTable, the property is missing, or it isn't
                    // a boxed double; any of these leaves maxValue at 0 and no bar is drawn.
                    maxValue = (double)data.Columns[e.ColumnIndex].ExtendedProperties["MaxValue"];
                }
                catch
                { //Don't worry
                }
            }

            // The bar is only drawn when the content background is part of this paint pass.
            if ((e.PaintParts & DataGridViewPaintParts.ContentBackground) == DataGridViewPaintParts.ContentBackground)
            {
                Rectangle rect = new Rectangle(e.CellBounds.Location, e.CellBounds.Size);
                rect.Width = rect.Width - 2;
                rect.Height = rect.Height - 1;

                //get value of the cell
                double number = 0;
                // Values that don't parse as a double stay 0 and get no bar.
                if(e.Value != null)
                    double.TryParse(e.Value.ToString(), out number);

                // A value above the maximum gets no bar rather than one wider than the cell;
                // negative values give a negative width and are also skipped below.
                if (0 != number && 0 != maxValue && maxValue >= number)
                {
                    //calculate the percent value of the cell
                    int width = (int)(number / maxValue * e.CellBounds.Width);
                    //make sure the width is greater than 0
                    if (width > 0)
                    {
                        //paint the cell as if it wasn't painted
                        e.PaintBackground(e.CellBounds, ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected));
                        //set default color
                        Color color = e.CellStyle.BackColor;

                        //change the rectangle of the cell to fill with the gradient brush
                        rect.Width = width;
                        // The brush rectangle is 2 px wider than the bar and starts 1 px further
                        // left, so the bar's own edges never land exactly on the pure end colours.
                        Rectangle r2 = new Rectangle(e.CellBounds.Location, e.CellBounds.Size);
                        r2.Width = width + 2;
                        r2.X -= 1;

                        //if cell is selected need to change the color of the fill or it will always be red
                        if ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
                        {
                            color = e.CellStyle.SelectionBackColor;
                        }

                        //create brush and fill in the rectangle with the brush
                        System.Drawing.Drawing2D.LinearGradientBrush gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(r2, Color.Red, color, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                        rect.Width = width;
                        e.Graphics.FillRectangle(gradientBrush, rect);
                        gradientBrush.Dispose();
                        //paint border if necessary ( this will paint the border for our modified gradient rectangle
                        e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
                        //paint the content of the cell
                        e.PaintContent(e.CellBounds);
                        // Marks the cell fully painted so the grid's default painting doesn't draw
                        // over the bar.
                        e.Handled = true;
                    }
                }
            }
        }
    }
}

/*
 * Checks how the owner-drawn controls paint by rendering them to bitmaps and testing the colours
 * of chosen pixels. Render copies a control's own drawing into a new bitmap of its size.
 * RenderInForm first hosts the control in a shown 400×300 form so it has a window and a layout
 * before capture. PaintBars builds a bound DataGridView whose CellPainting hands every cell to
 * CustomCellPainter.OnCellPainting, and Cell turns a row and an offset into one pixel of the value
 * column. PaintPanel calls RoundedPanel's protected OnPaint through reflection with a chosen clip,
 * so a partial repaint can be compared with a full one.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zalbemex.SqlProfiler.Controls;
using Zalbemex.SqlProfiler.Controls.WelcomePageRegionControl;

namespace Zalbemex.SqlProfiler.Tests
{
    public class PaintedControlTests
    {
        /// <summary>
        /// The bitmap takes the control's current Width and Height, so both must be above zero or
        /// the Bitmap constructor throws; the caller owns the bitmap and disposes it.
        /// </summary>
        internal static Bitmap Render(Control control)
        {
            Bitmap shot = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(shot, new Rectangle(Point.Empty, control.Size));
            return shot;
        }

        static Bitmap RenderInForm(Control control)
        {
            // Disposing the form on leaving the block also disposes the control, but the bitmap is
            // captured before that and stays usable.
            using (Form form = new Form { ClientSize = new Size(400, 300) })
            {
                form.Controls.Add(control);
                form.Show();
                // Pumps pending messages so the shown form creates its handles and lays out the
                // control before it is captured.
                Application.DoEvents();
                return Render(control);
            }
        }

        /// <summary>
        /// The green limit rejects white (255,255,255) and yellow (255,255,0) alike, so only
        /// reddish pixels count, such as a pure red (255,0,0).
        /// </summary>
        static bool Reddish(Color c)
        {
            return c.R > 200 && c.G < 200 && c.B < 200;
        }

        /// <summary>
        /// A grid of one key column and one value column, bound to a table, painted by CustomCellPainter.
        /// </summary>
        static Bitmap PaintBars(double maxArgument, object columnMax, params object[] values)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Value", typeof(double));
            // MaxValue is stored only when one is given, so a test can leave it out and see how
            // the painter behaves without a column maximum.
            if (columnMax != null) table.Columns[1].ExtendedProperties["MaxValue"] = columnMax;
            foreach (object value in values) table.Rows.Add("row", value);
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, RowHeadersVisible = false, AllowUserToAddRows = false };
            // The lambda captures the grid, and maxArgument reaches every cell paint unchanged.
            grid.CellPainting += delegate(object s, DataGridViewCellPaintingEventArgs e) { CustomCellPainter.OnCellPainting(grid, e, maxArgument); };
            using (Form form = new Form { ClientSize = new Size(400, 300) })
            {
                form.Controls.Add(grid);
                form.Show();
                // The columns exist only once the table is bound, so the value column is widened
                // to 200 after this line.
                grid.DataSource = table;
                grid.Columns[1].Width = 200;
                // Without this, a selected cell would be painted in the selection colour and hide
                // the bar colour being tested.
                grid.ClearSelection();
                // With two or more values the last row carries the "(All)" error, which the yellow
                // test expects to see painted as a summary row; a single value leaves the error
                // empty.
                table.Rows[table.Rows.Count - 1].RowError = values.Length > 1 ? "(All)" : "";
                Application.DoEvents();
                return Render(grid);
            }
        }

        /// <summary>
        /// x counts from one pixel past the key column, so x = 3 reads pixel 104 and x = -98 reads
        /// pixel 3 of the key column; row 0 is read at y = 27 and row 1 at y = 49.
        /// </summary>
        static Color Cell(Bitmap shot, int row, int x)
        {
            // Column 0 is 100 wide; rows are 22 high below a 23-pixel header; y stays above the text.
            return shot.GetPixel(101 + x, 23 + row * 22 + 4);
        }

        [Fact]
        public void CustomCellPainterDrawsARedBarSizedToTheValuesShareOfTheMaximum()
        {
            // A value of 50 against a maximum of 100 should cover about half of the 200-pixel
            // column, so pixel 3 is red, pixel 150 is past the bar, and the key column has no bar.
            using (Bitmap shot = PaintBars(100, null, 50.0))
            {
                Assert.True(Reddish(Cell(shot, 0, 3)));
                Assert.False(Reddish(Cell(shot, 0, 150)));
                Assert.False(Reddish(Cell(shot, 0, -98)));
            }
        }

        [Fact]
        public void CustomCellPainterTakesTheColumnsMaxValueWhenTheArgumentIsZero()
        {
            // With a maxArgument of zero, the column's MaxValue of 50 scales the bar, so a value
            // of 50 shows red at x = 3; without that property no bar is drawn.
            using (Bitmap shot = PaintBars(0, 50.0, 50.0))
            {
                Assert.True(Reddish(Cell(shot, 0, 3)));
            }
            using (Bitmap shot = PaintBars(0, null, 50.0))
            {
                Assert.False(Reddish(Cell(shot, 0, 3)));
            }
        }

        [Fact]
        public void CustomCellPainterDrawsNoBarAboveTheMaximumAndPaintsSummaryRowsYellow()
        {
            // A value of 150 against a maximum of 100 draws no bar in row 0, while the second and
            // last row, which carries "(All)", is yellow in both columns.
            using (Bitmap shot = PaintBars(100, null, 150.0, 50.0))
            {
                Assert.False(Reddish(Cell(shot, 0, 3)));
                Assert.Equal(Color.Yellow.ToArgb(), Cell(shot, 1, 3).ToArgb());
                Assert.Equal(Color.Yellow.ToArgb(), Cell(shot, 1, -50).ToArgb());
            }
        }

        [Fact]
        public void LinedGroupBoxDrawsItsTextAndALineToTheRightEdge()
        {
            LinedGroupBox box = new LinedGroupBox { Text = "Options", Size = new Size(200, 60), LineColor = Color.Red };
            using (Bitmap shot = RenderInForm(box))
            {
                // Scans down column 190 for the first red pixel, which is the line's row; the same
                // row at x = 2 must not be red, so the line does not reach the left edge.
                int y = 0;
                while (y < 20 && shot.GetPixel(190, y).ToArgb() != Color.Red.ToArgb()) y++;
                Assert.InRange(y, 1, 15);
                Assert.NotEqual(Color.Red.ToArgb(), shot.GetPixel(2, y).ToArgb());
            }
        }

        class HoverButton : RoundedButton
        {
            /// <summary>
            /// Calls the protected mouse handlers directly, so hover is tested without moving the
            /// pointer.
            /// </summary>
            public void Hover(bool on) { if (on) OnMouseEnter(EventArgs.Empty); else OnMouseLeave(EventArgs.Empty); }
        }

        [Fact]
        public void RoundedButtonAndPanelFillTheirShapeAndTakeHoverColours()
        {
            HoverButton button = new HoverButton { Size = new Size(100, 30), BackColor = Color.Black };
            using (Bitmap shot = RenderInForm(button))
            {
                // The centre is WhiteSmoke while the corner keeps the black BackColor, which shows
                // the fill follows a rounded shape rather than the whole rectangle.
                Assert.Equal(Color.WhiteSmoke.ToArgb(), shot.GetPixel(50, 15).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), shot.GetPixel(0, 0).ToArgb());
            }
            // A fresh button in a default-sized form: Hover(true) turns the face LightYellow and
            // Hover(false) brings back WhiteSmoke, each checked on a new capture.
            button = new HoverButton { Size = new Size(100, 30) };
            using (Form form = new Form())
            {
                form.Controls.Add(button);
                form.Show();
                button.Hover(true);
                using (Bitmap shot = Render(button)) Assert.Equal(Color.LightYellow.ToArgb(), shot.GetPixel(50, 15).ToArgb());
                button.Hover(false);
                using (Bitmap shot = Render(button)) Assert.Equal(Color.WhiteSmoke.ToArgb(), shot.GetPixel(50, 15).ToArgb());
            }
            RoundedPanel panel = new RoundedPanel { Size = new Size(200, 60), BackColor = Color.Black };
            using (Bitmap shot = RenderInForm(panel))
            {
                Assert.Equal(Color.WhiteSmoke.ToArgb(), shot.GetPixel(100, 30).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), shot.GetPixel(1, 1).ToArgb());
            }
            // A repaint of a small part, as when a window uncovers it, draws there what the whole paint draws.
            Rectangle part = new Rectangle(90, 20, 20, 20);
            using (Bitmap whole = PaintPanel(panel, new Rectangle(Point.Empty, panel.Size)))
            using (Bitmap repaired = PaintPanel(panel, part))
            {
                // Every pixel of the 20×20 part must match; outside the part the repaired bitmap
                // stays blank, so only the part is compared.
                for (int x = part.Left; x < part.Right; x++)
                    for (int y = part.Top; y < part.Bottom; y++)
                        Assert.Equal(whole.GetPixel(x, y), repaired.GetPixel(x, y));
            }
        }

        /// <summary>
        /// The Graphics clip and the event's ClipRectangle are set to the same rectangle, as they
        /// would be for a window repaint.
        /// </summary>
        static Bitmap PaintPanel(RoundedPanel panel, Rectangle clip)
        {
            Bitmap shot = new Bitmap(panel.Width, panel.Height);
            using (Graphics graphics = Graphics.FromImage(shot))
            {
                graphics.SetClip(clip);
                typeof(RoundedPanel).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(panel, new object[] { new PaintEventArgs(graphics, clip) });
            }
            return shot;
        }

        [Fact]
        public void WelcomePageRegionControlPaintsARoundedRegionWithATitleBandAndCaption()
        {
            WelcomePageRegionControl region = new WelcomePageRegionControl
            {
                Size = new Size(200, 150), BackColor = Color.Black,
                RegionColor = Color.White, TitleBackColor = Color.RoyalBlue, RegionCaption = "Start",
            };
            // Pixel (1,1) keeps the black BackColor, (180,20) lies in the RoyalBlue title band and
            // (100,80) in the white body; any white pixel in x 15–59, y 5–19 is taken as the
            // caption drawn over the band.
            using (Bitmap shot = RenderInForm(region))
            {
                Assert.Equal(Color.Black.ToArgb(), shot.GetPixel(1, 1).ToArgb());
                Assert.Equal(Color.RoyalBlue.ToArgb(), shot.GetPixel(180, 20).ToArgb());
                Assert.Equal(Color.White.ToArgb(), shot.GetPixel(100, 80).ToArgb());
                bool caption = false;
                for (int x = 15; x < 60; x++)
                    for (int y = 5; y < 20; y++)
                        caption |= shot.GetPixel(x, y).ToArgb() == Color.White.ToArgb();
                Assert.True(caption);
            }
        }
    }
}

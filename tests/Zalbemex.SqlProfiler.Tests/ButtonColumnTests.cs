/*
 * Drives each of the two button columns through a real DataGridView on a shown form. Mouse events
 * go to the grid and key events to one cell, and each raised ButtonClick, Expand or Collapse is
 * recorded as its name and row in a list. Every test calls Show first, which builds the grid,
 * picks the cell under test and its bounds, and hooks the handlers. Click and Key then act at
 * offsets inside those bounds, and Dispose closes the form after each test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zalbemex.SqlProfiler.Controls;

namespace Zalbemex.SqlProfiler.Tests
{
    /// <summary>
    /// Both button columns, in a real grid on a shown form: the grid hands its mouse events to the cells.
    /// </summary>
    public class ButtonColumnTests : IDisposable
    {
        /// <summary>
        /// Exposes the grid's protected mouse handlers, so a test can press and release at a point
        /// without a real pointer.
        /// </summary>
        class Grid : DataGridView
        {
            public void Press(Point p) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
            public void Release(Point p) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
        }

        readonly Form form = new Form();
        readonly Grid grid = new Grid { Dock = DockStyle.Fill, RowHeadersVisible = false, AllowUserToAddRows = false };
        readonly List<string> events = new List<string>();
        ICellWithButton cell;
        Rectangle bounds;

        /// <summary>
        /// The second row's cell is the one under test, so a correct event reports row 1 rather
        /// than a default 0. The form is shown and its messages pumped before the display rectangle
        /// is read, so that the grid has been laid out.
        /// </summary>
        void Show(DataGridViewColumn column)
        {
            column.Width = 120;
            ((IColumnWithButton)column).ButtonText = "...";
            grid.Columns.Add(column);
            grid.Rows.Add("first");
            grid.Rows.Add("second");
            form.Controls.Add(grid);
            form.Show();
            Application.DoEvents();
            cell = (ICellWithButton)grid.Rows[1].Cells[0];
            cell.ButtonClick += delegate(object s, DataGridViewRowEventArgs e) { events.Add("click " + e.Row.Index); };
            cell.Expand += delegate(object s, DataGridViewRowEventArgs e) { events.Add("expand " + e.Row.Index); };
            cell.Collapse += delegate(object s, DataGridViewRowEventArgs e) { events.Add("collapse " + e.Row.Index); };
            bounds = grid.GetCellDisplayRectangle(0, 1, false);
        }

        /// <summary>
        /// x is measured from the cell's left edge and y sits 5 pixels below its top, so press and
        /// release fall on the same point inside the cell.
        /// </summary>
        void Click(int x)
        {
            Point p = new Point(bounds.X + x, bounds.Y + 5);
            grid.Press(p);
            grid.Release(p);
        }

        // Mono's DataGridView does not hand keys to its cells; .NET's calls these two on the current cell.
        void Key(Keys keys)
        {
            foreach (string name in new[] { "OnKeyDown", "OnKeyUp" })
            {
                // Each key is sent as a press and a release, with row index 1, the row of the cell
                // under test.
                typeof(DataGridViewCell).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(cell, new object[] { new KeyEventArgs(keys), 1 });
            }
        }

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>
        /// Each case gets a new column, since a column can belong to only one grid.
        /// </summary>
        public static IEnumerable<object[]> Columns()
        {
            yield return new object[] { new DataGridViewLinkButtonColumn() };
            yield return new object[] { new DataGridViewTextButtonColumn() };
        }

        [Theory, MemberData(nameof(Columns))]
        public void PressAndReleaseInsideTheButtonRaisesButtonClickWithTheRow(DataGridViewColumn column)
        {
            Show(column);
            // Offset 110 of the cell's 120 pixels lies at its right end, where the button is.
            Click(110);
            Assert.Equal(new[] { "click 1" }, events);
        }

        [Theory, MemberData(nameof(Columns))]
        public void PressOutsideTheButtonOrReleaseOutsideTheCellRaisesNoClick(DataGridViewColumn column)
        {
            Show(column);
            // Offset 50 falls in the cell's text, left of the button. The following pair presses
            // on the button but releases 10 pixels above the cell.
            Click(50);
            Point inside = new Point(bounds.X + 110, bounds.Y + 5);
            grid.Press(inside);
            grid.Release(new Point(bounds.X + 110, bounds.Y - 10));
            Assert.Empty(events);
        }

        [Theory, MemberData(nameof(Columns))]
        public void ReturnOrSpaceClickTheButtonUnlessAModifierIsHeld(DataGridViewColumn column)
        {
            Show(column);
            Key(Keys.Return);
            Key(Keys.Space);
            // Only plain Return and Space count; with Shift, Control or Alt held no click is
            // raised, giving two clicks in all.
            Key(Keys.Return | Keys.Shift);
            Key(Keys.Space | Keys.Control);
            Key(Keys.Return | Keys.Alt);
            Assert.Equal(new[] { "click 1", "click 1" }, events);
        }

        [Theory, MemberData(nameof(Columns))]
        public void PressOnTheMarkRaisesExpandWhenCollapsedAndCollapseWhenExpanded(DataGridViewColumn column)
        {
            Show(column);
            // Offset 5 is in the mark strip at the cell's left. This first press, with the mark as
            // the cell was made, raises nothing.
            Click(5);
            cell.ExpandMark = CellExpandMark.Collapsed;
            Click(5);
            cell.ExpandMark = CellExpandMark.Expanded;
            Click(5);
            Assert.Equal(new[] { "expand 1", "collapse 1" }, events);
        }

        [Fact]
        public void TheLinkClickOfAPressOnTheMarkIsSwallowed()
        {
            Show(new DataGridViewLinkButtonColumn());
            DataGridViewLinkButtonCell link = (DataGridViewLinkButtonCell)cell;
            // Visited tracking is turned on so that a followed link would show in LinkVisited.
            link.TrackVisitedState = true;
            link.ExpandMark = CellExpandMark.Collapsed;
            Click(5);
            // After a press on the mark the cell turns off content activation, so the link neither
            // activates nor becomes visited; the later press on the text turns it back on.
            Assert.False(link.AllowContentsActivation);
            Assert.False(link.LinkVisited);
            Click(50);
            Assert.True(link.AllowContentsActivation);
        }

        [Fact]
        public void LinkVisibleSwitchesBetweenLinkAndPlainTextColours()
        {
            Show(new DataGridViewLinkButtonColumn());
            DataGridViewLinkButtonCell link = (DataGridViewLinkButtonCell)cell;
            link.LinkVisible = false;
            Assert.Equal(SystemColors.WindowText, link.LinkColor);
            Assert.Equal(LinkBehavior.NeverUnderline, link.LinkBehavior);
            link.LinkVisible = true;
            Assert.Equal(Color.Blue, link.LinkColor);
            Assert.Equal(LinkBehavior.HoverUnderline, link.LinkBehavior);
        }

        [Theory, MemberData(nameof(Columns))]
        public void ACellPaintingItsExpandMarkDrawsTheBitmapInTheMarkStrip(DataGridViewColumn column)
        {
            Show(column);
            cell.ExpandMark = CellExpandMark.Collapsed;
            // Selecting the row gives the mark strip the selection back colour, which the first
            // pixel check compares.
            grid.Rows[1].Selected = true;
            using (Bitmap shot = new Bitmap(grid.Width, grid.Height))
            {
                grid.DrawToBitmap(shot, new Rectangle(Point.Empty, grid.Size));
                // The point 14 right and 12 down lies in the strip but past the 9x9 mark, since
                // the mark covers (4, 4); so it shows only the strip's background.
                Color strip = shot.GetPixel(bounds.X + 14, bounds.Y + 12);
                Assert.Equal(grid.DefaultCellStyle.SelectionBackColor.ToArgb(), strip.ToArgb());
                // The placeholder mark is a white 9x9 bitmap drawn at the strip's top left.
                Assert.Equal(Color.White.ToArgb(), shot.GetPixel(bounds.X + 4, bounds.Y + 4).ToArgb());
            }
        }
    }
}

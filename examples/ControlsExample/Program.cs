/*
 * Starts the control library's demo with a splash screen, shown on its own thread for about two
 * seconds. Then it builds one form with a flow panel holding one of each control and a status
 * label at the bottom. Every event handler reports through that shared label. The form is built
 * only after the splash has left Application.OpenForms, and Application.Run then runs the message
 * loop until the form closes.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Zalbemex.SqlProfiler.Controls;
using Zalbemex.SqlProfiler.Controls.ExplorerBar;
using Zalbemex.SqlProfiler.Controls.Plugins;
using Zalbemex.SqlProfiler.Controls.WelcomePageRegionControl;

// Shows the control library: the splash screen while it starts, then one form with each control once.
static class Program
{
    /// <summary>
    /// Static so that MonthCalendarView and the handlers made in MakeGrid and Main all write to the
    /// one label.
    /// </summary>
    static readonly Label status = new Label { Dock = DockStyle.Bottom, Text = "Ready" };

    [STAThread]
    static void Main()
    {
        // Set before ShowAsyncSplash so that the splash opens with this text.
        SplashScreen.StatusText = "Starting the controls example...";
        SplashScreen.ShowAsyncSplash(0, 0.05, 20);
        Thread.Sleep(1000);
        SplashScreen.StatusText = "Almost there...";
        Thread.Sleep(1000);
        // CloseAsyncSplash returns at once while the splash fades out on its own thread, so the
        // loop below waits for its form to leave OpenForms.
        SplashScreen.CloseAsyncSplash();
        // libgdiplus draws text through pango, which crashes when two threads draw at once: under
        // Mono no control is made until the splash, painting on its own thread, has faded out.
        while (Application.OpenForms.Count > 0)
        {
            Thread.Sleep(50);
        }

        Form form = new Form { Text = "Zalbemex SQL Profiler controls", ClientSize = new Size(1000, 700) };
        FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
        form.Controls.Add(panel);
        // Adding the Fill panel before the Bottom label matters: WinForms docks controls from the
        // end of the collection, so the label takes its strip first and the panel fills what
        // remains.
        form.Controls.Add(status);
        panel.Controls.Add(MakeGrid());

        RoundedButton button = new RoundedButton { Text = "Rounded button", Size = new Size(140, 30) };
        button.Click += delegate { status.Text = "Rounded button clicked"; };
        LinedGroupBox groupBox = new LinedGroupBox { Text = "Lined group box", Size = new Size(200, 60) };
        RoundedPanel roundedPanel = new RoundedPanel { Text = "Rounded panel", Size = new Size(200, 60) };
        WelcomePageRegionControl region = new WelcomePageRegionControl { RegionCaption = "Welcome page region", Size = new Size(250, 150) };
        XPListBox listBox = new XPListBox { Size = new Size(120, 80) };
        listBox.Items.AddRange(new object[] { "XPListBox", "item 2" });
        XPListView listView = new XPListView { View = View.List, Size = new Size(120, 80) };
        listView.Items.Add("XPListView");
        XPTreeView treeView = new XPTreeView { Size = new Size(120, 80) };
        treeView.Nodes.Add("XPTreeView").Nodes.Add("child");
        XPTextBox textBox = new XPTextBox { Text = "XPTextBox", Width = 120 };
        panel.Controls.AddRange(new Control[] { button, groupBox, roundedPanel, region, listBox, listView, treeView, textBox, MakeToolStrip() });
        // The page runs the given delegate when its Restart plugin button is clicked, as
        // HostedControlTests checks.
        panel.Controls.Add(new Page_PerfmonProblem(delegate { status.Text = "Restart plugin pressed"; }));
        Application.Run(form);
    }

    /// <summary>
    /// Builds a four-column grid with three rows. Column 1 is a link-with-button column, column 2 a
    /// text-with-button column, and column 3 holds the values 30, 60 and 90 that CustomCellPainter
    /// paints.
    /// </summary>
    static DataGridView MakeGrid()
    {
        DataGridView grid = new DataGridView { Size = new Size(460, 140), RowHeadersVisible = false, AllowUserToAddRows = false };
        grid.Columns.Add("Name", "Name");
        grid.Columns.Add(new DataGridViewLinkButtonColumn { HeaderText = "Link with button", ButtonText = "...", Width = 130 });
        grid.Columns.Add(new DataGridViewTextButtonColumn { HeaderText = "Text with button", ButtonText = "?", Width = 130 });
        grid.Columns.Add("Duration", "Duration (bar)");
        for (int i = 1; i <= 3; i++)
        {
            grid.Rows.Add("row " + i, "link " + i, "text " + i, (i * 30).ToString());
            for (int c = 1; c <= 2; c++)
            {
                // Rows are zero-based, hence i - 1. The index c runs over the two button columns,
                // whose cells implement ICellWithButton.
                ICellWithButton cell = (ICellWithButton)grid.Rows[i - 1].Cells[c];
                // A mark is set so that a press at its place raises Expand; with the mark left as
                // the cell was made, ButtonColumnTests sees no event.
                cell.ExpandMark = CellExpandMark.Collapsed;
                cell.ButtonToolTip = "Button of row " + i;
                cell.ButtonClick += delegate(object s, DataGridViewRowEventArgs e) { status.Text = "Button clicked in row " + (e.Row.Index + 1); };
                // The handler sets the new mark and invalidates the row so the mark is repainted.
                // With Expanded set, the next press on the mark raises Collapse.
                cell.Expand += delegate(object s, DataGridViewRowEventArgs e) { ((ICellWithButton)s).ExpandMark = CellExpandMark.Expanded; grid.InvalidateRow(e.Row.Index); status.Text = "Expanded row " + (e.Row.Index + 1); };
                cell.Collapse += delegate(object s, DataGridViewRowEventArgs e) { ((ICellWithButton)s).ExpandMark = CellExpandMark.Collapsed; grid.InvalidateRow(e.Row.Index); status.Text = "Collapsed row " + (e.Row.Index + 1); };
            }
        }
        // Only cells of column 3 are handed to CustomCellPainter.
        grid.CellPainting += delegate(object s, DataGridViewCellPaintingEventArgs e) { if (e.ColumnIndex == 3) CustomCellPainter.OnCellPainting(grid, e, 100); };
        return grid;
    }

    /// <summary>
    /// The drop-down button's list holds a ToolStripControlView wrapping the calendar view, so
    /// opening the list shows the calendar.
    /// </summary>
    static ToolStrip MakeToolStrip()
    {
        ToolStripDropDownButton dropDownButton = new ToolStripDropDownButton("Tool strip drop-down");
        dropDownButton.DropDownItems.Add(new ToolStripControlView(new MonthCalendarView()));
        ToolStrip toolStrip = new ToolStrip { Dock = DockStyle.None };
        toolStrip.Items.Add(dropDownButton);
        return toolStrip;
    }

    /// <summary>
    /// A user control that ToolStripControlView hosts; it closes the drop-down that holds it.
    /// </summary>
    class MonthCalendarView : UserControl
    {
        /// <summary>
        /// ToolStripControlView assigns itself here when it wraps this control, as
        /// HostedControlTests checks; the property is null until then.
        /// </summary>
        public ToolStripControlView ToolStripHost { get; set; }

        public MonthCalendarView()
        {
            MonthCalendar calendar = new MonthCalendar();
            // DropDownOwner is the drop-down that holds the view, so picking a date closes the
            // list. It would be null if the view sat directly on a ToolStrip.
            calendar.DateSelected += delegate { status.Text = "Picked " + calendar.SelectionStart.ToShortDateString(); ToolStripHost.DropDownOwner.Close(); };
            Controls.Add(calendar);
            // Sizing the user control to the calendar lets the calendar fill it exactly.
            Size = calendar.Size;
        }
    }
}

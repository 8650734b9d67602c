/*
 * Shows a form with four XP-styled controls, then forces each one to paint its non-client area and
 * client area. The test passes if neither paint throws and each control stays visible.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zalbemex.SqlProfiler.Controls.ExplorerBar;

namespace Zalbemex.SqlProfiler.Tests
{
    public class XPControlsTests
    {
        /// <summary>
        /// Hands the control WM_PRINT for its non-client area, where a themed border would be drawn.
        /// </summary>
        static void Print(Control control)
        {
            // The device context in wParam is null, and PRF_NONCLIENT in lParam asks only for the
            // border area.
            object[] message = { Message.Create(control.Handle, (int)WindowMessageFlags.WM_PRINT, IntPtr.Zero, (IntPtr)WmPrintFlags.PRF_NONCLIENT) };
            // Reflection calls the protected WndProc so the message is handled right away rather
            // than queued.
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, message);
        }

        [Fact]
        public void XPControlsShowAndPaintTheirDefaultBorderOffWindows()
        {
            using (Form form = new Form())
            {
                form.Controls.AddRange(new Control[]
                {
                    new XPListBox { BorderStyle = BorderStyle.Fixed3D },
                    new XPListView { BorderStyle = BorderStyle.Fixed3D },
                    new XPTreeView { BorderStyle = BorderStyle.Fixed3D },
                    new XPTextBox { ReadOnly = true },
                });
                form.Show();
                // Pending messages, including the first paints after Show, are processed before
                // the explicit print.
                Application.DoEvents();
                foreach (Control control in form.Controls)
                {
                    // A themed border would call uxtheme.dll, which is not here (DllNotFoundException).
                    Print(control);
                    // Refresh repaints the client area synchronously.
                    control.Refresh();
                    Assert.True(control.Visible);
                }
            }
        }
    }
}

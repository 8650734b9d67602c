using System;
using System.Windows.Forms;
using Xunit;
using Zalbemex.SqlProfiler.Controls.ExplorerBar;

namespace Zalbemex.SqlProfiler.Tests
{
    public class XPControlsTests
    {
        const int WM_PRINT = 0x317, PRF_NONCLIENT = 0x2;

        class PrintedListBox : XPListBox { public void Print() { Message m = Message.Create(Handle, WM_PRINT, IntPtr.Zero, (IntPtr)PRF_NONCLIENT); WndProc(ref m); } }
        class PrintedListView : XPListView { public void Print() { Message m = Message.Create(Handle, WM_PRINT, IntPtr.Zero, (IntPtr)PRF_NONCLIENT); WndProc(ref m); } }
        class PrintedTreeView : XPTreeView { public void Print() { Message m = Message.Create(Handle, WM_PRINT, IntPtr.Zero, (IntPtr)PRF_NONCLIENT); WndProc(ref m); } }
        class PrintedTextBox : XPTextBox { public void Print() { Message m = Message.Create(Handle, WM_PRINT, IntPtr.Zero, (IntPtr)PRF_NONCLIENT); WndProc(ref m); } }

        [Fact]
        public void XPControlsShowAndPaintTheirDefaultBorderOffWindows()
        {
            PrintedListBox listBox = new PrintedListBox { BorderStyle = BorderStyle.Fixed3D };
            PrintedListView listView = new PrintedListView { BorderStyle = BorderStyle.Fixed3D };
            PrintedTreeView treeView = new PrintedTreeView { BorderStyle = BorderStyle.Fixed3D };
            PrintedTextBox textBox = new PrintedTextBox { ReadOnly = true };
            using (Form form = new Form())
            {
                form.Controls.AddRange(new Control[] { listBox, listView, treeView, textBox });
                form.Show();
                Application.DoEvents();
                // A themed border would call uxtheme.dll, which is not here (DllNotFoundException).
                listBox.Print();
                listView.Print();
                treeView.Print();
                textBox.Print();
                foreach (Control c in form.Controls)
                {
                    Assert.True(c.Visible);
                    c.Refresh();
                }
            }
        }
    }
}

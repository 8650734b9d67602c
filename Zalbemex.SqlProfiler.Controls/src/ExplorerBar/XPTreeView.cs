/*
 * Gives a TreeView a themed border when visual styles are on and BorderStyle is Fixed3D. A
 * WM_PRINT that includes the non-client area gets the Edit class border painted over it in four
 * 2-pixel strips. The result of VisualStylesEnabled is cached in a field by the constructor and by
 * OnSystemColorsChanged, and WndProc only reads that field. The base always handles the message
 * before the strips are drawn, so they cover the default border.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

#endregion

namespace Zalbemex.SqlProfiler.Controls.ExplorerBar
{
    /// <summary>
    /// Represents a XP TreeView control.
    /// </summary>
    public class XPTreeView : TreeView
    {
        /// <summary>
        /// WM_PRINT supplies the device context in WParam and the drawing flags in LParam.
        /// PRF_NONCLIENT signals that the border area is included.
        /// </summary>
        private const int WM_PRINT = 0x317;
        private const int PRF_NONCLIENT = 0x2;
        private const int NO_ERROR = 0;
        /// <summary>
        /// The comctl32 major version must exceed this value: 6 passes, 5 fails.
        /// </summary>
        private const int COMCTL32_DLLVER_MAJOR = 5;
        private const int BP_BORDER = 1;
        private const int BP_BORDER_NORMAL = 1;

        /// <summary>
        /// Cache if we're using visual styles for speed
        /// </summary>
        private bool visualStylesEnabled;

        // Methods
        /// <summary>
        /// Creates a new instance of the <see cref="XPTreeView"/> class.
        /// </summary>
        public XPTreeView()
        {
            // This constructor and OnSystemColorsChanged are the only places that set the cached
            // flag.
            this.visualStylesEnabled = this.VisualStylesEnabled;
        }

        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            this.visualStylesEnabled = this.VisualStylesEnabled;
        }

        /// <summary>
        /// Gets a value indicating whether the control has visual styles.
        /// </summary>
        protected bool VisualStylesEnabled
        {
            get
            {
                // The checks are chained: an NT platform at 5.1 or above (5.0 fails, 5.1 and 6.0
                // pass), then an active theme applied to this application, then the comctl32
                // version query. Anything that fails along the way, including the query itself,
                // yields false.
                OperatingSystem osInfo = Environment.OSVersion;
                // Make sure we are running under XP
                if ((osInfo.Platform == PlatformID.Win32NT) &&
                    (((osInfo.Version.Major == 5) && (osInfo.Version.Minor >= 1)) ||
                    (osInfo.Version.Major > 5)))
                {

                    if (UxTheme.IsThemeActive() && UxTheme.IsAppThemed())
                    {
                        // Make sure comctrl32.dll is actually a high enough version
                        DLLVERSIONINFO vinfo = new DLLVERSIONINFO();
                        // cbSize must hold the structure size before DllGetVersion is called.
                        vinfo.cbSize = Marshal.SizeOf(typeof(DLLVERSIONINFO));
                        if (NativeMethods.DllGetVersion(ref vinfo) == NO_ERROR)
                        {
                            return vinfo.dwMajorVersion > COMCTL32_DLLVER_MAJOR;
                        }
                    }
                }
                return false;
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // Border styles other than Fixed3D keep their default appearance.
            if (!this.visualStylesEnabled || (this.BorderStyle != BorderStyle.Fixed3D))
            {
				return;
            }
            if (m.Msg == WM_PRINT)
            {
                // Only prints that include the non-client area have a border to redraw.
                if ((m.LParam.ToInt32() & PRF_NONCLIENT) == PRF_NONCLIENT)
                {
                    IntPtr hTheme = UxTheme.OpenThemeData(this.Handle, UxTheme.WindowClasses.Edit);
                    if (hTheme != IntPtr.Zero)
                    {
                        int borderPartID = BP_BORDER;
                        int borderStateID = BP_BORDER_NORMAL;
                        
                        // r is the whole control from 0,0 to Width,Height. Every call draws the
                        // full themed border into r, but the second rectangle clips it to a single
                        // 2-pixel strip. For a 180x300 tree: x 0..2, y 0..2, x 178..180, y
                        // 298..300.
                        RECT r = new RECT();
                        r.right = this.Width;
                        r.bottom = this.Height;
                        RECT rSource = new RECT();
                        // Left border
                        rSource.left = r.left;
                        rSource.top = r.top;
                        rSource.right = r.left + 2;
                        rSource.bottom = r.bottom;
                        UxTheme.DrawThemeBackground(hTheme, m.WParam, borderPartID, borderStateID, ref r, ref rSource);
                        // Top border
                        rSource.left = r.left;
                        rSource.top = r.top;
                        rSource.right = r.right;
                        rSource.bottom = r.top + 2;
                        UxTheme.DrawThemeBackground(hTheme, m.WParam, borderPartID, borderStateID, ref r, ref rSource);
                        // Right border
                        rSource.left = r.right - 2;
                        rSource.top = r.top;
                        rSource.right = r.right;
                        rSource.bottom = r.bottom;
                        UxTheme.DrawThemeBackground(hTheme, m.WParam, borderPartID, borderStateID, ref r, ref rSource);
                        // Bottom border
                        rSource.left = r.left;
                        rSource.top = r.bottom - 2;
                        rSource.right = r.right;
                        rSource.bottom = r.bottom;
                        UxTheme.DrawThemeBackground(hTheme, m.WParam, borderPartID, borderStateID, ref r, ref rSource);
                    }
                    UxTheme.CloseThemeData(hTheme);
                }
            }
        }
    }
}

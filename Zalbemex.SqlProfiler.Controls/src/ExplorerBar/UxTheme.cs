using System;
using System.Runtime.InteropServices;

namespace Zalbemex.SqlProfiler.Controls.ExplorerBar
{
    /// <summary>
    /// The Windows theme API of uxtheme.dll, as the XP controls call it.
    /// </summary>
    internal class UxTheme
    {
        /// <summary>
        /// Theme class names passed to OpenThemeData.
        /// </summary>
        internal class WindowClasses
        {
            public const string Edit = "EDIT";
        }

        [DllImport("UxTheme.dll")]
        public static extern bool IsThemeActive();

        [DllImport("UxTheme.dll")]
        public static extern bool IsAppThemed();

        [DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr OpenThemeData(IntPtr hwnd, string classList);

        [DllImport("UxTheme.dll")]
        public static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref RECT rect, ref RECT clipRect);

        [DllImport("UxTheme.dll")]
        public static extern int CloseThemeData(IntPtr hTheme);
    }
}

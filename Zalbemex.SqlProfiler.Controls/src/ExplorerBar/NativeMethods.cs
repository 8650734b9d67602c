using System.Runtime.InteropServices;

namespace Zalbemex.SqlProfiler.Controls.ExplorerBar
{
    /// <summary>
    /// comctl32.dll's exports that the XP controls call.
    /// </summary>
    internal class NativeMethods
    {
        /// <summary>
        /// Returns NOERROR (0) and fills the structure, whose cbSize the caller has set.
        /// </summary>
        [DllImport("Comctl32.dll")]
        public static extern int DllGetVersion(ref DLLVERSIONINFO pdvi);
    }
}

/*
 * Declares Win32 constants, interop structs and the ExpandoEventHandler delegate for the explorer
 * bar code. The native structs use sequential layout so their fields marshal in declaration order
 * onto the matching Windows structures. The icon structs mirror the header and directory entry at
 * the start of an .ico file.
 */
using System;
using System.Runtime.InteropServices;

namespace Zalbemex.SqlProfiler.Controls.ExplorerBar
{
    #region Enumerations
    /// <summary>
    /// Values are explicit and not contiguous (1 and 4 are absent), so they must not be renumbered.
    /// </summary>
    public enum ImageStretchMode
    {
        Normal = 0,
        Transparent = 2,
        Tile = 3,
        Horizontal = 5,
        Stretch = 6,

        /// <summary>
        /// Not a real system image mode, this 'x' position signifies a 
        /// image from a different image list.
        /// </summary>
        ARGBImage = 7,
    }

    public enum FocusStates
    {
		None				= 0,
		Mouse				= 0x1,
	}

    /// <summary>
    /// Bit values that can be OR-ed together into the flags argument of LoadLibraryEx.
    /// </summary>
    public enum LoadLibraryExFlags
    {
        DONT_RESOLVE_DLL_REFERENCES = 0x00000001,
        LOAD_LIBRARY_AS_DATAFILE = 0x00000002,
        LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008,
        LOAD_IGNORE_CODE_AUTHZ_LEVEL = 0x00000010
    }

    /// <summary>
    /// Bits combined into the lParam of a WM_PRINT or WM_PRINTCLIENT message.
    /// </summary>
    public enum WmPrintFlags
    {
        PRF_CHECKVISIBLE = 0x00000001,
        PRF_NONCLIENT = 0x00000002,
        PRF_CLIENT = 0x00000004,
        PRF_ERASEBKGND = 0x00000008,
        PRF_CHILDREN = 0x00000010,
        PRF_OWNED = 0x00000020
    }

    public enum WindowMessageFlags
    {
        WM_PRINT = 0x317,
        WM_PRINTCLIENT = 0x318
    }

    public enum SetErrorModeFlags
    {
        SEM_DEFAULT = 0x0,
        SEM_FAILCRITICALERRORS = 0x0001,
        SEM_NOGPFAULTERRORBOX = 0x0002,
        SEM_NOALIGNMENTFAULTEXCEPT = 0x0004,
        SEM_NOOPENFILEERRORBOX = 0x8000
    }
    #endregion

    #region Delegates
    public delegate void ExpandoEventHandler(object sender, ExpandoEventArgs e);
    #endregion

    #region Native Structs
    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// cbSize must hold the struct's size, 20 bytes for five ints, before the struct is passed to
    /// DllGetVersion.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct DLLVERSIONINFO
        {
        	public int cbSize;
        	public int dwMajorVersion;
        	public int dwMinorVersion;
        	public int dwBuildNumber;
        	public int dwPlatformID;
        };

    #endregion

    #region Icon Structs
    /// <summary>
    /// Pack = 2 places entries right after the three 16-bit header fields at offset 6, as in the
    /// file, instead of offset 8 where its int fields would align it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct ICONFILE
    {
        public short reserved;
        public short resourceType;
        public short iconCount;
        public ICONENTRY entries;
    }

    /// <summary>
    /// One 16-byte directory entry; dataOffset counts from the start of the icon file.
    /// </summary>
    internal struct ICONENTRY
    {
        public byte width;
        public byte height;
        public byte numColors;
        public byte reserved;
        public short numPlanes;
        public short bitsPerPixel;

        public int dataSize;
        public int dataOffset;
    }
    #endregion
}

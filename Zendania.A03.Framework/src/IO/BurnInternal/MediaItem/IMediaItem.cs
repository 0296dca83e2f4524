/*
 * Declares the contract for an item that reports its path, size on disc and icon and can add
 * itself under a file-system root item, plus a struct holding inline fixed-size strings.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using Zendania.A03.Framework.IO.BurnInternal.Interop;

namespace Zendania.A03.Framework.IO.BurnInternal.MediaItem
{
    // ReSharper disable once InconsistentNaming
    internal interface IMediaItem
    {
        string Path { get; }
        long SizeOnDisc { get; }

        Image FileIconImage { get; }

        bool AddToFileSystem(IFsiDirectoryItem rootItem);
    }

    // ReSharper disable InconsistentNaming
    internal struct SHFILEINFO
    {
        public nint hIcon;

        public int iIcon;

        public uint dwAttributes;

        /// <summary>
        /// Marshaled as an inline buffer of 260 characters rather than as a string pointer;
        /// szTypeName below uses 80.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }
    // ReSharper restore InconsistentNaming
}

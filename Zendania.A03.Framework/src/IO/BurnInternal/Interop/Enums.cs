/*
 * Interop value types and one enum; each struct uses sequential layout with explicit packing, so
 * every field sits at a fixed offset when marshaled to or from COM calls, and reordering fields
 * changes those offsets.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable CS1591
namespace Zendania.A03.Framework.IO.BurnInternal.Interop
{
    public enum PlatformId
    {
        PlatformX86,
        PlatformPowerPC,
        PlatformMac,
        /// <summary>
        /// PlatformEFI is pinned to 239, while the members above take the implicit values 0, 1 and
        /// 2.
        /// </summary>
        PlatformEFI = 239,
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _FILETIME
    {
        /// <summary>
        /// The low and high 32-bit halves of one 64-bit value.
        /// </summary>
        public uint dwLowDateTime;
        public uint dwHighDateTime;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _LARGE_INTEGER
    {
        public long QuadPart;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _ULARGE_INTEGER
    {
        public ulong QuadPart;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct tagCONNECTDATA
    {
        /// <summary>
        /// Marshaled as an IUnknown interface pointer rather than as a variant.
        /// </summary>
        [MarshalAs(UnmanagedType.IUnknown)]
        public object pUnk;
        public uint dwCookie;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct tagSTATSTG
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwcsName;
        public uint type;
        public _ULARGE_INTEGER cbSize;
        public _FILETIME mtime;
        public _FILETIME ctime;
        public _FILETIME atime;
        public uint grfMode;
        public uint grfLocksSupported;
        public Guid clsid;
        public uint grfStateBits;
        public uint reserved;
    }
}

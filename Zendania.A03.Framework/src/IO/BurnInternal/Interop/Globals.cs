/*
 * Managed event plumbing for two COM event interfaces: each ComEventInterface attribute pairs a
 * dispatch source interface with a provider type, so .NET code can subscribe with += to Update and
 * UpdateImport. Each StdCall delegate mirrors its source method's parameter list and must stay in
 * step with it.
 */
using System.Runtime.InteropServices;

namespace Zendania.A03.Framework.IO.BurnInternal.Interop;

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate void DFileSystemImageImport_EventHandler([In][MarshalAs(UnmanagedType.IDispatch)] object sender, FsiFileSystems fileSystem, string currentItem, int importedDirectoryItems, int totalDirectoryItems, int importedFileItems, int totalFileItems);

/// <summary>
/// ComVisible(false) and the FHidden flag keep this managed-only interface out of COM and type
/// library views.
/// </summary>
[ComVisible(false)]
[TypeLibType(TypeLibTypeFlags.FHidden)]
[ComEventInterface(typeof(DFileSystemImageEvents), typeof(DFileSystemImage_EventProvider))]
public interface DFileSystemImage_Event
{
    event DFileSystemImage_EventHandler Update;
}

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate void DFileSystemImage_EventHandler([In][MarshalAs(UnmanagedType.IDispatch)] object sender, string currentFile, int copiedSectors, int totalSectors);

[ComVisible(false)]
[ComEventInterface(typeof(DFileSystemImageImportEvents), typeof(DFileSystemImageImport_EventProvider))]
[TypeLibType(TypeLibTypeFlags.FHidden)]
public interface DFileSystemImageImport_Event
{
    event DFileSystemImageImport_EventHandler UpdateImport;
}

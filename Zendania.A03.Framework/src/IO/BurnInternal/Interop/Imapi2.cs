/*
 * Declares the IMAPI2 and IMAPI2FS interop types that disc burning uses: two enumerations, the
 * directory-item COM interface, and event providers that connect managed handlers to a COM
 * object's connection point. Adding a handler to a provider's event wraps it in a private sink
 * that forwards each COM callback unchanged, then advises that sink. Removing the handler
 * unadvises the sink advised for an equal delegate. The shared base finds the connection point
 * lazily on the first advise and keeps one cookie per advised handler under a lock, so Dispose can
 * unadvise every one still connected.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Zendania.A03.Framework.IO.BurnInternal.Interop;

/// <summary>
/// File systems of a disc image (IMAPI2FS).
/// </summary>
[Flags]
public enum FsiFileSystems
{
    /// <summary>
    /// Members are distinct bits, so they combine: ISO9660 | Joliet gives 3.
    /// </summary>
    FsiFileSystemNone = 0,
    FsiFileSystemISO9660 = 1,
    FsiFileSystemJoliet = 2,
    FsiFileSystemUDF = 4,
    FsiFileSystemUnknown = 0x40000000
}

/// <summary>
/// Physical type of the medium in a drive (IMAPI2).
/// </summary>
public enum IMAPI_MEDIA_PHYSICAL_TYPE
{
    IMAPI_MEDIA_TYPE_UNKNOWN = 0,
    IMAPI_MEDIA_TYPE_CDROM = 1,
    IMAPI_MEDIA_TYPE_CDR = 2,
    IMAPI_MEDIA_TYPE_CDRW = 3,
    IMAPI_MEDIA_TYPE_DVDROM = 4,
    IMAPI_MEDIA_TYPE_DVDRAM = 5,
    IMAPI_MEDIA_TYPE_DVDPLUSR = 6,
    IMAPI_MEDIA_TYPE_DVDPLUSRW = 7,
    IMAPI_MEDIA_TYPE_DVDPLUSR_DUALLAYER = 8,
    IMAPI_MEDIA_TYPE_DVDDASHR = 9,
    IMAPI_MEDIA_TYPE_DVDDASHRW = 10,
    IMAPI_MEDIA_TYPE_DVDDASHR_DUALLAYER = 11,
    IMAPI_MEDIA_TYPE_DISK = 12,
    IMAPI_MEDIA_TYPE_DVDPLUSRW_DUALLAYER = 13,
    IMAPI_MEDIA_TYPE_HDDVDROM = 14,
    IMAPI_MEDIA_TYPE_HDDVDR = 15,
    IMAPI_MEDIA_TYPE_HDDVDRAM = 16,
    IMAPI_MEDIA_TYPE_BDROM = 17,
    IMAPI_MEDIA_TYPE_BDR = 18,
    IMAPI_MEDIA_TYPE_BDRE = 19
}

/// <summary>
/// A directory of a disc image (IMAPI2FS); the media items add themselves below it.
/// </summary>
[ComImport]
[Guid("2C941FDC-975B-59BE-A960-9A2A262853A5")]
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible)]
public interface IFsiDirectoryItem
{
}

/// <summary>
/// Connects managed handlers to the COM connection point of an event interface: one sink per
/// handler, advised on add and unadvised on remove.
/// </summary>
internal abstract class ConnectionPointProvider<TEvents> : IDisposable
{
    /// <summary>
    /// The cast in the constructor throws InvalidCastException at once when the source has no
    /// connection points.
    /// </summary>
    private readonly IConnectionPointContainer container;
    /// <summary>
    /// Holds one entry per advise, in advise order. Adding the same delegate twice gives two
    /// entries, and each remove takes out only the first match.
    /// </summary>
    private readonly List<KeyValuePair<Delegate, int>> cookies = new List<KeyValuePair<Delegate, int>>();
    private IConnectionPoint connectionPoint;

    protected ConnectionPointProvider(object source)
    {
        container = (IConnectionPointContainer)source;
    }

    protected void Advise(Delegate handler, object sink)
    {
        lock (cookies)
        {
            // The lookup uses the GUID of the TEvents interface and runs only once, on the first
            // advise.
            if (connectionPoint == null)
            {
                Guid events = typeof(TEvents).GUID;
                container.FindConnectionPoint(ref events, out connectionPoint);
            }
            // The cookie is the only key for this sink's connection, so it is stored with the
            // handler for Unadvise.
            connectionPoint.Advise(sink, out int cookie);
            cookies.Add(new KeyValuePair<Delegate, int>(handler, cookie));
        }
    }

    protected void Unadvise(Delegate handler)
    {
        lock (cookies)
        {
            // Removing a handler that was never added does nothing. A match implies an earlier
            // advise, so connectionPoint is set by then.
            int index = cookies.FindIndex(c => c.Key == handler);
            if (index >= 0)
            {
                connectionPoint.Unadvise(cookies[index].Value);
                cookies.RemoveAt(index);
            }
        }
    }

    public void Dispose()
    {
        lock (cookies)
        {
            // With no cookies, connectionPoint is never touched and may still be null. The
            // connection point itself is kept after the list is cleared.
            cookies.ForEach(c => connectionPoint.Unadvise(c.Value));
            cookies.Clear();
        }
    }
}

internal sealed class DFileSystemImage_EventProvider : ConnectionPointProvider<DFileSystemImageEvents>, DFileSystemImage_Event
{
    public DFileSystemImage_EventProvider(object source) : base(source) { }

    public event DFileSystemImage_EventHandler Update
    {
        // Each add creates its own sink, so every handler has its own COM connection.
        add { Advise(value, new Sink(value)); }
        remove { Unadvise(value); }
    }

    /// <summary>
    /// With ClassInterfaceType.None, COM sees only the event interface that the sink implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    private sealed class Sink : DFileSystemImageEvents
    {
        private readonly DFileSystemImage_EventHandler handler;

        public Sink(DFileSystemImage_EventHandler handler) { this.handler = handler; }

        public void Update(object sender, string currentFile, int copiedSectors, int totalSectors)
            => handler(sender, currentFile, copiedSectors, totalSectors);
    }
}

internal sealed class DFileSystemImageImport_EventProvider : ConnectionPointProvider<DFileSystemImageImportEvents>, DFileSystemImageImport_Event
{
    public DFileSystemImageImport_EventProvider(object source) : base(source) { }

    public event DFileSystemImageImport_EventHandler UpdateImport
    {
        add { Advise(value, new Sink(value)); }
        remove { Unadvise(value); }
    }

    [ClassInterface(ClassInterfaceType.None)]
    private sealed class Sink : DFileSystemImageImportEvents
    {
        private readonly DFileSystemImageImport_EventHandler handler;

        public Sink(DFileSystemImageImport_EventHandler handler) { this.handler = handler; }

        public void UpdateImport(object sender, FsiFileSystems fileSystem, string currentItem, int importedDirectoryItems,
            int totalDirectoryItems, int importedFileItems, int totalFileItems)
            => handler(sender, fileSystem, currentItem, importedDirectoryItems, totalDirectoryItems, importedFileItems, totalFileItems);
    }
}

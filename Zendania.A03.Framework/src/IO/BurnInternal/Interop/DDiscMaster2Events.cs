/*
 * COM dispatch event interface with two callbacks, NotifyDeviceAdded at dispatch id 256 and
 * NotifyDeviceRemoved at 257.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Zendania.A03.Framework.IO.BurnInternal.Interop;

[ComImport]
[Guid("27354131-7F64-5B0F-8F00-5D77AFBE261E")]
[TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
public interface DDiscMaster2Events
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(256)]
    void NotifyDeviceAdded([In][MarshalAs(UnmanagedType.IDispatch)] object sender, [MarshalAs(UnmanagedType.BStr)] string uniqueId);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(257)]
    void NotifyDeviceRemoved([In][MarshalAs(UnmanagedType.IDispatch)] object sender, [MarshalAs(UnmanagedType.BStr)] string uniqueId);
}

/*
 * COM dispatch event interface identified by its Guid; Update, dispatch id 512, delivers sender
 * and progress only as IDispatch objects, so any values must be read through a cast or late
 * binding.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Zendania.A03.Framework.IO.BurnInternal.Interop;

[ComImport]
[Guid("2735413F-7F64-5B0F-8F00-5D77AFBE261E")]
[TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
public interface DDiscFormat2TrackAtOnceEvents
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(512)]
    void Update([In][MarshalAs(UnmanagedType.IDispatch)] object sender, [In][MarshalAs(UnmanagedType.IDispatch)] object progress);
}

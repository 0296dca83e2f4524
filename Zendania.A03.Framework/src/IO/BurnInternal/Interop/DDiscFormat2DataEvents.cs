/*
 * COM dispatch event interface identified by its Guid; its single Update method, dispatch id 512,
 * receives sender and progress objects marshalled as IDispatch, so handlers must cast or late-bind
 * them to read values.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Zendania.A03.Framework.IO.BurnInternal.Interop;

[ComImport]
[Guid("2735413C-7F64-5B0F-8F00-5D77AFBE261E")]
[TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
public interface DDiscFormat2DataEvents
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(512)]
    void Update([In][MarshalAs(UnmanagedType.IDispatch)] object sender, [In][MarshalAs(UnmanagedType.IDispatch)] object progress);
}

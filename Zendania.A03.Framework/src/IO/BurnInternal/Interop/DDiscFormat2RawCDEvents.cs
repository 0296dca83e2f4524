/*
 * COM dispatch event interface identified by its Guid; Update, dispatch id 512, hands over sender
 * and progress as IDispatch objects, which a handler must cast or late-bind to read anything.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Zendania.A03.Framework.IO.BurnInternal.Interop;

[ComImport]
[TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
[Guid("27354142-7F64-5B0F-8F00-5D77AFBE261E")]
public interface DDiscFormat2RawCDEvents
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(512)]
    void Update([In][MarshalAs(UnmanagedType.IDispatch)] object sender, [In][MarshalAs(UnmanagedType.IDispatch)] object progress);
}

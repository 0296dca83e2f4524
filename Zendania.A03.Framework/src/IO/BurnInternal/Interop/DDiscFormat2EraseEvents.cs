/*
 * COM dispatch event interface whose Update, dispatch id 512, passes the sender plus elapsed and
 * estimated total seconds; for example, 30 of 120 gives 0.25, and a total of 0 needs guarding
 * before dividing.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Zendania.A03.Framework.IO.BurnInternal.Interop;

[ComImport]
[TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
[Guid("2735413A-7F64-5B0F-8F00-5D77AFBE261E")]
public interface DDiscFormat2EraseEvents
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(512)]
    void Update([In][MarshalAs(UnmanagedType.IDispatch)] object sender, [In] int elapsedSeconds, [In] int estimatedTotalSeconds);
}

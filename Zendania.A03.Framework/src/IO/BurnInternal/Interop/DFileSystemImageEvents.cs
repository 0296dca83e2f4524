/*
 * COM dispatch event interface whose Update, dispatch id 256, passes the sender, the current file
 * name as a BSTR, and copied and total sector counts; for example, 512 of 2048 sectors is a
 * quarter, and a total of 0 needs guarding.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Zendania.A03.Framework.IO.BurnInternal.Interop;

[ComImport]
[Guid("2C941FDF-975B-59BE-A960-9A2A262853A5")]
[TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
public interface DFileSystemImageEvents
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(256)]
    void Update([In][MarshalAs(UnmanagedType.IDispatch)] object sender, [MarshalAs(UnmanagedType.BStr)] string currentFile, [In] int copiedSectors, [In] int totalSectors);
}

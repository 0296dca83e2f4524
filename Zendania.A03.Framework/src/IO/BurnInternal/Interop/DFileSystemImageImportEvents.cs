/*
 * COM dispatch event interface; UpdateImport, dispatch id 257, reports an FsiFileSystems value,
 * the current item name, and directory and file counts, each as an imported-versus-total pair, so
 * two separate fractions can be formed.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Zendania.A03.Framework.IO.BurnInternal.Interop;

[ComImport]
[Guid("D25C30F9-4087-4366-9E24-E55BE286424B")]
[TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
public interface DFileSystemImageImportEvents
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(257)]
    void UpdateImport([In][MarshalAs(UnmanagedType.IDispatch)] object sender, FsiFileSystems fileSystem, [MarshalAs(UnmanagedType.BStr)] string currentItem, int importedDirectoryItems, int totalDirectoryItems, int importedFileItems, int totalFileItems);
}

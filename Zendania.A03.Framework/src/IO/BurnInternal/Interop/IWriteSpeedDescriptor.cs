/*
 * Dual COM interface bound by its GUID; its three read-only properties are reached through
 * dispatch ids 257 to 259.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable CS1591
namespace Zendania.A03.Framework.IO.BurnInternal.Interop
{
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("27354144-7F64-5B0F-8F00-5D77AFBE261E")]
    public interface IWriteSpeedDescriptor
    {
        [DispId(257)]
        IMAPI_MEDIA_PHYSICAL_TYPE MediaType { get; }

        [DispId(258)]
        bool RotationTypeIsPureCAV { get; }

        [DispId(259)]
        int WriteSpeed { get; }
    }
}

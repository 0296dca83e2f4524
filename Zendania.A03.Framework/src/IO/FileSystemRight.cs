/*
 * Implicitly numbered from ReadData as 0 to FullControl as 18; these are positions, not
 * FileSystemRights bit flags, so map them member by member rather than cast or combine them with
 * |.
 */
namespace Zendania.A03.Framework.IO;

public enum FileSystemRight
{
    ReadData,
    CreateFiles,
    AppendData,
    ReadExtendedAttributes,
    WriteExtendedAttributes,
    ExecuteFile,
    DeleteSubdirectoriesAndFiles,
    ReadAttributes,
    WriteAttributes,
    Write,
    Delete,
    ReadPermissions,
    Read,
    ReadAndExecute,
    Modify,
    ChangePermissions,
    TakeOwnership,
    Synchronize,
    FullControl,
}

/*
 * Translates single values between the project's FileSystemRight enum and .NET's FileSystemRights,
 * in both directions. Each of the 19 members listed in ToDefault maps back to itself through
 * ToExt. CreateFiles is the only name that changes, pairing with WriteData. Any value not listed
 * throws NotImplementedException.
 */
using System;
using System.Security.AccessControl;

namespace Zendania.A03.Framework.IO
{
    internal static class FileSystemRightExtension
	{
        public static FileSystemRights ToDefault(this FileSystemRight right)
		{
			switch (right)
			{
				case FileSystemRight.ReadData: return FileSystemRights.ReadData;
				// In .NET, FileSystemRights.CreateFiles and WriteData share one value, so this
				// pairing comes back to CreateFiles through the WriteData case in ToExt.
				case FileSystemRight.CreateFiles: return FileSystemRights.WriteData;
				case FileSystemRight.AppendData: return FileSystemRights.AppendData;
				case FileSystemRight.ReadExtendedAttributes: return FileSystemRights.ReadExtendedAttributes;
				case FileSystemRight.WriteExtendedAttributes: return FileSystemRights.WriteExtendedAttributes;
				case FileSystemRight.ExecuteFile: return FileSystemRights.ExecuteFile;
				case FileSystemRight.DeleteSubdirectoriesAndFiles: return FileSystemRights.DeleteSubdirectoriesAndFiles;
				case FileSystemRight.ReadAttributes: return FileSystemRights.ReadAttributes;
				case FileSystemRight.WriteAttributes: return FileSystemRights.WriteAttributes;
				case FileSystemRight.Write: return FileSystemRights.Write;
				case FileSystemRight.Delete: return FileSystemRights.Delete;
				case FileSystemRight.ReadPermissions: return FileSystemRights.ReadPermissions;
				case FileSystemRight.Read: return FileSystemRights.Read;
				case FileSystemRight.ReadAndExecute: return FileSystemRights.ReadAndExecute;
                case FileSystemRight.Modify: return FileSystemRights.Modify;
				case FileSystemRight.ChangePermissions: return FileSystemRights.ChangePermissions;
				case FileSystemRight.TakeOwnership: return FileSystemRights.TakeOwnership;
				case FileSystemRight.Synchronize: return FileSystemRights.Synchronize;
				case FileSystemRight.FullControl: return FileSystemRights.FullControl;
				default: throw new NotImplementedException();
			}
		}

		public static FileSystemRight ToExt(this FileSystemRights rights)
		{
			// Only exact values match, so a combined mask such as Read | Write or Read |
			// Synchronize reaches default and throws.
			switch (rights)
			{
				case FileSystemRights.ReadData: return FileSystemRight.ReadData;
				// Because CreateFiles has the same value as WriteData, either one passed in
				// returns CreateFiles.
				case FileSystemRights.WriteData: return FileSystemRight.CreateFiles;
				case FileSystemRights.AppendData: return FileSystemRight.AppendData;
				case FileSystemRights.ReadExtendedAttributes: return FileSystemRight.ReadExtendedAttributes;
				case FileSystemRights.WriteExtendedAttributes: return FileSystemRight.WriteExtendedAttributes;
				case FileSystemRights.ExecuteFile: return FileSystemRight.ExecuteFile;
				case FileSystemRights.DeleteSubdirectoriesAndFiles: return FileSystemRight.DeleteSubdirectoriesAndFiles;
				case FileSystemRights.ReadAttributes: return FileSystemRight.ReadAttributes;
				case FileSystemRights.WriteAttributes: return FileSystemRight.WriteAttributes;
				case FileSystemRights.Write: return FileSystemRight.Write;
				case FileSystemRights.Delete: return FileSystemRight.Delete;
				case FileSystemRights.ReadPermissions: return FileSystemRight.ReadPermissions;
				case FileSystemRights.Read: return FileSystemRight.Read;
				case FileSystemRights.ReadAndExecute: return FileSystemRight.ReadAndExecute;
				case FileSystemRights.Modify: return FileSystemRight.Modify;
				case FileSystemRights.ChangePermissions: return FileSystemRight.ChangePermissions;
				case FileSystemRights.TakeOwnership: return FileSystemRight.TakeOwnership;
				case FileSystemRights.Synchronize: return FileSystemRight.Synchronize;
				case FileSystemRights.FullControl: return FileSystemRight.FullControl;
				default: throw new NotImplementedException();
			}
		}
	}
	
}

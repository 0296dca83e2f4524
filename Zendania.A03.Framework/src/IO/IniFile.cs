/*
 * Reads and writes Windows INI files through the kernel32 private profile functions, using the
 * path passed to the constructor. Most members are virtual so a subclass can reroute them. The
 * TryGet overloads and the int Set overload go through the virtual string Get and Set, so they
 * follow any override.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Zendania.A03.Framework.IO
{
	public class IniFile
	{
		private string fullName;

		public IniFile(string fullName)
		{
			this.fullName = fullName;
		}

		public string FullName
		{
			get { return fullName; }
		}
		
		public virtual string Get(string section, string key)
		{
			StringBuilder sb = new StringBuilder(255);
			// A missing key and an empty value both return 0 characters and throw here; values
			// longer than 254 characters come back truncated by the API.
			if (GetPrivateProfileString(section, key, String.Empty, sb, 255, fullName) == 0)
			{
				throw new Exception(Marshal.GetLastWin32Error().ToString());
			}
			return sb.ToString();
		}

		public virtual int Get(string section, string key, out string value)
		{
			value = Get(section, key);
			// The base Get never returns null, so here this yields 0 or throws; -1 arises only
			// from an override that returns null.
			return value == null ? -1 : 0;
		}

		public bool TryGet(string section, string key, out string value)
		{
			return TryGet(section, key, null, out value);
		}

        /// <summary>
        /// Any failure from Get, including an empty value or a null from an override, leaves value
        /// at defaultValue and returns false.
        /// </summary>
        public bool TryGet(string section, string key, string defaultValue, out string value)
		{
			value = defaultValue;
			try
			{
				string result = Get(section, key);
				value = result ?? defaultValue;
				return result != null;
			}
			catch
			{
				return false;
			}
		}

		public virtual List<string> GetAll(string section)
		{
			// This is the buffer size handed to the API; a section that does not fit comes back
			// cut to this size.
			const int bufferSize = 32767;
			IntPtr buffer = Marshal.AllocHGlobal(bufferSize);
			List<string> lines = new List<string>();
			uint returned = 0;

			// The section arrives as key=value strings, each null-terminated, and returned counts
			// the characters up to but not including the final terminator.
			returned = GetPrivateProfileSection(section, buffer, bufferSize, fullName);

			long currentLinePtr = buffer.ToInt64();
			long bufferEndPtr = currentLinePtr + returned;
			// Walks the strings one after another; for example a=1\0b=2\0\0 with returned 8 gives
			// the lines a=1 and b=2.
			while (currentLinePtr < bufferEndPtr)
			{
				string line = Marshal.PtrToStringAnsi(new IntPtr(currentLinePtr));
				lines.Add(line);
				currentLinePtr += line.Length + 1;	// add 1 for null terminator
			}
			
			// free the hglobal buffer
			Marshal.FreeHGlobal(buffer);
			buffer = IntPtr.Zero;

			return lines;
		}

		public virtual void Remove(string section)
		{
			// A null key makes WritePrivateProfileString delete the whole section.
			if (WritePrivateProfileString(section, null, null, fullName) == 0)
			{
				throw new Exception(Marshal.GetLastWin32Error().ToString());
			}
		}

		public virtual void Remove(string section, string key)
		{
			// A null value deletes only this key.
			if (WritePrivateProfileString(section, key, null, fullName) == 0)
			{
				throw new Exception(Marshal.GetLastWin32Error().ToString());
			}
		}

		public virtual void Set(string section, string key, int value)
		{
			Set(section, key, value.ToString());
		}

		public virtual void Set(string section, string key, string value)
		{
			if (WritePrivateProfileString(section, key, value, fullName) == 0)
			{
				throw new Exception(Marshal.GetLastWin32Error().ToString());
			}
		}

		#region DLL-Calls

		[DllImport("kernel32", EntryPoint = "WritePrivateProfileString", SetLastError = true)]
		private static extern long WritePrivateProfileString(
			string section,
			string key,
			string value,
			string fullName);

		[DllImport("kernel32", EntryPoint = "GetPrivateProfileString", SetLastError = true)]
		private static extern int GetPrivateProfileString(
			string section,
			string key,
			string defaultValue,
			StringBuilder returnValue,
			int valueSize,
			string fullName);

		[DllImport("Kernel32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		static extern uint GetPrivateProfileSection(
			[In, MarshalAs(UnmanagedType.LPStr)] string strSectionName,
			[In] IntPtr pReturnedString,
			[In] uint nSize,
			[In, MarshalAs(UnmanagedType.LPStr)] string strFileName);

		#endregion
	}
}

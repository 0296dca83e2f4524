/*
 * Creates temp files through the Win32 GetTempFileName call, reads a text file, compressed or
 * plain, into a native ordered collection of alphanumeric lines, and locks files by holding their
 * FileStreams open. Lock, Unlock, IsLocked and UnlockAll share one static dictionary keyed by the
 * lower-cased full path. A file stays locked from Lock until one of the unlock methods closes its
 * stream.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Zendania.A3.Common;
using Zendania.A03.ManagedWrapper;

namespace Zendania.A03.Framework.IO
{
	public static class FileExt
    {
        private static Dictionary<string, FileStream> lockedFiles = new Dictionary<string, FileStream>();

        [DllImport("kernel32.dll")]
        private static extern uint GetTempFileName(string pathName, string prefixString, uint unique,
        [Out] StringBuilder tempFileName);

        /// <summary>
		/// Gibt dies einen Dateinamen inkl. Pfad für eine neue Datei im Temp-Verzeichnis des Nutzers.
        /// Ggf. wird das Verzeichnis angelegt.
		/// Achtung: Die Datei existiert noch nicht, sie wird erst mit dem Öffnen erzeugt
		/// </summary>
        public static string GetNewTempFile(string subFolder)
		{
			string tempVerzeichnis = String.Empty;
			// Abholen des Temp-Verzeichnisses
			Zendania.A3.Common.DirectoryExt.GetTempPath(ref tempVerzeichnis);

			// Ggf. im Unterordner ablegen
            tempVerzeichnis = Path.Combine(tempVerzeichnis, subFolder);
            if (!Directory.Exists(tempVerzeichnis))
            {
                Directory.CreateDirectory(tempVerzeichnis);
            }

			// Erzeugen des Dateinamens
            StringBuilder buffer = new StringBuilder(1024);
            // With unique set to 0, GetTempFileName builds a name from the folder, the "tmp"
            // prefix and a generated number, and itself creates an empty file under that name; a
            // return of 0 means failure.
            if (GetTempFileName(tempVerzeichnis, "tmp", 0, buffer) == 0)
			{
                throw new Exception("Win32 Error: " + Marshal.GetLastWin32Error().ToString());
			}
            return buffer.ToString();
        }

        /// <summary>
        /// Legt in Temp-Verzeichnis des Nutzers eine neue Datei an.
        /// </summary>
        public static string CreateNewTempFile()
        {
            // With String.Empty as the subfolder, Path.Combine returns the temp path itself, so
            // the file lands directly there.
            return GetNewTempFile(String.Empty);
        }

        public static NativeObject GetRowsFromFile(string fullFilePath)
        {
            NativeObject sendRows;
            void CreateCobolColl(string contentToRead)
            {
                using (StringReader sr = new StringReader(contentToRead))
                {
                    string line;
                    // ReadLine splits on \r\n, \n or \r and yields no trailing empty line, so
                    // "A\r\nB\n" adds two entries.
                    while ((line = sr.ReadLine()) != null)
                    {
                        NativeObject zeilenWert = null;
                        Wrapper.Invoke<NativeObject>(NativeClass.Alphanumeric, "withValue", out zeilenWert, line);
                        sendRows.Invoke("add", zeilenWert);
                    }
                }
            }

            // The collection is created before the file is read, so an empty file returns it with
            // no entries.
            Wrapper.Invoke<NativeObject>(NativeClass.OrderedCollection, "ofReferences", out sendRows, 2);
            string completeText = File.ReadAllText(fullFilePath);
            if (completeText.Length == 0)
            {
                return sendRows;
            }
            try
            {
                // Decompression is tried first; a FormatException falls back to the raw text, so
                // both plain and compressed files are accepted.
                CreateCobolColl(FileCheck.Decompress(completeText));
            }
            catch(Exception ex)
            {
                if(ex is FormatException)
                {
                    CreateCobolColl(completeText);
                    return sendRows;
                }
                // Any other failure is shown to the user, and the collection is finalized before
                // it is returned.
                MessageBox.Show(ex.Message);
                /// Aufruf Finalize, welcher automatisch den Rückgabewert dieser Methode zurücksetzt.
                sendRows.Invoke<NativeObject>("Finalize", out sendRows, null);
            }
            return sendRows;
		}

		public static bool IsLocked(string fullName)
		{
			// Keys are lower-cased, so paths that differ only in case count as the same lock.
			return lockedFiles.ContainsKey(fullName.ToLower());
		}
		
		public static void Lock(string fullName)
		{
			string key = fullName.ToLower();
			if (!lockedFiles.ContainsKey(key))
			{
				// OpenOrCreate creates a missing file. The open stream kept in the table is what
				// holds the lock, and a second Lock on the same key does nothing.
				FileStream fileStream = new FileStream(fullName, FileMode.OpenOrCreate);
				lockedFiles.Add(key, fileStream);
			}
		}
		
		public static void Unlock(string fullName)
		{
			FileStream fileStream;
			string key = fullName.ToLower();
			// Unlocking a path that is not in the table does nothing.
			if (lockedFiles.TryGetValue(key, out fileStream))
			{
				fileStream.Close();
				lockedFiles.Remove(key);
			}
		}
		
		public static void UnlockAll()
		{
			List<Exception> exceptions = new List<Exception>();
			try
			{
				foreach (FileStream item in lockedFiles.Values)
				{
					try
					{
						item.Close();
					}
					catch (Exception x)
					{
						exceptions.Add(x);
					}
				}
			}
			finally
			{
				// The table is cleared even if a Close failed, so no entry survives. One summary
				// exception is thrown afterwards, once every stream has been tried.
				lockedFiles.Clear();
			}

			if (exceptions.Count > 0)
			{
				throw new Exception("Ein Fehler ist beim entsperren aller gesperrter Dateien aufgetreten.");
			}
		}
    }

}

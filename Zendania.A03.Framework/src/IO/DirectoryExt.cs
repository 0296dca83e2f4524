/*
 * Provides directory helpers on top of System.IO: a recursive copy, a structural comparison of two
 * trees, a delete-then-recreate that waits for the deletion to show, and creation or lookup of
 * temp folders through Zendania.A3.Common.DirectoryExt.GetTempPath. Copy and the private AreEqual
 * both walk the tree recursively. They build child paths with AddBackslashIfNeeded or take names
 * from Path.GetFileName. The only shared state is the lazily filled data path cache and the fixed
 * 30-second deletion timeout.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Zendania.A3.Common;
using Zendania.A3.Dbms;
using Zendania.A03.Framework.Security;

namespace Zendania.A03.Framework.IO
{
	public static class DirectoryExt
    {
        /// <summary>
        /// Upper bound for the wait in DeleteAndCreate; once 30 seconds have passed the loop gives
        /// up and creation is attempted anyway.
        /// </summary>
        private static readonly TimeSpan deleteFolderTimeOut = new TimeSpan(0, 0, 30);
        private static string zendaniaDatenpfad = null;

        public static string ZendaniaDatenpfad
        {
            get
            {
                // Computed on the first read and kept in the static field for all later reads, so
                // a later change to B0377Abh.ZendaniaEnvironment is not picked up.
                if (zendaniaDatenpfad == null)
                {
                    zendaniaDatenpfad = new DataLocation(B0377Abh.ZendaniaEnvironment, "*", "*").C0144PfadOhneDateiname;
                }
                return zendaniaDatenpfad;
            }
        }

        /// <summary>
        /// Kopieren des ersten Verzeichnisses in das zweite Verzeichnis
        /// </summary>
        /// <param name="sourceFolderName">Quellverzeichnis</param>
        /// <param name="destFolderName">Zielverzeichnis</param>
        public static void Copy(string sourceFolderName, string destFolderName)
        {
            // Checked before anything is created, so a missing source leaves the destination
            // untouched.
            if (!Directory.Exists(sourceFolderName))
            {
                throw new DirectoryNotFoundException("Quellverzeichnis: " + sourceFolderName);
            }

            // Anlegen des Zielverzeichnisses falls dieses nicht bereits exisitert
            if (!Directory.Exists(destFolderName))
            {
                Directory.CreateDirectory(destFolderName);
            }

            // Kopieren der Dateien
            foreach (string file in Directory.GetFiles(sourceFolderName))
            {
                string destFileName = DirectoryExt.AddBackslashIfNeeded(destFolderName) + Path.GetFileName(file);
                // File.Copy is called without overwrite, so a file of the same name already in the
                // destination throws IOException and stops the copy partway, leaving the files
                // copied so far in place.
                File.Copy(file, destFileName);
            }

            // Kopieren der Unterverzeichnisse
            foreach (string folder in Directory.GetDirectories(sourceFolderName))
            {
                string folderName = Path.GetFileName(folder);
                string subSourceFolderName = DirectoryExt.AddBackslashIfNeeded(sourceFolderName) + folderName;
                string subDestFolderName = DirectoryExt.AddBackslashIfNeeded(destFolderName) + folderName;
                // The recursion treats every level the same way, so each destination subfolder is
                // created on demand; for example src\a\b is copied to dest\a\b.
                Copy(subSourceFolderName, subDestFolderName);
            }
        }

        /// <summary>
        /// Vergleicht anhand der Dateinamen und der Dateigröße.
        /// </summary>
        public static bool AreEqual(DirectoryInfo left, DirectoryInfo right)
        {
            // Either folder missing yields false without listing anything, so two missing folders
            // do not compare equal.
            return left.Exists && right.Exists && DirectoryExt.AreEqual(left.FullName, right.FullName);
        }

        /// <summary>
        /// Compares the sorted listings by position; contents are not compared, only names and
        /// lengths.
        /// </summary>
        private static bool AreEqual(string left, string right)
        {
            // Ordinal sorting gives both sides the same order so entries can be paired by index.
            // For example, a.txt of 10 bytes on both sides passes, while a.txt against A.txt fails
            // because the name check is case-sensitive.
            string[] leftFiles = Directory.GetFiles(left).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            string[] rightFiles = Directory.GetFiles(right).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            if (leftFiles.Length == rightFiles.Length)
            {
                for (int i = 0; i < leftFiles.Length; i++)
                {
                    if (Path.GetFileName(leftFiles[i]).Equals(Path.GetFileName(rightFiles[i])))
                    {
                        var leftInfo = new FileInfo(leftFiles[i]);
                        var rightInfo = new FileInfo(rightFiles[i]);
                        if (leftInfo.Length != rightInfo.Length)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
            // Subfolders are checked only after all files matched, paired by index the same way
            // and compared by recursing into each pair.
            string[] leftFolders = Directory.GetDirectories(left).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            string[] righFolders = Directory.GetDirectories(right).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            if (leftFolders.Length == righFolders.Length)
            {
                for (int i = 0; i < leftFolders.Length; i++)
                {
                    if (Path.GetFileName(leftFolders[i]).Equals(Path.GetFileName(righFolders[i])))
                    {
                        if (!DirectoryExt.AreEqual(leftFolders[i], righFolders[i]))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Das vorhandene Verzeichnis wird gelöscht, und anschließend werden alle Unterordner angelegt.
        /// </summary>
        public static void DeleteAndCreate(string folderName)
        {
            // Ordner löschen
            if (Directory.Exists(folderName))
            {
                Directory.Delete(folderName, true);
            }
            // Spins on Directory.Exists until the folder is gone or deleteFolderTimeOut has
            // elapsed; there is no pause between checks.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            while (Directory.Exists(folderName))
            {
                if (sw.Elapsed >= DirectoryExt.deleteFolderTimeOut)
                {
                    break;
                }
            }

            // Runs even after a timeout, so CreateDirectory may find the old folder still present
            // and return without creating a fresh one.
            Directory.CreateDirectory(folderName);
        }

        public static string GetNewTempDirectory()
        {
            string DirName = string.Empty;
            Zendania.A3.Common.DirectoryExt.GetTempPath(ref DirName);
            // Appends an 8-character random folder name, e.g. "C:\Temp" gives "C:\Temp\a1B2c3D4".
            DirName = Path.Combine(DirName, Randomizer.GenerateStringToken(8));
            // The folder is created before returning, so the caller gets a directory that already
            // exists under the temp path.
            Directory.CreateDirectory(DirName);
            return DirName;
        }

        public static string GetTempDirectory()
        {
            string DirName = string.Empty;
            // Unlike GetNewTempDirectory, this appends no random subfolder and creates nothing
            // here.
            Zendania.A3.Common.DirectoryExt.GetTempPath(ref DirName);
            return DirName;
        }
        
        private static string AddBackslashIfNeeded(string path)
		{
			// An empty path throws IndexOutOfRangeException here. Either separator counts as
			// already terminated; otherwise Path.DirectorySeparatorChar is appended, so C:\Temp
			// becomes C:\Temp\ on Windows.
			char c = path[path.Length - 1];
			return c == '\\' || c == '/' ? path : path + Path.DirectorySeparatorChar;
		}
	}
}

/*
 * Client side of the license update check. The file at path is hashed with MD5, and the hash is
 * sent with the license key and the major.minor version to Entries.CheckForNewerLicense. When the
 * server reports a different file, its DAT and TXT contents are written to two temp files with the
 * server's timestamp, and their paths are returned. The overloads accept the version as text or
 * Version and default to showing dialogs. The async variant runs the check without dialogs on the
 * thread pool and hands both paths to the native procedure "DateienUmkopieren".
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Zendania.A05.Service.D29A
{
    public static class Caller
    {
        private static readonly string ASSEMBLYFILE = $".\\nlbw\\programm\\{Path.GetFileName(typeof(Caller).Assembly.Location)}";
        private static readonly string ASSEMBLYCLASS = typeof(Entries).FullName;

        public static bool CheckForNewerLicense(string path, int licenseKey, string version, out string datFilePath, out string txtFilePath)
        {
            return CheckForNewerLicense(path, licenseKey, version, true, out datFilePath, out txtFilePath);
        }

        public static bool CheckForNewerLicense(string path, int licenseKey, string version, bool showDialogs, out string datFilePath, out string txtFilePath)
        {
            path = Helpers.Trim(path);
            licenseKey = licenseKey;
            version = Helpers.Trim(version);
            // Version.Parse throws on text that is not a version; Trim first removes anything from
            // a NUL character on.
            Version v = Version.Parse(version);
            return CheckForNewerLicense(path, licenseKey, v, showDialogs, out datFilePath, out txtFilePath);
        }

        public static bool CheckForNewerLicense(string path, int licenseKey, Version version, out string datFilePath, out string txtFilePath)
        {
            return CheckForNewerLicense(path, licenseKey, version, true, out datFilePath, out txtFilePath);
        }

        public static bool CheckForNewerLicense(string path, int licenseKey, Version version, bool showDialogs, out string datFilePath, out string txtFilePath)
        {
            using (Zendania.A58.WebService.ServiceReference.ServiceClient client = Zendania.A58.WebService.ServiceReference.ServiceClient.Connect(showDialogs))
                if (client != null)
                {
                    // A null hash means the file could not be read; no request is sent and the
                    // method returns false.
                    byte[] hash = Helpers.ComputeHash(path);

                    if (hash != null)
                    {
                        Dictionary<string, object> parameters = new Dictionary<string, object>
                        {
                            { "LicenseKey", licenseKey },
                            { "Version", $"{version.Major}.{version.Minor}" }
                        };

                        var r = client.Execute<D29A, byte[]>(ASSEMBLYFILE, ASSEMBLYCLASS, nameof(Entries.CheckForNewerLicense), hash, parameters);

                        if (r.IsNewer)
                        {
                            // Both files share the tick count as their name and differ only by
                            // extension, e.g. T.DAT and T.TXT in the temp folder.
                            string fn = $"{DateTime.Now.Ticks}";
                            string tp = Path.GetTempPath();
                            datFilePath = Path.Combine(tp, fn) + ".DAT";
                            txtFilePath = Path.Combine(tp, fn) + ".TXT";

                            try
                            {
                                File.WriteAllBytes(datFilePath, r.DatFile);
                                File.WriteAllBytes(txtFilePath, r.TxtFile);
                                // Both files get the server's write time, not the local time.
                                File.SetLastWriteTime(datFilePath, r.LastWriteTime);
                                File.SetLastWriteTime(txtFilePath, r.LastWriteTime);
                                return true;
                            }
                            catch (Exception x)
                            {
                                Zendania.A03.Framework.ExceptionHandler.Handle(x);
                            }
                        }
                    }
                }

            // Reached when there is no connection, the file is unreadable, the server reports no
            // difference or writing fails.
            datFilePath = null;
            txtFilePath = null;
            return false;
        }

        public static void CheckForNewerLicenseAsync(string path, int licenseKey, string version)
        {
            path = Helpers.Trim(path);
            licenseKey = licenseKey;
            version = Helpers.Trim(version);
            Version v = Version.Parse(version);
            CheckForNewerLicenseAsync(path, licenseKey, v);
        }

        /// <summary>
        /// Being async void, the caller cannot await it, so all failures are handled inside.
        /// </summary>
        public static async void CheckForNewerLicenseAsync(string path, int licenseKey, Version version)
        {
            var t = System.Threading.Tasks.Task.Run(() =>
            {
                string dp;
                string tp;
                // Dialogs are turned off because the check runs in the background.
                bool b = CheckForNewerLicense(path, licenseKey, version, false, out dp, out tp);
                return new { IsNewer = b, DatFilePath = dp, TxtFilePath = tp };
            });

            try
            {
                await t.ContinueWith(previousTask =>
                {
                    // A faulted check reports each inner exception; otherwise IsCompleted holds,
                    // since the task has finished.
                    if (previousTask.IsFaulted)
                        foreach (var exception in previousTask.Exception.InnerExceptions)
                        {
                            Zendania.A03.Framework.ExceptionHandler.Handle(exception);
                        }
                    else if (previousTask.IsCompleted)
                    {
                        if (previousTask.Result.IsNewer)
                        {
                            // Each path is turned into a 256-length char array for the native
                            // call, whose bool result is not used.
                            char[] dp = Zendania.A03.ManagedWrapper.Structures.AlphaNumeric.ToAlphaNumeric<string>(previousTask.Result.DatFilePath, 256);
                            char[] tp = Zendania.A03.ManagedWrapper.Structures.AlphaNumeric.ToAlphaNumeric<string>(previousTask.Result.TxtFilePath, 256);
                            Zendania.A03.ManagedWrapper.Wrapper.Invoke<bool>(A03.ManagedWrapper.NativeClass.UIProcedures, "DateienUmkopieren", out bool r, dp, tp);
                        }
                    }
                });
            }
            catch (Exception x)
            {
                // Catches exceptions thrown inside the continuation, such as those from the native
                // call.
                Zendania.A03.Framework.ExceptionHandler.Handle(x);
            }
        }
    }
}

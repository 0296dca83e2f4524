/*
 * Helpers for the license check: Trim cleans text from the native side, ComputeHash gives the
 * file's MD5 hash or null, and GetParameters unpacks the server's request dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace Zendania.A05.Service.D29A
{
    internal static class Helpers
    {
        public static string Trim(string value)
        {
            return value.Split('\x00')[0].Trim();
        }

        public static byte[] ComputeHash(string path)
        {
            try
            {
                // Any failure, such as a missing file or denied access, is caught and returns
                // null, which makes Caller skip the request.
                using (MD5 md5 = MD5.Create())
                    using (FileStream fs = File.OpenRead(path))
                        return md5.ComputeHash(fs);
            }
            catch
            {
                return null;
            }
        }

        public static bool GetParameters(Dictionary<string, object> parameters, out int lisenceKey, out string version)
        {
            lisenceKey = 0;
            version = null;

            if (parameters.ContainsKey("LicenseKey") && parameters.ContainsKey("Version"))
            {
                object l = parameters["LicenseKey"];
                string v = parameters["Version"] as string;

                // LicenseKey must be a boxed long (a boxed int fails) and Version a non-null
                // string; otherwise the outs stay 0 and null.
                if (l is long && v != null)
                {
                    lisenceKey = (int)(long)l;
                    version = v;
                    return true;
                }
            }

            return false;
        }
    }
}

// Stand-in for Zendania.A58.Antivirus, the virus scanner behind the product's document upload.
// No virus scanner with signatures can be had here, so every scan answers Unknown (never Clean):
// File.CheckForViruses then refuses the file, as it does when the real scanner cannot decide.
using System;

namespace Zendania.A58.Antivirus
{
    public enum ScanResult
    {
        Clean,
        Infected,
        Unknown
    }

    public class Scanner : IDisposable
    {
        public ScanResult Scan(string fileName, byte[] content) => ScanResult.Unknown;

        public void Dispose() { }
    }
}

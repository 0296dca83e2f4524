// Zendania.A55.DocumentProcessor: the product's document processor library, missing from the fragment.
// Declared here with the members Entities/File.cs calls; the work is done by the document processor issue.
using System;
using System.Collections.Generic;
using System.IO;

namespace Zendania.A55.DocumentProcessor.QRCode
{
    public static class Processor
    {
        /// <summary>
        /// File.cs calls it as SplitBy(stream, false, 30f) and returns the result from inside its using(stream),
        /// so the result must be complete when this returns (not a lazy sequence).
        /// </summary>
        public static IEnumerable<string> SplitBy(Stream stream, bool tryHarder, float scanAreaPercent)
        {
            throw new NotImplementedException();
        }
    }
}

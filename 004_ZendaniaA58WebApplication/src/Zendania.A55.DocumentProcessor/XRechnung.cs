// Zendania.A55.DocumentProcessor: the product's document processor library, missing from the fragment.
// Declared here with the members Entities/File.cs calls; the work is done by the document processor issue.
using System;

namespace Zendania.A55.DocumentProcessor.XRechnung
{
    /// <summary>
    /// Kind of e-invoice XML; Undefined for anything else.
    /// </summary>
    public enum Type
    {
        Undefined,
        Ubl,
        Cii
    }

    public static class Processor
    {
        public static Type GetType(byte[] content)
        {
            throw new NotImplementedException();
        }

        public static string ToHtml(byte[] content, out Type type)
        {
            throw new NotImplementedException();
        }
    }
}

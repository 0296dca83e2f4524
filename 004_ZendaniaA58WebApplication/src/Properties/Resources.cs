using System.IO;

namespace Zendania.A58.WebApplication.Properties
{
    /// <summary>
    /// Text resources embedded beside the code: the GoBD export's index.xml template, the GDPdU DTD it names, and the
    /// two XSLTs that turn the serialized cash books and cash book items into its CSV tables.
    /// </summary>
    internal static class Resources
    {
        internal static string Index_Xml => Read("Index.xml");

        internal static string GDPdU_01_03_2019_Dtd => Read("gdpdu-01-03-2019.dtd");

        internal static string CashBookXslt => Read("CashBook.xslt");

        internal static string CashBookItemXslt => Read("CashBookItem.xslt");

        private static string Read(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream(typeof(Resources).Namespace + "." + name))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}

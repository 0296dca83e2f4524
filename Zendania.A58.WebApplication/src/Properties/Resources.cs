using System.IO;

namespace Zendania.A58.WebApplication.Properties
{
    /// <summary>
    /// Text resources embedded beside the code: the GoBD export's index.xml template, the GDPdU DTD it names, the
    /// two XSLTs that turn the serialized cash books and cash book items into its CSV tables, and the T-SQL bodies of
    /// the memory-usage procedures the migrations create.
    /// </summary>
    internal static class Resources
    {
        internal static string Index_Xml => Read("Index.xml");

        internal static string GDPdU_01_03_2019_Dtd => Read("gdpdu-01-03-2019.dtd");

        internal static string CashBookXslt => Read("CashBook.xslt");

        internal static string CashBookItemXslt => Read("CashBookItem.xslt");

        // Bodies of the memory-usage procedures (Company.Get*MemoryUsage reads one bigint of bytes, NULL for none); the
        // procedure's parameter is the company's Id.
        internal static string Body_GetCashBookMemoryUsage => @"SELECT SUM(CAST(DATALENGTH([File].[Content]) AS bigint)) FROM [dbo].[File]
INNER JOIN [dbo].[CashBookItem] ON [CashBookItem].[VoucherId] = [File].[Id]
INNER JOIN [dbo].[CashBook] ON [CashBook].[Id] = [CashBookItem].[CashBookId]
WHERE [CashBook].[CompanyId] = @ObjectId";

        internal static string Body_GetDocumentMemoryUsage => @"SELECT SUM(CAST(DATALENGTH([File].[Content]) AS bigint)) FROM [dbo].[File]
WHERE [File].[Id] IN (SELECT [Document].[FileId] FROM [dbo].[Document] WHERE [Document].[CompanyId] = @Id
UNION SELECT [DocumentVersion].[FileId] FROM [dbo].[DocumentVersion] INNER JOIN [dbo].[Document] ON [Document].[Id] = [DocumentVersion].[DocumentId] WHERE [Document].[CompanyId] = @Id)";

        internal static string Body_GetInvoicingMemoryUsage => @"SELECT ISNULL(SUM(CAST(DATALENGTH([File].[Content]) AS bigint)), 0)
+ ISNULL((SELECT CAST(DATALENGTH([Company].[Logo]) AS bigint) FROM [dbo].[Company] WHERE [Company].[Id] = @CompanyId), 0) FROM [dbo].[File]
WHERE [File].[Id] IN (SELECT [Document].[FileId] FROM [dbo].[Invoice] INNER JOIN [dbo].[Document] ON [Document].[Id] = [Invoice].[DocumentId] WHERE [Invoice].[CompanyId] = @CompanyId)";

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

namespace PervasiveEntities.Migrations
{
    using System;
    using System.Collections.Concurrent;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.IO;
    using System.IO.Compression;
    using System.Xml;

    /// <summary>
    /// The model snapshots of the migrations (Source/Target), whose generated .resx files are missing: the current
    /// model of a context, as EDMX in gzip and base64, the form Entity Framework stores and reads models in. Used by the
    /// migrations of this database and of the web application's. Built once per context type and process.
    /// </summary>
    public static class ModelSnapshot
    {
        private static readonly ConcurrentDictionary<Type, string> snapshots = new ConcurrentDictionary<Type, string>();

        public static string Current<TContext>() where TContext : DbContext, new() => snapshots.GetOrAdd(typeof(TContext), type => Build<TContext>());

        private static string Build<TContext>() where TContext : DbContext, new()
        {
            using (var context = new TContext())
            using (var compressed = new MemoryStream())
            {
                using (var gzip = new GZipStream(compressed, CompressionMode.Compress))
                using (var writer = XmlWriter.Create(gzip, new XmlWriterSettings { Indent = true }))
                {
                    EdmxWriter.WriteEdmx(context, writer);
                }
                return Convert.ToBase64String(compressed.ToArray());
            }
        }
    }
}

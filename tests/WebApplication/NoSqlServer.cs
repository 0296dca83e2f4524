using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using Zendania.A58.WebApplication;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Zendania.Tests.WebApplication
{
    /// <summary>
    /// There is no SQL Server here. Lets Entity Framework build the web application's SQL Server model without one
    /// (manifest token fixed to 2008, no database initializer); its connection points at a closed port on this
    /// machine, so anything that reaches the database fails there.
    /// </summary>
    internal static class NoSqlServer
    {
        internal const string ConnectionString = "Data Source=127.0.0.1,1;Connect Timeout=1;User ID=test;Password=test";

        private static bool registered;

        /// <summary>
        /// Runs when the test assembly is loaded; a second application domain may call it again before it uses EF.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            if (registered)
            {
                return;
            }
            registered = true;
            DbConfiguration.Loaded += (sender, e) =>
            {
                e.ReplaceService<IDbConnectionFactory>((factory, key) => new SqlConnectionFactory(ConnectionString));
                e.ReplaceService<IManifestTokenResolver>((resolver, key) => new FixedToken(resolver));
                e.ReplaceService<IDatabaseInitializer<DatabaseContext>>((initializer, key) => new NullDatabaseInitializer<DatabaseContext>());
            };
        }

        private class FixedToken : IManifestTokenResolver
        {
            private readonly IManifestTokenResolver inner;

            public FixedToken(IManifestTokenResolver inner) => this.inner = inner;

            public string ResolveManifestToken(DbConnection connection) =>
                connection.ConnectionString == ConnectionString ? "2008" : inner.ResolveManifestToken(connection);
        }
    }
}

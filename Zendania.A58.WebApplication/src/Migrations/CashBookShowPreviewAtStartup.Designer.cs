using System.CodeDom.Compiler;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Resources;

namespace Zendania.A58.WebApplication.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class CashBookShowPreviewAtStartup : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CashBookShowPreviewAtStartup));
    }
}

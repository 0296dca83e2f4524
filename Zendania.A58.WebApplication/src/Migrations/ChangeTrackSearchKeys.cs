namespace Zendania.A58.WebApplication.Migrations
{
    using Zendania.A58.WebApplication.Entities;

    using System;
    using System.Linq;
    using System.Resources;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Core;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class ChangeTrackSearchKeys : DbMigration, IDbMigrationSeed<DatabaseContext>, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ChangeTrackSearchKeys));

        public override void Up()
        {
            AddColumn("dbo.ChangeTrack", "SearchKeyA", c => c.Guid());
            AddColumn("dbo.ChangeTrack", "SearchKeyB", c => c.Guid());
            CreateIndex("dbo.ChangeTrack", "SearchKeyA");
            CreateIndex("dbo.ChangeTrack", "SearchKeyB");
        }

        [ChangeTracking(false)]
        public void Seed(DatabaseContext context)
        {
            const int take = 2500;

            long count = context.ChangeTracks
                .AsNoTracking()
                .LongCount(ct =>
                    (ct.Name.Equals(typeof(CashBook).FullName) ||
                     ct.Name.Equals(typeof(CashBookItem).FullName)) &&
                    ct.SearchKeyA == default);

            while (count > 0)
            {
                long previous = count;

                using (DatabaseContext contextReset = new DatabaseContext())
                {
                    System.Threading.Tasks.Parallel.ForEach(
                        contextReset.ChangeTracks
                            .Where(ct =>
                                (ct.Name.Equals(typeof(CashBook).FullName) ||
                                 ct.Name.Equals(typeof(CashBookItem).FullName)) &&
                                ct.SearchKeyA == default)
                            .Take(take),
                        changeTrack =>
                        {
                            Type type = Type.GetType(changeTrack.Name);

                            EntityKey entityKey = changeTrack.Key;

                            foreach (KeyValuePair<string, ChangeTrackSearchKey> searchKey in type.GetChangeTrackSearchKeys())
                            {
                                EntityKeyMember entityKeyValue = entityKey.EntityKeyValues.FirstOrDefault(ekv => ekv.Key.Equals(searchKey.Key));

                                if (entityKeyValue != default)
                                {
                                    var propertyInfo = typeof(ChangeTrack).GetProperty($"SearchKey{searchKey.Value}");

                                    if (propertyInfo != default)
                                    {
                                        propertyInfo.SetValue(changeTrack, entityKeyValue.Value);
                                    }
                                }
                            }
                        });

                    _ = contextReset.SaveChanges(a58Verify: false);
                }

                GC.Collect();

                count = context.ChangeTracks
                    .AsNoTracking()
                    .LongCount(ct =>
                        (ct.Name.Equals(typeof(CashBook).FullName) ||
                         ct.Name.Equals(typeof(CashBookItem).FullName)) &&
                        ct.SearchKeyA == default);

                if (count >= previous)
                {
                    break;
                }
            }
        }

        string IMigrationMetadata.Id => "202010080947196_ChangeTrackSearchKeys";

        string IMigrationMetadata.Source => default;

        string IMigrationMetadata.Target => PervasiveEntities.Migrations.ModelSnapshot.Current<DatabaseContext>();
    }
}

/*
 * A database initializer that applies pending migrations one at a time and runs each migration's
 * seed right after that migration, before any later one. The seed class is found by turning the
 * migration id into a type name in the configuration's namespace. A migration whose class cannot
 * be found, or whose type lacks an IDbMigrationSeed interface, is only applied.
 */
using System;
using System.Linq;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using Zendania.A58.WebApplication.Migrations;

namespace Zendania.A58.WebApplication
{
	public class CheckAndMigrateDatabaseToLatestVersion<TContext, TMigrationsConfiguration> : IDatabaseInitializer<TContext> where TContext : DbContext where TMigrationsConfiguration : DbMigrationsConfiguration<TContext>, new()
	{
		public void InitializeDatabase(TContext context)
		{
            DbMigrator migrator = new DbMigrator(new TMigrationsConfiguration());

            foreach (string pendingMigration in migrator.GetPendingMigrations())
			{
				migrator.Update(pendingMigration);

				Type migrationType = GetMigrationType(pendingMigration);
				if (migrationType != null)
				{
					if (migrationType.GetInterface(typeof(IDbMigrationSeed<TContext>).Name) != null)
					{
						// Activator.CreateInstance needs a public parameterless constructor on the
						// migration class.
						IDbMigrationSeed<TContext> migration = (IDbMigrationSeed<TContext>)Activator.CreateInstance(migrationType);
						migration.Seed(context);
					}
				}
			}
		}

		internal static Type GetMigrationType(string migrationId)
		{
			// Migration ids have the form timestamp_Name, and Name may hold underscores itself. The text after the
			// first underscore is taken as the class name.
			string migrationName = migrationId.Substring(migrationId.IndexOf('_') + 1);

			return Type.GetType(typeof(TMigrationsConfiguration).Namespace + "." + migrationName);
		}
	}
}

/*
 * Sets Entity Framework migration behaviour for DatabaseContext: automatic migrations are on and
 * no seed data is added.
 */
namespace PervasiveEntities.Migrations
{
    using System.Data.Entity.Migrations;

    internal sealed class Configuration : DbMigrationsConfiguration<DatabaseContext>
    {
        public Configuration()
        {
            // Lets model changes reach the schema without a hand-written migration class.
            AutomaticMigrationsEnabled = true;
        }

        protected override void Seed(DatabaseContext context)
        {
        }
    }
}

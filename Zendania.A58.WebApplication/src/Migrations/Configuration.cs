/*
 * Configures migrations for DatabaseContext under a fixed context key, with the longest possible
 * command timeout and a seed step that does nothing.
 */
namespace Zendania.A58.WebApplication.Migrations {
    using System.Data.Entity.Migrations;

    internal sealed class Configuration : DbMigrationsConfiguration<DatabaseContext> {
        public Configuration() {
            ContextKey = "WebApplication.DatabaseContext";
            CommandTimeout = int.MaxValue;
        }

        [ChangeTracking(false)]
        protected override void Seed(DatabaseContext context) {
        }
    }
}

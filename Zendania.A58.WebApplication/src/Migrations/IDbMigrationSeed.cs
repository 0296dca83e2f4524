/*
 * Generic contract for a class that seeds data into a given context type.
 */
namespace Zendania.A58.WebApplication.Migrations
{
    /// <summary>
    /// Has no access modifier, so it is internal to its assembly.
    /// </summary>
    interface IDbMigrationSeed<TContext>
    {
        void Seed(TContext context);
    }
}

/*
 * Extends the deletion contract with a flag marking an entity as permanently deleted.
 */
namespace Zendania.A58.WebApplication.Entities
{
    public interface IPermanentlyDeleted : IDeleted
    {
        bool IsPermanentlyDeleted { get; set; }
    }
}

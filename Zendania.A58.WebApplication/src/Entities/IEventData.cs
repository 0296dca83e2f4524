/*
 * Hooks an entity implements so a DatabaseContext can call it on create, update and delete,
 * passing the Entity Framework state entry.
 */
using System.Data.Entity.Core.Objects;

namespace Zendania.A58.WebApplication.Entities
{
    public interface IEventData { 
    void OnCreate(DatabaseContext context, ObjectStateEntry entry);
    void OnUpdate(DatabaseContext context, ObjectStateEntry entry);
    void OnDelete(DatabaseContext context, ObjectStateEntry entry);
    /// <summary>
    /// Receives a ChangeTrack rather than a state entry and returns a bool.
    /// </summary>
    bool OnChangeTracking(DatabaseContext context, ChangeTrack changeTrack);
}
}

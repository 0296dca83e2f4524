using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Linq;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.Objects;



namespace Zendania.A58.WebApplication
{
    /// <summary>
    /// Provides an extension method for <see cref="DbContext"/>.
    /// </summary>
    public static class DatabaseContextExtensions
    {
        /// <summary>
        /// Represents a relationship between two entity objects.
        /// </summary>
        public struct Relationship
        {
            /// <summary>
            /// Gets or sets the relationship name.
            /// </summary>
            public string Name;

            /// <summary>
            /// Gets or sets the relationship state.
            /// </summary>
            public EntityState State;

            /// <summary>
            /// Gets or sets the first object of the relationship.
            /// </summary>
            public object Left;

            /// <summary>
            /// Gets or sets the second object object of the relationship.
            /// </summary>
            public object Right;
        }

        /// <summary>
        /// Gets the modified relationships. Just like the DbEntityEntry.State property.
        /// This code is can handle also the state <see cref="EntityState.Deleted"/>.
        /// </summary>
        /// <param name="context">The <see cref="DbContext"/>.</param>
        /// <param name="key">An optional entity key value to filter relationship. Will be <c>null</c> if it is not given.</param>
        /// <returns>An list of <see cref="Relationship"/>.</returns>
        /// <remarks> see: http://stackoverflow.com/questions/6581757/how-to-find-detect-many-to-many-relationship-changes-by-ef-4-1-c-sharp </remarks>
        public static IEnumerable<Relationship> GetModifiedRelationships(this DbContext context, EntityKey key)
        {
            // Added relationships come first, then deleted ones. Both queries are lazy, so the
            // state manager is read only when the result is enumerated, not when this method is
            // called.
            return GetAddedRelationships(context, key).Concat(GetDeletedRelationships(context, key));
        }

        /// <summary>
        /// Gets only the added relationships.
        /// </summary>
        /// <param name="context">The <see cref="DbContext"/>.</param>
        /// <param name="key">An optional entity key value to filter relationship. Will be <c>null</c> if it is not given.</param>
        /// <returns>An list of <see cref="Relationship"/>.</returns>
        public static IEnumerable<Relationship> GetAddedRelationships(this DbContext context, EntityKey key)
        {
            // Added relationship entries expose their endpoint keys through CurrentValues. Index 0
            // is the left end and index 1 is the right end.
            return GetRelationships(context, EntityState.Added, key, (e, i) => e.CurrentValues[i]);
        }

        /// <summary>
        /// Gets only the deleted relationships.
        /// </summary>
        /// <param name="context">The <see cref="DbContext"/>.</param>
        /// <param name="key">An optional entity key value to filter relationship. Will be <c>null</c> if it is not given.</param>
        /// <returns>An list of <see cref="Relationship"/>.</returns>
        public static IEnumerable<Relationship> GetDeletedRelationships(this DbContext context, EntityKey key)
        {
            // Deleted entries have no current values, so reading CurrentValues on them throws.
            // Their endpoint keys have to be read from OriginalValues.
            return GetRelationships(context, EntityState.Deleted, key, (e, i) => e.OriginalValues[i]);
        }

        /// <summary>
        /// Gets the relationships. Just like the DbEntityEntry.State property.
        /// </summary>
        /// <param name="context">The <see cref="DbContext"/>.</param>
        /// <param name="relationshipState">The <see cref="EntityState"/> value.</param>
        /// <param name="key">An optional entity key value to filter relationship. Will be <c>null</c> if it is not given..</param>
        /// <param name="getValue">A function delegate which will be used for getting a key value.</param>
        /// <returns>An list of <see cref="Relationship"/>.</returns>
        /// <remarks> see: http://stackoverflow.com/questions/6581757/how-to-find-detect-many-to-many-relationship-changes-by-ef-4-1-c-sharp </remarks>
        private static IEnumerable<Relationship> GetRelationships(this DbContext context, EntityState relationshipState, EntityKey key, System.Func<ObjectStateEntry, int, object> getValue)
        {
            // The object state manager is only reachable through the underlying ObjectContext.
            // DbContext does not expose relationship entries.
            ObjectContext objectContext = ((IObjectContextAdapter)context).ObjectContext;
            // Only relationship entries pass the first filter, so entity entries never show up in
            // the result. A null key keeps every relationship in the requested state.
            return
            (from e in
                 (from e in objectContext.ObjectStateManager.GetObjectStateEntries(relationshipState)
                  where
                      e.IsRelationship
                   select e)
             where key == null || (getValue(e, 0) as EntityKey).EntityKeyValues == null || key.Equals(getValue(e, 0) as EntityKey) || (getValue(e, 1) as EntityKey).EntityKeyValues == null || key.Equals(getValue(e, 1) as EntityKey)
             select new Relationship { Name = e.EntitySet.Name, State = e.State, Left = objectContext.GetObjectByKey((EntityKey)getValue(e, 0)), Right = objectContext.GetObjectByKey((EntityKey)getValue(e, 1)) });
        }
    }
}

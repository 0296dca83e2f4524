/*
 * Wraps an existing DbSet and forwards adding, attaching, creating, finding, querying and
 * enumeration to it, but changes what removal means. Remove and the one-argument RemoveRange pass
 * true as the softDelete flag. For entity types that implement Entities.IDeleted, each entity then
 * goes through Remove with that flag; other types are removed by the wrapped set. The IQueryable
 * members return the wrapped set's expression and provider, so LINQ queries on the wrapper run
 * against the wrapped set.
 */
using System.Threading.Tasks;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Zendania.A58.WebApplication
{
	public partial class CustomDbSet<TEntity> : DbSet<TEntity>, IDbSet<TEntity>, System.Linq.IQueryable<TEntity>, System.Collections.Generic.IEnumerable<TEntity>, System.Collections.IEnumerable, System.Linq.IQueryable where TEntity : class
	{
		/// <summary>
		/// Target of every forwarded member. It is set once in the constructor and never replaced.
		/// </summary>
		private DbSet<TEntity> InternalSet { get; }

		public CustomDbSet(DbSet<TEntity> internalSet)
		{
			InternalSet = internalSet;
		}
		
		public override TEntity Remove(TEntity entity)
		{
			return Remove(entity, true);
		}

		public override System.Collections.Generic.IEnumerable<TEntity> RemoveRange(System.Collections.Generic.IEnumerable<TEntity> entities)
		{
			return RemoveRange(entities, true);
		}

		public System.Collections.Generic.IEnumerable<TEntity> RemoveRange(System.Collections.Generic.IEnumerable<TEntity> entities, bool softDelete)
		{
			// The branch is chosen from the entity type, not from each entity. For types without
			// IDeleted, the softDelete flag has no effect.
			if (typeof(Entities.IDeleted).IsAssignableFrom(typeof(TEntity)))
			{
				foreach (TEntity e in entities)
				{
					Remove(e, softDelete);
				}

				// The caller gets back the same sequence it passed in, so a lazily built sequence
				// is enumerated again if the caller reads it.
				return entities;
			}
			else
			{
				return InternalSet.RemoveRange(entities);
			}
		}

		public override TEntity Add(TEntity entity)
		{
			return InternalSet.Add(entity);
		}

		public override System.Collections.ObjectModel.ObservableCollection<TEntity> Local => InternalSet.Local;

		public override TEntity Attach(TEntity entity)
		{
			return InternalSet.Attach(entity);
		}

		public override TEntity Create()
		{
			return InternalSet.Create();
		}

		/// <summary>
		/// foreach over the wrapper enumerates the wrapped set. The non-generic GetEnumerator below
		/// delegates here.
		/// </summary>
		public System.Collections.Generic.IEnumerator<TEntity> GetEnumerator()
		{
			return ((System.Collections.Generic.IEnumerable<TEntity>)InternalSet).GetEnumerator();
		}

		TDerivedEntity System.Data.Entity.IDbSet<TEntity>.Create<TDerivedEntity>()
		{
			return InternalSet.Create<TDerivedEntity>();
		}

		public System.Linq.Expressions.Expression Expression
		{
			get
			{
				return ((System.Linq.IQueryable)InternalSet).Expression;
			}
		}
		
		public System.Type ElementType
		{
			get
			{
				return ((System.Linq.IQueryable)InternalSet).ElementType;
			}
		}
		
		public System.Linq.IQueryProvider Provider
		{
			get
			{
				return ((System.Linq.IQueryable)InternalSet).Provider;
			}
		}
		
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override System.Collections.Generic.IEnumerable<TEntity> AddRange(System.Collections.Generic.IEnumerable<TEntity> entities)
		{
			return InternalSet.AddRange(entities);
		}
		
		public override async Task<TEntity> FindAsync(params object[] keyValues)
		{
			return await InternalSet.FindAsync(keyValues);
		}
		
		public override async Task<TEntity> FindAsync(System.Threading.CancellationToken cancellationToken, params object[] keyValues)
		{
			return await InternalSet.FindAsync(cancellationToken, keyValues);
		}

		public override DbQuery<TEntity> AsNoTracking()
		{
			return InternalSet.AsNoTracking();
		}

		public override TDerivedEntity Create<TDerivedEntity>()
		{
			return InternalSet.Create<TDerivedEntity>();
		}



		public override TEntity Find(params object[] keyValues)
		{
			return InternalSet.Find(keyValues);
		}
		
		public override DbQuery<TEntity> Include(string path)
		{
			return InternalSet.Include(path);
		}
		
		public override DbSqlQuery<TEntity> SqlQuery(string sql, params object[] parameters)
		{
			return InternalSet.SqlQuery(sql, parameters);
		}
	}
}

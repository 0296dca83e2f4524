using System;
using System.Web;

namespace Zendania.A58.WebApplication
{
	public partial class CustomDbSet<TEntity>
	{
		/// <summary>
		/// With softDelete, an IDeleted entity goes to the trash (IsDeleted, DeletedOn, DeletedBy) and stays in its
		/// table; one already in the trash that is IPermanentlyDeleted is marked permanently deleted. Anything else is
		/// removed from the wrapped set.
		/// </summary>
		public TEntity Remove(TEntity entity, bool softDelete)
		{
			if (softDelete && entity is Entities.IDeleted deleted)
			{
				// Attach only an entity the context does not track yet: Attach would reset a tracked one to Unchanged and
				// drop its pending changes.
				if (!InternalSet.Local.Contains(entity))
				{
					InternalSet.Attach(entity);
				}
				if (deleted.IsDeleted && entity is Entities.IPermanentlyDeleted permanentlyDeleted)
				{
					permanentlyDeleted.IsPermanentlyDeleted = true;
				}
				else
				{
					deleted.IsDeleted = true;
					deleted.DeletedOn = DateTime.Now;
					deleted.DeletedBy = HttpContext.Current?.User?.Identity?.Name ?? Environment.UserName;
				}
				return entity;
			}

			return InternalSet.Remove(entity);
		}
	}
}

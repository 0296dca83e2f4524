/*
 * Extension methods for IDbSet. One adds a range only when the set really is a DbSet. The other
 * finds by key and then checks the entity against the organization, consultant and company
 * selected in the current web session. An entity the current user may not see comes back as null,
 * so callers cannot tell a refused entity from a missing one.
 */
using System.Collections.Generic;
using System.Data.Entity;

namespace Zendania.A58.WebApplication
{
    public static class DatabaseSetExtensions
    {
        public static IEnumerable<TEntity> AddRange<TEntity>(this IDbSet<TEntity> value, IEnumerable<TEntity> entities) where TEntity : class
        {
            // If the IDbSet is not a DbSet, the result is null and nothing is added.
            return (value as DbSet<TEntity>)?.AddRange(entities);
        }

        public static TEntity FindWithPermission<TEntity>(this IDbSet<TEntity> value, params object[] keyValues) where TEntity : class
        {
            TEntity entity = value.Find(keyValues);

            if (entity != null)
            {
                System.Web.HttpContext context = System.Web.HttpContext.Current;

                // Outside a web request there is no HttpContext, so the found entity is returned
                // without any check.
                if (context != null)
                {
                    // An unauthenticated user never gets an entity back.
                    if (context.User.Identity.IsAuthenticated)
                    {
                        System.Type type = typeof(TEntity);

                        // A session value stored as anything other than a string counts as
                        // missing. Matching uses string equality against the property's ToString
                        // result, so "5" and "05" differ.
                        string organizationId = context.Session["SelectedOrganizationId"] as string;
                        // The check applies only when the entity type has an OrganizationId
                        // property with a non-empty value.
                        string organizationValue = type.GetProperty("OrganizationId")?.GetValue(entity)?.ToString();
                        if (!string.IsNullOrEmpty(organizationValue))
                        {
                            // A missing session value fails the check.
                            if (!organizationValue.Equals(organizationId))
                            {
                                entity = null;
                            }
                        }

                        string consultantId = context.Session["SelectedConsultantId"] as string;
                        // An entity refused by a previous check stays refused.
                        string consultantValue = entity == null ? null : type.GetProperty("ConsultantId")?.GetValue(entity)?.ToString();
                        if (!string.IsNullOrEmpty(consultantValue))
                        {
                            if (!consultantValue.Equals(consultantId))
                            {
                                entity = null;
                            }
                        }

                        string companyId = context.Session["SelectedCompanyId"] as string;
                        // Each check can only clear the entity, never restore it. An entity passes
                        // only if every one of these properties that it has and that holds a value
                        // equals the matching session value.
                        string companyValue = entity == null ? null : type.GetProperty("CompanyId")?.GetValue(entity)?.ToString();
                        if (!string.IsNullOrEmpty(companyValue))
                        {
                            if (!companyValue.Equals(companyId))
                            {
                                entity = null;
                            }
                        }
                    }
                    else
                    {
                        entity = null;
                    }
                }
            }

            return entity;
        }
    }
}

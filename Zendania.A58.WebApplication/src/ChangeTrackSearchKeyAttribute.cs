using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zendania.A58.WebApplication
{
    /// <summary>
    /// Applied to primary keys or properties that should have their own search key in ChangeTrackingItem.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ChangeTrackSearchKeyAttribute : Attribute
    {
        /// <summary>
        /// Gets the Search Key to use.
        /// </summary>
        public ChangeTrackSearchKey SearchKey { get; }

        /// <summary>
        /// Applied to primary keys or properties that should have their own search key in ChangeTrackingItem.
        /// </summary>
        /// <param name="searchKey">Search Key to use.</param>
        public ChangeTrackSearchKeyAttribute(ChangeTrackSearchKey searchKey)
        {
            SearchKey = searchKey;
        }
    }

    public static class ChangeTrackSearchKeyAttributeExtensions
    {
        /// <summary>
        /// Maps property name to search key for public readable Guid or Guid? properties marked
        /// with ChangeTrackSearchKeyAttribute; marked properties of other types are ignored.
        /// </summary>
        public static Dictionary<string, ChangeTrackSearchKey> GetChangeTrackSearchKeys(this Type value)
        {
            // Find all properties with search key attribute (including meta data friends).
            var result = (from p in value.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                          where p.IsDefined(typeof(ChangeTrackSearchKeyAttribute), false) &&
                          p.CanRead && (p.PropertyType == typeof(Guid) || p.PropertyType == typeof(Guid?))
                          select
                          new
                          {
                              // The name is the dictionary key, so the result is keyed by
                              // property, not by search key.
                              p.Name,
                              SearchKey = (from ChangeTrackSearchKeyAttribute csa in p.GetCustomAttributes(typeof(ChangeTrackSearchKeyAttribute), false)
                                           select csa).First().SearchKey
                          })
                          .GroupBy(a => a.SearchKey)  // Each search key is used only once (duplicity check).
                          .ToDictionary(g => g.First().Name, g => g.First().SearchKey);

            // Meta data annotations are more complex. Scan for meta data attributes, get its meta data friend and search for attributes again (recursion).
            var metadataType = value.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.MetadataTypeAttribute), false).FirstOrDefault() as System.ComponentModel.DataAnnotations.MetadataTypeAttribute;
            // Properties on the type itself win; metadata class entries only fill names not
            // already present. Entries from the metadata class are not checked against search keys
            // already used, so one search key can end up on two properties.
            if (metadataType != null)
                foreach (var kvp in metadataType.MetadataClassType.GetChangeTrackSearchKeys())
                    if (!result.ContainsKey(kvp.Key))
                        result.Add(kvp.Key, kvp.Value);

            return result;
        }
    }
}

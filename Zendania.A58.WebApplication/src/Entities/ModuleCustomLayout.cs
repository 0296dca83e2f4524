/*
 * Keeps one layout string per user and module, keyed by the user id as text and the module's Guid.
 * Each helper finds the module's Guid by matching a module row's Label against module.ToString().
 * It then reads, inserts or updates, or deletes the layout through the caller's context. The Guid
 * overloads turn the user id into a string and delegate. The helpers swallow exceptions: Get
 * returns null, while Set and Remove return false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Zendania.A58.WebApplication.Entities
{
    public class ModuleCustomLayout
    {
        [Key]
        [Column(Order = 1)]
        public string UserId { get; set; }

        [Key]
        [Column(Order = 2)]
        public Guid ModuleId { get; set; }

        /// <summary>
        /// The property is named Value but is mapped to a column named Layout.
        /// </summary>
        [Column("Layout")]
        public string Value { get; set; }

        public static ModuleCustomLayout GetModuleCustomLayout(DatabaseContext context, Guid userId, Zendania.A58.WebApplication.Module module)
        {
            // Guid.ToString gives the lowercase hyphenated form, which must equal the stored
            // UserId text for the lookup to match.
            return GetModuleCustomLayout(context, userId.ToString(), module);
        }
        public static ModuleCustomLayout GetModuleCustomLayout(DatabaseContext context, string userId, Zendania.A58.WebApplication.Module module)
        {
            try
            {
                // First throws when no module row has this label, and the catch turns that into
                // null, the same result as when no layout exists.
                Guid moduleId = context.Modules.First(m => m.Label == module.ToString()).Id;
                return context.ModuleCustomLayouts.FirstOrDefault(mcl => mcl.UserId == userId && mcl.ModuleId == moduleId);
            }
            catch
            {
            }
            return null;
        }
        public static bool SetModuleCustomLayout(DatabaseContext context, Guid userId, Zendania.A58.WebApplication.Module module, string value)
        {
            return SetModuleCustomLayout(context, userId.ToString(), module, value);
        }
        public static bool SetModuleCustomLayout(DatabaseContext context, string userId, Zendania.A58.WebApplication.Module module, string value)
        {
            try
            {
                Guid moduleId = context.Modules.First(m => m.Label == module.ToString()).Id;
                ModuleCustomLayout moduleCustomLayout = context.ModuleCustomLayouts.FirstOrDefault(mcl => mcl.UserId == userId && mcl.ModuleId == moduleId);
                if (moduleCustomLayout == null)
                {
                    // Add returns the entity it added, so the assignment below works on one
                    // instance for both new and existing rows.
                    moduleCustomLayout = context.ModuleCustomLayouts.Add(new ModuleCustomLayout
                    {
                        UserId = userId,
                        ModuleId = moduleId
                    });
                }
                moduleCustomLayout.Value = value;
                context.SaveChanges(false);
                return true;
            }
            catch
            {
            }
            return false;
        }
        public static bool RemoveModuleCustomLayout(DatabaseContext context, Guid userId, Zendania.A58.WebApplication.Module module)
        {
            return RemoveModuleCustomLayout(context, userId.ToString(), module);
        }
        public static bool RemoveModuleCustomLayout(DatabaseContext context, string userId, Zendania.A58.WebApplication.Module module)
        {
            try
            {
                // Reusing the lookup means an unknown module or a missing layout both end in false
                // without removing anything.
                ModuleCustomLayout moduleCustomLayout = GetModuleCustomLayout(context, userId, module);
                if (moduleCustomLayout != null)
                {
                    context.ModuleCustomLayouts.Remove(moduleCustomLayout);
                    context.SaveChanges(false);
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
    }
}

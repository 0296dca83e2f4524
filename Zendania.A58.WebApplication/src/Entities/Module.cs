/*
 * Represents a module entity, annotated through ModuleMetadata, with its collection of
 * organizations and a list of default module names.
 */
using Zendania.A58.WebApplication.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zendania.A58.WebApplication.Entities
{
    #region Module
    [MetadataType(typeof(ModuleMetadata))]
    public class Module
    {
        public Guid Id { get; set; }

        public string Label { get; set; }

        public string Description { get; set; }

        public virtual ICollection<Organization> Organizations { get; set; }

        public Module()
        {
            Id = Guid.NewGuid();
            Organizations = new HashSet<Organization>();
        }


        /// <summary>
        /// Inside this namespace, Module refers to this entity class, so the four defaults are
        /// fully qualified to reach Zendania.A58.WebApplication.Module. Each read builds a new
        /// array of their names.
        /// </summary>
        public static string[] Defaults => new[] { Zendania.A58.WebApplication.Module.BasicManagement.ToString(), Zendania.A58.WebApplication.Module.Locking.ToString(), Zendania.A58.WebApplication.Module.Trash.ToString(), Zendania.A58.WebApplication.Module.UserManagement.ToString() };
    }
    #endregion
}

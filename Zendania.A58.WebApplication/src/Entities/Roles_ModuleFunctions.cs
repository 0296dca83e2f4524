/*
 * Joins one role to one module function. The Permitted flag decides whether that role may use that
 * function. The key is made of both ids, so each pair appears at most once.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// ssoziationsklasse zwischen Rolle und ModuleFunction.
    /// Legt die Berechtigung pro Modulfunktion fest.
    /// </summary>
    public class Roles_ModuleFunctions
    {
        /// <summary>
        /// Key order is RoleId first, then ModuleFunctionId. Both ids must be set by the caller.
        /// </summary>
        [Key, Column(Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid RoleId { get; set; }

        [Key, Column(Order = 2), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid ModuleFunctionId { get; set; }

        /// <summary>
        /// A new row defaults to false, so the function stays forbidden until this is set.
        /// </summary>
        [Display(Name = "Erlaubt")]
        public bool Permitted { get; set; }



        /// <summary>
        /// Both navigations are tied to the key columns through ForeignKey.
        /// </summary>
        [ForeignKey("RoleId")]
        [Display(Name = "Rolle")]
        public virtual Role Role { get; set; }

        [ForeignKey("ModuleFunctionId")]
        [Display(Name = "Modulfunktion")]
        public virtual ModuleFunction ModuleFunction { get; set; }
    }
}

/*
 * Supplies the annotations that the Module entity picks up through its MetadataType attribute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Metadaten des Moduls
    /// </summary>
    public class ModuleMetadata
    {
        #region Base
        /// <summary>
        /// Not generated by the database, because Module's constructor assigns a new Guid.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// Required, at most 256 characters and unique across modules, so no two modules can share
        /// a label.
        /// </summary>
        [Required]
        [StringLength(256)]
        [Index(IsUnique = true)]
        [Display(Name = "Bezeichnung")]
        public string Label { get; set; }

        [DataType(DataType.MultilineText)]
        [Display(Name = "Beschreibung")]
        public string Description { get; set; }

        [Display(Name = "Organisationen")]
        public virtual ICollection<Organization> Organizations { get; set; }
        #endregion
    }
}

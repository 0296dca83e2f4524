/*
 * Defines a function entity that carries its annotations directly, with no metadata class. It has
 * a locally generated Guid key and a unique label of at most 256 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    public class Function
    {
        /// <summary>
        /// Sets the key here because the Id is marked as not database-generated.
        /// </summary>
        public Function()
        {
            Id = Guid.NewGuid();
        }

       #region Base
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        [Required]
        [StringLength(256)]
        [Index(IsUnique = true)]
        [Display(Name = "Bezeichnung")]
        public string Label { get; set; }

        [DataType(DataType.MultilineText)]
        [Display(Name = "Beschreibung")]
        public string Description { get; set; }
        #endregion
    }
}

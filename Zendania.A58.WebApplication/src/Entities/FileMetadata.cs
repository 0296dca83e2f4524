/*
 * Describes a stored file as a Guid-keyed entity holding its name, label, content type, raw bytes,
 * extracted full text and an availability flag.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    public class FileMetadata
    {
        /// <summary>
        /// The database does not generate this key, so the caller must assign Id before the entity
        /// is saved.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }
        [Display(Name = "Dateiname")]
        public string Name { get; set; }
        [Display(Name = "Bezeichnung")]
        public string Label { get; set; }
        [Display(Name = "Dateityp")]
        public string ContentType { get; set; }
        [Display(Name = "Dateiinhalt")]
        public byte[] Content { get; set; }
        /// <summary>
        /// Length is not mapped to a column and is hidden from editor browsing, so after loading it
        /// stays 0 unless code sets it.
        /// </summary>
        [NotMapped]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Display(Name = "Dateigröße")]
        public int Length { get;set; }
        [Display(Name = "Volltext")]
        public string FullText { get; set; }
        [Display(Name = "Verfügbar")]
        public bool IsAvailable { get; set; }
    }
}

using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Authentifikationsschlüssel zum Aufruf der REST-Schnittstelle.
    /// Wird für Nutzer benötigt, die dieses Schnittstelle für die Kommunikation mit anderen Systemen benutzen.
    /// Die konkreten REST-Funktionen selber sind keygeschützt, werden aber dennoch ohne Key im Namen der Anwender ausgeführt.
    /// </summary>
    public class ApiKey
    {
        /// <summary>
        /// The Id itself serves as the key value and is set with Guid.NewGuid in the constructor
        /// rather than by the database.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }
        [Required]
        public string Description { get; set; }
        /// <summary>
        /// A null Expires means the key has no expiry date.
        /// </summary>
        public DateTime? Expires { get; set; }

        public ApiKey()
        {
            Id = Guid.NewGuid();
        }
        /// <summary>
        /// Description is required, so the parameterless constructor alone gives an instance that
        /// fails validation until a description is set.
        /// </summary>
        public ApiKey(string description) : this()
        {
            Description = description;
        }
        public ApiKey(string description, DateTime expires) : this(description)
        {
            Expires = expires;
        }
    }
}

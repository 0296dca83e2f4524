/*
 * Maps one row of a table with char columns limited to the stated maximum lengths. The key is not
 * generated by the database, so the caller must assign B0060LfdNr before saving.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System;

namespace PervasiveEntities.Entities
{
    public class RZSA
    {
        /// <summary>
        /// Is used to build the primary key in entity framework based databases
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int B0060LfdNr { get; set; }

        [Column(TypeName = "char")]
        [StringLength(15)]
        public string B0023AbsenderId { get; set; }

        [Column(TypeName = "char")]
        [StringLength(8)]
        public string B0000DFUEPasswort { get; set; }

        public int B0060AdressId { get; set; }

        [Column(TypeName = "char")]
        [StringLength(15)]
        public string B0000DatenordnerId { get; set; }
        /// <summary>
        /// Kept with its time part, unlike the date-only getters of D30A.
        /// </summary>
        public DateTime? C0003UpdateDatum { get; set; }

        [Column(TypeName = "char")]
        [StringLength(50)]
        public string C0000UpdateBenutzer { get; set; }

        [Column(TypeName = "char")]
        [StringLength(15)]
        public string B0372KundenNr { get; set; }

        [Column(TypeName = "char")]
        [StringLength(60)]
        public string B0000BenutzerInfo { get; set; }

        [Column(TypeName = "char")]
        [StringLength(15)]
        public string PostfachId { get; set; }
    }
}

/*
 * Maps a row pairing B0023AbsenderId with B0140ProduktNr; the database does not generate
 * B0060LfdNr, so the caller must set it.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace PervasiveEntities.Entities
{
    public class RZTA
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int B0060LfdNr { get; set; }

        [Column(TypeName = "char")]
        [StringLength(15)]
        public string B0023AbsenderId { get; set; }

        [Column(TypeName = "char")]
        [StringLength(4)]
        public string B0140ProduktNr { get; set; }
    }
}

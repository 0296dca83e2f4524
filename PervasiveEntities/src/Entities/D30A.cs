/*
 * Maps one row of a table whose text columns are char fields limited to the stated maximum
 * lengths. The four nullable dates keep whatever value is assigned in a backing field but return
 * only its date part. A value set with a time of 14:30 reads back as the same day at midnight, and
 * null stays null. The numeric fields are plain ints and shorts with no range checks, so any value
 * the type holds is accepted.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System;

namespace PervasiveEntities.Entities
{
    public class D30A
    {
        /// <summary>
        /// Has no DatabaseGenerated attribute, unlike the keys of RZSA, RZTA and RZUA, so Entity
        /// Framework's default handling of an int key applies.
        /// </summary>
        [Key]
        public int Id { get; set; }
        public int B0060AddrVerbind { get; set; }
        public int B0458SteckerNr { get; set; }
        [Column(TypeName = "char")]
        [StringLength(4)]
        public string B0140ProduktNr { get; set; }
        [Column(TypeName = "char")]
        [StringLength(4)]
        public string C0105ProduktVrNr { get; set; }
        [Column(TypeName = "char")]
        [StringLength(6)]
        public string B0038BeraterNr { get; set; }
        [Column(TypeName = "char")]
        [StringLength(5)]
        public string B0039Betriebsnr { get; set; }
        [Column(TypeName = "char")]
        [StringLength(30)]
        public string B0016Name { get; set; }
        [Column(TypeName = "char")]
        [StringLength(30)]
        public string B0021Ort { get; set; }
        [Column(TypeName = "char")]
        [StringLength(4)]
        public string B0349MandNr { get; set; }
        /// <summary>
        /// The full value, time included, stays in this field; only the getter strips the time, so
        /// two values on the same day read back equal.
        /// </summary>
        DateTime? _C0003ZeitraumVon;
        [DataType(DataType.Date)]
        public DateTime? C0003ZeitraumVon { get => _C0003ZeitraumVon?.Date; set => _C0003ZeitraumVon = value; }
        DateTime? _C0003ZeitraumBis;
        [DataType(DataType.Date)]
        public DateTime? C0003ZeitraumBis { get => _C0003ZeitraumBis?.Date; set => _C0003ZeitraumBis = value; }
        DateTime? _C0003NutzungsZeit;
        [DataType(DataType.Date)]
        public DateTime? C0003NutzungsZeit { get => _C0003NutzungsZeit?.Date; set => _C0003NutzungsZeit = value; }
        [Column(TypeName = "char")]
        [StringLength(3)]
        public string B0040Kontenrahmen { get; set; }
        [Column(TypeName = "char")]
        [StringLength(1)]
        public string B0299AktModus { get; set; }
        [Column(TypeName = "char")]
        [StringLength(1)]
        public string C0392BESCHRART1 { get; set; }
        /// <summary>
        /// Non-nullable counts such as this one hold 0 when never assigned, which cannot be told
        /// apart from an explicit zero.
        /// </summary>
        public short B0461Anzahl1 { get; set; }
        [Column(TypeName = "char")]
        [StringLength(1)]
        public string C0392BESCHRART2 { get; set; }
        public short B0461Anzahl2 { get; set; }
        [Column(TypeName = "char")]
        [StringLength(1)]
        public string C0392BESCHRART3 { get; set; }
        public short B0461Anzahl3 { get; set; }
        [Column(TypeName = "char")]
        [StringLength(4)]
        public string C0709LizenzArt { get; set; }
        [Column(TypeName = "char")]
        [StringLength(15)]
        public string B0024BestKundeNr { get; set; }
        /// <summary>
        /// BelegNr, C0054Position and C0054PosZusatz are non-nullable ints, so an unset value is
        /// saved as 0.
        /// </summary>
        public int BelegNr { get; set; }
        public int C0054Position { get; set; }
        public int C0054PosZusatz { get; set; }
        DateTime? _C0003UpdateDatum;
        [DataType(DataType.Date)]
        public DateTime? C0003UpdateDatum { get => _C0003UpdateDatum?.Date; set => _C0003UpdateDatum = value; }
        public short B0296UpdMitarbNr { get; set; }
        [Column(TypeName = "char")]
        [StringLength(4)]
        public string B0000Reserviert { get; set; }
    }
}

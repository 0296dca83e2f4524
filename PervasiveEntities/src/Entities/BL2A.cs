/*
 * Entity row with an int key, which EF makes a database identity by convention, plus a date, three
 * numbers, a required Datei string and Seiten.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PervasiveEntities.Entities
{
	public class BL2A
	{
		[Key]
		public int Id { get; set; }

		public DateTime Datum { get; set; }

		public int LizenzNr { get; set; }

		public int BeraterNr { get; set; }

		public int BetriebsNr { get; set; }

		[Required]
		public string Datei { get; set; }

		public int Seiten { get; set; }
	}
}

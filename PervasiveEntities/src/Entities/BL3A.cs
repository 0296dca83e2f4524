/*
 * Entity row with an int identity key that keeps file bytes in Dateiinhalt alongside Dateiname, a
 * date, three int numbers and four further strings; only Id is constrained by attributes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PervasiveEntities.Entities
{
	public class BL3A
	{
		[Key]
		public int Id { get; set; }

		public DateTime Datum { get; set; }

		public int BeraterNr { get; set; }

		public int BetriebsNr { get; set; }

		public byte[] Dateiinhalt { get; set; }

		public string Dateiname { get; set; }

		public int LizenzNr { get; set; }

		public string WinUser { get; set; }

		public string ZendaniaUser { get; set; }

		public string ZendaniaVersion { get; set; }

		public string MachineName { get; set; }
	}
}

/*
 * Plain data holder for a licence key, an optional fiscal year start, a consultant id and a
 * company id; it is hidden from editor code completion.
 */
using PervasiveEntities.Entities;
using System;
using System.ComponentModel;

namespace Zendania.A05.Service.BAnz
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BAnzItem
	{
		public int LicenceKey { get; set; }
		/// <summary>
		/// Nullable, so the value may stay unset, unlike the three int fields that default to 0.
		/// </summary>
		public DateTime? FiscalYearStart { get; set; }
		public int ConsultantId { get; set; }
		public int CompanyId { get; set; }

		public BAnzItem() { }
	}
}

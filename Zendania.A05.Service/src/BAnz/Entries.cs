/*
 * Server-side methods that read log entries of the Products area. GetBAnzRecords keeps only
 * entries with message "PROD" and type Information in the requested year and month whose
 * Additional text contains "IstRechnung: True". It sorts them by financial year start and copies
 * four metadata values of each into a BAnzItem. GetAllBAnzRecords returns every Products entry,
 * sorted the same way and unfiltered.
 */
using Zendania.A58.WebService;
using Zendania.A58.WebService.Helper;
using PervasiveEntities;
using PervasiveEntities.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;


namespace Zendania.A05.Service.BAnz
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Entries : IServiceAssembly
	{
		private const string PROD = "PROD";

		[ForInternalUseOnly("GetBAnzRecords")]
		public static BAnz GetBAnzRecords(Dictionary<string, object> args)
		{
			var response = new BAnz();

			// A missing "date" key or a value of another type skips the query, so no items are
			// added.
			if (args.TryGetValue("date", out object date) && date is DateTime)
			{
				DateTime searchDate = (DateTime)date;

				using (var databaseContext = new DatabaseContext())
				{
					// The day is ignored, only year and month must match. A null Additional makes
					// the ?. expression null, which fails >= 0 and drops the entry. The text match
					// ignores case.
					var productEntries = databaseContext.GetLogger(LogEntryArea.Products).Where(x => x.Message == PROD && x.Type == LogEntryType.Information && x.Date.Year == searchDate.Year && x.Date.Month == searchDate.Month && x.Additional?.IndexOf("IstRechnung: True", StringComparison.OrdinalIgnoreCase) >= 0).OrderBy(x => x.Metadata.FinancialYearBeginning);

					foreach (LOGA item in productEntries)
					{
						response.Items.Add(new BAnzItem()
						{
							LicenceKey = item.Metadata.LicenseKey,
							FiscalYearStart = item.Metadata.FinancialYearBeginning,
							CompanyId = item.Metadata.CompanyId,
							ConsultantId = item.Metadata.ConsultantId
						});
					}
				}
			}
			return response;
		}


		[ForInternalUseOnly("GetAllBAnzRecords")]
		public static List<LOGA> GetAllBAnzRecords(Dictionary<string, object> args)
		{
			var response = new List<LOGA>();

			using (var databaseContext = new DatabaseContext())
			{
				// No filter here: every Products entry is copied, in financial year order.
				var productEntries = databaseContext.GetLogger(LogEntryArea.Products).OrderBy(x => x.Metadata.FinancialYearBeginning);

				foreach (LOGA item in productEntries)
				{
					response.Add(item);
				}
			}
			return response;

		}


	}
}

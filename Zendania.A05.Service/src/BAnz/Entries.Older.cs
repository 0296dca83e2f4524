/*
 * Reads LOGA rows from the database for the two service calls. GetBAnzRecords filters them by
 * calendar day when a date is given and wraps them in a BAnz object; GetAllBAnzRecords returns
 * every row.
 */
using Zendania.A58.WebService;
using PervasiveEntities;
using PervasiveEntities.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zendania.A05.Service.BAnz
{
    public class Entries : IServiceAssembly
    {

        public static BAnz GetBAnzRecords(Dictionary<string, object> parameters)
        {
            // The indexer throws KeyNotFoundException when "date" is absent; a present value that
            // is not a DateTime becomes null and selects all rows.
            var dateTime = parameters["date"] as DateTime?;
            List<LOGA> results;
            using (DatabaseContext context = new DatabaseContext())
            {
                if (dateTime == null)
                {
                    results = context.LOGA.ToList();
                }
                else
                {
                    var dt = ((DateTime)dateTime).Date;
                    // AsEnumerable loads every row and filters in memory, comparing only the date
                    // part, so any time on the same day matches.
                    results = context.LOGA.AsEnumerable().Where(x => x.LOGDatum.Date == dt).ToList();
                }
            }

            return new BAnz() { LOGA = results };
        }

        public static List<LOGA> GetAllBAnzRecords(Dictionary<string, object> parameters)
        {
            List<LOGA> lst;

            using (DatabaseContext context = new DatabaseContext())
            {
                lst = context.LOGA.ToList();
            }

            return lst;
        }
    }
}

/*
 * Holds license expiry dates for four products and a sorted set of possible termination dates for
 * one organization, consultant and company. The three-id constructor reads each product's expiry
 * through LicenseDependency.IsLicensed, using only the out date. It then adds dates derived from a
 * subscription month read from the database. AddOrUpdate is the write path: it reads the stored
 * expiry dates again and pushes the property values back through UpdateLicense, falling back to
 * AddLicense. It does so only for products whose stored license is missing or already expired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using PervasiveEntities.Entities;

namespace Zendania.A58.WebApplication.Entities
{
    public class LicenseData
    {
        /// <summary>
        /// All four dates carry the same display label, so GetDisplayName returns the same text for
        /// each of them.
        /// </summary>
        [Display(Name = "Ablaufdatum")]
        public DateTime? CashBookExpiryDate { get; set; }

        [Display(Name = "Ablaufdatum")]
        public DateTime? DocumentExpiryDate { get; set; }

        [Display(Name = "Ablaufdatum")]
        public DateTime? DashboardExpiryDate { get; set; }

        [Display(Name = "Ablaufdatum")]
        public DateTime? InvoiceExpiryDate { get; set; }

        /// <summary>
        /// This is getter-only and assigned only by the three-id constructor, so it stays null
        /// after the parameterless one; the assigned value is a LINQ query over a local list and is
        /// evaluated again on every enumeration.
        /// </summary>
        public IEnumerable<DateTime?> TerminationDates { get; }

        public LicenseData() { }

        public LicenseData(int organizationId, int consultantId, int companyId) : this()
        {
            // The bool result of IsLicensed is discarded; only the out expiry date is kept, where
            // null means no date.
            LicenseDependency.IsLicensed(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(CashBook)].Product, out DateTime? cashbookExpiryDate);
            LicenseDependency.IsLicensed(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(Document)].Product, out DateTime? documentExpiryDate);
            LicenseDependency.IsLicensed(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(Dashboard)].Product, out DateTime? dashboardExpiryDate);
            LicenseDependency.IsLicensed(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(Invoice)].Product, out DateTime? orderExpiryDate);

            this.CashBookExpiryDate = cashbookExpiryDate;
            this.DocumentExpiryDate = documentExpiryDate;
            this.DashboardExpiryDate = dashboardExpiryDate;
            this.InvoiceExpiryDate = orderExpiryDate;

            // The list starts with null, so the result always contains a null entry; duplicate
            // dates are removed further down.
            List<DateTime?> terminationDates = new List<DateTime?>() { null, cashbookExpiryDate, documentExpiryDate, dashboardExpiryDate, orderExpiryDate };

            using (var dbContext = new PervasiveEntities.DatabaseContext())
            {
                var addressId = dbContext.GetAddressId(organizationId);
                // Reads the first D30A row for the organization's address with product number
                // "AOM" and uses its C0105ProduktVrNr text as a month number.
                var subscriptionMonth = dbContext.D30A.FirstOrDefault(e => e.B0060AddrVerbind == addressId && e.B0140ProduktNr == "AOM")?.C0105ProduktVrNr;

                if (!string.IsNullOrEmpty(subscriptionMonth))
                {
                    if (int.TryParse(subscriptionMonth, out int subscriptionInt))
                    {
                        // Day 1 of that month minus one day gives the last day of the previous
                        // month in the current year; for month 4 that is the last day of month 3,
                        // and month 1 gives the last day of the previous year.
                        var monthEnd = new DateTime(DateTime.Now.Year, subscriptionInt, 1).AddDays(-1);

                        // This year's date is offered only while it is more than a month away; the
                        // same date one year later is always added.
                        if (DateTime.Now < monthEnd.AddMonths(-1))
                        {
                            terminationDates.Add(monthEnd);
                        }

                        terminationDates.Add(monthEnd.AddYears(1));
                    }
                }
            }

            // GroupBy followed by First keeps one of each distinct value, and OrderBy puts null
            // before all dates.
            this.TerminationDates = terminationDates.GroupBy(td => td).Select(g => g.First()).OrderBy(td => td);
        }

        public void AddOrUpdate(int organizationId, int consultantId, int companyId)
        {
            LicenseDependency.IsLicensed(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(CashBook)].Product, out DateTime? cashbookExpiryDate);
            LicenseDependency.IsLicensed(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(Document)].Product, out DateTime? documentExpiryDate);
            LicenseDependency.IsLicensed(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(Dashboard)].Product, out DateTime? dashboardExpiryDate);
            LicenseDependency.IsLicensed(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(Invoice)].Product, out DateTime? orderExpiryDate);

            // A stored license that is still valid today or later is never touched, so this method
            // leaves active licenses as they are; the same check repeats for each product below.
            if (!cashbookExpiryDate.HasValue || cashbookExpiryDate.Value.Date < DateTime.Now.Date)
            {
                // No write happens when the stored and the desired date already match, including
                // when both are null.
                if (cashbookExpiryDate != this.CashBookExpiryDate)
                {
                    // When UpdateLicense returns false, AddLicense is called with the same
                    // arguments; a null property value is passed on unchanged.
                    if (!LicenseDependency.UpdateLicense(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(CashBook)].Product, this.CashBookExpiryDate))
                    {
                        LicenseDependency.AddLicense(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(CashBook)].Product, this.CashBookExpiryDate);
                    }
                }
            }

            if (!documentExpiryDate.HasValue || documentExpiryDate.Value.Date < DateTime.Now.Date)
            {
                if (documentExpiryDate != this.DocumentExpiryDate)
                {
                    if (!LicenseDependency.UpdateLicense(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(Document)].Product, this.DocumentExpiryDate))
                    {
                        LicenseDependency.AddLicense(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(Document)].Product, this.DocumentExpiryDate);
                    }
                }
            }

            if (!dashboardExpiryDate.HasValue || dashboardExpiryDate.Value.Date < DateTime.Now.Date)
            {
                if (dashboardExpiryDate != this.DashboardExpiryDate)
                {
                    if (!LicenseDependency.UpdateLicense(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(Dashboard)].Product, this.DashboardExpiryDate))
                    {
                        LicenseDependency.AddLicense(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(Dashboard)].Product, this.DashboardExpiryDate);
                    }
                }
            }

            if (!orderExpiryDate.HasValue || orderExpiryDate.Value.Date < DateTime.Now.Date)
            {
                if (orderExpiryDate != this.InvoiceExpiryDate)
                {
                    if (!LicenseDependency.UpdateLicense(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(Invoice)].Product, this.InvoiceExpiryDate))
                    {
                        LicenseDependency.AddLicense(organizationId, consultantId, companyId, LicenseDependency.ProductItems[typeof(Invoice)].Product, this.InvoiceExpiryDate);
                    }
                }
            }
        }
    }
}

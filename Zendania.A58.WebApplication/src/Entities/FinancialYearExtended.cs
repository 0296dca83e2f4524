/*
 * Extends a financial year with its owning company and validates its Begin and End dates. After
 * the base range check passes, it rejects a period that overlaps another year of the same company
 * in the database. It then tests the period against a licensed range read from a second data
 * source. Begin and End are cut to midnight on both get and set. Validation dereferences
 * CompanyExtended and its Organization and Consultant, so these must be set first.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// NotMapped keeps Entity Framework from treating this subtype as a stored entity of its own.
    /// </summary>
    [NotMapped]
    public class FinancialYearExtended : FinancialYear
    {
        public CompanyExtended CompanyExtended { get; set; }

        [Required]
        [DataType(DataType.Date)]
        [Display(Name = "Anfang")]
        [CustomValidation(typeof(FinancialYearExtended), nameof(RangeValidation))]
        public override DateTime Begin 
        { 
            // Dropping the time part means a value at 14:30 is read and stored as midnight of the
            // same day, so the day comparisons in RangeValidation are exact.
            get => base.Begin.Date; 
            set => base.Begin = value.Date; 
        }

        [Required]
        [DataType(DataType.Date)]
        [Display(Name = "Ende")]
        [CustomValidation(typeof(FinancialYearExtended), nameof(RangeValidation))]
        public override DateTime End 
        { 
            get => base.End.Date; 
            set => base.End = value.Date; 
        }

        public FinancialYearExtended() : base()
        {
        }
        public FinancialYearExtended(FinancialYear financialYear, CompanyExtended companyExtended) : base()
        {
            // CopyTo fills this instance from the given year before the company details are
            // attached.
            financialYear.CopyTo(this);
            CompanyExtended = companyExtended;
        }

        /// <summary>
        /// This runs once for Begin and once for End. The database checks run only when the base
        /// check succeeds and the validated object is this extended type; otherwise the base result
        /// is returned unchanged.
        /// </summary>
        public static new ValidationResult RangeValidation(DateTime value, ValidationContext validationContext)
        {
            ValidationResult result = FinancialYear.RangeValidation(value, validationContext);
            if (result == ValidationResult.Success && validationContext.ObjectInstance is FinancialYearExtended financialYear)
            {
                // AsNoTracking keeps the overlap query from attaching the other years to this
                // short-lived context.
                using (DatabaseContext context = new DatabaseContext(false))
                {
                    // Flags a clash when this year's Begin or End falls inside another year of the
                    // same company, excluding the year itself by Id, or when this year fully
                    // encloses an existing one.
                    if (context.FinancialYears.AsNoTracking().Where(fy => fy.CompanyId == financialYear.CompanyExtended.Id &&
                        fy.Id != financialYear.Id &&
                        ((financialYear.Begin >= fy.Begin && financialYear.Begin <= fy.End) ||
                        (financialYear.End >= fy.Begin && financialYear.End <= fy.End) ||
                        (financialYear.Begin <= fy.Begin && financialYear.End >= fy.End))).Any())
                    {
                        return new ValidationResult("Der gewählte Zeitraum überschneidet sich mit einem bereits bestehenden Wirtschaftsjahr.");
                    }
                }
                using (PervasiveEntities.DatabaseContext perContext = new PervasiveEntities.DatabaseContext())
                {
                    // The period is limited only when a licensed range is found; if
                    // GetFinancialYearRange returns false, the result stays Success from the base
                    // check.
                    if (perContext.GetFinancialYearRange(financialYear.CompanyExtended.Organization.InternalId, financialYear.CompanyExtended.Consultant.InternalId, financialYear.CompanyExtended.InternalId, "C284", out Tuple<DateTime, DateTime> licRange))
                    {
                        // Both bounds are inclusive, so a year that starts exactly on the licensed
                        // start and ends on the licensed end passes.
                        if (financialYear.Begin >= licRange.Item1 && financialYear.End <= licRange.Item2)
                        {
                            result = ValidationResult.Success;
                        }
                        else
                        {
                            result = new ValidationResult(string.Format("Der gewählte Zeitraum liegt ausserhalb des lizenzierten Bereichs ({0:d} - {1:d}).", licRange.Item1, licRange.Item2));
                        }
                    }
                }
            }
            return result;
        }
    }
}

/*
 * Models a company's financial year as a date-only period stored through Entity Framework, with a
 * unique index over company, begin and end. RangeValidation is attached to both date properties
 * and checks the whole instance, so both dates must be set before validation runs. Equality and
 * hashing use only the two dates, while the ordering operators and CompareTo treat years as
 * intervals, so overlapping but different years compare as 0 without being equal. The static Empty
 * instance carries Guid.Empty and the extreme DateTime values, which ToString recognizes and turns
 * into null. OnDelete detaches soft-deleted documents of the same company from the year being
 * removed.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Wirtschaftsjahr
    /// </summary>
    [Description("Wirtschaftsjahr")]
    public class FinancialYear : IComparable, IEventData
    {
        /// <summary>
        /// Id
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// BetriebId
        /// </summary>
        [Required]
        [Index("CompanyId_Begin_End_Index", IsUnique = true, Order = 1)]
        public Guid CompanyId { get; set; }

        /// <summary>
        /// Wirtschaftsjahr
        /// </summary>
        [Display(Name = "Zeitraum")]
        public string Label
        {
            get
            {
                // The "d" format is the current culture's short date pattern, so the text changes
                // with the culture, for example "01.01.2020 bis 31.12.2020" under a German
                // culture.
                return string.Format("{0:d} bis {1:d}", Begin, End);
            }
            // Assigned values are discarded; reading Label always rebuilds the text from Begin and
            // End.
            set { }
        }

        /// <summary>
        /// Wirtschaftsjahr
        /// </summary>
        [Display(Name = "Beschreibung")]
        public string Description { get; set; }

        /// <summary>
        /// Beginn des Zeitraums
        /// </summary>
        private DateTime _Begin { get; set; }

        /// <summary>
        /// Beginn des Zeitraums
        /// </summary>
        [Required]
        [Index("CompanyId_Begin_End_Index", IsUnique = true, Order = 2)]
        [CustomValidation(typeof(FinancialYear), "RangeValidation")]
        [DataType(DataType.Date)]
        [Display(Name = "Anfang")]
        public virtual DateTime Begin
        {
            get
            {
                // Both getter and setter drop the time of day, so 2020-03-05 14:30 is stored and
                // returned as 2020-03-05 00:00; validation, equality and ordering therefore
                // compare whole days only.
                return _Begin.Date;
            }
            set
            {
                _Begin = value.Date;
            }
        }

        /// <summary>
        /// Ende des Zeitraums
        /// </summary>
        private DateTime _End { get; set; }

        /// <summary>
        /// Ende des Zeitraums
        /// </summary>
        [Required]
        [Index("CompanyId_Begin_End_Index", IsUnique = true, Order = 3)]
        [CustomValidation(typeof(FinancialYear), "RangeValidation")]
        [DataType(DataType.Date)]
        [Display(Name = "Ende")]
        public virtual DateTime End
        {
            get
            {
                // Truncated the same way as Begin, so an End of 23:59 on a day still becomes
                // midnight of that day.
                return _End.Date;
            }
            set
            {
                _End = value.Date;
            }
        }

        /// <summary>
        /// Betrieb
        /// </summary>
        [ForeignKey("CompanyId")]
        [Display(Name = "Betrieb")]
        public virtual Company Company { get; set; }

        #region Eternal

        /// <summary>
        /// Konstruktor
        /// </summary>
        public FinancialYear()
        {
            // The Id is created here and not by the database, matching
            // DatabaseGeneratedOption.None on the key.
            Id = Guid.NewGuid();
            // Without arguments the period defaults to the current calendar year by the local
            // clock, January 1 to December 31.
            Begin = new DateTime(DateTime.Now.Year, 1, 1);
            End = new DateTime(DateTime.Now.Year, 12, 31);
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="companyId"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        public FinancialYear(Guid companyId, DateTime begin, DateTime end) : this()
        {
            // This runs after this(), so the given values replace the calendar-year defaults while
            // the Id generated there is kept; the dates lose their time through the setters.
            CompanyId = companyId;
            Begin = begin;
            End = end;
        }

        #endregion

        #region Validators

        /// <summary>
        /// Validiere die Daten des Zeitraums
        /// </summary>
        /// <param name="value"></param>
        /// <param name="validationContext"></param>
        /// <returns></returns>
        public static ValidationResult RangeValidation(DateTime value, ValidationContext validationContext)
        {
            // The value argument is never read; both Begin and End run this same check against the
            // owning instance, so one bad range can report the same message for each of the two
            // properties.
            var financialYear = validationContext.ObjectInstance as FinancialYear;

            // Objects that are not a FinancialYear pass without any check.
            if (financialYear != null)
            {
                // Beginn größer als Ende
                if (financialYear.Begin >= financialYear.End)
                {
                    // Equal dates fail too, so a period of a single day is rejected.
                    return new ValidationResult("Der Beginn des Zeitraums darf nicht größer oder gleich dem Ende sein.");
                }

                // Zeitraum länger als 24 Monate
                if (financialYear.End >= financialYear.Begin.AddMonths(24).AddDays(-1))
                {
                    // For Begin 2020-01-01 the limit is 2022-01-01 minus one day, 2021-12-31; End
                    // 2021-12-31 is rejected and 2021-12-30 is the latest end accepted.
                    return new ValidationResult("Der gewählte Zeitraum ist größer oder gleich 24 Monate.");
                }
            }

            return ValidationResult.Success;
        }

        #endregion

        #region Operator Overloads

        /// <summary>
        /// ToString überschreiben
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Any one of these markers, as set on Empty, makes ToString return null; End is
            // compared against MaxValue, not MinValue.
            if (Id == Guid.Empty || CompanyId == Guid.Empty || Begin == DateTime.MinValue || End == DateTime.MaxValue)
            {
                return null;
            }

            // Only the begin date appears in the text, not the end or the company.
            return string.Format("{0:d}", Begin);
        }

        /// <summary>
        /// Equals überschreiben
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // The runtime types must match exactly, so an instance of a subclass never equals a
            // plain FinancialYear with the same dates.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            else
            {
                var other = obj as FinancialYear;
                // Id and CompanyId are ignored, so years of two different companies with identical
                // dates are equal.
                if (Begin.Equals(other.Begin))
                {
                    return End.Equals(other.End);
                }

                return false;
            }
        }

        /// <summary>
        /// Equals-Operator
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(FinancialYear a, FinancialYear b)
        {
            // Also returns true when both arguments are null.
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            // The casts to object make these null checks compare references instead of calling
            // this operator again.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            if (a.Begin.Equals(b.Begin))
            {
                return a.End.Equals(b.End);
            }

            return false;
        }

        /// <summary>
        /// Not Equals-Operator
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(FinancialYear a, FinancialYear b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Kleiner als-Operator
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator <(FinancialYear a, FinancialYear b)
        {
            // True only when a ends before b starts, so the two periods share no day; overlapping
            // periods are neither smaller nor greater.
            return (a.End < b.Begin);
        }

        /// <summary>
        /// Größer als-Operator
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator >(FinancialYear a, FinancialYear b)
        {
            return (a.Begin > b.End);
        }

        /// <summary>
        /// Kleiner oder gleich-Operator
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator <=(FinancialYear a, FinancialYear b)
        {
            // For 2020-01-01..2020-12-31 and 2020-07-01..2021-06-30 both <= and >= are false,
            // since the periods overlap without being equal.
            return (a.End < b.Begin) || a == b;
        }

        /// <summary>
        /// Größer oder gleich-Operator
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator >=(FinancialYear a, FinancialYear b)
        {
            return (a.Begin > b.End) || a == b;
        }

        /// <summary>
        /// GetHashCode überschreiben
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Built from the same two dates that Equals compares, so equal years always get equal
            // hash codes.
            return (Begin.Ticks + End.Ticks).GetHashCode();
        }

        /// <summary>
        /// CompareTo überschreiben
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                // Any instance sorts after null.
                return 1;
            }

            var other = obj as FinancialYear;
            if (other == null)
            {
                // Comparing with an object of another type fails instead of returning an order.
                throw new ArgumentException("Objekt ist kein Wirtschaftsjahr.");
            }

            if (this < other)
            {
                return -1;
            }
            else if (this > other)
            {
                return 1;
            }

            // Overlapping or identical periods land here; 2020-01-01..2020-12-31 against
            // 2020-07-01..2021-06-30 gives 0 although Equals is false.
            return 0;
        }

        #endregion

        #region Event

        /// <summary>
        /// Empty-Event ausführen
        /// </summary>
        /// <param name="context"></param>
        public void OnCreate(DatabaseContext context, ObjectStateEntry entry)
        {

        }

        /// <summary>
        /// Empty-Event ausführen
        /// </summary>
        /// <param name="context"></param>
        public void OnUpdate(DatabaseContext context, ObjectStateEntry entry)
        {

        }

        /// <summary>
        /// OnDelete-Event ausführen
        /// </summary>
        /// <param name="context"></param>
        public void OnDelete(DatabaseContext context, ObjectStateEntry entry)
        {
            var parameters = new[]
            {
                new SqlParameter("@CompanyId", CompanyId),
                new SqlParameter("@FinancialYearId", Id)
            };

            // Only documents of this company that are marked deleted and point at this year lose
            // the reference; documents not marked deleted keep their FinancialYearId.
            context.Database.ExecuteSqlCommand("UPDATE [dbo].[Document] SET [FinancialYearId] = null WHERE [CompanyId] = @CompanyId AND [IsDeleted] = 1 AND [FinancialYearId] = @FinancialYearId;", parameters);
        }

        /// <summary>
        /// Empty-Event ausführen
        /// </summary>
        /// <param name="context"></param>
        public bool OnChangeTracking(DatabaseContext context, ChangeTrack changeTrack)
        {
            // Returns true for every change track without looking at the context or the entry.
            return true;
        }

        #endregion

        /// <summary>
        /// Leere(s) Wirtschaftsjahr
        /// </summary>
        public static FinancialYear Empty { get; } = new FinancialYear
        {
            Id = Guid.Empty,
            CompanyId = Guid.Empty,
            Begin = DateTime.MinValue,
            End = DateTime.MaxValue
        };
    }
}

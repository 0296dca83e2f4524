/*
 * Entity Framework 6 context that exposes nine table sets and answers lookups against them:
 * resolving a key to a B0060AddrVerbind or B0458SteckerNr value, listing company numbers and a
 * date range per customer, consultant and product, checking sender credentials and product rights,
 * and writing and reading log rows. Integer ids are turned into zero-padded strings (8 digits for
 * customers, 6 for consultants, 5 for companies) to match text columns. The company and date-range
 * lookups first resolve the customer through GetAddressId and fall back to the padded customer
 * number when no row carries that address. Log writes go through a separate context on the same
 * environment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using PervasiveEntities.Entities;
using PervasiveEntities.Migrations;

namespace PervasiveEntities
{
	public class DatabaseContext : DbContext
	{
        /// <summary>
        /// Queried by every lookup here except the IsSenderValid overloads and the log methods.
        /// </summary>
        public DbSet<D30A> D30A { get; set; }
        /// <summary>
        /// Checked by IsSenderValid for a matching B0023AbsenderId and B0000DFUEPasswort.
        /// </summary>
        public DbSet<RZSA> RZSA { get; set; }
        /// <summary>
        /// Checked by the product overloads of IsSenderValid.
        /// </summary>
        public DbSet<RZTA> RZTA { get; set; }
        /// <summary>
        /// Checked by IsSenderValid when a consultant is considered.
        /// </summary>
        public DbSet<RZUA> RZUA { get; set; }
        public DbSet<BL2A> BL2A { get; set; }
        public DbSet<BL3A> BL3A { get; set; }
        public DbSet<D29A> D29A { get; set; }
        public DbSet<D2KA> D2KA { get; set; }
        /// <summary>
        /// Hidden from IntelliSense; LoggerWrite adds rows and GetLogger reads them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DbSet<LOGA> LOGA { get; set; }

        /// <summary>
        /// Opens the non-test database named PervasiveEntities.
        /// </summary>
        public DatabaseContext() : this(false)
        {
        }

        /// <summary>
        /// Chooses which database LoggerWrite opens; only the bool constructor sets it, so a
        /// context built from a connection string logs to the non-test database.
        /// </summary>
        private readonly bool isTestEnvironment;

        /// <summary>
        /// The string is passed to DbContext as a name or connection string, so it is resolved from
        /// configuration or by convention.
        /// </summary>
        public DatabaseContext(bool isTestEnvironment) : base(isTestEnvironment ? "PervasiveEntitiesTest" : "PervasiveEntities")
        {
            this.isTestEnvironment = isTestEnvironment;
            // SetInitializer is static per context type, so every construction re-registers the
            // same migrator; passing true makes migrations run against this context's own
            // connection. Migration happens on first database use, not here.
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<DatabaseContext, Configuration>(true));
        }

        public DatabaseContext(string connectionString) : base(connectionString)
        {
            // Same initializer as above, so a custom connection is also migrated to the latest
            // version.
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<DatabaseContext, Configuration>(true));
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Table names then equal the entity class names, e.g. D30A instead of D30As.
            modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.PluralizingTableNameConvention>();
        }

        /// <summary>
        /// Finds a D30A row whose trimmed B0140ProduktNr is ADF in any case and whose
        /// B0024BestKundeNr equals the key padded to 8 digits or whose B0458SteckerNr equals the
        /// key as is; key 4711 matches "00004711" or 4711. With several matches the first row the
        /// database returns wins, as no order is given.
        /// </summary>
        public int GetAddressId(int key)
        {
            string sKey = key.ToString("D8");
            D30A entity = D30A.FirstOrDefault(e => 
                e.B0140ProduktNr.Trim().Equals("ADF", StringComparison.OrdinalIgnoreCase) && 
                (e.B0024BestKundeNr == sKey || e.B0458SteckerNr == key));
            if (entity != null) return entity.B0060AddrVerbind;
            // -1 signals no match; GetValidCompanyIds and GetFinancialYearRange still compare rows
            // against it before falling back.
            return -1;
        }

        /// <summary>
        /// Same match as GetAddressId but returns B0458SteckerNr, so a row found through
        /// B0024BestKundeNr can yield a different number; without any row the key comes back
        /// unchanged.
        /// </summary>
        public int GetLicenseId(int key)
        {
            string sKey = key.ToString("D8");
            D30A entity = D30A.FirstOrDefault(e => 
                e.B0140ProduktNr.Trim().Equals("ADF", StringComparison.OrdinalIgnoreCase) && 
                (e.B0024BestKundeNr == sKey || e.B0458SteckerNr == key));
            if (entity != null) return entity.B0458SteckerNr;
            return key;
        }

        /// <summary>
        /// Returns whether any D30A row exists for the product under the resolved address, or
        /// failing that under the padded customer number; companyIds then holds the numeric
        /// B0039Betriebsnr of those rows that also carry the consultant number, skipping empty and
        /// 00000. Success can be true with an empty array when the product exists but not for this
        /// consultant. Consultant 12 is compared as "000012".
        /// </summary>
        public bool GetValidCompanyIds(int customerId, int consultantId, string product, out int[] companyIds)
        {
            int addressId = GetAddressId(customerId);
            string sConsultantId = consultantId.ToString("D6");
            // product must not be null, since Trim throws; trimming both sides lets " X " match
            // "X".
            product = product.Trim();
            // Empty, not null, when nothing matches.
            companyIds = new int[0];

            // Only address and product decide which branch is used; the consultant filter applies
            // afterwards.
            bool success = D30A.Any(e => 
                e.B0060AddrVerbind == addressId && 
                e.B0140ProduktNr.Trim().Equals(product, StringComparison.OrdinalIgnoreCase));
            if (success)
            {
                // ToList loads the rows so Convert.ToInt32 runs in memory, e.g. "00042" becomes
                // 42; a non-numeric B0039Betriebsnr throws FormatException.
                companyIds = D30A.Where(e => 
                        e.B0060AddrVerbind == addressId && 
                        e.B0140ProduktNr.Trim().Equals(product, StringComparison.OrdinalIgnoreCase) &&
                        e.B0038BeraterNr == sConsultantId &&
                        !string.IsNullOrEmpty(e.B0039Betriebsnr) &&
                        e.B0039Betriebsnr != "00000")
                    .ToList()
                    .Select(e => Convert.ToInt32(e.B0039Betriebsnr))
                    .ToArray();
            }
            else
            {
                // Reached when no product row carries the resolved address; the customer number is
                // then matched as 8-digit text.
                string sCustomerId = customerId.ToString("D8");
                success = D30A.Any(e => 
                    e.B0024BestKundeNr == sCustomerId && 
                    e.B0140ProduktNr.Trim().Equals(product, StringComparison.OrdinalIgnoreCase));
                if (success)
                {
                    companyIds = D30A.Where(e => 
                            e.B0024BestKundeNr == sCustomerId && 
                            e.B0140ProduktNr.Trim().Equals(product, StringComparison.OrdinalIgnoreCase) &&
                            e.B0038BeraterNr == sConsultantId &&
                            !string.IsNullOrEmpty(e.B0039Betriebsnr) &&
                            e.B0039Betriebsnr != "00000")
                        .ToList()
                        .Select(e => Convert.ToInt32(e.B0039Betriebsnr))
                        .ToArray();
                }
            }

            return success;
        }

        /// <summary>
        /// Same two-step customer resolution as GetValidCompanyIds, narrowed to one company number
        /// padded to 5 digits (12 becomes "00012"); range becomes the earliest C0003ZeitraumVon and
        /// latest C0003ZeitraumBis of the matching rows.
        /// </summary>
        public bool GetFinancialYearRange(int customerId, int consultantId, int companyId, string product, out Tuple<DateTime, DateTime> range)
        {
            int addressId = GetAddressId(customerId);
            string sConsultantId = consultantId.ToString("D6");
            string sCompanyId = companyId.ToString("D5");
            product = product.Trim();

            // Defaults to the widest range, kept when no row matches consultant and company.
            range = new Tuple<DateTime, DateTime>(DateTime.MinValue, DateTime.MaxValue);
            // Holds a deferred query, so Any, Min and Max below each run their own database query.
            IEnumerable<D30A> entities = Enumerable.Empty<D30A>();
            bool success = D30A.Any(e => 
                e.B0060AddrVerbind == addressId &&
                e.B0140ProduktNr.Trim().Equals(product, StringComparison.OrdinalIgnoreCase));
            if (success)
            {
                entities = D30A.Where(e =>
                    e.B0060AddrVerbind == addressId &&
                    e.B0140ProduktNr.Trim().Equals(product, StringComparison.OrdinalIgnoreCase) &&
                    e.B0038BeraterNr == sConsultantId && 
                    e.B0039Betriebsnr == sCompanyId);
            }
            else
            {
                string sCustomerId = customerId.ToString("D8");
                success = D30A.Any(e => 
                    e.B0024BestKundeNr == sCustomerId &&
                    e.B0140ProduktNr.Trim().Equals(product, StringComparison.OrdinalIgnoreCase));
                if (success)
                {
                    entities = D30A.Where(e =>
                        e.B0024BestKundeNr == sCustomerId &&
                        e.B0140ProduktNr.Trim().Equals(product, StringComparison.OrdinalIgnoreCase) &&
                        e.B0038BeraterNr == sConsultantId &&
                        e.B0039Betriebsnr == sCompanyId);
                }
            }

            if (entities.Any())
            {
                // Min and Max skip null dates; if every value is null the default bound stays,
                // e.g. all C0003ZeitraumBis null leaves DateTime.MaxValue.
                DateTime min = entities.Min(i => i.C0003ZeitraumVon) ?? range.Item1;
                DateTime max = entities.Max(i => i.C0003ZeitraumBis) ?? range.Item2;
                range = new Tuple<DateTime, DateTime>(min, max);
            }

            // Reports whether the product exists for the customer, not whether a range was found.
            return success;
        }

        /// <summary>
        /// Checks id and password only.
        /// </summary>
        public bool IsSenderValid(int senderId, string senderPassword)
        {
            return IsSenderValid(senderId, senderPassword, -1, false);
        }

        public bool IsSenderValid(int senderId, string senderPassword, int consultantId)
        {
            // A consultant id of zero or less skips the consultant check.
            return IsSenderValid(senderId, senderPassword, consultantId, consultantId > 0);
        }

        /// <summary>
        /// senderId must be positive and the password non-empty, else false without a query. The
        /// password is compared ignoring case; the consultant check then needs an RZUA row pairing
        /// the sender with the consultant padded to 6 digits.
        /// </summary>
        public bool IsSenderValid(int senderId, string senderPassword, int consultantId, bool considerConsultant)
        {
            bool exists = false;
            if (senderId > 0 && !string.IsNullOrEmpty(senderPassword))
            {
                // Unpadded, e.g. 1234 stays "1234", unlike the padded ids elsewhere.
                string sSenderId = senderId.ToString();
                exists = RZSA.Any(e => 
                    e.B0023AbsenderId.Equals(sSenderId) && 
                    e.B0000DFUEPasswort.Equals(senderPassword, StringComparison.OrdinalIgnoreCase));
                if (exists && considerConsultant)
                {
                    string sConsultantId = consultantId.ToString("D6");
                    exists = RZUA.Any(e => 
                        e.B0023AbsenderId.Equals(sSenderId) && e.B0038BeraterNr.Equals(sConsultantId));
                }
            }
            return exists;
        }

        public bool IsSenderValid(int senderId, string senderPassword, string product)
        {
            // The product check is on exactly when a product is given.
            return IsSenderValid(senderId, senderPassword, product, !string.IsNullOrEmpty(product));
        }

        public bool IsSenderValid(int senderId, string senderPassword, string product, out ValidationResult validationResult)
        {
            return IsSenderValid(senderId, senderPassword, product, !string.IsNullOrEmpty(product), out validationResult);
        }

        public bool IsSenderValid(int senderId, string senderPassword, string product, bool considerProduct)
        {
            // Discards the detailed result.
            return IsSenderValid(senderId, senderPassword, product, considerProduct, out _);
        }

        /// <summary>
        /// Validates the sender without any consultant check, then, if a product is required, needs
        /// an RZTA row for the sender and trimmed product. validationResult names the first failing
        /// step; an empty product with considerProduct true skips the product check and yields
        /// Successfull for a valid sender.
        /// </summary>
        public bool IsSenderValid(int senderId, string senderPassword, string product, bool considerProduct, out ValidationResult validationResult)
        {
            bool exists = IsSenderValid(senderId, senderPassword);
            if (exists && considerProduct && !string.IsNullOrEmpty(product))
            {
                string sSenderId = senderId.ToString();
                product = product.Trim();
                exists = RZTA.Any(e => 
                    e.B0023AbsenderId.Equals(sSenderId) && 
                    e.B0140ProduktNr.Trim().Equals(product, StringComparison.OrdinalIgnoreCase));
                validationResult = exists ? ValidationResult.Successfull : ValidationResult.ProductValidationFailed;
            }
            else if (!exists)
            {
                validationResult = ValidationResult.SenderPasswordValidationFailed;
            }
            else
            {
                validationResult = ValidationResult.Successfull;
            }
            return exists;
        }

        public bool IsLicensed(int key, string product)
        {
            // Zero consultant and company become "000000" and "00000", so only rows with those
            // values match.
            return IsLicensed(key, 0, 0, product);
        }

        /// <summary>
        /// True when a D30A row matches the key as number or 8-digit text, the padded consultant
        /// and company numbers and the trimmed product, and its C0003NutzungsZeit is empty or not
        /// before today; a null or empty product gives false without a query.
        /// </summary>
        public bool IsLicensed(int key, int consultantId, int companyId, string product)
        {
            if (!string.IsNullOrEmpty(product))
            {
                string sKey = key.ToString("D8");
                string sConsultantId = consultantId.ToString("D6");
                string sCompanyId = companyId.ToString("D5");
                product = product.Trim();
                // Local date only, so a C0003NutzungsZeit of today at midnight still counts while
                // yesterday at 23:59 does not.
                DateTime now = DateTime.Now.Date;

                return D30A.Any(e => 
                    (e.B0458SteckerNr == key || e.B0024BestKundeNr == sKey) && 
                    e.B0038BeraterNr.Equals(sConsultantId) &&
                    e.B0039Betriebsnr.Equals(sCompanyId) &&
                    e.B0140ProduktNr.Trim().Equals(product, StringComparison.OrdinalIgnoreCase) &&
                    (e.C0003NutzungsZeit == null || e.C0003NutzungsZeit >= now));
            }
            return false;
        }

        /// <summary>
        /// The caller attributes are filled by the compiler at the call site, so each log row
        /// records who called LoggerWrite.
        /// </summary>
        public bool LoggerWrite(LogEntryArea area, string message, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = "", [System.Runtime.CompilerServices.CallerFilePath] string callerFilePath = "")
        {
            // Forwards the caller values explicitly; letting them default here would record this
            // method instead.
            return LoggerWrite(area.ToString(), LogEntryType.Information, message, null, callerMemberName, callerFilePath);
        }

        public bool LoggerWrite(LogEntryArea area, LogEntryType type, string message, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = "", [System.Runtime.CompilerServices.CallerFilePath] string callerFilePath = "")
        {
            return LoggerWrite(area.ToString(), type, message, null, callerMemberName, callerFilePath);
        }

        public bool LoggerWrite(LogEntryArea area, LogEntryType type, string message, Dictionary<string, object> parameters, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = "", [System.Runtime.CompilerServices.CallerFilePath] string callerFilePath = "")
        {
            return LoggerWrite(area.ToString(), type, message, parameters, callerMemberName, callerFilePath);
        }

        public bool LoggerWrite(string area, string message, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = "", [System.Runtime.CompilerServices.CallerFilePath] string callerFilePath = "")
        {
            return LoggerWrite(area, LogEntryType.Information, message, null, callerMemberName, callerFilePath);
        }

        public bool LoggerWrite(string area, LogEntryType type, string message, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = "", [System.Runtime.CompilerServices.CallerFilePath] string callerFilePath = "")
        {
            return LoggerWrite(area, type, message, null, callerMemberName, callerFilePath);
        }

        /// <summary>
        /// Builds the LOGA row and saves it in its own context.
        /// </summary>
        public bool LoggerWrite(string area, LogEntryType type, string message, Dictionary<string, object> parameters, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = "", [System.Runtime.CompilerServices.CallerFilePath] string callerFilePath = "")
        {
            try
            {
                LOGA entity = new LOGA(area, type, message, parameters, callerMemberName, callerFilePath);
                // The entry goes into the database of this context's environment.
                using (DatabaseContext context = new DatabaseContext(isTestEnvironment))
                {
                    // The separate context saves only this entry, so changes pending in the
                    // current context are neither committed with it nor able to make it fail.
                    context.LOGA.Add(entity);
                    context.SaveChanges();
                }
                return true;
            }
            catch {}
            // Any exception, from the LOGA constructor or from saving, lands in the empty catch,
            // so failure is reported through false instead of being thrown.
            return false;
        }

        /// <summary>
        /// Read without change tracking, oldest first by Date; edits to the returned rows aren't
        /// saved by SaveChanges.
        /// </summary>
        public List<LOGA> GetLogger()
        {
            return LOGA
                .AsNoTracking()
                .OrderBy(i => i.Date)
                .ToList();
        }

        public List<LOGA> GetLogger(LogEntryArea area)
        {
            // Enum areas are stored by their ToString name, matching LoggerWrite.
            return GetLogger(area.ToString());
        }

        /// <summary>
        /// Area is compared ignoring case.
        /// </summary>
        public List<LOGA> GetLogger(string area)
        {
            return LOGA
                .AsNoTracking()
                .Where(i => i.Area.Equals(area, StringComparison.OrdinalIgnoreCase))
                .OrderBy(i => i.Date)
                .ToList();
        }

        /// <summary>
        /// Filters on the Metadata.ServiceClientId of each row.
        /// </summary>
        public List<LOGA> GetLogger(Guid clientId)
        {
            return LOGA
                .AsNoTracking()
                .Where(i => i.Metadata.ServiceClientId == clientId)
                .OrderBy(i => i.Date)
                .ToList();
        }
    }
}

/*
 * Decides whether a module is licensed for an organization, consultant and company by reading
 * licence rows from D30A in the PervasiveEntities context. A Module value is matched by name to an
 * entity type, and that type to a ProductItem that supplies the product code; a module or code
 * outside ProductItems counts as licensed. The answer combines the main product's expiry with the
 * module's own. If the module has no row yet but already holds data for the company, a row is
 * added at once. Computed answers are cached in a static dictionary for five seconds.
 */
namespace Zendania.A58.WebApplication.Entities
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using PervasiveEntities.Entities;

    public static class LicenseDependency
    {
        /// <summary>
        /// Product code of the main licence. Its expiry also limits every module's expiry, and
        /// IsMainProductLicensed checks only this code.
        /// </summary>
        private const string MAINPRODUCT = "C284";

        /// <summary>
        /// Links a product code to a check of whether the company already has data for the module.
        /// IsLicensed calls GetIsInUse with the web application context and the company's Guid.
        /// </summary>
        public class ProductItem
        {
            public string Product { get; set; }
            public Func<DatabaseContext, Guid, bool> GetIsInUse { get; set; }
            public string Description { get; set; }

            public ProductItem(string product, Func<DatabaseContext, Guid, bool> getIsInUse, string description)
            {
                this.Product = product;
                this.GetIsInUse = getIsInUse;
                this.Description = description;
            }
        }

        /// <summary>
        /// Keyed by type, so TryGetProductItem can reach an entry from a Module name. Product codes
        /// are also looked up by value with FirstOrDefault, which takes the first entry with that
        /// code. The Organization entry's check always returns false, so the main product is never
        /// added automatically.
        /// </summary>
        public static Dictionary<Type, ProductItem> ProductItems { get; } = new Dictionary<Type, ProductItem>
        {
            {typeof(Organization), new ProductItem(MAINPRODUCT, (context, id) => { return false; }, "Hauptprodukt")},
            {typeof(CashBook), new ProductItem("C296", (context, id) => { return context.CashBooks.Any(e => e.CompanyId == id); }, Zendania.A58.WebApplication.Module.CashBook.GetDisplay())},
            {typeof(Document), new ProductItem("C297", (context, id) => { return context.Documents.Any(e => e.CompanyId == id); }, Zendania.A58.WebApplication.Module.Document.GetDisplay())},
            {typeof(Dashboard), new ProductItem("C304", (context, id) => { return context.Dashboards.Any(e => e.CompanyId == id); }, Zendania.A58.WebApplication.Module.Dashboard.GetDisplay())},
            {typeof(Invoice), new ProductItem("C321", (context, id) => { return context.Invoices.Any(e => e.CompanyId == id); }, Zendania.A58.WebApplication.Module.Invoice.GetDisplay())},
        };

        /// <summary>
        /// Cache entry for one licence answer. The shared Items dictionary holds the newest entry
        /// per key across all requests and threads.
        /// </summary>
        private class IsLicensedItem
        {
            /// <summary>
            /// Validity window in seconds, measured from the Time of the stored entry.
            /// </summary>
            private const int VALIDFORSECONDS = 5;

            private static readonly ConcurrentDictionary<int, IsLicensedItem> Items = new ConcurrentDictionary<int, IsLicensedItem>();

            /// <summary>
            /// The combined hash of the four identity fields serves as the dictionary key.
            /// </summary>
            public int Key
            {
                get { return this.GetHashCode(); }
            }

            private int OrganizationId { get; }
            private int ConsultantId { get; }
            private int CompanyId { get; }
            private string Product { get; }
            private DateTime Time { get; }
            public DateTime? ExpiryDate { get; set; }
            public DateTime? FirstTime { get; set; }
            public bool IsLicensed { get; set; }

            public IsLicensedItem(int organizationId, int consultantId, int companyId, string product)
            {
                this.OrganizationId = organizationId;
                this.ConsultantId = consultantId;
                this.CompanyId = companyId;
                this.Product = product;
                // Local time of construction; for an entry stored by Update, this starts its
                // five-second window.
                this.Time = DateTime.Now;
            }



            /// <summary>
            /// Records the answer and stores this instance under its key, replacing any older
            /// entry, so the new Time restarts the window.
            /// </summary>
            public void Update(DateTime? expiryDate, DateTime? firstTime, bool isLicensed)
            {
                this.ExpiryDate = expiryDate;
                this.FirstTime = firstTime;
                this.IsLicensed = isLicensed;
                IsLicensedItem.Items.AddOrUpdate(this.Key, this, (key, value) => this);
            }


            /// <summary>
            /// Finds the stored entry with the same key and returns it only while it is at most
            /// five seconds old. For example, an entry stored at second 0 is hit by a lookup at
            /// second 4 and missed by one at second 6, which leaves the stale entry for the caller
            /// to overwrite.
            /// </summary>
            public bool Exists(out IsLicensedItem isLicensedItem)
            {
                if (IsLicensedItem.Items.TryGetValue(this.Key, out IsLicensedItem item))
                {
                    if ((DateTime.Now - item.Time).TotalSeconds <= VALIDFORSECONDS)
                    {
                        isLicensedItem = item;
                        return true;
                    }
                }

                isLicensedItem = null;
                return false;
            }

            /// <summary>
            /// Multiply-add combination of the four fields, starting at 17 with factor 23; int
            /// arithmetic wraps on overflow in the default unchecked context. Time and the answer
            /// fields are left out, so a fresh instance built for a lookup matches the stored
            /// entry.
            /// </summary>
            public override int GetHashCode()
            {
                var hash = 17;
                hash = hash * 23 + this.OrganizationId.GetHashCode();
                hash = hash * 23 + this.ConsultantId.GetHashCode();
                hash = hash * 23 + this.CompanyId.GetHashCode();
                hash = hash * 23 + this.Product.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Builds a full type name from this namespace and the module's enum name, e.g.
        /// Module.CashBook becomes Zendania.A58.WebApplication.Entities.CashBook. With throwOnError
        /// false, Type.GetType returns null for an unknown name, and the method then returns false
        /// with productItem null.
        /// </summary>
        private static bool TryGetProductItem(this Zendania.A58.WebApplication.Module value, out ProductItem productItem)
        {
            productItem = null;
            var type = Type.GetType($"{typeof(LicenseDependency).Namespace}.{value}", false);
            return type != null && LicenseDependency.ProductItems.TryGetValue(type, out productItem);
        }

        /// <summary>
        /// True only when the module maps to a ProductItem.
        /// </summary>
        public static bool HasLicenseDependency(Zendania.A58.WebApplication.Module module)
        {
            return module.TryGetProductItem(out _);
        }

        /// <summary>
        /// Wraps the set overload for one id; true when that id comes back.
        /// </summary>
        public static bool IsMainProductLicensed(int organizationId)
        {
            return IsMainProductLicensed(new[] {organizationId}).Any();
        }

        /// <summary>
        /// Checks the ids in parallel. Each worker thread gets its own context from localInit,
        /// hands it through its iterations and disposes it in localFinally. A ConcurrentBag
        /// collects hits because iterations run at once, so the result order need not follow the
        /// input. A row matches by the organization's address id first, then by customer number
        /// padded to eight digits, e.g. 42 becomes 00000042. The product code is trimmed and
        /// compared without case.
        /// </summary>
        public static IEnumerable<int> IsMainProductLicensed(IEnumerable<int> organizationIds)
        {
            var validIds = new ConcurrentBag<int>();

            Parallel.ForEach(organizationIds, () => new PervasiveEntities.DatabaseContext(), (organizationId, parallelLoopState, context) =>
            {
                var addressId = context.GetAddressId(organizationId);
                var isValid = context.D30A
                    .AsNoTracking()
                    .Any(e => e.B0060AddrVerbind == addressId && e.B0140ProduktNr.Trim().Equals(MAINPRODUCT, StringComparison.OrdinalIgnoreCase));

                if (!isValid)
                {
                    var sOrganizationId = organizationId.ToString("D8");
                    isValid = context.D30A
                        .AsNoTracking()
                        .Any(e => e.B0024BestKundeNr.Equals(sOrganizationId) && e.B0140ProduktNr.Trim().Equals(MAINPRODUCT, StringComparison.OrdinalIgnoreCase));
                }

                if (isValid)
                {
                    validIds.Add(organizationId);
                }

                return context;
            }, (context) =>
            {
                context.Dispose();
            });

            return validIds;
        }

        /// <summary>
        /// Same check, discarding the expiry date.
        /// </summary>
        public static bool IsLicensed(int organizationId, int consultantId, int companyId, Zendania.A58.WebApplication.Module module)
        {
            return IsLicensed(organizationId, consultantId, companyId, module, out _);
        }

        /// <summary>
        /// A module without a ProductItem short-circuits to true with expiryDate null; otherwise
        /// the check runs on its product code.
        /// </summary>
        public static bool IsLicensed(int organizationId, int consultantId, int companyId, Zendania.A58.WebApplication.Module module, out DateTime? expiryDate)
        {
            expiryDate = null;
            return !module.TryGetProductItem(out ProductItem productItem) || IsLicensed(organizationId, consultantId, companyId, productItem.Product, out expiryDate);
        }

        /// <summary>
        /// An unknown product code returns true without opening a context. For a known code, a
        /// PervasiveEntities context is opened here and null is passed for the web context, so the
        /// inner overload creates one when needed.
        /// </summary>
        public static bool IsLicensed(int organizationId, int consultantId, int companyId, string product, out DateTime? expiryDate)
        {
            expiryDate = null;
            var keyValuePair = ProductItems.FirstOrDefault(pi => pi.Value.Product == product);
            if (keyValuePair.Key != null)
            {
                using (var pervasiveEntitiesContext = new PervasiveEntities.DatabaseContext())
                {
                    return IsLicensed(pervasiveEntitiesContext, null, organizationId, consultantId, companyId, keyValuePair.Value.Product, out expiryDate);
                }
            }

            return true;
        }

        /// <summary>
        /// Same check, discarding the first licence time.
        /// </summary>
        public static bool IsLicensed(PervasiveEntities.DatabaseContext pervasiveEntitiesContext, DatabaseContext webapplicationContext, int organizationId, int consultantId, int companyId, string product, out DateTime? expiryDate)
        {
            return IsLicensed(pervasiveEntitiesContext, webapplicationContext, organizationId, consultantId, companyId, product, out expiryDate, out _);
        }

        /// <summary>
        /// Answers from the cache when a fresh entry exists. Otherwise it reads the main and
        /// product licence rows, works out the expiry and stores the answer.
        /// </summary>
        public static bool IsLicensed(PervasiveEntities.DatabaseContext pervasiveEntitiesContext, DatabaseContext webapplicationContext, int organizationId, int consultantId, int companyId, string product, out DateTime? expiryDate, out DateTime? firstTime)
        {
            var isLicensed = true;
            expiryDate = null;
            firstTime = null;

            var isLicensedItem = new IsLicensedItem(organizationId, consultantId, companyId, product);
            if (isLicensedItem.Exists(out var isLicensedItemFound))
            {
                expiryDate = isLicensedItemFound.ExpiryDate;
                firstTime = isLicensedItemFound.FirstTime;
                isLicensed = isLicensedItemFound.IsLicensed;
            }
            else
            {
                // An unknown product skips every query, yet the default true with null dates is
                // still cached below.
                var keyValuePair = ProductItems.FirstOrDefault(pi => pi.Value.Product == product);
                if (keyValuePair.Key != null)
                {
                    // Ids are padded to the widths the rows store, e.g. consultant 7 becomes
                    // 000007 and company 3 becomes 00003; GetLicense parses the organization
                    // string back to an int.
                    var sOrganizationId= organizationId.ToString("D8");
                    var sConsultantId = consultantId.ToString("D6");
                    var sCompanyId = companyId.ToString("D5");

                    // The main licence's expiry is the starting point; without a main row it stays
                    // null.
                    var mainLicense = GetLicense(pervasiveEntitiesContext, sOrganizationId, sConsultantId, sCompanyId, MAINPRODUCT);
                    if (mainLicense != null)
                    {
                        expiryDate = mainLicense.C0003NutzungsZeit;
                    }

                    var productLicense = GetLicense(pervasiveEntitiesContext, sOrganizationId, sConsultantId, sCompanyId, product);
                    if (productLicense != null)
                    {
                        // Keeps the earlier expiry. With main on day 10 and product on day 20, day
                        // 10 stays; with main on day 20 and product on day 10, day 10 is taken. A
                        // null product expiry keeps the main one, and a null main expiry takes the
                        // product's.
                        expiryDate = expiryDate.HasValue && !(expiryDate.Value > productLicense.C0003NutzungsZeit) ? expiryDate : productLicense.C0003NutzungsZeit;
                        // C0054PosZusatz holds an eight-digit yyyyMMdd number, as AddLicense
                        // writes it; a value that does not parse leaves firstTime null.
                        firstTime = DateTime.TryParseExact(productLicense.C0054PosZusatz.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime outValue) ? outValue : firstTime;
                    }
                    else
                    {
                        // A context passed in is borrowed and never disposed here; only a locally
                        // created one is disposed below.
                        var context = webapplicationContext ?? new DatabaseContext(false);
                        // Finds the company link by the three internal ids to get the company Guid
                        // that GetIsInUse expects. Without a link, no licence is added
                        // automatically.
                        var connectionInfoCompanies = context.ConsultantsCompanies.AsNoTracking().Where(cc => cc.Organization.InternalId == organizationId && cc.Consultant.InternalId == consultantId && cc.InternalId == companyId).FirstOrDefault();
                        if (connectionInfoCompanies != null)
                        {
                            // If the module already holds data for this company, a product row
                            // with no expiry is added.
                            var function = keyValuePair.Value.GetIsInUse;
                            if (function.Invoke(context, connectionInfoCompanies.CompanyId))
                            {
                                // Returns early, so the new answer is not cached and a locally
                                // created context is not disposed. The new product licence has no
                                // expiry date of its own, so the main licence's expiry still counts.
                                return LicenseDependency.AddLicense(organizationId, consultantId, companyId, product, null) && (!expiryDate.HasValue || expiryDate.Value >= DateTime.Now.Date);
                            }
                        }
                        if (webapplicationContext == null)
                        {
                            context.Dispose();
                        }
                    }
                    // Licensed through the whole expiry day, because the expiry is compared with
                    // today's date at midnight. An expiry of today gives true, one of yesterday
                    // gives false, and no expiry at all gives true.
                    isLicensed = expiryDate.HasValue ? expiryDate.Value >= DateTime.Now.Date : true;
                }

                // Only a computed answer is stored; a cached one keeps its time, so it runs out.
                isLicensedItem.Update(expiryDate, firstTime, isLicensed);
            }

            return isLicensed;
        }

        /// <summary>
        /// A module without a ProductItem is never reported as unlicensed, and both outputs are
        /// null.
        /// </summary>
        public static bool IsNotLicensed(Zendania.A58.WebApplication.Module module, out string message, out DateTime? expiryDate)
        {
            if (module.TryGetProductItem(out ProductItem productItem))
            {
                return LicenseDependency.IsNotLicensed(productItem.Product, out message, out expiryDate);
            }

            message = null;
            expiryDate = null;
            return false;
        }

        /// <summary>
        /// Uses the ids of the company selected in the session. When those cannot be resolved, or
        /// the module is licensed, it returns false with null outputs. When an expiry is known, the
        /// message shows it in the current culture's short date format.
        /// </summary>
        public static bool IsNotLicensed(string product, out string message, out DateTime? expiryDate)
        {
            if (TryGetIds(out var organizationIdOut, out var consultantIdOut, out var companyIdOut))
            {
                if (!LicenseDependency.IsLicensed(organizationIdOut, consultantIdOut, companyIdOut, product, out expiryDate))
                {
                    if (expiryDate.HasValue)
                    {
                        message = $"Die Nutzungsdauer für dieses Modul ist am {expiryDate:d} abgelaufen. Es kann nur noch lesend auf die Inhalte zugegriffen werden.";
                    }
                    else
                    {
                        message = $"Die Nutzungsdauer für dieses Modul ist abgelaufen. Es kann nur noch lesend auf die Inhalte zugegriffen werden.";
                    }

                    return true;
                }
            }

            message = null;
            expiryDate = null;
            return false;
        }

        /// <summary>
        /// Adds a row only for a code in ProductItems and only when GetLicense finds none for the
        /// three ids; otherwise it returns false. C0054PosZusatz gets today's date as an
        /// eight-digit yyyyMMdd number, which IsLicensed reads back as firstTime.
        /// </summary>
        public static bool AddLicense(int organizationId, int consultantId, int companyId, string product, DateTime? expiryDate)
        {
            var keyValuePair = ProductItems.FirstOrDefault(pi => pi.Value.Product == product);
            if (keyValuePair.Key != null)
            {
                var sOrganizationId = organizationId.ToString("D8");
                var sConsultantId = consultantId.ToString("D6");
                var sCompanyId = companyId.ToString("D5");

                using (var pervasiveEntitiesContext = new PervasiveEntities.DatabaseContext())
                {
                    if (GetLicense(pervasiveEntitiesContext, sOrganizationId, sConsultantId, sCompanyId, product) == null)
                    {
                        // The new Id is the current highest Id plus one.
                        var maxId = pervasiveEntitiesContext.D30A.Max(e => e.Id) + 1;
                        var iOrganizationId = pervasiveEntitiesContext.GetAddressId(organizationId);
                        // A non-positive address id is stored as 0, and expiryDate is stored as
                        // given, time part included.
                        var newLicense = new D30A
                        {
                            Id = maxId,
                            B0060AddrVerbind = iOrganizationId <= 0 ? 0 : iOrganizationId,
                            B0024BestKundeNr = sOrganizationId,
                            B0038BeraterNr = sConsultantId,
                            B0039Betriebsnr = sCompanyId,
                            B0140ProduktNr = product,
                            C0003NutzungsZeit = expiryDate,
                            C0054PosZusatz = Convert.ToInt32($"{DateTime.Now:yyyyMMdd}"),
                            C0003UpdateDatum = DateTime.Now
                        };

                        pervasiveEntitiesContext.D30A.Add(newLicense);
                        pervasiveEntitiesContext.SaveChanges();
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Changes only an existing row: it sets the expiry to its date part and stamps the update
        /// time. It returns false for an unknown code or a missing row. The answer cache is left
        /// alone, so IsLicensed can return its earlier answer for up to five seconds.
        /// </summary>
        public static bool UpdateLicense(int organizationId, int consultantId, int companyId, string product, DateTime? expiryDate)
        {
            var keyValuePair = ProductItems.FirstOrDefault(pi => pi.Value.Product == product);
            if (keyValuePair.Key != null)
            {
                var sOrganizationId = organizationId.ToString("D8");
                var sConsultantId = consultantId.ToString("D6");
                var sCompanyId = companyId.ToString("D5");

                using (var pervasiveEntitiesContext = new PervasiveEntities.DatabaseContext())
                {
                    // GetLicense returns a tracked row, so SaveChanges below persists the edits.
                    var item = GetLicense(pervasiveEntitiesContext, sOrganizationId, sConsultantId, sCompanyId, product);
                    if (item != null)
                    {
                        item.C0003NutzungsZeit = expiryDate?.Date;
                        item.C0003UpdateDatum = DateTime.Now;
                        pervasiveEntitiesContext.SaveChanges();

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the selected organization, consultant and company Guids from the session. Without
        /// a current HttpContext or a session entry, the Guid is empty, and a string that is not a
        /// Guid makes the Guid constructor throw FormatException. Find takes the key values in the
        /// order the entity's composite key defines.
        /// </summary>
        private static bool TryGetIds(out int organizationId, out int consultantId, out int companyId)
        {
            var sessionOrganizationId = System.Web.HttpContext.Current?.Session["SelectedOrganizationId"] as string;
            var guidOrganizationId = sessionOrganizationId != null ? new Guid(sessionOrganizationId) : Guid.Empty;

            var sessionConsultantId = System.Web.HttpContext.Current?.Session["SelectedConsultantId"] as string;
            var guidConsultantId = sessionConsultantId != null ? new Guid(sessionConsultantId) : Guid.Empty;

            var sessionCompanyId = System.Web.HttpContext.Current?.Session["SelectedCompanyId"] as string;
            var guidCompanyId = sessionCompanyId != null ? new Guid(sessionCompanyId) : Guid.Empty;

            // The outputs stay 0 when no link is found.
            organizationId = 0;
            consultantId = 0;
            companyId = 0;
            using (var context = new DatabaseContext())
            {
                var connectionInfoCompanies = context.ConsultantsCompanies.Find(guidOrganizationId, guidConsultantId, guidCompanyId);
                if (connectionInfoCompanies != null)
                {
                    organizationId = connectionInfoCompanies.Organization.InternalId;
                    consultantId = connectionInfoCompanies.Consultant.InternalId;
                    companyId = connectionInfoCompanies.InternalId;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tries the organization's address id first, then the customer number. Consultant and
        /// company are compared as strings, so callers pass them padded to six and five digits. The
        /// product code in the row is trimmed and compared without case, and without AsNoTracking
        /// the returned row is tracked.
        /// </summary>
        private static D30A GetLicense(PervasiveEntities.DatabaseContext context, string organizationId, string consultantId, string companyId, string product)
        {
            var addressId = context.GetAddressId(int.Parse(organizationId));

            var result = context.D30A
                .FirstOrDefault(e => e.B0060AddrVerbind == addressId && e.B0038BeraterNr.Equals(consultantId) && e.B0039Betriebsnr.Equals(companyId) && e.B0140ProduktNr.Trim().Equals(product, StringComparison.OrdinalIgnoreCase));

            if (result == null)
            {
                result = context.D30A
                    .FirstOrDefault(e => e.B0024BestKundeNr.Equals(organizationId) && e.B0038BeraterNr.Equals(consultantId) && e.B0039Betriebsnr.Equals(companyId) && e.B0140ProduktNr.Trim().Equals(product, StringComparison.OrdinalIgnoreCase));

            }

            return result;
        }
    }
}

/*
 * Holds a cash book's settings, opening balance and entries, and derives from them its balance,
 * the number of entries still to fix or transfer, and the next free serial number. Validate checks
 * archiving, and checks each new or edited entry against a running balance that must not go
 * negative and a date window from the opening date to today. The overloads of
 * GetCashBookItemsToFix and GetCashBookItemsToTransfer that take an out list also set the IsFixed
 * or IsTransferred flag on the entries they return. GetChangeTrackProtocol reads the stored change
 * records for the book and its entries within a period and turns them into a sorted protocol.
 * ExportGoBD writes a zip to a temporary file containing an index, a DTD, two CSV files produced
 * by XSLT from XML-serialized lists, and the voucher files.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using StreamExtensions = DevExpress.Office.Utils.StreamExtensions;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Navigation properties are marked XmlIgnore, so the XML serialization used by the export
    /// writes only the scalar columns of a cash book.
    /// </summary>
    [Description("Kassenbuch")]
    [MetadataType(typeof(CashBookMetadata))]
    public class CashBook : WithLock, IDeleted, IEventData
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid CompanyId { get; set; }

        public string Label { get; set; } 

        public AutoReferenceType AutoReferenceType { get; set; }

        public string AutoReferenceFormat { get; set; } 

        public string Description { get; set; } 

        public int NextSerialNumber { get; set; } 

        public decimal OpeningBalance { get; set; }

        /// <summary>
        /// Backing store for OpeningBalanceDate, kept as a private property so that only the
        /// date-stripping accessor below writes to it.
        /// </summary>
        private DateTime m_OpeningBalanceDate { get; set; }

        public DateTime OpeningBalanceDate
        {
            // Both the getter and the setter drop the time part, so 2024-03-05 14:30 is stored and
            // read back as 2024-03-05 00:00 and date comparisons elsewhere work on whole days.
            get { return m_OpeningBalanceDate.Date; }
            set { m_OpeningBalanceDate = value.Date; }
        }

        public decimal Balance
        {
            get
            {
                // Adds the Value of every entry in CashBookItems, with no filter on deleted,
                // canceled or fixed flags, to OpeningBalance. With an opening balance of 100 and
                // entries of -30 and +50, this gives 120.
                return CashBookItems.Sum(cbi => cbi.Value) + OpeningBalance;
            }
        }

        public string FinancialAccount { get; set; } 

        public string DefaultCounterAccount { get; set; } 

        public AccountSystemType AccountSystemType { get; set; }

        public bool IsArchived { get; set; } 

        public GroupIntervalDate GroupInterval { get; set; } 

        public AdditionalFields AdditionalFields { get; set; } 

        public bool IsCostCentreAvailable_1
        {
            get
            {
                // False only for the account systems Gewerbe103 and Gewerbe104; true for every
                // other AccountSystemType.
                return (AccountSystemType != AccountSystemType.Gewerbe103 && AccountSystemType != AccountSystemType.Gewerbe104);
            }
        }
        public bool IsCostCentreAvailable_2
        {
            get
            {
                // A constant true, whatever the account system.
                return (true);
            }
        }

        public bool ShowPreviewAtStartup { get; set; } 

        public bool NumericInputFieldsWithoutCommas { get; set; } 

        [XmlIgnore]
        public virtual Company Company { get; set; }

        [XmlIgnore]
        public virtual ICollection<UserGroup> UserGroups { get; set; }

        [XmlIgnore]
        public virtual ICollection<CashBookItem> CashBookItems { get; set; }

        #endregion

        #region Calculated and Not Mapped Properties

        public bool HasTransferedItems
        {
            get
            {
                // True as soon as any entry, deleted or not, has IsTransferred set; CanDeleted
                // relies on this.
                return (CashBookItems.Any(cbi => cbi.IsTransferred));
            }
        }

        public bool HasReleatedItems
        {
            get
            {
                return (CashBookItems.Any(cbi => cbi.HasReleationship));
            }
        }

        public int ItemsToFix
        {
            get
            {
                // Counts entries that are not fixed, not deleted and booked on or before today's
                // date, using the counting overload, which changes no flags.
                return (GetCashBookItemsToFix(DateTime.Now));
            }
        }

        public int ItemsToTransfer
        {
            get
            {
                // Counts fixed, non-deleted entries that are not yet transferred, without setting
                // any flags.
                return (GetCashBookItemsToTransfer());
            }
        }

        public int ItemsTransfered
        {
            get
            {
                // Entries that are fixed, not deleted and already transferred.
                return (CashBookItems.Count(cbi => cbi.IsFixed && !cbi.IsDeleted && cbi.IsTransferred));
            }
        }

        public int HighestReference
        {
            get
            {
                return (GetHighestReference());
            }
        }

        public int NextFreeReference
        {
            get
            {
                return (GetNextFreeReference());
            }
        }

        public int HighestIndividualReference 
        {
            get
            {
                return (GetHighestIndividualReference());
            }
        }

        public DateTime HighestBookingDate
        {
            get
            {
                return (GetHighestBookingDate());
            }
        }

        public bool CanDeleted
        {
            get
            {
                // A book can be deleted only while it is unlocked and none of its entries is
                // transferred or linked to another entry.
                return (!IsLocked && !HasTransferedItems && !HasReleatedItems);
            }
        }

        public DateTime? DeletedOn { get; set; }

        public string DeletedBy { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// Initialised to true and get-only, so every cash book reports that it can be removed from
        /// the trash.
        /// </summary>
        public bool CanDeletedFromTrash { get; } = true;

        #endregion

        #region Constructors

        public CashBook()
            : base()
        {
            // Each new instance gets a fresh Id, and serial numbering starts at 1.
            Id = Guid.NewGuid();
            NextSerialNumber = 1;
            AutoReferenceType = AutoReferenceType.None;
            AutoReferenceFormat = "";
            // The setter strips the time, so a new book opens on today's date.
            OpeningBalanceDate = DateTime.Now.Date;
            AdditionalFields = new AdditionalFields();
            UserGroups = new HashSet<UserGroup>();
            GroupInterval = GroupIntervalDate.None;
            // The collections start empty, so Update, called from the copying constructor, can
            // also take over the opening balance and opening date.
            CashBookItems = new HashSet<CashBookItem>();
        }

        public CashBook(CashBook model, Guid companyId)
            : this()
        {
            // Because the CashBookItems collection created by this() is empty, Update copies every
            // setting, including OpeningBalance and OpeningBalanceDate; Id, NextSerialNumber and
            // the entries are not taken from the model.
            Update(model);
            CompanyId = companyId;
        }

        #endregion

        #region Methods

        // EStV Erfassung
        public bool Validate(CashBook model, out string field, out string message)
        {
            // Both out values are empty on success and name the property and a German message on
            // failure.
            field = string.Empty;
            message = string.Empty;

            // Only relevant while entries up to today remain unfixed. With no such entries,
            // archiving is allowed and the method returns true.
            if (ItemsToFix > 0)
            {
                // Löscht Boolean-Archived-Kennung wenn es noch festzuschreibende Einträge gibt.
                if (IsArchived || model.IsArchived)
                {
                    // Both this instance and the incoming model are reset, so whichever of the two
                    // gets saved afterwards is not archived.
                    model.IsArchived = false;
                    IsArchived = false;

                    field = nameof(IsArchived);
                    message = "Das Kassenbuch kann nicht archiviert werden solange nicht alle Einträge festgeschrieben wurden.";
                    return (false);
                }
            }

            return (true);
        }

        // EStV Erfassung
        public CaskBookItemValidationResult Validate(CashBookItem item, out string field, out string message)
        {
            // The out values are empty on Ok; on Error, field stays empty and only the message is
            // set.
            field = string.Empty;
            message = string.Empty;

            if (item is null)
            {
                field = string.Empty;
                message = "Kassenbucheintrag ist ungültig.";
                return (CaskBookItemValidationResult.Error);
            }
            
            if (IsLocked || IsArchived)
            {
                field = string.Empty;
                message = "Kassenbuch ist gesperrt oder archviert und kann nicht bearbeitet werden.";
                return (CaskBookItemValidationResult.Error);
            }

            // Prüft / validiert ob der Kassenbestand nach der letzten laufenden Nummer ins Negative rutscht.
            {
                // serialNumber ends up holding the serial number of the last entry the TakeWhile
                // inspected, which is the entry at which the running balance first went negative.
                var serialNumber = 0;
                var value = OpeningBalance;
                // The candidate item is added, and any stored entry with the same Id is left out,
                // so an edited entry counts with its new value and only once.
                var items = new List<CashBookItem>() { item };
                items.AddRange(CashBookItems.Where(cbi => cbi.Id != item.Id));
                // Entries are replayed in booking-date and serial order, and each Value is added
                // to value. TakeWhile stops at the first entry that makes value negative unless
                // that entry is canceled, and the entry that stopped it has already been added to
                // value. Example: opening balance 100, entry #1 of -30 (running 70), new entry #2
                // of -90 (running -20). The walk stops at #2, so value is -20, serialNumber is 2,
                // and the sum of the taken entries plus the opening balance is 70.
                var cashBookBalance = items.OrderBy(cbi => cbi.BookingDate).ThenBy(cbi => cbi.SerialNumber).TakeWhile(cbi => { serialNumber = cbi.SerialNumber; return ((value += cbi.Value) >= decimal.Zero || cbi.IsCanceled); }).Sum(cbi => cbi.Value) + OpeningBalance;

                // The smaller of the two figures is reported, so in the example above the result
                // is NeagtivValue with -20 for serial number 2. A negative running balance that
                // was passed only through canceled entries is also caught here, because then value
                // equals cashBookBalance.
                if ((value = Math.Min(value, cashBookBalance)) < decimal.Zero)
                {
                    field = nameof(item.Value);
                    message = $"Der Eintrag führt für die laufende Nummer {serialNumber} zu einem negativen laufenden Bestand ({value:c}).";
                    return (CaskBookItemValidationResult.NeagtivValue);
                }
            }

            // Prüft / validiert das angegebene Buchungsdatum
            {
                // The allowed window runs from the opening date to today's date, both inclusive.
                // The balance check runs before this one, so an entry that fails both reports the
                // negative balance.
                var min = GetMinimumBookingDate(item);
                var max = GetMaximumBookingDate(item);
                if (item.BookingDate < min || item.BookingDate > max)
                {
                    field = nameof(item.BookingDate);
                    message = $"Das Datum liegt außerhalb des gültigen Bereichs ({min:d} bis {max:d}).";
                    return (CaskBookItemValidationResult.DateOutOfRange);
                }
            }

            return (CaskBookItemValidationResult.Ok);
        }

        /// <summary>
        /// Copies the editable settings from a form model. Id, CompanyId, NextSerialNumber and the
        /// entries stay as they are.
        /// </summary>
        public void Update(CashBook model)
        {
            Label = model.Label;
            Description = model.Description;
            AutoReferenceType = model.AutoReferenceType;
            AutoReferenceFormat = model.AutoReferenceFormat;
            FinancialAccount = model.FinancialAccount;
            DefaultCounterAccount = model.DefaultCounterAccount;
            AccountSystemType = model.AccountSystemType;
            GroupInterval = model.GroupInterval;
            IsArchived = model.IsArchived;
            ShowPreviewAtStartup = model.ShowPreviewAtStartup;
            NumericInputFieldsWithoutCommas = model.NumericInputFieldsWithoutCommas;

            // Sperren der Editierbarkeit vom Eröffnungsdatum und Betrag wenn das Kassenbuch bereits Buchungen enthält
            if (CashBookItems.Count == 0)
            {
                // Opening balance and opening date change only while the book has no entries,
                // because changing them would shift every running balance the entries were
                // validated against.
                OpeningBalance = model.OpeningBalance;
                OpeningBalanceDate = model.OpeningBalanceDate;
            }

            // The fields are copied one by one into the existing AdditionalFields instance instead
            // of replacing the reference; model.AdditionalFields must not be null.
            AdditionalFields.Note = model.AdditionalFields.Note;
            AdditionalFields.InventoryNumber = model.AdditionalFields.InventoryNumber;
            AdditionalFields.CounterAccount = model.AdditionalFields.CounterAccount;
            AdditionalFields.ValueAddedTaxKey = model.AdditionalFields.ValueAddedTaxKey;
            AdditionalFields.CostCentre_1 = model.AdditionalFields.CostCentre_1;
            AdditionalFields.CostCentre_2 = model.AdditionalFields.CostCentre_2;
            AdditionalFields.Quantity_1 = model.AdditionalFields.Quantity_1;
            AdditionalFields.Quantity_2 = model.AdditionalFields.Quantity_2;
            AdditionalFields.InvoiceNumber = model.AdditionalFields.InvoiceNumber;
            AdditionalFields.AdditionalReference = model.AdditionalFields.AdditionalReference;
            AdditionalFields.DeliveryDate = model.AdditionalFields.DeliveryDate;
            AdditionalFields.Shareholder = model.AdditionalFields.Shareholder;
        }

        public CashBook Copy()
        {
            // The copy takes every setting from this book through Update and gets a new Id and an
            // empty entry list.
            var copy = new CashBook(this, CompanyId);
            copy.Label += " - Kopie";
            copy.IsArchived = false;
            // The copy opens with this book's current Balance, dated at its latest non-deleted
            // booking date, or today if there are none, so it continues where this book ends.
            copy.OpeningBalance = Balance;
            copy.OpeningBalanceDate = GetHighestBookingDate();

            foreach (var userGroup in UserGroups)
            {
                // The same UserGroup objects are added to the copy, so both books belong to the
                // same groups.
                copy.UserGroups.Add(userGroup);
            }

            // Copying also archives the source book. The caller has to persist both books.
            IsArchived = true;

            return (copy);
        }

        public DateTime GetMinimumBookingDate(CashBookItem item)
        {
            return (OpeningBalanceDate.Date);
        }

        public DateTime GetMaximumBookingDate(CashBookItem item)
        {
            return (DateTime.Now.Date);
        }

        public int GetHighestReference()
        {
            // The largest SerialNumber among non-deleted entries; 0 when there are none.
            return (CashBookItems.Where(cbi => !cbi.IsDeleted).Select(cbi => cbi.SerialNumber).DefaultIfEmpty(0).Max());
        }

        public int GetNextFreeReference()
        {
            // Serial numbers of the non-deleted entries, or the single value 1 when there are
            // none. This is a lazy query, so it is evaluated again by Min, Max and Except.
            var serialNumbers = CashBookItems.Where(cbi => !cbi.IsDeleted).Select(cbi => cbi.SerialNumber).DefaultIfEmpty(1);
            // Returns the smallest number from the lowest serial number upward that no entry uses.
            // With serials {1, 2, 4}, Range(1, 4) yields 1..4 and Except leaves 3. With no
            // entries, Range(1, 1) minus {1} is empty, so the default GetHighestReference() + 1 =
            // 1 is used.
            return (Enumerable.Range(serialNumbers.Min(), serialNumbers.Max()).Except(serialNumbers).DefaultIfEmpty(GetHighestReference() + 1).Min());
        }

        public int GetHighestIndividualReference()
        {
            // Treats each non-deleted entry's Reference as an integer. A null Reference counts as
            // 0 and a non-numeric one also gives 0, so {"12", "A7", null} gives 12 and an empty
            // book gives 0.
            return (CashBookItems.Where(cbi => !cbi.IsDeleted).Select(cbi => { if (!int.TryParse(cbi.Reference ?? "0", out var i)) { return (0); } return (i); }).DefaultIfEmpty(0).Max());
        }

        public DateTime GetHighestBookingDate()
        {
            // The latest booking date of the non-deleted entries, with the time removed, or
            // today's date when there are none.
            return (CashBookItems.Where(cbi => !cbi.IsDeleted).Select(cbi => cbi.BookingDate).DefaultIfEmpty(DateTime.Now).Max().Date);
        }

        public int GetCashBookItemsToFix(DateTime max)
        {
            // Only counts; flags are left unchanged. max is cut to its date, so every entry booked
            // on that day counts.
            return (CashBookItems.Count(cbi => !cbi.IsFixed && !cbi.IsDeleted && cbi.BookingDate <= max.Date));
        }

        public int GetCashBookItemsToFix(out List<CashBookItem> items, DateTime max)
        {
            {
                // Unlike the counting overload, this one does not filter on IsDeleted, so deleted
                // entries up to max are fixed and counted too.
                items = CashBookItems.Where(cbi => !cbi.IsFixed && cbi.BookingDate <= max.Date).ToList();

                foreach (var item in items)
                {
                    // The entries are fixed in memory only; the caller must save the context for
                    // the change to persist.
                    item.IsFixed = true;

                    if (item.HasReleationship)
                    {
                        // Erzwingen das auch die Inhalte aus der Gegenbuchung festgeschrieben werden. Nur spezial Buchungsfälle für Händler und Handwerker.
                        var releatedItem = Company.CashBooks.SelectMany(cb => cb.CashBookItems).FirstOrDefault(cbi => cbi.Id == item.ReleatedCashBookItemId.Value);
                        if (!(releatedItem is null))
                        {
                            releatedItem.IsFixed = true;
                        }
                    }
                }
            }

            return (items.Count);
        }

        public int GetCashBookItemsToTransfer()
        {
            return (CashBookItems.Count(cbi => cbi.IsFixed && !cbi.IsDeleted && !cbi.IsTransferred));
        }

        public int GetCashBookItemsToTransfer(out List<CashBookItem> items)
        {
            {
                // Takes every fixed entry that is not yet transferred, including deleted ones, and
                // marks them transferred in memory; the returned count is the number of entries
                // that were changed.
                items = CashBookItems.Where(cbi => cbi.IsFixed && !cbi.IsTransferred).ToList();
                items.ForEach(cbi => cbi.IsTransferred = true);
            }

            return (items.Count);
        }

        public decimal GetBalance(DateTime date)
        {
            // A date before the opening date gives 0, because the book did not exist yet.
            decimal balance = default(decimal);

            if (date >= OpeningBalanceDate)
            {
                balance += OpeningBalance;
                // Adds every entry booked up to the given date, whatever its flags. A date that
                // carries a time still compares against the full BookingDate value.
                balance += CashBookItems.Where(cbi => cbi.BookingDate <= date).Sum(cbi => cbi.Value);
            }

            return (balance);
        }

        #endregion

        #region ChangeTracking/Auditing

        /// <summary>
        /// The default period runs from the opening date to the latest booking date.
        /// </summary>
        public ChangeTrackProtocol GetChangeTrackProtocol() =>
          GetChangeTrackProtocol(new Tuple<DateTime, DateTime>(OpeningBalanceDate, HighestBookingDate));

        public ChangeTrackProtocol GetChangeTrackProtocol(Tuple<DateTime, DateTime> period)
        {
            var changeTrackProtocol = new ChangeTrackProtocol();
            var cashBookDescription = typeof(CashBook).GetDescription();
            var cashBookItemDescription = typeof(CashBookItem).GetDescription();
            // A ConcurrentBag is used because the two Parallel.ForEach loops below add items from
            // several threads at once.
            var items = new ConcurrentBag<ChangeTrackItem>();

            // Widens the period to whole days, from 00:00:00 on the first day to 23:59:59 on the
            // last, so records made during the last day are included.
            period = new Tuple<DateTime, DateTime>(period.Item1.Date + new TimeSpan(0, 0, 0), period.Item2.Date + new TimeSpan(23, 59, 59));

            // A separate context is opened, with triggers disabled, only for reading the change
            // records.
            using (var context = new DatabaseContext(triggersEnabled: false))
            {
                void createItemCashBook(ChangeTrack cashBookChange)
                {
                    var changeTrackItem = new ChangeTrackItem(null, null, cashBookChange.ChangedOn, cashBookChange.ChangedByName, cashBookDescription, $"{cashBookChange.State}");

                    // A modified record appears only if some property other than NextSerialNumber,
                    // or one declared on IWithLock, actually changed. Changes that only affect
                    // locking or numbering therefore do not show up. Once the record is included,
                    // all of its changed properties, those included, are listed as details.
                    if (cashBookChange.State == EntityState.Modified)
                    {
                        var modified = cashBookChange.Properties.Where(p => !p.Label.Equals(nameof(NextSerialNumber)) && typeof(IWithLock).GetProperty(p.Label) is null && p.Original != p.Current);
                        if (modified.Count() > 0)
                        {
                            foreach (var p in cashBookChange.Properties.Where(p => p.Original != p.Current))
                            {
                                changeTrackItem.Details.Add(new ChangeTrackItemDetail(typeof(CashBook), p.Label, p.Original, p.Current));
                            }
                            items.Add(changeTrackItem);
                        }
                    }
                    else
                    {
                        // Added, deleted and other states are always listed, without details.
                        items.Add(changeTrackItem);
                    }
                }

                // Cash-book change records are filtered by ChangedOn within the period, by this
                // book's Id in SearchKeyA, and by the entity's full type name.
                var cashBookChanges = context.ChangeTracks.AsNoTracking().Include(ct => ct.Properties).Include(ct => ct.Relationships).Where(ct => ct.ChangedOn >= period.Item1 && ct.ChangedOn <= period.Item2 && (ct.SearchKeyA == Id && ct.Name.Equals(typeof(CashBook).FullName)));

                Parallel.ForEach(cashBookChanges.ToList(), createItemCashBook);

                // Only entries whose booking date lies in the period are included. Their Id and
                // SerialNumber are loaded so that change records can be labelled with serial
                // numbers.
                var cashBookItems = context.CashBookItems.AsNoTracking().Where(cbi => (cbi.CashBookId == Id && cbi.BookingDate >= period.Item1 && cbi.BookingDate <= period.Item2)).Select(cbi => new { cbi.Id, cbi.SerialNumber }).ToList();
                var cashBookItemIds = cashBookItems.Select(cbi => (Guid?)cbi.Id);

                void createItemCashBookItem(ChangeTrack cashBookItemChange)
                {
                    var cashBookItem = cashBookItems.FirstOrDefault(cbi => cbi.Id == cashBookItemChange.SearchKeyB);
                    // The serial number stays null when the entry is not in the loaded list.
                    var changeTrackItem = new ChangeTrackItem(cashBookItem?.SerialNumber.ToString(), null, cashBookItemChange.ChangedOn, cashBookItemChange.ChangedByName, cashBookItemDescription, $"{cashBookItemChange.State}");

                    if (cashBookItemChange.State == EntityState.Modified)
                    {
                        var modified = cashBookItemChange.Properties.Where(p => p.Original != p.Current);
                        if (modified.Count() > 0)
                        {
                            foreach (var p in modified)
                            {
                                // A CanceledById that points to an entry in the period is shown as
                                // that entry's serial number instead of a Guid.
                                if (p.Label == nameof(CashBookItem.CanceledById) && Guid.TryParse(p.Current, out var guid) && cashBookItems.FirstOrDefault(cbi => cbi.Id == guid) != null)
                                {
                                    p.Current = cashBookItems.FirstOrDefault(cbi => (cbi.Id == guid))?.SerialNumber.ToString();
                                }
                                // The voucher reference is shown only as whether a voucher exists,
                                // "Ja" or "Nein", under the label Voucher.
                                if (p.Label == nameof(CashBookItem.VoucherId))
                                {
                                    p.Label = nameof(CashBookItem.Voucher);
                                    p.Original = string.IsNullOrEmpty(p.Original) ? "Nein" : "Ja";
                                    p.Current = string.IsNullOrEmpty(p.Current) ? "Nein" : "Ja";
                                }
                                changeTrackItem.Details.Add(new ChangeTrackItemDetail(typeof(CashBookItem), p.Label, p.Original, p.Current));
                            }
                            items.Add(changeTrackItem);
                        }
                    }
                    else
                    {
                        items.Add(changeTrackItem);
                    }
                }

                // Entry change records are matched by book Id and entry Id, with no ChangedOn
                // filter, so every recorded change to an entry booked in the period is included,
                // whenever it was made.
                var cashBookItemChanges = context.ChangeTracks.AsNoTracking().Include(ct => ct.Properties).Include(ct => ct.Relationships).Where(ct => ct.SearchKeyA == Id && (cashBookItemIds.Contains(ct.SearchKeyB) && ct.Name.Equals(typeof(CashBookItem).FullName)));

                Parallel.ForEach(cashBookItemChanges.ToList(), createItemCashBookItem);
            }

            {
                var errorMessage = "Für den Auswertungszeitraum liegen keine Änderungen vor.";

                // When a type has no record at all, a placeholder item dated at the start of the
                // period carries the German "no changes" message, so that both sections of the
                // protocol are always present.
                if (!items.Any(i => i.EntityType.Equals(cashBookDescription)))
                {
                    items.Add(new ChangeTrackItem(errorMessage, null, period.Item1.Date, null, cashBookDescription));
                }
                if (!items.Any(i => i.EntityType.Equals(cashBookItemDescription)))
                {
                    items.Add(new ChangeTrackItem(errorMessage, null, period.Item1.Date, null, cashBookItemDescription));
                }

                // The final order is by entity type description, then by time. This also puts the
                // results of the parallel loops, which were added in no set order, into sequence.
                changeTrackProtocol.Items.AddRange(items.OrderBy(i => i.EntityType).ThenBy(i => i.DateTime));
            }

            return changeTrackProtocol;
        }

        #endregion

        #region Not Mapped Inherited Methods

        public override string LockedMessageFormat
        {
            // Format argument 0 is shown as a date and time, argument 1 as a whole number of
            // minutes, and argument 2 is inserted as-is.
            get { return ("Das Kassenbuch wird seit {0:dd.MM.yyyy' um 'HH:mm:ss} von {2} gesperrt. Die Freigabe erfolgt frühestens in {1:N0} Minuten."); }
        }

        #endregion

        #region Static Methods

        // EstV Steuerberater/Wirtschaftsprüfer
        public static bool HasAny(DatabaseContext context, Guid companyId)
        {
            // A parameterised raw SQL count, bound to companyId through @p0, that avoids loading
            // any entities.
            return (context.Database.SqlQuery<int>("SELECT COUNT(1) FROM [dbo].[Cashbook] WHERE [dbo].[Cashbook].[CompanyId] = @p0", companyId).First() > 0);
        }

        // EstV Steuerberater/Wirtschaftsprüfer
        public static string ExportGoBD(Guid consultantId, Guid companyId, Guid userId)
        {
            // The zip is written to a fresh temporary file whose path is returned; the caller owns
            // that file and has to delete it.
            var fileName = Path.GetTempFileName();

            using (var database = new DatabaseContext(triggersEnabled: false))
            {
                var companyExtended = database.GetCompany(consultantId, companyId);
                var user = database.GetUser(userId);
                // Cash books are ordered by opening date and label, and their entries by book and
                // serial number, which gives the row order of the two CSV files.
                var cashBooks = database.GetCashBooks(companyId, userId).OrderBy(cb => cb.OpeningBalanceDate).ThenBy(cb => cb.Label).ToList();
                var cashBookItems = cashBooks.SelectMany(cb => cb.CashBookItems).OrderBy(cbi => cbi.CashBookId).ThenBy(cbi => cbi.SerialNumber).ToList();

                var voucherIds = cashBookItems.Where(cbi => cbi.VoucherId != null).Select(cbi => cbi.VoucherId);

                // Loads only Id and Name of the voucher files and assigns a File with those two
                // values to every entry whose VoucherId matches. The document names below are
                // built from these values.
                database.Files.AsNoTracking().Where(f => voucherIds.Contains(f.Id)).Select(f => new { f.Id, f.Name }).ToList().AsParallel().ForAll(v => { foreach (var cbi in cashBookItems.Where(cashBookItem => ((cashBookItem.VoucherId == v.Id || cashBookItem.VoucherId == null) && cashBookItem.VoucherId != null)).ToList()) { cbi.Voucher = new File() { Id = v.Id, Name = v.Name }; } });

                using (var stream = System.IO.File.OpenWrite(fileName))
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    using (var indexXmlStream = archive.CreateEntry("index.xml").Open())
                    {
                        var xml = new XmlDocument();
                        {
                            // Fills the index template from the resources with the company's name,
                            // location and a German comment holding the consultant and company
                            // numbers padded to six and five digits, the user's email and the
                            // export time.
                            xml.LoadXml(Properties.Resources.Index_Xml);
                            xml.SelectSingleNode("//DataSupplier/Name").InnerText = companyExtended.Label;
                            xml.SelectSingleNode("//DataSupplier/Location").InnerText = companyExtended.AddressData.Location;
                            xml.SelectSingleNode("//DataSupplier/Comment").InnerText = $"Datenausgabe zu Kassenbüchern für Berater-/Betriebsnummer \"{companyExtended.Consultant.InternalId:D6}/{companyExtended.InternalId:D5}\". Erstellt durch \"{user.Email}\" am {DateTime.Now:G}.";
                        }
                        xml.Save(indexXmlStream);
                    }

                    using (var dtdStream = archive.CreateEntry("gdpdu-01-03-2019.dtd").Open())
                    {
                        // The DTD resource is written as UTF-8 text into its own entry.
                        StreamExtensions.Write(dtdStream, Properties.Resources.GDPdU_01_03_2019_Dtd, System.Text.Encoding.UTF8);
                    }

                    using (var cashBooksCsvStream = archive.CreateEntry("cashbooks.csv").Open())
                    {
                        ExportGoBD_CashBooks(cashBooks, cashBooksCsvStream);
                    }

                    using (var cashBookItemsCsvStream = archive.CreateEntry("cashbookitems.csv").Open())
                    {
                        ExportGoBD_CashBookItems(cashBookItems, cashBookItemsCsvStream);
                    }

                    // File contents are fetched one entry at a time; entries whose file has no
                    // content get no document.
                    foreach (var cashBookItem in cashBookItems.Where(cbi => cbi.VoucherId != null).ToList())
                    {
                        var content = database.Files.FirstOrDefault(f => (f.Id == cashBookItem.VoucherId))?.Content;

                        if (content != null)
                        {
                            // Each document is named from the voucher's Guid without dashes and
                            // its original file name, so two vouchers with the same name still get
                            // different entries.
                            using (var fileStream = archive.CreateEntry($"documents\\{cashBookItem.Voucher.Id:N}_{cashBookItem.Voucher.Name}").Open())
                            {
                                fileStream.Write(content, 0, content.Length);
                            }
                        }
                    }
                }

                return (fileName);
            }
        }
        /// <summary>
        /// Both serializers are built once and kept static, because an XmlSerializer built with an
        /// XmlRootAttribute creates a new generated serializer assembly on every construction.
        /// </summary>
        private static readonly XmlSerializer CashBookSerializer = new XmlSerializer(typeof(List<CashBook>), new XmlRootAttribute("CashBooks"));
        private static readonly XmlSerializer CashBookItemSerializer = new XmlSerializer(typeof(List<CashBookItem>), new XmlRootAttribute("CashBookItems"));

        // EstV Steuerberater/Wirtschaftsprüfer
        private static void ExportGoBD_CashBooks(List<CashBook> cashBooks, Stream stream)
        {
            using (var transformXslStrean = new StringReader(Properties.Resources.CashBookXslt))
            using (var transformXslReader = XmlReader.Create(transformXslStrean))
            {
                var transform = new XslCompiledTransform();
                transform.Load(transformXslReader);

                using (var sourceStream = new MemoryStream())
                {
                    // The list is serialized under the root element CashBooks, then read back from
                    // the start of the stream as an XmlDocument, which is the input for the XSLT.
                    CashBookSerializer.Serialize(sourceStream, cashBooks);
                    sourceStream.Position = 0;

                    var sourceDocument = new XmlDocument();
                    sourceDocument.Load(sourceStream);

                    // The transform writes straight into the zip entry stream, using the system's
                    // default encoding.
                    using (var targetStreamWriter = new XmlTextWriter(stream, System.Text.Encoding.Default))
                    {
                        transform.Transform(sourceDocument, targetStreamWriter);
                    }
                }
            }
        }

        // EstV Steuerberater/Wirtschaftsprüfer
        private static void ExportGoBD_CashBookItems(List<CashBookItem> cashBookItems, Stream stream)
        {
            using (var transformXslStrean = new StringReader(Properties.Resources.CashBookItemXslt))
            using (var transformXslReader = XmlReader.Create(transformXslStrean))
            {
                var transform = new XslCompiledTransform();
                transform.Load(transformXslReader);

                using (var sourceStream = new MemoryStream())
                {
                    // The same pipeline as for the cash books, using the CashBookItems root
                    // element and the entry stylesheet.
                    CashBookItemSerializer.Serialize(sourceStream, cashBookItems);
                    sourceStream.Position = 0;

                    var sourceDocument = new XmlDocument();
                    sourceDocument.Load(sourceStream);

                    using (var targetStreamWriter = new XmlTextWriter(stream, System.Text.Encoding.Default))
                    {
                        transform.Transform(sourceDocument, targetStreamWriter);
                    }
                }
            }
        }

        // EStV Erfassung
        public static ValidationResult AutoReferenceFormatValidation(string value, ValidationContext validationContext)
        {
            try
            {
                // Tries the format string with five zero arguments; indexes from 0 to 4 are
                // accepted, and any other index, or invalid format syntax, throws and falls
                // through to the error. An empty or null value is valid.
                var s = string.IsNullOrEmpty(value) ? null : string.Format(value, 0, 0, 0, 0, 0);
                // The formatted result must be at most 8 characters, all digits. For example
                // "{0:D6}" gives "000000" and passes, while "R{0}" gives "R0" and is rejected.
                if (string.IsNullOrEmpty(s) || (s.Length <= 8 && s.ToCharArray().All(c => char.IsDigit(c))))
                {
                    return (ValidationResult.Success);
                }
            }
            catch
            {
            }
            return (new ValidationResult(string.Format("Formatzeichenfolge ungültig.")));
        }

        // EStV Erfassung
        public static ValidationResult AccountValidation(string value, ValidationContext validationContext)
        {
            if (validationContext.ObjectInstance is CashBook cashBook)
            {
                // ValidateAccount may change value through ref, and the result is written back by
                // reflection to the property named by MemberName, so the validated form is what
                // gets stored.
                var result = cashBook.AccountSystemType.ValidateAccount(ref value, validationContext.DisplayName);
                typeof(CashBook).GetProperty(validationContext.MemberName).SetValue(cashBook, value, null);
                return (result);
            }

            // Objects that are not CashBook instances are not checked.
            return (ValidationResult.Success);
        }

        #endregion

        #region IEventData

        // EstV Steuerberater/Wirtschaftsprüfer
        public void OnCreate(DatabaseContext context, System.Data.Entity.Core.Objects.ObjectStateEntry entry)
        {
        }

        // EstV Steuerberater/Wirtschaftsprüfer
        public void OnUpdate(DatabaseContext context, System.Data.Entity.Core.Objects.ObjectStateEntry entry)
        {
        }

        // EstV Steuerberater/Wirtschaftsprüfer
        public void OnDelete(DatabaseContext context, System.Data.Entity.Core.Objects.ObjectStateEntry entry)
        {
            // Removes every change record keyed to this book in SearchKeyA. GetChangeTrackProtocol
            // shows that the records of its entries carry the same key, so those are removed too.
            var changeTracks = context.ChangeTracks.Where(ct => ct.SearchKeyA == Id).ToList();
            context.ChangeTracks.RemoveRange(changeTracks);
        }

        // EstV Steuerberater/Wirtschaftsprüfer
        public bool OnChangeTracking(DatabaseContext context, ChangeTrack changeTrack)
        {
            // Returns true for every change record.
            return (true);
        }

        #endregion
    }
}

using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Zendania.A58.WebApplication.Entities {
	/// <summary>
	/// A single cash book entry. Deleting and cancelling keep the row and only mark it, so serial
	/// numbers stay continuous.
	/// </summary>
	[Description("Kassenbucheinträge")]
	[MetadataType(typeof(CashBookItemMetadata))]
	public class CashBookItem {
		/// <summary>
		/// Mandatory primary key of the entry.
		/// </summary>
		public Guid Id { get; set; }

		/// <summary>
		/// The sequential number of the item.
		/// </summary>
		public int SerialNumber { get; set; }

		/// <summary>
		/// The reference (to the document) of the item.
		/// </summary>
		public string Reference { get; set; }

		/// <summary>
		/// Mandatory foreign key of the cash book this item belongs to.
		/// </summary>
		public Guid CashBookId { get; set; }

		/// <summary>
		/// The cash book this item belongs with.
		/// </summary>
		public virtual CashBook CashBook { get; set; }

		/// <summary>
		/// The booking date is stored without a time; both the getter and the setter drop the time
		/// part, so for example 14:30 on a given day is kept as midnight of that day.
		/// </summary>
		private DateTime m_BookingDate { get; set; }
		/// <summary>
		/// The booking date of the cash book entry.
		/// </summary>
		public DateTime BookingDate {
			get => m_BookingDate.Date;
			set => m_BookingDate = value.Date;
		}

		/// <summary>
		/// The amount of the cash book entry.
		/// </summary>
		public decimal Value { get; set; }

		/// <summary>
		/// The description of the cash book entry.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// The id of an optional document/file that containts the voucher for this item.
		/// </summary>
		public Guid? VoucherId { get; set; }

		/// <summary>
		/// If the file/document for this item was supplied, this property will hold it.
		/// </summary>
		public virtual File Voucher { get; set; }

		/// <summary>
		/// If there is a relationship with another <see cref="CashBookItem"/> instance, like paying-in between two cash books, this property holds the id of that instance.
		/// </summary>
		public Guid? ReleatedCashBookItemId { get; set; }

		/// <summary>
		/// An optional note for the item.
		/// </summary>
		public string Note { get; set; }

		/// <summary>
		/// Optional account that is part of the item.
		/// </summary>
		public string CounterAccount { get; set; }

		/// <summary>
		/// Optional inventory number that is part of the item. Only used with account system 'zendania'.
		/// </summary>
		public string InventoryNumber { get; set; }

		/// <summary>
		/// Optional cost centre 1 code that is part of the item.
		/// </summary>
		public string CostCentre_1 { get; set; }

		/// <summary>
		/// Optional cost centre 2 code that is part of the item. Only used with account system 'zendania'.
		/// </summary>
		public string CostCentre_2 { get; set; }

		/// <summary>
		/// Optional VAT code that is part of the item. Only used with account system 'zendania'.
		/// </summary>
		public string ValueAddedTaxKey { get; set; }

		/// <summary>
		/// Optional quantity that is part of the item.
		/// </summary>
		public double? Quantity_1 { get; set; }

		/// <summary>
		/// Optional quantity that is part of the item.
		/// </summary>
		public double? Quantity_2 { get; set; }

		/// <summary>
		/// Optionaler Bestandteil des Eintrags, eine Rechnungsnummer.
		/// </summary>
		public string InvoiceNumber { get; set; }

		/// <summary>
		/// Optionale, zusätzliche Referenz für den Eintrag.
		/// </summary>
		public string AdditionalReference { get; set; }

		private DateTime? m_DeliveryDate { get; set; }
		/// <summary>
		/// Optionales Lieferdatum für den Eintrag.
		/// </summary>
		public DateTime? DeliveryDate {
			// Null stays null; otherwise only the date part is kept, the same as for BookingDate.
			get => m_DeliveryDate?.Date;
			set => m_DeliveryDate = value?.Date;
		}

		/// <summary>
		/// Gesellschafter für einen Anteil.
		/// </summary>
		public string Shareholder { get; set; }

		/// <summary>
		/// Indicates, if the entry is fixed.
		/// If <c>true</c> no data-changes are allowed.
		/// </summary>
		public bool IsFixed { get; set; }

		/// <summary>
		/// Indicates, if the entry was transferred into the portals for next year.
		/// </summary>
		public bool IsTransferred { get; set; }

		/// <summary>
		/// Indicates, if the entry is deleted.
		/// If <c>true</c> all data-changes are until.
		/// </summary>
		public bool IsDeleted { get; set; }

		/// <summary>
		/// Indicates, if the entry is canceled by another entry.
		/// If <c>true</c> all changes are until.
		/// </summary>
		public bool IsCanceled => CanceledById.HasValue;

		/// <summary>
		/// If this entry cancels another entry <see cref="CashBookItem"/>, this property holdes the Id of the canceled entry.
		/// </summary>
		public Guid? CanceledId { get; set; }

		/// <summary>
		/// If this entry cancels another entry <see cref="CashBookItem"/>, this property holdes the serial number of the canceled entry.
		/// </summary>
		public int CanceledSerialNumber => CanceledId.HasValue ? CashBook.CashBookItems.FirstOrDefault(cbi => cbi.Id == CanceledId)?.SerialNumber ?? 0 : 0;

		/// <summary>
		/// If this entry is canceled byanother entry <see cref="CashBookItem"/>, this property holdes the Id of the <see cref="CashBookItem"/> which canceled this entry.
		/// </summary>
		public Guid? CanceledById { get; set; }

		/// <summary>
		/// If this entry is canceled by another entry <see cref="CashBookItem"/>, this property holdes the serial number of the <see cref="CashBookItem"/> which canceled this entry.
		/// </summary>
		public int CanceledBySerialNumber => CanceledById.HasValue ? CashBook.CashBookItems.FirstOrDefault(cbi => cbi.Id == CanceledById)?.SerialNumber ?? 0 : 0;

		/// <summary>
		/// Indicates wether by itself (and not because of some circumstance) the entry is editable.
		/// </summary>
		public bool CanEdit => !IsDeleted && !IsFixed && !CanceledId.HasValue && !CanceledById.HasValue;

		/// <summary>
		/// Indicates wether by itself (and not because of some circumstance) the entry is deletable.
		/// </summary>
		public bool CanDelete => !IsDeleted && !IsFixed;


		/// <summary>
		/// Indicates wether by itself (and not because of some circumstance) the entry is cancelable.
		/// </summary>
		public bool CanCancel => !IsDeleted && IsFixed && !CanceledById.HasValue;


		/// <summary>
		/// Indicates wether there is a relationship with another <see cref="CashBookItem"/> instance.
		/// If <c>true</c> another entry is refered.
		/// </summary>
		public bool HasReleationship => ReleatedCashBookItemId.HasValue;

		/// <summary>
		/// Text that describes the relationship that is created by <see cref="ReleatedCashBookItemId"/>.
		/// </summary>
		public string RelationshipText {
			// Opens its own database context on every read, so the text reflects the stored
			// related entry and not unsaved changes.
			get {
				if (HasReleationship && CashBook != null) {
					using (DatabaseContext dbContext = new DatabaseContext()) {
						// The lookup is limited to the cash books of this entry's company, so a
						// related id from another company yields no text.
						var releatedItem = dbContext.GetCashBooks(CashBook.CompanyId).SelectMany(cb => cb.CashBookItems).FirstOrDefault(cbi => cbi.Id == ReleatedCashBookItemId);

						if (releatedItem != null) {
							return string.Format("Der Eintrag steht in Beziehung mit \"{0} [#{1}]\"", releatedItem.CashBook.Label, releatedItem.SerialNumber);
						}
					}
				}

				// Null when there is no relation, the entry has no loaded cash book, or the
				// related entry cannot be found.
				return null;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CashBookItem"/> class.
		/// This constructor will create a new item for a cash book with a new id and booking date according to the current date.
		/// </summary>
		public CashBookItem() {
			// Every new instance gets a fresh id; Cancel and Delete rely on saving and restoring
			// ids around CopyTo.
			Id = Guid.NewGuid();
			BookingDate = DateTime.Now;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CashBookItem"/> class.
		/// This constructor will create a new item for a cash book with a new id and booking date according to the current date.
		/// It uses the supplied <see cref="CashBook"/> instance and does not include any referencing to be lazyloaded by entity framework
		/// and sets the <see cref="SerialNumber"/> property accordingly.
		/// </summary>
		/// <param name="cashBook">The (fully loaded) <see cref="CashBook"/> instance for the new item.</param>
		public CashBookItem(CashBook cashBook)
			: this() {
			CashBook = cashBook;
			CashBookId = cashBook.Id;

			// Takes the book's next serial number and advances the counter, so each constructed
			// item uses up a number even if it is never saved.
			SerialNumber = cashBook.NextSerialNumber++;

			// Format placeholders: {0} is the serial number, {1} the next free reference, {2} the
			// highest reference plus one, {3} the highest individual reference plus one, and {4}
			// the unchanged highest individual reference. An empty format leaves Reference null.
			Reference = string.IsNullOrEmpty(cashBook.AutoReferenceFormat) ? null : string.Format(cashBook.AutoReferenceFormat,
				SerialNumber,
				CashBook.NextFreeReference,
				CashBook.HighestReference + 1,
				CashBook.HighestIndividualReference + 1,
				CashBook.HighestIndividualReference
			);
        }

        /// <summary>
        /// Updates this item with data from antoher one.
        /// </summary>
        /// <param name="model">The item whose data is taken over.</param>
        public void Update(CashBookItem model) {
			// Copies the core booking fields; Id, serial number, state flags and cancellation
			// links are left unchanged.
			BookingDate = model.BookingDate;
			Description = model.Description;
			Value = model.Value;
			Reference = model.Reference;
			ReleatedCashBookItemId = model.ReleatedCashBookItemId;

			UpdateAdditionals(model);
		}

		/// <summary>
		/// Copies only the optional booking codes, quantities and dates, and can be used on its own
		/// when the core fields must not change.
		/// </summary>
		public void UpdateAdditionals(CashBookItem model) {
			Note = model.Note;
			CounterAccount = model.CounterAccount;
			InventoryNumber = model.InventoryNumber;
			CostCentre_1 = model.CostCentre_1;
			CostCentre_2 = model.CostCentre_2;
			ValueAddedTaxKey = model.ValueAddedTaxKey;
			Quantity_1 = model.Quantity_1;
			Quantity_2 = model.Quantity_2;
			InvoiceNumber = model.InvoiceNumber;
			AdditionalReference = model.AdditionalReference;
			DeliveryDate = model.DeliveryDate;
			Shareholder = model.Shareholder;
		}

		/// <summary>
		/// Deletes this item.
		/// </summary>
		/// <param name="message">A human readable message in case of any error.</param>
		/// <returns>The validation result of the deletion.</returns>
		public CaskBookItemValidationResult Delete(out string message) {
			// Deleting is refused when leaving out this entry would make the running balance
			// negative at any point.
			message = string.Empty;

			decimal balance;
			int serialNumber;
			if (CheckForNegativeBalance(out balance, out serialNumber)) {
				// Example: with an opening balance of 100, deleting a +50 entry that comes before
				// a −120 entry gives 100 − 120 = −20 at that later serial number.
				message = string.Format("Der Eintrag kann nicht gelöscht werden, da dies für die laufende Nummer {0} zu einem negativen laufenden Bestand ({1:c}) führt.", serialNumber, balance);

				return CaskBookItemValidationResult.NeagtivValue;
			}

			Delete();

			return CaskBookItemValidationResult.Ok;
		}

		/// <summary>
		/// Cancels this item.
		/// </summary>
		/// <param name="newItem">Item created by the cancelation.</param>
		/// <param name="message">A human readable message in case of any error.</param>
		/// <returns>The validation result of the cancellation.</returns>
		public CaskBookItemValidationResult Cancel(out CashBookItem newItem, out string message) {
			newItem = null;
			message = string.Empty;

			decimal balance;
			int serialNumber;
			// Cancelling is checked in the same way as deleting, as if the entry were left out.
			if (CheckForNegativeBalance(out balance, out serialNumber)) {
				message = string.Format("Der Eintrag kann nicht storniert werden, da dies für die laufende Nummer {0} zu einem negativen laufenden Bestand ({1:c}) führt.", serialNumber, balance);

				return CaskBookItemValidationResult.NeagtivValue;
			}

			// The new reversing entry is returned but not added to the cash book here; the caller
			// has to store it.
			Cancel(out newItem);

			return CaskBookItemValidationResult.Ok;
		}


		/// <summary>
		/// Validates and corects the <see cref="CounterAccount"/> property.
		/// </summary>
		/// <param name="value">The current value of the <see cref="CounterAccount"/> property.</param>
		/// <param name="validationContext">The context of the validation process.</param>
		/// <returns>The result of the validation process.</returns>
		public static ValidationResult CounterAccountValidation(string value, ValidationContext validationContext) {
			var cashBookItem = validationContext.ObjectInstance as CashBookItem;

			if (cashBookItem != null) {
				// The cash book may not be loaded during model validation; it is then fetched by
				// id in a short-lived context, only to read its account system type.
				if (cashBookItem.CashBook == null) {
					using (DatabaseContext dbContext = new DatabaseContext()) {
						cashBookItem.CashBook = dbContext.CashBooks.Find(cashBookItem.CashBookId);
					}
				}

				// The validator can rewrite the value through ref, and the rewritten value is
				// written back to the entry.
				var result = cashBookItem.CashBook.AccountSystemType.ValidateAccount(ref value, validationContext.DisplayName);

				cashBookItem.CounterAccount = value;

				return result;
			}

			return ValidationResult.Success;
		}

		/// <summary>
		/// Validates and corects the <see cref="CostCentre_1"/> property.
		/// </summary>
		/// <param name="value">The current value of the <see cref="CostCentre_1"/> property.</param>
		/// <param name="validationContext">The context of the validation process.</param>
		/// <returns>The result of the validation process.</returns>
		public static ValidationResult CostCentreValidation_1(string value, ValidationContext validationContext) {
			var cashBookItem = validationContext.ObjectInstance as CashBookItem;

			if (cashBookItem != null) {
				if (cashBookItem.CashBook == null) {
					using (DatabaseContext dbContext = new DatabaseContext()) {
						cashBookItem.CashBook = dbContext.CashBooks.Find(cashBookItem.CashBookId);
					}
				}

				var result = cashBookItem.CashBook.AccountSystemType.ValidateAccountCode(ref value, validationContext.DisplayName);

				cashBookItem.CostCentre_1 = value;

				return result;
			}

			return ValidationResult.Success;
		}

		/// <summary>
		/// Validates and corects the <see cref="CostCentre_2"/> property.
		/// </summary>
		/// <param name="value">The current value of the <see cref="CostCentre_2"/> property.</param>
		/// <param name="validationContext">The context of the validation process.</param>
		/// <returns>The result of the validation process.</returns>
		public static ValidationResult CostCentreValidation_2(string value, ValidationContext validationContext) {
			var cashBookItem = validationContext.ObjectInstance as CashBookItem;

			if (cashBookItem != null) {
				// Cost centre 2 is always checked against zendaniaEinheitscode, whatever account
				// system the cash book uses.
				var result = AccountSystemType.zendaniaEinheitscode.ValidateAccountCode(ref value, validationContext.DisplayName);

				cashBookItem.CostCentre_2 = value;

				return result;
			}

			return ValidationResult.Success;
		}

		/// <summary>
		/// Validates and corects the <see cref="ValueAddedTaxKey"/> property.
		/// </summary>
		/// <param name="value">The current value of the <see cref="ValueAddedTaxKey"/> property.</param>
		/// <param name="validationContext">The context of the validation process.</param>
		/// <returns>The result of the validation process.</returns>
		public static ValidationResult ValueAddedTaxKeyValidation(string value, ValidationContext validationContext) {
			var cashBookItem = validationContext.ObjectInstance as CashBookItem;

			if (cashBookItem != null) {
				// The tax key is always checked against zendaniaEinheitscodePro, whatever account
				// system the cash book uses.
				var result = AccountSystemType.zendaniaEinheitscodePro.ValidateAccountCode(ref value, validationContext.DisplayName);

				cashBookItem.ValueAddedTaxKey = value;

				return result;
			}

			return ValidationResult.Success;
		}

		/// <summary>
		/// Validates and corects the <see cref="InventoryNumber"/> property.
		/// </summary>
		/// <param name="value">The current value of the <see cref="InventoryNumber"/> property.</param>
		/// <param name="validationContext">The context of the validation process.</param>
		/// <returns>The result of the validation process.</returns>
		public static ValidationResult InventoryNumberValidation(string value, ValidationContext validationContext) {
			var cashBookItem = validationContext.ObjectInstance as CashBookItem;

			if (cashBookItem != null) {
				var result = AccountSystemType.zendaniaEinheitscode.ValidateAccountCode(ref value, validationContext.DisplayName);

				cashBookItem.InventoryNumber = value;

				return result;
			}

			return ValidationResult.Success;
		}


		/// <summary>
		/// Checks wether the running balance of the cash book becomes negative without this item.
		/// </summary>
		private bool CheckForNegativeBalance(out decimal balance, out int serialNumber) {
			// Goes through all other entries in booking date order, then serial number order, and
			// adds up the running balance. It stops at the first entry that makes the balance
			// negative, unless that entry is cancelled.
			int lastSerialNumber = 0;
			decimal value = CashBook.OpeningBalance;

			decimal sum = CashBook.CashBookItems.Where(cbi => cbi.Id != Id).OrderBy(cbi => cbi.BookingDate).ThenBy(cbi => cbi.SerialNumber).TakeWhile(cbi => {
				lastSerialNumber = cbi.SerialNumber;

				// Cancelled entries never stop the walk, because their reversal comes later in the
				// sequence.
				return (value += cbi.Value) >= 0 || cbi.IsCanceled;
			}).Sum(cbi => cbi.Value) + CashBook.OpeningBalance;

			// This is the serial number of the last entry checked, which is the one that went
			// negative when the check fails.
			serialNumber = lastSerialNumber;

			// Example: an opening balance of 100 with entries +20 and −150 stops at −150, giving a
			// value of −30 and a sum of 120, so the balance is −30.
			return (balance = Math.Min(value, sum)) < 0;
		}

		private void Delete() {
			var id = Id;
			var cashBook = CashBook;
			var cashBookId = CashBookId;
			var serialNumber = SerialNumber;
			var bookingDate = BookingDate;
			var releatedItemId = ReleatedCashBookItemId;
			var voucher = Voucher;
			var voucherId = VoucherId;

			// Resets every field to a new item's defaults, then restores identity, position, date,
			// relation and voucher, so the deleted row keeps its place in the sequence.
			new CashBookItem().CopyTo(this);

			Id = id;
			CashBook = cashBook;
			CashBookId = cashBookId;
			SerialNumber = serialNumber;
			BookingDate = bookingDate;
			ReleatedCashBookItemId = releatedItemId;
			Voucher = voucher;
			VoucherId = voucherId;
			// The reference is cleared so the deleted entry no longer holds a document reference.
			Reference = null;

			IsDeleted = true;
			// The description is replaced with a deletion note that contains the local date and
			// time.
			Description = string.Format("Der Eintrag wurde am {0:dd.MM.yyyy' um 'HH:mm:ss} gelöscht.", DateTime.Now);
		}

		private void Cancel(out CashBookItem newItem) {
			// The reversal takes the next serial number of the same cash book.
			newItem = new CashBookItem(CashBook);

			var id = newItem.Id;
			var serialNumber = newItem.SerialNumber;

			// CopyTo overwrites the new item's id and serial number, so both are saved beforehand
			// and restored afterwards.
			this.CopyTo(newItem);

			newItem.Id = id;
			newItem.SerialNumber = serialNumber;

			// The negated amount cancels out this entry in the running balance; the reversal is
			// fixed straight away and marked as not transferred.
			newItem.Value = Value * -1;
			newItem.CanceledId = Id;
			newItem.IsFixed = true;
			newItem.IsTransferred = false;

			// Linking both ways makes this entry count as cancelled, so it can no longer be edited
			// or cancelled again.
			CanceledById = newItem.Id;
		}
	}
}

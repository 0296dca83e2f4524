using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities {
	/// <summary>
	/// A stored set of description and booking codes per company that can be picked when entering a
	/// cash book entry.
	/// </summary>
	public class CashBookDescriptionProposal {
		/// <summary>
		/// Mandatory primary key of the entry.
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		[Display(Name = "Id")]
		public Guid Id { get; set; }

		/// <summary>
		/// Ties the proposal to a company; proposals are kept per company.
		/// </summary>
		[Required]
		public Guid CompanyId { get; set; }

		/// <summary>
		/// Description that is offered for selection when describing a cash modification.
		/// </summary>
		[Required]
		[DataType(DataType.MultilineText)]
		[Display(Name = "Beschreibung")]
		public string Description { get; set; }

		/// <summary>
		/// Account that is to be offered for selection when describing a cash modification.
		/// </summary>
		[Display(Name = "Gegenkonto")]
		public string CounterAccount { get; set; }

		/// <summary>
		/// Inventory number that is to be offered for selection
		/// when entering this description when describing a cash modification. Only used with account system 'zendania'.
		/// </summary>
		[Display(Name = "Inventarnummer")]
		public string InventoryNumber { get; set; }

		/// <summary>
		/// Cost centre 1 code that is to be offered for selection when describing a cash modification.
		/// </summary>
		[Display(Name = "Kostenstelle 1")]
		public string CostCentre_1 { get; set; }

		/// <summary>
		/// Cost centre 2 code that is to be offered for selection when describing a cash modification. Only used with account system 'zendania'
		/// </summary>
		[Display(Name = "Kostenstelle 2")]
		public string CostCentre_2 { get; set; }

		/// <summary>
		/// VAT code that is to be offered for selection when describing a cash modification. Only used with account system 'zendania'
		/// </summary>
		[Display(Name = "Umsatzsteuer")]
		public string ValueAddedTaxKey { get; set; }

		/// <summary>
		/// A parameterless constructor for serialization purposes.
		/// </summary>
		public CashBookDescriptionProposal() { }

		/// <summary>
		/// The parameter order (tax key before the cost centres) differs from the property order,
		/// so callers have to match arguments by position carefully.
		/// </summary>
		public CashBookDescriptionProposal(Guid companyId, string description, string counterAccount, string inventoryNumber, string valueAddedTaxKey, string costCentre_1, string costCentre_2) {
			CompanyId = companyId;
			Description = description;
			CounterAccount = counterAccount;
			InventoryNumber = inventoryNumber;
			ValueAddedTaxKey = valueAddedTaxKey;
			CostCentre_1 = costCentre_1;
			CostCentre_2 = costCentre_2;
		}		
	}
}

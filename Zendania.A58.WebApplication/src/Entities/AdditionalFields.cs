/*
 * Holds a set of on/off switches for extra input fields, stored as a complex type whose columns
 * live in the owning entity's table. IsAnyEnabled combines all flags so callers can test whether
 * any extra field is active. DisableForTransferAmount switches off every flag except Note and
 * CounterAccount.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    [ComplexType()]
    public class AdditionalFields
    {

        public AdditionalFields()
        {

        }

        public bool IsAnyEnabled
        {
            get
            {
                // True as soon as one of the twelve flags is set. A new instance, with every flag
                // false, yields false.
                return Note || InventoryNumber || CounterAccount || CostCentre_1 || CostCentre_2 || ValueAddedTaxKey || Quantity_1 || Quantity_2 || InvoiceNumber || AdditionalReference || DeliveryDate || Shareholder;
            }
        }

        [Display(Name = "Notiz")]
        public bool Note { get; set; }
        [Display(Name = "Inventarnummer")]
        public bool InventoryNumber { get; set; }
        [Display(Name = "Gegenkonto")]
        public bool CounterAccount { get; set; }
        [Display(Name = "Kostenstelle 1")]
        public bool CostCentre_1 { get; set; }
        [Display(Name = "Kostenstelle 2")]
        public bool CostCentre_2 { get; set; }
        [Display(Name = "Umsatzsteuer")]
        public bool ValueAddedTaxKey { get; set; }
        [Display(Name = "Menge 1")]
        public bool Quantity_1 { get; set; }
        [Display(Name = "Menge 2")]
        public bool Quantity_2 { get; set; }
        [Display(Name = "Rechnungsnummer")]
        public bool InvoiceNumber { get; set; }
        [Display(Name = "Zusätzliche Belegnummer")]
        public bool AdditionalReference { get; set; }
        [Display(Name = "Lieferdatum")]
        public bool DeliveryDate { get; set; }
        [Display(Name = "Gesellschafter")]
        public bool Shareholder { get; set; }

        /// <summary>
        /// Note and CounterAccount are left as they were. Afterwards, IsAnyEnabled reports only
        /// whether one of those two was already on.
        /// </summary>
        public void DisableForTransferAmount()
        {
            InventoryNumber = false;
            CostCentre_1 = false;
            CostCentre_2 = false;
            ValueAddedTaxKey = false;
            Quantity_1 = false;
            Quantity_2 = false;
            InvoiceNumber = false;
            AdditionalReference = false;
            DeliveryDate = false;
            Shareholder = false;
        }

    }

}

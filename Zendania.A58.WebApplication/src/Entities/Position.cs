/*
 * Models one invoice line with its article, quantity and discount, and derives net, gross and tax
 * totals from them. The totals are computed again on every read. The net total is negated when the
 * line's loaded invoice has a type other than InvoiceType.Invoice. IsValid runs the
 * DataAnnotations validator, which calls the two static custom validators. TypeValidation also
 * clears the fields that do not belong to the position type, so validating changes the object.
 */
using Zendania.A58.WebApplication.Entities;
using Newtonsoft.Json;
using PervasiveEntities.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.Web.Mvc;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Holds a tax rate, the base amount it applies to, and the resulting value; inside Position,
    /// the name TaxTotal refers to the decimal property instead.
    /// </summary>
    public class TaxTotal
    {
        public decimal Rate { get; set; }

        public decimal Basis { get; set; }

        public decimal Value { get; set; }
    }

    /// <summary>
    /// Represents a position on an invoice.
    /// </summary>
    [Description("Position")]
    public class Position
    {
        /// <summary>
        /// DatabaseGeneratedOption.None means the key comes from the Guid.NewGuid initializer,
        /// which gives each new instance a fresh value.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        [ChangeTrackSearchKey(ChangeTrackSearchKey.B)]
        public Guid Id { get; set; } = Guid.NewGuid();

        [Required]
        [Display(Name = "Rechnung")]
        [ChangeTrackSearchKey(ChangeTrackSearchKey.A)]
        public Guid InvoiceId { get; set; }

        [Display(Name = "Reihenfolge")]
        public int VisibleIndex { get; set; }

        [Display(Name = "Positionstyp")]
        [CustomValidation(typeof(Position), "TypeValidation")]
        public PositionType PositionType { get; set; }

        [Display(Name = "Freitext")]
        public string Description { get; set; }

        [Display(Name = "Menge")]
        public decimal Quantity { get; set; }

        [Display(Name = "Rabatt")]
        [CustomValidation(typeof(Position), "DiscountValidation")]
        public decimal Discount { get; set; }

        /// <summary>
        /// This is the backing storage for Article; its default Id of Guid.Empty is what
        /// TypeValidation treats as no article selected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArticleComplex ArticleComplex { get; set; } = new ArticleComplex
        {
            Id = Guid.Empty
        };

        [NotMapped]
        [Display(Name = "Artikel")]
        public Article Article
        {
            get { return (Article)this.ArticleComplex; }
            set { this.ArticleComplex = (ArticleComplex)value; }
        }

        [JsonIgnore()]
        [ForeignKey("InvoiceId")]
        [Display(Name = "Rechnung")]
        public virtual Invoice Invoice { get; set; }

        /// <summary>
        /// Returns the net total.
        /// </summary>
        private decimal GetNetTotal(int decimals = 2)
        {
            // Example: price 10, quantity 3 and discount 5 give 25; without an article the result
            // is 0.
            var result = Math.Round(this.Article != null ? (this.Article.Price * this.Quantity) - this.Discount : decimal.Zero, decimals);
            // A line with no loaded Invoice counts as a normal invoice; any other invoice type
            // turns 25 into -25.
            result *= (this.Invoice == null || this.Invoice.InvoiceType == InvoiceType.Invoice) ? 1 : -1;
            return result;
        }

        /// <summary>
        /// Returns the gross total.
        /// </summary>
        private decimal GetGrossTotal(int decimals = 2)
        {
            decimal result = default(decimal);

            if (this.Article != null)
            {
                // The net part is always taken at two decimals, whatever decimals is passed, and
                // its sign carries into the tax and the gross total.
                var netTotal = this.GetNetTotal();
                // Example: net 25 at rate 19 gives tax 4.75 and gross 29.75, while a negated net
                // of -25 gives -29.75.
                var tax = netTotal * this.Article.TaxRate / 100;
                result = netTotal + tax;
            }

            return Math.Round(result, decimals);
        }

        [Display(Name = "Summe (Netto)")]
        public decimal NetTotal => this.GetNetTotal();

        [Display(Name = "Summe (Brutto)")]
        public decimal GrossTotal => this.GetGrossTotal();

        /// <summary>
        /// This is the difference of the two rounded totals, 4.75 in the example above.
        /// </summary>
        [Display(Name = "Summe (Steuer)")]
        public decimal TaxTotal => this.GrossTotal - this.NetTotal;

        /// <summary>
        /// Copies all properties of a position except Id and InvoiceId. The result is written to the current position instance.
        /// </summary>
        public void Update(Position position)
        {
            // The argument is the source and this instance the target.
            position.CopyTo(this, nameof(Id), nameof(InvoiceId));
        }

        /// <summary>
        /// Performs validations.
        /// </summary>
        public bool IsValid(out List<ValidationResult> validationResults)
        {
            validationResults = new List<ValidationResult>();
            // validateAllProperties set to true makes the validator run the property-level
            // CustomValidation attributes as well, not only Required.
            return Validator.TryValidateObject(this, new ValidationContext(this), validationResults, validateAllProperties: true);
        }

        public static ValidationResult TypeValidation(PositionType positionType, ValidationContext validationContext)
        {
            // The passed value is not used; every check reads the position from the validation
            // context.
            if (validationContext.ObjectInstance is Position position)
            {
                if (position.PositionType == PositionType.Article)
                {
                    if (position.Article == null || position.Article.Id == Guid.Empty)
                    {
                        return new ValidationResult("Ein Artikel muss ausgewählt werden.", new string[] { validationContext.MemberName });
                    }
                }

                if (position.PositionType == PositionType.Text && string.IsNullOrEmpty(position.Description))
                {
                    return new ValidationResult("Eine Beschreibung muss angegeben werden.", new string[] { validationContext.MemberName });
                }

                // This is reached only after the checks pass; an article line drops its free text,
                // and a text line drops its article, quantity and discount.
                if (position.PositionType == PositionType.Article)
                {
                    position.Description = null;
                }
                else if (position.PositionType == PositionType.Text)
                {
                    position.Article = null;
                    position.Quantity = decimal.Zero;
                    position.Discount = decimal.Zero;
                }
            }

            return ValidationResult.Success;
        }

        public static ValidationResult DiscountValidation(decimal discount, ValidationContext validationContext)
        {
            if (validationContext.ObjectInstance is Position position)
            {
                // Magnitudes are compared, so the signs of quantity and discount do not matter;
                // example: price 10, quantity 2 and discount 25 fail because 25 is greater than
                // 20.
                if (position.PositionType == PositionType.Article && position.Article != null && Math.Abs(position.Discount) > Math.Abs(position.Article.Price * position.Quantity))
                {
                    return new ValidationResult("Der Rabatt darf nicht größer als der Nettobetrag (Preis * Menge) sein.");
                }
            }

            return ValidationResult.Success;
        }
    }
}

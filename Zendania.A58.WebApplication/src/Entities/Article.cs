using Zendania.A55.ERechnung.Unece.Codes;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Represents an article, that can be inserted an invoice.
    /// </summary>
    public class Article : IArticle
    {
        /// <summary>
        /// Primary key
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        public Guid Id { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Gets or sets Betrieb-Id
        /// </summary>
        [Required]
        [Display(Name = "Betrieb")]
        [Index("CompanyId_ArticleNumber_Index", IsUnique = true, Order = 1)]
        public Guid CompanyId { get; set; }

        /// <summary>
        /// Gets or sets the number of the article.
        /// </summary>
        /// <value>
        /// The number of the article.
        /// </value>
        [Required]
        [Display(Name = "Nummer")]
        [StringLength(60)]
        [CustomValidation(typeof(Article), nameof(ArticleNumberValidation))]
        [Index("CompanyId_ArticleNumber_Index", IsUnique = true, Order = 2)]
        public string ArticleNumber { get; set; }

        /// <summary>
        /// Gets or sets the label of the article.
        /// </summary>
        /// <value>
        /// The label of the article.
        /// </value>
        [Required]
        [Display(Name = "Bezeichnung")]
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the optional description of the article.
        /// </summary>
        /// <value>
        /// The description of the article.
        /// </value>
        [Display(Name = "Beschreibung")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the unit of measure.
        /// </summary>
        /// <value>
        /// The unit of measure.
        /// </value>
        [Display(Name = "Mengeneinheit")]
        public UnitOfMeasure UnitOfMeasure { get; set; }

        /// <summary>
        /// Gets the unit of measure code as it is defined in Unece Recommendation 20.
        /// </summary>
        /// <value>
        /// The unit of measure code.
        /// </value>
        [Display(Name = "Mengeneinheit")]
        public string UnitOfMeasureCode => UnitOfMeasure.GetUnitCode();

        /// <summary>
        /// Gets the unit of measure abbreviation as it is defined in Unece Recommendation 20.
        /// </summary>
        /// <value>
        /// The unit of measure abbreviation.
        /// </value>
        [Display(Name = "Mengeneinheit")]
        public string UnitOfMeasureAbbreviation => UnitOfMeasure.GetUnitAbbreviation();

        /// <summary>
        /// Gets or sets the price of the article.
        /// </summary>
        /// <value>
        /// The price of the article.
        /// </value>
        [Display(Name = "Einzelpreis")]
        [Range(0, double.MaxValue)]
        public decimal Price { get; set; }

        /// <summary>
        /// Gets or sets the tax rate of the article.
        /// </summary>
        /// <value>
        /// The tax rate of the article.
        /// </value>
        [Display(Name = "Steuersatz")]
        [Range(0, double.MaxValue)]
        public decimal TaxRate { get; set; } = 19;

        /// <summary>
        /// Gets or sets the revenue accounts.
        /// </summary>
        /// <value>
        /// The revenue accounts.
        /// </value>
        [Display(Name = "Erlöskonto")]
        [CustomValidation(typeof(Article), nameof(RevenueAccountValidation))]
        public string RevenueAccount { get; set; }

        /// <summary>
        /// Gets or sets the cost centre code.
        /// </summary>
        /// <value>
        /// The cost centre code.
        /// </value>
        [Display(Name = "Kostenstelle")]
        [CustomValidation(typeof(Article), nameof(CostCentreValidation))]
        public string CostCentre { get; set; }

        /// <summary>
        /// Represents the foreign key (<see cref="CompanyId" />) of <see cref="CompanyId"/>
        /// </summary>
        [ForeignKey(nameof(CompanyId))]
        [Display(Name = "Betrieb")]
        public virtual Company Company { get; set; }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Article"/> class.
        /// </summary>
        public Article()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Article"/> class.
        /// </summary>
        /// <param name="companyId">The company id.</param>
        public Article(Guid companyId) : this()
        {
            // Only the company is set here. Id comes from the property initialiser and TaxRate
            // starts at 19.
            CompanyId = companyId;
        }

        /// <summary>
        /// Update the properties of the current instance with the values of another instance
        /// </summary>
        /// <param name="article">A Article instance</param>
        public void Update(Article article)
        {
            // Copies every field from the other article except CompanyId and Company. This stops
            // an update from moving an article to another company.
            article.CopyTo(this, nameof(CompanyId), nameof(Company));
        }

        #endregion

        /// <summary>
        /// Article number validation.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="validationContext">The validation context.</param>
        /// <returns>An instance of <see cref="ValidationResult"/></returns>
        public static ValidationResult ArticleNumberValidation(string value, ValidationContext validationContext)
        {
            // An empty string fails here as well as null, with the same message as a required
            // field.
            if (string.IsNullOrEmpty(value))
            {
                return new ValidationResult($"Das Feld \"{validationContext.DisplayName}\" ist erforderlich.");
            }

            if (validationContext.ObjectInstance is Article article)
            {
                // A separate context is opened so the duplicate check always reads from the
                // database, not from entities tracked in the caller's context.
                using (var context = new DatabaseContext(false))
                {
                    // The article's own row is excluded by Id, so re-saving an existing article
                    // does not report a conflict with itself. The comparison ignores case, so
                    // "A-1" and "a-1" count as the same number within one company.
                    if (context.Articles.Any(a => a.CompanyId == article.CompanyId && a.Id != article.Id && a.ArticleNumber.Equals(article.ArticleNumber, StringComparison.OrdinalIgnoreCase)))
                    {
                        return new ValidationResult($"Die Artikelnummer \"{article.ArticleNumber}\" ist bereits vergeben.");
                    }
                }
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Revenue account validation.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="validationContext">The validation context.</param>
        /// <returns>An instance of <see cref="ValidationResult"/></returns>
        public static ValidationResult RevenueAccountValidation(string value, ValidationContext validationContext)
        {
            // An empty value is accepted, because the revenue account is optional.
            if (validationContext.ObjectInstance is Article article && !string.IsNullOrEmpty(value))
            {
                try
                {
                    if (article.Company == null)
                    {
                        using (var context = new DatabaseContext(false))
                        {
                            // The company is loaded because its AccountSystemType decides which
                            // account formats are valid.
                            article.Company = context.Companies.Find(article.CompanyId);
                        }
                    }

                    // ValidateAccount receives the value by ref and may rewrite it.
                    var result = article.Company.AccountSystemType.ValidateAccount(ref value, validationContext.DisplayName);

                    // The rewritten value is stored on the article, so validation can change the
                    // saved RevenueAccount.
                    article.RevenueAccount = value;

                    return result;
                }
                finally
                {
                    // Company is always cleared afterwards, whether or not it was loaded here.
                    // This stops an entity from a disposed context from being attached when the
                    // article is saved. A company the caller set beforehand is cleared too.
                    article.Company = null;
                }
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// cost centre validation
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="validationContext">The validation context.</param>
        /// <returns>An instance of <see cref="ValidationResult"/></returns>
        public static ValidationResult CostCentreValidation(string value, ValidationContext validationContext)
        {
            // An empty value is accepted, because the cost centre is optional.
            if (validationContext.ObjectInstance is Article article && !string.IsNullOrEmpty(value))
            {
                try
                {
                    if (article.Company == null)
                    {
                        using (var context = new DatabaseContext(false))
                        {
                            article.Company = context.Companies.Find(article.CompanyId);
                        }
                    }

                    // Cost centres are checked with ValidateAccountCode, not ValidateAccount. The
                    // value is passed by ref and may be rewritten.
                    var result = article.Company.AccountSystemType.ValidateAccountCode(ref value, validationContext.DisplayName);

                    // The rewritten cost centre is stored on the article.
                    article.CostCentre = value;

                    return result;
                }
                finally
                {
                    // Company is cleared for the same reason as in the revenue account check.
                    article.Company = null;
                }
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A new Article always gets a non-empty Id, so "Empty" only appears when Id has been
            // set to Guid.Empty explicitly.
            return Id == Guid.Empty ? "Empty" : $"{Label} ({ArticleNumber})";
        }
    }

    /// <summary>
    /// Represents the complex of a article
    /// </summary>
    [ComplexType]
    public class ArticleComplex : IArticle
    {
        /// <summary>
        /// Gets or sets the id of the article.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the number of the article.
        /// </summary>
        /// <value>
        /// The number of the article.
        /// </value>
        public string ArticleNumber { get; set; }

        /// <summary>
        /// Gets or sets the label of the article.
        /// </summary>
        /// <value>
        /// The label of the article.
        /// </value>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the optional description of the article.
        /// </summary>
        /// <value>
        /// The description of the article.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the unit of measure.
        /// </summary>
        /// <value>
        /// The unit of measure.
        /// </value>
        public UnitOfMeasure UnitOfMeasure { get; set; }

        /// <summary>
        /// Gets or sets the price of the article.
        /// </summary>
        /// <value>
        /// The price of the article.
        /// </value>
        public decimal Price { get; set; }

        /// <summary>
        /// Gets or sets the tax rate of the article.
        /// </summary>
        /// <value>
        /// The tax rate of the article.
        /// </value>
        public decimal TaxRate { get; set; }

        /// <summary>
        /// Gets or sets the revenue accounts.
        /// </summary>
        /// <value>
        /// The revenue accounts.
        /// </value>
        public string RevenueAccount { get; set; }

        /// <summary>
        /// Gets or sets the cost centre code.
        /// </summary>
        /// <value>
        /// The cost centre code.
        /// </value>
        public string CostCentre { get; set; }

        /// <summary>
        /// Performs an implicit conversion from <see cref="Article"/> to <see cref="ArticleComplex"/>.
        /// </summary>
        /// <param name="v">The <see cref="Article"/> instance.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator ArticleComplex(Article v)
        {
            // The target is typed as IArticle so that CopyTo copies only the interface members,
            // leaving out Company and CompanyId.
            IArticle simpleData = new ArticleComplex();

            // A null Article gives an empty ArticleComplex rather than null.
            if (v != null)
            {
                ((IArticle)v).CopyTo(simpleData);
            }

            return simpleData as ArticleComplex;
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="ArticleComplex"/> to <see cref="Article"/>.
        /// </summary>
        /// <param name="v">The <see cref="ArticleComplex"/> instance.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator Article(ArticleComplex v)
        {
            // A new Article gets a fresh Id from the initialiser and a TaxRate of 19. The copy
            // then overwrites the interface members.
            IArticle simpleData = new Article();

            // A null ArticleComplex gives a new, empty Article with a fresh Id, not null.
            if (v != null)
            {
                ((IArticle)v).CopyTo(simpleData);
            }

            return simpleData as Article;
        }
    }
}

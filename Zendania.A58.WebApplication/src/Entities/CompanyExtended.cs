/*
 * Builds a company object that is not stored as its own entity, filled from a consultant–company
 * link, and checks its internal id against the company ids that the database reports as valid. The
 * constructors copy the linked company's properties and take over its organization, consultant and
 * internal id. The validation method depends on that state: it reads the organization and
 * consultant ids to query the valid company ids.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;

#endregion Usings

namespace Zendania.A58.WebApplication.Entities
{
    [MetadataType(typeof(CompanyExtendedMetadata))]
    [NotMapped]
    public class CompanyExtended : Company
    {
        public Organization Organization { set; get; }
        public Consultant Consultant { set; get; }

        public int InternalId { set; get; }

        public CompanyExtended()
        { }

        public CompanyExtended(Consultants_Companies consultantCompany) : this(consultantCompany, false)
        { }

        public CompanyExtended(Consultants_Companies consultantCompany, bool excludeTransactionData)
        {
            // With excludeTransactionData set, the cash book, document and folder collections are
            // left out of the copy; otherwise nothing is excluded.
            string[] excludeProperties = excludeTransactionData ?
                new string[] {
                    nameof(Company.CashBooks),
                    nameof(Company.Documents),
                    nameof(Company.Folders),
                } : new string[] { };

            consultantCompany.Company.CopyTo(this,
                excludeProperties);

            Organization = consultantCompany.Organization;
            Consultant = consultantCompany.Consultant;

            InternalId = consultantCompany.InternalId;
        }

        //-------------------------------------------------------------------------
        public static ValidationResult InternalIdValidation(int value, ValidationContext validationContext)
        {
            // Objects of any other type pass without a check.
            if (validationContext.ObjectInstance is CompanyExtended instance)
            {
                using (PervasiveEntities.DatabaseContext databaseContext = new PervasiveEntities.DatabaseContext())
                {
                    // Organization and Consultant are read without null checks, so both must be
                    // set before validation runs.
                    int organizationInternalId = instance.Organization.InternalId;
                    int consultantInternalId = instance.Consultant.InternalId;

                    if (databaseContext.GetValidCompanyIds(
                        organizationInternalId,
                        consultantInternalId,
                        "C284",
                        out int[] validCompanyIds))
                    {
                        // An empty id list accepts any id. If the lookup fails, control falls
                        // through to the error. With valid ids {3, 7}, an InternalId of 5 fails.
                        if (validCompanyIds.Length == 0 || validCompanyIds.Contains(instance.InternalId))
                            return ValidationResult.Success;
                    }
                }

                return new ValidationResult($"{validationContext.DisplayName} ungültig oder nicht lizenziert.");
            }

            return ValidationResult.Success;
        }

        //-------------------------------------------------------------------------
        public override string ToString()
        {
            // The id is zero-padded to five digits, so Label "Nord" with InternalId 42 gives "Nord
            // (00042)".
            return $"{Label} ({InternalId:D5})";
        }
    }
}

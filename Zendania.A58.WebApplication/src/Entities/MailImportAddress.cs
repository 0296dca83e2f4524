/*
 * Stores e-mail addresses used for import, each assigned to one company. The address has a unique
 * index, and the Id is created in the constructor rather than by the database. AddOrUpdate
 * registers an address for a company. It returns true when the address is empty, already belongs
 * to that company or was newly saved. It returns false when another company holds the address or
 * an exception occurs.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Zendania.A58.WebApplication.Entities
{
    public class MailImportAddress
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        public Guid CompanyId { get; set; }

        [Index(IsUnique = true), StringLength(256)]
        public string MailAddress { get; set; }

        public MailImportAddress()
        {
            // Each instance gets a fresh Guid here because the key is marked as not generated by
            // the database.
            Id = Guid.NewGuid();
        }
        public MailImportAddress(Guid companyId, string mailAddress)
            : this()
        {
            CompanyId = companyId;
            MailAddress = mailAddress;
        }

        [ChangeTracking(false)]
        public static bool AddOrUpdate(Guid companyId, string mailAddress)
        {
            // A null or empty address counts as nothing to register, so the method returns true
            // without touching the database.
            if (!string.IsNullOrEmpty(mailAddress))
            {
                try
                {
                    using (DatabaseContext context = new DatabaseContext(false))
                    {
                        MailImportAddress mailImportAddress = context.MailImportAddresses.FirstOrDefault(mia => mia.MailAddress.Equals(mailAddress, StringComparison.OrdinalIgnoreCase));
                        if (mailImportAddress != null)
                        {
                            if (mailImportAddress.CompanyId == companyId)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        context.MailImportAddresses.Add(new MailImportAddress(companyId, mailAddress));
                        context.SaveChanges(false);
                    }
                }
                catch
                {
                    // Any exception during the lookup or the save, such as a violation of the
                    // unique address index, ends in false.
                    return false;
                }
            }
            return true;
        }
    }
}

/*
 * Read-only description of a call's origin: client id, machine and users, platform, domain SID,
 * license key, product and version, and the current consultant, company and financial-year range.
 */
using System;

namespace Zendania.A58.WebService.Helper
{
    public interface IMetadata
    {
        Guid ServiceClientId { get; }

        string MachineName { get; }

        string SystemUserName { get; }

        string ApplicationUserName { get; }

        string Platform { get; }

        string Browser { get; }

        string AccountDomainSid { get; }

        int LicenseKey { get; }

        string Product { get; }

        string ProductVersion { get; }

        int ApplicationUserId { get; }

        int ConsultantId { get; }

        int CompanyId { get; }

        DateTime? FinancialYearBeginning { get; }

        DateTime? FinancialYearEnd { get; }
    }
}

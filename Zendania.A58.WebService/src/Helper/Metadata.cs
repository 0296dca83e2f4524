/*
 * Builds a snapshot that describes the caller of a service request. The private constructor reads
 * the machine, OS user, platform and domain SID from the environment. The static Get then adds the
 * values passed in, the license key and, when a session exists, product, user, company and
 * financial-year details. Explicit arguments win over session values, and a failure during these
 * lookups keeps whatever was set before it.
 */
using System;
using System.Security.Principal;

namespace Zendania.A58.WebService.Helper
{
    internal class Metadata : IMetadata
    {
        public Guid ServiceClientId { get; private set; }

        public string MachineName { get; private set; }= string.Empty;

        public string SystemUserName { get; private set; }= string.Empty;

        public string ApplicationUserName { get; private set; }= string.Empty;

        public string Platform { get; private set; }= string.Empty;

        public string Browser { get; private set; }= string.Empty;

        public string AccountDomainSid { get; private set; }= string.Empty;

        public int LicenseKey { get; private set; }

        public string Product { get; private set; }= string.Empty;

        public string ProductVersion { get; private set; }= string.Empty;

        public int ApplicationUserId { get; private set; }

        public int ConsultantId { get; private set; }

        public int CompanyId { get; private set; }

        private DateTime? _FinancialYearBeginning { get; set; }

        public DateTime? FinancialYearBeginning { 
            // Both getter and setter drop the time of day, so a value stored as 14:30 on some day
            // reads back as midnight of that day; null passes through unchanged.
            get => _FinancialYearBeginning.HasValue? _FinancialYearBeginning.Value.Date : _FinancialYearBeginning;
            private set => _FinancialYearBeginning = value.HasValue ? value.Value.Date : value; }

        private DateTime? _FinancialYearEnd { get; set; }

        public DateTime? FinancialYearEnd {
            get => _FinancialYearEnd.HasValue ? _FinancialYearEnd.Value.Date : _FinancialYearEnd;
            private set => _FinancialYearEnd = value.HasValue ? value.Value.Date : value; }

        /// <summary>
        /// Private, so instances come only from Get; it fills only the fields taken from the
        /// process environment.
        /// </summary>
        private Metadata()
        {
            MachineName = Environment.MachineName;
            SystemUserName = Environment.UserName;
            Platform = Environment.OSVersion.ToString();
            // Any link of the identity chain may be null, leaving the SID null rather than empty;
            // so does a runtime without Windows identities (Mono).
            try
            {
                AccountDomainSid = WindowsIdentity.GetCurrent()?.User?.AccountDomainSid?.Value;
            }
            catch (NotImplementedException)
            {
                AccountDomainSid = null;
            }
        }

        /// <summary>
        /// The initializer values stand as the result when no session exists or a later lookup
        /// fails.
        /// </summary>
        public static Metadata Get(Guid serviceClientId, int? applicationUserId, string applicationUserName, string browser)
        {
            var metadata = new Metadata
            {
                ServiceClientId = serviceClientId,
                ApplicationUserId = applicationUserId ?? 0,
                ApplicationUserName = applicationUserName,
                Browser = browser
            };

            // The catch swallows every exception, so a failed license read also skips the session
            // block.
            try
            {
                using (var lizenzModel = new Zendania.A04.Softwareschutz.LizenzModel())
                {
                    metadata.LicenseKey = lizenzModel.GetSteckerNr();
                }

                var sessionInfo = Zendania.A03.Framework.Info.SessionInfo.SafeInstance;

                if (sessionInfo != null)
                {
                    metadata.Product = sessionInfo.ProduktInfo?.Nummer;
                    // If ProduktInfo is null, Product and ProductVersion become null and replace
                    // their empty-string defaults.
                    metadata.ProductVersion = sessionInfo.ProduktInfo?.ZendaniaVersion.ToString();
                    // With applicationUserId null and a session user whose id is 17, the result is
                    // 17; with neither, 0. An explicit name is kept unless it is null or empty.
                    metadata.ApplicationUserId = applicationUserId ?? sessionInfo.AngemeldeterBenutzer?.MitarbeiterID ?? 0;
                    metadata.ApplicationUserName = string.IsNullOrEmpty(applicationUserName) ? sessionInfo.AngemeldeterBenutzer?.Kurzname : applicationUserName;
                    metadata.ConsultantId = sessionInfo.AktuellesUnternehmen?.BeraterNr ?? 0;
                    metadata.CompanyId = sessionInfo.AktuellesUnternehmen?.BetriebsNr ?? 0;
                    // These go through the private setters, which strip any time of day.
                    metadata.FinancialYearBeginning = sessionInfo.AktuelleBuchhaltung?.WirtschaftsjahresBeginn;
                    metadata.FinancialYearEnd = sessionInfo.AktuelleBuchhaltung?.WirtschaftsjahresEnde;
                }
            }
            catch
            {

            }

            return metadata;
        }
    }
}

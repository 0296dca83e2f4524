using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Informationen für die letzte Synchronisierung, also der Zeitstempel
    /// </summary>
    public class SynchronizationInformation
    {
        /// <summary>
        /// die Daten-Zone, für die die Informationen gelten
        /// </summary>
        [Key, Column(Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name = "Datenordner")]
        public Guid DataFolderId { get; set; }
        /// <summary>
        /// der zu synchronisierende Bereich, bspw. Firmendaten oder Personen
        /// <see cref="SynchronizationInformationArea"/>
        /// </summary>
        [Key, Column(Order = 2)]
        [Display(Name = "Bereich")]
        public SynchronizationInformationArea Area { get; set; }
        /// <summary>
        /// der Berater, für den die Informationen gelten
        /// </summary>
        [Key, Column(Order = 3)]
        [Display(Name = "Berater")]
        public Guid ConsultantId { get; set; }
        /// <summary>
        /// der Betrieb, für den die Informationen gelten (F12.1)
        /// </summary>
        [Key, Column(Order = 4)]
        [Display(Name = "Betrieb")]
        public Guid CompanyId { get; set; }
        /// <summary>
        /// der letzte Download von den Server auf den Client
        /// </summary>
        [Column(TypeName = "datetime2")]
        [Display(Name = "Letzer Datenaustausch (Server2Client)")]
        public DateTime? LastDownloadOn { get; set; }
        /// <summary>
        /// zur Kontrolle der User, die synchronisiert, mit welchem Computer
        /// </summary>
        public string MachineName { get; set; }
        /// <summary>
        /// zur Kontrolle der User, die synchronisiert, wer es ist
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// All four key parts default to Guid.Empty and Area defaults to None, so an unfilled
        /// instance still has a complete composite key.
        /// </summary>
        public SynchronizationInformation()
        {
            DataFolderId = Guid.Empty;
            Area = SynchronizationInformationArea.None;
            ConsultantId = Guid.Empty;
            CompanyId = Guid.Empty;
            LastDownloadOn = null;
            MachineName = null;
            UserName = null;
        }
        /// <summary>
        /// Konstruktor für Firmendaten (Deprecated)
        /// </summary>
        public SynchronizationInformation(Guid dataFolderId, SynchronizationInformationArea area, DateTime lastDownloadOn, string machineName, string userName) : this(dataFolderId, area, null, null, lastDownloadOn, machineName, userName) { }
        /// <summary>
        /// Konstruktor für Personendaten(?) (Deprecated)
        /// </summary>
        public SynchronizationInformation(Guid dataFolderId, SynchronizationInformationArea area, Consultant consultant, DateTime lastDownloadOn, string machineName, string userName) : this(dataFolderId, area, consultant, null, lastDownloadOn, machineName, userName) { }

        /// <summary>
        /// A null consultant or company is stored as Guid.Empty, because both are key columns and
        /// cannot be null. Rows for company data therefore share ConsultantId = Guid.Empty, and
        /// rows without a company share CompanyId = Guid.Empty.
        /// </summary>
        public SynchronizationInformation(Guid dataFolderId, SynchronizationInformationArea area, Consultant consultant, Company company, DateTime lastDownloadOn, string machineName, string userName)
            : this()
        {
            DataFolderId = dataFolderId;
            ConsultantId = consultant?.Id ?? Guid.Empty;
            CompanyId = company?.Id ?? Guid.Empty;
            Area = area;
            // The non-nullable argument is widened to DateTime?. Through these constructors
            // LastDownloadOn is therefore never null; only the parameterless constructor leaves it
            // null.
            LastDownloadOn = lastDownloadOn;
            MachineName = machineName;
            UserName = userName;
        }
    }
}

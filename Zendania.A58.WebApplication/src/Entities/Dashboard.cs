/*
 * Holds one company's dashboard as a database entity. It records the owning company, a last-update
 * time and the newest financial year start, and it owns the DashboardData rows that belong to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    public class Dashboard
    {
        /// <summary>
        /// The database does not generate this key, so the parameterless constructor must assign
        /// it. A new Dashboard therefore already has a unique Guid before it is saved.
        /// </summary>
        [Key]
        [DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        [Required]
        [Display(Name = "Betrieb")]
        public Guid CompanyId { get; set; }

        [Display(Name = "Zuletzt aktualisiert")]
        public DateTime LastWriteTime { get; set; }

        [Display(Name = "Neustes Wirtschaftsjahr")]
        public DateTime? FinancialYearBeginMax { get; set; }

        [Display(Name = "Daten")]
        public virtual ICollection<DashboardData> Items { get; set; }

        [Display(Name = "Betrieb")]
        public virtual Company Company { get; set; }

        public Dashboard()
        {
            this.Id = Guid.NewGuid();
            this.Items = new HashSet<DashboardData>();
        }

        public Dashboard(Guid companyId) : this()
        {
            this.CompanyId = companyId;
        }
    }
}

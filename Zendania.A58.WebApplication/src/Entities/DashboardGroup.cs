/*
 * Stores up to ten grouping columns for one dashboard data row, under the names Column, Column2
 * through Column10, with the grouping type in a column named Index.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// One report grouping (up to ten levels) of a dashboard row; stored in dbo.DashboardGroup.
    /// </summary>
    public class DashboardGroup
    {
        /// <summary>
        /// The key is filled by the constructors, not by the database.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Display(Name = "Id")]
        public Guid Id { get; set; }

        [Required]
        [Display(Name = "Datensatz")]
        public Guid DashboardDataId { get; set; }

        /// <summary>
        /// Maps to a column named Index.
        /// </summary>
        [Column("Index")]
        [Display(Name = "Gruppierung")]
        public DashboardGroupType Type { get; set; }

        /// <summary>
        /// GroupA through GroupJ hold the ten levels in order, and each is limited to 200
        /// characters.
        /// </summary>
        [Column("Column"), StringLength(200)]
        public string GroupA { get; set; }

        [Column("Column2"), StringLength(200)]
        public string GroupB { get; set; }

        [Column("Column3"), StringLength(200)]
        public string GroupC { get; set; }

        [Column("Column4"), StringLength(200)]
        public string GroupD { get; set; }

        [Column("Column5"), StringLength(200)]
        public string GroupE { get; set; }

        [Column("Column6"), StringLength(200)]
        public string GroupF { get; set; }

        [Column("Column7"), StringLength(200)]
        public string GroupG { get; set; }

        [Column("Column8"), StringLength(200)]
        public string GroupH { get; set; }

        [Column("Column9"), StringLength(200)]
        public string GroupI { get; set; }

        [Column("Column10"), StringLength(200)]
        public string GroupJ { get; set; }

        [ForeignKey(nameof(DashboardDataId))]
        public virtual DashboardData DashboardData { get; set; }

        /// <summary>
        /// Each new group gets a fresh Guid key.
        /// </summary>
        public DashboardGroup()
        {
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Links the group to its dashboard data row through the foreign key, without loading the
        /// DashboardData object.
        /// </summary>
        public DashboardGroup(Guid dashboardDataId) : this()
        {
            this.DashboardDataId = dashboardDataId;
        }
    }
}

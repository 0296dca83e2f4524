/*
 * Records the two ends of a changed relationship as text for a change record, either given
 * directly as strings or taken from the ToString form of entity key members.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Core;

namespace Zendania.A58.WebApplication.Entities
{
    public class ChangeTrackRelationship : ChangeTrackBase
    {

        [Key(), DatabaseGenerated(DatabaseGeneratedOption.None), Display(Name = "Id")]
        public override Guid Id { get; set; }

        [ForeignKey("ChangeTrackId")]
        public virtual ChangeTrack ChangeTrack { get; set; }

        [Display(Name = "Links")]
        public string Left { get; set; }

        [Display(Name = "Rechts")]
        public string Right { get; set; }

        public ChangeTrackRelationship() : base()
        { }

        public ChangeTrackRelationship(Guid changeTrackId, string label, string left, string right) : base(changeTrackId, label)
        {
            Left = left;
            Right = right;
        }

        public ChangeTrackRelationship(Guid changeTrackId, string label, EntityKeyMember left, EntityKeyMember right) : base(changeTrackId, label)
        {
            // A null key member leaves the matching side null instead of throwing.
            Left = left?.ToString();
            Right = right?.ToString();
        }

    }
}

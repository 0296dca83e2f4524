/*
 * Common base for the child rows of a change record. It gives each row a new Guid id, a required
 * link to its ChangeTrack and a label. The abstract Id lets each subclass declare its own mapped
 * key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zendania.A58.WebApplication.Entities
{
    public abstract class ChangeTrackBase
    {

        public ChangeTrackBase()
        {
            Id = Guid.NewGuid();
        }

        public ChangeTrackBase(Guid changeTrackId, string label) : this()
        {
            ChangeTrackId = changeTrackId;
            Label = label;
        }

        [Key(), DatabaseGenerated(DatabaseGeneratedOption.None), Display(Name = "Id")]
        public abstract Guid Id { get; set; }

        [Required()]
        public Guid ChangeTrackId { get; set; }

        [Display(Name = "Bezeichnung")]
        public string Label { get; set; }

        [ForeignKey("ChangeTrackId")]
        public virtual ChangeTrack ChangeTrack { get; set; }

    }
}

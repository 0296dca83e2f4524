/*
 * Contract for entities that record deletion with a flag, a nullable timestamp and the actor, and
 * report whether they may be removed from the trash.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Zendania.A58.WebApplication.Entities
{
    public interface IDeleted
    {
        string Label { get; set; }
        string Description { get; set; }
        DateTime? DeletedOn { get; set; }
        string DeletedBy { get; set; }
        bool IsDeleted { get; set; }
        /// <summary>
        /// Read-only, so implementations compute it rather than accept it.
        /// </summary>
        bool CanDeletedFromTrash { get; }
    }
}

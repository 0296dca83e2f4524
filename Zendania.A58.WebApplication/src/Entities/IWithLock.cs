/*
 * Contract for entities that a user and session can lock, storing the lock owner and time and
 * exposing lock state and an HTML message.
 */
using System;
using System.Web;

namespace Zendania.A58.WebApplication.Entities
{
    public interface IWithLock
    {
        string LockedBySessionId { get; set; }
        Guid? LockedByUserId { get; set; }
        DateTime? LockedAtDateTime { get; set; }
        bool IsLocked { get; }
        HtmlString LockedMessage { get; }

        bool Lock(Guid userId, string sessionId);
        bool UnLock(Guid userId, string sessionId);
    }
}

using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Base of entities that one user in one session can lock. A lock is released by its holder or
    /// runs out LOCK_MINUTES after it was taken (or renewed).
    /// </summary>
    public abstract class WithLock : IWithLock
    {
        /// <summary>
        /// ASP.NET's default session timeout: a lock outlives its session by no more than that.
        /// </summary>
        private const int LOCK_MINUTES = 20;

        public string LockedBySessionId { get; set; }

        public Guid? LockedByUserId { get; set; }

        public DateTime? LockedAtDateTime { get; set; }

        [NotMapped]
        public bool IsLocked => LockedAtDateTime.HasValue && LockedAtDateTime.Value.AddMinutes(LOCK_MINUTES) > DateTime.Now;

        /// <summary>
        /// {0} = time of the lock, {1} = minutes until it runs out, {2} = name of the holder.
        /// </summary>
        [NotMapped]
        public virtual string LockedMessageFormat => "Der Datensatz wird seit {0:dd.MM.yyyy' um 'HH:mm:ss} von {2} gesperrt. Die Freigabe erfolgt frühestens in {1:N0} Minuten.";

        [NotMapped]
        public HtmlString LockedMessage
        {
            get
            {
                if (!IsLocked)
                {
                    return new HtmlString(string.Empty);
                }

                string userName = LockedByUserId?.ToString();
                using (DatabaseContext context = new DatabaseContext(false))
                {
                    userName = context.GetUser(LockedByUserId ?? Guid.Empty)?.FullName ?? userName;
                }
                double minutes = Math.Ceiling((LockedAtDateTime.Value.AddMinutes(LOCK_MINUTES) - DateTime.Now).TotalMinutes);
                return new HtmlString(string.Format(LockedMessageFormat, LockedAtDateTime, minutes, HttpUtility.HtmlEncode(userName)));
            }
        }

        private bool IsHeldBy(Guid userId, string sessionId) => LockedByUserId == userId && LockedBySessionId == sessionId;

        /// <summary>
        /// Takes or renews the lock; fails while another user or session holds it.
        /// </summary>
        public bool Lock(Guid userId, string sessionId)
        {
            if (IsLocked && !IsHeldBy(userId, sessionId))
            {
                return false;
            }
            LockedByUserId = userId;
            LockedBySessionId = sessionId;
            LockedAtDateTime = DateTime.Now;
            return true;
        }

        /// <summary>
        /// Releases the lock; fails while another user or session holds it.
        /// </summary>
        public bool UnLock(Guid userId, string sessionId)
        {
            if (IsLocked && !IsHeldBy(userId, sessionId))
            {
                return false;
            }
            LockedByUserId = null;
            LockedBySessionId = null;
            LockedAtDateTime = null;
            return true;
        }
    }
}

/*
 * Guards methods marked with this attribute by comparing two domain SID strings and throwing a
 * SecurityException when they differ. Callers pass a MethodInfo to the static check, which reads
 * the attribute and, if present, runs the comparison.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;

namespace Zendania.A58.WebService.Helper
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ForInternalUseOnlyAttribute : Attribute
    {
        private readonly bool Enabled;
        /// <summary>
        /// The compiler fills this with the attributed method's name; only the public instance
        /// check uses it in the error message.
        /// </summary>
        private readonly string MethodName;

        public ForInternalUseOnlyAttribute([CallerMemberName] string methodName = "")
            : this(true, methodName)
        {
        }
        public ForInternalUseOnlyAttribute(bool enabled, [CallerMemberName] string methodName = "")
        {
            this.Enabled = enabled;
            this.MethodName = methodName;
        }

        public void ThrowIfNotAllowed(string defaultDomainSid, string accountDomainSid) =>
            this.ThrowIfNotAllowed(this.MethodName, defaultDomainSid, accountDomainSid);

        private void ThrowIfNotAllowed(string methodName, string defaultDomainSid, string accountDomainSid)
        {
            // Skipped when disabled or the default SID is null/empty; otherwise "S-1-5-X" matches
            // "s-1-5-x", but a null account SID throws.
            if (this.Enabled && !string.IsNullOrEmpty(defaultDomainSid) && !defaultDomainSid.Equals(accountDomainSid, StringComparison.OrdinalIgnoreCase))
                throw new SecurityException($"Sicherheitsfehler beim Aufruf von {methodName}.");
        }

        public static void ThrowIfNotAllowed(MethodInfo methodInfo, string defaultDomainSid, string accountDomainSid)
        {
            // A null methodInfo or unmarked method passes silently; the static path reports
            // methodInfo.Name.
            if (!((methodInfo != null ? methodInfo.GetCustomAttribute(typeof(ForInternalUseOnlyAttribute)) : null) is ForInternalUseOnlyAttribute internalUseOnlyAttribute))
                return;
            internalUseOnlyAttribute.ThrowIfNotAllowed(methodInfo.Name, defaultDomainSid, accountDomainSid);
        }
    }
}

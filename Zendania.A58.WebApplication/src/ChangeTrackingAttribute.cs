using System;
using System.Linq;
using System.Reflection;

namespace Zendania.A58.WebApplication
{
    /// <summary>
    /// Specifies if change tracking is enabled for this object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class ChangeTrackingAttribute : Attribute
    {
        internal const bool DEFAULT = true;

        /// <summary>
        /// Gets wether or not change trackign enabled for this object.
        /// </summary>
        public bool Enabled { get; }

        /// <summary>
        /// Initializes a new instance of the ChangeTrackingAttribute class.
        /// </summary>
        public ChangeTrackingAttribute() 
            : this(enabled: DEFAULT)
        { 
        }
        
        /// <summary>
        /// Initializes a new instance of the ChangeTrackingAttribute class.
        /// </summary>
        public ChangeTrackingAttribute(bool enabled)
        {
            Enabled = enabled;
        }
    }

    public static class ChangeTrackingAttributeExtensions
    {
        public static bool IsChangeTrackingEnabled(this MethodBase method)
        {
            // A method-level attribute wins, even one that disables tracking on an enabled class.
            var attr = method.GetCustomAttributes(typeof(ChangeTrackingAttribute), inherit: true)
                .FirstOrDefault() as ChangeTrackingAttribute;

            if(attr == null)
            {
                // Falls back to the declaring type only when the method carries no attribute.
                attr = method.DeclaringType.GetCustomAttributes(typeof(ChangeTrackingAttribute), inherit: true)
                .FirstOrDefault() as ChangeTrackingAttribute;
            }

            // Tracking is on by default: no attribute on either level means enabled.
            return attr == null || attr.Enabled;
        }
    }
}

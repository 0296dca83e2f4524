/*
 * Defines a log record entity, its area and severity enums, and the metadata attached to each
 * record. A new record gets a fresh Id, the current local time and an empty metadata object. The
 * richer constructors fill in the caller name and file from compiler-supplied attributes. They
 * then spread an optional parameter dictionary over matching metadata properties and collect the
 * remaining keys as text in Additional. Area is stored as a plain string, so the entity does not
 * restrict it to LogEntryArea values.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PervasiveEntities.Entities
{
    public enum LogEntryArea
    {
        D29A,

        C042,

        DiFin,
        NWAA,
        Bundesanzeiger,

        Global,
        Transfer,
        Products
    }

    public enum LogEntryType
    {
        Information,
        Warning,
        Error
    }

    #region Logging

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LOGA
    {

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }
        public DateTime Date { get; set; }
        public string Area { get; set; }
        public LogEntryType Type { get; set; }
        public LogEntryMetadata Metadata { get; set; }
        public string Message { get; set; }
        public string Additional { get; set; }

        public LOGA()
        {
            Id = Guid.NewGuid();
            Date = DateTime.Now;
            Metadata = new LogEntryMetadata();
        }

        /// <summary>
        /// The caller attributes are filled in by the compiler at the call site, so callers
        /// normally leave the last two arguments out.
        /// </summary>
        public LOGA(string area, string message,
            [CallerMemberName] string callerMemberName = "",
            [CallerFilePath] string callerFilePath = "")
            : this(area, LogEntryType.Information, message, null, callerMemberName, callerFilePath) { }

        public LOGA(string area, LogEntryType type, string message,
            [CallerMemberName] string callerMemberName = "",
            [CallerFilePath] string callerFilePath = "")
            : this(area, type, message, null, callerMemberName, callerFilePath) { }

        public LOGA(string area, LogEntryType type, string message, Dictionary<string, object> parameters,
            [CallerMemberName] string callerMemberName = "",
            [CallerFilePath] string callerFilePath = "")
            : this()
        {
            Metadata.CallerMemberName = callerMemberName;
            Metadata.CallerFilePath = callerFilePath;

            // Without parameters Additional stays null, while an empty dictionary yields an empty
            // string.
            if(parameters != null)
            {
                StringBuilder sb = new StringBuilder();

                foreach(KeyValuePair<string, object> keyValuePair in parameters)
                {
                    // The key must match a property name exactly, case included; keys are applied
                    // after the caller fields, so a CallerMemberName or CallerFilePath key
                    // overwrites them.
                    PropertyInfo propertyInfo = typeof(LogEntryMetadata).GetProperty(keyValuePair.Key);

                    if(propertyInfo != null)
                    {
                        // A direct set happens when the value's runtime type is the property type
                        // or its nullable underlying type; a null value fails both tests and the
                        // conversion branch, so it leaves the property unchanged.
                        if(propertyInfo.PropertyType.Equals(keyValuePair.Value?.GetType()) ||
                            Nullable.GetUnderlyingType(propertyInfo.PropertyType)?.Equals(keyValuePair.Value?.GetType()) == true)
                        {
                            propertyInfo.SetValue(Metadata, keyValuePair.Value);
                        }
                        else if(keyValuePair.Value != null && keyValuePair.Value is IConvertible)
                        {
                            // Converts other IConvertible values, for example a long 7 for
                            // CompanyId becomes the int 7; an unparsable string throws, and
                            // ChangeType cannot produce a Guid, so a string for ServiceClientId
                            // throws.
                            object value = Convert.ChangeType(keyValuePair.Value, Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType);
                            propertyInfo.SetValue(Metadata, value);
                        }
                    }
                    else
                    {
                        // Unknown keys become lines such as Foo: 3, each ending with a line break.
                        sb.AppendLine(string.Format("{0}: {1}", keyValuePair.Key, keyValuePair.Value));
                    }
                }

                Additional = sb.ToString();
            }

            Area = area;
            Type = type;
            Message = message;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LogEntryMetadata
    {
        public Guid ServiceClientId { get; set; }
        public string UserHostAddress { get; set; }

        public string MachineName { get; set; }
        public string SystemUserName { get; set; }
        public string ApplicationUserName { get; set; }
        public string Platform { get; set; }
        public string Browser { get; set; }

        public string AccountDomainSid { get; set; }

        public string CallerMemberName { get; set; }
        public string CallerFilePath { get; set; }

        public int LicenseKey { get; set; }
        public string Product { get; set; }
        public string ProductVersion { get; set; }

        public int ApplicationUserId { get; set; }
        public int ConsultantId { get; set; }
        public int CompanyId { get; set; }

        DateTime? _FinancialYearBeginning;
        /// <summary>
        /// Unlike the dates in D30A, both the setter and the getter drop the time, so the backing
        /// field itself holds only the date.
        /// </summary>
        [DataType(DataType.Date)]
        public DateTime? FinancialYearBeginning { get => _FinancialYearBeginning.HasValue ? _FinancialYearBeginning.Value.Date : _FinancialYearBeginning; set => _FinancialYearBeginning = value.HasValue ? value.Value.Date : value; }

        DateTime? _FinancialYearEnd;
        [DataType(DataType.Date)]
        public DateTime? FinancialYearEnd { get => _FinancialYearEnd.HasValue ? _FinancialYearEnd.Value.Date : _FinancialYearEnd; set => _FinancialYearEnd = value.HasValue ? value.Value.Date : value; }
    }

    #endregion
}

/*
 * Builds serializable change-history records: a protocol holds items, each item describes one
 * changed entity, and each item holds per-field details. The detail constructors chain in a fixed
 * order. Values are first truncated and boolean strings rewritten as yes/no words, then enum
 * member names are replaced by their display names, and finally the field name is swapped for a
 * display name found through reflection. The internal extension methods resolve display names from
 * a DisplayAttribute, from a MetadataType companion class, or from a nested property's type, and
 * fall back to the raw name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Zendania.A58.WebApplication.Entities
{
    [Serializable]
    [DataContract]
    public class ChangeTrackProtocol
    {
        [DataMember]
        public List<ChangeTrackItem> Items { get; set; }

        public ChangeTrackProtocol()
        {
            // Items starts empty so callers can add entries at once; DataContractSerializer does
            // not run constructors, so after deserialization the list comes only from the data.
            this.Items = new List<ChangeTrackItem>();
        }
    }

    [Serializable]
    [DataContract]
    public class ChangeTrackItem
    {
        /// <summary>
        /// These three constants are the stored ChangeType texts; the constructor maps the names
        /// "Added", "Deleted" and "Modified" onto them.
        /// </summary>
        public const string CHANGETYPE_ADDED = "Hinzugefügt";

        public const string CHANGETYPE_MODIFIED = "Bearbeitet";

        public const string CHANGETYPE_DELETED = "Gelöscht";

        [DataMember()]
        public string Label { get; set; }

        [DataMember()]
        public string Description { get; set; }

        [DataMember()]
        public DateTime DateTime { get; set; }

        [DataMember()]
        public string UserName { get; set; }

        [DataMember()]
        public string EntityType { get; set; }

        [DataMember()]
        public string ChangeType { get; set; }

        [DataMember()]
        public List<ChangeTrackItemDetail> Details { get; set; }

        public ChangeTrackItem() { }

        public ChangeTrackItem(string label, string description, DateTime dateTime, string userName, string entityType, string changeType = null)
        {
            this.Label = label;
            this.Description = description;
            this.DateTime = dateTime;
            this.UserName = userName;
            this.EntityType = entityType;

            // Only those three exact, case-sensitive names are translated; any other value,
            // including null, is stored as passed.
            switch (changeType)
            {
                case "Added":
                    this.ChangeType = ChangeTrackItem.CHANGETYPE_ADDED; break;
                case "Deleted":
                    this.ChangeType = ChangeTrackItem.CHANGETYPE_DELETED; break;
                case "Modified":
                    this.ChangeType = ChangeTrackItem.CHANGETYPE_MODIFIED; break;
                default:
                    this.ChangeType = changeType; break;
            }

            // Details starts empty here, while the parameterless constructor leaves it null.
            this.Details = new List<ChangeTrackItemDetail>();
        }
    }

    [Serializable]
    [DataContract]
    public class ChangeTrackItemDetail
    {
        [DataMember()]
        public string Field { get; set; }

        [DataMember()]
        public string Original { get; set; }

        [DataMember()]
        public string Current { get; set; }

        public ChangeTrackItemDetail() { }

        /// <summary>
        /// Truncation defaults to on; this overload chains through the five-argument constructor.
        /// </summary>
        public ChangeTrackItemDetail(Type type, string field, string original, string current) : this(type, field, original, current, true) { }

        /// <summary>
        /// The string-only constructor runs first, so Original and Current are already truncated
        /// and boolean-converted before the enum mapping below.
        /// </summary>
        public ChangeTrackItemDetail(Type type, string field, string original, string current, bool truncate) : this(field, original, current, truncate)
        {
            var property = type.GetProperty(field);
            // Only a public property declared on type with an enum type is mapped; if GetProperty
            // finds nothing, the values stay as given.
            if (property?.PropertyType.IsEnum == true)
            {
                // Enum.IsDefined with a string needs an exact member name, so a combined flags
                // text such as "A, B" or a truncated value stays unchanged.
                if (this.Original != null && Enum.IsDefined(property.PropertyType, this.Original)) { this.Original = ((Enum)Enum.Parse(property.PropertyType, this.Original)).GetDisplayName(); }
                if (this.Current != null && Enum.IsDefined(property.PropertyType, this.Current)) { this.Current = ((Enum)Enum.Parse(property.PropertyType, this.Current)).GetDisplayName(); }
            }

            // The raw field name is replaced last because the property lookup above still needs
            // it.
            this.Field = type.GetDisplayName(field);
        }

        public ChangeTrackItemDetail(string field, string original, string current, bool truncate)
        {
            this.Field = field;
            // Null values pass Truncate unchanged.
            this.Original = truncate ? original.Truncate(128) : original;
            this.Current = truncate ? current.Truncate(128) : current;

            // Example: "True" becomes "Ja" and "false" becomes "Nein"; non-boolean text and null
            // stay as they are.
            if (bool.TryParse(this.Original, out bool resOriginal))
                this.Original = resOriginal ? "Ja" : "Nein";

            if (bool.TryParse(this.Current, out bool resCurrent))
                this.Current = resCurrent ? "Ja" : "Nein";
        }
    }

    internal static class Extensions
    {
        public static string GetDisplayName(this Type type, string propertyName)
        {
            var property = type.GetProperty(propertyName);

            if (property != null)
            {
                return GetDisplayName(property);
            }
            else
            {
                // With no direct match, the first property whose own type declares propertyName is
                // chosen, and the search recurses into that type.
                var subProperty = type.GetProperties().FirstOrDefault(p => p.PropertyType.GetProperty(propertyName) != null);
                if (subProperty != null)
                {
                    return GetDisplayName(subProperty.PropertyType, propertyName);
                }
            }

            // If nothing matches at any level, the raw property name is the result.
            return propertyName;
        }

        public static string GetDisplayName(this System.Reflection.PropertyInfo propertyInfo)
        {
            // The DisplayAttribute on the property wins, inherited attributes included.
            var displayAttribute = propertyInfo.GetCustomAttribute(typeof(DisplayAttribute), true) as DisplayAttribute;
            if (displayAttribute != null) { return displayAttribute.Name; }

            var metadataTypeAttribute = propertyInfo.DeclaringType.GetCustomAttribute(typeof(MetadataTypeAttribute), true) as MetadataTypeAttribute;
            // Without one, the metadata class named by MetadataType on the declaring type is
            // searched through the Type overload.
            if (metadataTypeAttribute != null) { return GetDisplayName(metadataTypeAttribute.MetadataClassType, propertyInfo.Name); }

            return propertyInfo.Name;
        }

        public static string GetDisplayName(this Enum value)
        {
            var enumType = value.GetType();
            var names = new List<string>();

            // A flags value prints as comma-separated member names, so each trimmed name is looked
            // up separately.
            foreach (var name in value.ToString().Split(',').Select(v => v.Trim()))
            {
                var attribute = enumType.GetField(name).GetCustomAttributes(typeof(DisplayAttribute), false);
                if (attribute.Length > 0)
                {
                    names.Add(((DisplayAttribute[])attribute)[0].Name);
                }
                else
                {
                    names.Add(name);
                }
            }

            // Example: a value printing as "A, B", where only A has a DisplayAttribute, gives A's
            // display name, then ", B".
            return string.Join(", ", names);
        }

        public static string Truncate(this string value, int maxLength)
        {
            string suffix = "...";

            if (!string.IsNullOrEmpty(value) && value.Length > maxLength)
            {
                // Example: a 200-character value with maxLength 128 keeps 125 characters plus
                // "...", which is exactly 128.
                value = value.Substring(0, maxLength - suffix.Length) + suffix;
            }

            return value;
        }
    }
}

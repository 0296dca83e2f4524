/*
 * Reads StringValue and Display attributes from enum members, maps a StringValue text back to its
 * number, and splits a flags value into its single-bit members. GetIndividualFlags passes the
 * single-bit members found by GetFlagValues to GetFlags, which takes the value apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zendania.A03.Framework.DataTypes
{
    public static class EnumExtensions
    {
        public static IEnumerable<Enum> GetIndividualFlags(this Enum value)
        {
            return GetFlags(value, GetFlagValues(value.GetType()).ToArray());
        }
        /// <summary>
        /// Finds the member by its name, so the value must be a declared member, because a combined
        /// or undefined value has no matching field; returns null when the member has no
        /// StringValue.
        /// </summary>
        public static string GetStringValue(this Enum value)
        {
            var attributes = value.GetType().GetField(value.ToString()).
                GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];
            if (attributes.Length == 0)
            {
                return null;
            }
            else
            {
                return attributes[0].StringValue;
            }
        }
        public static string GetDisplayValue(this Enum value)
        {
            var attributes = value.GetType().GetField(value.ToString()).
               GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.DisplayAttribute), false) as System.ComponentModel.DataAnnotations.DisplayAttribute[];
            if (attributes != null)
            {
                if (attributes.Length != 0)
                {
                    return attributes[0].Name;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns the first field in declaration order whose text matches exactly, case included;
        /// the cast to int needs an enum whose underlying type is int, and ArgumentException is
        /// thrown when no text matches.
        /// </summary>
        public static int GetEnumFromStringValue(string stringValue, Type enumType)
        {
            foreach (FieldInfo field in enumType.GetFields())
            {
                StringValueAttribute attribute =
                Attribute.GetCustomAttribute(field, typeof(StringValueAttribute))
                as StringValueAttribute;
                if (attribute != null)
                {
                    if (attribute.StringValue == stringValue)
                    {
                        return (int)field.GetValue(null);
                    }
                }
            }
            throw new ArgumentException("StringValue " + stringValue + " not found.");
        }
        /// <summary>
        /// flag only ever grows, so this relies on Enum.GetValues listing values in ascending
        /// order; values that are not a power of two, such as 3 or 6, are skipped.
        /// </summary>
        private static IEnumerable<Enum> GetFlagValues(Type enumType)
        {
            ulong flag = 0x1;
            foreach (var value in Enum.GetValues(enumType).Cast<Enum>())
            {
                ulong bits = Convert.ToUInt64(value);
                if (bits == 0L)
                {
                    continue;
                }

                while (flag < bits)
                {
                    flag <<= 1;
                }

                if (flag == bits)
                {
                    yield return value;
                }
            }
        }
        private static IEnumerable<Enum> GetFlags(Enum value, Enum[] values)
        {
            ulong bits = Convert.ToUInt64(value);
            List<Enum> results = new List<Enum>();
            // Walks from the largest single bit down and removes each one fully present: with
            // Read=1, Write=2, Exec=4 the value 5 collects Exec, then Read, and comes back
            // reversed as Read, Exec. A leftover bit no member covers, such as 8, makes the result
            // empty.
            for (int i = values.Length - 1; i >= 0; i--)
            {
                ulong mask = Convert.ToUInt64(values[i]);
                if (i == 0 && mask == 0L)
                    break;
                if ((bits & mask) == mask)
                {
                    results.Add(values[i]);
                    bits -= mask;
                }
            }
            if (bits != 0L)
                return Enumerable.Empty<Enum>();
            if (Convert.ToUInt64(value) != 0L)
                return results.Reverse<Enum>();
            if (bits == Convert.ToUInt64(value) && values.Length > 0 && Convert.ToUInt64(values[0]) == 0L)
                return values.Take(1);
            return Enumerable.Empty<Enum>();
        }
    }
}

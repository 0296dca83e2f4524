/*
 * Static extension helpers for a web application. They read enum metadata (display text, display
 * name, description, category, order) to build combo-box item lists, copy properties by
 * reflection, round-trip objects through binary serialization, clean up paths and file names, and
 * find client addresses from HTTP requests and WCF contexts. They also poll with a timeout, format
 * byte sizes, hash files with SHA-256 and expand numbers in text into their culture variants.
 * GetComboBoxValues takes its Text from GetDisplay, which falls back to GetDisplayName, which in
 * turn falls back to the raw member name. The only shared state is the static read-only tables
 * near the end, which are filled once when the type loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Collections;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using System.Web.Hosting;
using System.Web.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Zendania.A58.WebApplication
{
    public static class ExtentionMethods
    {
        //http://stackoverflow.com/questions/1047122/c-sharp-extension-method-on-enum
        //http://stackoverflow.com/questions/4367723/get-enum-from-description-attribute
        //http://stackoverflow.com/questions/2650080/how-to-get-c-sharp-enum-description-from-value

        public static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            // Only a member-access body works: () => obj.Name gives "Name". Any other body makes
            // the 'as' cast yield null, and reading Member then throws.
            return (propertyExpression.Body as MemberExpression).Member.Name;
        }

        public static T GetAttributeOfType<T>(this Enum value) where T : Attribute
        {
            // GetMember looks the value up by its string form. An undefined number or a flags
            // combination such as "A, B" matches no member, so First throws.
            var attribs = value.GetType().GetMember(value.ToString()).First()
                .GetCustomAttributes(typeof(T), false);
            // Yields the first T attribute declared on the member, or null when there is none; the
            // false argument skips inherited attributes.
            return attribs.Length > 0 ? (T)attribs[0] : null;
        }

        /// <summary>
        /// Hidden from editor completion lists. Order is filled only in the first-pass list;
        /// regrouped items leave it at 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class ComboBoxItem
        {
            public string Text { get; set; }
            public int Value { get; set; }
            public string Category { get; set; }
            public int Order { get; set; }
            public bool BeginGroup { get; set; }
        }

        // calls GetComboBoxValues(value.GetType())
        public static IEnumerable<object> GetComboBoxValues(this Enum value)
        {
            // Only the runtime enum type is used, so the particular value is ignored and the items
            // come back typed as objects.
            return GetComboBoxValues(value.GetType());
        }

        // calls GetComboBoxValues(type, null)
        public static IEnumerable<ComboBoxItem> GetComboBoxValues(this Type type)
        {
            return GetComboBoxValues(type, null);
        }

        public static IEnumerable<ComboBoxItem> GetComboBoxValues(this Type type, IEnumerable<object> values)
        {
            if (type.IsEnum)
            {
                // A null values argument means every member of the enum. Otherwise each object is
                // parsed by its string form, so names and numeric strings both work, and an
                // unknown name throws ArgumentException.
                var list = (values ?? Enum.GetValues(type).Cast<object>()).Select((v) =>
                {
                    Enum e = (Enum)Enum.Parse(type, v.ToString());
                    // Value casts the parsed enum to int, so an enum with a long underlying type
                    // throws InvalidCastException. Order falls back to 0 when no DisplayAttribute
                    // order is set, and the stable OrderBy keeps declaration order among equal
                    // orders.
                    return new ComboBoxItem
                    {
                        Text = e.GetDisplay(),
                        Value = (int)Enum.Parse(type, v.ToString()),
                        Category = e.GetAttributeOfType<CategoryAttribute>()?.Category,
                        Order = e.GetAttributeOfType<DisplayAttribute>()?.GetOrder() ?? 0,
                        BeginGroup = false
                    };
                }).OrderBy((v) => v.Order).ToList();

                List<ComboBoxItem> result = null;
                // Regrouping runs only when some item has a category; otherwise the list sorted by
                // Order is returned as it is.
                if (list.Any((v) => !string.IsNullOrEmpty(v.Category)))
                {
                    // Items without a category share a null key, which OrderBy puts first, so they
                    // form the leading group. Example: A (no category), B and C (category "X")
                    // give the groups [A] and [B, C].
                    var grouping = list.OrderBy((v) => v.Category).ThenBy((v) => v.Order).ThenBy((v) => v.Text).GroupBy((v) => v.Category);
                    var firstItem = grouping.FirstOrDefault()?.FirstOrDefault();
                    if (firstItem != null)
                    {
                        // The first item of each group gets BeginGroup unless it is the very first
                        // item overall, so a separator marks each group change but not the top; in
                        // the example above only B is flagged. The test compares Value, so members
                        // sharing a number with the first item are never flagged.
                        result = grouping
                        .SelectMany((g) => g.ToList().Select((i) => new ComboBoxItem
                        {
                            Text = i.Text,
                            Value = i.Value,
                            Category = i.Category,
                            BeginGroup = (i.Value != firstItem.Value) && (i.Value == g.First().Value)
                        }))
                        .ToList();
                    }
                }
                // result is still null when no category exists or the grouping came out empty.
                return result ?? list;
            }
            else
            {
                // Non-enum types are rejected, with the type's full name as the message.
                throw new NotSupportedException(type.FullName);
            }
        }

        /// <summary>
        /// For a flags value ToString yields a comma list such as "Read, Write"; each name is
        /// mapped on its own, and the results are joined again with ", ".
        /// </summary>
        public static string GetDisplay(this Enum value)
        {
            Type type = value.GetType();
            var names = new List<string>();
            foreach (var name in value.ToString().Split(',').Select((v) => v.Trim()))
            {
                // GetField returns null for a name that is really an undefined number such as "5",
                // so the attribute lookup throws for such values.
                var attributes = (DisplayAttribute[])type.GetField(name).GetCustomAttributes(typeof(DisplayAttribute), false);
                if (attributes.Length > 0)
                {
                    names.Add(attributes[0].Name);
                }
                else
                {
                    // Reparsing the single name lets GetDisplayName see one member rather than the
                    // combined flags value; the loop has already split the string, so the
                    // reassignment does not disturb it.
                    value = (Enum)Enum.Parse(type, name);
                    names.Add(value.GetDisplayName());
                }
            }
            return string.Join(", ", names);
        }

        public static string GetDisplayName(this Enum value)
        {
            Type type = value.GetType();
            var names = new List<string>();
            foreach (var name in value.ToString().Split(',').Select((v) => v.Trim()))
            {
                // Same pattern as GetDisplay, but it reads DisplayNameAttribute and falls back to
                // the member name itself.
                var attributes = (DisplayNameAttribute[])type.GetField(name).GetCustomAttributes(typeof(DisplayNameAttribute), false);
                if (attributes.Length > 0)
                {
                    names.Add(attributes[0].DisplayName);
                }
                else
                {
                    names.Add(name);
                }
            }
            return string.Join(", ", names);
        }

        public static string GetDescription(this Enum value)
        {
            Type type = value.GetType();
            var names = new List<string>();
            foreach (var name in value.ToString().Split(',').Select((v) => v.Trim()))
            {
                // Same per-name pattern, reading DescriptionAttribute and falling back to the
                // member name.
                var attributes = (DescriptionAttribute[])type.GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes.Length > 0)
                {
                    names.Add(attributes[0].Description);
                }
                else
                {
                    names.Add(name);
                }
            }
            return string.Join(", ", names);
        }
        
        public static string GetDescription(this Type value)
        {
            // The true argument also searches base classes for the attribute; without one, the
            // short type Name is returned.
            var attrib = value.GetCustomAttribute(typeof(DescriptionAttribute), true) as DescriptionAttribute;
            return attrib != null ? attrib.Description : value.Name;
        }


        // copy properties from one object to another
        // set properties that are writable
        public static void CopyTo<T>(this T source, T target, params string[] propertiesToExclude)
        {
            // get properties from source object via reflection
            var sProperties = source.GetType().GetProperties();
            // Properties come from the source's runtime type and are matched on the target by
            // exact name, while exclusions match ignoring case. Values are assigned as they are,
            // so reference-type properties end up shared, and same-named properties of
            // incompatible types throw ArgumentException.
            foreach (var sProp in sProperties)
            {
                if ((!propertiesToExclude.Contains(sProp.Name, StringComparer.OrdinalIgnoreCase)) && (sProp.CanRead))
                {
                    System.Reflection.PropertyInfo tProp = target.GetType().GetProperty(sProp.Name);
                    if ((tProp != null) && (tProp.CanWrite))
                    {
                        tProp.SetValue(target, sProp.GetValue(source, null), null);
                    }
                }
            }
        }

        // https://stackoverflow.com/questions/8817754/quickly-convert-object-to-byte-using-binaryformatter-serializer
        public static Byte[] Serialize(this object value)
        {
            // BinaryFormatter needs every object in the graph to be serializable, or it throws
            // SerializationException. ToArray returns the whole buffer whatever the Position.
            using (var ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, value);
                ms.Flush();
                ms.Position = 0;
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reverses Serialize; the cast throws InvalidCastException when the stored object is not a
        /// T.
        /// </summary>
        public static T Deserialize<T>(this Byte[] value)
        {
            using (MemoryStream ms = new MemoryStream(value))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                ms.Seek(0, SeekOrigin.Begin);
                return (T)(formatter.Deserialize(ms));
            }
        }

        /// <summary>
        /// Replace invalid path chars
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ReplaceInvalidPathChars(this string value)
        {
            // Each character from GetInvalidPathChars becomes '_'. Unlike
            // ReplaceInvalidFileNameChars, this one has no null or empty guard.
            foreach (var ipc in System.IO.Path.GetInvalidPathChars())
            {
                value = value.Replace(ipc, '_');
            }
            return value;
        }

        public static string GetFileNameWithoutSpecialChars(this string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Removes slash, backslash and colon before GetFileName. Example: "C:\dir\a.txt"
                // loses its backslashes to give "C:dira.txt", then its colon to give "Cdira.txt",
                // which GetFileName returns unchanged.
                InvalidSpecialChars.ForEach((c) => { value = value.Replace(c, string.Empty); });
                value = System.IO.Path.GetFileName(value);
            }
            return value;
        }

        /// <summary>
        /// Replace invalid file name chars
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ReplaceInvalidFileNameChars(this string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                foreach (var ipc in System.IO.Path.GetInvalidFileNameChars())
                {
                    value = value.Replace(ipc, '_');
                }
            }
            return value;
        }

        public static string GetUserHostAddress(this System.Web.HttpRequest request)
        {
            // The forwarded header wins when it is present and not "unknown". Its first
            // comma-separated entry is kept, so "client, proxy1, proxy2" gives "client".
            string result = request?.ServerVariables["HTTP_X_FORWARDED_FOR"];
            if (string.IsNullOrEmpty(result) || result.Equals("unknown", StringComparison.OrdinalIgnoreCase))
            {
                result = request?.UserHostAddress;
            }
            else
            {
                result = result.Split(new[] { ',' })[0];
            }
            // Only an IPv4 address carries a port after a single ':'; an IPv6 address is kept whole.
            result = result.Count(c => c == ':') == 1 ? result.Split(new[] { ':' })[0] : result;
            return result;
        }

        public static string GetUserHostAddress(this System.ServiceModel.OperationContext context)
        {
            // WCF variant: it reads the forwarded header from the HTTP request property when there
            // is one, and otherwise the remote endpoint address.
            MessageProperties properties = context.IncomingMessageProperties;
            string result = string.Empty;
            if (properties.ContainsKey(HttpRequestMessageProperty.Name))
            {
                HttpRequestMessageProperty prop = properties[HttpRequestMessageProperty.Name] as HttpRequestMessageProperty;
                if (prop != null)
                {
                    result = prop.Headers["X-Forwarded-For"];
                }
            }
            if (string.IsNullOrEmpty(result) || result.Equals("unknown", StringComparison.OrdinalIgnoreCase))
            {
                var prop = properties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                result = prop?.Address;
            }
            // Unlike the HttpRequest variant, the comma split runs on both branches; a direct
            // endpoint address has no comma, so it passes through unchanged.
            result = result.Split(new[] { ',' })[0];
            // Only an IPv4 address carries a port after a single ':'; an IPv6 address is kept whole.
            result = result.Count(c => c == ':') == 1 ? result.Split(new[] { ':' })[0] : result;
            return result;
        }

        // https://stackoverflow.com/questions/3435956/how-to-repeat-a-task-for-a-specific-amount-of-milliseconds
        public static bool While(int millisecondsTimeout, Func<object[], bool> task, params object[] arguments)
        {
            // repeats approximates elapsed milliseconds in 1000 ms steps and ignores the task's
            // own run time. With a timeout of 2500 the task runs at steps 0, 1000 and 2000, and
            // false comes after about three seconds of sleeping. A timeout of zero or less returns
            // false without running the task.
            long repeats = 0;
            int millisecondPerRepeat = 1000;

            while (repeats < millisecondsTimeout)
            {
                if (task(arguments))
                    return true;

                Thread.Sleep(millisecondPerRepeat);
                repeats += millisecondPerRepeat;
            }

            return false;
        }

        /// <summary>
        /// Extension form of While; it only swaps the argument order.
        /// </summary>
        public static bool While(this Func<object[], bool> task, int millisecondsTimeout, params object[] arguments)
        {
            return While(millisecondsTimeout, task, arguments);
        }

        // https://stackoverflow.com/questions/14488796/does-net-provide-an-easy-way-convert-bytes-to-kb-mb-gb-etc
        public static string FormatBytes(this int value)
        {
            return FormatBytes(value, true);
        }

        public static string FormatBytes(this int value, bool iecCompliant)
        {
            return FormatBytes((long)value, iecCompliant);
        }

        public static string FormatBytes(this long value)
        {
            return FormatBytes(value, true);
        }

        public static string FormatBytes(this long value, bool iecCompliant)
        {
            // Suffixes run from largest to smallest, so unit starts at divisor to the fifth power
            // (PB) and shrinks one step per suffix.
            string[] suffix = iecCompliant ? new string[] { "PB", "TB", "GB", "MB", "KB", "Byte" } : new string[] { "PB", "TB", "GB", "MB", "KB", "Byte" };
            int divisor = iecCompliant ? 1024 : 1000;
            int exponent = suffix.Length - 1;

            long unit = (long)Math.Pow(divisor, exponent);
            foreach (string suffixUnit in suffix)
            {
                // If value exceeds the current unit then format and return.
                if (value > unit)
                {
                    // Only a value strictly above the unit is formatted in it. Example: 1536 first
                    // exceeds 1024, giving "1.5 KB" in the current culture, while exactly 1024
                    // falls through to unit 1 and gives "1,024 Byte". The format adds group
                    // separators and up to two decimals.
                    return String.Format("{0:###,###,###,##0.##} {1}", (decimal)value / unit, suffixUnit);
                }
                unit /= divisor;
            }

            // Reached only for values of 1 or less, including zero and negatives: 0 gives "0
            // Byte".
            return String.Format("{0:N0} {1}", value, suffix.Last());
        }

        public static string GetHashSHA256(string path)
        {
            // The result is a 64-character lowercase hex string, with each byte written as two
            // digits (0x0A becomes "0a"), or empty when the file does not exist.
            string result = string.Empty;
            if (File.Exists(path))
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    using (SHA256 hash = SHA256.Create())
                    {
                        foreach (byte b in hash.ComputeHash(stream))
                        {
                            result += b.ToString("x2");
                        }
                        return result;
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Substrings that GetFileNameWithoutSpecialChars deletes.
        /// </summary>
        private static readonly List<string> InvalidSpecialChars = new List<string>
        {
            "/", "\\", ":"
        };


        private static readonly char[] OPTIMIZEDSTRINGSEPARATORS = new char[] { ' ', '\r', '\n', '\t', ',', ';', '.', ':', '!', '?', '-', '+', '"', '\'', '\\', '/', '&', '(', ')', '[', ']' };
        /// <summary>
        /// de-DE uses a comma decimal and a dot grouping separator, en-US the reverse, so each
        /// number is parsed and printed in both conventions.
        /// </summary>
        private static readonly CultureInfo[] GETFORMATEDNUMBERSCULTURES = new CultureInfo[] { new CultureInfo("de-DE"), new CultureInfo("en-US") };
        /// <summary>
        /// N gives grouped output and F ungrouped output, each with 2, 1 or 0 decimals; G is the
        /// general format.
        /// </summary>
        private static readonly string[] GETFORMATEDNUMBERSFORMATS = new string[] { "N2", "N1", "N0", "F2", "F1", "F0", "G" };

        public static string GetOptimizedString(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            var formatednumbers = value.GetFormatedNumbers();
            // The variants are appended after the original text, and Trim drops the trailing space
            // when no number is found, so "abc" returns "abc".
            return (value + " " + formatednumbers).Trim();
        }

        /// <summary>
        /// Returns all formated numbers
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Returns alle formated numbers</returns>
        public static string GetFormatedNumbers(this string value)
        {
            return value.GetFormatedNumbers(false);
        }

        /// <summary>
        /// Returns all formated numbers
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Returns alle formated numbers</returns>
        public static string GetFormatedNumbers(this string value, bool includeRawNumbers)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            var result = new List<string>();
            // extract all raw numbers
            var numbers = Regex.Matches(value, "[-+]?[0-9.]*\\,?[0-9]+", RegexOptions.Compiled).Cast<Match>().Select((m) => m.Value).Distinct();
            if (includeRawNumbers)
            {
                result.AddRange(numbers);
            }
            var formated = new List<string>();
            foreach (var culture in GETFORMATEDNUMBERSCULTURES)
            {
                formated.AddRange(GetFormatedNumbers(numbers, culture));
            }
            result.AddRange(formated);
            // Distinct merges identical strings from different cultures or formats, such as "12"
            // from both F0 and G.
            return string.Join(" ", result.Distinct());
        }

        private static IEnumerable<string> GetFormatedNumbers(IEnumerable<string> numbers, CultureInfo culture)
        {
            return numbers
                .SelectMany((n) => new[] { n, n.GetFormatedNumbersReplace(".", ","), n.GetFormatedNumbersReplace(",", ".") })
                .SelectMany((s) => 
                {
                    double v;
                    // NumberStyles.Any lets '.' and ',' act as group or decimal separators
                    // according to the culture, so one spelling can parse to different values per
                    // culture; spellings that fail to parse add nothing.
                    if (!double.TryParse(s, NumberStyles.Any, culture, out v))
                    {
                        return new string[0];
                    }
                    // Each parsed value yields seven strings; 1234.5 gives "1,234.50" in en-US and
                    // "1.234,50" in de-DE under N2.
                    return GETFORMATEDNUMBERSFORMATS.Select((f) => v.ToString(f, culture));
                });
        }

        private static string GetFormatedNumbersReplace(this string value, string oldValue, string newValue)
        {
            int lastIndex;
            // Input comes back unchanged when any argument is empty or oldValue is absent, so "12"
            // stays "12".
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(oldValue) || string.IsNullOrEmpty(newValue) || ((lastIndex = value.LastIndexOf(oldValue)) < 0))
            {
                return value;
            }
            string before = value.Substring(0, lastIndex).Replace(oldValue, string.Empty).Replace(newValue, string.Empty);
            // Skipping newValue.Length past lastIndex matches the removed oldValue only when both
            // have the same length; both callers pass one-character strings.
            string after = value.Substring(lastIndex + newValue.Length).Replace(oldValue, string.Empty).Replace(newValue, string.Empty);
            return before + newValue + after;
        }
    }
}

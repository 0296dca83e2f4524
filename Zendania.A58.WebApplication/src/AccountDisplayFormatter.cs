using System;

namespace Zendania.A58.WebApplication
{
    /// <summary>
    /// Provides the functions required to customize formatting.
    /// </summary>
    public class AccountDisplayFormatter : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// Obtains a formatting object of the specified type.
        /// </summary>
        /// <param name="formatType"></param>
        /// <returns></returns>
        public object GetFormat(Type formatType)
        {
            // The formatter provides only itself, as ICustomFormatter, so string.Format calls
            // Format for every placeholder.
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }

            return null;
        }

        /// <summary>
        /// Get the arguments.
        /// </summary>
        /// <remarks>
        /// <see href="https://msdn.microsoft.com/en-us/library/txafckwd(v=vs.110).aspx#Anchor_9"/>
        /// </remarks>
        public object[] Arguments { get; }

        /// <summary>
        /// Blocks creation without arguments.
        /// </summary>
        private AccountDisplayFormatter() { }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="args"></param>
        public AccountDisplayFormatter(params object[] args)
        {
            // Holds the same arguments passed to string.Format. The alternate format looks at them
            // to see whether a given argument is null.
            Arguments = args;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Returning null makes string.Format fall back to default formatting. This happens
            // when another provider is used, for null arguments and for placeholders without a format.
            if (!Equals(formatProvider) || arg == null || format == null)
            {
                return null;
            }

            // The format "short;index,long" uses long when argument [index] is null, and short
            // otherwise. For example, "D3;2,D4" formats 97 as 0097 when argument 2 is null, and as
            // 097 otherwise.
            string[] parts = format.Split(';');
            string pattern = "{0:" + parts[0] + "}";

            if (parts.Length == 2)
            {
                parts = parts[1].Split(',');
                int index = Convert.ToInt32(parts[0]);
                string longFormat = "{0:" + parts[1] + "}";

                // An index beyond the arguments falls back to the short format.
                if (Arguments.Length >= index + 1 && Arguments[index] == null)
                {
                    return string.Format(longFormat, arg);
                }
            }

            return string.Format(pattern, arg);
        }

        private class Part
        {
            public int Index;
            public string Format;

            public Part(string[] values)
            {
                if (values.Length == 2)
                {
                    Index = Convert.ToInt32(values[0]);
                    Format = "{0:" + values[1] + "}";
                }
                else
                {
                    Index = int.MinValue;
                    Format = "{0}";
                }
            }
        }
    }
}

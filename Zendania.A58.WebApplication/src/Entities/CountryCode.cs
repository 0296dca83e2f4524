using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Zendania.A58.WebApplication.Entities
{
    /// <summary>
    /// Represents the country code
    /// </summary>
    public class CountryCode
    {
        #region Properties

        /// <summary>
        /// Gets all available codes
        /// </summary>
        public static IEnumerable<CountryCode> AvailableCodes;

        /// <summary>
        /// Identifier/Code
        /// </summary>
        [Display(Name = "Kürzel")]
        public string Code { get; }

        /// <summary>
        /// Name
        /// </summary>
        [Display(Name = "Bezeichnung")]
        public string Label { get; }

        /// <summary>
        /// Initializes static data
        /// </summary>
        static CountryCode()
        {
            // The list is built once per process, in the order of the enum's values. It is stored
            // as an array so callers cannot add to it by casting back to List.
            var availableCodes = new List<CountryCode>();

            // Code is the enum member name, not its number. Renaming a member therefore changes
            // the stored code.
            foreach (CountryCodeEnum value in System.Enum.GetValues(typeof(CountryCodeEnum)))
            {
                // Each entry uses the member name as its code and the display name from
                // GetDisplayName as its label.
                availableCodes.Add(new CountryCode(value));
            }

            AvailableCodes = availableCodes.ToArray();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="value">A <see cref="CountryCodeEnum"/> value</param>
        private CountryCode(CountryCodeEnum value)
            : this(value.ToString(), value.GetDisplayName())
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="code">Identifier/Code</param>
        /// <param name="label">Name</param>
        private CountryCode(string code, string label)
        {
            this.Code = code;
            this.Label = label;
        }

        #endregion
    }
}

namespace Zendania.A58.WebApplication.Entities
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// Stellt abrechnungsrelevante Adressdaten dar.
    /// </summary>
    [ComplexType]
    public class Address
    {
        #region Base Data
        /// <summary>
        /// Bezeichnung des Empfängers. Zur Anzeige in der Adresszeile.
        /// </summary>
        [Display(Name = "Bezeichnung")]
        public string Label { get; set; }
        /// <summary>
        /// Optionale Zusatzzeile A.
        /// </summary>
        [Display(Name = "Zusatzzeile 1")]
        public string AdditionalLineA { get; set; }
        /// <summary>
        /// Optionale Zusatzzeile B.
        /// </summary>
        [Display(Name = "Zusatzzeile 2")]
        public string AdditionalLineB { get; set; }
        /// <summary>
        /// Straße (und ggf. Hausnummer) des Empfängers.
        /// </summary>
        [Display(Name = "Straße")]
        public string Street { get; set; }
        /// <summary>
        /// Hausnummer; mit „-“ getrennt auch für Hausnummerzusatz, z.B. „8-II“.
        /// </summary>
        [Display(Name = "Hausnummer")]
        public string StreetNumber { get; set; }
        /// <summary>
        /// Postleitzahl gem. Straße.
        /// </summary>
        [Display(Name = "Postleitzahl")]
        public string PostCode { get; set; }
        /// <summary>
        /// Stadt / Ort des Empfängers.
        /// </summary>
        [Display(Name = "Ort")]
         public string Location { get; set; }
        /// <summary>
        /// Ländercode gem. ISO 3166-1 ALPHA-2. Der Standardwert ist DE.
        /// </summary>
        [Display(Name = "Ländercode")]
        [StringLength(2)]
        [RegularExpression(@"^([A-Z]{2})?$", ErrorMessage = "Der Ländercode muss einem Wert gem. ISO 3166-1 ALPHA-2 entsprechen.")]
        public string CountryCode { get; set; }
        /// <summary>
        /// E-Mail-Adresse des Empfängers, an die die RechnungV 2.0 ausgegeben werden soll, sofern als Sendeweg EMAIL gewählt wurde.
        /// </summary>
        [Display(Name = "E-Mail-Adresse")]
        [EmailAddress]
        public string EmailAddress { get; set; }
        /// <summary>
        /// Telefonnummer des Empfängers.
        /// </summary>
        [Display(Name = "Telefonnummer")]
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Webseite des Empfängers.
        /// </summary>
        [Display(Name = "Internetadresse")]
        public string WebAddress { get; set; }
        /// <summary>
        /// Name des Bankkontoinhabers.
        /// </summary>
        [Display(Name = "Kontoinhaber")]
        public string AccountOwner { get; set; }
        /// <summary>
        /// Name des Kreditinstituts.
        /// </summary>
        [Display(Name = "Kreditinstitut")]
        public string CreditInstitution { get; set; }
        /// <summary>
        /// Bankverbindung in Form des IBAN (nach ISO 13616:2020).
        /// </summary>
        [Display(Name = "IBAN")]
        [StringLength(34)]
        public string Iban { get; set; }
        /// <summary>
        /// Ein BIC eines Kreditinstituts wird nach erfolgter zwischenstaatlicher Abstimmung bei Ueberweisungen in den Europäischen Wirtschaftsraum nicht mehr benötigt (Zweite Zahlungsdienste-Richtlinie und den hierzu ergangenen Verlautbarungen im BGBl vom 17.03.2017 und 13.05.2021).
        /// </summary>
        [Display(Name = "BIC")]
        [StringLength(11)]
        public string Bic { get; set; }
        /// <summary>
        /// RegisterType entsprechend der Werte im OASIS UBL BT-149 code data.
        /// </summary>
        [Display(Name = "Registerart")]
        public RegisterType RegisterType { get; set; }
        /// <summary>
        /// Registergericht, z. B. „Amtsgericht Charlottenburg“.
        /// </summary>
        [Display(Name = "Registergericht")]
        public string RegisterCourt { get; set; }
        /// <summary>
        /// Registernummer ohne Registerart, z. B. „123456 B“.
        /// </summary>
        [Display(Name = "Registernummer")]
        [StringLength(15)]
        public string RegisterNumber { get; set; }
        /// <summary>
        /// Bezeichnung laut Registergericht.
        /// </summary>
        [Display(Name = "Bezeichnung lt. Registergericht")]
        public string RegisterLabel { get; set; }
        /// <summary>
        /// Ort mit Ländercode gem. ISO 3166-1 ALPHA-2 (z. B. „Berlin, DE“).
        /// </summary>
        [Display(Name = "Sitz des Unternehmens")]
        public string RegisterLocation { get; set; }
        /// <summary>
        /// Inhaber / Geschäftsführer etc.
        /// </summary>
        [Display(Name = "Geschäftsführung")]
        public string Management { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Initialisiert eine Instanz der <see cref="Address"/>-Klasse. Hierbei wird stets "DE" als Standardwert für den Ländercode Country
        /// verwendet.
        /// </summary>
        public Address()
        {
            // The default only covers objects created in code: when Entity Framework loads an
            // entity holding this complex type, it runs this constructor and then overwrites
            // CountryCode with the stored column value, so a row stored without a country code
            // comes back as null, not "DE". Callers that clear the field on purpose keep that
            // choice, because the regular expression on CountryCode accepts an empty value as well
            // as exactly two capital letters. Null also passes, since the validation attributes
            // skip null values. A replacement default must stay within both rules: "AT" is valid,
            // while "de" fails the pattern and "DEU" fails both the pattern and the two-character
            // length limit. Values are checked only for form, not against the list of assigned
            // country codes, so an unassigned pair such as "XX" still validates. Keep this
            // assignment in the constructor, because a property initializer elsewhere would be
            // harder to spot when the rules above change.
            this.CountryCode = "DE";
        }
        #endregion
    }
}

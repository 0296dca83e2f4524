/*
 * Splits one semicolon-separated address record into named fields by fixed position and keeps the
 * raw string in CobolAddressString. Location and contact fields can only be set here, while the
 * name-related ones stay writable afterwards.
 */
namespace Zendania.A03.Framework.DataTypes
{
    public class AddressInformation
    {
        public string CobolAddressString { get; private set; }
        public string Anrede { get; set; }
        public string Berufsbezeichnung { get; set; }
        public string Titel { get; set; }
        public string Vorname { get; set; }
        public string Nachname { get; set; }
        public string Namenszusatz { get; set; }
        public string Ort { get; private set; }
        public string Strasse { get; private set; }
        public string Postleitzahl { get; private set; }
        public string Email { get; private set; }
        public string Telefon { get; private set; }

        public AddressInformation(string cobolAddressString)
        {
            CobolAddressString = cobolAddressString;
            // The record needs at least eleven fields. Fewer make the reads below throw
            // IndexOutOfRangeException, extra fields are ignored, and an empty field gives an
            // empty string, not null.
            var adresse = cobolAddressString.Split(';');

            Anrede = adresse[0];
            Berufsbezeichnung = adresse[1];
            Titel = adresse[2];
            Vorname = adresse[3];
            Nachname = adresse[4];
            Namenszusatz = adresse[5];
            Ort = adresse[6];
            Strasse = adresse[7];
            Postleitzahl = adresse[8];
            Email = adresse[9];
            Telefon = adresse[10];
        }
    }
}

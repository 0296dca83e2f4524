/*
 * Document types with German display names, each sorted into one of the Category letters A to D.
 * Values run from 1 to 22 without gaps, and no member is zero, so default(DocumentType) names no
 * member. Members are listed in numeric order.
 */
namespace Zendania.A58.WebApplication
{
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;

    public enum DocumentType
    {
        /// <summary>
        /// Order is set on only six members. DisplayAttribute.GetOrder returns null for the rest,
        /// so any sort on it must handle missing values.
        /// </summary>
        [Category("A"), Display(Name = "Rechnung", Order = 1)]
        Rechnung = 1,

        [Category("A"), Display(Name = "Gutschrift", Order = 2)]
        Gutschrift = 2,

        [Category("A"), Display(Name = "Kassenbeleg", Order = 3)]
        Kassenbeleg = 3,

        [Category("D"), Display(Name = "Vertrag", Order = 5)]
        Vertrag = 4,

        /// <summary>
        /// Category C holds these three members; A and D hold seven each, and B holds five.
        /// </summary>
        [Category("C"), Display(Name = "Steuerbescheid")]
        Steuerbescheid = 5,

        [Category("C"), Display(Name = "Steuererklärung")]
        Steuererklärung = 6,

        [Category("C"), Display(Name = "Anmeldesteuer")]
        Anmeldesteuer = 7,

        [Category("D"), Display(Name = "Antrag")]
        Antrag = 8,

        [Category("B"), Display(Name = "Jahresabschlussauswertung")]
        Jahresabschlussauswertung = 9,

        [Category("B"), Display(Name = "Laufende Auswertung")]
        LaufendeAuswertung = 10,

        [Category("B"), Display(Name = "Anfangsbilanzauswertung")]
        Anfangsbilanzauswertung = 11,

        [Category("D"), Display(Name = "Korrespondenz", Order = 6)]
        Korrespondenz = 12,

        [Category("D"), Display(Name = "Formular")]
        Formular = 13,

        [Category("D"), Display(Name = "Notiz")]
        Notiz = 14,

        [Category("A"), Display(Name = "Angebot")]
        Angebot = 15,

        [Category("A"), Display(Name = "Auftrag")]
        Auftrag = 16,

        [Category("A"), Display(Name = "Lieferschein")]
        Lieferschein = 17,

        [Category("B"), Display(Name = "Stammdatenauswertung")]
        Stammdatenauswertung = 18,

        [Category("B"), Display(Name = "Controllingauswertung")]
        Controllingauswertung = 19,

        [Category("A"), Display(Name = "Kontoauszug", Order = 6)]
        Kontoauszug = 20,

        [Category("D"), Display(Name = "Abrechnung")]
        Abrechnung = 21,

        [Category("D"), Display(Name = "Nachweis")]
        Nachweis = 22
    }
}

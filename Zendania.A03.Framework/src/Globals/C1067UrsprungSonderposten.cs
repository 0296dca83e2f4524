/*
 * Enumeration numbered 1 to 10 in which every member carries a Display attribute;
 * DisplayAttribute.Name, read through GetName, returns the text given here, so the member name
 * itself need not be shown.
 */
using System.ComponentModel.DataAnnotations;

namespace Zendania.A03.Framework.Globals;

public enum C1067UrsprungSonderposten
{
    /// <summary>
    /// Display names contain characters such as ä, ü and §, so any export of them needs a
    /// Unicode-capable encoding.
    /// </summary>
    [Display(Name = "Veräußerungsgewinn nach §6b i.V. mit 6c EStG, R35 EStR")]
    Veraeusserungsgewinn = 1,
    [Display(Name = "Rücklage für Ersatzbeschaffung EStR 6.6")]
    RuecklageErsatzbeschaffung = 2,
    [Display(Name = "Investitionszuschuss EStR 6.5")]
    Investitionszuschuss = 3,
    [Display(Name = "Übertragung auf Ersatzgut")]
    UebertragungErsatzgut = 4,
    [Display(Name = "Sonderabschreibung §7g Abs.1 und 2 EstG")]
    Sonderabschreibung = 5,
    [Display(Name = "Gewinnmindernde AK/HK Kürzung §7g Abs. 2 EstG")]
    GewinnminderndeAKHKKuerzung = 6,
    [Display(Name = "Ansparabschreibung §7g Abs. 3-6 EStG")]
    Ansparabschreibung7g36 = 7,
    [Display(Name = "Ansparabschreibung §7g Abs. 7-8 EStG")]
    Ansparabschreibung7g78 = 8,
    [Display(Name = "Viehrücklage")]
    Viehruecklage = 9,
    [Display(Name = "Bewertung von Feldinventar")]
    BewertungFeldinventar = 10,
}

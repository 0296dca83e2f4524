/*
 * Enumeration numbered 80 to 83 in which every member carries a Display attribute with readable
 * text, so a default instance, 0, has neither a member nor a text.
 */
using System.ComponentModel.DataAnnotations;

namespace Zendania.A03.Framework.Globals;

public enum C1065UrsprungMinderwert
{
    [Display(Name = "Einbringung eines Wirtschaftsguts")]
    EinbringungWG = 80,
    [Display(Name = "Einbringung eines Wirtschaftsguts nach §6 Abs. 5 Satz 3 EStG")]
    EinbringungWGp6 = 81,
    [Display(Name = "Einbringung eines Wirtschaftsguts nach §20 UmwStG")]
    EinbringungWGp20 = 82,
    [Display(Name = "Einbringung eines Wirtschaftsguts nach §24 UmwStG")]
    EinbringungWGp24 = 83,
}

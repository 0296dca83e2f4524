/*
 * Enumeration numbered 1 to 4 whose members each carry a Display attribute holding a full sentence
 * ending in a period, ready to show as is.
 */
using System.ComponentModel.DataAnnotations;

namespace Zendania.A03.Framework.Globals;

public enum C1068Betraganpassungsgrund
{
    [Display(Name = "Auf der Anlage wurde ein Abgang erfasst.")]
    Anlagenabgang = 1,
    [Display(Name = "Die Anlage wurde auf Restnutzungsdauer umgestellt.")]
    UmstellungAufRND = 2,
    [Display(Name = "Auf der Anlage wurde ein Teilabgang erfasst.")]
    Anlagenteilabgang = 3,
    [Display(Name = "Auf der Anlage wurde eine Umbuchung erfasst.")]
    Anlagenumbuchung = 4,
}

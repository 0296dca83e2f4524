/*
 * Enumeration numbered 1 to 7; two members carry Display attributes whose Name gives text to show
 * instead of the member name.
 */
using System.ComponentModel.DataAnnotations;

namespace Zendania.A03.Framework.Globals;

public enum C1033SoPoVorgangsart
{
    Einstellung = 1,
    [Display(Name = "Auflösung")]
    Aufloesung = 2,
    Vortrag = 3,
    Sonderabschreibung = 4,
    Gewinnzuschlag = 5,
    [Display(Name = "Manuelle Aufl.")]
    AufloesungManuell = 6,
    Anlagenabgang = 7
}

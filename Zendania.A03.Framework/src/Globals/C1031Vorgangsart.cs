/*
 * Enumeration numbered 1 to 6 with no zero member; Aufloesung carries a Display attribute holding
 * its readable name.
 */
using System.ComponentModel.DataAnnotations;

namespace Zendania.A03.Framework.Globals;

public enum C1031Vorgangsart
{
    Einstellung = 1,
    [Display(Name = "Auflösung")]
    Aufloesung = 2,
    RueckgaengigmachungAktuellesWJ = 3,
    RueckgaengigmachungWJEinstellung = 4,
    RueckgaengigmachungAktuellesWJUndEinstellung = 5,
    NichtVortragen = 6
}

/*
 * Reference numbering modes with German display names; None is zero and is the default.
 */
namespace Zendania.A58.WebApplication
{
    using System.ComponentModel.DataAnnotations;

    public enum AutoReferenceType
    {
        [Display(Name = "Kein")]
        None = 0,

        [Display(Name = "Standard")]
        Default = 1,

        [Display(Name = "Benutzerdefiniert")]
        User = 2
    }
}

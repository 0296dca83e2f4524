/*
 * Document groups with German display names; All is zero, so default(DocumentGroup) is All.
 */
namespace Zendania.A58.WebApplication
{
    using System.ComponentModel.DataAnnotations;

    public enum DocumentGroup
    {
        [Display(Name = "Alle")]
        All = 0,

        [Display(Name = "Berater")]
        Accountant = 1,

        [Display(Name = "Mandant")]
        Client = 2
    }
}

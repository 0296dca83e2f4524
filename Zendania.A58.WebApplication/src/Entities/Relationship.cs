/*
 * Kinds of relationship a party can have, shown to users with German display names.
 */
namespace Zendania.A58.WebApplication.Entities
{
    public enum Relationship
    {
        /// <summary>
        /// None is explicitly zero, so it is the enum's default; the remaining members take 1, 2
        /// and 3 in declaration order.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Keine")]
        None = 0,
        [System.ComponentModel.DataAnnotations.Display(Name = "Organisation")]
        Organization,
        [System.ComponentModel.DataAnnotations.Display(Name = "Berater")]
        Consultant,
        [System.ComponentModel.DataAnnotations.Display(Name = "Betrieb")]
        Company
    }
}

/*
 * Kinds of document position, shown to users with German display names.
 */
namespace Zendania.A58.WebApplication.Entities
{
    public enum PositionType
    {
        /// <summary>
        /// Values are set explicitly, so the numbers stay fixed if members are reordered.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Artikel")]
        Article = 0,
        [System.ComponentModel.DataAnnotations.Display(Name = "Text")]
        Text = 1
    }
}

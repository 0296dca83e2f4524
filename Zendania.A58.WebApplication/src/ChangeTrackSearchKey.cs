/*
 * Two-member enum; by default numbering A is zero and B is one.
 */
namespace Zendania.A58.WebApplication
{
    public enum ChangeTrackSearchKey
    {
        A,
        B,
    }
}

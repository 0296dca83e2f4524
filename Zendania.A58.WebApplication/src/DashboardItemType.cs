/*
 * Three members numbered 0, 1 and 2; Normal is the default.
 */
namespace Zendania.A58.WebApplication
{
    public enum DashboardItemType
    {
        Normal,
        Initial,
        Final
    }
}

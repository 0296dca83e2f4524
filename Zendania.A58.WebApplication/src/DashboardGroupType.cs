/*
 * Three members, numbered 0 to 2 in declaration order.
 */
namespace Zendania.A58.WebApplication
{
    public enum DashboardGroupType
    {
        EconomicEvaluation,
        BackReport,
        ProfitLoosBalanceSheet        
    }
}

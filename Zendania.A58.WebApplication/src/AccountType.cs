/*
 * Account kinds with German descriptions; CashAccount has the explicit value 1709.
 */
namespace Zendania.A58.WebApplication
{
    using System.ComponentModel;
    
    public enum AccountType
    {
        [Description("Standardkonto")]
        Default = 0,
        [Description("Kassenkonto")]
        CashAccount = 1709,
    }
}

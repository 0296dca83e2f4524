/*
 * Bit flags that combine, e.g. Fiscal | Commercial gives 5.
 */
using System;

namespace Zendania.A58.WebApplication
{
    [Flags]
    public enum DashboardValueType
    {
        None = 0,
        Fiscal = 1,
        Economical = 2,
        Commercial = 4
    }
}

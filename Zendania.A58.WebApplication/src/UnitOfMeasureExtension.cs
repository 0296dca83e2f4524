/*
 * Splits a unit's description at '|'. The abbreviation is the first part and the code is the
 * second. GetUnitCode throws IndexOutOfRangeException when the description has no '|'.
 */
using System;
using System.Data.Entity.Migrations;
using System.Web;
using System.Web.Configuration;

namespace Zendania.A58.WebApplication
{
    public static class UnitOfMeasureExtension
    {
        public static string GetUnitAbbreviation(this UnitOfMeasure value)
        {
            return value.GetDescription().Split('|')[0];
        }

        public static string GetUnitCode(this UnitOfMeasure value)
        {
            return value.GetDescription().Split('|')[1];
        }

    }
}

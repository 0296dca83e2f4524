/*
 * Builds one message from an exception and its chain of InnerException links, putting each inner
 * message on a new line after "-->", so an outer "A" wrapping "B" gives "A\n--> B".
 */
using System;

namespace Zendania.A03.Framework.DataTypes
{
    public static class ExceptionExtensions
    {
        public static string GetFullMessage(this Exception ex)
        {
            if (ex.InnerException != null)
            {
                return ex.Message + "\n--> " + GetFullMessage(ex.InnerException);
            }

            return ex.Message;
        }
    }
}

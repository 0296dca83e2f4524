/*
 * Shared helpers for both sides of C042. Trim cleans strings, GetParameters checks and unpacks the
 * request dictionary, MaskPassword gives a copy that is safe for logging, and HandleException
 * rethrows database errors as plain exceptions with readable messages.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using System.Text;

namespace Zendania.A05.Service.C042
{
    internal static class Helpers
    {
        public static string Trim(string value)
        {
            // Everything from the first NUL character on is dropped, then whitespace is trimmed:
            // "ab \0xy" becomes "ab". A null value throws.
            return value.Split('\x00')[0].Trim();
        }

        public static bool GetParameters(Dictionary<string, object> parameters, out int senderId, out string password, out bool isTestEnvironment)
        {
            senderId = 0;
            password = null;
            isTestEnvironment = false;

            // All three keys must exist. SenderId must be a boxed long (a boxed int fails),
            // Password a non-null string and IsTestEnvironment a bool; otherwise the outs stay 0,
            // null and false.
            if (parameters.ContainsKey("SenderId") && parameters.ContainsKey("Password") && parameters.ContainsKey("IsTestEnvironment"))
            {
                object senderIdValue = parameters["SenderId"];
                string passwordValue = parameters["Password"] as string;

                if (senderIdValue is long)
                {
                    if (passwordValue != null)
                    {
                        object testEnvironmentValue = parameters["IsTestEnvironment"];

                        if (testEnvironmentValue is bool)
                        {
                            // Outside a checked context, a long beyond the int range wraps rather
                            // than throwing.
                            senderId = (int)(long)senderIdValue;
                            password = passwordValue;
                            isTestEnvironment = (bool)testEnvironmentValue;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public static Dictionary<string, object> MaskPassword(Dictionary<string, object> parameters)
        {
            if (parameters == null)
                return null;

            // Copying leaves the caller's dictionary unchanged; only an existing Password key is
            // replaced.
            Dictionary<string, object> masked = new Dictionary<string, object>(parameters);

            if (masked.ContainsKey("Password"))
                masked["Password"] = "***";

            return masked;
        }

        /// <summary>
        /// Throws for every non-null exception and returns quietly for null. The new exception
        /// keeps only a message, not the original type or stack trace. Validation errors become one
        /// "Property = message" line each.
        /// </summary>
        public static void HandleException(Exception e)
        {
            if (e is DbEntityValidationException)
            {
                DbEntityValidationException dbEx = (DbEntityValidationException)e;
                var sb = new StringBuilder();

                foreach (var error in dbEx.EntityValidationErrors.SelectMany(eve => eve.ValidationErrors))
                {
                    sb.AppendLine($"{error.PropertyName} = {error.ErrorMessage}");
                }

                throw new Exception(sb.ToString());
            }
            else if (e is DbUpdateException)
            {
                throw new Exception(e.InnerException.InnerException.Message);
            }
            else if (e != null)
            {
                throw new Exception(e.Message);
            }
        }
    }
}

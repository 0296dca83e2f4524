/*
 * Server side of the C042 exchange. Authenticate unpacks the sender id, password and test flag,
 * opens the production or test database, checks the sender against "C042" and logs the result.
 * Transfer is called by Caller after a successful Authenticate. It turns the JSON payload into a
 * D2KA entity, logs its label and length and stores it, returning true once SaveChanges succeeds.
 * Every log entry uses a copy of the parameters with the password replaced.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using Newtonsoft.Json.Linq;
using Zendania.A58.WebService;
using PervasiveEntities;
using PervasiveEntities.Entities;

namespace Zendania.A05.Service.C042
{
    public class Entries : IServiceAssembly
    {
        /// <summary>
        /// Defaults to Failed when parameters are missing or invalid. The password is
        /// masked before logging.
        /// </summary>
        public static ValidationResult Authenticate(Dictionary<string, object> parameters)
        {
            ValidationResult validationResult = ValidationResult.Failed;

            /* parameters - required */
            if (Helpers.GetParameters(parameters, out int senderId, out string password, out bool isTestEnvironment))
            {
                using (DatabaseContext context = new DatabaseContext(isTestEnvironment))
                {
                    // The out argument replaces the Failed default with the outcome of the check.
                    context.IsSenderValid(senderId, password, "C042", out validationResult);
                    context.LoggerWrite(LogEntryArea.Transfer, LogEntryType.Information, $"Result: {validationResult}", Helpers.MaskPassword(parameters));
                }
            }

            return validationResult;
        }

        public static bool Transfer(JObject data, Dictionary<string, object> parameters)
        {
            /* parameters - required */
            if (Helpers.GetParameters(parameters, out int senderId, out string password, out bool isTestEnvironment))
            {
                using (DatabaseContext context = new DatabaseContext(isTestEnvironment))
                {
                    // ToObject maps the JSON properties onto the Label and Content of the
                    // transport class below.
                    D2KA d2ka = data.ToObject<D2KA>();

                    PervasiveEntities.Entities.D2KA record = new PervasiveEntities.Entities.D2KA(d2ka.Label, d2ka.Content);
                    context.LoggerWrite(LogEntryArea.Transfer, LogEntryType.Information, $"Label: {record.Label}; Length: {record.Content.Length}", Helpers.MaskPassword(parameters));

                    try
                    {
                        context.D2KA.Add(record);
                        context.SaveChanges();
                        return true;
                    }
                    catch (Exception e)
                    {
                        // The error is logged before HandleException rethrows it, so this path
                        // ends in an exception and never reaches return false.
                        context.LoggerWrite(LogEntryArea.Transfer, LogEntryType.Error, $"{e}", Helpers.MaskPassword(parameters));
                        Helpers.HandleException(e);
                    }
                }
            }

            // Reached only when the parameters are missing or of the wrong type.
            return false;
        }
    }

    /// <summary>
    /// Transport shape sent by Caller and read by Transfer, kept apart from the database entity of
    /// the same name.
    /// </summary>
    public class D2KA
    {
        public string Label { get; set; }
        public byte[] Content { get; set; }
    }
}

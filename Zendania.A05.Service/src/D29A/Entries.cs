/*
 * Server side of the license check. It unpacks LicenseKey and Version, maps the key to an address
 * id, looks up the stored record for that address and version, and compares its hash with the
 * client's. A payload with IsNewer set is returned only when the hashes differ. Every outcome is
 * logged with the parameters, and all other cases return a default D29A with IsNewer false and
 * empty arrays.
 */
using Zendania.A58.WebService;
using PervasiveEntities;
using PervasiveEntities.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zendania.A05.Service.D29A
{
    public class Entries : IServiceAssembly
    {
        public static D29A CheckForNewerLicense(byte[] hash, Dictionary<string, object> parameters)
        {
            // The context is opened before the parameter check so that missing parameters can be
            // logged too.
            using (DatabaseContext context = new DatabaseContext())
            {
                /* parameters - required */
                if (Helpers.GetParameters(parameters, out int licenseKey, out string version))
                {
                    int addressId = context.GetAddressId(licenseKey);

                    // find corresponding record
                    PervasiveEntities.Entities.D29A newest = context.D29A.FirstOrDefault(f => f.AddressId == addressId && f.Version == version);

                    /* results */
                    if (newest != null)
                    {
                        // Any byte difference counts as newer; the dates are not compared.
                        if (!newest.Hash.SequenceEqual(hash))
                        {
                            D29A d29a = new D29A
                            {
                                IsNewer = true,
                                DatFile = newest.DatFile,
                                TxtFile = newest.TxtFile,
                                LastWriteTime = newest.LastWriteTime
                            };

                            context.LoggerWrite(LogEntryArea.Global, LogEntryType.Information, $"A newer record was found (Length: {d29a.DatFile.Length}; DateTime: {d29a.LastWriteTime}).", parameters);
                            return d29a;
                        }
                        else
                            context.LoggerWrite(LogEntryArea.Global, LogEntryType.Information, $"An identical record was found.", parameters);
                    }
                    else
                        context.LoggerWrite(LogEntryArea.Global, LogEntryType.Information, $"No matching record was found.", parameters);
                }
                else
                    context.LoggerWrite(LogEntryArea.Global, LogEntryType.Error, $"Missing parameters.", parameters);
            }

            return new D29A();
        }
    }

    public class D29A
    {
        /// <summary>
        /// Non-null defaults mean a default response never carries null arrays.
        /// </summary>
        public bool IsNewer { get; set; } = false;
        public byte[] DatFile { get; set; } = new byte[] { };
        public byte[] TxtFile { get; set; } = new byte[] { };
        public DateTime LastWriteTime { get; set; } = DateTime.MinValue;
    }
}

/*
 * Client-side wrappers that connect a ServiceClient and ask it to run a named method of Entries,
 * found by assembly file path and class name. GetBAnzRecords sends the date, writes the returned
 * BAnz object as XML to the given path and reports whether a client could be connected.
 * GetAllBAnzRecords returns the LOGA list from the service, or an empty list when Connect returns
 * null.
 */
using Zendania.A58.WebService.ServiceReference;
using PervasiveEntities.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Zendania.A05.Service.BAnz
{
    public static class Caller
    {
        /// <summary>
        /// Relative path built from this assembly's own file name; it is passed to Execute with the
        /// class and method name on every call.
        /// </summary>
        private static readonly string ASSEMBLYFILE = $".\\nlbw\\programm\\{Path.GetFileName(typeof(Caller).Assembly.Location)}";
        private static readonly string ASSEMBLYCLASS = typeof(Entries).FullName;

        public static bool GetBAnzRecords(string path, DateTime date)
        {
            using (ServiceClient client = ServiceClient.Connect(false, true))
                if (client != null)
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>
                    {
                        { nameof(date), date }
                    };

                    // nameof(date) makes the key "date", the key Entries reads.
                    var results = client.Execute<BAnz>(ASSEMBLYFILE, ASSEMBLYCLASS, nameof(Entries.GetBAnzRecords), parameters);

                    XmlSerializer xs = new XmlSerializer(typeof(BAnz));

                    // File.Create overwrites an existing file at path.
                    using (FileStream fs = File.Create(path))
                    {
                        xs.Serialize(fs, results);
                    }
                    return true;
                }
            // False only when Connect returned null; exceptions from Execute or serialization
            // propagate.
            return false;

        }


        public static List<LOGA> GetAllBAnzRecords()
        {
            List<LOGA> lst = new List<LOGA>();

            using (ServiceClient client = ServiceClient.Connect())
                if (client != null)
                {
                    return client.Execute<List<LOGA>>(ASSEMBLYFILE, ASSEMBLYCLASS, nameof(Entries.GetAllBAnzRecords));
                }
            return lst;

        }
    }
}

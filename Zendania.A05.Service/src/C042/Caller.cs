/*
 * Client side of the C042 file exchange. Transfer trims its inputs and checks the test
 * environment, stopping on Abort. It connects and authenticates through Entries.Authenticate, and
 * only after success reads the file at path and sends it as a D2KA to Entries.Transfer. Each
 * validation outcome is mapped to a ResultCode. SaveTo works the other way: it reads stored D2KA
 * records from the local database, oldest first, writes each to a free file name in a folder and
 * deletes the record once the file is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zendania.A05.Service.C042
{
    public static class Caller
    {
        private static readonly string ASSEMBLYFILE = $".\\nlbw\\programm\\{Path.GetFileName(typeof(Caller).Assembly.Location)}";
        private static readonly string ASSEMBLYFILE_TEST = $".\\nlbw_test\\programm\\{Path.GetFileName(typeof(Caller).Assembly.Location)}";
        private static readonly string ASSEMBLYCLASS = typeof(Entries).FullName;

        public static int Transfer(string senderId, string password, string path)
        {
            // A sender id that does not parse leaves 0, which is sent as the sender id; the
            // ResultCode is cast to int for callers that need a number.
            int.TryParse(Helpers.Trim(senderId), out int parsedSenderId);
            return (int)Transfer(parsedSenderId, password, path);
        }

        public static ResultCode Transfer(int senderId, string password, string path)
        {
            password = Helpers.Trim(password);
            path = Helpers.Trim(path);

            /* determine the test environment */
            var testEnvironment = Common.TestEnvironment.Check();

            if(testEnvironment == Common.TestEnvironmentResult.Abort)
            {
                return ResultCode.Abort;
            }

            bool isTestEnvironment = testEnvironment == Common.TestEnvironmentResult.True;

            // When Connect returns null, no request is made and ConnectionFailed is returned.
            using (Zendania.A58.WebService.ServiceReference.ServiceClient client = Zendania.A58.WebService.ServiceReference.ServiceClient.Connect())
                if (client != null)
                {
                    /* send request */
                    Dictionary<string, object> parameters = new Dictionary<string, object>
                    {
                        { "SenderId", senderId },
                        { "Password", password },
                        { "IsTestEnvironment", isTestEnvironment }
                    };

                    // The test flag selects the assembly under nlbw_test; the same path is used
                    // for both calls, so authentication and transfer reach the same assembly.
                    string assemblyFile = (isTestEnvironment == true) ? ASSEMBLYFILE_TEST : ASSEMBLYFILE;

                    var validationResult = client.Execute<PervasiveEntities.ValidationResult>(assemblyFile, ASSEMBLYCLASS, nameof(Entries.Authenticate), parameters);

                    if (validationResult == PervasiveEntities.ValidationResult.Successfull)
                    {
                        /* show dialogs */
                        client.ProgressDialogOptions.Enabled = true;

                        string label = Path.GetFileName(path);
                        // ReadAllBytes throws if the file is missing or locked, and the whole file
                        // is held in memory.
                        byte[] content = File.ReadAllBytes(path);

                        D2KA d2ka = new D2KA
                        {
                            Label = label,
                            Content = content
                        };

                        // The parameters go along again because the server's Transfer reads the
                        // test flag from them to choose its database, and returns false when they
                        // are missing.
                        return client.Execute<bool, D2KA>(assemblyFile, ASSEMBLYCLASS, nameof(Entries.Transfer), d2ka, parameters) ? ResultCode.Success : ResultCode.Failed;
                    }
                    else
                        switch (validationResult)
                        {
                            case PervasiveEntities.ValidationResult.SenderPasswordValidationFailed: return ResultCode.AuthenticationFailedSenderPassword;
                            case PervasiveEntities.ValidationResult.ProductValidationFailed: return ResultCode.AuthenticationFailedProduct;
                            // Failed and any unlisted value both fall to AuthenticationFailed.
                            case PervasiveEntities.ValidationResult.Failed:
                            default: return ResultCode.AuthenticationFailed;
                        }
                }

            return ResultCode.ConnectionFailed;
        }

        public static void SaveTo(string path)
        {
            // Defaults to the production database.
            SaveTo(path, false);
        }

        public static void SaveTo(string path, bool isTestEnvironment)
        {
            path = Helpers.Trim(path);
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(path);

            using (PervasiveEntities.DatabaseContext context = new PervasiveEntities.DatabaseContext(isTestEnvironment))
            {
                var d2ka = context.D2KA.OrderBy(i => i.LastWriteTime).ToList();

                foreach (var item in d2ka)
                {
                    string baseName = Path.GetFileNameWithoutExtension(item.Label);
                    string extension = Path.GetExtension(item.Label);
                    // The counter starts at the number of files beginning with baseName. The
                    // format prints zero as nothing and other values with at least two digits
                    // after a hyphen. Example: no matches gives "a.txt"; "a.txt" and "a-01.txt"
                    // present gives counter 2 and "a-02.txt"; 100 gives "a-100".
                    int counter = Directory.GetFiles(path, $"{baseName}*").Length;
                    string filePath = Path.Combine(path, $"{baseName}{counter:-00;-00;#}{extension}");

                    // The wildcard also counts other names that start with baseName, so the loop
                    // moves on until it finds a free name.
                    while (File.Exists(filePath))
                    {
                        filePath = Path.Combine(path, $"{baseName}{++counter:-00;-00;#}{extension}");
                    }

                    try
                    {
                        File.WriteAllBytes(filePath, item.Content);
                        File.SetLastWriteTime(filePath, item.LastWriteTime);
                        // The record is removed only after the file and its timestamp are written;
                        // SaveChanges runs per item, so earlier items stay committed if a later
                        // one fails.
                        context.D2KA.Remove(item);
                        context.SaveChanges();
                    }
                    catch (Exception e)
                    {
                        // delete invalid content possibly written to file
                        try { File.Delete(filePath); } catch { }
                        // HandleException throws for any non-null exception, so the first failure
                        // ends the loop and leaves the rest of the records in the database.
                        Helpers.HandleException(e);
                    }
                }
            }
        }
    }
}

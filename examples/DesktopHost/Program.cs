// The example does the desktop program's part and no more: the native desktop program (Windows,
// COBOL) loads the framework and calls the service callers of Zendania.A05.Service. Here the
// native-core stand-in is installed and each command makes one such call against the running
// service host, printing the result code or output.
using System;
using System.Globalization;
using System.IO;
using NativeHost;
using Zendania.A03.ManagedWrapper;
using Zendania.A05.Service.C042;

namespace DesktopHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Wrapper.Core = new CoreStandIn();
            try
            {
                switch (args.Length > 0 ? args[0] : "")
                {
                    case "transfer" when args.Length == 4:
                        int code = Zendania.A05.Service.C042.Caller.Transfer(args[1], args[2], args[3]);
                        Console.WriteLine($"{code} ({(ResultCode)code})");
                        return 0;
                    case "saveto" when args.Length == 2 || args.Length == 3:
                        Zendania.A05.Service.C042.Caller.SaveTo(args[1], args.Length == 3 && args[2] == "test");
                        foreach (string file in Directory.GetFiles(args[1]))
                            Console.WriteLine(file);
                        return 0;
                    case "checklicense" when args.Length == 4:
                        bool newer = Zendania.A05.Service.D29A.Caller.CheckForNewerLicense(args[1], int.Parse(args[2]), args[3], out string datFile, out string txtFile);
                        Console.WriteLine(newer ? $"True {datFile} {txtFile}" : "False");
                        return 0;
                    case "banz" when args.Length == 3:
                        bool written = Zendania.A05.Service.BAnz.Caller.GetBAnzRecords(args[1], DateTime.ParseExact(args[2], "yyyy-MM-dd", CultureInfo.InvariantCulture));
                        Console.WriteLine(written ? File.ReadAllText(args[1]) : "False");
                        return 0;
                }
                Console.Error.WriteLine("commands: transfer <senderId> <password> <file> | saveto <folder> [test] | checklicense <file> <licenseKey> <version> | banz <xmlFile> <yyyy-MM-dd>");
                return 2;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"{e.GetType().Name}: {e.Message}");
                return 1;
            }
        }
    }
}

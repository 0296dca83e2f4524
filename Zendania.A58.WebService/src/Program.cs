using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading;

namespace Zendania.A58.WebService
{
    /// <summary>
    /// The service host: serves IService on 127.0.0.1 at the port from App.config until it is stopped.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            int port = int.Parse(ConfigurationManager.AppSettings["Port"]);

            ServiceHost host = CreateHost(port);
            host.Open();
            Console.WriteLine($"Service at {host.Description.Endpoints[0].Address}, assemblies from {Service.AssemblyRoot}; Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Streamed over BasicHttpBinding, so whole files fit into one call.
        /// </summary>
        public static ServiceHost CreateHost(int port)
        {
            BasicHttpBinding binding = new BasicHttpBinding
            {
                TransferMode = TransferMode.Streamed,
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue
            };
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;

            ServiceHost host = new ServiceHost(typeof(Service));
            host.AddServiceEndpoint(typeof(IService), binding, $"http://127.0.0.1:{port}/Service");
            return host;
        }
    }
}

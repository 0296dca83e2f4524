using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace Zendania.A3.Common
{
    public static class Netzwerkfunktionen
    {
        /// <summary>
        /// What the station id is asked for: a user's settings or the licence authentication.
        /// </summary>
        public enum StationIdRegistration
        {
            User,
            Authentification
        }

        /// <summary>
        /// The workstation id: the hardware address of the first active network adapter (12 hex
        /// digits), or the machine name where there is none.
        /// </summary>
        public static string GetStationId(StationIdRegistration registration)
        {
            var adapter = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Up)
                .Select(n => n.GetPhysicalAddress().ToString())
                .FirstOrDefault(a => a.Length == 12);
            return (adapter ?? Environment.MachineName).ToLowerInvariant();
        }
    }
}

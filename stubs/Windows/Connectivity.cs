// Stand-in for the Windows connectivity API (Windows.Networking, Windows.Networking.Connectivity):
// the connection profiles are built from this machine's network interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace Windows.Networking
{
    public class HostName
    {
        public string DisplayName { get; set; }
    }
}

namespace Windows.Networking.Connectivity
{
    public enum NetworkConnectivityLevel
    {
        None,
        LocalAccess,
        InternetAccess
    }

    public class NetworkAdapter
    {
        /// <summary>
        /// IANA ifType: 6 Ethernet, 71 Wi-Fi, 24 loopback (NetworkInterfaceType uses the same numbers).
        /// </summary>
        public uint IanaInterfaceType { get; internal set; }

        public Guid NetworkAdapterId { get; internal set; }
    }

    public class ConnectionProfile
    {
        private readonly NetworkInterface networkInterface;

        internal ConnectionProfile(NetworkInterface networkInterface)
        {
            this.networkInterface = networkInterface;
            Guid id;
            // Windows names an interface by its GUID; elsewhere the GUID is made from the name.
            if (!Guid.TryParse(networkInterface.Id, out id))
            {
                using (MD5 md5 = MD5.Create())
                {
                    id = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(networkInterface.Id)));
                }
            }
            NetworkAdapter = new NetworkAdapter
            {
                IanaInterfaceType = (uint)networkInterface.NetworkInterfaceType,
                NetworkAdapterId = id
            };
        }

        public string ProfileName { get { return networkInterface.Name; } }

        public NetworkAdapter NetworkAdapter { get; private set; }

        public NetworkConnectivityLevel GetNetworkConnectivityLevel()
        {
            if (networkInterface.OperationalStatus != OperationalStatus.Up)
            {
                return NetworkConnectivityLevel.None;
            }
            // Here the level is InternetAccess whenever an up interface has a gateway address,
            // whereas Windows decides it from its own connectivity checks.
            return networkInterface.GetIPProperties().GatewayAddresses.Count > 0
                ? NetworkConnectivityLevel.InternetAccess
                : NetworkConnectivityLevel.LocalAccess;
        }
    }

    public static class NetworkInformation
    {
        public static IReadOnlyList<ConnectionProfile> GetConnectionProfiles()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Select(x => new ConnectionProfile(x)).ToList();
        }
    }
}

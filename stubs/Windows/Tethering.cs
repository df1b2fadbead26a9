// Stand-in for the Windows tethering API (Windows.Networking.NetworkOperators): one manager a
// connection profile, keeping its access point and state. No device can join a stand-in hotspot,
// so its client list stays empty.
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Networking.Connectivity;

namespace Windows.Networking.NetworkOperators
{
    public enum TetheringOperationalState
    {
        Unknown = 0,
        On = 1,
        Off = 2,
        InTransition = 3
    }

    public enum TetheringOperationStatus
    {
        Success,
        Unknown
    }

    public class NetworkOperatorTetheringAccessPointConfiguration
    {
        public string Ssid { get; set; }

        public string Passphrase { get; set; }
    }

    public class NetworkOperatorTetheringOperationResult
    {
        public TetheringOperationStatus Status { get; internal set; }
    }

    public class NetworkOperatorTetheringClient
    {
        public IReadOnlyList<HostName> HostNames { get; internal set; }

        public string MacAddress { get; internal set; }
    }

    public class NetworkOperatorTetheringManager
    {
        private static readonly Dictionary<string, NetworkOperatorTetheringManager> managers = new Dictionary<string, NetworkOperatorTetheringManager>();

        private NetworkOperatorTetheringAccessPointConfiguration accessPoint = new NetworkOperatorTetheringAccessPointConfiguration { Ssid = "", Passphrase = "" };
        private readonly List<NetworkOperatorTetheringClient> clients = new List<NetworkOperatorTetheringClient>();

        public static NetworkOperatorTetheringManager CreateFromConnectionProfile(ConnectionProfile profile)
        {
            lock (managers)
            {
                NetworkOperatorTetheringManager manager;
                if (!managers.TryGetValue(profile.ProfileName, out manager))
                {
                    // A new manager starts Off here whatever the adapter is really doing, whereas
                    // Windows reports the actual tethering state.
                    manager = new NetworkOperatorTetheringManager { TetheringOperationalState = TetheringOperationalState.Off };
                    managers.Add(profile.ProfileName, manager);
                }
                return manager;
            }
        }

        public TetheringOperationalState TetheringOperationalState { get; private set; }

        public uint ClientCount { get { return (uint)clients.Count; } }

        public NetworkOperatorTetheringAccessPointConfiguration GetCurrentAccessPointConfiguration()
        {
            return accessPoint;
        }

        public Task ConfigureAccessPointAsync(NetworkOperatorTetheringAccessPointConfiguration configuration)
        {
            accessPoint = configuration;
            return Task.FromResult(0);
        }

        /// <summary>
        /// Starts only with an access point named and a passphrase of at least 8 characters.
        /// </summary>
        public Task<NetworkOperatorTetheringOperationResult> StartTetheringAsync()
        {
            TetheringOperationStatus status = TetheringOperationStatus.Unknown;
            if (!string.IsNullOrEmpty(accessPoint.Ssid) && accessPoint.Passphrase != null && accessPoint.Passphrase.Length >= 8)
            {
                // Only the state changes here; unlike Windows, no access point is actually
                // broadcast.
                TetheringOperationalState = TetheringOperationalState.On;
                status = TetheringOperationStatus.Success;
            }
            return Task.FromResult(new NetworkOperatorTetheringOperationResult { Status = status });
        }

        public Task<NetworkOperatorTetheringOperationResult> StopTetheringAsync()
        {
            TetheringOperationalState = TetheringOperationalState.Off;
            clients.Clear();
            return Task.FromResult(new NetworkOperatorTetheringOperationResult { Status = TetheringOperationStatus.Success });
        }

        public IReadOnlyList<NetworkOperatorTetheringClient> GetTetheringClients()
        {
            return clients;
        }
    }
}
